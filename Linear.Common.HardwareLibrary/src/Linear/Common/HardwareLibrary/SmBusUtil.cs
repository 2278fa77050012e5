/*
 * Performs SMBus byte, word, block and send-byte transactions on an SMBus transport, taking a
 * 7-bit device address and shifting it into the form the transport expects. Every transaction runs
 * in the same order: open an optional auto-connect scope, push the connection and slave address
 * into the shared DongleStateManager singleton, run the transport call, then throw if NACK failure
 * is on and the I2C transport reports a NACK. Both constructors turn NACK failure on and retries
 * off. Callers connect explicitly unless AutoConnect is set, in which case each transaction
 * connects and disconnects on its own.
 */
using System;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.Engine;
using Linear.Common.Interfaces;

namespace Linear.Common.HardwareLibrary
{
    public class SmBusUtil:ISmBusUtil, IConnectableTransport
    {
        
        private readonly ISmBusTransport _transport;
        private e2933Chan _chan;
        /// <summary>
        /// Configures the supplied transport in place, so any other holder of the same transport
        /// object also sees NACK failure on and retries off.
        /// </summary>
        public SmBusUtil(ISmBusTransport transport)
        {
          _transport = transport;
          _transport.FailOnNack = true;
          _transport.RetryOnNack = false;
        }

        /// <summary>
        /// Builds its own transport from the factory and applies the same NACK settings as the
        /// other constructor.
        /// </summary>
        public SmBusUtil()
        {
            _transport = QuanelinSmbusTransportFactory.CreateReal();
            _transport.FailOnNack = true;
            _transport.RetryOnNack = false;
        }
        
        public IDC590Lib DC590Lib
        {
            get { return _transport.DC590Lib; }
        }

        public Boolean AutoConnect
        {
            get { return _autoConnect; }
            set { _autoConnect = value; }
        }

        /// <summary>
        /// Each read creates a new scope object that connects immediately if AutoConnect is on, so
        /// it must only be read in a using statement that pairs it with the disconnect.
        /// </summary>
        private IDisposable autoConnect
        {
            get { return new autoConnector(this); }
        }

        /// <summary>
        /// Reads the top-level transport's flag, whereas the transaction methods check the I2C
        /// transport's flag.
        /// </summary>
        public Boolean LastTransactionNacked
        {
            get { return _transport.TransactionNacked; }
        }

        public Boolean FailOnNack
        {
            get
            {
                return _transport.FailOnNack;
            }
            // Setting the flag to either value also turns retries off.
            set
            {
                _transport.FailOnNack = value;

                _transport.RetryOnNack = false;
            }
        }
        

        /// <summary>
        /// Connects the transport.  
        /// The transport must be connected before doing anything else with SMBus.  
        /// </summary>
        public void Connect()
        {
            _transport.Connect();
        }
        /// <summary>
        /// Connects the transport.  
        /// The transport must be connected before doing anything else with SMBus.  
        /// </summary>
        /// <param name="timeoutMs">specifies how long to wait for the connection to be made.</param>
        public void Connect(int timeoutMs)
        {
            _transport.Connect(timeoutMs);
        }

        public void Disconnect()
        {
            _transport.Disconnect();
        }

        public e2933Chan Chan
        {
          get { return _chan; }
          set { _chan = value; }
        }

        /// <summary>
        /// Shifts left to leave room for the read/write bit; for example, 0x5A becomes 0xB4. The
        /// Byte cast drops the top bit, so an address above 0x7F wraps.
        /// </summary>
        private SmBusAddress smbusAddr(Byte sevenBitAddr)
        {
            return new SmBusAddress((Byte)(sevenBitAddr << 1));
        }

        private SmBusCommand smbusCmd(Byte commandByte)
        {
            return new SmBusCommand(commandByte);
        }

        private SmBusWord smbusWord(UInt16 wordVal)
        {
            return new SmBusWord(wordVal);
        }

        public void WriteByte(Byte sevenBitAddr, Byte cmdCode, Byte dataByte)
        {
            using (autoConnect)
            {
                // Runs after the auto-connect scope opens and before the transport call, so the
                // state manager holds this transaction's target address when the call is made.
                connectState(sevenBitAddr);
                _transport.WriteByte(smbusAddr(sevenBitAddr), smbusCmd(cmdCode), dataByte);
                // If this throws, the using block still disposes the scope, so an auto-connected
                // session is closed.
                if (_transport.FailOnNack && _transport.I2CTransport.TransactionNacked)
                {
                    throw new Exception(String.Format("Device at address 0x{0:X2} NACKED WriteByte transaction CMD=0x{1:X2}, DATA=0x{2:X2}",sevenBitAddr,cmdCode,dataByte));
                }
            }
        }
        /// <summary>
        /// Goes through the DongleStateManager singleton, which every instance shares. It is
        /// repeated before each transaction because the slave address can differ from call to call.
        /// </summary>
        private void connectState(Byte sevenBitAddr)
        {
            DongleStateManager.Instance.Connect(DC590Lib);
            DongleStateManager.Instance.SetSevenBitSlaveAddress(sevenBitAddr, DC590Lib);
        }
        public Byte ReadByte(Byte sevenBitAddr, Byte cmdCode)
        {
            using (autoConnect)
            {
                connectState(sevenBitAddr);
                Byte result = _transport.ReadByte(smbusAddr(sevenBitAddr), smbusCmd(cmdCode));
                if (_transport.FailOnNack && _transport.I2CTransport.TransactionNacked)
                {
                    throw new Exception(String.Format("Device at address 0x{0:X2} NACKED ReadByte transaction CMD=0x{1:X2}", sevenBitAddr,cmdCode));
                }
                return result;
            }
        }

        public void WriteWord(Byte sevenBitAddr, Byte cmdCode, UInt16 dataWord)
        {
            using (autoConnect)
            {
                connectState(sevenBitAddr);
                _transport.WriteWord(smbusAddr(sevenBitAddr),smbusCmd(cmdCode), smbusWord(dataWord));
                if (_transport.FailOnNack && _transport.I2CTransport.TransactionNacked)
                {
                    throw new Exception(String.Format("Device at address 0x{0:X2} NACKED WriteWord transaction CMD=0x{1:X2}, DATA=0x{2:X4}", sevenBitAddr,cmdCode,dataWord));
                }
            }
        }

        public UInt16 ReadWord(Byte sevenBitAddr, Byte cmdCode)
        {
            using (autoConnect)
            {
                connectState(sevenBitAddr);
                // Returns only the combined 16-bit value of the word the transport returns.
                UInt16 result = _transport.ReadWord(smbusAddr(sevenBitAddr),smbusCmd(cmdCode)).EntireWord;
                if (_transport.FailOnNack && _transport.I2CTransport.TransactionNacked)
                {
                    throw new Exception(String.Format("Device at address 0x{0:X2} NACKED ReadWord transaction CMD=0x{1:X2}", sevenBitAddr,cmdCode));
                }
                return result;
            }
        }

        public void SendByte(Byte sevenBitAddr, Byte cmdCode)
        {
            using (autoConnect)
            {
                connectState(sevenBitAddr);
                _transport.SendByte(smbusAddr(sevenBitAddr), cmdCode);
                if (_transport.FailOnNack && _transport.I2CTransport.TransactionNacked)
                {
                    throw new Exception(String.Format("Device at address 0x{0:X2} NACKED SendByte transaction CMD=0x{1:X2}", sevenBitAddr, cmdCode));
                }
            }
        }

        public bool UsePEC
        {
            get { return _transport.UsePec; }
            set {  _transport.UsePec = value; }
        }

        public bool TransmitBadPEC
        {
            get { return _transport.TransmitBadPEC; }
            set { _transport.TransmitBadPEC = value; }
        }

        /// <summary>
        /// Returns the transport's byte array as is, with no length check here.
        /// </summary>
        public Byte[] BlockRead(Byte sevenBitAddr, Byte cmdCode)
        {
            using (autoConnect)
            {
                connectState(sevenBitAddr);
                Byte[] result = _transport.BlockRead(smbusAddr(sevenBitAddr), smbusCmd(cmdCode));
                if (_transport.FailOnNack && _transport.I2CTransport.TransactionNacked)
                {
                    throw new Exception(String.Format("Device at address 0x{0:X2} NACKED BlockRead transaction CMD=0x{1:X2}", sevenBitAddr, cmdCode));
                }
                return result;
            }
        }

        /// <summary>
        /// Performs the same send-byte transaction as SendByte, under the name the dongle interface
        /// uses.
        /// </summary>
        public void SendCommand(Byte address, Byte commandAddress)
        {
            using (autoConnect)
            {
                connectState(address);
                _transport.SendByte(smbusAddr(address), commandAddress);
                if (_transport.FailOnNack && _transport.I2CTransport.TransactionNacked)
                {
                    throw new Exception(String.Format("Device at address 0x{0:X2} NACKED SendByte transaction CMD=0x{1:X2}", address,commandAddress));
                }
            }
        }

        /// <summary>
        /// Off by default, so transactions expect the caller to have connected first.
        /// </summary>
        bool _autoConnect = false;
        #region nested
        /// <summary>
        /// Disposable scope that connects in its constructor and disconnects in Dispose, each only
        /// if AutoConnect is true at that moment. Changing the flag inside a scope therefore leaves
        /// the connect and disconnect unmatched.
        /// </summary>
        private class autoConnector:IDisposable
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
