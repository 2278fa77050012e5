using System;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    /// <summary>
    /// Carries the property being read or written and its value.
    /// </summary>
    public class PropertySpecEventArgs : EventArgs
    {
        private PropertySpec mProperty;

        public PropertySpecEventArgs(PropertySpec property, object val)
        {
            mProperty = property;
            Value = val;
        }

        public PropertySpec Property { get { return mProperty; } }

        public object Value { get; set; }
    }
}
