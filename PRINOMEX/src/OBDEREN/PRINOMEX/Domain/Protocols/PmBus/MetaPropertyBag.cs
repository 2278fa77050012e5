/*
 * Combines several GroupPropertyBag instances, one per property name, into one bag for the
 * property grid. The constructor hooks the value events and rebuilds every group, copying each
 * group's specs into this bag. Every read, write and lookup splits the spec name on newlines and
 * uses the first piece, the property name, to pick the group. The group then resolves the page
 * through its PropertyIdentifier. A name whose first piece matches no group is ignored or yields
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Windows.Forms;

using Linear;

using VisualHint.SmartPropertyGrid;
using OBDEREN.PRINOMEX.PropertyStuff;

using System.ComponentModel.Design;
using StructureMap;


namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class MetaPropertyBag:PropertyBag
    {
        private IProjectHierarchy _hierarchy;
        private SortedDictionary<PmBusAddress, PagePropertyBag> mAllDeviceBags;
        /// <summary>
        /// Keyed by property name, the same string that starts every spec name the groups build.
        /// </summary>
        private Dictionary<string, GroupPropertyBag> mGroupBags;

        public MetaPropertyBag(Dictionary<string, GroupPropertyBag> groupBags, IProjectHierarchy hierarchy)
        {
            mGroupBags = groupBags;
            _hierarchy = hierarchy;
            this.GetValue += new PropertySpecEventHandler(mBag_GetValue);
            this.SetValue += new PropertySpecEventHandler(mBag_SetValue);

            mRebuild();
        }
        /// <summary>
        /// Called only from the constructor. It rebuilds each group against the hierarchy from
        /// ObjectFactory and appends that group's specs to this bag.
        /// </summary>
        private void mRebuild()
        {
            IProjectHierarchy h = ObjectFactory.GetInstance<IProjectHierarchy>();

            foreach (GroupPropertyBag group in mGroupBags.Values)
            {
                group.Rebuild(h);
                foreach (PropertySpec ps in group.Properties)
                {
                    Properties.Add(ps);
                }
            }
        }

        /// <summary>
        /// Writes whose first name piece matches no group are dropped without error.
        /// </summary>
        void mBag_SetValue(object sender, PropertySpecEventArgs e)
        {
            // Find Souce Bag To retreiver correct value...
            string[] idPieces = e.Property.Name.Split('\n');
            string propertyName = idPieces[0];
            if (mGroupBags.ContainsKey(propertyName))
            {
                mGroupBags[propertyName].DoSetValue(sender, e);
            }
        }

        void mBag_GetValue(object sender, PropertySpecEventArgs e)
        {
            // Find Souce Bag To retreiver correct value...
            string[] idPieces = e.Property.Name.Split('\n');
            string propertyName = idPieces[0];
            if (mGroupBags.ContainsKey(propertyName))
            {
                mGroupBags[propertyName].DoGetValue(sender, e);
            }
        }

        /// <summary>
        /// Returns null when the first name piece is not a group key; otherwise parses the full
        /// name back into an identifier for the group lookup.
        /// </summary>
        public FieldValuePair GetFieldValue(Property prop)
        {
            string[] idPieces = prop.Name.Split('\n');
            string propertyName = idPieces[0];
            if (mGroupBags.ContainsKey(propertyName))
            {
                GroupPropertyBag.PropertyIdentifier pid = new GroupPropertyBag.PropertyIdentifier(prop.Name);
                return mGroupBags[propertyName].GetFieldValue(pid);
            }
            return null;
        }
        public override FieldValuePair GetFieldValue(string name)
        {
            // Find Souce Bag To retreiver correct value...
            string[] idPieces = name.Split('\n');
            string propertyName = idPieces[0];
            if (mGroupBags.ContainsKey(propertyName))
            {
                GroupPropertyBag.PropertyIdentifier pid = new GroupPropertyBag.PropertyIdentifier(name);
                return mGroupBags[propertyName].GetFieldValue(pid);
            }
            return null;
        }

        /// <summary>
        /// Builds a temporary spec carrying the parsed identifier, because the group's GetValue
        /// handler reads e.Property.PropertyIdentifier rather than the name; the result comes back
        /// in psea.Value.
        /// </summary>
        public override object GetCurrentValue(string name)
        {
            string[] idPieces = name.Split('\n');
            string propertyName = idPieces[0];
            if (mGroupBags.ContainsKey(propertyName))
            {
                GroupPropertyBag.PropertyIdentifier pid = new GroupPropertyBag.PropertyIdentifier(name);
                PropertySpecEventArgs psea = new PropertySpecEventArgs(new PropertySpec(pid.PropertyName,string.Empty) { PropertyIdentifier = pid }, null);
                mGroupBags[propertyName].DoGetValue(this, psea);
                return psea.Value;
            }
            return null;
        }

        /// <summary>
        /// Describes only the first group in dictionary enumeration order: its property name, its
        /// entry count, and each entry name in angle brackets.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            GroupPropertyBag firstBag = null;
            foreach (GroupPropertyBag b in mGroupBags.Values)
            {
                firstBag = b;
                break;
            }
            if (firstBag == null)
            {
                return string.Format("MetaBag: <No Prop Selected>");
            }
            sb.AppendFormat("MetaBag: {0}[{1}]\n", firstBag.PropertyName, firstBag.Properties.Count);
            // PropertyBag has HUGE Indexed Performance hit!!!
            List<string> nmComboStrings = new List<string>();
            foreach (PropertySpec ps in firstBag.Properties)
            {
                nmComboStrings.Add(ps.Name);
            }
            foreach (string s in nmComboStrings)
            {
                sb.AppendFormat("<{0}>", s);
            }
            return sb.ToString();
        }

    }
}
