/*
 * Adapts the ISMBus1p1 interface onto an SMBus transport built by the factory. Integer 7-bit
 * addresses are range-checked and shifted into the transport's address form, register numbers and
 * words are wrapped in the transport's command and word types, and results come back unwrapped.
 * AutoConnect starts on, so by default every transaction opens and closes the connection around
 * itself. PEC settings pass through, while alert status and bus speed throw NotSupportedException.
 */
using System;
using System.Diagnostics;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;

namespace com.lap.common
{
    public class Adapter_ISMBus1p1_DC590BPMBus:com.lap.common.ISMBus1p1, IConnectableTransport
    {
        private readonly ISmBusTransport _transport;
        /// <summary>
        /// Unlike SmBusUtil, this constructor changes no NACK settings, so the transport keeps the
        /// settings the factory gives it.
        /// </summary>
        public Adapter_ISMBus1p1_DC590BPMBus()
        {
            _transport = QuanelinSmbusTransportFactory.CreateReal();
        }

        /// <summary>
        /// Sends only the address and the direction flag, with no command or data.
        /// </summary>
        public void QuickCommand(Int32 address, Boolean read)
        {
            using (autoConnect)
            {
                _transport.QuickCommand(smbAddress(address), read);
            }
        }

        public void SendCommand(Int32 address, Byte command)
        {
            using (autoConnect)
            {
                _transport.SendByte(smbAddress(address), command);
            }
        }

        public Byte ReceiveByte(Int32 address)
        {
            using (autoConnect)
            {
                return _transport.ReceiveByte(smbAddress(address));
            }
        }

        public void WriteByte(Int32 address, Byte register, Byte wrData)
        {
            using (autoConnect)
            {
                _transport.WriteByte(smbAddress(address), smbCommand(register), wrData);
            }
        }

        public void WriteWord(Int32 address, byte register, UInt16 wrData)
        {
            using (autoConnect)
            {
                _transport.WriteWord(smbAddress(address), smbCommand(register), smbWord(wrData));
            }
        }

        public void WriteBlock(Int32 address, Byte register, Byte[] wrData)
        {
            using (autoConnect)
            {
                _transport.BlockWrite(smbAddress(address), smbCommand(register), wrData);
            }
        }

        public Byte ReadByte(Int32 address, Byte register)
        {
            using (autoConnect)
            {
                return _transport.ReadByte(smbAddress(address), smbCommand(register));
            }
        }

        public UInt16 ReadWord(Int32 address, Byte register)
        {
            using (autoConnect)
            {
                // EntireWord gives the 16-bit value held in the returned word.
                UInt16 result= _transport.ReadWord(smbAddress(address), smbCommand(register)).EntireWord;
                return result;
            }
        }

        public Byte[] ReadBlock(Int32 address, Byte register)
        {
            using (autoConnect)
            {
                return _transport.BlockRead(smbAddress(address), smbCommand(register));
            }
        }

        /// <summary>
        /// Writes a word to the register and returns the word the device sends back in the same
        /// transaction, as in an SMBus process call.
        /// </summary>
        public UInt16 ProcessCall(Int32 address, Byte register, UInt16 wrData)
        {
            using (autoConnect)
            {
                return _transport.ProcessCall(smbAddress(address), smbCommand(register), smbWord(wrData)).EntireWord;
            }
        }

        /// <summary>
        /// Reads the alert response address through the transport and returns its Int32 result
        /// unchanged.
        /// </summary>
        public Int32 ReadARA()
        {
            using (autoConnect)
            {
                return _transport.ReadARA();
            }
        }

        /// <summary>
        /// The PEC methods skip the auto-connect scope because they only change a transport
        /// setting.
        /// </summary>
        public Boolean IsPecEnabled()
        {
            return _transport.UsePec;
        }

        public void SetPecEnabled(Boolean pecState)
        {
            _transport.UsePec = pecState;
        }

        /// <summary>
        /// Throws on every call, so alert status, bus speed reads and speed changes are unavailable
        /// through this adapter.
        /// </summary>
        public Boolean SMBAlertActive()
        {
            throw new NotSupportedException();
        }

        public Int32 GetBusSpeed()
        {
            throw new NotSupportedException();
        }

        public void SetBusSpeed(Int32 busSpeed)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// On by default, unlike SmBusUtil, so a new adapter needs no explicit Connect.
        /// </summary>
        Boolean _autoConnect = true;
        public Boolean AutoConnect 
        {
            get { return _autoConnect; }
            set { _autoConnect = value; }
        }

        public void Connect()
        {
            _transport.Connect();
        }

        public void Disconnect()
        {
            _transport.Disconnect();
        }

        private IDisposable autoConnect
        {
            get { return new autoConnector(this); }
        }
        #region Helpers
        /// <summary>
        /// Rejects addresses above 0x7F, and in a debug build the assertion fails first. For
        /// example, 0x50 passes and becomes 0xA0.
        /// </summary>
        private SmBusAddress smbAddress(Int32 address)
        {
            Debug.Assert(address <= 0x7F);
            if (address > 127)
            {
                throw new ArgumentOutOfRangeException("address", "Only 7-bit addresses are supported");
            }
            return new SmBusAddress((Byte) (address << 1)); // SmBus adds a read/write bit, but the client expects a 7-bit address
        }

        private SmBusCommand smbCommand(Byte register)
        {
            return new SmBusCommand(register);
        }

        private SmBusWord smbWord(UInt16 word)
        {
            return new SmBusWord(word);
        }

        #endregion

        #region nested
        /// <summary>
        /// The same scope as in SmBusUtil: it connects on creation and disconnects on dispose,
        /// checking AutoConnect at each end.
        /// </summary>
        private class autoConnector : IDisposable
        {
            private readonly IConnectableTransport _transport;
            public autoConnector(IConnectableTransport transport)
            {
                _transport = transport;
                if (_transport.AutoConnect)
                {
                    _transport.Connect();
                }
            }

            public void Dispose()
            {
                if (_transport.AutoConnect)
                {
                    _transport.Disconnect();
                }
            }
        }
        #endregion
    }
}
