/*
 * Wraps another SMBus transport and forwards every property and method to it, adding a timestamped
 * Trace line after some transfers. Of the transfer methods, only SendByte, ReadByte, ReadWord,
 * WriteByte and WriteWord are logged. Each of these calls the wrapped transport first and then
 * formats the address, command, data and, when PEC is enabled, the matching PEC byte. The class's
 * only state is the wrapped transport and a stopwatch started at construction, which supplies the
 * seconds shown at the start of each line. All settings live in the wrapped transport, so reading
 * a setting through this object returns what the wrapped transport holds.
 */
using System;
using System.Diagnostics;
using OBDEREN.PRINOMEX.Domain.Protocols.I2C;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.SmBus
{
    public class SmBusLoggerTee : ISmBusTransport
    {
        /// <summary>
        /// The wrapped transport that every member forwards to. The constructor does not check it
        /// for null, so a null here makes each later member call throw NullReferenceException.
        /// </summary>
        private ISmBusTransport _realTransport;

        /// <summary>
        /// Chains to the private constructor first, so the stopwatch is already running before the
        /// wrapped transport is stored. Log timestamps therefore count from construction, not from
        /// Connect.
        /// </summary>
        public SmBusLoggerTee(ISmBusTransport realTransport)
            : this()
        {
            _realTransport = realTransport;
        }

        /// <summary>
        /// Measures elapsed time for the log prefix. The field initializer creates it before either
        /// constructor body runs, which is why the private constructor can start it.
        /// </summary>
        Stopwatch _stopWatch = new Stopwatch();

        private SmBusLoggerTee()
        {
            _stopWatch.Start();
        }
        #region ISmBusTransport Members

        public void SetI2CTransport(OBDEREN.PRINOMEX.Domain.Protocols.I2C.II2CTransport transport)
        {
            _realTransport.SetI2CTransport(transport);
        }

        /// <summary>
        /// Setters write straight through to the wrapped transport, so this class keeps no copy of
        /// the settings. A change made directly on the wrapped transport is also seen through these
        /// getters.
        /// </summary>
        public bool UsePec
        {
            get
            {
                return _realTransport.UsePec;
            }
            set
            {
                _realTransport.UsePec = value;
            }
        }

        public bool Logging
        {
            get
            {
                return _realTransport.Logging;
            }
            set
            {
                _realTransport.Logging = value;
            }
        }

        public bool AnyNack
        {
            get
            {
                return _realTransport.AnyNack;
            }
        }

        public bool TransactionSuccess
        {
            get
            {
                return _realTransport.TransactionSuccess;
            }
        }

        public bool TransactionNacked
        {
            get
            {
                return _realTransport.TransactionNacked;
            }
        }

        public Linear.Common.IDC590Lib DC590Lib
        {
            get
            {
                return _realTransport.DC590Lib;
            }
        }

        /// <summary>
        /// Writes one line to the Trace listeners, prefixed with the seconds since construction to
        /// three decimals. For example, 1.5 s elapsed gives "[1.500] " before the message.
        /// </summary>
        private void printLogMessage(String msg)
        {
            Trace.WriteLine(string.Format("[{0:F3}] {1}", _stopWatch.Elapsed.TotalSeconds, msg));
        }

        public II2CTransport I2CTransport
        {
            get
            {
                return _realTransport.I2CTransport;
            }
        }

        public bool TransmitBadPEC
        {
            get
            {
                return _realTransport.TransmitBadPEC;
            }
            set
            {
                _realTransport.TransmitBadPEC = value;
            }
        }

        public bool FailOnNack
        {
            get
            {
                return _realTransport.FailOnNack;
            }
            set
            {
                _realTransport.FailOnNack = value;
            }
        }

        public bool RetryOnNack
        {
            get
            {
                return _realTransport.RetryOnNack;
            }
            set
            {
                _realTransport.RetryOnNack = value;
            }
        }

        public void QuickCommand(SmBusAddress address, bool read)
        {
            _realTransport.QuickCommand(address, read);
        }

        /// <summary>
        /// Forwards first and logs afterwards, so a call that throws leaves no log line. The PEC
        /// suffix is read from the wrapped transport after the transfer has returned.
        /// </summary>
        public void SendByte(SmBusAddress address, byte byteToSend)
        {
            _realTransport.SendByte(address, byteToSend);

            printLogMessage(
                    string.Format(
                            "SendByte, addr=0x{0:X2}, cmd=0x{1:X2}{2}",
                            address,
                            byteToSend,
                            pecWriteString
                        )
                    );
        }

        public byte ReceiveByte(SmBusAddress address)
        {
            return _realTransport.ReceiveByte(address);
        }

        /// <summary>
        /// Returns the byte from the wrapped transport unchanged. The log line shows it as two hex
        /// digits, e.g. 0x0A, followed by the read-side PEC suffix.
        /// </summary>
        public byte ReadByte(SmBusAddress address, SmBusCommand command)
        {
            byte value = _realTransport.ReadByte(address, command);

            printLogMessage(
                    string.Format(
                            "RB, addr=0x{0:X2}, cmd=0x{1:X2}, data=0x{2:X2}{3}",
                            address,
                            command.Command,
                            value,
                            pecReadString
                        )
                    );

            return value;
        }


        /// <summary>
        /// Log suffix for reads: empty when PEC is off, otherwise ", PEC Byte=0x" followed by
        /// LastReadPec as two hex digits. It queries the wrapped transport each time, so it shows
        /// the values at the moment the line is formatted.
        /// </summary>
        String pecReadString
        {
            get
            {
                if (!_realTransport.UsePec)
                    return string.Empty;

                return string.Format(", PEC Byte=0x{0:X02}", _realTransport.LastReadPec);
            }
        }

        /// <summary>
        /// Same as the read suffix but uses LastWritePec; it is used by the SendByte, WriteByte and
        /// WriteWord lines.
        /// </summary>
        String pecWriteString
        {
            get
            {
                if (!_realTransport.UsePec)
                    return string.Empty;

                return string.Format(", PEC Byte=0x{0:X02}", _realTransport.LastWritePec);
            }
        }

        /// <summary>
        /// The word is logged from EntireWord as four hex digits, e.g. 0x00FF, and returned as
        /// received from the wrapped transport.
        /// </summary>
        public SmBusWord ReadWord(SmBusAddress address, SmBusCommand command)
        {
            SmBusWord word = _realTransport.ReadWord(address, command);

            printLogMessage(
                    string.Format(
                            "RW, addr=0x{0:X2}, cmd=0x{1:X2}, data=0x{2:X4}{3}",
                            address,
                            command.Command,
                            word.EntireWord,
                            pecReadString
                        )
                    );

            return word;
        }

        public void WriteByte(SmBusAddress address, SmBusCommand command, byte byteToWrite)
        {
            _realTransport.WriteByte(address, command, byteToWrite);

            printLogMessage(
                    string.Format(
                            "WB, addr=0x{0:X2}, cmd=0x{1:X2}, data=0x{2:X2}{3}",
                            address,
                            command.Command,
                            byteToWrite,
                            pecWriteString
                        )
                    );
        }

        public void WriteWord(SmBusAddress address, SmBusCommand command, SmBusWord wordToWrite)
        {
            _realTransport.WriteWord(address, command, wordToWrite);

            printLogMessage(
                string.Format(
                            "WW, addr=0x{0:X2}, cmd=0x{1:X2}, data=0x{2:X4}{3}",
                            address,
                            command.Command,
                            wordToWrite.EntireWord,
                            pecWriteString
                        )
                    );
        }

        /// <summary>
        /// Forwards the call and returns its result without writing a log line.
        /// </summary>
        public SmBusWord ProcessCall(SmBusAddress address, SmBusCommand command, SmBusWord wordToWrite)
        {
            SmBusWord result =  _realTransport.ProcessCall(address, command, wordToWrite);

            return result;
        }

        #region SmBus 2.0 Methods

        /// <summary>
        /// Block transfers pass through without logging, like QuickCommand and ReceiveByte.
        /// </summary>
        public void BlockWrite(SmBusAddress address, SmBusCommand command, byte[] data)
        {
            _realTransport.BlockWrite(address, command, data);
        }

        public byte[] BlockRead(SmBusAddress address, SmBusCommand command)
        {
            return _realTransport.BlockRead(address, command);
        }

        #endregion

        /// <summary>
        /// Connection, purge, ping, group write, bus locking and simulation calls all forward
        /// unchanged and do not touch the stopwatch.
        /// </summary>
        public void Connect()
        {
            _realTransport.Connect();
        }

        public void Connect(int timeoutMs)
        {
            _realTransport.Connect(timeoutMs);
        }

        public void Disconnect()
        {
            _realTransport.Disconnect();
        }

        public byte LastReadPec
        {
            get
            {
                return _realTransport.LastReadPec;
            }
        }

        public byte LastWritePec
        {
            get
            {
                return _realTransport.LastWritePec;
            }
        }

        public void Purge()
        {
            _realTransport.Purge();
        }

        public bool Ping(PmBusAddress addr)
        {
            return _realTransport.Ping(addr);
        }

        public void SameGroupWriteByteCommand(List<SmBusAddress> addresses, SmBusCommand cmd, byte value)
        {
            _realTransport.SameGroupWriteByteCommand(addresses, cmd, value);
        }

        #endregion


        public void SimReceivedString(string result)
        {
            _realTransport.SimReceivedString(result);
        }
        public byte ReadARA()
        {
            return _realTransport.ReadARA();
        }


        public void UnlockBus(PmBusAddress address)
        {
            _realTransport.UnlockBus(address);
        }


        public bool LockBus(PmBusAddress address, ushort priority)
        {
            return _realTransport.LockBus(address, priority);
        }
    }
}
