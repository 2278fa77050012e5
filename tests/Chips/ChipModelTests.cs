/*
 * Builds one chip of a chip-model type and one of a register-map type, fills a grid as the main
 * form does, and collects the grid's rows by name. The tests then check that reading and writing
 * those rows reaches the register values in the chip's page property bag. Build changes the shared
 * preferences' chip type, and Dispose puts back the type saved when the test object was created.
 * EditingGrid replays an edit in the order a user makes it, so the grid's PropertyValueChanged
 * handling runs on the stored value.
 */
using System;
using System.ComponentModel;
using System.IO;
using Linear.Common.RegisterMapping;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX.PropertyStuff;
using Xunit;
using SystemFactory = OBDEREN.PRINOMEX.Domain.Protocols.PmBus.QuanelinPmbusSystemFactory;
using Grid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace PRINOMEX.Tests.Chips
{
    /// <summary>
    /// Register grids of chip-model chips and register-map chips, as the main form shows a chip.
    /// </summary>
    [Collection("AppPreferences")]
    public class ChipModelTests : System.IDisposable
    {
        // The preferences are the program's one instance: the chip type is put back after each test.
        private readonly eMfrType _type = AppPreferences.Instance.SingleSupportedMfrType;
        /// <summary>
        /// xUnit makes a new instance for each test, so _type is captured and restored around every
        /// test.
        /// </summary>
        public void Dispose() { AppPreferences.Instance.SingleSupportedMfrType = _type; }

        /// <summary>The grid with an edit made as the user makes it: value set, then PropertyValueChanged.</summary>
        class EditingGrid : Grid
        {
            /// <summary>
            /// A minimal grid item that wraps one row, so the event args can name the changed
            /// descriptor. It has no parent and no children.
            /// </summary>
            class Item : System.Windows.Forms.GridItem
            {
                readonly PropertyDescriptor _row;
                public Item(PropertyDescriptor row) { _row = row; }
                public override PropertyDescriptor PropertyDescriptor { get { return _row; } }
                public override System.Windows.Forms.GridItemCollection GridItems { get { return null; } }
                public override System.Windows.Forms.GridItemType GridItemType { get { return System.Windows.Forms.GridItemType.Property; } }
                public override string Label { get { return _row.Name; } }
                public override System.Windows.Forms.GridItem Parent { get { return null; } }
                /// <summary>
                /// Rows are read with a null component throughout these tests, because the grid's
                /// rows reach their value without one.
                /// </summary>
                public override object Value { get { return _row.GetValue(null); } }
                public override bool Select() { return true; }
            }

            public void Edit(PropertyDescriptor row, object value)
            {
                // The old value is taken before the set, because the event args carry the value
                // from before the edit.
                object old = row.GetValue(null);
                row.SetValue(null, value);
                // The event is raised only after SetValue, so handlers already see the new value
                // in the register.
                OnPropertyValueChanged(new System.Windows.Forms.PropertyValueChangedEventArgs(new Item(row), old));
            }
        }

        /// <summary>
        /// The factory chooses the chip class from the shared preference, so the preference is set
        /// first. One chip is built at the given 8-bit address, and the first is returned.
        /// </summary>
        static IChip Build(eMfrType type, byte address8)
        {
            AppPreferences.Instance.SingleSupportedMfrType = type;
            return SystemFactory.CreateSingleDeviceSystem(new PmBusAddress(address8, 0), false, false, false, 1)[0];
        }

        /// <summary>The grid's rows by name, as the grid shows them.</summary>
        static System.Collections.Generic.Dictionary<string, PropertyDescriptor> Rows(Grid grid)
        {
            var rows = new System.Collections.Generic.Dictionary<string, PropertyDescriptor>();
            // The walk climbs from the selected item to the root, then visits every item
            // depth-first with a stack. A later row with the same name overwrites an earlier one.
            System.Windows.Forms.GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            var pending = new System.Collections.Generic.Stack<System.Windows.Forms.GridItem>();
            pending.Push(root);
            while (pending.Count > 0)
            {
                System.Windows.Forms.GridItem item = pending.Pop();
                // Category items are skipped here, but their children are still pushed.
                if (item.PropertyDescriptor is VisualHint.SmartPropertyGrid.Property)
                    rows[item.PropertyDescriptor.Name] = item.PropertyDescriptor;
                foreach (System.Windows.Forms.GridItem child in item.GridItems)
                    pending.Push(child);
            }
            return rows;
        }

        static PagePropertyBag ChipBag(IChip chip)
        {
            return StructureMap.ObjectFactory.GetInstance<IPagePropertyRegistry>().GetChipBag(chip);
        }

        [Fact]
        public void Chip2933GridRowsReadAndWriteTheRegisterModels()
        {
            IChip chip = Build(eMfrType.Obderen2933, 0xC0);
            Assert.IsType<SystemFactory.CObderen2933Chip>(chip);
            Grid grid = new Grid();
            chip.PopulatePropGrid(grid);

            var rows = Rows(grid);
            // Rows under the model's categories (Mono's grid drops WRITE_PROTECT, a row named as its category).
            Assert.Equal("V3", rows["V3_THR"].Category);
            Assert.Equal("GPIO Config", rows["GPI_CONFIG"].Category);
            PropertyDescriptor row = rows["GPI_CONFIG"];
            // The raw value is written straight into the bag, and then read back through the row's
            // register model.
            FieldValuePair fvp = ChipBag(chip).GetFieldValue(QuanelinPmbusCommand.GPI_CONFIG_OBDEREN2933.Name);
            fvp.CurrentValue.RawUShortVal = 0x0001;
            Assert.Equal((ushort)0x0001, ((RegisterModelBase)row.GetValue(null)).UShortVal);

            // The model is built on a copy, so the bag changes only through the row's SetValue, as
            // the assert below shows.
            var edited = new Obderen2933GpiConfigRegModel(fvp.Copy());
            edited.UShortVal = 0x0003;
            row.SetValue(null, edited);
            Assert.Equal((ushort)0x0003, fvp.CurrentValue.RawUShortVal);
        }

        [Fact]
        public void RegisterMapChipShowsTheRegistersAndFieldsOfItsMap()
        {
            // The selected description carries the XML map, loaded from the RegisterMaps folder
            // next to the test binaries, and Build makes the chip from it.
            AppPreferences.Instance.SelectedMfrDescription = new AppPreferences.MfrDescription(eGUIPromptMfrType.XmlDefinedDevice, "Obderen2970", "Register map", eReleaseStatus.Public)
            {
                XmlChipDef = XmlChipDef.CreateFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RegisterMaps", "Obderen2970.xml"))
            };
            IChip chip = Build(eMfrType.XmlDefinedDevice, 0xC2);
            Assert.IsType<SystemFactory.XmlFileDefinedChip>(chip);
            Assert.Single(chip.DevicePages);
            EditingGrid grid = new EditingGrid();
            chip.PopulatePropGrid(grid);

            var rows = Rows(grid);
            // IO (+ GPIO_CFG, GPIO_OUT) and VDD_OV (+ Threshold); ClearFaults carries no data.
            Assert.Equal(5, rows.Count);
            FieldValuePair fvp = ChipBag(chip).GetFieldValue(0x17);
            fvp.CurrentValue.RawUShortVal = 0x0003;
            // The byte 0x5 placed at bit 4 gives 0x50. ORed with the kept low bits 0x3, that gives
            // 0x53.
            grid.Edit(rows["GPIO_CFG"], (byte)0x5);
            Assert.Equal((ushort)0x0053, fvp.CurrentValue.RawUShortVal);   // bits 7..4 set, the others kept

            // Opened again from its saved structure, as Open project does, the chip gets its pages from it.
            IChip reopened = SystemFactory.CreateSingleDeviceSystem(new ChipStructurePersistence(chip))[0];
            // A chip rebuilt from its saved structure keeps its class and its address.
            Assert.IsType<SystemFactory.XmlFileDefinedChip>(reopened);
            Assert.Equal(chip.Address.AddressWithWriteBit, reopened.Address.AddressWithWriteBit);
        }
    }
}
