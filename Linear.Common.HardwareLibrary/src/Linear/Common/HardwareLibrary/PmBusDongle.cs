/*
 * Binds one fixed bus address to an ISmBusUtil so callers only name the command code. Each read,
 * write and send passes the stored address, the command code and any data to the matching
 * ISmBusUtil call, and returns its result unchanged.
 */
using System;
using Linear.Common.Interfaces;
using Linear.Common.Interfaces.Dut;

namespace Linear.Common.HardwareLibrary
{
    public class PmBusDongle:IDongle
    {
        private readonly ISmBusUtil _smbus;
        private readonly Byte _address;
        /// <summary>
        /// The address is kept for the object's lifetime, and neither argument is checked here.
        /// </summary>
        public PmBusDongle(ISmBusUtil util, Byte address)
        {
            _smbus = util;
            _address = address;
        }

        public void WriteWord(Byte commandAddress, UInt16 value)
        {
            _smbus.WriteWord(_address, commandAddress, value);
        }

        public void WriteByte(Byte commandAddress, Byte value)
        {
            _smbus.WriteByte(_address, commandAddress, value);
        }

        public Byte ReadByte(Byte commandAddress)
        {
            return _smbus.ReadByte(_address, commandAddress);
        }

        public UInt16 ReadWord(Byte commandAddress)
        {
            return _smbus.ReadWord(_address, commandAddress);
        }
        public void SendCommand(Byte commandAddress)
        {
           _smbus.SendCommand(_address,commandAddress);
        }
    }
}
