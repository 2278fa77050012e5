/*
 * Presents one named property across every page in the project, or across every chip for global
 * commands, as a single property grid bag. Rebuild walks the hierarchy and fetches each page or
 * chip bag from the page property registry. For each one it adds a renamed copy of that bag's
 * spec, named by a PropertyIdentifier string. The GetValue and SetValue handlers use a map from
 * identifier to source bag to forward reads and writes to the page bag that owns the value.
 * PropertyIdentifier supplies each entry's chip, page and name, its equality and its sort order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;

using Linear;

using VisualHint.SmartPropertyGrid;
using OBDEREN.PRINOMEX.PropertyStuff;
using System.Diagnostics;
using StructureMap;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class GroupPropertyBag : PropertyBag
    {
        #region PropertyIdentifier Public Classes

        /// <summary>
        /// Identifies one property on one page or chip. Equality and hashing use only
        /// FullyQualifiedName, so identifiers made by any of the three constructors compare equal
        /// when the name, chip id and page number match.
        /// </summary>
        public class PropertyIdentifier : IComparable<PropertyIdentifier>
        {
            /// <summary>
            /// Only this constructor keeps the chip and page objects, which PageName and
            /// StringValue need. For a global property the page may be null and the page number
            /// stays 0.
            /// </summary>
            public PropertyIdentifier(IChip chip, IDevicePage page, string propertyName, bool global)
            {
                mPropertyName = propertyName;
                _chip = chip;
                _chipId = chip.ChipId;
                _page = page;
                _global = global;
                if (!_global)
                {
                    _pageId = _page.PageRef.PageNum;
                }
                _chipObjectIsSet = true;
            }
            public PropertyIdentifier(global::PRINOMEX.PropertyStuff.IPageRef pageRef, string propName)
            {
                mPropertyName = propName;
                _chipId = pageRef.ChipId;
                _pageId = pageRef.PageNum;
            }
            /// <summary>
            /// Parses the form written by FullyQualifiedName: name, chip Guid and page number
            /// separated by newlines. Fewer than three pieces throws IndexOutOfRangeException, and
            /// a malformed Guid or number throws FormatException.
            /// </summary>
            public PropertyIdentifier(string fullyQualifiedName)
            {
                string[] pieces = fullyQualifiedName.Split('\n');
                mPropertyName = pieces[0];
                _chipId = new Guid(pieces[1]);
                _pageId = int.Parse(pieces[2]);
            }
            /// <summary>
            /// Example: VOUT_COMMAND on page 1 gives "VOUT_COMMAND", a newline, the chip Guid, a
            /// newline, then "1". MetaPropertyBag splits on newlines and takes the first piece as
            /// its group key, so property names must not contain newlines.
            /// </summary>
            public string FullyQualifiedName
            {
                get { return string.Format("{0}\n{1}\n{2}", mPropertyName, _chipId, _pageId); }
            }
            /// <summary>
            /// Grid display name: the chip name without its address for global properties,
            /// otherwise the page name.
            /// </summary>
            public string PageName
            {
                get
                {
                    Debug.Assert(_chipObjectIsSet); // PageName only supports Whole Project Page ID
                    if (_global)
                    {
                        return string.Format("{0}", _chip.NameWithoutAddress);
                    }
                    else
                        return string.Format("{0}", _page.Name);
                }
            }
            public string StringValue
            {
                get
                {
                    Debug.Assert(_chipObjectIsSet); // StringValue only supports Whole Project Page ID
                    if (_global)
                    {
                        return string.Format("{0}--{1}", mPropertyName, _chip.Name);
                    }
                    else
                        return string.Format("{0}-{1}-{2}", mPropertyName, _chip.Name, _page.Name);
                }
            }
            public string PropertyName
            {
                get { return mPropertyName; }
            }
            public override int GetHashCode()
            {
                return FullyQualifiedName.GetHashCode();
            }
            public override bool Equals(object obj)
            {
                if (obj is PropertyIdentifier)
                {
                    PropertyIdentifier pid = obj as PropertyIdentifier;
                    return pid.FullyQualifiedName == this.FullyQualifiedName;
                }
                return base.Equals(obj);
            }

            #region IComparable<PropertyIdentifier> Members

            /// <summary>
            /// Sorts in descending order. On the same chip, pages 0 and 1 give 0.CompareTo(1) = -1,
            /// which is negated to 1, so page 1 sorts first. Across chips the hierarchy's chip
            /// order is reversed the same way.
            /// </summary>
            public int CompareTo(PropertyIdentifier other)
            {
                if (_chipId == other._chipId)
                {
                    return -_pageId.CompareTo(other._pageId);
                }
                else
                {
                    return -ObjectFactory.GetInstance<IProjectHierarchy>().CompareChipIds(_chipId, other._chipId);
                }
            }

            #endregion
            public override string ToString()
            {
                return FullyQualifiedName;
            }
            private bool _chipObjectIsSet = false;
            private IChip _chip;
            private string mPropertyName;
            private IDevicePage _page;
            private bool _global;
            private Guid _chipId;
            private int _pageId;
        }
        #endregion
        /// <summary>
        /// Name of the single property this bag groups. It must be set before Rebuild, Add or
        /// addProp, because every lookup into the page bags uses it.
        /// </summary>
        private string mPropertyName;

        #region Product Specific Private Data
        //Addr_Page,PageProps
        private Dictionary<PropertyIdentifier, PagePropertyBag> mFullNameToBag = new Dictionary<PropertyIdentifier, PagePropertyBag>();

        #endregion
        public string PropertyName
        {
            get { return mPropertyName; }
            set { mPropertyName = value; }
        }
        public GroupPropertyBag()
        {
            this.GetValue += new PropertySpecEventHandler(mBag_GetValue);
            this.SetValue += new PropertySpecEventHandler(mBag_SetValue);
        }
        /// <summary>
        /// The incoming spec is the group's copy. The page bag receives its own spec for
        /// PropertyName together with the new value, so its handler sees the property it defined.
        /// </summary>
        void mBag_SetValue(object sender, PropertySpecEventArgs e)
        {
            PropertyIdentifier pId = e.Property.PropertyIdentifier;
            PagePropertyBag src = mFullNameToBag[pId];
            PropertySpecEventArgs ae = new PropertySpecEventArgs(src.GetProperty(PropertyName), e.Value);
            src.mBag_SetValue(sender, ae);
        }
        /// <summary>
        /// Same forwarding for reads; the value the page bag produces is copied back into the
        /// caller's arguments.
        /// </summary>
        void mBag_GetValue(object sender, PropertySpecEventArgs e)
        {
            PropertyIdentifier pId = e.Property.PropertyIdentifier;
            PagePropertyBag src = mFullNameToBag[pId];
            PropertySpecEventArgs ae = new PropertySpecEventArgs(src.GetProperty(PropertyName), e.Value);
            src.mBag_GetValue(sender, ae);
            e.Value = ae.Value;
        }
        /// <summary>
        /// Unlike addProp, this lists the page bag's own spec unchanged, so the entry keeps its
        /// original name and attributes. Dictionary.Add throws if the identifier is already present
        /// without a Clear first.
        /// </summary>
        public void Add(PropertyIdentifier id, PagePropertyBag bag)
        {
            mFullNameToBag.Add(id, bag);
            Properties.Add(bag.GetProperty(mPropertyName));
        }
        public void Clear()
        {
            mFullNameToBag.Clear();
            Properties.Clear();
        }
        /// <summary>
        /// Builds the grid entry for one page or chip bag. The entry's name is the fully qualified
        /// identifier and its display name is the page or chip name. Every entry shares one
        /// category named after the property.
        /// </summary>
        private void addProp(IChip chip, IDevicePage page, PagePropertyBag bag, bool global, int sortIndex)
        {
            PropertySpec mspec = bag.GetProperty(mPropertyName);
            // New Category Name
            string combinedCategory = string.Format("{0} (All Pages in System)", mPropertyName);
            PropertyIdentifier id = new PropertyIdentifier(chip, page, mPropertyName, global);

            PropertySpec spec = new PropertySpec(id.FullyQualifiedName, mspec.TypeName, combinedCategory, mspec.Description, mspec.DefaultValue, mspec.EditorTypeName, mspec.ConverterTypeName);
            spec.DisplayName = id.PageName; // Overwrites the original FullName in the comnstructoer...
            spec.PropertyIdentifier = id;
            //Use pbag attributes:
            //Sort:
            int sortIndexCache = 0; // Pages are immaterial
            SortedPropertyAttribute sortprop = null;
            List<SortedCategoryAttribute> sortcats = new List<SortedCategoryAttribute>();
            DescriptionAttribute desc = null; // only if found
            // Collects the original property sort index, the category sort attributes and any
            // manufacturer description, which the next step converts.
            foreach (System.Attribute attrib in mspec.Attributes)
            {
                if (attrib is SortedPropertyAttribute)
                {
                    sortprop = attrib as SortedPropertyAttribute;
                    sortIndexCache = sortprop.SortedIndex;
                }
                else if (attrib is SortedCategoryAttribute)
                {
                    sortcats.Add(attrib as SortedCategoryAttribute);
                }
                else if (attrib is MfrDescriptionAttribute)
                {
                    desc = new DescriptionAttribute((attrib as MfrDescriptionAttribute).Description);
                }
            }
            // Starts from the original attributes and removes the sort attributes. It adds a plain
            // DescriptionAttribute converted from MfrDescriptionAttribute and one category
            // attribute that keeps the original sort index, so the combined category sits where
            // the property did. Finally it adds a property sort attribute from sortIndex, which
            // orders the pages inside that category.
            List<Attribute> attribsToUse = new List<Attribute>();
            attribsToUse.AddRange(mspec.Attributes);
            if (sortprop != null)
            {
                attribsToUse.Remove(sortprop);
            }
            if (desc != null)
            {
                attribsToUse.Add(desc);
            }
            foreach (SortedCategoryAttribute sca in sortcats)
            {
                attribsToUse.Remove(sca);
            }
            attribsToUse.Add(new SortedCategoryAttribute(combinedCategory, sortIndexCache));
            attribsToUse.Add(new SortedPropertyAttribute(sortIndex));
            spec.Attributes = attribsToUse.ToArray();

            Properties.Add(spec);
            mFullNameToBag.Add(id, bag);
        }
        /// <summary>
        /// Discards all entries and rebuilds them from the hierarchy, one entry per chip for global
        /// commands and one per page otherwise.
        /// </summary>
        public void Rebuild(IProjectHierarchy hierarchy)
        {
            Clear();

            global::PRINOMEX.PropertyStuff.IPagePropertyRegistry preg = ObjectFactory.GetInstance<global::PRINOMEX.PropertyStuff.IPagePropertyRegistry>();

            IProjectConfigState configState = StructureMap.ObjectFactory.GetInstance<IProjectConfigState>();

            bool thisIsGlobalProperty = configState.AllUserCommands[this.mPropertyName].PmbusCommand.Global;

            // Example: chip A's pages 0 and 1 get indexes 0 and 1, then the per-chip increment
            // moves the counter to 3, so chip B's first page gets 3. For a global property only
            // the per-chip increment runs, giving 0, 1, 2.
            int indexCounter = 0;
            PagePropertyBag pbag;
            foreach (IChip chip in hierarchy.AllChips)
            {
                if (thisIsGlobalProperty)
                {
                    pbag = preg.GetChipBag(chip);
                    addProp(chip, null, pbag, true, indexCounter);
                }
                else
                {
                    foreach (IDevicePage page in chip.DevicePages)
                    {
                        pbag = preg.GetPageBag(page.PageRef);


                        addProp(chip, page, pbag, false, indexCounter);
                        indexCounter++;
                    }
                }
                indexCounter++;
            }
        }
        public void DoSetValue(object sender, PropertySpecEventArgs e)
        {
            mBag_SetValue(sender, e);
        }

        public void DoGetValue(object sender, PropertySpecEventArgs e)
        {

            mBag_GetValue(sender, e);
        }

        /// <summary>
        /// The identifier must come from the current Rebuild or Add; otherwise the dictionary
        /// lookup throws KeyNotFoundException.
        /// </summary>
        public FieldValuePair GetFieldValue(PropertyIdentifier propIdentifier)
        {
            PagePropertyBag src = mFullNameToBag[propIdentifier];
            return src.GetFieldValue(propIdentifier.PropertyName);

        }
        public FieldValuePair GetFieldValue(PropertySpec ps)
        {
            return GetFieldValue(ps.PropertyIdentifier);
        }

    }
}
