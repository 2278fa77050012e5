/*
 * Presents several page property bags as one bag. The first SetConstituents call copies the first
 * page's property specs. Reads come from that page, and writes go to every page. A
 * FakePagePropertyBag built on this group reports a value only where all pages agree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;


namespace OBDEREN.PRINOMEX.PropertyStuff
{
    /// <summary>
    /// Represents a group of page property bags as a single property bag
    /// </summary>
    public class GroupRepresentativePropertyBag : PropertyBag
    {
        /// <summary>
        /// Specs are built only once, from the first list given; later SetConstituents calls
        /// replace the pages but keep these properties.
        /// </summary>
        private bool mBuiltMyProps = false;
        private List<PagePropertyBag> mConstituents = new List<PagePropertyBag>();
        private FakePagePropertyBag mDummyBag;
        private object[] mObjects;

        public void SetConstituents(List<PagePropertyBag> representedPageProps)
        {
            mConstituents = representedPageProps;
            if (!mBuiltMyProps)
            {
                mBuildMyProps();
            }
        }

        private void mBuildMyProps()
        {
            // An empty list fails this assert in debug builds, and in any build the [0] index
            // below throws.
            Debug.Assert(mConstituents.Count > 0);

            PagePropertyBag aConstituent = mConstituents[0];
            foreach (PropertySpec p in aConstituent.Properties)
            {
                // Each spec is copied field by field, but the Attributes array is shared with the
                // page's spec.
                PropertySpec newProp = new PropertySpec(p.Name, p.TypeName,p.Category, p.Description, p.DefaultValue, p.EditorTypeName, p.ConverterTypeName);
                newProp.Attributes = p.Attributes;
                Properties.Add(newProp);
            }

            mDummyBag = new FakePagePropertyBag(this);
            // Objects stays null until SetConstituents has run once.
            mObjects = new PropertyBag[] { this, mDummyBag };
            mBuiltMyProps = true;
        }

        /// <summary>
        /// Every page receives the same event args, in list order.
        /// </summary>
        protected override void OnSetValue(PropertySpecEventArgs e)
        {
            foreach (PagePropertyBag thebag in mConstituents)
            {
                thebag.mBag_SetValue(this, e);
            }
        }

        protected override void OnGetValue(PropertySpecEventArgs e)
        {
            Debug.Assert(mConstituents.Count > 0);

            mConstituents[0].mBag_GetValue(this, e);
            object val = e.Value;

            e.Value = val;
        }

        /// <summary>
        /// The group stands for its pages: a field is its first page's, as a plain read is.
        /// </summary>
        public override FieldValuePair GetFieldValue(string name)
        {
            return mConstituents[0].GetFieldValue(name);
        }

        public object[] Objects
        {
            get 
            {
                return mObjects;
            }
        }

        /// <summary>
        /// Reads the value from each page and keeps the first. For example, 5, 5, 7 yields null and
        /// 5, 5, 5 yields 5. A single page yields its own value. The loop leaves the last page's
        /// value in e, so it is always overwritten at the end.
        /// </summary>
        public void GetDummyValue(PropertySpecEventArgs e)
        {
            bool allEqual = true;

            Debug.Assert(mConstituents.Count > 0);

            mConstituents[0].mBag_GetValue(this, e);
            object val = e.Value;

            for (int i = 1; i < mConstituents.Count; i++)
            {
                mConstituents[i].mBag_GetValue(this, e);
                if (false == object.Equals(e.Value, val))
                {
                    allEqual = false;
                }
            }

            if (allEqual)
            {
                e.Value = val;
            }
            else
            {
                e.Value = null;
            }
        }
    }
}
