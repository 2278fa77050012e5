/*
 * The main window ties a tree of chips and pages to a property grid, a status strip and menus that
 * run project, device and tool jobs. The constructor loads preferences and takes the publisher and
 * hierarchy from the StructureMap container. It then builds simulated or enumerated chips, and
 * Attach registers for chip events, hooks each page bag's Dirty event to WriteEdit and fills the
 * tree. Choosing a tree node decides what the grid shows, and edits made in a page bag reach the
 * chip through WriteEdit. Menu jobs go through Run, which puts "done" or the exception message in
 * the result label. A 100 ms timer advances the simulated chips, and publisher callbacks either
 * refresh the grid or rewrite the status line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Engine;
using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Workspace;
using PRINOMEX.Domain;
using PRINOMEX.Engine;
using PRINOMEX.Persistence;
using PRINOMEX.PropertyStuff;
using StructureMap;

namespace OBDEREN.PRINOMEX
{
    /// <summary>
    /// The program's main window: the hierarchy's chips and pages on the left, the selected one in
    /// the property grid, a status line, and the menu items that run the program's jobs.
    /// </summary>
    public class MainForm : Form, ISystemObserver, IChipObserver
    {
        /// <summary>
        /// Each node's Tag holds an IChip, an IDevicePage, the chip's DevicePages collection (the
        /// "All pages" node) or a LiveDevice; ShowSelected and SelectedChip branch on it.
        /// </summary>
        private readonly TreeView mTree = new TreeView();
        private readonly VisualHint.SmartPropertyGrid.PropertyGrid mGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
        /// <summary>
        /// Docked above the grid and visible only while a page bag's OPERATION row is selected; its
        /// chosen value goes to WriteOperation.
        /// </summary>
        private readonly QuanelinPmbusOperationEditor mOperationEditor = new QuanelinPmbusOperationEditor();
        /// <summary>
        /// mStatus carries the found/fault/warning summary from ShowStatus, while mResult carries
        /// the outcome of the last job or of chip building.
        /// </summary>
        private readonly ToolStripStatusLabel mStatus = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel mResult = new ToolStripStatusLabel();
        /// <summary>
        /// CheckOnClick flips Checked before Click is raised, so the handler passes the new state
        /// to SetOnline.
        /// </summary>
        private readonly ToolStripMenuItem mOnline = new ToolStripMenuItem("&Online") { CheckOnClick = true };
        private readonly MenuStrip mMenu = new MenuStrip();
        private IProjectHierarchy mHierarchy;
        private IPmbusEventPublisher mPublisher;
        private TelemetryPollThread mPoller;
        /// <summary>
        /// Kept so that SetDevice rebuilds the chips with the same simulated count used at startup;
        /// zero means enumerate real devices.
        /// </summary>
        private readonly int mSimulateCount;

        public MainForm(int simulateCount)
        {
            mSimulateCount = simulateCount;
            Text = "PRINOMEX";
            Width = 1000;
            Height = 700;

            mTree.Dock = DockStyle.Left;
            mTree.Width = 250;
            mTree.HideSelection = false;
            mTree.AfterSelect += (s, e) => ShowSelected();
            mGrid.Dock = DockStyle.Fill;
            // A value change, including one on an expanded sub-row, goes to SetTopRow so that the
            // owning top-level row gets set.
            mGrid.PropertyValueChanged += (s, e) => SetTopRow(e.ChangedItem);
            mGrid.SelectedGridItemChanged += (s, e) => ShowOperationEditor(e.NewSelection);
            // Mono's grid reloads on Refresh and selects its first row without a SelectedGridItemChanged.
            mGrid.SelectedObjectsChanged += (s, e) => ShowOperationEditor(mGrid.SelectedGridItem);
            mOperationEditor.Dock = DockStyle.Top;
            mOperationEditor.Visible = false;
            // Each choice in the editor is written at once through WriteOperation to the page
            // selected in the tree.
            mOperationEditor.SelectedValueChanged += (s, e) => WriteOperation(mOperationEditor.Value);
            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.Add(mStatus);
            statusStrip.Items.Add(mResult);
            // The lambda reads mHierarchy only when clicked, and mHierarchy is assigned further
            // down in the constructor, before the form can be shown.
            mOnline.Click += (s, e) => mHierarchy.SetOnline(mOnline.Checked);
            // Resolved once here and captured by the export lambdas below, each of which passes
            // one repository method as the Action<PersistedProject> for Export.
            IProjectRepository repository = ObjectFactory.GetInstance<IProjectRepository>();
            mMenu.Items.Add(Menu("&File",
                Item("&Open project...", OpenProject),
                Item("&Save project as...", () => Export("Save project", "Project files|*.xml", repository.SaveProject)),
                Item("&Import text file...", ImportTextFile),
                Menu("&Export",
                    Item("Text file...", () => Export("Export text file", "Text files|*.txt", repository.ExportProjectToTextFile)),
                    Item("Production text file...", () => Export("Export production text file", "Text files|*.txt", repository.ExportProjectToProductionTextFile)),
                    Item("Programming recipe file...", () => Export("Export programming recipe", "Text files|*.txt", repository.ExportProjectToProgrammingRecipeFile)),
                    Item("ICT programming hex file...", () => Export("Export ICT programming hex file", "Intel-HEX files|*.hex", repository.ExportProjectToICTProgrammingHexFile)),
                    Item("OEM programming hex file...", ExportOemHex),
                    Item("BPM programming hex file archive...", () => Export("Export BPM programming archive", "Zip files|*.zip", repository.ExportProjectToBPMProgrammingHexFileArchive)),
                    Item("SVF file archive...", () => Export("Export SVF archive", "Zip files|*.zip", repository.ExportProjectToSvfFileArchive))),
                Item("E&xit", Close)));
            mMenu.Items.Add(Menu("&Devices",
                Item("&Read all from devices", ReadAll),
                Item("&Write all to devices", WriteAll),
                Item("&Verify", Verify),
                Item("Read &fault log", ReadFaultLog),
                mOnline));
            // XmlDefinedDevice is left out of the device type list because it needs a chip
            // definition, which only the register map item supplies through OpenRegisterMap.
            mMenu.Items.Add(Menu("&Tools",
                Item("&Design rule check", () => ShowDesignRuleResults(DesignRuleCheckRunner.CheckProject())),
                Item("&Run script...", RunScript),
                Menu("De&vice type", Enum.GetValues(typeof(eGUIPromptMfrType)).Cast<eGUIPromptMfrType>()
                    .Where(t => t != eGUIPromptMfrType.XmlDefinedDevice).Select(t => (ToolStripItem)Item(t.ToString(), () => SetDevice(new AppPreferences.MfrDescription(t, t.ToString(), "", eReleaseStatus.Public)))).ToArray()),
                Item("Register &map file...", OpenRegisterMap),
                Menu("&Tracking constraint", Enum.GetValues(typeof(AppPreferences.eTrackingConstraint)).Cast<AppPreferences.eTrackingConstraint>()
                    .Select(t => (ToolStripItem)Item(t.ToString(), () => { AppPreferences.Instance.TrackingConstraint = t; AppPreferences.Instance.SaveToPersistence(); })).ToArray()),
                Item("&Preferences...", EditPreferences)));
            // WinForms docks the last-added control first, so the menu, status strip and tree take
            // their edges, and the Fill panel added first gets the space that is left.
            Panel right = new Panel { Dock = DockStyle.Fill };
            right.Controls.Add(mGrid);
            // Inside the panel the editor, added second, takes the top edge and the grid fills the
            // rest beneath it.
            right.Controls.Add(mOperationEditor);
            Controls.Add(right);
            Controls.Add(mTree);
            Controls.Add(statusStrip);
            Controls.Add(mMenu);
            MainMenuStrip = mMenu;

            // The form exists now, so the publisher captures the UI thread's context.
            AppPreferences.Instance.LoadFromPersistence();
            mPublisher = ObjectFactory.GetInstance<IPmbusEventPublisher>();
            mHierarchy = ObjectFactory.GetInstance<IProjectHierarchy>();
            // BuildChips needs both mPublisher and mHierarchy, because it adds chips to the
            // hierarchy and marks them found through the publisher.
            BuildChips(simulateCount);
            mPublisher.RegisterForSystemEvents(this);
            // Attach comes after system registration and chip building, so it registers chip
            // events for the chips that now exist.
            Attach();
            // At each tick 100 / 1000.0 = 0.1 s of simulated time is added. A Windows Forms timer
            // ticks on the UI thread, so AdvanceSimulatedTime runs there.
            mSimulatedClock.Interval = 100;
            mSimulatedClock.Tick += (s, e) => AdvanceSimulatedTime(mSimulatedClock.Interval / 1000.0);
            mSimulatedClock.Start();
            // The poller starts only when at least one chip was built and the preference asks for
            // polling; otherwise mPoller stays null, and Poller returns null too.
            if (mHierarchy.NumChips > 0 && AppPreferences.Instance.PollTelemetryWhenOnline)
            {
                mPoller = new TelemetryPollThread(mHierarchy.GetTransport(), mHierarchy, null);
                mPoller.Start(new List<IChip>());
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this timer exists when the
        /// constructor configures it above.
        /// </summary>
        private readonly Timer mSimulatedClock = new Timer();

        /// <summary>
        /// The simulated chips run on their own clock: it follows the wall clock here.
        /// </summary>
        private void AdvanceSimulatedTime(double seconds)
        {
            // SetDevice holds the same lock while removing and rebuilding chips, so a tick never
            // waits on a half-rebuilt chip list.
            lock (mHierarchy.Locker)
            {
                // Only simulated systems are advanced; enumerated hardware chips are skipped by
                // OfType.
                foreach (IChip chip in mHierarchy.AllChips.OfType<QuanelinPmbusSystemFactory.QuanelinPmbusSimulatedSystem>())
                    chip.Wait(seconds);
            }
        }

        public TelemetryPollThread Poller { get { return mPoller; } }

        public VisualHint.SmartPropertyGrid.PropertyGrid Grid { get { return mGrid; } }

        public TreeView ChipTree { get { return mTree; } }

        /// <summary>
        /// Simulated chips of the preferences' device type, or the chips found on the DC590 bus.
        /// </summary>
        private void BuildChips(int simulateCount)
        {
            List<IChip> chips;
            try
            {
                // A positive count builds that many simulated devices from one starting address of
                // 0xB0 on page 0; zero or less enumerates the devices found on the bus.
                chips = simulateCount > 0
                    ? QuanelinPmbusSystemFactory.CreateSingleDeviceSystem(new PmBusAddress(0xB0, 0), true, false, true, simulateCount)
                    : QuanelinPmbusSystemFactory.CreateEnumeratedDeviceSystem(false, true);
            }
            catch (Exception ex)
            {
                // If building fails, the message is shown and no chips are added, which leaves the
                // hierarchy as it was.
                mResult.Text = ex.Message;
                return;
            }
            IPagePropertyRegistry registry = ObjectFactory.GetInstance<IPagePropertyRegistry>();
            foreach (IChip chip in chips)
            {
                chip.ProjectHierarchy = mHierarchy;
                // Each chip is given its hierarchy before it is added, then its page bags are
                // fetched from the registry and it is marked found.
                mHierarchy.AddChip(chip);
                foreach (IDevicePage page in chip.DevicePages)
                    registry.GetPageBag(page.PageRef);
                mPublisher.MarkAsFound(chip);
            }
            // For example, three chips built gives "3 chip(s)".
            mResult.Text = string.Format("{0} chip(s)", chips.Count);
        }

        /// <summary>
        /// Follows the hierarchy's chips: their events, their bags' edits, the tree; the project
        /// of the read-all and write-all jobs is built from them.
        /// </summary>
        private void Attach()
        {
            // The project used by the read-all and write-all jobs is rebuilt from the chips now in
            // the hierarchy before the tree is filled.
            new EmptyProjectFactory().CreateNew(mHierarchy.AllChips.ToList());
            mOnline.Checked = mHierarchy.AnyOnline;
            // The tree and grid are cleared so that, after SetDevice, Open project or Import, no
            // nodes or rows of removed chips remain.
            mTree.Nodes.Clear();
            mGrid.SelectedObject = null;
            IPagePropertyRegistry registry = ObjectFactory.GetInstance<IPagePropertyRegistry>();
            foreach (IChip chip in mHierarchy.AllChips)
            {
                mPublisher.RegisterForChipEvents(this, chip);
                // A simulated chip is there as soon as it is built, also one of an opened project.
                if (chip is QuanelinPmbusSystemFactory.QuanelinPmbusSimulatedSystem)
                    mPublisher.MarkAsFound(chip);
                foreach (IDevicePage page in chip.DevicePages)
                {
                    PagePropertyBag bag = registry.GetPageBag(page.PageRef);
                    // Removing the handler before adding it keeps one subscription per bag, so
                    // calling Attach again does not write each edit twice.
                    bag.Dirty -= WriteEdit;
                    bag.Dirty += WriteEdit;
                }
                TreeNode chipNode = mTree.Nodes.Add(chip.Name);
                chipNode.Tag = chip;
                // The "All pages" node's Tag is the chip's page collection, which ShowSelected
                // shows as one group bag.
                chipNode.Nodes.Add("All pages").Tag = chip.DevicePages;
                foreach (IDevicePage page in chip.DevicePages)
                {
                    TreeNode pageNode = chipNode.Nodes.Add(string.Format("Page {0} {1}", page.PageRef.PageNum, page.Name));
                    pageNode.Tag = page;
                    // Each page gets a "Live device" child whose grid shows the page object itself
                    // instead of its bag.
                    pageNode.Nodes.Add("Live device").Tag = new LiveDevice { Page = page };
                }
                chipNode.Expand();
            }
        }

        /// <summary>
        /// A page shown as the device object itself: its properties read and write the device
        /// at once (OPERATION through its OperationTypeEditor).
        /// </summary>
        private class LiveDevice
        {
            public IDevicePage Page;
        }

        /// <summary>
        /// This is non-null only when the selected node is a page node itself; chip, "All pages"
        /// and "Live device" nodes give null.
        /// </summary>
        private IDevicePage SelectedPage { get { return mTree.SelectedNode == null ? null : mTree.SelectedNode.Tag as IDevicePage; } }

        private void ShowSelected()
        {
            object tag = mTree.SelectedNode == null ? null : mTree.SelectedNode.Tag;
            IPagePropertyRegistry registry = ObjectFactory.GetInstance<IPagePropertyRegistry>();
            // The editor is hidden on every selection; ShowOperationEditor shows it again when the
            // OPERATION row of a bag gets selected. If the tag matches no branch, the grid keeps
            // its previous object.
            mOperationEditor.Visible = false;
            if (tag is IChip)
                ((IChip)tag).PopulatePropGrid(mGrid);
            else if (tag is IDevicePage)
                mGrid.SelectedObject = registry.GetPageBag(((IDevicePage)tag).PageRef);
            else if (tag is LiveDevice)
                mGrid.SelectedObject = ((LiveDevice)tag).Page;
            else if (tag is IEnumerable<IDevicePage>)
            {
                // The group is built from each page's registry bag, so its rows represent those
                // bags together.
                GroupRepresentativePropertyBag group = new GroupRepresentativePropertyBag();
                group.SetConstituents(((IEnumerable<IDevicePage>)tag).Select(p => registry.GetPageBag(p.PageRef)).ToList());
                mGrid.SelectedObject = group;
            }
        }

        /// <summary>
        /// The OPERATION editor is the in-place editor of a page's OPERATION row: it is shown, and
        /// opens its form, while that row is selected, and is hidden with its form otherwise.
        /// </summary>
        private void ShowOperationEditor(GridItem row)
        {
            // The OPERATION row counts only when the grid shows a PagePropertyBag; the same row on
            // a LiveDevice page or a group bag leaves operation null, which hides the editor.
            object operation = mGrid.SelectedObject is PagePropertyBag && row != null && row.PropertyDescriptor != null && row.PropertyDescriptor.Name == "OPERATION" ? row.Value : null;
            if (operation is eOperation)
                mOperationEditor.Value = (eOperation)operation;
            mOperationEditor.Visible = operation is eOperation;
        }

        /// <summary>
        /// Hands the operation chosen in the OPERATION editor to the selected page, through its
        /// bag as an edit in the grid would.
        /// </summary>
        private void WriteOperation(eOperation operation)
        {
            IDevicePage page = SelectedPage;
            if (page == null)
                return;
            PagePropertyBag bag = ObjectFactory.GetInstance<IPagePropertyRegistry>().GetPageBag(page.PageRef);
            // Setting the value through the bag's OPERATION descriptor takes the same path as a
            // grid edit, so it ends in WriteEdit.
            OperationRow(bag).SetValue(bag, operation);
            // The refresh makes the grid show the new OPERATION value.
            mGrid.Refresh();
        }

        /// <summary>
        /// An edit in a page's bag (from the grid, the OPERATION editor or the "all pages" group)
        /// is written to its chip. VOUT_COMMAND goes out with the page's paged write, which first
        /// writes the limits that moved with it (kept as a percent of VOUT).
        /// </summary>
        private void WriteEdit(object sender, EventArgs e)
        {
            // Only page bags are subscribed in Attach, so the sender is always a PagePropertyBag.
            PagePropertyBag bag = (PagePropertyBag)sender;
            // LastSelected is the field and value pair of this edit; its name titles the job, for
            // example "Write VOUT_COMMAND: done".
            FieldValuePair fvp = bag.LastSelected;
            Run("Write " + fvp.FieldInformation.Name, () =>
            {
                // VOUT_COMMAND takes the page's whole paged write; any other command writes only
                // its own pair.
                if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_COMMAND))
                    bag.WritePagedToDevice();
                else
                    bag.WriteFvp(fvp);
            });
        }

        /// <summary>
        /// The grid changes a sub-row's value object in place and never sets its row; the row is
        /// set with it here, as an edit of the row itself would be, so the change reaches the chip.
        /// </summary>
        private void SetTopRow(GridItem changed)
        {
            GridItem row = changed;
            // The walk climbs while the parent is a property row and stops at a category or the
            // root. An edited sub-row therefore climbs to its top-level row, which is set to its
            // own current value on the selected object.
            while (row.Parent != null && row.Parent.GridItemType == GridItemType.Property)
                row = row.Parent;
            // When the top-level row was itself edited, the grid has already set it, so nothing is
            // done.
            if (row != changed)
                row.PropertyDescriptor.SetValue(mGrid.SelectedObject, row.Value);
        }

        private static PropertyDescriptor OperationRow(PagePropertyBag bag)
        {
            // The OPERATION row is looked up by name through the bag's custom type descriptor.
            return ((ICustomTypeDescriptor)bag).GetProperties()["OPERATION"];
        }

        private void ReadAll()
        {
            Run("Read all", () => ObjectFactory.GetInstance<IProjectConfigState>().ReadAllFromDevices());
        }

        /// <summary>
        /// Writes every register to the devices; the design rule check runs first when the
        /// preferences ask for it, and its errors stop the write. A Verify follows when the
        /// preferences ask for it.
        /// </summary>
        private void WriteAll()
        {
            List<KeyValuePair<IPageRef, DRCResult>> failures;
            // When the check fails, failures holds each page reference with its DRC result, and
            // nothing is written.
            if (!DesignRuleCheckRunner.PassesBeforeWriteAll(out failures))
            {
                ShowDesignRuleResults(failures);
                mResult.Text = "Write all: stopped by the design rule check";
                return;
            }
            // Run catches write errors, so with the preference set Verify still runs, and its
            // result text replaces the write's.
            Run("Write all", () => ObjectFactory.GetInstance<IProjectConfigState>().WriteAllToDevices());
            if (AppPreferences.Instance.PerformVerifyAfterWriteAll)
                Verify();
        }

        private void ShowDesignRuleResults(List<KeyValuePair<IPageRef, DRCResult>> results)
        {
            IPhysicalPageRegirsty pages = ObjectFactory.GetInstance<IPhysicalPageRegirsty>();
            // An empty list reports that all rules pass. Otherwise each entry reads "<rule type>
            // <chip> page <n>: <summary>" with the message on the next line, and entries are
            // separated by a blank line.
            ShowReport("Design rule check", results.Count == 0 ? "All design rules pass."
                : string.Join(Environment.NewLine + Environment.NewLine, results.Select(r => string.Format("{0} {1} page {2}: {3}{4}{5}",
                    r.Value.DesignRuleType, pages.GetPage(r.Key).Chip.Name, r.Key.PageNum, r.Value.Summary, Environment.NewLine, r.Value.Message))));
        }

        private IChip SelectedChip
        {
            get
            {
                TreeNode node = mTree.SelectedNode;
                // The walk climbs from any page, "All pages" or "Live device" node up to its chip
                // node; it returns null when nothing is selected.
                while (node != null && !(node.Tag is IChip))
                    node = node.Parent;
                return node == null ? null : (IChip)node.Tag;
            }
        }

        private void ReadFaultLog()
        {
            IChip chip = SelectedChip;
            if (chip == null)
            {
                mResult.Text = "Read fault log: select a chip";
                return;
            }
            Run("Read fault log", () =>
            {
                // Reading and showing run inside Run, so a failed read only sets the result label.
                // The log is shown as RTF in a modeless window.
                IMfrFaultLogReadResult log = chip.ReadFaultLog();
                Form report = new Form { Text = "Fault log of " + chip.Name, Width = 800, Height = 600 };
                report.Controls.Add(new RichTextBox { ReadOnly = true, Dock = DockStyle.Fill, Rtf = log.ToRtfString() });
                report.Show();
            });
        }

        /// <summary>
        /// The interpreter is created on the first script run and reused for later ones.
        /// </summary>
        private MyBooInterpreter mInterpreter;

        /// <summary>
        /// Runs a script file against the live project and shows what it printed, or its errors.
        /// </summary>
        private void RunScript()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Title = "Run script", Filter = "Boo scripts|*.boo|All files|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                if (mInterpreter == null)
                    mInterpreter = new MyBooInterpreter();
                object result = mInterpreter.RunScript(System.IO.File.ReadAllText(dialog.FileName));
                // An enumerable result other than a string is shown one item per line, for example
                // a list of 1 and 2 as "1" and "2". Any other result goes through
                // Convert.ToString, which turns null into an empty text.
                ShowReport("Script " + System.IO.Path.GetFileName(dialog.FileName), result is System.Collections.IEnumerable && !(result is string)
                    ? string.Join(Environment.NewLine, ((System.Collections.IEnumerable)result).Cast<object>()) : Convert.ToString(result));
            }
        }

        /// <summary>
        /// Makes the chips of the project of the given device type: the preferences keep it, and
        /// the chips are built again.
        /// </summary>
        private void SetDevice(AppPreferences.MfrDescription device)
        {
            // The preferences are updated and saved before the rebuild, so BuildChips builds chips
            // of the new device type.
            AppPreferences.Instance.SelectedMfrDescription = device;
            AppPreferences.Instance.SingleSupportedMfrType = device.MfrType;
            AppPreferences.Instance.SingleSupportedObderen2978Rev = device.SingleSupportedObderen2978Rev;
            AppPreferences.Instance.SingleSupportedObderen3880Rev = device.SingleSupportedObderen3880Rev;
            AppPreferences.Instance.SaveToPersistence();
            // This is the lock that AdvanceSimulatedTime takes. ToList copies the chips first, so
            // removing them does not change the sequence being walked.
            lock (mHierarchy.Locker)
            {
                foreach (IChip chip in mHierarchy.AllChips.ToList())
                    mHierarchy.RemoveChip(chip);
                BuildChips(mSimulateCount);
            }
            // Attach runs outside the lock and rebuilds the project, the subscriptions and the
            // tree for the new chips.
            Attach();
        }

        private void OpenRegisterMap()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Title = "Register map", Filter = "Register maps|*.xml|All files|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                Linear.Common.RegisterMapping.XmlChipDef map;
                try
                {
                    map = Linear.Common.RegisterMapping.XmlChipDef.CreateFromFile(dialog.FileName);
                }
                catch (Exception ex)
                {
                    mResult.Text = "Register map file: " + ex.Message;
                    ShowReport("Register map file", ex.Message);
                    return;
                }
                // The parsed map travels with the XmlDefinedDevice description, and SetDevice then
                // stores it and rebuilds the chips from it.
                SetDevice(new AppPreferences.MfrDescription(eGUIPromptMfrType.XmlDefinedDevice, map.ChipName, "Register map", eReleaseStatus.Public) { XmlChipDef = map });
            }
        }

        private void OpenProject()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Title = "Open project", Filter = "Project files|*.xml|All files|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                IProjectRepository repository = ObjectFactory.GetInstance<IProjectRepository>();
                string validity = null;
                // On failure, TestProjectValidity returns false and fills validity with the
                // reason, and the file is not loaded.
                if (!repository.TestProjectValidity(dialog.FileName, ref validity))
                {
                    mResult.Text = "Open project: " + validity;
                    ShowReport("Open project", validity);
                    return;
                }
                Run("Open project", () => repository.LoadProject(dialog.FileName));
                // Attach runs whether or not the load threw, since Run catches the error.
                Attach();
            }
        }

        /// <summary>
        /// Loads a listing written by Export > Text file as Open project loads a project file.
        /// </summary>
        private void ImportTextFile()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Title = "Import text file", Filter = "Text files|*.txt|All files|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ImportTextFile(dialog.FileName);
            }
        }

        public void ImportTextFile(string fileName)
        {
            Run("Import text file", () =>
            {
                // The text file becomes a project config, the hierarchy is rebuilt from the
                // hierarchy registered for that config, and then the config state copies its
                // values.
                Linear.Common.ProjectConfig.V3.ProjectConfig cfg = ObjectFactory.GetInstance<IProjectRepository>().ImportTextFile(fileName);
                mHierarchy.RebuildFrom(ConfigFileProjectHierarchyRegistry.Instance[cfg]);
                ObjectFactory.GetInstance<IProjectConfigState>().CopyFrom(cfg);
            });
            // Attach follows so that the tree and the bag subscriptions match the rebuilt
            // hierarchy.
            Attach();
        }

        private void ExportOemHex()
        {
            IChip chip = SelectedChip;
            if (chip == null)
            {
                mResult.Text = "Export OEM programming hex file: select a chip";
                return;
            }
            // The hex file holds one chip, so a chip must be selected first. The chip is found by
            // ChipId in the persisted project's hierarchy, and if none matches, First throws and
            // Run reports it.
            Export("Export OEM programming hex file", "Intel-HEX files|*.hex", p =>
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(p.Filename))
                    ObjectFactory.GetInstance<IProjectRepository>().ExportProjectToOEMProgrammingHexStream(p, p.Hierarchy.AllChips.First(c => c.ChipId == chip.ChipId), sw);
            });
        }

        private void Export(string title, string filter, Action<PersistedProject> export)
        {
            // "All files" is appended to every filter, so "Text files|*.txt" becomes "Text
            // files|*.txt|All files|*.*".
            using (SaveFileDialog dialog = new SaveFileDialog { Title = title, Filter = filter + "|All files|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Run(title, () => export(new PersistedProject(dialog.FileName, mHierarchy, ObjectFactory.GetInstance<IProjectConfigState>())));
            }
        }

        /// <summary>
        /// Compares every chip's registers (or the selected chip's, as the preference asks) with
        /// the device and lists the differences.
        /// </summary>
        private void Verify()
        {
            Run("Verify", () =>
            {
                // With VerifyOnlySelectedChip set and no chip selected, selected is null, every
                // chip is skipped, and the report says all registers match.
                IChip selected = SelectedChip;
                List<PagePropertyBag.FieldValueCompare> differences = new List<PagePropertyBag.FieldValueCompare>();
                foreach (IChip chip in mHierarchy.AllChips)
                {
                    if (AppPreferences.Instance.VerifyOnlySelectedChip && chip != selected)
                        continue;
                    // For each chip, its global registers are compared first, then each page's
                    // paged registers.
                    differences.AddRange(chip.VerifyGlobalValues());
                    foreach (IDevicePage page in chip.DevicePages)
                        differences.AddRange(page.VerifyPagedValues());
                }
                ShowReport("Verify", differences.Count == 0 ? "All registers match the devices."
                    : string.Join(Environment.NewLine, differences.Select(d => string.Format("{0} {1} {2}: expected {3} ({4}), device {5} ({6})",
                        d.ChipName, d.Page, d.RegisterName, d.ExpectedValue, d.ExpectedHexValue, d.ActualValue, d.ActualHexValue))));
            });
        }

        /// <summary>
        /// Shows a job's text result in a window of its own.
        /// </summary>
        private static void ShowReport(string title, string text)
        {
            // Report windows are modeless, so several can stay open beside the main window.
            Form report = new Form { Text = title, Width = 700, Height = 500 };
            report.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = text });
            report.Show();
        }

        private void EditPreferences()
        {
            using (Form dialog = new Form { Text = "Preferences", Width = 500, Height = 600 })
            {
                // The grid edits the preferences instance directly. OK saves and notifies, while
                // any other close reloads from persistence, which discards the edits.
                PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = AppPreferences.Instance };
                Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                dialog.Controls.Add(grid);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    AppPreferences.Instance.SaveToPersistence();
                    mPublisher.AsyncNotifyPrefsChanged();
                }
                else
                    AppPreferences.Instance.LoadFromPersistence();
            }
        }

        private void Run(string job, Action action)
        {
            try
            {
                // Every exception from the job is caught, and its message replaces "done" in the
                // result label. The grid is refreshed whichever way the job ended.
                action();
                mResult.Text = job + ": done";
            }
            catch (Exception ex)
            {
                mResult.Text = job + ": " + ex.Message;
            }
            mGrid.Refresh();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The timer and the poller stop before the base handler runs, so no further tick or
            // poll acts on the closed form.
            mSimulatedClock.Stop();
            if (mPoller != null)
                mPoller.Stop();
            base.OnFormClosed(e);
        }

        private static ToolStripMenuItem Menu(string text, params ToolStripItem[] items)
        {
            ToolStripMenuItem menu = new ToolStripMenuItem(text);
            menu.DropDownItems.AddRange(items);
            return menu;
        }

        private static ToolStripMenuItem Item(string text, Action action)
        {
            // The click handler ignores sender and event args and only runs the action.
            return new ToolStripMenuItem(text, null, (s, e) => action());
        }

        #region publisher events

        private void ShowStatus()
        {
            // For example, two of three chips found with a fault and a warning reads "2 of 3
            // chip(s) found, FAULT, warning".
            string text = string.Format("{0} of {1} chip(s) found", mHierarchy.NumChipsFound, mHierarchy.NumChips);
            if (mHierarchy.AnyFaults)
                text += ", FAULT";
            if (mHierarchy.AnyWarns)
                text += ", warning";
            mStatus.Text = text;
        }

        public void NotifyTelemetryStatusUpdated()
        {
            // A repaint reads the shown rows again; a Refresh would rebuild the grid and lose the
            // row being edited and the scroll position. Mono's Invalidate(true) reaches only the
            // grid's own children, so the rows' view inside them is invalidated through them.
            foreach (Control child in mGrid.Controls)
                child.Invalidate(true);
            ShowStatus();
        }

        /// <summary>
        /// Register and preference changes rebuild the grid with Refresh. Online, found, lost and
        /// connection changes only rewrite the status line.
        /// </summary>
        public void NotifyRegisterRefresh() { mGrid.Refresh(); }
        public void ReadAllInSystem() { mGrid.Refresh(); }
        public void OnlineChanged(bool online) { ShowStatus(); }
        public void NotifySystemConnectionStatusChanged(eConnectionStatus newStatus) { ShowStatus(); }
        public void NotifySystemVoutRepresentationChyanged() { mGrid.Refresh(); }
        public void NotifyPrefsChanged() { mGrid.Refresh(); }
        public void OnlineChanged(Guid chipId, bool online) { ShowStatus(); }
        public void Found(Guid chipId) { ShowStatus(); }
        public void Lost(Guid chipId) { ShowStatus(); }
        public void ConnectionStateChanged(Guid chipId, eChipConnectionState state) { ShowStatus(); }
        public void RegistersChanged(Guid chipId) { mGrid.Refresh(); }

        #endregion
    }
}
