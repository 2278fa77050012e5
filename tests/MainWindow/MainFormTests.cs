using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using OBDEREN.PRINOMEX;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX.PropertyStuff;
using StructureMap;
using Xunit;

namespace PRINOMEX.Tests.MainWindow
{
    [Collection("Project singletons")]
    public class MainFormTests
    {
        [Fact]
        public void SimulatedStartBuildsChipsBagsAndPollerAndGridEditsReachTheChip()
        {
            IProjectHierarchy hierarchy = ObjectFactory.GetInstance<IProjectHierarchy>();
            foreach (IChip old in hierarchy.AllChips.ToList())
                hierarchy.RemoveChip(old);
            using (MainForm form = new MainForm(Program.ParseSimulateCount(new[] { "--simulate", "2" })))
            {
                try
                {
                    Assert.Equal(2, hierarchy.NumChipsFound);
                    IPagePropertyRegistry registry = ObjectFactory.GetInstance<IPagePropertyRegistry>();
                    Assert.All(hierarchy.AllChips.SelectMany(c => c.DevicePages), p => Assert.True(registry.HasPageBag(p.PageRef)));
                    Assert.True(form.Poller.Running);

                    // Select page 1 of the second chip in the tree, as a click would.
                    TreeNode pageNode = form.ChipTree.Nodes[1].Nodes.Cast<TreeNode>().First(n => n.Tag is IDevicePage && ((IDevicePage)n.Tag).PageRef.PageNum == 1);
                    form.ChipTree.SelectedNode = pageNode;
                    IDevicePage page = (IDevicePage)pageNode.Tag;
                    object shown = form.Grid.SelectedObject;
                    Assert.Same(registry.GetPageBag(page.PageRef), shown);

                    PropertyDescriptor vout = ((ICustomTypeDescriptor)shown).GetProperties()["VOUT_COMMAND"];
                    ushort before = page.ReadCommandValue(QuanelinPmbusCommand.VOUT_COMMAND).RawUShortVal;
                    vout.SetValue(shown, vout.Converter.ConvertFromString("1.25"));
                    ushort onChip = page.ReadCommandValue(QuanelinPmbusCommand.VOUT_COMMAND).RawUShortVal;
                    Assert.NotEqual(before, onChip);
                    Assert.Equal(registry.GetPageBag(page.PageRef).GetFieldValue("VOUT_COMMAND").CurrentValue.RawUShortVal, onChip);
                }
                finally
                {
                    form.Close();
                    form.Poller.Stop();
                    foreach (IChip chip in hierarchy.AllChips.ToList())
                        hierarchy.RemoveChip(chip);
                }
            }
        }
    }
}
