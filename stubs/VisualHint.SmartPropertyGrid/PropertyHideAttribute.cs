// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): a named child row hidden; a marker here.
using System;

namespace VisualHint.SmartPropertyGrid
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class PropertyHideAttribute : Attribute
    {
        public PropertyHideAttribute(string propertyName)
        {
        }
    }
}
