using Microsoft.Win32.SafeHandles;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using Linear.Common.GenericHid;
using System.Runtime.InteropServices;

namespace Linear.Common.GenericHid
{
    /// <summary>
    /// Drives one HID scope device. Connect must succeed before any command, because it sets the
    /// capabilities and the read and write handles that every command uses. Each command is an
    /// output report with report ID 0 in byte 0 and the command in byte 1.
    /// </summary>
    public class MikeScopeHid
    {
        /// <summary>
        /// These values are written to the device as raw bytes, so renumbering them changes what is
        /// sent.
        /// </summary>
        public enum eScopeCommand
        {
            CMD_BEGIN_SCOPE_DATA = 1,
            CMD_CONTINUE_READ_SCOPE_DATA = 2,
            CMD_SET_SCOPE_TRIG = 3,
            CMD_SCOPE_SINGLE = 4,
            CMD_GET_SCOPE_STATE = 5,
            CMD_INITIATE_SCOPE_READ_ALL_DATA = 6,
        };

        // Use a different Vendor ID and Product ID for each product.

        ushort myVendorId = 0x3eb;
        /// <summary>
        /// Connect only accepts a device whose vendor and product IDs both match these.
        /// </summary>
        ushort myProductId = 0x205f;

        bool myDeviceDetected = false;
        DeviceManagement _deviceManagement = new DeviceManagement();
        private bool exclusiveAccess = false;
        private Hid _hid = new Hid();
        private Debugging _debugging = new Debugging();
        SafeFileHandle hidHandle;
        string myDevicePathName;
        Form _parentForm;
        string hidUsage;

        SafeFileHandle readHandle;
        SafeFileHandle writeHandle;

        // Handle to the device notification for device removal.
        IntPtr deviceNotificationHandle;

        private byte[] inputReportBuffer;
        /// <summary>
        /// Set by Connect to the driver's input buffer count before that count is raised to 512.
        /// </summary>
        private int numberOfInputBuffers = 0;
        
        private MikeScopeHid() { } // used when passing around the hid object to control scope


        /// <summary>
        /// This form's window handle receives the device-change notifications registered in
        /// Connect.
        /// </summary>
        public MikeScopeHid(Form parentForm) { _parentForm = parentForm; }

        /// <summary>
        /// Copies the int's four bytes in the machine's native order, which is little-endian on
        /// x86. For example, 1 gives 01 00 00 00.
        /// </summary>
        public static byte[] GetBytes(int value)
        {
            byte[] bytes = new byte[4];
            unsafe
            {
                fixed (byte* b = bytes)
                    *((int*)b) = value;
            }

            return bytes;
        }

        /// <summary>
        /// Reinterprets the float's IEEE 754 bits without numeric conversion. For example, 1.0f is
        /// 0x3F800000, giving 00 00 80 3F.
        /// </summary>
        public static byte[] GetBytes(float value)
        {
            unsafe
            {
                return GetBytes(*(int*)&value);
            }
        }

        /// <summary>
        /// Bytes 2–5 hold the trigger level and bytes 6–9 the pre-trigger delay, both as raw float
        /// bits. The output report must be at least 10 bytes or CopyTo throws. Throws if the write
        /// fails.
        /// </summary>
        public void SetupTrig(float trigLevel, float preTrigDelay)
        {
            byte[] request = new byte[_hid.Capabilities.OutputReportByteLength];
            request[0] = 0;
            request[1] = (byte)eScopeCommand.CMD_SET_SCOPE_TRIG;

            var trigLevelBytes = GetBytes(trigLevel);
            var delayBytes = GetBytes(preTrigDelay);
            
            trigLevelBytes.CopyTo(request, 2);
            delayBytes.CopyTo(request, 6);

            bool success;

            Hid.OutputReportViaInterruptTransfer Writer = new Hid.OutputReportViaInterruptTransfer();
            success = Writer.Write(request, writeHandle);
            if (!success)
                throw (new Exception("failure setting up trig"));
        }

        /// <summary>
        /// Reads one input report of the length the device declares.
        /// </summary>
        public byte[] ReadInputReport() { return ReadInputReport((int)_hid.Capabilities.InputReportByteLength); }

        /// <summary>
        /// Builds exactly size bytes from one or more interrupt reads. Each read asks for the
        /// larger of 65 bytes and the remaining length, and bytes beyond size are dropped. The loop
        /// ends only once a read reports success and the buffer is full, so it has no timeout.
        /// </summary>
        public byte[] ReadInputReport(int size)
        {
            int bytesRead = 0;
            inputReportBuffer = new byte[size];
            byte[] readBuffer = new byte[size];
            IAsyncResult ar = null;

            Hid.InputReportViaInterruptTransfer myInputTransfer = new Hid.InputReportViaInterruptTransfer();

            ReadInputReportDelegate hidRead = new ReadInputReportDelegate(myInputTransfer.Read);

            bool success = false;
            int numBytesRead = 0;
            while (!success || (bytesRead < inputReportBuffer.Length))
            {                
                int readSize = Math.Max(65, inputReportBuffer.Length - bytesRead);
                readBuffer = new byte[readSize];
                myInputTransfer.Read(hidHandle, readHandle, writeHandle, ref myDeviceDetected, ref readBuffer, ref success, ref numBytesRead);
                int remaining = inputReportBuffer.Length - bytesRead;
                // Copies no more than is still missing, so an oversized read cannot run past the
                // buffer.
                int count = Math.Min(remaining, numBytesRead);
                Array.Copy(readBuffer, 0, inputReportBuffer, bytesRead, count);
                bytesRead += count;
            }

            return inputReportBuffer;
        }

        /// <summary>
        /// Waits for a report whose byte 1 is 0x05 and byte 2 equals i, then returns it without its
        /// first three bytes. Byte 2 is a byte, so i must be 0–255 to ever match.
        /// </summary>
        public byte[] ReadInputReportData(int i)
        {
            List<byte> data = new List<byte>();
            int retry = 0;
            do
            {
                data.Clear();
                data.AddRange(ReadInputReport());

                if ((data[1] != 0x05) || (data[2] != i))
                {
                    Trace.WriteLine(string.Format("Rejected report with data[1]={0} and data[2]={1}, expected i={2}", data[1], data[2], i));

                    // On every seventh consecutive rejection, re-sends the continue-read request
                    // for report i and restarts the count.
                    if (retry++ > 5)
                    {
                        retry = 0;
                        Trace.WriteLine("Reissuing request");

                        byte[] request = new byte[_hid.Capabilities.OutputReportByteLength];
                        bool success = false;

                        request = new byte[_hid.Capabilities.OutputReportByteLength];
                        Hid.OutputReportViaInterruptTransfer Writer = new Hid.OutputReportViaInterruptTransfer();

                        request[0] = 0;
                        request[1] = (byte)eScopeCommand.CMD_CONTINUE_READ_SCOPE_DATA;
                        request[2] = 0xa5;
                        request[3] = 0x5a;
                        request[4] = (byte)i;
                        request[5] = 0x55;

                        Writer = new Hid.OutputReportViaInterruptTransfer();
                        success = Writer.Write(request, writeHandle);
                        if (!success)
                            throw (new Exception("failure querying scope state")); ;
                    }
                }

            } while ((data[1] != 0x05) || (data[2] != i));
            Trace.WriteLine(string.Format("Accepted report with data[1]={0} and data[2]={1}", data[1], data[2]));

            // strip off the hid report info
            data.RemoveAt(0);
            data.RemoveAt(0);
            data.RemoveAt(0);

            return data.ToArray();
        }

        private void GetInputReportData(IAsyncResult ar)
        {
            string returnString = null;
            int i = 0;
            byte[] readBuffer = null;
            bool success = false;

            try
            {
                ReadInputReportDelegate hidRead = (ReadInputReportDelegate)ar.AsyncState;

                hidRead.EndInvoke(ref myDeviceDetected, ref readBuffer, ref success, ar);

                if ((ar.IsCompleted) && (success))
                {

                    i = 0;
                    while (i <= (readBuffer.Length - 1))
                    {
                        //Convert each byte to a 2-character hex string.
                        returnString = string.Format("{0:X2} ", readBuffer[i]);
                        i = i + 1;
                    }
                }
                else
                {
                    Debug.Write("The attempt to read an Input report has failed");
                }


            }
            finally
            {
            }
        }

        /// <summary>
        /// Arms a single-shot capture. Throws if the write fails.
        /// </summary>
        public void SingleTrig()
        {
            byte[] request = new byte[_hid.Capabilities.OutputReportByteLength];
            request[0] = 0;
            request[1] = (byte)eScopeCommand.CMD_SCOPE_SINGLE;

            Hid.OutputReportViaInterruptTransfer Writer = new Hid.OutputReportViaInterruptTransfer();
            bool success = Writer.Write(request, writeHandle);
            if (!success)
                throw (new Exception("failure sending single shot trig command"));
        }

        /// <summary>
        /// Polls until the scope reports idle, then reads the whole capture. Returns null on
        /// timeout, including when idle is reached only after the deadline. DoEvents keeps the UI
        /// responsive while polling, so UI events can call back into this object.
        /// </summary>
        public List<byte> GetData(int timeoutMs)
        {
            var sw = Stopwatch.StartNew();

            // Drops queued reports so a stale one is not taken as the state reply.
            _hid.FlushQueue(readHandle);

            while (!ScopeIdle() && sw.ElapsedMilliseconds < timeoutMs)
                Application.DoEvents();

            if (sw.ElapsedMilliseconds >= timeoutMs)
                return null;

            // Drops leftover state replies so they are not parsed as waveform data.
            _hid.FlushQueue(readHandle);

            var data = ReadAllScopeData();

            return data;
        }

        /// <summary>
        /// Requests the whole capture and finds the start marker 06 00 A5 AA 55. It drops
        /// everything up to and including the marker, then removes one byte from every 65-byte
        /// block. The result holds at most 1015 bytes.
        /// </summary>
        private List<byte> ReadAllScopeData()
        {
            InitiateReadAllScopeData();

            int numDummy = 0;
            List<byte> data = null;
            while (numDummy == 0)
            {
                const int metadataCount = 65;
                const int dataCount = 1024;
                const int dataRead = dataCount + 5;
                const double scopeReadSize = dataRead / 64.0;
                // 1024 + 5 = 1029 bytes need ceil(1029 / 64) = 17 reads, so 17 × 65 = 1105 bytes
                // are read.
                int numberOfReads = (int)Math.Ceiling(scopeReadSize);

                //NOTE: The first packet of data is a big request and will serve stale data
                byte[] buffer = ReadInputReport(numberOfReads * metadataCount);

                data = new List<byte>(buffer);
                // Stops five short of the end so data[i + 4] stays in range.
                for (int i = 0; i < data.Count - 5; i++)
                {
                    if (data[i] == 0x06 && data[i + 1] == 0 && data[i + 2] == 0xa5 && data[i + 3] == 0xaa && data[i + 4] == 0x55)
                    {
                        // Index just past the marker; a marker at index 0 gives 5. A value of zero
                        // means no marker was found, so the outer loop repeats.
                        numDummy = i + 5;

                        data.RemoveRange(0, numDummy);

                        // this is trim off any remaining data in the read, should not need it if the firmware/scope stops after sending 1024 bytes
                        var remainingCount = data.Count;
                        var neededDataCount = dataCount - remainingCount;
                        // Rounds up to whole 64-byte blocks. A further read of dataNeeded × 65
                        // bytes happens only when this is positive.
                        var dataNeeded = (int)Math.Ceiling(neededDataCount / 64.0);

                        if (dataNeeded > 0)
                        {
                            buffer = ReadInputReport(dataNeeded * metadataCount);
                            data.AddRange(buffer);
                        }

                        var strippedData = new List<byte>();

                        int k = 0;

                        for (int j = 0; j < data.Count; j++)
                        {
                            // Skips indices 59, 124, 189 and so on, one byte in every 65, counted
                            // from the first byte after the marker.
                            if ((j + 6) % (metadataCount) == 0)
                            {
                                continue;
                            }
                            strippedData.Add(data[j]);
                        }

                        data = strippedData;
                        break;
                    }
                }

                // A retry repeats only the read; the read-all command is not sent again.
                if (numDummy == 0)
                {
                    Trace.WriteLine("NumDummy=0, retrying");
                }
            }

            // Bytes beyond index 1014 are discarded.
            if (data.Count > 1015)
            {
                data.RemoveRange(1015, data.Count - 1015);
            }
            
            return data;
        }

        private void InitiateReadAllScopeData()
        {
            byte[] request = new byte[_hid.Capabilities.OutputReportByteLength];
            request[0] = 0;
            request[1] = (byte)eScopeCommand.CMD_INITIATE_SCOPE_READ_ALL_DATA;

            Hid.OutputReportViaInterruptTransfer Writer = new Hid.OutputReportViaInterruptTransfer();
            bool success = Writer.Write(request, writeHandle);
            if (!success)
                throw (new Exception("failure querying scope state")); ;
        }
        
        private void StartReadScopeData()
        {
            byte[] request = new byte[_hid.Capabilities.OutputReportByteLength];
            request[0] = 0;
            request[1] = (byte)eScopeCommand.CMD_BEGIN_SCOPE_DATA;

            Hid.OutputReportViaInterruptTransfer Writer = new Hid.OutputReportViaInterruptTransfer();
            bool success = Writer.Write(request, writeHandle);
            if (!success)
                throw (new Exception("failure querying scope state")); ;
        }

        /// <summary>
        /// Requests report reportNum and waits for the matching reply. Only the low byte of
        /// reportNum is sent.
        /// </summary>
        private byte[] ContinueReadScopeData(int reportNum)
        {
            byte[] request = new byte[_hid.Capabilities.OutputReportByteLength];
            bool success = false;

            request = new byte[_hid.Capabilities.OutputReportByteLength];
            Hid.OutputReportViaInterruptTransfer Writer = new Hid.OutputReportViaInterruptTransfer();

            request[0] = 0;
            request[1] = (byte)eScopeCommand.CMD_CONTINUE_READ_SCOPE_DATA;
            request[2] = 0xa5;
            request[3] = 0x5a;
            request[4] = (byte)reportNum;
            request[5] = 0x55;

            Writer = new Hid.OutputReportViaInterruptTransfer();
            success = Writer.Write(request, writeHandle);
            if (!success)
                throw (new Exception("failure querying scope state")); ;

            var reading = ReadInputReportData(reportNum);
            return reading;
        }

        /// <summary>
        /// Sends a state query and reads one report. The scope counts as idle only when byte 1 of
        /// the reply is 2. Throws if the query cannot be written.
        /// </summary>
        public bool ScopeIdle()
        {

            byte[] request = new byte[_hid.Capabilities.OutputReportByteLength];
            request[0] = 0;
            request[1] = (byte)eScopeCommand.CMD_GET_SCOPE_STATE;

            Hid.OutputReportViaInterruptTransfer Writer = new Hid.OutputReportViaInterruptTransfer();
            bool success = Writer.Write(request, writeHandle);
            if (!success)
                throw (new Exception("failure querying scope state")); ;

            var data = ReadInputReport();
            var retVal = (data[1] == 2);

            Trace.WriteLine(string.Format("Scope was {0}idle", retVal ? "" : "NOT "));

            return data[1] == 2;
        }
        //  Connect to USB device.
        public bool Connect()
        {
            // Win32 GENERIC_READ, GENERIC_WRITE and FILE_FLAG_OVERLAPPED values.
            const uint genericRead = 0x80000000;
            const uint genericWrite = 0x40000000;
            const int fileFlagOverlapped = 0x40000000;

            bool success = false;
            string[] deviceNames = new string[128];
            string requiredString = "";
            Guid hidGuid = Guid.Empty;
            int memberIndex = 0;

            try
            {
                myDeviceDetected = false; // Reset to allow searching for device again in case asked.

                // The HidD_GetHidGuid routine returns the device interface GUID for HIDClass devices.

                Hid.HidD_GetHidGuid(ref hidGuid);
                requiredString = "GetHidGuid";
                Debug.WriteLine(_debugging.ResultOfAPICall(requiredString));
                Debug.WriteLine("  GUID for system HIDs: " + hidGuid.ToString());

                // Retrieve an array of device pathnames that have the required GUID.

                success = _deviceManagement.FindDeviceFromGuid(hidGuid, ref deviceNames);

                if (success)
                {
                    // For each device in the array, check if it is the one we want.
                    memberIndex = 0;

                    // Stops at the first vendor and product ID match, or after all 128 slots.
                    // Every non-matching handle is closed; the matching one stays open as
                    // hidHandle.
                    do
                    {
                        // **
                        // API function: 'CreateFile
                        // Purpose: Retrieves a handle to a device.
                        // Accepts:
                        //  A device path name returned by SetupDiGetDeviceInterfaceDetail
                        //  The type of access requested (read/write).
                        //  FILE_SHARE attributes to allow other processes to access the device while this handle is open.
                        //  A Security structure or IntPtr.Zero. 
                        //  A creation disposition value. Use OPEN_EXISTING for devices.
                        //  Flags and attributes for files. Not used for devices.
                        //  Handle to a template file. Not used.
                        // Returns: a handle without read or write access. 
                        // This enables obtaining information about all HIDs, even system keyboards and mice. 
                        // Separate handles are used for reading and writing.
                        // *** 


                        hidHandle = FileIO.CreateFile(deviceNames[memberIndex], 0, 3, System.IntPtr.Zero, 3, 0, 0);

                        requiredString = "CreateFile";
                        Debug.WriteLine(_debugging.ResultOfAPICall(requiredString));
                        Debug.WriteLine("  Returned handle: " + hidHandle.ToString());

                        if (!hidHandle.IsInvalid)
                        {
                            //  The returned handle is valid, 
                            //	so find out if this is the device we're looking for.
                            //
                            //  Set the Size property of DeviceAttributes to the number of bytes in the structure.


                            _hid.DeviceAttributes.Size = Marshal.SizeOf(_hid.DeviceAttributes);

                            // **
                            // API function:
                            // HidD_GetAttributes
                            //
                            // Purpose:
                            // Retrieves a HIDD_ATTRIBUTES structure containing the Vendor ID, 
                            // Product ID, and Product Version Number for a device.
                            //
                            // Accepts:
                            // A handle returned by CreateFile.
                            // A pointer to receive a HIDD_ATTRIBUTES structure.
                            //
                            // Returns:
                            // True on success, False on failure.

                            success = Hid.HidD_GetAttributes(hidHandle, ref _hid.DeviceAttributes);

                            if (!success)
                            {
                                // There was a problem in retrieving the information.

                                Debug.WriteLine("  Error in filling HIDD_ATTRIBUTES structure.");
                                myDeviceDetected = false;
                                hidHandle.Close();
                            }
                            else
                            {
                                // Find out if the device matches the one we're looking for.

                                Debug.WriteLine("  HIDD_ATTRIBUTES structure filled without error.");
                                Debug.WriteLine("  Structure size: " + _hid.DeviceAttributes.Size);
                                Debug.WriteLine("  Vendor ID: " + Convert.ToString(_hid.DeviceAttributes.VendorID, 16));
                                Debug.WriteLine("  Product ID: " + Convert.ToString(_hid.DeviceAttributes.ProductID, 16));
                                Debug.WriteLine("  Version Number: " + Convert.ToString(_hid.DeviceAttributes.VersionNumber, 16));

                                // Is it the desired device?

                                if ((_hid.DeviceAttributes.VendorID == myVendorId) && (_hid.DeviceAttributes.ProductID == myProductId))
                                {
                                    Debug.WriteLine("  My device detected");

                                    // Save the DevicePathName for OnDeviceChange().

                                    myDeviceDetected = true;
                                    myDevicePathName = deviceNames[memberIndex];
                                }
                                else
                                {
                                    // It's not a match, so close the handle.

                                    myDeviceDetected = false;
                                    hidHandle.Close();
                                }
                            }
                        }

                        //  Keep looking until we find the device or there are no devices left to examine.

                        memberIndex += 1;

                    } while (!((myDeviceDetected || (memberIndex == deviceNames.Length))));

                }
                if (myDeviceDetected)
                {
                    // The read and write handles are opened only when this registration succeeds.
                    // The return value reflects detection alone.
                    success = _deviceManagement.RegisterForDeviceNotifications(myDevicePathName, _parentForm.Handle, hidGuid, ref deviceNotificationHandle);
                    Debug.WriteLine("RegisterForDeviceNotifications = " + success);

                    // Get the device's capabilities.

                    _hid.Capabilities = _hid.GetDeviceCapabilities(hidHandle);

                    if (success)
                    {
                        // Find out if the device is a system mouse or keyboard.

                        hidUsage = _hid.GetHidUsage(_hid.Capabilities);


                        // Get the Input report buffer size.

                        _hid.GetNumberOfInputBuffers(hidHandle, ref numberOfInputBuffers);

                        // Lets the driver queue up to 512 input reports between reads.
                        _hid.SetNumberOfInputBuffers(hidHandle, 512);



                        // ***
                        // API function: 'CreateFile
                        // Purpose: Retrieves a handle to a device for read access.
                        // Accepts:
                        //  A device path name returned by SetupDiGetDeviceInterfaceDetail
                        //  The type of access requested (read/write).
                        //  FILE_SHARE attributes to allow other processes to access the device while this handle is open.
                        //  A Security structure or IntPtr.Zero. 
                        //  A creation disposition value. Use OPEN_EXISTING for devices.
                        //  Flags and attributes for files. Not used for devices.
                        //  Handle to a template file. Not used.
                        // Returns: a handle that enables reading from the device.
                        // ***

                        readHandle = FileIO.CreateFile(myDevicePathName, genericRead, 3, System.IntPtr.Zero, 3, fileFlagOverlapped, 0);

                        requiredString = "CreateFile, ReadHandle";
                        Debug.WriteLine(_debugging.ResultOfAPICall(requiredString));
                        Debug.WriteLine("  Returned handle: " + readHandle.ToString());

                        // An invalid read handle is reported as a system device held exclusively,
                        // and Connect throws instead of returning.
                        if (readHandle.IsInvalid)
                        {
                            exclusiveAccess = true;
                            throw (new Exception("The device is a system " + hidUsage + ".  Windows 2000 and Windows XP obtain exclusive access to Input and Output reports for this devices.  Applications can access Feature reports only."));
                        }

                        // ***
                        // API function: 'CreateFile
                        // Purpose: Retrieves a handle to a device for write access
                        // Accepts:
                        //  A device path name returned by SetupDiGetDeviceInterfaceDetail
                        //  The type of access requested (read/write).
                        //  FILE_SHARE attributes to allow other processes to access the device while this handle is open.
                        //  A Security structure or IntPtr.Zero. 
                        //  A creation disposition value. Use OPEN_EXISTING for devices.
                        //  Flags and attributes for files. Not used for devices.
                        //  Handle to a template file. Not used.
                        // Returns: a handle that enables writing to the device.
                        // ***

                        writeHandle = FileIO.CreateFile(myDevicePathName, genericWrite, 3, System.IntPtr.Zero, 3, 0, 0);

                        requiredString = "CreateFile, WriteHandle";
                        Debug.WriteLine(_debugging.ResultOfAPICall(requiredString));
                        Debug.WriteLine("  Returned handle: " + writeHandle.ToString());


                        // Empties the input queue so later reads see only fresh reports.
                        _hid.FlushQueue(readHandle);

                        // ***
                        // API function:
                        // HidD_FlushQueue
                        //
                        // Purpose:
                        // Removes any Input reports waiting in the buffer.
                        //
                        // Accepts:
                        // A handle returned by CreateFile.
                        //
                        // Returns:
                        // True on success, False on failure.
                        // ***



                    }


                }
                else
                {
                    Debug.WriteLine(" Device not found.");
                }

                return myDeviceDetected;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Discards input reports queued on hidHandle.
        /// </summary>
        public void FlushQueue()
        {
            _hid.FlushQueue(hidHandle);
        }

        // Delegates
        private delegate void ReadInputReportDelegate(SafeFileHandle hidHandle, SafeFileHandle readHandle, SafeFileHandle writeHandle, ref bool myDeviceDetected, ref byte[] readBuffer, ref bool success);

        public void Disconnect()
        {
        }
    }


}
