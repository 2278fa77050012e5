/*
 * Mirrors a group bag's properties and reads every value through the group's GetDummyValue, so a
 * row shows a value only when all pages agree. Writes are dropped.
 */
namespace OBDEREN.PRINOMEX.PropertyStuff
{
    internal class FakePagePropertyBag : PropertyBag
    {
        private GroupRepresentativePropertyBag mPagePropBag;

        public FakePagePropertyBag(GroupRepresentativePropertyBag pa)
        {
            mPagePropBag = pa;
            mBuild();
        }

        private void mBuild()
        {
            foreach (PropertySpec pspec in mPagePropBag.Properties)
            {
                // The same PropertySpec objects as the group's are added, not copies.
                Properties.Add(pspec);
            }
        }

        protected override void OnGetValue(PropertySpecEventArgs e)
        {
            mPagePropBag.GetDummyValue(e);
        }

        /// <summary>
        /// Empty, so DoSetValue also changes nothing.
        /// </summary>
        protected override void OnSetValue(PropertySpecEventArgs e)
        {
        }

        public void DoSetValue(PropertySpecEventArgs e2)
        {
            OnSetValue(e2);
        }
    }
}
