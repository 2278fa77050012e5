/*
 * Loads the ExampleChip register map XML shipped beside the tests and checks its names and the
 * first register's address, protocol and fields. It then edits a bit field through a ByteRegister
 * the way the property grid does, and confirms the bits outside the field survive.
 */
using System;
using System.IO;
using System.Linq;
using Linear.Common.Interfaces;
using Linear.Common.RegisterMapping;
using Xunit;

namespace PRINOMEX.Tests.LinearCommon
{
    public class RegisterMappingTests
    {
        class RawValue : IRawUshortAccess { public ushort RawUShortVal { get; set; } }

        [Fact]
        public void ShippedRegisterMapLoadsAndAFieldEditKeepsTheOtherBits()
        {
            XmlChipDef chip = XmlChipDef.CreateFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RegisterMaps", "ExampleChip.xml"));
            Assert.Equal("ExampleChip", chip.ChipName);
            Assert.Equal("EXAMPLE_CHIP", chip.MfrChipName);
            XmlRegDef op = chip.Registers.First();
            Assert.Equal((byte)0x01, op.CommandAddress);
            Assert.Equal(eProtocol.ReadWriteByte, op.Protocol);
            // Fields read as name:hi:lo, so On is the single bit 7 and Margin spans bits 5 to 2.
            Assert.Equal(new[] { "On:7:7", "Margin:5:2" }, op.Fields_.Select(f => f.FieldName + ":" + f.HiBit + ":" + f.LoBit));
            Assert.Equal(eProtocol.SendCommand, chip.Registers[1].Protocol);

            // As the property-grid presenter does: copy in, set bits 3..0, copy out.
            var value = new RawValue { RawUShortVal = 0xA5 };
            var reg = new ByteRegister(null, op.CommandAddress);
            var low = new GenericHexBitField(reg, 3, 0, "Low");
            reg.CopyFrom(value);
            // The low nibble of 0xA5 is 5. Writing 3 into bits 3..0 gives 0xA3 with the upper
            // nibble A intact.
            Assert.Equal((byte)0x5, low.GetValue());
            low.SetValue(null, (byte)0x3);
            reg.CopyTo(value);
            Assert.Equal(0xA3, value.RawUShortVal);
            // A 15..0 field on a word register reports ushort as its value type.
            Assert.Equal(typeof(ushort), new GenericHexBitField(new WordRegister(null, 0x21), 15, 0, "W").FieldValueType);
        }
    }
}
