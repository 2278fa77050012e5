/*
 * Builds PMBus transports that turn command reads and writes into SMBus transactions, either
 * through adapter hardware or against a simulated chip. The shared base class picks an SMBus layer
 * lazily: the standard transport, a DC1427 wrapper around its I2C transport, or a logging tee. It
 * picks the layer again after Connect, and every read, write and send-byte goes through that
 * layer. Written values go into a per-instance string cache keyed by address, page and command
 * code, so unchanged values can be skipped. NACKs purge the transport and throw only when
 * FailOnNack is on. The real transport is created once and kept in a static field, while each
 * simulation is new and routes commands straight to the chip's device pages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OBDEREN.PRINOMEX.Domain.Protocols;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Threading;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Factory and container for the PMBus transport classes. Its static members hand out either
    /// the single shared real transport or a fresh simulation.
    /// </summary>
    public class QuanelinPmbusTransportFactory
    {
        /// <summary>
        /// Holds the one real transport once CreateRealTransport has run. Inside
        /// QuanelinPmbusTransportReal the name mTransport resolves to this static field, because
        /// the base class's mTransport property is private and so is not visible there.
        /// </summary>
        private static  IPmbusTransport mTransport = null;

        /// <summary>
        /// Shared PMBus layer over an ISmBusTransport. Subclasses supply bus enumeration, pinging
        /// and, where needed, their own connect, disconnect, read and write behaviour.
        /// </summary>
        public abstract class QuanelinPmbusTransportLayerBase : IPmbusTransport
        {
            private delegate void VoidDelegate();
            private bool mConnected = false;
            /// <summary>
            /// Wraps either the 1427 transport or the standard transport. The mTransport getter
            /// returns it in place of either one while logging is on.
            /// </summary>
            private SmBusLoggerTee _loggerTransport = null;
            /// <summary>
            /// When true, WriteCommandValue skips a write whose value string matches the cached one
            /// for the same key.
            /// </summary>
            bool mSendDataOnChangeOnly = false;
            /// <summary>
            /// Built only the first time the layer is picked on a DC1427 dongle, and kept from then
            /// on.
            /// </summary>
            private QuanelinSmbusTransportFactory.SmbusTransport1427 _1427Transport = null;
            /// <summary>
            /// Bits 12 and 13 of an MFR_CONTROL_ENABLE word. WriteCommandValue shows a message box
            /// when either of them is set.
            /// </summary>
            private const ushort MfrControlResetBitMask = 0x3000;

            private SmbusSimResponse _simResponse;
            /// <summary>
            /// Built on first access around whatever SmBusTransport returns at that moment, and
            /// kept afterwards even if the layer is picked again.
            /// </summary>
            public ISmBusTransport SimResponse
            {
                get
                {
                    if(_simResponse==null)
                        _simResponse = new SmbusSimResponse(this.SmBusTransport);
                    return _simResponse;
                }
            }

            private SmbusSimWriter _simWriter;
            /// <summary>
            /// Built lazily around the current layer, as SimResponse is. Its stub WriteByte does
            /// nothing, so writes through it reach no bus.
            /// </summary>
            public ISmBusTransport SimWriter
            {
                get
                {
                    if (_simWriter == null)
                        _simWriter = new SmbusSimWriter(this.SmBusTransport);
                    return _simWriter;
                }
            }

            /// <summary>
            /// Pairs an address with a command. ToString produces the string key for the
            /// last-written cache.
            /// </summary>
            public class TargetCommand
            {
                public PmBusAddress Address;
                public QuanelinPmbusCommand Cmd;
                /// <summary>
                /// Compares only the page and the command, so two TargetCommands with different bus
                /// addresses but the same page and command are equal.
                /// </summary>
                public override bool Equals(object obj)
                {
                    TargetCommand b = obj as TargetCommand;
                    if (b == null) return false;

                    return b.Address.Page == this.Address.Page && b.Cmd.Equals(this.Cmd);
                }

                public override int GetHashCode()
                {
                    return base.GetHashCode();
                }

                /// <summary>
                /// Global commands leave the page out of the key, so all pages at one address share
                /// a single cache entry. For example, an address whose AddressWithReadBit formats
                /// as 65, page 2 and command code 33 gives "65,2,33" for a paged command and
                /// "65,33" for a global one.
                /// </summary>
                public override string ToString()
                {
                    if (Cmd.Global)
                    {
                    return String.Format("{0},{1}",Address.AddressWithReadBit,Cmd.CommandCode);
                    }
                    else
                    {
                    return String.Format("{0},{1},{2}",Address.AddressWithReadBit,Address.Page,Cmd.CommandCode);
                    }
                }
                public TargetCommand(
                    PmBusAddress address,
                    QuanelinPmbusCommand cmd)
                {
                    this.Address = address;
                    this.Cmd = cmd;
                }
            }

            /// <summary>
            /// Returns the addresses that answer on the bus.
            /// </summary>
            public abstract List<PmBusAddress> EnumerateBus();

            /// <summary>
            /// Reports whether a device answers at the given address.
            /// </summary>
            public abstract bool PingAddress(PmBusAddress address);
            /// <summary>
            /// Set through the mTransport setter. It stays null when the supplied layer is not a
            /// QuanelinSmBusTransport, as with the simulated one.
            /// </summary>
            protected QuanelinSmbusTransportFactory.QuanelinSmBusTransport _standardTransport;

            /// <summary>
            /// "Real" transport is:
            ///     SmBus translation of I2C
            ///         I2C translation of physical hardware
            /// 
            /// That is, transport goes like... orignal to new format
            /// for request, response is reverse.
            /// </summary>
            public ISmBusTransport SmBusTransport
            {
                // Returns the picked layer, which may be the logger tee or the 1427 wrapper rather
                // than the standard transport.
                get{return mTransport;}
            }

            /// <summary>
            /// FailOnNack, RetryOnNack and AnyNack all forward to the current layer, so switching
            /// layers switches the flags too.
            /// </summary>
            public bool FailOnNack
            {
                get{return mTransport.FailOnNack;}
                set{mTransport.FailOnNack=value;}
            }

            public bool RetryOnNack
            {
                get{return mTransport.RetryOnNack;}
                set{mTransport.RetryOnNack=value;}
            }

            public bool AnyNack
            {
                get{return mTransport.AnyNack;}
            }

            /// <summary>
            /// The layer is picked once and kept (again after a connect, when the dongle type is
            /// known): on a DC1427 adapter the 1427 transport wraps the standard one's I2C
            /// transport, otherwise the standard transport. The logger tee is returned in place of
            /// either only while the standard transport has Logging set. A layer that is not the
            /// standard transport (the simulated chip's) is used as given.
            /// </summary>
            private ISmBusTransport _layer;
            private ISmBusTransport mTransport
            {
                get
                {
                    // Once a layer is cached it is returned without checking the dongle or the
                    // Logging setting again. Only mConnect and the setter clear it.
                    if (_layer != null) return _layer;
                    ISmBusTransport standardTransport =
                        _standardTransport;
                    // Reading the dongle type needs the standard transport's I2C library to be a
                    // DC590Library with a device attached.
                    if ((_standardTransport.I2CTransport.Dc590Lib as Linear.Common.Hardware.DC590Library).Device.DongleType
                        ==Linear.Common.Hardware.Ftd.USBDevice.eUsbDongleType.Dc1427)
                    {
                        //this is the 1427
                        if (_1427Transport == null)
                        {
                            // The 1427 transport shares the standard transport's I2C transport
                            // rather than opening its own. Its logger tee is made once, together
                            // with it.
                            _1427Transport = new QuanelinSmbusTransportFactory.SmbusTransport1427();
                            _1427Transport.
                                SetI2CTransport(_standardTransport.I2CTransport);
                            _loggerTransport = new SmBusLoggerTee(_1427Transport);
                        }
                        standardTransport = _1427Transport;
                    }
                    else
                    {
                        //this is the Real Deal
                        _loggerTransport=new SmBusLoggerTee(_standardTransport);
                    }
                    // Logging is read from the standard transport even when the 1427 wrapper was
                    // picked, and in that case the tee wraps the 1427 transport.
                    if (_standardTransport.Logging)
                    {
                        standardTransport = _loggerTransport;
                    }

                    _layer = standardTransport;
                    return standardTransport;
                }
                set
                {
                    // A layer that is not a QuanelinSmBusTransport is cached as given, so the
                    // getter never inspects a dongle for it. A standard transport clears the
                    // cache, so the next read picks the layer again.
                    _standardTransport = value as QuanelinSmbusTransportFactory.QuanelinSmBusTransport;
                    _loggerTransport = new SmBusLoggerTee(_standardTransport);
                    _layer = _standardTransport == null ? value : null;
                }
            }

            public void WaitForAll()
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Maps a TargetCommand key string to the ToString of the last value written. It is
            /// cleared by ClearLastWrittenCache, RestoreDefaultAll and RestoreUserAll.
            /// </summary>
            private Hashtable mLastWrittenCommands = new Hashtable();

            public void ClearLastWrittenCache()
            {
                mLastWrittenCommands.Clear();
            }

            /// <summary>
            /// Returns false only when the key is cached, the command is not SendByte, and the
            /// cached string equals value.ToString(). Every other case returns true, including a
            /// key that has never been written.
            /// </summary>
            public bool DifferentFromLastWrittenValue(
                PmBusAddress address,
                QuanelinPmbusCommand cmd,
                PmBusDataValue value)
            {
                bool returnValue = true;
                string writtenCommandHashKey =
                    new TargetCommand(address, cmd).ToString();
                Hashtable lastWrittenCmds = mLastWrittenCommands;
                string hash = writtenCommandHashKey.ToString();
                if (lastWrittenCmds.ContainsKey(hash))
                    if (cmd.DataType == PmBusDataValue.eDataType.SendByte)
                        returnValue = true;
                    else if (lastWrittenCmds[hash].Equals(value.ToString()))
                        returnValue = false;
                    else
                        returnValue = true;
                return returnValue;
            }

            /// <summary>
            /// Adds or overwrites the cache entry without any bus traffic, so a later change-only
            /// write of the same value is skipped.
            /// </summary>
            public void SetCachedWriteValue(PmBusAddress address, QuanelinPmbusCommand cmd, PmBusDataValue dv)
            {
                string writtenCommandHashKey =
                    new TargetCommand(address, cmd).ToString();
                if (!mLastWrittenCommands.ContainsKey(writtenCommandHashKey))
                    mLastWrittenCommands.Add(writtenCommandHashKey, dv.ToString());
                else
                    mLastWrittenCommands[writtenCommandHashKey] = dv.ToString();
            }

            /// <summary>
            /// Sends one byte value to several devices in a single group-command transaction on the
            /// current layer.
            /// </summary>
            public void SameGroupCommand(
                List<PmBusAddress> addresses, 
                QuanelinPmbusCommand cmd, 
                PmBusDataValue value)
            {
                // Checked only in debug builds. In release builds a non-Byte command still goes
                // through, using value.ByteValue.
                System.Diagnostics.Debug.Assert(
                    cmd.DataType == PmBusDataValue.eDataType.Byte);
                
                
                // Each PmBusAddress goes into the SmBusAddress list that the layer's group write
                // takes.
                List<SmBusAddress> smbusAddresses =
                    new List<SmBusAddress>();
                foreach (PmBusAddress pmAddr in addresses)
                    smbusAddresses.Add(pmAddr);

                this.mTransport.SameGroupWriteByteCommand(
                    smbusAddresses,
                    cmd, 
                    value.ByteValue);
            }




            protected QuanelinPmbusTransportLayerBase()
            {

            }

            /// <summary>
            /// Sends the fault-log restore command and then blocks the calling thread for 10 ms, so
            /// the device has finished before the next command. FaultLogStore does the same.
            /// </summary>
            public void FaultLogRestore(PmBusAddress address)
            {
                this.mTransport.SendByte(
                    address,
                    QuanelinPmbusCommand.MFR_FAULT_LOG_RESTORE_OBDEREN2978.Command);
                //"I2C Communications" length.
                System.Threading.Thread.Sleep(10);
            }
            public void FaultLogStore(PmBusAddress address)
            {
                this.mTransport.SendByte(
                    address,
                    QuanelinPmbusCommand.MFR_FAULT_LOG_STORE_OBDEREN2978.Command);
                //"I2C Communications" length. page 59 of data sheet
                System.Threading.Thread.Sleep(10);
            }
            /// <summary>
            /// Clearing erases a block in the device, so the thread waits 100 ms instead of 10 ms
            /// before returning.
            /// </summary>
            public void FaultLogClear(PmBusAddress address)
            {
                this.mTransport.SendByte(
                    address,
                    QuanelinPmbusCommand.MFR_FAULT_LOG_CLEAR_OBDEREN2978.Command);
                //Block "Erase" Length.
                //page 59 of data sheet
                System.Threading.Thread.Sleep(100);
            }
            /// <summary>
            /// Passes a string to the current layer's SimReceivedString. SmbusSimResponse and
            /// SmbusSimWriter throw for it.
            /// </summary>
            public void SimReceivedString(string result)
            {
                mTransport.SimReceivedString(result);
            }

            /// <summary>
            /// Goes through the mTransport setter, which decides whether the layer is picked from
            /// the dongle type or used as given.
            /// </summary>
            public void SetSmbusTransport(ISmBusTransport transport)
            {
                mTransport = transport;
            }

            public bool UsePec
            {
                get{return mTransport.UsePec;}
                // The setter does nothing while no layer is available, but the getter does not
                // check for that.
                set{if (mTransport != null)
                    mTransport.UsePec = value;}
            }

            /// <summary>
            /// Read only by WriteCommandValue. The Raw read and write methods switch it off for one
            /// call.
            /// </summary>
            private bool mDoCheckStatus = false;
            public bool CheckStatusAfterEachCommand
            {
                get { return mDoCheckStatus; }
                set { mDoCheckStatus = value; }
            }
         

            public Linear.Common.IDC590Lib I2CTransport
            {
                get { return mTransport.DC590Lib; }
            }

            /// <summary>
            /// Only affects whether WriteCommandValue skips unchanged values. The cache is still
            /// filled while this is false.
            /// </summary>
            public bool SendDataOnChangeOnly
            {
                get { return mSendDataOnChangeOnly; }
                set
                {
                    if (mSendDataOnChangeOnly == value) return;
                    mSendDataOnChangeOnly = value;
                }
            }

            public bool TransmitBadPEC
            {
                get{return mTransport.TransmitBadPEC;}
                set{mTransport.TransmitBadPEC=value;}
            }


            /// <summary>
            /// mConnected is set only after mConnect returns, so if mConnect throws the transport
            /// stays disconnected and a later Connect tries again.
            /// </summary>
            public void Connect()
            {
                if (!mConnected)
                {
                    mConnect();
                    mConnected = true;
                }//block to prevent reentry, will be dropped if aleady connected;
            }

            public bool Connected
            {
                get{return mConnected;}
            }


#pragma warning disable 612
            /// <summary>
            /// Calls mDisconnect only when connected, and clears the flag after it returns.
            /// </summary>
            public void Disconnect()
            {
                if (mConnected)
                {
                    mDisconnect();
                    mConnected = false;
                }//block to prevent disconnecting accidentally if alreadyi not connected
            }
#pragma warning restore 612

            /// <summary>
            /// Sends the command code alone, with no data bytes.
            /// </summary>
            public void SendByte(PmBusAddress address,QuanelinPmbusCommand cmd)
            {
                mTransport.SendByte(address,cmd.CommandCode);
            }

            /// <summary>
            /// Reading mTransport here already picks and caches a layer. The equality test checks
            /// whether that layer is the standard transport itself or a wrapper around it. Clearing
            /// _layer afterwards makes the next access choose between the 1427 and the standard
            /// transport using the opened device.
            /// </summary>
            protected virtual void mConnect()
            {
                if(!(_standardTransport == mTransport))
                    mTransport.Connect();
                else
                    _standardTransport.Connect();
                // The dongle type is known once the device is open, so the layer is picked again.
                _layer = null;
            }
            /// <summary>
            /// Disconnects the layer last picked, which may be the 1427 wrapper or the logger tee
            /// rather than the standard transport.
            /// </summary>
            protected virtual void mDisconnect()
            {
                if (!(_standardTransport == mTransport))
                    mTransport.Disconnect();
                else
                    _standardTransport.Disconnect();
            }

            /// <summary>
            /// Sends PMBus STORE_USER_ALL (0x15). The device's operating values are unchanged, so
            /// the write cache is kept.
            /// </summary>
            public virtual void StoreUserAll(PmBusAddress address)
            {
                mTransport.SendByte(address, 0x15);
            }

            /// <summary>
            /// Sends PMBus RESTORE_DEFAULT_ALL (0x12). The cache is cleared first because the
            /// device's values change to defaults that no cached string describes.
            /// </summary>
            public virtual void RestoreDefaultAll(PmBusAddress address)
            {
                mLastWrittenCommands.Clear();
                mTransport.SendByte(address, 0x12);
                // Refreshes mOldStatusByte and raises StatusByteChanged if the restore changed the
                // status.
                mCheckStatus(address);
            }
            /// <summary>
            /// Returns the cached byte after mCheckStatus. When the preference says the device is
            /// not a standard PMBus device, nothing is read and the last cached value, at first
            /// 0xFF, is returned.
            /// </summary>
            public virtual byte ReadStatusByte(PmBusAddress address)
            {
                mCheckStatus(address);
                return mOldStatusByte;
            }
            /// <summary>
            /// Reads STATUS_WORD directly and does not touch mOldStatusByte or raise the event.
            /// </summary>
            public virtual SmBusWord ReadStatusWord(PmBusAddress address)
            {
                return mTransport.ReadWord(address, QuanelinPmbusCommand.STATUS_WORD);
            }

            public byte ReadByte(PmBusAddress address,QuanelinPmbusCommand cmd)
            {
                return mTransport.ReadByte(address, cmd);
            }

            /// <summary>
            /// Sends PMBus RESTORE_USER_ALL (0x16) and clears the cache for the same reason as
            /// RestoreDefaultAll, without a status check afterwards.
            /// </summary>
            public void RestoreUserAll(PmBusAddress address)
            {
                mLastWrittenCommands.Clear();
                mTransport.SendByte(address, 0x16);
            }

            /// <summary>
            /// Turns mDoCheckStatus off for the read and restores it afterwards. There is no
            /// finally, so if the read throws the flag stays off.
            /// </summary>
            public PmBusDataValue ReadCommandValueRaw(PmBusAddress address, QuanelinPmbusCommand command)
            {
                bool status = mDoCheckStatus;
                mDoCheckStatus = false;

                PmBusDataValue dv = ReadCommandValue(address, command);
                mDoCheckStatus = status;
                return dv;
            }

            /// <summary>
            /// Passes a null value, which only works for commands whose write path never reads the
            /// value, that is NumDataBytes 0 and not MFR_CONTROL_ENABLE.
            /// </summary>
            public void WriteCommandValue(PmBusAddress address, QuanelinPmbusCommand cmd)
            {
                WriteCommandValue(address, cmd, null);
            }

            /// <summary>
            /// Sends PMBus CLEAR_FAULTS (0x03) and then reads STATUS_BYTE, so listeners see the
            /// cleared status.
            /// </summary>
            public virtual void ClearFaults(PmBusAddress address)
            {
                mTransport.SendByte(address, 0x03);
                mCheckStatus(address);
            }
            /// <summary>
            /// One field per transport instance, shared by every address. A status read from one
            /// device is compared with the last one read from any device. It starts at 0xFF, so a
            /// first read of any other value raises the event.
            /// </summary>
            private byte mOldStatusByte = 0xFF;
            private void mCheckStatus(PmBusAddress address)
            {
#pragma warning disable 612
                // Skips the status read entirely unless the application preference marks the
                // device as standard PMBus.
                if (!global::PRINOMEX.PropertyStuff.AppPreferences.Instance.IsStandardPmbusDevice) return;
#pragma warning restore 

                byte newStatusByte =
                    mTransport.ReadByte(address, QuanelinPmbusCommand.STATUS_BYTE);

                // The event fires and the log line is written only on a change. Repeated identical
                // reads stay silent.
                if (mOldStatusByte != newStatusByte)
                {
                    // Runs the handlers synchronously on the calling thread, before mOldStatusByte
                    // is updated.
                    if (mStatusByteChanged != null)
                        mStatusByteChanged(this, new StatusByteEventArgs(newStatusByte));
                    string diagOutput = // use the multi line since it looks better.  
                        String.Format("StatusByte changed "
                        + "for address=0x{0:X}, "
                        + "old=0x{1:X}, "
                        + "new=0x{2:X}",
                        address.AddressWithWriteBit,
                        mOldStatusByte,
                        newStatusByte);
                    Linear.Common.Utilities.Logging.LogPmbusProtocolMessage(
                        diagOutput,
                        Linear.Common.Utilities.Logging.ePriority.Notification);
                    mOldStatusByte = newStatusByte;
                }


            }

            private StatusByteEventHandler mStatusByteChanged;
            /// <summary>
            /// add and remove are marked Synchronized, so they lock on this transport instance
            /// while changing the handler list.
            /// </summary>
            public event StatusByteEventHandler StatusByteChanged
            {
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    mStatusByteChanged += value;
                }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    mStatusByteChanged -= value;
                }
            }

            /// <summary>
            /// Picks the transfer from the command: block read for String and ByteBlockRead types,
            /// a read-byte for one data byte, a read-word for two. Any other size throws
            /// NotImplementedException before anything is read. The NACK check afterwards looks at
            /// the layer's TransactionSuccess.
            /// </summary>
            public virtual PmBusDataValue ReadCommandValue(
                PmBusAddress address,
                QuanelinPmbusCommand cmd)
            {
                // Implicit default to STRING
                // But PMBUS does not define general Upper and Lower limits for STRING.
                
                PmBusDataValue dv = null;
                
                // IF STRING BLOCK READ OR BYTE BLOCK READ
                if (cmd.DataType == PmBusDataValue.eDataType.String 
                    || cmd.DataType == PmBusDataValue.eDataType.ByteBlockRead)
                {
                    byte[] data=mTransport.BlockRead(address, cmd);
                    if (cmd.DataType == PmBusDataValue.eDataType.String)
                    {
                        StringBuilder ascii = new StringBuilder();
                        // Drops every NUL byte and then trims whitespace. For example, the bytes
                        // 'A', 'B', ' ', 0 give "AB", and an all-zero block gives an empty string.
                        for (int i = 0; i < data.Length; i++)
                        {
                            char ch = (char)data[i];
                            if(ch!=0)
                                ascii.Append(ch);
                        }
                        String str = String.Empty;
                        if(ascii.Length>0)
                            str =ascii.ToString().Trim();
                        dv = new PmBusDataValue(str);
                        string diag =
                            String.Format(
                            "Reading string (block read) for address=0x{0:x}, cmd={1}, value='{2}'",
                            address.AddressWithWriteBit,
                            cmd.Name,
                            str);
                        Linear.Common.Utilities.Logging.LogPmbusProtocolMessage(
                            diag,
                            Linear.Common.Utilities.Logging.ePriority.Notification);
                    }
                    else//Byte Block Read has arbitrary length of bytes
                    {
                        // The raw bytes are kept unconverted, in whatever length the block read
                        // returned.
                        dv = new PmBusDataValue(PmBusDataValue.eDataType.ByteBlockRead);
                        dv.ByteBlockValue = data;
                    }
                }
                else if (cmd.NumDataBytes == 1)
                {
                    dv = new PmBusDataValue(mTransport.ReadByte(address, cmd));
                }
                else if (cmd.NumDataBytes == 2)
                {
                    // The word's raw 16 bits are handed to PmBusDataValue together with the
                    // command's data type, which decides how the value is interpreted.
                    UInt16 intermedUint=mTransport.ReadWord(address, cmd).EntireWord;
                    dv = new PmBusDataValue(intermedUint, cmd.DataType);
                }
                else
                    throw new NotImplementedException();

                // Both the thrown message and any exception from Purge land in the catch below.
                // They are traced there and rethrown only when FailOnNack is on.
                try
                {
                    if (!mTransport.TransactionSuccess)
                    {
                        string message = "Error: Device NACK'd command: " + cmd.Name;
                        System.Diagnostics.Debug.WriteLine(message);
                        // Purge runs on every failed transaction, whether or not FailOnNack is on.
                        mTransport.Purge();
                        if (FailOnNack)
                        {
                            throw new Exception(message);
                        }
                        
                    }
                }
                catch (System.Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                    if (FailOnNack) throw;
                }

                // With FailOnNack off, a NACK'd read still returns the value built from whatever
                // the layer returned.
                return dv;
            }

           
            /// <summary>
            /// Runs in this order: the reset-bit check, a cache update or change-only skip, the
            /// transfer chosen by type and size, an optional status read, and then NACK handling.
            /// </summary>
            public virtual void WriteCommandValue(PmBusAddress address, QuanelinPmbusCommand cmd, PmBusDataValue value)
            {
                bool writeData = true;
                string writtenCommandHashKey =
                    new TargetCommand(address, cmd).ToString();
                // A MFR_CONTROL_ENABLE value with either reset bit set shows a blocking message
                // box on the calling thread, and the write then still proceeds.
                if (cmd.Equals(QuanelinPmbusCommand.OBDEREN2978_MFR_CONTROL_ENABLE))
                {
                    if ((value.WordValue.EntireWord & MfrControlResetBitMask) != 0)
                    {
                        System.Windows.Forms.MessageBox.Show("device was reset improperly");
                        System.Console.WriteLine("Break");

                    }
                }

                // Only commands with data bytes are cached. Send-byte commands (NumDataBytes 0)
                // never add entries.
                if (cmd.NumDataBytes > 0 &&
                    mLastWrittenCommands.ContainsKey(writtenCommandHashKey.ToString()))
                {
                    if (writeData)
                    {
                        // A cached SendByte-type command is always rewritten, and its cache entry
                        // is left as it was.
                        if (cmd.DataType == PmBusDataValue.eDataType.SendByte)
                            writeData = true;
                        else if (mSendDataOnChangeOnly && 
                            mLastWrittenCommands[writtenCommandHashKey.ToString()].Equals(value.ToString()))
                            writeData = false;
                        else
                            mLastWrittenCommands[writtenCommandHashKey.ToString()] = value.ToString();
                    }
                }
                else if(cmd.NumDataBytes>0)
                    mLastWrittenCommands.Add(writtenCommandHashKey.ToString(),value.ToString());

                // writeData is false only when change-only mode matched the cached string, and in
                // that case nothing goes on the bus.
                if (writeData)
                {
                    if (cmd.DataType == PmBusDataValue.eDataType.String)
                    {
                        // Each char is cast to one byte, so only the low 8 bits of every character
                        // are sent.
                        byte[] payload=new byte[value.StringValue.Length];
                        for (int i = 0; i < value.StringValue.Length; i++)
                        {
                            payload[i] = (byte)value.StringValue[i];
                        }
                        mTransport.BlockWrite(address, cmd, payload);
                    }
                    else if (cmd.NumDataBytes == 1)
                        mTransport.WriteByte(address, cmd, value.ByteValue);
                    else if (cmd.NumDataBytes == 2)
                        mTransport.WriteWord(address, cmd, value.WordValue);
                    else if (cmd.NumDataBytes == 0)
                        mTransport.SendByte(address, cmd.CommandCode);
                    else throw new NotImplementedException();
                    
                    // NACK state is captured before the status read, which is a bus transaction of
                    // its own.
                    bool nacked = mTransport.TransactionNacked;
                    // Any failure of the status read is swallowed, so it cannot hide the NACK
                    // handling below.
                    try
                    {
                        if (mDoCheckStatus)
                        {
                            mCheckStatus(address);
                        }
                    }
                    catch (Exception)
                    {
                        
                        
                    }
                    
                    if (nacked)
                    {
                        mTransport.Purge();
                        System.Diagnostics.Debug.WriteLine("Command Nack'd: " + cmd.Name);
                        // Removing the entry makes the next write of the same value go out again,
                        // even in change-only mode.
                        mLastWrittenCommands.Remove(writtenCommandHashKey.ToString());
                    }
                    if (nacked && FailOnNack)
                    {
                        String commandName = cmd.Name;
                        // When the command has no name, the message shows its code, for example
                        // "byte 0x21".
                        if (commandName == String.Empty)
                        { 
                            commandName = String.Format("byte 0x{0:X2}",cmd.Command);
                        }

                        String message = String.Format(
                            "Device at address 0x{0:X2} Nack'd the command '{1}': ",
                            address.SevenBitAddress,
                            commandName);
                        System.Diagnostics.Debug.WriteLine(message);
                        throw new System.Exception(message);
                    }

                }
            }

            /// <summary>
            /// Does the same as ReadCommandValueRaw but for writes. Here the status check is
            /// actually skipped, and a throw leaves mDoCheckStatus off because there is no finally.
            /// </summary>
            public void WriteCommandValueRaw(PmBusAddress address, QuanelinPmbusCommand command, PmBusDataValue data)
            {
                bool status = mDoCheckStatus;
                mDoCheckStatus = false;

                WriteCommandValue(address, command, data);
                mDoCheckStatus = status;
            }


            /// <summary>
            /// Answers reads from the bytes the real transport's I2C layer last received instead of
            /// doing a transaction. Only ReadByte and ReadWord have bodies, and every other member
            /// throws.
            /// </summary>
            public class SmbusSimResponse : ISmBusTransport
            {
                private ISmBusTransport _realTransport;
                public SmbusSimResponse(ISmBusTransport realTransport)
                {
                    _realTransport = realTransport;
                }

                public void SetI2CTransport(OBDEREN.PRINOMEX.Domain.Protocols.I2C.II2CTransport transport){throw new NotImplementedException();}
                public bool UsePec{get{throw new NotImplementedException();}set{throw new NotImplementedException();}}
                public bool Logging{get{throw new NotImplementedException();}set{throw new NotImplementedException();}}
                public bool AnyNack{get{throw new NotImplementedException();}}
                public bool TransactionSuccess{get{throw new NotImplementedException();}}
                public bool TransactionNacked{get{throw new NotImplementedException();}}
                public Linear.Common.IDC590Lib DC590Lib { get{throw new NotImplementedException();}}
                public OBDEREN.PRINOMEX.Domain.Protocols.I2C.II2CTransport I2CTransport { get{throw new NotImplementedException();}}
                public bool TransmitBadPEC{get{throw new NotImplementedException();}set{throw new NotImplementedException();}}
                public bool FailOnNack{get{throw new NotImplementedException();}set{throw new NotImplementedException();}}
                public bool RetryOnNack{get{throw new NotImplementedException();}set{throw new NotImplementedException();}}
                public void QuickCommand(SmBusAddress address){throw new NotImplementedException();}
                public void SendCommand(SmBusAddress address, SmBusCommand command){throw new NotImplementedException();}
                public void QuickCommand(SmBusAddress address, bool read){throw new NotImplementedException();}
                public void SendByte(SmBusAddress address, byte byteToSend){throw new NotImplementedException();}
                public byte ReceiveByte(SmBusAddress address){throw new NotImplementedException();}

                /// <summary>
                /// The address and command are ignored. Each call returns the same last-received
                /// byte until the I2C layer receives another.
                /// </summary>
                public byte ReadByte(SmBusAddress address, SmBusCommand command)
                {
                    return _realTransport.I2CTransport.ReceivedByte;
                }

                public SmBusWord ReadWord(SmBusAddress address, SmBusCommand command)
                {
                    return _realTransport.I2CTransport.ReceivedWord;
                }
                public void WriteByte(SmBusAddress address, SmBusCommand command, byte byteToWrite){throw new NotImplementedException();}
                public void WriteWord(SmBusAddress address, SmBusCommand command, SmBusWord wordToWrite){throw new NotImplementedException();}
                public SmBusWord ProcessCall(SmBusAddress address, SmBusCommand command, SmBusWord wordToWrite){throw new NotImplementedException();}
                public void BlockWrite(SmBusAddress address, SmBusCommand command, byte[] data){throw new NotImplementedException();}

                public byte[] BlockRead(SmBusAddress address, SmBusCommand command)
                {
                    throw new NotImplementedException();
                }

                public void Connect(){throw new NotImplementedException();}
                public void Connect(int timeoutMs){throw new NotImplementedException();}
                public void Disconnect(){throw new NotImplementedException();}
                public byte LastReadPec{get{throw new NotImplementedException();}}
                public byte LastWritePec{get{throw new NotImplementedException();}}
                public void Purge(){throw new NotImplementedException();}
                public bool Ping(PmBusAddress addr){throw new NotImplementedException();}
                public void SameGroupWriteByteCommand(List<SmBusAddress> addresses, SmBusCommand cmd, byte value){throw new NotImplementedException();}
                public void SimReceivedString(string result){throw new NotImplementedException();}
                public byte ReadARA(){throw new NotImplementedException();}
                public void UnlockBus(PmBusAddress address){throw new NotImplementedException();}
                public bool LockBus(PmBusAddress address, ushort priority){throw new NotImplementedException();}
            }

            /// <summary>
            /// A transport whose WriteByte does nothing and whose Logging is always false. Every
            /// other member throws.
            /// </summary>
            public class SmbusSimWriter : ISmBusTransport
            {
                private ISmBusTransport _realTransport;
                private String _writeString;
                public SmbusSimWriter(ISmBusTransport realTransport)
                {
                    _realTransport = realTransport;
                }

                public void SetI2CTransport(OBDEREN.PRINOMEX.Domain.Protocols.I2C.II2CTransport transport){throw new NotImplementedException();}
                public bool UsePec{get{throw new NotImplementedException();}set{throw new NotImplementedException();}}
                /// <summary>
                /// The set is ignored, so turning logging on has no effect.
                /// </summary>
                public bool Logging{get{return false;}set{}}
                public bool AnyNack{get{throw new NotImplementedException();}}
                public bool TransactionSuccess{get{throw new NotImplementedException();}}
                public bool TransactionNacked{get{throw new NotImplementedException();}}
                public Linear.Common.IDC590Lib DC590Lib { get{throw new NotImplementedException();}}
                public OBDEREN.PRINOMEX.Domain.Protocols.I2C.II2CTransport I2CTransport { get{throw new NotImplementedException();}}
                public bool TransmitBadPEC{get{throw new NotImplementedException();}set{throw new NotImplementedException();}}
                public bool FailOnNack{get{throw new NotImplementedException();}set{throw new NotImplementedException();}}
                public bool RetryOnNack{get{throw new NotImplementedException();}set{throw new NotImplementedException();}}
                public void QuickCommand(SmBusAddress address){throw new NotImplementedException();}
                public void SendCommand(SmBusAddress address, SmBusCommand command){throw new NotImplementedException();}
                public void QuickCommand(SmBusAddress address, bool read){throw new NotImplementedException();}
                public void SendByte(SmBusAddress address, byte byteToSend){throw new NotImplementedException();}
                public byte ReceiveByte(SmBusAddress address){throw new NotImplementedException();}
                public byte ReadByte(SmBusAddress address, SmBusCommand command){throw new NotImplementedException();}
                public SmBusWord ReadWord(SmBusAddress address, SmBusCommand command){throw new NotImplementedException();}
                public string WriteString{get{return _writeString;}}
                public void WriteByte(SmBusAddress address, SmBusCommand command, byte byteToWrite)
                {
                }
                public void WriteWord(SmBusAddress address, SmBusCommand command, SmBusWord wordToWrite){throw new NotImplementedException();}
                public SmBusWord ProcessCall(SmBusAddress address, SmBusCommand command, SmBusWord wordToWrite){throw new NotImplementedException();}
                public void BlockWrite(SmBusAddress address, SmBusCommand command, byte[] data){throw new NotImplementedException();}
                public byte[] BlockRead(SmBusAddress address, SmBusCommand command){throw new NotImplementedException();}
                public void Connect(){throw new NotImplementedException();}
                public void Connect(int timeoutMs){throw new NotImplementedException();}
                public void Disconnect(){throw new NotImplementedException();}
                public byte LastReadPec{get{throw new NotImplementedException();}}
                public byte LastWritePec{get{throw new NotImplementedException();}}
                public void Purge(){throw new NotImplementedException();}
                public bool Ping(PmBusAddress addr){throw new NotImplementedException();}
                public void SameGroupWriteByteCommand(List<SmBusAddress> addresses, SmBusCommand cmd, byte value){throw new NotImplementedException();}
                public void SimReceivedString(string result){throw new NotImplementedException();}
                public byte ReadARA(){throw new NotImplementedException();}
                public void UnlockBus(PmBusAddress address){throw new NotImplementedException();}
                public bool LockBus(PmBusAddress address, ushort priority){throw new NotImplementedException();}
            }
        }
        /// <summary>
        /// Hardware-backed transport. It gets its SMBus layer from
        /// QuanelinSmbusTransportFactory.CreateReal and picks the 1427 or standard path on demand.
        /// </summary>
        private class QuanelinPmbusTransportReal : QuanelinPmbusTransportLayerBase
        {
            private IPmbusChip mChip;
            private QuanelinPmbusTransportReal(IPmbusChip chip)
            {
                this.mChip = chip;
            }
            /// <summary>
            /// The private constructor means this method and the factory's CreateRealTransport are
            /// the only ways to build one.
            /// </summary>
            public static IPmbusTransport CreateReal(IPmbusChip chip)
            {
                QuanelinPmbusTransportReal b = 
                    new QuanelinPmbusTransportReal(chip);
                b.SetSmbusTransport(QuanelinSmbusTransportFactory.CreateReal());
                return b;
            }
            public static IPmbusTransport CreateReal()
            {
                 return QuanelinPmbusTransportReal.CreateReal(null);
            }

            /// <summary>
            /// Pings all 128 seven-bit addresses through the factory's shared transport. For
            /// example, i = 0x20 becomes the write-form address byte 0x40 on page 0. The transport
            /// is purged once at the end rather than after each ping.
            /// </summary>
            public override List<PmBusAddress> EnumerateBus()
            {
                List<PmBusAddress> goodAddresses = new List<PmBusAddress>();

                StringBuilder dataOut = new StringBuilder();
                StringBuilder asciiData = new StringBuilder();
                for (int i = 0; i <= Math.Pow(2, 7) - 1; i++)
                {
                    PmBusAddress addr = new PmBusAddress((byte)(i << 1), 0);
                    if (mTransport.SmBusTransport.Ping(addr))
                    {
                        goodAddresses.Add(addr);
                    }
                }
                mTransport.SmBusTransport.Purge();
                return goodAddresses;
            }

            /// <summary>
            /// Purge runs in the finally, so the transport is cleared even when Ping throws, and
            /// the exception still propagates.
            /// </summary>
            public override bool PingAddress(PmBusAddress address)
            {
                bool success = false;//assignment is unnecessary, but avoids compiler error
                try
                {
                    success = mTransport.SmBusTransport.Ping(address);
                }
                finally
                {
                    mTransport.SmBusTransport.Purge();
                }
                return success;
            }
        }
        /// <summary>
        /// Simulated transport. Reads and writes go straight to the chip's device pages, skipping
        /// the base class's cache, status check and reset-bit prompt.
        /// </summary>
        private class QuanelinPmbusTransportLayerSimulation : QuanelinPmbusTransportLayerBase
        {
            private IPmbusChip mChip;
            private QuanelinSimulatedSmBusTransport mSmBus;
            /// <summary>
            /// The simulated SMBus transport is not a QuanelinSmBusTransport, so the mTransport
            /// setter keeps it as the layer as given. FailOnNack and the other forwarded flags then
            /// act on it.
            /// </summary>
            public QuanelinPmbusTransportLayerSimulation(IPmbusChip chip)
            {
                this.mChip = chip;
                mSmBus = new QuanelinSimulatedSmBusTransport(chip);
                SetSmbusTransport(mSmBus);
            }

            /// <summary>
            /// An address with no simulated page NACKs: with FailOnNack it throws, otherwise a read
            /// gives all ones and a write is dropped, as on the bus.
            /// </summary>
            public override PmBusDataValue ReadCommandValue(PmBusAddress address, QuanelinPmbusCommand cmd)
            {
                // An address with no matching page is treated as a NACK. Without FailOnNack the
                // read returns 0xFFFF in the command's data type, as a bus with no device would
                // read all ones.
                IDevicePage page = mSmBus.PageAt(address, false);
                if (page == null)
                {
                    mNack(address, cmd);
                    return new PmBusDataValue((ushort)0xFFFF, cmd.DataType);
                }
                return page.ReadCommandValue(cmd);
            }

            /// <summary>
            /// A write to no page's address reaches the pages whose MFR_RAIL_ADDRESS holds it, as the
            /// channels of a multiphase rail take the writes to their rail address.
            /// </summary>
            public override void WriteCommandValue(PmBusAddress address, QuanelinPmbusCommand cmd, PmBusDataValue value)
            {
                // When no page matches, the write goes to every page whose MFR_RAIL_ADDRESS byte
                // equals the seven-bit address, so several pages may take one write. If none
                // match, it is a NACK, which is silent unless FailOnNack is set.
                IDevicePage page = mSmBus.PageAt(address, true);
                IDevicePage[] pages = page != null ? new[] { page } : mChip.DevicePages.Where(p => p.ReadCommandValue(QuanelinPmbusCommand.MFR_RAIL_ADDRESS_OBDEREN3880).ByteValue == address.SevenBitAddress).ToArray();
                if (pages.Length == 0)
                    mNack(address, cmd);
                foreach (IDevicePage target in pages)
                    target.WriteCommandValue(cmd, value);
            }

            /// <summary>
            /// Throws only when FailOnNack is set, with the same message format the base class uses
            /// for a NACK'd write. Otherwise the NACK has no effect.
            /// </summary>
            private void mNack(PmBusAddress address, QuanelinPmbusCommand cmd)
            {
                if (FailOnNack)
                    throw new Exception(String.Format("Device at address 0x{0:X2} Nack'd the command '{1}': ", address.SevenBitAddress, cmd.Name));
            }

            /// <summary>
            /// Connect and Disconnect therefore only flip the base class's connected flag.
            /// </summary>
            protected override void mConnect()
            {
                //No Op, real transport does magic, we just function as a chip.
            }

            protected override void mDisconnect()
            {
                //No Op, real transport does magic, we just function as a chip.
            }

            public override List<PmBusAddress> EnumerateBus()
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Every address reports as present, whether or not the chip has a page there.
            /// </summary>
            public override bool PingAddress(PmBusAddress address)
            {
                return true;
            }
        }
        /// <summary>
        /// The first call creates the real transport and stores it. Every later call returns that
        /// same instance and ignores its chip argument.
        /// </summary>
        public static IPmbusTransport CreateRealTransport(IPmbusChip chip)
        {
            if(mTransport==null)
            mTransport=QuanelinPmbusTransportReal.CreateReal(chip);
            return mTransport;

        }
        /// <summary>
        /// Uses the same static field, so whichever overload runs first fixes the chip for the rest
        /// of the process.
        /// </summary>
        public static IPmbusTransport CreateRealTransport()
        {
            if (mTransport == null)
                mTransport = QuanelinPmbusTransportReal.CreateReal();
            return mTransport;
        }
        /// <summary>
        /// Never cached. Each call builds a new simulation with its own simulated SMBus transport,
        /// write cache and status state.
        /// </summary>
        public static IPmbusTransport CreateSimulation(IPmbusChip chip)
        {
            QuanelinPmbusTransportLayerSimulation quanelinPmbusTransportSimulation = 
            new QuanelinPmbusTransportLayerSimulation(chip);
            return quanelinPmbusTransportSimulation;
        }
    }
}
