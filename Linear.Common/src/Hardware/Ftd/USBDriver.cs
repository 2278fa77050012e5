/*
 * Declares P/Invoke entry points into FTD2XX.dll and small static wrappers that cast their uint
 * results to eOpenStatus. The wrappers open devices by description or serial number, build the
 * device list, and unpack device details into managed strings. FT_PROGRAM_DATA mirrors the native
 * EEPROM record field for field; its string fields are unmanaged ANSI pointers that the Str
 * properties allocate and read. USBDevice relies on these for opening, I/O, status polling and
 * EEPROM access, and passes handles as 32-bit uints throughout.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Text;
using System.Xml.Serialization;

namespace Linear.Common.Hardware.Ftd
{
    /// <summary>
    /// Wrapper class for interfacing with the FTDI USB chip.
    /// </summary>
    public class USBDriver
    {
        #region structures, enums
        /// <summary>
        /// Values for the dwFlags argument of FT_OpenEx; they decide whether pvArg1 is read as a
        /// serial number or a description.
        /// </summary>
        public enum eOpenExFlags
        {
            FT_OPEN_BY_SERIAL_NUMBER = 1,
            FT_OPEN_BY_DESCRIPTION = 2
        };
        /// <summary>
        /// Bit flags: ALL is 1 + 2 = 3, which purges both receive and transmit buffers.
        /// </summary>
        [Flags]
	public enum ePurgeMask { FT_PURGE_RX = 1, FT_PURGE_TX = 2, ALL = FT_PURGE_RX + FT_PURGE_TX };
        /// <summary>
        /// Members count up from FT_OK = 0 in native status order, and results are cast straight
        /// from uint, so the order must not change.
        /// </summary>
        public enum eOpenStatus : uint
        {
            FT_OK = 0,
            FT_INVALID_HANDLE,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FT_INVALID_BAUD_RATE,

            FT_DEVICE_NOT_OPENED_FOR_ERASE,
            FT_DEVICE_NOT_OPENED_FOR_WRITE,
            FT_FAILED_TO_WRITE_DEVICE,
            FT_EEPROM_READ_FAILED,
            FT_EEPROM_WRITE_FAILED,
            FT_EEPROM_ERASE_FAILED,
            FT_EEPROM_NOT_PRESENT,
            FT_EEPROM_NOT_PROGRAMMED,
            FT_INVALID_ARGS,
            FT_NOT_SUPPORTED,
            FT_OTHER_ERROR
        };

        /// <summary>
        /// This structure must be set up according to the conventions used in
        /// the API.  The ushort type is the "WORD" type as defined in the
        /// headers.  Overlapping is handled internally
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct FT_PROGRAM_DATA
        {
            /// <summary>
            /// Sequential layout makes field order and width match the native record, so adding or
            /// reordering fields breaks marshaling.
            /// </summary>
            public UInt16 VendorId;         /* 0x0403 */
            public UInt16 ProductId;        /* 0x6001 */
            /// <summary>
            /// Pointer fields are private and are written only through the Str properties below.
            /// </summary>
            IntPtr Manufacturer;    /* "FTDI" */
            IntPtr ManufacturerId;  /* "FT" */
            IntPtr Description;     /* "USB HS Serial Converter" */
            IntPtr SerialNumber;    /* "FT000001" if fixed, or NULL */
            public UInt16 MaxPower;         /* 0 < MaxPower <= 500 */
            public UInt16 PnP;              /* 0 = disabled, 1 = enabled */
            public UInt16 SelfPowered;      /* 0 = bus powered, 1 = self powered */
            public UInt16 RemoteWakeup;     /* 0 = not capable, 1 = capable */
            public UInt16 Rev4;             /* non-zero if type is 0x0403 */
            public Byte IsoIn;              /* non-zero if in endpoint is isochronous */
            public Byte IsoOut;             /* non-zero if out endpoint is isochronous */
            public Byte PullDownEnable;     /* non-zero if pull down enabled */
            public Byte SerNumEnable;       /* non-zero if serial number to be used */
            public Byte USBVersionEnable;   /* non-zero if USB version number enabled */
            public UInt16 USBVersion;       /* BCD (0x0200 => USB2) */

            /// <summary>
            /// Since the structure requires byte buffers for marshaling back and forth,
            /// these functions do the byte to string conversions.
            /// </summary>
            public static FT_PROGRAM_DATA CreateRead()
            {
                FT_PROGRAM_DATA pd = new FT_PROGRAM_DATA();
                // The 64-character placeholders give FT_EE_Read an unmanaged buffer for each
                // string; the driver overwrites their content.
                string s = new string('e',64);
                pd.StrDescription = s;
                pd.StrManufacturer = s;
                pd.StrManufacturerId = s;
                pd.StrSerialNumber = s;
                return pd;
            }

            /// <summary>
            /// Copies the four strings into unmanaged memory; the numeric fields stay zero until
            /// the caller sets them.
            /// </summary>
            public static FT_PROGRAM_DATA CreateWrite(string Manufacturer, string ManufacturerId, string SerialNumber, string Description)
            {
                FT_PROGRAM_DATA pd = new FT_PROGRAM_DATA();
                string s = new string('e', 64);
                pd.StrDescription = Description;
                pd.StrManufacturer = Manufacturer;
                pd.StrManufacturerId = ManufacturerId;
                pd.StrSerialNumber = SerialNumber;
                return pd;
            }

            public string StrManufacturer
            {
                get
                {
                    // Reads a null-terminated ANSI string from the pointer; a field never set is
                    // IntPtr.Zero, and PtrToStringAnsi returns null for it.
                    return Marshal.PtrToStringAnsi(Manufacturer);
                }
                set
                {
                    // Each assignment allocates a new unmanaged ANSI copy with StringToHGlobalAnsi
                    // and stores its pointer.
                    Manufacturer = Marshal.StringToHGlobalAnsi(value);
                }
            }
            public string StrManufacturerId
            {
                get
                {
                    return Marshal.PtrToStringAnsi(ManufacturerId);
                }
                set
                {
                    ManufacturerId = Marshal.StringToHGlobalAnsi(value);
                }
            }
            public string StrDescription
            {
                get
                {
                    return Marshal.PtrToStringAnsi(Description);
                }
                set
                {
                    Description = Marshal.StringToHGlobalAnsi(value);
                }
            }
            public string StrSerialNumber
            {
                get
                {
                    return Marshal.PtrToStringAnsi(SerialNumber);
                }
                set
                {
                    SerialNumber = Marshal.StringToHGlobalAnsi(value);
                }
            }


            /// <summary>
            /// IDs are printed as four-digit hex, so VendorId 0x403 appears as "0x0403".
            /// ManufacturerId is not included.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Vendor Id: 0x{0:X4}\n", VendorId);
                sb.AppendFormat("Product Id: 0x{0:X4}\n", ProductId);
                sb.AppendFormat("Manufacturer: {0}\n", StrManufacturer);
                sb.AppendFormat("Description: {0}\n", StrDescription);
                sb.AppendFormat("Serial Number: {0}\n", StrSerialNumber);
                return sb.ToString();
            }

            /// <summary>
            /// Fills the write image with fixed settings: vendor 0x0403 and product 0x6001,
            /// matching the field comments, MaxPower 498 within the stated 500 limit, and
            /// USBVersion 0x200, which the field comment gives as USB2 in BCD.
            /// </summary>
            public static FT_PROGRAM_DATA CreateWriteDC1427(string serial)
            {
                FT_PROGRAM_DATA programData = FT_PROGRAM_DATA.CreateWrite("SAMPLE DEVICES", "LT", serial, "OBDEREN DC1427A");
                programData.IsoIn = 0;
                programData.IsoOut = 0;
                programData.MaxPower = 498;
                programData.PnP = 1;
                programData.ProductId = 0x6001;
                programData.PullDownEnable = 0;
                programData.RemoteWakeup = 0;
                programData.Rev4 = 1;
                programData.SelfPowered = 0;
                programData.SerNumEnable = 0;
                programData.USBVersion = 0x200;
                programData.USBVersionEnable = 0x10;
                programData.VendorId = 0x403;
                return programData;
            }
        }

        /// <summary>
        /// Managed result of GetDeviceInfoDetail, with its strings already converted from
        /// zero-terminated byte buffers.
        /// </summary>
        public struct DeviceDetail
        {
            public UInt32 Flags;
            public UInt32 Type;
            public UInt32 Id;
            public UInt32 LocId;
            public string SerialNumber;
            public string Description;
        }
        /// <summary>
        /// USB Info for getting device info list
        /// </summary>
        public struct FT_DEVICE_LIST_INFO_NODE
        {
            public UInt32 Flags;
            public UInt32 Type;
            public UInt32 ID;
            public UInt32 LocId;
            /// <summary>
            /// Inline fixed-size strings of 16 and 64 characters, the same sizes
            /// GetDeviceInfoDetail allocates for its byte buffers.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string SerialNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string Description;
            public IntPtr ftHandle;
        };

        #endregion

        #region external FTD2XX.DLL methods
        /// <summary>
        /// Every import returns the native status as uint and takes the handle as uint; callers
        /// cast the result to eOpenStatus.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_OpenEx(string pvArg1, UInt32 dwFlags, out UInt32 pFtHandle);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_Close(uint ftHandle);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_SetLatencyTimer(uint ftHandle, byte data);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_GetLatencyTimer(uint ftHandle, ref byte data);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_Read(uint ftHandle, [MarshalAs(UnmanagedType.LPArray)] byte[] p_data, uint size, ref uint numReturned);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_Write(uint ftHandle, [MarshalAs(UnmanagedType.LPArray)]byte[] p_data, uint size, ref uint numWritten);

        /// <summary>
        /// Fills the receive-queue count, the transmit-queue count and the event status; USBDevice
        /// polls the first to decide when to read.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_GetStatus(uint ftHandle, ref ulong rxsize, ref ulong txsize, ref ulong dwEventStatus);


        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_SetTimeouts(uint ftHandle, uint rdTimeoutMs, uint wrTimeoutMs);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_ResetDevice(uint ftHandle);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_Purge(uint ftHandle, uint dwMask);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_Rescan();

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_CyclePort(uint ftHandle);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_SetUSBParameters(uint ftHandle, uint insize, uint outsize);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_SetRts(uint ftHandle);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_SetDtr(uint ftHandle);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_ClrRts(uint ftHandle);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_ClrDtr(uint ftHandle);

        [DllImport("FTD2XX.dll")]
        internal static extern uint FT_SetChars(uint ftHandle, byte uEventCh, byte uEventChEn, byte uErrorCh, byte uErrorChEn);


        /// <summary>
        /// Takes the program record by reference so the driver can fill its numeric fields and
        /// write into the string buffers.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        public static extern uint FT_EE_Read(uint ftHandle, ref FT_PROGRAM_DATA programData);


        [DllImport("FTD2XX.dll")]
        public static extern uint FT_EE_Program(uint ftHandle, ref FT_PROGRAM_DATA pData);

        [DllImport("FTD2XX.dll")]
        public static extern uint FT_GetDeviceInfo(uint handle, ref uint deviceType, ref uint deviceId, ref uint lpdwNumDevs);


        /// <summary>
        /// This wrapper creates the device information list to be queried
        /// </summary>
        /// <param name="numDevs">number of devices found</param>
        /// <returns>status code</returns>
        [DllImport("FTD2XX.dll")]
        private static extern uint FT_CreateDeviceInfoList(ref ulong numDevs);

        /// <summary>
        /// Retrieves details for a device at provided index in the device info list
        /// </summary>
        /// <param name="index">device index</param>
        /// <param name="flags">returns device state flags</param>
        /// <param name="type">returns device type</param>
        /// <param name="id">returns device id</param>
        /// <param name="locId">returns device location</param>
        /// <param name="serialNumber">returns device serial number</param>
        /// <param name="description">returns device description</param>
        [DllImport("FTD2XX.dll")]
        private static extern uint FT_GetDeviceInfoDetail(UInt32 index, ref UInt32 flags, ref UInt32 type, ref UInt32 id, ref UInt32 locId, [MarshalAs(UnmanagedType.LPArray)] byte[] serialNumber, [MarshalAs(UnmanagedType.LPArray)] byte[] description);
        #endregion

        #region wrapper methods
        /// <summary>
        /// The status code is discarded, and the device count is truncated to 32 bits before it is
        /// returned.
        /// </summary>
        public static UInt32 CreateDeviceInfoList()
        {
            ulong devs = 0;
            ulong status = FT_CreateDeviceInfoList(ref devs);
            return (UInt32)devs;
        }
        static StringBuilder _description = new StringBuilder(60);

        /// <summary>
        /// The 16- and 64-byte buffers match the node's serial and description sizes. The native
        /// status is not checked here.
        /// </summary>
        public static DeviceDetail GetDeviceInfoDetail(UInt16 index)
        {
            UInt32 flags = 0;
            UInt32 type = 0;
            UInt32 id = 0;
            UInt32 locId = 0;
            byte[] sn = new byte[16];
            byte[] desc = new byte[64];
            FT_GetDeviceInfoDetail(index, ref flags, ref type, ref id, ref locId, sn, desc);

            DeviceDetail dd = new DeviceDetail();
            dd.Flags = flags;
            dd.Type = type;
            dd.Id = id;
            dd.LocId = locId;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in sn)
            {
                // Copying stops at the first zero byte; a buffer with no zero yields all of its
                // bytes, one char each.
                if (b == 0) break;
                sb.Append((char)b);
            }
            dd.SerialNumber = sb.ToString();
            sb = new StringBuilder();
            foreach (byte b in desc)
            {
                if (b == 0) break;
                sb.Append((char)b);
            }
            dd.Description = sb.ToString();
            return dd;
        }

        public static eOpenStatus OpenByDescription(string description, out UInt32 handle)
        {
            // Starts at 0 so the handle is defined even if the native call leaves it untouched.
            handle = 0;

            eOpenStatus status = (eOpenStatus)USBDriver.FT_OpenEx(description, (uint)eOpenExFlags.FT_OPEN_BY_DESCRIPTION, out handle);
            // Checked only in debug builds: the native status must be a member of eOpenStatus.
            Debug.Assert(Enum.IsDefined(typeof(eOpenStatus), status));
            if (status == eOpenStatus.FT_OK)
            {
                // Set end-of-line characters for the FTD2XX driver
                char[] eol = new char[] { '\n', '%' }; // FT_SetChars use ASCII, not UTF8 so stay with basic characters for translator
                byte[] bytes = Encoding.ASCII.GetBytes(eol);
                // On success, enables 0x0A (line feed) as the event character and disables the
                // error character, then sets the USB transfer-size parameters to 0x40 (64) in and
                // 0 out; neither call's status is checked.
                FT_SetChars(handle, 0x0A, 0x01, 0, 0);
                FT_SetUSBParameters(handle, 0x0040, 0x0000);
            }
            return status;
        }
        /// <summary>
        /// Opens by serial number with flag value 1 and, unlike OpenByDescription, sets no event
        /// characters or transfer sizes.
        /// </summary>
        public static eOpenStatus OpenBySerial(string serial, ref UInt32 handle)
        {
            byte[] bytes = new byte[4];
            eOpenStatus status = (eOpenStatus)USBDriver.FT_OpenEx(serial, (uint)eOpenExFlags.FT_OPEN_BY_SERIAL_NUMBER, out handle);
            if (status == eOpenStatus.FT_OK)
            {
            }
            Debug.Assert(Enum.IsDefined(typeof(eOpenStatus), status));
            return status;
        }
        public static eOpenStatus Close(uint device)
        {
            // Passes FT_Close's result through as eOpenStatus; USBDevice.Close throws on anything
            // other than FT_OK.
            eOpenStatus status = (eOpenStatus)USBDriver.FT_Close(device);
            return status;
        }
        public static void SetLatencyTimer(UInt32 handle, byte data)
        {
            // Forwards to FT_SetLatencyTimer and discards its status.
            USBDriver.FT_SetLatencyTimer(handle, data);
        }

        #endregion
    }
}
