// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): the drawing of a row's value; a marker here.
using System;

namespace VisualHint.SmartPropertyGrid
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class PropertyLookAttribute : Attribute
    {
        public PropertyLookAttribute(Type look)
        {
        }

        public PropertyLookAttribute(string propertyName, Type look)
        {
        }
    }
}
