// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): a validator type with its arguments; a marker here.
using System;

namespace VisualHint.SmartPropertyGrid
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class PropertyValidatorAttribute : Attribute
    {
        public PropertyValidatorAttribute(Type validatorType, params object[] args)
        {
        }
    }
}
