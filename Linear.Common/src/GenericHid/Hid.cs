/*
 * Wraps hid.dll calls for one HID: attributes, capabilities from the preparsed data, the driver's
 * input-buffer queue, and a name for the top-level usage. The nested classes move reports. An
 * output report goes out through one WriteFile on the write handle. An input report comes in
 * through an overlapped ReadFile on the read handle, waited on for up to 3 seconds. Handles are
 * passed in on each call and no method stores one; DeviceAttributes and Capabilities are fields a
 * caller can fill and keep.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace Linear.Common.GenericHid
{
    /// <summary>
    /// hid.dll calls for one HID: its attributes, capabilities, input buffers, and report transfers.
    /// </summary>
    internal sealed class Hid
    {
        [StructLayout(LayoutKind.Sequential)]
        internal struct HIDD_ATTRIBUTES
        {
            internal int Size;
            internal ushort VendorID;
            internal ushort ProductID;
            internal ushort VersionNumber;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct HIDP_CAPS
        {
            internal short Usage;
            internal short UsagePage;
            internal short InputReportByteLength;
            internal short OutputReportByteLength;
            internal short FeatureReportByteLength;
            /// <summary>
            /// SizeConst 17 makes the managed layout match the native structure's size, so the
            /// counts below are read from the right offsets.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
            internal short[] Reserved;
            internal short NumberLinkCollectionNodes;
            internal short NumberInputButtonCaps;
            internal short NumberInputValueCaps;
            internal short NumberInputDataIndices;
            internal short NumberOutputButtonCaps;
            internal short NumberOutputValueCaps;
            internal short NumberOutputDataIndices;
            internal short NumberFeatureButtonCaps;
            internal short NumberFeatureValueCaps;
            internal short NumberFeatureDataIndices;
        }

        internal HIDD_ATTRIBUTES DeviceAttributes;
        internal HIDP_CAPS Capabilities;

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern void HidD_GetHidGuid(ref Guid HidGuid);

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern bool HidD_GetAttributes(SafeFileHandle HidDeviceObject, ref HIDD_ATTRIBUTES Attributes);

        [DllImport("hid.dll", SetLastError = true)]
        static extern bool HidD_FlushQueue(SafeFileHandle HidDeviceObject);

        [DllImport("hid.dll", SetLastError = true)]
        static extern bool HidD_GetNumInputBuffers(SafeFileHandle HidDeviceObject, ref int NumberBuffers);

        [DllImport("hid.dll", SetLastError = true)]
        static extern bool HidD_SetNumInputBuffers(SafeFileHandle HidDeviceObject, int NumberBuffers);

        [DllImport("hid.dll", SetLastError = true)]
        static extern bool HidD_GetPreparsedData(SafeFileHandle HidDeviceObject, ref IntPtr PreparsedData);

        [DllImport("hid.dll", SetLastError = true)]
        static extern bool HidD_FreePreparsedData(IntPtr PreparsedData);

        [DllImport("hid.dll", SetLastError = true)]
        static extern int HidP_GetCaps(IntPtr PreparsedData, ref HIDP_CAPS Capabilities);

        internal bool FlushQueue(SafeFileHandle hidHandle)
        {
            // Discards the input reports already queued in the driver's buffers for this handle.
            return HidD_FlushQueue(hidHandle);
        }

        internal bool GetNumberOfInputBuffers(SafeFileHandle hidDeviceObject, ref int numberOfInputBuffers)
        {
            return HidD_GetNumInputBuffers(hidDeviceObject, ref numberOfInputBuffers);
        }

        internal bool SetNumberOfInputBuffers(SafeFileHandle hidDeviceObject, int numberBuffers)
        {
            return HidD_SetNumInputBuffers(hidDeviceObject, numberBuffers);
        }

        internal HIDP_CAPS GetDeviceCapabilities(SafeFileHandle hidHandle)
        {
            IntPtr preparsedData = IntPtr.Zero;
            HIDP_CAPS caps = new HIDP_CAPS();
            // If the preparsed data cannot be obtained, the zeroed structure is returned, so every
            // length and count reads 0.
            if (HidD_GetPreparsedData(hidHandle, ref preparsedData))
            {
                HidP_GetCaps(preparsedData, ref caps);
                // The capabilities have already been copied into caps, so the preparsed data is
                // freed at once.
                HidD_FreePreparsedData(preparsedData);
            }
            return caps;
        }

        /// <summary>
        /// Names the top-level usage, so a system mouse or keyboard can be told apart.
        /// </summary>
        internal string GetHidUsage(HIDP_CAPS capabilities)
        {
            // Combines page and usage into one number: Generic Desktop page 1 with usage 2 gives
            // 1*256 + 2 = 0x102 (mouse), usage 6 gives 0x106 (keyboard), and anything else gives
            // "".
            int usage = capabilities.UsagePage * 256 + capabilities.Usage;
            if (usage == 0x102) return "mouse";
            if (usage == 0x106) return "keyboard";
            return "";
        }

        internal class OutputReportViaInterruptTransfer
        {
            /// <summary>
            /// Writes one output report; byte 0 is the report ID.
            /// </summary>
            internal bool Write(byte[] outputReportBuffer, SafeFileHandle writeHandle)
            {
                int numberOfBytesWritten = 0;
                // The whole buffer is written, so its length sets the size of the report sent,
                // including the ID byte.
                return FileIO.WriteFile(writeHandle, outputReportBuffer, outputReportBuffer.Length, ref numberOfBytesWritten, IntPtr.Zero);
            }
        }

        internal class InputReportViaInterruptTransfer
        {
            internal void Read(SafeFileHandle hidHandle, SafeFileHandle readHandle, SafeFileHandle writeHandle, ref bool myDeviceDetected, ref byte[] inputReportBuffer, ref bool success)
            {
                int numberOfBytesRead = 0;
                // This overload serves callers that do not need the byte count; it passes a local
                // count to the full Read.
                Read(hidHandle, readHandle, writeHandle, ref myDeviceDetected, ref inputReportBuffer, ref success, ref numberOfBytesRead);
            }

            /// <summary>
            /// Reads one input report on the overlapped read handle, waiting at most 3 s.
            /// </summary>
            internal void Read(SafeFileHandle hidHandle, SafeFileHandle readHandle, SafeFileHandle writeHandle, ref bool myDeviceDetected, ref byte[] inputReportBuffer, ref bool success, ref int numberOfBytesRead)
            {
                // An auto-reset event, created unsignaled, that is set when the read completes.
                IntPtr eventObject = FileIO.CreateEvent(IntPtr.Zero, false, false, null);
                NativeOverlapped overlapped = new NativeOverlapped();
                overlapped.EventHandle = eventObject;
                // The overlapped structure and the read buffer live in unmanaged memory so their
                // addresses cannot move while the read fills them.
                IntPtr overlappedPtr = Marshal.AllocHGlobal(Marshal.SizeOf(overlapped));
                IntPtr buffer = Marshal.AllocHGlobal(inputReportBuffer.Length);
                try
                {
                    Marshal.StructureToPtr(overlapped, overlappedPtr, false);
                    numberOfBytesRead = 0;
                    // ReadFile's return is not checked, because a read that finishes at once and a
                    // read left pending both signal the event; the wait below decides.
                    FileIO.ReadFile(readHandle, buffer, inputReportBuffer.Length, ref numberOfBytesRead, overlappedPtr);
                    int result = FileIO.WaitForSingleObject(eventObject, 3000);
                    // Success needs both the signal within 3000 ms and GetOverlappedResult. With
                    // bWait false, GetOverlappedResult only reports the finished read and supplies
                    // the real byte count.
                    success = result == FileIO.WAIT_OBJECT_0 && FileIO.GetOverlappedResult(readHandle, overlappedPtr, ref numberOfBytesRead, false);
                    if (success)
                    {
                        // Only the bytes actually read are copied, so any rest of
                        // inputReportBuffer keeps its earlier contents.
                        Marshal.Copy(buffer, inputReportBuffer, 0, numberOfBytesRead);
                    }
                    else
                    {
                        // The pending read is cancelled before the buffer it targets is freed in
                        // the finally block.
                        FileIO.CancelIo(readHandle);
                        // A timeout leaves the device marked present. Any other failure marks it
                        // lost, for example a failed wait, or a signal followed by a failed
                        // GetOverlappedResult.
                        if (result != FileIO.WAIT_TIMEOUT) myDeviceDetected = false;
                    }
                }
                finally
                {
                    // This runs even if the copy throws, so the unmanaged memory and the event
                    // handle are released on every path.
                    Marshal.FreeHGlobal(buffer);
                    Marshal.FreeHGlobal(overlappedPtr);
                    FileIO.CloseHandle(eventObject);
                }
            }
        }
    }
}
