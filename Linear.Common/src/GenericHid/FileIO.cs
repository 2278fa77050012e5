/*
 * Declares the kernel32 file functions and wait codes that Hid's report transfers call. A
 * synchronous WriteFile sends output reports. An input read is an overlapped ReadFile whose event,
 * from CreateEvent, is waited on with WaitForSingleObject and checked with GetOverlappedResult,
 * followed by CancelIo on failure and CloseHandle for the event. SetLastError lets callers read
 * the Win32 error after a failed call.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace Linear.Common.GenericHid
{
    /// <summary>
    /// kernel32 file functions used to open a HID and move its reports.
    /// </summary>
    internal sealed class FileIO
    {
        /// <summary>
        /// WaitForSingleObject returns this when the event was signaled, meaning the overlapped
        /// read completed within the wait.
        /// </summary>
        internal const int WAIT_OBJECT_0 = 0;
        /// <summary>
        /// WaitForSingleObject returns this when the time ran out first; Hid's read treats only
        /// this failure as leaving the device detected.
        /// </summary>
        internal const int WAIT_TIMEOUT = 0x102;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, IntPtr lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern IntPtr CreateEvent(IntPtr securityAttributes, bool bManualReset, bool bInitialState, string lpName);

        /// <summary>
        /// Takes an unmanaged buffer and overlapped pointer, because both must stay at fixed
        /// addresses while a read is pending.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool ReadFile(SafeFileHandle hFile, IntPtr lpBuffer, int nNumberOfBytesToRead, ref int lpNumberOfBytesRead, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool WriteFile(SafeFileHandle hFile, byte[] lpBuffer, int nNumberOfBytesToWrite, ref int lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern int WaitForSingleObject(IntPtr hHandle, int dwMilliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool GetOverlappedResult(SafeFileHandle hFile, IntPtr lpOverlapped, ref int lpNumberOfBytesTransferred, bool bWait);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CancelIo(SafeFileHandle hFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr hObject);
    }
}
