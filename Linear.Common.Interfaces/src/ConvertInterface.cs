/*
 * Adapts between two SMBus-style interfaces in both directions. IPMBusMaster1p2_To_ISmbusUtil
 * exposes an IPMBusMaster1p2 as an ISmBusUtil, and ISmBusUtil_To_IPMBusMaster1p2 exposes an
 * ISmBusUtil as an IPMBusMaster1p2. Each adapter holds only its wrapped object and forwards
 * supported transactions to it, passing the address unchanged or masked to seven bits. It throws
 * for operations the other side lacks. Instances come only from the static Create factories, and
 * the reverse adapter adds ReadByteUntilACK, which polls a register until the device acknowledges
 * or a timeout passes.
 */
using Linear.Common.Interfaces;
using System;
using System.Diagnostics;
using Linear.common.mh.LabInterfaces;

namespace Linear.Common.Interfaces {
    /// <summary>
    /// Serves only as an outer container for the two nested adapter classes and has no members of
    /// its own.
    /// </summary>
    public class ConvertInterface {
        /// <summary>
        /// Provide 'compatibility' layer to convert between IPMBusMaster1p2 <--> ISmbusUtil  
        /// </summary>
        public class IPMBusMaster1p2_To_ISmbusUtil : ISmBusUtil {
            // Wrapped interface
            readonly IPMBusMaster1p2 master;

            /// <summary>
            /// Each forwarding transaction sets this to false. Write methods clear it only after
            /// the wrapped call returns, and read methods clear it before the call, so a write that
            /// throws leaves the previous value in place.
            /// </summary>
            bool lastTransactionNACKED = false;
            /// <summary>
            /// Protected, so instances come from Create or from a subclass.
            /// </summary>
            protected IPMBusMaster1p2_To_ISmbusUtil(IPMBusMaster1p2 master) {
                this.master = master;
            }
            /// <summary>
            /// FailOnNack stores and returns this value; none of the forwarding methods here read
            /// it.
            /// </summary>
            bool failOnNACK = true;

            /// <summary>
            /// Returns the adapter typed as ISmBusUtil, so callers see only that interface.
            /// </summary>
            public static ISmBusUtil Create(IPMBusMaster1p2 wrappedInterface) {
                return new IPMBusMaster1p2_To_ISmbusUtil(wrappedInterface);
            }

            /// <summary>
            /// Connect and Disconnect do nothing here; the wrapped master is used as it was handed
            /// in.
            /// </summary>
            public void Connect() { }
            public void Connect(int timeoutMs) { }
            public void Disconnect() { }

            public void WriteByte(byte sevenBitAddr, byte cmdByte, byte dataByte) {
                master.WriteByte(sevenBitAddr,cmdByte,dataByte);
                lastTransactionNACKED = false;
            }
            public void SendCommand(byte sevenBitAddr, byte cmdByte) {
                master.SendCommand(sevenBitAddr, cmdByte);
                lastTransactionNACKED = false;
            }
            public byte ReadByte(byte sevenBitAddr, byte cmdByte) {
                lastTransactionNACKED = false;
                return master.ReadByte(sevenBitAddr, cmdByte);
            }
            public void WriteWord(byte sevenBitAddr, byte cmdByte, ushort dataWord) {
                master.WriteWord(sevenBitAddr, cmdByte, dataWord);
                lastTransactionNACKED = false;
            }
            public ushort ReadWord(byte sevenBitAddr, byte cmdByte) {
                lastTransactionNACKED = false;
                return master.ReadWord(sevenBitAddr, cmdByte);
            }
            public void SendByte(byte sevenBitAddr, byte cmdByte) {
                throw new ApplicationException("The SendByte method is not supported.");
            }

            /// <summary>
            /// Maps the ISmBusUtil name BlockRead onto the wrapped master's ReadBlock.
            /// </summary>
            public byte[] BlockRead(byte sevenBitAddr, byte cmdByte) {
                lastTransactionNACKED = false;
                return master.ReadBlock(sevenBitAddr, cmdByte);
            }

            public bool LastTransactionNacked {
                get { return lastTransactionNACKED; }
            }
            public bool FailOnNack {
                get {
                    return failOnNACK;
                }
                set {
                    failOnNACK = value;
                }
            }

            /// <summary>
            /// The PEC state lives only in the wrapped master; this adapter keeps no copy of it.
            /// </summary>
            public bool UsePEC {
                get {
                    return master.PecEnabled;
                }
                set {
                    master.PecEnabled=value;
                }
            }
            public bool TransmitBadPEC {
                get { throw new ApplicationException("The get property TransmitBadPEC is not supported."); }
                set { throw new ApplicationException("The set property TransmitBadPEC is not supported."); }
            }
        }

        /// <summary>
        /// Provide 'compatibility' layer to convert between ISmbusUtil  --> IPMBusMaster1p2 
        /// </summary>
        public class ISmBusUtil_To_IPMBusMaster1p2 : IPMBusMaster1p2, ISMBusMaster2p0 {

            readonly ISmBusUtil _util;

            /// <summary>
            /// ReadByteUntilACK reuses this to measure elapsed polling time, and resets and starts
            /// it only when a positive timeout is given.
            /// </summary>
            readonly Stopwatch _stopWatch = new Stopwatch();

            private ISmBusUtil_To_IPMBusMaster1p2(ISmBusUtil util) {
                _util= util;
            }

            /// <summary>
            /// The constructor is private, so this is the only way to build the adapter. The result
            /// is typed as IPMBusMaster1p2 even though the class also implements ISMBusMaster2p0.
            /// </summary>
            public static IPMBusMaster1p2 Create(ISmBusUtil util) {
                return new ISmBusUtil_To_IPMBusMaster1p2(util);
            }

            /// <summary>
            /// Keeps the low seven bits and drops bit 7 without shifting, so 0xB0 becomes 0x30. An
            /// address that is already in seven-bit form passes through unchanged.
            /// </summary>
            private byte sevenBitAddress(int addr) {
                return (byte) (addr & 0x7F);
            }

            public void QuickCommand(int address, bool read) {
                throw new NotSupportedException();
            }
            public void SendCommand(int address, byte command) {
                _util.SendCommand(sevenBitAddress(address),command);
            }
            public byte ReceiveByte(int address) {
                throw new NotSupportedException();
            }
            public void WriteByte(int address, byte register, byte wrData) {
                _util.WriteByte(sevenBitAddress(address), register, wrData);
            }
            public void WriteWord(int address, byte register, ushort wrData) {
                _util.WriteWord(sevenBitAddress(address), register, wrData);
            }
            public void WriteBlock(int address, byte register, byte[] wrData) {
                throw new NotSupportedException();
            }
            public byte ReadByte(int address, byte register) {
                return _util.ReadByte(sevenBitAddress(address), register);
            }
            public ushort ReadWord(int address, byte register) {
                return _util.ReadWord(sevenBitAddress(address), register);
            }
            public byte[] ReadBlock(int address, byte register) {
                return _util.BlockRead(sevenBitAddress(address), register);
            }
            public ushort ProcessCall(int address, byte register, ushort wrData) {
                throw new NotSupportedException();
            }
            public int ReadARA {
                get { throw new NotSupportedException(); }
            }

            public bool SMBAlertActive {
                get { return false; /* Old SmbusUtil interface has no 'SMBAlertActive' */ }
            }
            
            public bool PecEnabled {
                get { return _util.UsePEC; }
                set { _util.UsePEC=value; }
            }
            public int BusSpeed {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public bool ExcludeStop {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public bool WP {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            /// <summary>
            /// Polls ReadByte at the given address and register until a read is not NACKed, then
            /// returns the last byte read. With timeout &gt; 0, polling stops once more than
            /// timeout milliseconds have elapsed. With timeout &lt;= 0, timedOut stays false and
            /// polling continues until an ACK arrives.
            /// </summary>
            public byte ReadByteUntilACK(int address, byte register, int timeout) {
                // FailOnNack is switched off for the whole polling loop. The finally block
                // restores the caller's setting, including when the TimeoutException is thrown.
                bool oldFailOnNack = _util.FailOnNack;
                _util.FailOnNack=false;
                try {
                    bool timedOut;
                    byte retVal;
                    bool ack;
                    if (timeout>0) {
                        _stopWatch.Reset();
                        _stopWatch.Start();
                    }
                    timedOut= false;
                    retVal= 0;
                    ack= false;
                    do {
                        // Reset on each pass so that an exception from ReadByte counts as no ACK
                        // instead of reusing the previous result.
                        ack= false;
                        try {
                            retVal= ReadByte(address, register);
                            // The ACK is taken from the util's LastTransactionNacked flag after
                            // the read, not from the returned byte.
                            ack= !_util.LastTransactionNacked;
                        } catch (Exception) { 
                            // NOP
                        } 
                        // Checked after each attempt, so at least one read always happens. For
                        // example, with timeout 50, polling continues until ElapsedMilliseconds
                        // reaches 51 or more.
                        if (timeout>0) {  timedOut = _stopWatch.ElapsedMilliseconds > timeout; }
                    } while (!ack && !timedOut);

                    // On timeout without an ACK this throws a TimeoutException instead of returning
                    // a value.
                    if (!ack) {
                        throw new TimeoutException("No ACK received from the device before the timeout elapsed.");
                    }
                    return retVal;
                } finally {
                    _util.FailOnNack = oldFailOnNack;
                }
            }
        }
    }
}
