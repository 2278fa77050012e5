using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    /// <summary>
    /// One property of a PropertyBag: its name, type, category and the attributes the grid shows
    /// it with. The value itself is held by the bag, which is asked for it through its events.
    /// </summary>
    public class PropertySpec
    {
        private string mName;
        private string mTypeName;
        private string mCategory;
        private string mDescription;
        private string mEditorTypeName;

        public PropertySpec(string name, string typeName)
            : this(name, typeName, null)
        {
        }

        public PropertySpec(string name, string typeName, string category)
            : this(name, typeName, category, null, null, null, null)
        {
        }

        public PropertySpec(string name, string typeName, string category, string description, object defaultValue, string editorTypeName, string converterTypeName)
        {
            mName = name;
            mTypeName = typeName;
            mCategory = category;
            mDescription = description;
            DefaultValue = defaultValue;
            mEditorTypeName = editorTypeName;
            ConverterTypeName = converterTypeName;
        }

        public string Name { get { return mName; } }
        public string TypeName { get { return mTypeName; } }
        public string Category { get { return mCategory; } }
        public string Description { get { return mDescription; } }
        public string EditorTypeName { get { return mEditorTypeName; } }
        public object DefaultValue { get; set; }
        public string ConverterTypeName { get; set; }
        public Attribute[] Attributes { get; set; }

        /// <summary>
        /// Text shown in the grid instead of the name; the name is shown when this is null.
        /// </summary>
        public string DisplayName { get; set; }

        public GroupPropertyBag.PropertyIdentifier PropertyIdentifier { get; set; }
    }
}
