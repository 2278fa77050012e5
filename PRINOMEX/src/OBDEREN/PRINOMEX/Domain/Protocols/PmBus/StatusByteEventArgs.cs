/*
 * Event data carrying one raw PMBus status byte, set at construction and replaceable afterwards
 * through StatusByte.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class StatusByteEventArgs : EventArgs
    {
        byte mByte;

        public byte StatusByte { get { return mByte; } set { mByte = value; } }

        public StatusByteEventArgs(byte value)
        {
            mByte = value;
        }
    }
}
