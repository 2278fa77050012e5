/*
 * Builds a fresh descriptor for every spec in the list on each call of GetProperties, turning the
 * spec's category, description, editor and converter names into attributes. Each descriptor hands
 * reads and writes back to the bag that built it, so the bag's events or overrides decide where
 * values live. The other ICustomTypeDescriptor members defer to the default TypeDescriptor lookup
 * for the bag's own type, and no default property is named.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    /// <summary>
    /// An object whose properties are the PropertySpecs in Properties rather than CLR properties,
    /// so a property grid shows one row per spec. Reads and writes of a row go through
    /// OnGetValue/OnSetValue, which raise GetValue/SetValue unless a subclass overrides them.
    /// </summary>
    public class PropertyBag : ICustomTypeDescriptor
    {
        /// <summary>
        /// Specs in list order; the descriptor collection follows this order, and changes show only
        /// after the grid asks for the properties again.
        /// </summary>
        private List<PropertySpec> mProperties = new List<PropertySpec>();

        public event PropertySpecEventHandler GetValue;
        public event PropertySpecEventHandler SetValue;

        /// <summary>
        /// Returns the live list rather than a copy, so callers add or remove specs directly.
        /// </summary>
        public List<PropertySpec> Properties
        {
            get { return mProperties; }
        }

        /// <summary>
        /// With no GetValue handler the event args keep their null value, so the row's value is
        /// null.
        /// </summary>
        protected virtual void OnGetValue(PropertySpecEventArgs e)
        {
            if (GetValue != null)
            {
                GetValue(this, e);
            }
        }

        /// <summary>
        /// With no SetValue handler the written value is dropped, since the base bag stores
        /// nothing.
        /// </summary>
        protected virtual void OnSetValue(PropertySpecEventArgs e)
        {
            if (SetValue != null)
            {
                SetValue(this, e);
            }
        }

        /// <summary>
        /// The stored value of a property; the base bag stores none and returns null.
        /// </summary>
        public virtual object GetCurrentValue(string name)
        {
            return null;
        }

        /// <summary>
        /// The base versions return null; subclasses that hold field values override them, by name
        /// or by command id.
        /// </summary>
        public virtual FieldValuePair GetFieldValue(string name)
        {
            return null;
        }

        public virtual FieldValuePair GetFieldValue(int commandId)
        {
            return null;
        }

        /// <summary>
        /// Grid row for one spec. Type, converter, editor and read-only state come from the spec.
        /// </summary>
        public class PropertySpecDescriptor : PropertyDescriptor
        {
            private PropertyBag mBag;
            private PropertySpec mItem;

            public PropertySpecDescriptor(PropertySpec item, PropertyBag bag, Attribute[] attrs)
                : base(item.Name, attrs)
            {
                mBag = bag;
                mItem = item;
            }

            public PropertyBag Bag
            {
                get { return mBag; }
            }

            public override string DisplayName
            {
                // Falls back to the spec name passed to the base constructor when the spec has no
                // display name.
                get { return mItem.DisplayName ?? base.DisplayName; }
            }

            public override Type ComponentType
            {
                get { return mBag.GetType(); }
            }

            public override bool IsReadOnly
            {
                // Read-only only when ReadOnlyAttribute.Yes is among the attributes, which can
                // come from the spec's Attributes array.
                get { return Attributes.Matches(ReadOnlyAttribute.Yes); }
            }

            public override Type PropertyType
            {
                // Resolves the type name without throwing, so an unknown name gives a null
                // property type.
                get { return Type.GetType(mItem.TypeName, false); }
            }

            public override bool CanResetValue(object component)
            {
                // Reset is offered only with a default that differs from the current value; e.g.
                // default 0 and current 5 gives true, current 0 gives false.
                return mItem.DefaultValue != null && !mItem.DefaultValue.Equals(GetValue(component));
            }

            public override void ResetValue(object component)
            {
                // Goes through SetValue, so a reset reaches the bag's SetValue handler and raises
                // a value change like any edit.
                SetValue(component, mItem.DefaultValue);
            }

            public override bool ShouldSerializeValue(object component)
            {
                // Without a default every value counts as changed and is serialized.
                return mItem.DefaultValue == null || !mItem.DefaultValue.Equals(GetValue(component));
            }

            public override object GetValue(object component)
            {
                // The component argument is not used; the value always comes from the bag the
                // descriptor was built with.
                PropertySpecEventArgs e = new PropertySpecEventArgs(mItem, null);
                mBag.OnGetValue(e);
                return e.Value;
            }

            public override void SetValue(object component, object value)
            {
                mBag.OnSetValue(new PropertySpecEventArgs(mItem, value));
                // Raised after the bag handled the write, so value-change listeners see the new
                // value if the handler stored it.
                OnValueChanged(component, EventArgs.Empty);
            }
        }

        #region ICustomTypeDescriptor

        /// <summary>
        /// The attributes filter argument is not applied; every spec yields a row.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> props = new List<PropertyDescriptor>();

            foreach (PropertySpec spec in mProperties)
            {
                // The spec's own attributes come last, so they win over the ones built here.
                List<Attribute> attrs = new List<Attribute>();
                if (spec.Category != null)
                {
                    attrs.Add(new CategoryAttribute(spec.Category));
                }
                if (spec.Description != null)
                {
                    attrs.Add(new DescriptionAttribute(spec.Description));
                }
                if (spec.EditorTypeName != null)
                {
                    attrs.Add(new EditorAttribute(spec.EditorTypeName, typeof(UITypeEditor)));
                }
                if (spec.ConverterTypeName != null)
                {
                    attrs.Add(new TypeConverterAttribute(spec.ConverterTypeName));
                }
                if (spec.Attributes != null)
                {
                    attrs.AddRange(spec.Attributes);
                }
                props.Add(new PropertySpecDescriptor(spec, this, attrs.ToArray()));
            }

            return new PropertyDescriptorCollection(props.ToArray());
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(new Attribute[0]);
        }

        /// <summary>
        /// The bag itself is the component that every descriptor reads from.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// Passing true skips this custom descriptor in the lookup, which would otherwise call back
        /// into these same methods.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            // No spec is reported as the default property.
            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        #endregion
    }
}
