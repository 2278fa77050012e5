/*
 * Checks the two adapters in ConvertInterface that convert between IPMBusMaster1p2 and ISmBusUtil.
 * RecordingMaster logs every call it receives as a short mnemonic with hex fields, so each test
 * compares that log with the calls it made on the adapter. The first test covers forwarding of
 * each transfer type, PEC passthrough, NACK reporting and the refused SendByte. The second test
 * wraps one adapter inside the other and checks how the address arrives.
 */
using System;
using System.Collections.Generic;
using Linear.Common.Interfaces;
using Linear.common.mh.LabInterfaces;
using Xunit;

namespace PRINOMEX.Tests.Interfaces
{
    public class ConvertInterfaceTests
    {
        /// <summary>
        /// Each method appends a mnemonic plus address, register and data as two-digit hex (four
        /// for words). The reads return the distinct values 0x5A, 0xD3C0 and {1, 2}, so an
        /// assertion can tell which master method produced a result.
        /// </summary>
        class RecordingMaster : IPMBusMaster1p2
        {
            public readonly List<string> Calls = new List<string>();
            public bool PecEnabled { get; set; }
            public void SendCommand(int address, byte command) { Calls.Add($"SC {address:X2} {command:X2}"); }
            public void WriteByte(int address, byte register, byte wrData) { Calls.Add($"WB {address:X2} {register:X2} {wrData:X2}"); }
            public void WriteWord(int address, byte register, ushort wrData) { Calls.Add($"WW {address:X2} {register:X2} {wrData:X4}"); }
            public byte ReadByte(int address, byte register) { Calls.Add($"RB {address:X2} {register:X2}"); return 0x5A; }
            public ushort ReadWord(int address, byte register) { Calls.Add($"RW {address:X2} {register:X2}"); return 0xD3C0; }
            public byte[] ReadBlock(int address, byte register) { Calls.Add($"BR {address:X2} {register:X2}"); return new byte[] { 1, 2 }; }
        }

        [Fact]
        public void MasterToSmBusUtilForwardsCallsAndKeepsItsNackAndPecRules()
        {
            var master = new RecordingMaster();
            ISmBusUtil util = ConvertInterface.IPMBusMaster1p2_To_ISmbusUtil.Create(master);

            util.WriteByte(0x5B, 0x01, 0x80);
            util.WriteWord(0x5B, 0x21, 0x1234);
            Assert.Equal(0x5A, util.ReadByte(0x5B, 0x79));
            Assert.Equal(0xD3C0, util.ReadWord(0x5B, 0x8B));
            util.SendCommand(0x5B, 0x03);
            Assert.Equal(new byte[] { 1, 2 }, util.BlockRead(0x5B, 0x99));
            // The log follows call order, and the names are mapped across: BlockRead on the util
            // arrives as ReadBlock ("BR"). The address 0x5B arrives unchanged.
            Assert.Equal(new[] { "WB 5B 01 80", "WW 5B 21 1234", "RB 5B 79", "RW 5B 8B", "SC 5B 03", "BR 5B 99" }, master.Calls);

            // PEC goes straight through to the master; NACK is never reported; SendByte is refused.
            util.UsePEC = true;
            Assert.True(master.PecEnabled);
            util.FailOnNack = false;
            Assert.False(util.LastTransactionNacked);
            Assert.Throws<ApplicationException>(() => util.SendByte(0x5B, 0x03));
        }

        [Fact]
        public void SmBusUtilToMasterMasksTheAddressToSevenBits()
        {
            var master = new RecordingMaster();
            // The outer adapter turns the ISmBusUtil back into a master, so the recorded address
            // is whatever the outer adapter hands down.
            IPMBusMaster1p2 back = ConvertInterface.ISmBusUtil_To_IPMBusMaster1p2.Create(
                ConvertInterface.IPMBusMaster1p2_To_ISmbusUtil.Create(master));
            back.WriteByte(0xB6, 0x01, 0x40);
            // 0xB6 & 0x7F = 0x36 (the top bit dropped), which is the address in the expected
            // entry.
            Assert.Equal("WB 36 01 40", master.Calls[0]);
        }
    }
}
