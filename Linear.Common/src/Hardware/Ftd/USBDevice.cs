/*
 * Wraps an FTD2XX handle to a USB serial dongle and provides string and byte I/O over it. Opening
 * tries a fixed order of device descriptions, records which one matched as DongleType, then sets
 * the driver timeouts and latency and purges both buffers. Writes turn a string into bytes with a
 * trailing zero and send them in 20-byte chunks. Reads poll the driver's receive-queue count until
 * enough bytes are waiting or the receive timeout passes, then pull the data in chunks of up to 64
 * bytes. Open or TryOpen must succeed before reading or writing; mOpened enforces this and Close
 * clears it. mHandle, mStatus, the read buffers and the bounded debug queue are shared by every
 * call on an instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Runtime;
using Linear.Common.Interfaces;

namespace Linear.Common.Hardware.Ftd
{
    /// <summary>
    /// Represents a connection to the 590 controller through an FTD2XX driver.
    /// </summary>
    public class USBDevice: IFtd245UsbDriver
    {
        #region enums, structs
        /// <summary>
        /// Set by tryOpen according to which description opened; the "OBDEREN DC1613A" description
        /// maps to Dc1427, and Unknown is only a transient value during probing.
        /// </summary>
        public enum eUsbDongleType
        {
            Unknown,
            DC590Standard,
            Dc590PmBus,
            Dc1427,
            Unprogrammed,
        }

        private enum eFaultBResponse
        {
            Ignore,
            Inhibit,
        }
        private enum eOperation
        {
            Open,
            Close,
            WriteString,
            ReadString,
        }

        public struct sLineStatus
        {
            public ulong rxBytes;
            public ulong txBytes;
            public ulong eventDWord;
        }

        #endregion //enums, structs

        /// <summary>
        /// Size of each read chunk in ReadMaxString and the initial size of mTempReadBuffer, which
        /// ReadBytes may replace with a larger array.
        /// </summary>
        private const int CHUNK_SIZE = 64;
        /// <summary>
        /// Largest number of bytes WriteBytes passes to FT_Write in one call.
        /// </summary>
        private const int WRITE_CHUNK_SIZE = 20;

        /// <summary>
        /// Native handle filled by OpenByDescription; tryOpen and mFindDevice both reject a handle
        /// of 0.
        /// </summary>
        UInt32 mHandle;

        /// <summary>
        /// Set by tryOpen and mFindDevice, cleared by Close; WriteString and ReadMaxString throw
        /// while it is false.
        /// </summary>
        bool mOpened = false;

        /// <summary>
        /// Descriptions passed to OpenByDescription. tryOpen tries them in declaration order and
        /// uses the unprogrammed one only when the caller allows it.
        /// </summary>
        string mDecriptionDC1613Dongle = "OBDEREN DC1613A";
        string mDescriptionDC590PmBus = "USB PMBUS CONTROLLER";
        string mStandardDC590Description = "USB SERIAL CONTROLLER";
        string mUnprogrammedDescription = "USB <-> Serial";

        /// <summary>
        /// Holds the last driver status. Each driver call stores its result here before
        /// mCheckStatus or mGetStatusException reads it, so the order of those two steps matters.
        /// </summary>
        USBDriver.eOpenStatus mStatus = USBDriver.eOpenStatus.FT_OK;

        /// <summary>
        /// Bounded log: writes are prefixed "-&gt;", reads "&lt;-", plus "&lt;open&gt;" and
        /// "&lt;close&gt;" markers.
        /// </summary>
        Queue<string> _actions = new Queue<string>();

        double mSendTimeoutMs = 500;

        /// <summary>
        /// Governs the polling deadline in both read methods, the stall limit in WriteBytes, and
        /// the read timeout given to FT_SetTimeouts on open. CreateDC590 lowers it to 1000 ms.
        /// </summary>
        private double mReceiveTimeoutMs = 5000;
        public double ReceiveTimeoutMs
        {
            get { return mReceiveTimeoutMs; }
            set { mReceiveTimeoutMs = value; }
        }

        /// <summary>
        /// Restarted whenever bytes go out, so WriteBytes measures time since the last progress,
        /// not since the start.
        /// </summary>
        Stopwatch writeWatch = new Stopwatch();
        #region sent to device
        public void WriteString(string stringData)
        {
            // Logged before the open check, so rejected writes still appear in the report.
            queueDebug("->" + stringData);
            if (!mOpened) throw new InvalidOperationException("Attempted to write to unopened connection");
            List<byte> list = new List<byte>();
            writeWatch.Reset();
            writeWatch.Start();

            foreach (char c in stringData)
            {
                // The cast keeps only the low 8 bits of each char; 'A' becomes 0x41, while a char
                // above 0xFF loses its upper byte.
                list.Add((byte)c);
            }
            // ReadMaxString treats a trailing zero the same way on replies and strips it.
            list.Add(0); // string terminator
            // write chunks to DC590 adapter
            WriteBytes(list);
        }

        /// <summary>
        /// Adds a string to be returned for a log report
        /// </summary>
        private void queueDebug(string s)
        {
            // Once the count passes _maxActionCount (1000), the oldest entry is dropped, so the
            // queue holds at most 1000 entries.
            _actions.Enqueue(s);
            // keep the length to some practical maximum
            if (_actions.Count > _maxActionCount)
            {
                _actions.Dequeue();
            }
        }

        /// <summary>
        /// Returns a string representing the data written to and read from the dongle.
        /// </summary>
        public string ReportDebugQueue
        {
            get
            {
                // Entries are joined oldest first, one per line.
                StringBuilder sb = new StringBuilder();
                foreach (string s in _actions)
                {
                    sb.AppendLine(s);
                }
                return sb.ToString();
            }
        }

        public sLineStatus LineStatus
        {
            get
            {
                sLineStatus ls = new sLineStatus();
                // The status code from FT_GetStatus is not checked here, unlike the polling loops
                // in the read methods.
                USBDriver.FT_GetStatus(mHandle, ref ls.rxBytes, ref ls.txBytes, ref ls.eventDWord);
                return ls;
            }
        }

        #endregion

        #region received from 590

        /// <summary>
        /// Reads up to the given number of bytes from the USB cable.
        /// This method will wait up to the full timeout period until receiving the number of bytes.
        /// </summary>
        public string ReadMaxString(int maxToRead)
        {
            // Calls the two-argument overload and discards the terminator flag.
            bool ignore = false;
            string s = ReadMaxString(maxToRead, ref ignore);
            return s;
        }

        /// <summary>
        /// Reused by every ReadMaxString call; the result handed back is a separate string built
        /// with ToString.
        /// </summary>
        System.Text.StringBuilder mReturnString = new StringBuilder();


        /// <summary>
        /// Reads a packet of data.
        /// </summary>
        public string ReadMaxString(int maxToRead, ref bool gotTerminator)
        {
            if (!mOpened) throw new InvalidOperationException("Attempted to read from unopened connection");
            UInt32 read = 0;
            // Clears any text left over from the previous read.
            mReturnString.Remove(0, mReturnString.Length);
            UInt32 toRead = (uint)maxToRead;
            // read in multiple chunks to avoid overwhelming UsbDriver
            UInt32 remaining = toRead;
            DateTime start = DateTime.Now;
            UInt32 charsToRead;
            // Splits the request into chunks. For example, maxToRead = 150 gives chunks of 64, 64
            // and 22, with remaining going 86, 22 and 0.
            do
            {
                // read data 64 bytes at a time 
                if (remaining >= CHUNK_SIZE)
                {
                    remaining -= CHUNK_SIZE;
                    charsToRead = CHUNK_SIZE;
                }
                else
                {
                    charsToRead = remaining;
                    remaining = 0;
                }
                // wait the full timeout period until the buffer fills to the desired number of elements
                ulong inBuffer = 0, txBytes = 0, dwEventStatus = 0;
                // Polls without sleeping. The deadline is measured from the start of the whole
                // call, so all chunks share one timeout budget.
                while(inBuffer < charsToRead && (DateTime.Now - start).TotalMilliseconds < mReceiveTimeoutMs)
                {
                    mStatus = (USBDriver.eOpenStatus)USBDriver.FT_GetStatus(
                        mHandle, ref inBuffer, ref txBytes, ref dwEventStatus);
                    mCheckStatus(eOperation.ReadString);
                }
                // Takes one last status reading after the deadline, so data that arrives right at
                // the timeout is still read.
                if (inBuffer < charsToRead)
                {
                    // get a final status
                    mStatus = (USBDriver.eOpenStatus)USBDriver.FT_GetStatus(
                        mHandle, ref inBuffer, ref txBytes, ref dwEventStatus);
                    mCheckStatus(eOperation.ReadString);
                }
                if (inBuffer >= charsToRead)
                {
                    // Reached only when the queue already holds the whole chunk. A byte count that
                    // differs from the request is checked and thrown before the status code is
                    // examined.
                    mStatus = (USBDriver.eOpenStatus)USBDriver.FT_Read(mHandle, mTempReadBuffer, charsToRead, ref read);
                    if (charsToRead != read)
                    {
                        throw new InvalidOperationException("USB driver returned wrong number of bytes");
                    }
                    if (mStatus != USBDriver.eOpenStatus.FT_OK)
                    {
                        mThrowStatusException(eOperation.ReadString);
                    }
                    // Each byte maps to one char, mirroring the byte cast in WriteString.
                    for (int i = 0; i < read; i++) { mReturnString.Append((char)mTempReadBuffer[i]); }
                }
                else
                {
                    // timed out
                    // stop trying to read now; do a reset on the device
                    USBDriver.FT_ResetDevice(mHandle);
                    // On timeout the device is reset and the loop ends; the call returns whatever
                    // the earlier chunks collected, which may be empty.
                    break;
                }
            }
            while (remaining != 0);
            // see if we got a terminator
            if (mReturnString.Length > 0 &&
                mReturnString[mReturnString.Length - 1] == 0)
            {
                gotTerminator = true;
                mReturnString.Remove(mReturnString.Length - 1, 1);
            }
            string s = mReturnString.ToString();
            queueDebug("<-" + mReturnString.ToString());
            return s;
        }

        /// <summary>
        /// A 64-byte buffer shared by chunked reads and ReadBytes. ReadMaxString never asks for
        /// more than CHUNK_SIZE, so it fits this buffer or any larger one that ReadBytes creates.
        /// </summary>
        byte[] mTempReadBuffer = new byte[CHUNK_SIZE];

        /// <summary>
        /// Waits until data becomes available and handles possibility of null termination char
        /// </summary>
        public string ReadString()
        {
            // Keeps reading until a chunk ends in a zero byte or the timeout measured from dt runs
            // out.
            bool gotNull = false;
            StringBuilder sb = new StringBuilder();
            DateTime dt = DateTime.Now;
            while (!gotNull)
            {
                UInt64 bytesInBuffer = 0, bytesSentNotTransmitted = 0, dwEventStatus = 0;
                // Waits only for at least one byte, not a full message.
                while (bytesInBuffer == 0 &&
                    (((DateTime.Now - dt).TotalMilliseconds < mReceiveTimeoutMs)))
                {
                    mStatus = (USBDriver.eOpenStatus)USBDriver.FT_GetStatus(
                        mHandle, ref bytesInBuffer, ref bytesSentNotTransmitted, ref dwEventStatus);
                    mCheckStatus(eOperation.ReadString);
                }
                if (bytesInBuffer == 0)
                {
                    mStatus = (USBDriver.eOpenStatus)USBDriver.FT_GetStatus(
                        mHandle, ref bytesInBuffer, ref bytesSentNotTransmitted, ref dwEventStatus);
                    mCheckStatus(eOperation.ReadString);
                }
                // there's not really a good way to know if we have any NULLs, so
                // use the safer ReadMaxString() method rather than the quicker ReadBytes()
                sb.Append(ReadMaxString((int)bytesInBuffer, ref gotNull));
                // if TIMEOUT time has passed, quit
                if ((DateTime.Now - dt).TotalMilliseconds >= mReceiveTimeoutMs) {
                    break;
                }
            }
            return sb.ToString();
        }

        #endregion

        # region exception handling

        /// <summary>
        /// Does nothing when mStatus is FT_OK; otherwise throws the exception built from mStatus.
        /// </summary>
        void mCheckStatus(eOperation operation)
        {
            if (mStatus != USBDriver.eOpenStatus.FT_OK)
            {
                mThrowStatusException(operation);
            }
        }
        void mThrowStatusException(eOperation operation)
        {
            Exception x = mGetStatusException(operation);
            if (x != null) { throw x; }
        }
        /// <summary>
        /// FT_DEVICE_NOT_FOUND becomes USBDeviceNotFoundException carrying the standard
        /// description, whichever device was being probed. Any other status is traced with a
        /// timestamp and stack trace and wrapped in USBDriverException.
        /// </summary>
        Exception mGetStatusException(eOperation operation)
        {
            if (mStatus == USBDriver.eOpenStatus.FT_DEVICE_NOT_FOUND)
            {
                return new USBDeviceNotFoundException(mStandardDC590Description);
            }
            else
            {
                Trace.WriteLine("mStatus=" + mStatus + "\n"
                    + DateTime.Now + "\n" + Environment.StackTrace);
                return new USBDriverException(mStatus);
            }
        }

        #endregion

        #region USB device info

        /// <summary>
        /// Thin static pass-throughs to USBDriver, for listing devices without an open instance.
        /// </summary>
        public static uint CreateDeviceInfoList()
        {
            return USBDriver.CreateDeviceInfoList();
        }

        public static USBDriver.DeviceDetail GetDeviceInfoDetail(ushort index)
        {
            return USBDriver.GetDeviceInfoDetail(index);
        }

        #endregion

        /// <summary>
        /// Reports DC590Standard before any open; tryOpen resets it to Unknown before probing.
        /// </summary>
        private eUsbDongleType _dongleType = eUsbDongleType.DC590Standard;
        public eUsbDongleType DongleType { get { return _dongleType; } }


        /// <summary>
        /// Equivalent to Open(true)
        /// </summary>
        public void OpenUnprogrammed()
        {
            Open(true);
        }

        /// <summary>
        /// Equivalent to Open(false)
        /// </summary>
        public void Open()
        {
            Open(false);
        }

        /// <summary>
        /// Returns an exception instead of throwing, so Open can throw it and TryOpen can turn it
        /// into a bool. Each later description is tried only in the else branch of a failed earlier
        /// one, and the "if Unknown" guards keep the type of the first match. FT_INVALID_HANDLE
        /// after the first or second probe aborts at once. If the standard probe fails and
        /// unprogrammed devices are not accepted, that probe's status becomes the returned
        /// exception.
        /// </summary>
        private Exception tryOpen(bool acceptUnprogrammed)
        {
            if (!mOpened)
            {
                _dongleType = eUsbDongleType.Unknown;
                mStatus = USBDriver.OpenByDescription(mDecriptionDC1613Dongle, out mHandle);
                if (mStatus == USBDriver.eOpenStatus.FT_INVALID_HANDLE)
                {
                    mStatus = USBDriver.OpenByDescription(mDecriptionDC1613Dongle, out mHandle);
                }
                if (mStatus == USBDriver.eOpenStatus.FT_INVALID_HANDLE)
                {
                    return mGetStatusException(eOperation.Open);
                }
                if (mStatus == USBDriver.eOpenStatus.FT_OK)
                {
                    _dongleType = eUsbDongleType.Dc1427;
                }
                else
                {
                    mStatus = USBDriver.OpenByDescription(mDescriptionDC590PmBus, out mHandle);
                }
                if (mStatus == USBDriver.eOpenStatus.FT_INVALID_HANDLE)
                {
                    return mGetStatusException(eOperation.Open);
                }
                if (mStatus == USBDriver.eOpenStatus.FT_OK)
                {
                    if (_dongleType == eUsbDongleType.Unknown) _dongleType = eUsbDongleType.Dc590PmBus;
                }
                else
                { 
                    mStatus = USBDriver.OpenByDescription(mStandardDC590Description, out mHandle); 
                }
                if (mStatus == USBDriver.eOpenStatus.FT_OK)
                {
                    if (_dongleType == eUsbDongleType.Unknown) _dongleType = eUsbDongleType.DC590Standard;
                }
                else
                {
                    if (acceptUnprogrammed)
                    {
                        mStatus = USBDriver.OpenByDescription(mUnprogrammedDescription, out mHandle);
                    }
                    if (mStatus == USBDriver.eOpenStatus.FT_OK)
                    {
                        if (_dongleType == eUsbDongleType.Unknown) _dongleType = eUsbDongleType.Unprogrammed;
                    }
                    else
                    {
                        return mGetStatusException(eOperation.Open);
                    }
                }

                // A zero handle with an OK status is still rejected before any configuration
                // happens.
                if (mHandle == 0)
                {
                    return new InvalidOperationException("Invalid USB driver handle");
                }
                // The read timeout comes from mReceiveTimeoutMs; the write timeout is fixed at
                // 1000 ms.
                USBDriver.FT_SetTimeouts(mHandle, (uint)mReceiveTimeoutMs, 1000);
                // minimize transmit latency; max is 0 to 255 ms (but I'd guess the latency would already have elapsed)
                byte latency = 2;
                // Sets a 2 ms latency timer; the returned status is not checked.
                uint status = USBDriver.FT_SetLatencyTimer(mHandle, latency);
                queueDebug("<open>");
                mOpened = true;
            }
            // Runs even when the device was already open, so calling Open again on an open device
            // discards any pending receive and transmit data.
            USBDriver.FT_Purge(mHandle, (uint)USBDriver.ePurgeMask.ALL);
            return null;
        }

        public USBDriver.eOpenStatus Status { get { return mStatus; } }

        /// <summary>
        /// Opens the driver connection, throwing exceptions when there's a problem.
        /// </summary>
        public void Open(bool acceptUnprogrammed)
        {
            Exception x = tryOpen(acceptUnprogrammed);
            if (x != null) { throw x; }
        }

        /// <summary>
        /// Builds the fixed DC1427 EEPROM image and programs it through the current handle, so the
        /// device must be open first.
        /// </summary>
        public void WriteEepromDC1427()
        {
            USBDriver.FT_PROGRAM_DATA programData = CreateDC1427ProgramData();
            WriteProgramData(ref programData);
        }

        public void WriteProgramData(ref USBDriver.FT_PROGRAM_DATA programData)
        {
            // Any status other than FT_OK throws a plain Exception that includes the status name.
            USBDriver.eOpenStatus status = (USBDriver.eOpenStatus)USBDriver.FT_EE_Program(mHandle, ref programData);
            if (status != USBDriver.eOpenStatus.FT_OK)
            {
                throw new Exception(String.Format("Error Programming EEPROM: Status Returned: {0}", status));
            }
        }

        public USBDriver.FT_PROGRAM_DATA CreateDC1427ProgramData()
        {
            // Formats the tick count as 16 uppercase hex digits after "LT", then keeps 14
            // characters: "LT" plus the 12 high-order digits. Ticks 0x08DC1234ABCD5678 give
            // "LT08DC1234ABCD", so the serial changes every 65536 ticks, about 6.5 ms.
            string SerNum = string.Format("LT{0:X16}", DateTime.Now.Ticks).Substring(0, 14);
            USBDriver.FT_PROGRAM_DATA pd = USBDriver.FT_PROGRAM_DATA.CreateWriteDC1427(SerNum);
            return pd;
        }

        public USBDriver.FT_PROGRAM_DATA ReadProgramData()
        {
            // CreateRead preloads each string field with a 64-character buffer for the driver to
            // overwrite.
            USBDriver.FT_PROGRAM_DATA pd = USBDriver.FT_PROGRAM_DATA.CreateRead();
            USBDriver.eOpenStatus status = (USBDriver.eOpenStatus)USBDriver.FT_EE_Read(mHandle, ref pd);
            if (status != USBDriver.eOpenStatus.FT_OK)
            {
                throw new Exception(String.Format("Error Reading EEPROM: Status: {0}", status));
            }
            return pd;
        }

        /// <summary>
        /// mOpened is cleared before the driver close, so a failed close still leaves this object
        /// marked closed. "&lt;close&gt;" is logged only when the close succeeds.
        /// </summary>
        public void Close()
        {
            if (!mOpened) return;
            mOpened = false;
            mStatus = USBDriver.Close(mHandle);
            if (mStatus != USBDriver.eOpenStatus.FT_OK)
            {
                mThrowStatusException(eOperation.Close);
            }
            queueDebug("<close>");
        }
        /// <summary>
        /// Lists devices through the managed FTD2XX_NET wrapper rather than the P/Invoke class,
        /// printing each device's index, flags, type, IDs, serial number and description to the
        /// console.
        /// </summary>
        static void checkUsb()
        {
            UInt32 ftdiDeviceCount = 0;
            FTD2XX_NET.FTDI.FT_STATUS ftStatus = FTD2XX_NET.FTDI.FT_STATUS.FT_OK;
            FTD2XX_NET.FTDI myFtdiDevice = new FTD2XX_NET.FTDI();

            // Determine the number of FTDI devices connected to the machine
            ftStatus = myFtdiDevice.GetNumberOfDevices(ref ftdiDeviceCount);
            // Check status
            if (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                Console.WriteLine("Number of FTDI devices: " + ftdiDeviceCount.ToString());
                Console.WriteLine("");
            }
            else
            {
                Console.WriteLine("Failed to get number of devices (error " + ftStatus.ToString() + ")");
                return;
            }

            // If no devices available, return
            if (ftdiDeviceCount == 0)
            {
                Console.WriteLine("Failed to get number of devices (error " + ftStatus.ToString() + ")");
                return;
            }

            // Allocate storage for device info list
            FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[ftdiDeviceCount];

            // Populate our device list
            ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

            if (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                for (uint i = 0; i < ftdiDeviceCount; i++)
                {
                    Console.WriteLine("Device Index: " + i.ToString());
                    Console.WriteLine("Flags: " + String.Format("{0:x}", ftdiDeviceList[i].Flags));
                    Console.WriteLine("Type: " + ftdiDeviceList[i].Type.ToString());
                    Console.WriteLine("ID: " + String.Format("{0:x}", ftdiDeviceList[i].ID));
                    Console.WriteLine("Location ID: " + String.Format("{0:x}", ftdiDeviceList[i].LocId));
                    Console.WriteLine("Serial Number: " + ftdiDeviceList[i].SerialNumber.ToString());
                    Console.WriteLine("Description: " + ftdiDeviceList[i].Description.ToString());
                    Console.WriteLine("");
                }
            }
        }


        /// <summary>
        /// Tries to find the device without setting the connection.
        /// </summary>
        /// <returns>true if a device was found</returns>
        bool mFindDevice()
        {
            // Probes the first three descriptions, moving on only when a device is not found.
            // Unlike tryOpen, it sets no timeouts or latency and does not purge. A successful find
            // leaves the handle open with mOpened set, so later IsPresent calls skip probing until
            // Close is called.
            if (mOpened) throw new InvalidOperationException("USB handle must be closed when finding a device");
            USBDriver.eOpenStatus status;
            status = USBDriver.OpenByDescription(mDecriptionDC1613Dongle, out mHandle);
            if (status == USBDriver.eOpenStatus.FT_DEVICE_NOT_FOUND)
            {
                status = USBDriver.OpenByDescription(mDescriptionDC590PmBus, out mHandle);
            }
            if (status == USBDriver.eOpenStatus.FT_DEVICE_NOT_FOUND)
            {
                status = USBDriver.OpenByDescription(mStandardDC590Description, out mHandle);
            }
            if (status == USBDriver.eOpenStatus.FT_DEVICE_NOT_FOUND
                || status == USBDriver.eOpenStatus.FT_INVALID_HANDLE)
            {
                return false;
            }
            if (status == USBDriver.eOpenStatus.FT_OK)
                mOpened = true;
            if (mHandle == 0) throw new InvalidOperationException(
                "Null USB handle in mFindDevice()");
            return true;
        }

        /// <summary>
        /// Determines if a DC590 dongle is plugged in
        /// </summary>
        public bool IsPresent
        {
            get
            {
                // Short-circuits, so no device probing happens while a connection is already open.
                return mOpened || mFindDevice();
            }
        }


        /// <summary>
        /// Cap on the debug queue, enforced in queueDebug.
        /// </summary>
        int _maxActionCount = 1000;

        /// <summary>
        /// Private, so instances come only from CreateDC590.
        /// </summary>
        private USBDevice()
        {
        }
        public static USBDevice CreateDC590()
        {
            USBDevice dev = new USBDevice();
            // Overrides the 5000 ms field default with 1000 ms.
            dev.ReceiveTimeoutMs = 1000;
            return dev;
        }

        /// <summary>
        /// Discards pending data in both directions without checking the status.
        /// </summary>
        public void Purge()
        {
            USBDriver.FT_Purge(mHandle, (uint)(USBDriver.ePurgeMask.ALL));
        }

        /// <summary>
        /// Returns the driver status from FT_CyclePort; mStatus and mOpened are left unchanged.
        /// </summary>
        public USBDriver.eOpenStatus CyclePort()
        {
            return (USBDriver.eOpenStatus)USBDriver.FT_CyclePort(mHandle);
        }



        #region Alternate Status Methods

        /// <summary>
        /// try to open the dongle and read the description
        /// </summary>
        /// <returns>true if the open/read succeeds</returns>
        public bool OpenCheckForDC590AndClose()
        {
            bool res = false;
            try
            {
                // After a successful Open, IsPresent is true because mOpened is set, so the result
                // reflects whether Open succeeded. Exceptions from Open and Close are swallowed,
                // and Close always runs.
                Open();
                res = IsPresent;
            }
            catch
            {
            }
            finally
            {
                try
                {
                    Close();
                }
                catch
                {
                }
            }
            return res;
        }

        #endregion

        public void FlushReceiveBuffer()
        {
        }

        /// <summary>
        /// Consumes the list, removing each written prefix, so a successful call leaves the
        /// caller's list empty. A 45-byte list goes out as 20, 20 and 5, and partial writes simply
        /// shrink remaining. The loop stops when everything is sent, on a non-zero status, or after
        /// mReceiveTimeoutMs with no progress, then throws unless all bytes went out with FT_OK.
        /// </summary>
        public void WriteBytes(List<byte> bytes)
        {
            uint total = (uint)bytes.Count; // total bytes to write
            UInt32 remaining = total; // number of bytes remaining for this cycle's write operation
            UInt32 toWrite = Math.Min(WRITE_CHUNK_SIZE, remaining);
            UInt32 written = 0;
            writeWatch.Reset();
            writeWatch.Start();

            USBDriver.eOpenStatus status;
            do
            {
                // write a 20-byte chunk of the output string
                status = (USBDriver.eOpenStatus)USBDriver.FT_Write(mHandle, bytes.ToArray(), toWrite, ref written);
                remaining -= written;
                // remove the bytes we just wrote
                bytes.RemoveRange(0, (int)written);
                toWrite = Math.Min(WRITE_CHUNK_SIZE, remaining);
                // reset write timer in case any bytes were written
                if (written != 0)
                {
                    writeWatch.Reset();
                    writeWatch.Start();
                }
                written = 0;
            }
            // give up if writing is still failing after the timeout period
            while (remaining > 0 && status == 0 && writeWatch.ElapsedMilliseconds < mReceiveTimeoutMs);
            if (status != 0 || remaining != 0)
            {
                throw new USBDeviceWriteFailedException();
            }
        }

        /// <summary>
        /// Does not poll the queue first; FT_Read blocks up to the read timeout set at open, and a
        /// short result throws.
        /// </summary>
        public List<byte> ReadBytes(uint count)
        {
            List<byte> returned = new List<byte>();
            UInt32 actuallyRead = 0;
            if (mTempReadBuffer.Length < count)
            {
                // Grows the shared buffer for larger requests; it never shrinks afterwards.
                mTempReadBuffer = new byte[count];
            }
            mStatus = (USBDriver.eOpenStatus)USBDriver.FT_Read(mHandle, mTempReadBuffer, count, ref actuallyRead);
            if (count != actuallyRead)
            {
                throw new InvalidOperationException("USB driver returned wrong number of bytes");
            }
            if (mStatus != USBDriver.eOpenStatus.FT_OK)
            {
                mThrowStatusException(eOperation.ReadString);
            }
            for (int i = 0; i < count; i++)
            {
                returned.Add(mTempReadBuffer[i]);
            }
            return returned;
        }

        /// <summary>
        /// Automatic exception handling version of Open()
        /// </summary>
        public bool TryOpen()
        {
            // Uses the same probe as Open(false) but reports failure as false instead of throwing.
            Exception x = tryOpen(false);
            return x==null;
        }

        /// <summary>
        /// Any non-OK status from FT_GetStatus triggers Close, which can itself throw.
        /// </summary>
        public void CloseIfBad()
        {
            ulong rxBytes=0, txBytes=0, dwEventStatus=0;
            mStatus = (USBDriver.eOpenStatus)USBDriver.FT_GetStatus(
                        mHandle, ref rxBytes, ref txBytes, ref dwEventStatus);
            if (mStatus != USBDriver.eOpenStatus.FT_OK)
            {
                Close();
            }
        }
    }
}
