// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): the in-place editor of a row ("checkbox", "radiobutton", "trackbaredit", "list"); a marker here.
using System;

namespace VisualHint.SmartPropertyGrid
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class PropertyFeelAttribute : Attribute
    {
        public PropertyFeelAttribute(string feel)
        {
        }

        public PropertyFeelAttribute(string propertyName, string feel)
        {
        }
    }
}
