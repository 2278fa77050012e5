// Stand-in for VisualHint Smart PropertyGrid.NET (commercial grid, not served): the grid, here a plain
// Windows Forms PropertyGrid. Rows appended with AppendRootCategory/AppendProperty/
// AppendManagedProperty are shown as the properties of one object, each under the name of its root
// category; a value edited in the grid raises PropertyChanged.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    public class PropertyGrid : System.Windows.Forms.PropertyGrid
    {
        public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);

        public event PropertyChangedEventHandler PropertyChanged;

        private readonly List<Property> _rows = new List<Property>();
        private readonly Rows _view;

        public PropertyGrid()
        {
            _view = new Rows(_rows);
            PropertyValueChanged += (s, e) =>
            {
                Property p = e.ChangedItem.PropertyDescriptor as Property;
                if (p != null && PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(new PropertyEnumerator(p)));
            };
        }

        public void Clear()
        {
            _rows.Clear();
            SelectedObject = null;
        }

        public PropertyEnumerator AppendRootCategory(int id, string name)
        {
            return Append(new Property(this, id, name, null, null, null, null));
        }

        public PropertyEnumerator AppendProperty(PropertyEnumerator parent, int id, string name, object container, string memberName, string comment)
        {
            PropertyValue value = new PropertyValue(container, TypeDescriptor.GetProperties(container)[memberName]);
            return Append(new Property(this, id, name, parent, value, comment, null));
        }

        public PropertyEnumerator AppendManagedProperty(PropertyEnumerator parent, int id, string name, System.Type type, object value, string comment, System.Attribute[] attributes)
        {
            return Append(new Property(this, id, name, parent, new PropertyValue(type, value), comment, attributes));
        }

        public void EnableProperty(PropertyEnumerator propEnum, bool enable)
        {
            propEnum.Property.Enabled = enable;
            Refresh();
        }

        public void RefreshProperties()
        {
            Refresh();
        }

        /// <summary>The text box of the value being edited, or null.</summary>
        public Control InPlaceControl
        {
            get { return Descendants(this).OfType<TextBox>().FirstOrDefault(t => t.Visible); }
        }

        public void UpdateInPlaceControlFromValue()
        {
            Refresh();
        }

        private PropertyEnumerator Append(Property p)
        {
            _rows.Add(p);
            if (SelectedObject != _view)
                SelectedObject = _view;
            else
                Refresh();
            return new PropertyEnumerator(p);
        }

        private static IEnumerable<Control> Descendants(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control d in Descendants(child))
                    yield return d;
            }
        }

        private class Rows : CustomTypeDescriptor
        {
            private readonly List<Property> _rows;

            public Rows(List<Property> rows)
            {
                _rows = rows;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return new PropertyDescriptorCollection(_rows.Where(r => r.Value != null).ToArray<PropertyDescriptor>());
            }

            public override PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
            {
                return GetProperties();
            }

            public override object GetPropertyOwner(PropertyDescriptor pd)
            {
                return this;
            }
        }
    }
}
