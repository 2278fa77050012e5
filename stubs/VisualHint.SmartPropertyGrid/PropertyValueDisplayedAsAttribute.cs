// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): the texts shown for a value; a marker here.
using System;

namespace VisualHint.SmartPropertyGrid
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class PropertyValueDisplayedAsAttribute : Attribute
    {
        public PropertyValueDisplayedAsAttribute(params string[] displayedValues)
        {
        }
    }
}
