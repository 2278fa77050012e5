// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): one row of the grid, shown in the
// Windows Forms grid as a property descriptor under the name of its root category.
using System;
using System.ComponentModel;

namespace VisualHint.SmartPropertyGrid
{
    public class Property : PropertyDescriptor
    {
        private readonly PropertyEnumerator _parent;
        private readonly string _comment;

        public Property(PropertyGrid grid, int id, string name, PropertyEnumerator parent, PropertyValue value, string comment, Attribute[] attributes)
            : base(name, attributes)
        {
            ParentGrid = grid;
            Id = id;
            _parent = parent;
            Value = value;
            _comment = comment;
            Enabled = true;
        }

        public int Id { get; private set; }

        public PropertyGrid ParentGrid { get; private set; }

        /// <summary>Null for a category row.</summary>
        public PropertyValue Value { get; private set; }

        public bool Enabled { get; set; }

        public override string Category
        {
            get
            {
                Property p = this;
                while (p._parent != null)
                    p = p._parent.Property;
                return p.Value == null ? p.Name : base.Category;
            }
        }

        public override string Description
        {
            get { return _comment; }
        }

        public override Type ComponentType
        {
            get { return typeof(object); }
        }

        public override bool IsReadOnly
        {
            get { return !Enabled || Value.IsReadOnly; }
        }

        public override Type PropertyType
        {
            get { return Value.ValueType; }
        }

        public override TypeConverter Converter
        {
            get { return Value.Member != null ? Value.Member.Converter : base.Converter; }
        }

        public override object GetEditor(Type editorBaseType)
        {
            return Value.Member != null ? Value.Member.GetEditor(editorBaseType) : base.GetEditor(editorBaseType);
        }

        public override object GetValue(object component)
        {
            return Value.GetValue();
        }

        public override void SetValue(object component, object value)
        {
            Value.SetValue(value);
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
