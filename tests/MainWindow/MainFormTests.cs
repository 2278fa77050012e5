/*
 * Drives MainForm end to end with simulated chips, using project singletons resolved from
 * StructureMap's ObjectFactory. WithSimulatedStart empties the shared hierarchy and builds the
 * form with the chip count parsed from "--simulate 2". It then runs the test body, and finally
 * closes the form, stops the poller and removes the chips again. Each test reaches the chips
 * through the same paths the UI uses: tree selection, the page bags' property descriptors, menu
 * clicks and text import. It then compares the bag values with what the simulated chips hold.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OBDEREN.PRINOMEX;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Workspace;
using PRINOMEX.Persistence;
using PRINOMEX.PropertyStuff;
using StructureMap;
using Xunit;

namespace PRINOMEX.Tests.MainWindow
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, never in parallel, which matters
    /// here because they share the hierarchy and the registry.
    /// </summary>
    [Collection("Project singletons")]
    public class MainFormTests
    {
        /// <summary>
        /// The form uses these same container instances, which is why the chips it builds are
        /// visible here.
        /// </summary>
        private readonly IProjectHierarchy hierarchy = ObjectFactory.GetInstance<IProjectHierarchy>();
        private readonly IPagePropertyRegistry registry = ObjectFactory.GetInstance<IPagePropertyRegistry>();

        /// <summary>
        /// Starts the main form as "--simulate 2" does, runs the test, then closes it and empties
        /// the hierarchy.
        /// </summary>
        private void WithSimulatedStart(Action<MainForm> test)
        {
            // Removes chips left behind by an earlier test before the form builds its own two.
            foreach (IChip old in hierarchy.AllChips.ToList())
                hierarchy.RemoveChip(old);
            using (MainForm form = new MainForm(Program.ParseSimulateCount(new[] { "--simulate", "2" })))
            {
                try
                {
                    test(form);
                }
                finally
                {
                    // The finally block runs even when the test body throws, so the poll thread
                    // and the chips never carry over into the next test.
                    form.Close();
                    form.Poller.Stop();
                    foreach (IChip chip in hierarchy.AllChips.ToList())
                        hierarchy.RemoveChip(chip);
                }
            }
        }

        /// <summary>
        /// Walks the main menu by visible text with the &amp; accelerator markers removed,
        /// descending into each item's drop-down, and clicks the last item. First throws if any
        /// step of the path is missing.
        /// </summary>
        private static void ClickMenu(MainForm form, params string[] path)
        {
            ToolStripItemCollection items = form.MainMenuStrip.Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                item = items.OfType<ToolStripMenuItem>().First(i => i.Text.Replace("&", "") == text);
                items = item.DropDownItems;
            }
            item.PerformClick();
        }

        /// <summary>
        /// Returns the value held in the page's property bag, which is what the grid shows, not the
        /// value on the chip.
        /// </summary>
        private FieldValuePair VoutCommand(IDevicePage page)
        {
            return registry.GetPageBag(page.PageRef).GetFieldValue("VOUT_COMMAND");
        }

        [Fact]
        public void SimulatedStartBuildsChipsBagsAndPollerAndGridEditsReachTheChip()
        {
            WithSimulatedStart(form =>
            {
                Assert.Equal(2, hierarchy.NumChipsFound);
                Assert.All(hierarchy.AllChips.SelectMany(c => c.DevicePages), p => Assert.True(registry.HasPageBag(p.PageRef)));
                Assert.True(form.Poller.Running);

                // Select page 1 of the second chip in the tree, as a click would.
                TreeNode pageNode = form.ChipTree.Nodes[1].Nodes.Cast<TreeNode>().First(n => n.Tag is IDevicePage && ((IDevicePage)n.Tag).PageRef.PageNum == 1);
                form.ChipTree.SelectedNode = pageNode;
                IDevicePage page = (IDevicePage)pageNode.Tag;
                object shown = form.Grid.SelectedObject;
                // Selecting the node puts exactly that page's bag into the grid.
                Assert.Same(registry.GetPageBag(page.PageRef), shown);

                PropertyDescriptor vout = ((ICustomTypeDescriptor)shown).GetProperties()["VOUT_COMMAND"];
                ushort before = page.ReadCommandValue(QuanelinPmbusCommand.VOUT_COMMAND).RawUShortVal;
                // The edit goes through the descriptor and its converter as a grid edit does, so
                // "1.25" is converted and written to the chip. The chip's word then matches the
                // bag's.
                vout.SetValue(shown, vout.Converter.ConvertFromString("1.25"));
                ushort onChip = page.ReadCommandValue(QuanelinPmbusCommand.VOUT_COMMAND).RawUShortVal;
                Assert.NotEqual(before, onChip);
                Assert.Equal(VoutCommand(page).CurrentValue.RawUShortVal, onChip);
            });
        }

        [Fact]
        public void AVoutCommandEditOfAPageThatIsOnWritesTheLimitsThatMoveWithIt()
        {
            WithSimulatedStart(form =>
            {
                IChip chip = hierarchy.AllChips.First();
                IDevicePage page = chip.DevicePages[0];
                PagePropertyBag bag = registry.GetPageBag(page.PageRef);
                PropertyDescriptorCollection rows = ((ICustomTypeDescriptor)bag).GetProperties();
                // The page is turned on through the OPERATION row first, and the chip clock is
                // then advanced one second in 0.1 s steps.
                rows["OPERATION"].SetValue(bag, eOperation.On);
                // The window's clock steps the chip through its turn-on delay.
                for (int i = 0; i < 10; i++)
                    chip.Wait(0.1);
                Assert.True(page.IsOutputEnabled());

                // With the output on, a VOUT_COMMAND edit also writes VOUT_OV_FAULT_LIMIT to the
                // chip, matching the bag. A further second with STATUS_VOUT at zero shows the
                // moved limits raised no fault.
                rows["VOUT_COMMAND"].SetValue(bag, rows["VOUT_COMMAND"].Converter.ConvertFromString("1.2"));
                Assert.Equal(bag.GetFieldValue("VOUT_OV_FAULT_LIMIT").CurrentValue.RawUShortVal, page.ReadCommandValue(QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT).RawUShortVal);
                chip.Wait(1);
                Assert.Equal(0, page.ReadCommandValue(QuanelinPmbusCommand.STATUS_VOUT).ByteValue);
            });
        }

        [Fact]
        public void ChipsBuiltByADeviceTypeChangeStartWithoutFaults()
        {
            WithSimulatedStart(form =>
            {
                // The chips are read here, not by the poll thread, whose events would meet them half built.
                form.Poller.Stop();
                // Choosing a device type from the menu builds new chips, and each of their pages
                // must start with STATUS_VOUT at 0. The finally block selects Obderen2978_Rev2_0
                // again even if the assertion fails.
                ClickMenu(form, "Tools", "Device type", "Obderen2974");
                try
                {
                    Assert.All(hierarchy.AllChips.SelectMany(c => c.DevicePages), p => Assert.Equal(0, p.ReadCommandValue(QuanelinPmbusCommand.STATUS_VOUT).ByteValue));
                }
                finally
                {
                    ClickMenu(form, "Tools", "Device type", "Obderen2978_Rev2_0");
                }
            });
        }

        [Fact]
        public void ReadAllAndWriteAllFromTheDevicesMenuReachTheSimulatedChips()
        {
            WithSimulatedStart(form =>
            {
                IDevicePage page = hierarchy.AllChips.First().DevicePages[1];
                // The new word is set in the bag and flagged Changed before Write all, which must
                // then put it on the chip.
                VoutCommand(page).CurrentValue.RawUShortVal = 0x2080;
                VoutCommand(page).Changed = true;
                ClickMenu(form, "Devices", "Write all to devices");
                Assert.Equal(0x2080, page.ReadCommandValue(QuanelinPmbusCommand.VOUT_COMMAND).RawUShortVal);

                // The other direction: a word written straight to the chip is copied into the bag
                // by Read all.
                page.WriteCommandValue(QuanelinPmbusCommand.VOUT_COMMAND, new PmBusDataValue((ushort)0x2666));
                ClickMenu(form, "Devices", "Read all from devices");
                Assert.Equal(0x2666, VoutCommand(page).CurrentValue.RawUShortVal);
            });
        }

        [Fact]
        public void AnImportedTextListingGivesBackTheExportedValues()
        {
            WithSimulatedStart(form =>
            {
                string file = Path.GetTempFileName();
                FieldValuePair vout = VoutCommand(hierarchy.AllChips.Last().DevicePages[1]);
                ushort exported = vout.CurrentValue.RawUShortVal;
                // The project is exported to a temporary text file, then the bag value is altered
                // so that the import has to restore it.
                ObjectFactory.GetInstance<IProjectRepository>().ExportProjectToTextFile(new PersistedProject(file, hierarchy, ObjectFactory.GetInstance<IProjectConfigState>()));
                vout.CurrentValue.RawUShortVal = (ushort)(exported + 0x100);

                form.ImportTextFile(file);
                File.Delete(file);
                // The import leaves two chips, not added copies, and brings back the exported
                // word.
                Assert.Equal(2, hierarchy.NumChips);
                Assert.Equal(exported, VoutCommand(hierarchy.AllChips.Last().DevicePages[1]).CurrentValue.RawUShortVal);
            });
        }
    }
}
