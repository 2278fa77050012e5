using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using Xunit;

namespace PRINOMEX.Tests.Bags
{
    public class GroupPropertyBagTests
    {
        static float TonRise(PagePropertyBag bag)
        {
            return bag.GetFieldValue("TON_RISE").CurrentValue.LinearFloatValue5_11;
        }

        static GridItem Row(System.Windows.Forms.PropertyGrid grid)
        {
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            return root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).First(r => r.Label == "TON_RISE");
        }

        /// <summary>
        /// The grid is given the group bag and its "do the pages agree?" bag together: one edit
        /// goes to every page, and the row shows a value only while all pages hold it.
        /// </summary>
        [Fact]
        public void OneEditReachesEveryPageAndTheRowShowsWhetherTheyAgree()
        {
            PagePropertyBag a = PagePropertyBagTests.NewBag(), b = PagePropertyBagTests.NewBag();
            var group = new GroupRepresentativePropertyBag();
            group.SetConstituents(new List<PagePropertyBag> { a, b });

            var grid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            grid.SelectedObjects = group.Objects;

            TypeDescriptor.GetProperties(group)["TON_RISE"].SetValue(group, 20f);
            Assert.Equal(20f, TonRise(a), 3);
            Assert.Equal(20f, TonRise(b), 3);
            grid.Refresh();
            Assert.Equal(20f, (float)Row(grid).Value, 3);

            // The second object of the pair answers null while the pages differ.
            PropertyBag agree = (PropertyBag)group.Objects[1];
            TypeDescriptor.GetProperties(b)["TON_RISE"].SetValue(b, 30f);
            Assert.Null(TypeDescriptor.GetProperties(agree)["TON_RISE"].GetValue(agree));
            Assert.Equal(20f, (float)TypeDescriptor.GetProperties(group)["TON_RISE"].GetValue(group), 3);
        }

        [Fact]
        public void VoutRowShowsTheFirstPageValue()
        {
            PagePropertyBag a = PagePropertyBagTests.NewBag();
            SimulatedChips.Edit(a, "VOUT_COMMAND", 1.2f);
            var group = new GroupRepresentativePropertyBag();
            group.SetConstituents(new List<PagePropertyBag> { a, PagePropertyBagTests.NewBag() });

            Assert.Equal("1.2000", PagePropertyBagTests.Text(PagePropertyBagTests.Row(group, "VOUT_COMMAND")));
        }

        /// <summary>
        /// One register of every page in the project, a row per page named after the page.
        /// </summary>
        [Fact]
        public void GroupBagShowsARegisterOfEveryPageAndEditsOnlyThatPage()
        {
            using (var sim = new SimulatedChips(eMfrType.Obderen2978, 1))
            {
                var group = new GroupPropertyBag { PropertyName = "TON_RISE" };
                group.Rebuild(sim.Hierarchy);

                PropertyDescriptorCollection rows = TypeDescriptor.GetProperties(group);
                Assert.Equal(sim.Chips[0].DevicePages.Length, rows.Count);
                Assert.Equal(sim.Chips[0].DevicePages[1].Name, rows[1].DisplayName);
                rows[1].SetValue(group, 25f);
                Assert.Equal(25f, TonRise(sim.Bag(0, 1)), 3);
                Assert.Equal(10f, TonRise(sim.Bag(0, 0)), 3);
                Assert.Equal(25f, (float)rows[1].GetValue(group), 3);
            }
        }
    }
}
