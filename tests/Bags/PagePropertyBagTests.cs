/*
 * Drives PagePropertyBag the way the property grid does: a grid is built for the bag, the
 * register's row is found, and text goes in and out through the row's descriptor converter with
 * the row as context. The tests cover single Dirty events after rebuilds, text formats the
 * converters accept, failed conversions, the percent-of-VOUT preference and read-only rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX.PropertyStuff;
using StructureMap;
using Xunit;

namespace PRINOMEX.Tests.Bags
{
    /// <summary>
    /// A page's registers as rows of the property grid (the SmartPropertyGrid stand-in): values
    /// read and edited through the rows' descriptors and converters, as the grid does.
    /// </summary>
    public class PagePropertyBagTests
    {
        /// <summary>
        /// A random Guid gives each call a page reference no other test uses, so each test gets a
        /// bag of its own.
        /// </summary>
        internal static PagePropertyBag NewBag()
        {
            return ObjectFactory.GetInstance<IPagePropertyRegistry>().GetPageBag(new PageRef(Guid.NewGuid(), 0));
        }

        /// <summary>
        /// Depth-first walk yielding the item before its children, so the whole tree can be
        /// searched.
        /// </summary>
        static IEnumerable<GridItem> Items(GridItem item)
        {
            yield return item;
            foreach (GridItem child in item.GridItems)
                foreach (GridItem g in Items(child))
                    yield return g;
        }

        /// <summary>
        /// The grid row of a register, which is also the context the grid hands to converters.
        /// </summary>
        internal static GridItem Row(PropertyBag bag, string name)
        {
            // A new grid per call, so Row always reflects the bag's current values.
            var grid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            grid.SelectedObject = bag;
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            // Only property rows are matched; category rows have no descriptor to compare.
            return Items(root).First(g => g.GridItemType == GridItemType.Property && g.PropertyDescriptor.Name == name);
        }

        internal static string Text(GridItem row)
        {
            // The row is passed as context because the converters depend on it.
            return row.PropertyDescriptor.Converter.ConvertToString((ITypeDescriptorContext)row, row.Value);
        }

        static void Type(GridItem row, PropertyBag bag, string text)
        {
            // If conversion throws, SetValue is never reached, so the register keeps its value.
            object value = row.PropertyDescriptor.Converter.ConvertFromString((ITypeDescriptorContext)row, text);
            row.PropertyDescriptor.SetValue(bag, value);
        }

        [Fact]
        public void EditInTheGridReachesTheRegisterOnceAfterRebuilds()
        {
            PagePropertyBag bag = NewBag();
            // Two rebuilds before subscribing: the single Dirty event expected below shows
            // rebuilding does not add extra notifications per edit.
            bag.Rebuild(false);
            bag.Rebuild(false);
            int dirty = 0;
            bag.Dirty += (s, e) => dirty++;

            GridItem row = Row(bag, "VOUT_COMMAND");
            Assert.Equal("1.0000", Text(row));
            Type(row, bag, "1.2");

            Assert.Equal(1, dirty);
            FieldValuePair fvp = bag.GetFieldValue("VOUT_COMMAND");
            Assert.True(fvp.Changed);
            // Decoded with the bag's own VOUT exponent, so 1.2 in is 1.2 out within three places.
            Assert.Equal(1.2f, fvp.CurrentValue.GetLinearFloatValue16(bag.VoutExponentValue), 3);
            // A new row is fetched, so the shown text comes from the register, not the row that
            // was just typed into.
            Assert.Equal("1.2000", Text(Row(bag, "VOUT_COMMAND")));
        }

        /// <summary>
        /// Typed "80" and "(0x80)" give the same raw 0x80, so bare digits are read as hex;
        /// StartsWith allows text after the shown part.
        /// </summary>
        [Theory]
        [InlineData("VOUT_UV_FAULT_RESPONSE", "(0x80)", 0x80, "(0x80) Immediate_Off,No_Retry")]
        [InlineData("VOUT_UV_FAULT_RESPONSE", "80", 0x80, "(0x80) Immediate_Off,No_Retry")]
        [InlineData("VOUT_UV_FAULT_RESPONSE", "Deglitched_Off,3,No_Retry", 0x43, "(0x43) Deglitched_Off,3,No_Retry")]
        [InlineData("ON_OFF_CONFIG", "(0x1A) use_pmbus", 0x1A, "(0x1A)")]
        [InlineData("MFR_I2C_BASE_ADDRESS_OBDEREN2978", "0x4F", 0x4F, "0x4F")]
        [InlineData("MFR_CONFIG_OBDEREN2978", "0x0090", 0x90, "(0x0090)")]
        [InlineData("VOUT_MODE", "(0x14)", 0x14, "(0x14) Linear, -12")]
        public void ConvertersTurnTextIntoTheRegisterAndBack(string register, string typed, int raw, string shown)
        {
            PagePropertyBag bag = NewBag();
            Type(Row(bag, register), bag, typed);

            Assert.Equal(raw, bag.GetFieldValue(register).CurrentValue.ValueAsInt32);
            Assert.StartsWith(shown, Text(Row(bag, register)));
        }

        [Fact]
        public void UnreadableFlagTextLeavesTheRegister()
        {
            PagePropertyBag bag = NewBag();
            int before = bag.GetFieldValue("ON_OFF_CONFIG").CurrentValue.ValueAsInt32;
            // Flag text without the hex value in front cannot be converted; the assert after it
            // checks the register kept its old value.
            Assert.ThrowsAny<Exception>(() => Type(Row(bag, "ON_OFF_CONFIG"), bag, "use_pmbus"));
            Assert.Equal(before, bag.GetFieldValue("ON_OFF_CONFIG").CurrentValue.ValueAsInt32);
        }

        [Fact]
        public void VoutCommandEnteredFromZeroKeepsTheLimitsShownAsPercent()
        {
            // The preference lives on the singleton, so its old value is kept and restored in
            // finally.
            bool percent = AppPreferences.Instance.RepresentOutputsAsPercentOfVout;
            AppPreferences.Instance.RepresentOutputsAsPercentOfVout = true;
            try
            {
                PagePropertyBag bag = NewBag();
                // VOUT_COMMAND starts at zero, the case where limits held as a percent of VOUT
                // have no base to scale from.
                bag.GetFieldValue("VOUT_COMMAND").CurrentValue.RawUShortVal = 0;
                int ov = bag.GetFieldValue("VOUT_OV_FAULT_LIMIT").CurrentValue.RawUShortVal;
                bag.GetFieldValue("VOUT_COMMAND").SetCommandValueFromUI(1.2f);
                // The OV limit's raw word must be unchanged after the new VOUT_COMMAND.
                Assert.Equal(ov, bag.GetFieldValue("VOUT_OV_FAULT_LIMIT").CurrentValue.RawUShortVal);
            }
            finally
            {
                AppPreferences.Instance.RepresentOutputsAsPercentOfVout = percent;
            }
        }

        [Fact]
        public void IoutStatusBitOfAPageWithoutStatusIoutIsRead()
        {
            PagePropertyBag bag = NewBag();
            // Only the IOUT/POUT bit is set; reading AnyWarns must not throw on a page without
            // STATUS_IOUT.
            bag.GetFieldValue("STATUS_WORD").CurrentValue.WordValue.EntireWord = 0x4000;   // IOUT/POUT
            Assert.Null(Record.Exception(() => bag.AnyWarns));
        }

        [Fact]
        public void ReadOnlyRegistersAreReadOnlyRows()
        {
            PagePropertyBag bag = NewBag();
            Assert.True(Row(bag, "READ_VOUT").PropertyDescriptor.IsReadOnly);
            Assert.False(Row(bag, "TON_RISE").PropertyDescriptor.IsReadOnly);
        }
    }
}
