// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): the value of a row: either held by
// the row (managed property) or a member of another object.
using System;
using System.ComponentModel;

namespace VisualHint.SmartPropertyGrid
{
    public class PropertyValue
    {
        private readonly object _container;
        private object _value;

        public PropertyValue(Type type, object value)
        {
            ValueType = type;
            _value = value;
        }

        public PropertyValue(object container, PropertyDescriptor member)
        {
            _container = container;
            Member = member;
            ValueType = member.PropertyType;
        }

        public Type ValueType { get; private set; }

        public PropertyDescriptor Member { get; private set; }

        public bool IsReadOnly
        {
            get { return Member != null && Member.IsReadOnly; }
        }

        public object GetValue()
        {
            return Member != null ? Member.GetValue(_container) : _value;
        }

        public void SetValue(object value)
        {
            if (Member != null)
                Member.SetValue(_container, value);
            else
                _value = value;
        }
    }
}
