/*
 * Drives the SMBus transport over the recording I2C fake with PEC on and checks the wire traffic.
 * A word write sends address, command, data low byte first and a CRC-8 byte. A word read repeats
 * the start with the read address and checks the PEC of the whole exchange. A NACK gives a zero
 * byte, a purge and a failed ping.
 */
using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using Xunit;

namespace PRINOMEX.Tests.Foundation
{
    public class SmBusTransactionTests
    {
        private static readonly PmBusAddress Chip = new PmBusAddress(0xB0, 0);
        private readonly RecordingI2CTransport _bus = new RecordingI2CTransport();
        private readonly ISmBusTransport _smbus;

        public SmBusTransactionTests()
        {
            var t = new QuanelinSmbusTransportFactory.QuanelinSmBusTransport();
            t.SetI2CTransport(_bus);
            t.UsePec = true;
            _smbus = t;
        }

        [Fact]
        public void WriteWord_WithPec_PutsAddressCommandDataAndCrc8OnTheWire()
        {
            _smbus.WriteWord(Chip, new SmBusCommand(0x21), new SmBusWord(0x1234));

            // 0x1234 goes out as 34 then 12, followed by the PEC byte.
            Assert.Equal("S B0 21 34 12 63 P", string.Join(" ", _bus.Wire));
            PECCalc.Instance.Clear();
            foreach (char c in "123456789")
                PECCalc.Instance.AddByte((byte)c);
            // "123456789" is the standard CRC check string, and 0xF4 is its CRC-8 value for
            // polynomial 0x07, the SMBus PEC.
            Assert.Equal(0xF4, PECCalc.Instance.GetTxPEC());
        }

        [Fact]
        public void ReadWord_ChecksThePecOfTheWholeExchange()
        {
            // The two data bytes, low first, give 0x3000; the third reply is the PEC byte.
            _bus.Replies.Enqueue(0x00); _bus.Replies.Enqueue(0x30); _bus.Replies.Enqueue(0x6B);
            Assert.Equal(0x3000, _smbus.ReadWord(Chip, new SmBusCommand(0x8B)).EntireWord);
            Assert.Equal("S B0 8B S B1 R R R P", string.Join(" ", _bus.Wire));

            // The same data with a different PEC byte must throw.
            _bus.Replies.Enqueue(0x00); _bus.Replies.Enqueue(0x30); _bus.Replies.Enqueue(0x6C);
            Assert.Equal("PEC Check Failed", Assert.Throws<Exception>(() => _smbus.ReadWord(Chip, new SmBusCommand(0x8B))).Message);
        }

        [Fact]
        public void Nack_ReadByteGivesZeroAndPurges_PingSaysAbsent()
        {
            _bus.Nack = true;
            Assert.Equal(0, _smbus.ReadByte(Chip, new SmBusCommand(0x79)));
            Assert.True(_bus.Purged);
            Assert.False(_smbus.Ping(Chip));
        }
    }
}
