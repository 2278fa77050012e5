using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace Linear.Common
{
    /// <summary>
    /// Defines methods and properties exposed by either DC590 or DC1428
    /// This is a COM dispatch interface. Late-bound clients call members by their DispId, so
    /// changing an id or the Guid breaks those clients.
    /// </summary>
    [Guid("43B7C0F4-93D9-4be6-997F-0455C10F249D"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
    ComVisible(true)]
    public interface IDC590Lib
    {
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void Purge();

        /// <summary>
        /// Sends a raw command string to the board.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void SendString(string s);

        [System.Runtime.InteropServices.DispIdAttribute(3)]
        string ReceiveString(int maxChars);

        [System.Runtime.InteropServices.DispIdAttribute(4)]
        bool Connect();

        [System.Runtime.InteropServices.DispIdAttribute(5)]
        void Disconnect();

        [System.Runtime.InteropServices.DispIdAttribute(15)]
        void SetChipSelect(bool hi);

        [System.Runtime.InteropServices.DispIdAttribute(6)]
        void SetGpio1(bool hi);

        [System.Runtime.InteropServices.DispIdAttribute(7)]
        void SetBitBangBits(byte mask);

        [System.Runtime.InteropServices.DispIdAttribute(8)]
        void ClearBitBangBits(byte mask);

        [System.Runtime.InteropServices.DispIdAttribute(9)]
        void WriteBytes(List<byte> buf);

        /// <summary>
        /// The receive timeout is in milliseconds, as the name states.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        int ReceiveTimeoutMs { get; set; }

        [System.Runtime.InteropServices.DispIdAttribute(11)]
        List<byte> ReadBytes(int count);

        /// <summary>
        /// Reports how many received bytes are waiting, without reading them.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        UInt64 NumBytesInRxQueue();

        [DispId(13)]
        void WriteEepromDC1427();

        [DispId(14)]
        void FlushReceiveBuffer();
    }

}
