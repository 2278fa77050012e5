// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): a row (or a named child row) shown disabled; a marker here.
using System;

namespace VisualHint.SmartPropertyGrid
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class PropertyDisableAttribute : Attribute
    {
        public PropertyDisableAttribute()
        {
        }

        public PropertyDisableAttribute(string propertyName)
        {
        }
    }
}
