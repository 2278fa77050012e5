/*
 * Implements the SMBus transaction types on an II2CTransport: quick command, send and receive
 * byte, read and write byte and word, process call, block write, block read and group write. Each
 * one queues start, address, data, ACK/NACK and stop steps on the transport, then executes them.
 * Most operations bracket their steps with SmbusTransactionWrapper, whose constructor starts a
 * transaction with a start condition and whose Dispose adds the stop and executes, so everything
 * queued inside one using block is a single transaction. When mUsePEC is set, writes append a PEC
 * byte computed through the shared PECCalc.Instance, and reads compare the received PEC and throw
 * on a mismatch.
 */
using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Domain.Protocols.I2C;

namespace OBDEREN.PRINOMEX.Domain.Protocols.SmBus
{
    public abstract class SmbusTransportBase : ISmBusTransport
    {
         /// <summary>
         /// Checked at run time by every operation. ReadARA and the derived class's Ping turn it
         /// off for a single call and restore it in finally.
         /// </summary>
         protected bool mUsePEC = false;
        public II2CTransport I2CTransport
        {
            get { return mTransport; }
        }
        /// <summary>
        /// Set only through SetI2CTransport and null until then; every member below dereferences
        /// it.
        /// </summary>
        protected OBDEREN.PRINOMEX.Domain.Protocols.I2C.II2CTransport mTransport; 
        public bool UsePec 
        { 
            get { return mUsePEC; } 
            set { mUsePEC = value; }
        }
        bool _logging = false;
        public bool Logging { get{return _logging;} set{_logging = value;} }
        SmBusAddress araAddress = new SmBusAddress(0x18);
        public bool AnyNack { get { return mTransport.AnyNack; } }
        public bool TransactionSuccess { get { return mTransport.TransactionSuccess; } }
        public bool TransactionNacked { get { return mTransport.TransactionNacked; } }

        public Linear.Common.IDC590Lib DC590Lib { get { return mTransport.Dc590Lib; } } 
        /// <summary>
        /// This flag lives on the shared PECCalc singleton, so setting it changes the transmitted
        /// PEC for every transport, not only this one.
        /// </summary>
        public bool TransmitBadPEC { get { return PECCalc.Instance.ComputeBadTxPEC; } set{PECCalc.Instance.ComputeBadTxPEC = value;}} 

        public bool FailOnNack { get { return mTransport.FailOnNack; } set { mTransport.FailOnNack = value; } }
        public bool RetryOnNack { get { return mTransport.RetryOnNack; } set { mTransport.RetryOnNack = value; } }


        /// <summary>
        /// Opens the I2C transport first. Only when CoordinateMicroViaControl1 is set does it then
        /// send X and wait 20 ms before returning.
        /// </summary>
        public virtual void Connect()
        {
            mTransport.Connect();
            if (global::PRINOMEX.PropertyStuff.AppPreferences.Instance.CoordinateMicroViaControl1)
            {
                this.DC590Lib.SendString("X");
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Unlike the parameterless Connect, this overload sends no X, even when the preference is
        /// set.
        /// </summary>
        public virtual void Connect(int timeoutMs)
        {
            mTransport.Connect(timeoutMs);
        }

        /// <summary>
        /// Under the same preference as Connect, x is sent after a 1 ms pause and before the
        /// transport closes.
        /// </summary>
        public virtual void Disconnect()
        {
            if (global::PRINOMEX.PropertyStuff.AppPreferences.Instance.CoordinateMicroViaControl1)
            {
                System.Threading.Thread.Sleep(1);
                this.DC590Lib.SendString("x");
            }
            mTransport.Disconnect();
        }

        public void Purge()
        {
            mTransport.Purge();
        }

        /// <summary>
        /// Reads command 0x00 in one transaction with retries off and failure on NACK, ending with
        /// a NACKed receive and a stop. The expected NACK count starts at 2 and rises to 3 when PEC
        /// adds an ACKed receive. Without PEC, for example, 0 or 1 counted NACKs report present,
        /// and 2 or more report absent. Both flags are restored in finally, even if execution
        /// throws.
        /// </summary>
        public virtual bool Ping(PmBusAddress address)
        {
            bool ret = false;
            bool oldRetry = mTransport.RetryOnNack;
            bool oldFail = mTransport.FailOnNack;
            mTransport.RetryOnNack = false;
            mTransport.FailOnNack = true;
            try
            {
                int numExpectedNacks = 2;
                mTransport.StartTransaction();
                mTransport.SendStartCondition();
                mTransport.SendByte(address.AddressWithWriteBit);
                mTransport.SendByte(0x00);
                mTransport.SendStartCondition();
                mTransport.SendByte(address.AddressWithReadBit);
                if (mUsePEC)
                {
                    mTransport.ReceiveByteAndAck();
                    ++numExpectedNacks;
                }
                mTransport.ReceiveByteAndNack();
                mTransport.SendStopCondition();
                mTransport.ExecuteTransaction(false, false);
                ret = mTransport.NumNacks < numExpectedNacks;
            }
            finally
            {
                mTransport.FailOnNack = oldFail;
                mTransport.RetryOnNack = oldRetry;
            }
            return ret;
        }

        /// <summary>
        /// Sends one write-byte per address inside a single transaction, separated by repeated
        /// starts and closed by the one stop in Dispose. With PEC, each segment carries its own
        /// PEC, and _lastWritePEC ends up holding the last segment's value. An empty list sends
        /// only a start and a stop.
        /// </summary>
        public void SameGroupWriteByteCommand(List<SmBusAddress> addresses, SmBusCommand command, byte byteToWrite)
        {
            using (SmbusTransactionWrapper wrapper = new SmbusTransactionWrapper(mTransport))
            {
                foreach( SmBusAddress address in addresses )
                {
                    mTransport.SendByte(address.AddressWithWriteBit);
                    mTransport.SendByte(command.Command);
                    mTransport.SendByte(byteToWrite);
                    if (mUsePEC)
                    {
                        PECCalc.Instance.Clear();
                        PECCalc.Instance.AddByte(address.AddressWithWriteBit);
                        PECCalc.Instance.AddByte(command.Command);
                        PECCalc.Instance.AddByte(byteToWrite);
                        _lastWritePEC = PECCalc.Instance.GetTxPEC();
                        mTransport.SendByte(_lastWritePEC);
                    }
                    if( address != addresses[addresses.Count - 1] )
                    {
                        mTransport.SendStartCondition();
                    }
                }
            }
        }

        public void SimReceivedString(String result)
        {
            mTransport.SimReceivedString(result);
        }

        /// <summary>
        /// Dispose runs even when the body of the using block throws, so a partly queued
        /// transaction is still closed with a stop and executed.
        /// </summary>
        protected class SmbusTransactionWrapper : IDisposable
        {
            II2CTransport mTransport;
            
            public void Dispose()
            {
                mTransport.SendStopCondition();
                mTransport.ExecuteTransaction();
            }

            public SmbusTransactionWrapper(II2CTransport transport)
            {
                mTransport = transport;
                mTransport.StartTransaction();
                mTransport.SendStartCondition();
            }

            private SmbusTransactionWrapper()
            {
            }
        }

        /// <summary>
        /// Follows the same start and stop bracket as SmbusTransactionWrapper, but executes with
        /// ExecuteTransaction(false).
        /// </summary>
        private class SmbusCheckedWriteTransactionWrapper : IDisposable
        {
            II2CTransport mTransport;

            public void Dispose()
            {
                mTransport.SendStopCondition();
                mTransport.ExecuteTransaction(false);
            }

            public SmbusCheckedWriteTransactionWrapper(II2CTransport transport)
            {
                mTransport = transport;
                mTransport.StartTransaction();
                mTransport.SendStartCondition();
            }

            private SmbusCheckedWriteTransactionWrapper()
            {
            }
        }

        /// <summary>
        /// A receive byte from araAddress with PEC forced off; the caller's PEC setting is restored
        /// in finally, even if the read throws.
        /// </summary>
        public virtual byte ReadARA()
        {
            byte ret = 0x00;
            bool origUsePEC = mUsePEC;
            try
            {
                mUsePEC = false;
                ret = this.ReceiveByte(araAddress);
            }
            finally
            {
                mUsePEC = origUsePEC;
            }
            return ret;
        }

        /// <summary>
        /// The default grants the lock at once without touching the bus; SmbusTransport1427
        /// overrides it with real arbitration.
        /// </summary>
        public virtual bool LockBus(PmBusAddress address, UInt16 priority)
        {
            return true;
        }

        public virtual void UnlockBus(PmBusAddress address)
        {
        }

        public void SetI2CTransport(II2CTransport transport)
        {
            mTransport = transport;
        }

        /// <summary>
        /// Only the address byte is sent, with the read or write bit chosen by read; no data and no
        /// PEC follow.
        /// </summary>
        public void QuickCommand(SmBusAddress address, bool read)
        {
            using (SmbusTransactionWrapper wrapper = new SmbusTransactionWrapper(mTransport))
            {
                mTransport.SendByte(read ? address.AddressWithReadBit : address.AddressWithWriteBit);
            }
        }

        /// <summary>
        /// There is no command code here, so the PEC covers only the address byte and the data
        /// byte.
        /// </summary>
        public void SendByte(SmBusAddress address, byte byteToSend)
        {
            using (SmbusTransactionWrapper wrapper = new SmbusTransactionWrapper(mTransport))
            {
                mTransport.SendByte(address.AddressWithWriteBit);
                mTransport.SendByte(byteToSend);
                if (mUsePEC)
                {
                    PECCalc.Instance.Clear();
                    PECCalc.Instance.AddByte(address.AddressWithWriteBit);
                    PECCalc.Instance.AddByte(byteToSend);
                    _lastWritePEC = PECCalc.Instance.GetTxPEC();
                    mTransport.SendByte(_lastWritePEC);
                }
            }
        }

        /// <summary>
        /// With PEC, an extra ACKed receive comes first, so ReceivedBytes holds the data byte and
        /// then the PEC; the final receive is always NACKed to end the read. A NACKed transaction
        /// returns 0 without a purge.
        /// </summary>
        public byte ReceiveByte(SmBusAddress address)
        {
            using (SmbusTransactionWrapper wrapper = new SmbusTransactionWrapper(mTransport))
            {
                mTransport.SendByte(address.AddressWithReadBit);
                if (mUsePEC)
                {
                    mTransport.ReceiveByteAndAck();
                }
                mTransport.ReceiveByteAndNack();
            }
            byte ret = 0;

            if (!mTransport.TransactionNacked)
            {
                if (mUsePEC)
                {
                    PECCalc.Instance.Clear();
                    PECCalc.Instance.AddByte(address.AddressWithReadBit);
                    PECCalc.Instance.AddByte(mTransport.ReceivedBytes[0]);
                    _lastReadPEC = mTransport.ReceivedBytes[1];
                    if (_lastReadPEC != PECCalc.Instance.GetRxPEC())
                    {
                        HandlePECReadError();
                    }
                }
                ret = mTransport.ReceivedBytes[0];
            }
            return ret;
        }
         
        /// <summary>
        /// Every PEC mismatch ends here, so no read method returns a partial result after a failed
        /// check.
        /// </summary>
        protected void HandlePECReadError()
        {
            throw new Exception("PEC Check Failed");
        }

        /// <summary>
        /// Updated by SendByte, WriteByte, WriteWord and the group write when they append a PEC.
        /// BlockWrite sends its PEC without storing it here.
        /// </summary>
        byte _lastWritePEC = 0;
        public byte LastWritePec { get { return _lastWritePEC; } }

        /// <summary>
        /// Updated by ReceiveByte, ReadByte, ReadWord and ProcessCall in PEC mode. It is assigned
        /// before the comparison, so it holds the received PEC even when the check fails.
        /// </summary>
        byte _lastReadPEC = 0;
        public byte LastReadPec { get { return _lastReadPEC; } }

        /// <summary>
        /// Sends address, command and data, then, when PEC is enabled, a PEC over those three bytes
        /// in the same order.
        /// </summary>
        public virtual void WriteByte(SmBusAddress address, SmBusCommand command, byte byteToWrite)
        {
            using (SmbusTransactionWrapper wrapper = new SmbusTransactionWrapper(mTransport))
            {
                mTransport.SendByte(address.AddressWithWriteBit);
                mTransport.SendByte(command.Command);
                mTransport.SendByte(byteToWrite);
                if (mUsePEC)
                {
                    PECCalc.Instance.Clear();
                    PECCalc.Instance.AddByte(address.AddressWithWriteBit);
                    PECCalc.Instance.AddByte(command.Command);
                    PECCalc.Instance.AddByte(byteToWrite);
                    _lastWritePEC = PECCalc.Instance.GetTxPEC();
                    mTransport.SendByte(_lastWritePEC);
                }
            }
        }

        /// <summary>
        /// The word goes low byte first: 0x1234 is sent as 0x34 then 0x12, and the PEC covers
        /// address, command, 0x34 and 0x12.
        /// </summary>
        public virtual void WriteWord(SmBusAddress address, SmBusCommand command, SmBusWord wordToWrite)
        {
            using (SmbusTransactionWrapper wrapper = new SmbusTransactionWrapper(mTransport))
            {
                mTransport.SendByte(address.AddressWithWriteBit);
                mTransport.SendByte(command.Command);
                mTransport.SendByte(wordToWrite.LowByte);
                mTransport.SendByte(wordToWrite.HighByte);
                if (mUsePEC)
                {
                    PECCalc.Instance.Clear();
                    PECCalc.Instance.AddByte(address.AddressWithWriteBit);
                    PECCalc.Instance.AddByte(command.Command);
                    PECCalc.Instance.AddByte(wordToWrite.LowByte);
                    PECCalc.Instance.AddByte(wordToWrite.HighByte);
                    _lastWritePEC = PECCalc.Instance.GetTxPEC();
                    mTransport.SendByte(_lastWritePEC);
                }
            }
        }

        /// <summary>
        /// Sequence: write address, command, repeated start, read address, an optional ACKed
        /// receive for PEC, then a NACKed receive. Unlike ReadWord, a NACK or exception purges the
        /// transport and 0 is returned.
        /// </summary>
        public virtual byte ReadByte(SmBusAddress address, SmBusCommand command)
        {
            bool gracefulExit = false;
            byte ret = 0;
            try
            {
                using (SmbusTransactionWrapper wrapper = new SmbusTransactionWrapper(mTransport))
                {
                    mTransport.SendByte(address.AddressWithWriteBit);
                    mTransport.SendByte(command.Command);
                    mTransport.SendStartCondition();
                    mTransport.SendByte(address.AddressWithReadBit);
                    if (mUsePEC)
                    {
                        mTransport.ReceiveByteAndAck();
                    }
                    mTransport.ReceiveByteAndNack();
                }

                if (!mTransport.TransactionNacked)
                {
                    if (mUsePEC)
                    {
                        PECCalc.Instance.Clear();
                        PECCalc.Instance.AddByte(address.AddressWithWriteBit);
                        PECCalc.Instance.AddByte(command.Command);
                        PECCalc.Instance.AddByte(address.AddressWithReadBit);
                        PECCalc.Instance.AddByte(mTransport.ReceivedBytes[0]);
                        _lastReadPEC = mTransport.ReceivedBytes[1];
                        if (_lastReadPEC != PECCalc.Instance.GetRxPEC())
                        {
                            HandlePECReadError();
                        }
                    }
                    ret = mTransport.ReceivedBytes[0];
                    gracefulExit = true;
                }
            }
            finally
            {
                if (!gracefulExit)
                {
                    mTransport.Purge();
                }
            }
            return ret;
        }

        /// <summary>
        /// Receives the low byte ACKed, then an optional ACKed byte for PEC, then a final NACKed
        /// byte. ReceivedBytes therefore holds low, high and, with PEC, the PEC byte. A NACK
        /// returns SmBusWord.Empty without a purge.
        /// </summary>
        public virtual SmBusWord ReadWord(SmBusAddress address, SmBusCommand command)
        {
            SmBusWord wordRead = SmBusWord.Empty;
            using (SmbusTransactionWrapper wrapper = new SmbusTransactionWrapper(mTransport))
            {
                mTransport.SendByte(address.AddressWithWriteBit);
                mTransport.SendByte(command.Command);
                mTransport.SendStartCondition();
                mTransport.SendByte(address.AddressWithReadBit);
                mTransport.ReceiveByteAndAck();
                if (mUsePEC)
                {
                    mTransport.ReceiveByteAndAck();
                }
                mTransport.ReceiveByteAndNack();
            }
            if (!mTransport.TransactionNacked)
            {
                byte[] byteRead = mTransport.ReceivedBytes;
                if (mUsePEC)
                {
                    PECCalc.Instance.Clear();
                    PECCalc.Instance.AddByte(address.AddressWithWriteBit);
                    PECCalc.Instance.AddByte(command.Command);
                    PECCalc.Instance.AddByte(address.AddressWithReadBit);
                    PECCalc.Instance.AddByte(byteRead[0]);
                    PECCalc.Instance.AddByte(byteRead[1]);
                    _lastReadPEC = mTransport.ReceivedBytes[2];
                    if (_lastReadPEC != PECCalc.Instance.GetRxPEC())
                    {
                        HandlePECReadError();
                    }
                }
                wordRead.LowByte = byteRead[0];
                wordRead.HighByte = byteRead[1];
            }
            return wordRead;
        }

        /// <summary>
        /// Writes a word and reads one back in one transaction joined by a repeated start. The PEC
        /// therefore covers the written address, command and word, the read address, and both
        /// returned bytes.
        /// </summary>
        public SmBusWord ProcessCall(SmBusAddress address, SmBusCommand command, SmBusWord wordToWrite)
        {
            SmBusWord wordRead = SmBusWord.Empty;
            using (SmbusTransactionWrapper wrapper = new SmbusTransactionWrapper(mTransport))
            {
                mTransport.SendByte(address.AddressWithWriteBit);
                mTransport.SendByte(command.Command);
                mTransport.SendByte(wordToWrite.LowByte);
                mTransport.SendByte(wordToWrite.HighByte);
                mTransport.SendStartCondition();
                mTransport.SendByte(address.AddressWithReadBit);
                mTransport.ReceiveByteAndAck();
                if (mUsePEC)
                {
                    mTransport.ReceiveByteAndAck();
                }
                mTransport.ReceiveByteAndNack();
            }
            if (!mTransport.TransactionNacked)
            {
                byte[] byteRead = mTransport.ReceivedBytes;
                if (mUsePEC)
                {
                    PECCalc.Instance.Clear();
                    PECCalc.Instance.AddByte(address.AddressWithWriteBit);
                    PECCalc.Instance.AddByte(command.Command);
                    PECCalc.Instance.AddByte(wordToWrite.LowByte);
                    PECCalc.Instance.AddByte(wordToWrite.HighByte);
                    PECCalc.Instance.AddByte(address.AddressWithReadBit);
                    PECCalc.Instance.AddByte(byteRead[0]);
                    PECCalc.Instance.AddByte(byteRead[1]);
                    _lastReadPEC = mTransport.ReceivedBytes[2];
                    if (_lastReadPEC != PECCalc.Instance.GetRxPEC())
                    {
                        HandlePECReadError();
                    }
                }
                wordRead.LowByte = byteRead[0];
                wordRead.HighByte = byteRead[1];
            }
            return wordRead;
        }

        /// <summary>
        /// A count of more than 32 throws before anything is queued, and the assert also fires in
        /// debug builds. The count byte goes out before the data, so an empty array sends a count
        /// of 0. The PEC covers address, command, count and data.
        /// </summary>
        public void BlockWrite(SmBusAddress address, SmBusCommand command, byte[] data)
        {
            System.Diagnostics.Debug.Assert(data.Length <= 32);
            if (data.Length > 32)
            {
                throw new Exception("Error: An SMBus Block Write is not allowed to send more than 32 bytes");
            }
            using (SmbusTransactionWrapper wrapper = new SmbusTransactionWrapper(mTransport))
            {
                mTransport.SendByte(address.AddressWithWriteBit);
                mTransport.SendByte(command.Command);
                mTransport.SendByte((byte)data.Length);
                for (int i = 0; i < data.Length; ++i )
                {
                    mTransport.SendByte(data[i]);
                }
                if (mUsePEC)
                {
                    PECCalc.Instance.Clear();
                    PECCalc.Instance.AddByte(address.AddressWithWriteBit);
                    PECCalc.Instance.AddByte(command.Command);
                    PECCalc.Instance.AddByte((byte)data.Length);
                    for (int i = 0; i < data.Length; ++i)
                    {
                        PECCalc.Instance.AddByte(data[i]);
                    }
                    mTransport.SendByte(PECCalc.Instance.GetTxPEC());
                }
            }
        }

        /// <summary>
        /// Hideous function too reflect hideous SMBus BlockRead
        /// </summary>
        public virtual byte[] BlockRead(SmBusAddress address, SmBusCommand command)
        {
            // The read is split into two transactions. The first reads only the count byte and
            // queues no stop; the second reads the rest, ending with a NACKed byte and a stop. For
            // example, a count of 4 without PEC queues 3 ACKed receives and 1 NACKed receive,
            // giving 4 bytes.
            mTransport.StartTransaction();                  //Start
            mTransport.SendStartCondition();
            mTransport.SendByte(address.AddressWithWriteBit);
            mTransport.SendByte(command.Command);              
            mTransport.SendStartCondition();
            mTransport.SendByte(address.AddressWithReadBit);
            mTransport.ReceiveByteAndAck();                 //Receive Length
            mTransport.ExecuteTransaction();
            // A NACK while reading the count purges the transport and returns an empty array.
            if (mTransport.TransactionNacked)
            {
                mTransport.Purge();
                return new byte[0];
            }

            // A count of 1 runs the loop zero times, so the final NACKed receive reads the only
            // byte, or the PEC when PEC is enabled.
            byte length = mTransport.ReceivedByte;
            mTransport.StartTransaction();                  //Start
            for (int i = 0; i < length - 1; ++i)
            {
                mTransport.ReceiveByteAndAck();             //Receive Block Data
            }
            if (mUsePEC)
            {
                mTransport.ReceiveByteAndAck();             //Receive PEC
            }
            mTransport.ReceiveByteAndNack();
            mTransport.SendStopCondition();                 //Stop;
            mTransport.ExecuteTransaction();

            byte[] result = new byte[0];
            if (!mTransport.TransactionNacked)
            {
                // Without PEC, ReceivedBytes is returned as is. With PEC, the count from the first
                // transaction is included in the check, and the PEC at index length is checked and
                // then dropped: a count of 3 gives 4 received bytes and a 3-byte result.
                result = mTransport.ReceivedBytes;
                if (mUsePEC)
                {
                    PECCalc.Instance.Clear();
                    PECCalc.Instance.AddByte(address.AddressWithWriteBit);
                    PECCalc.Instance.AddByte(command.Command);
                    PECCalc.Instance.AddByte(address.AddressWithReadBit);
                    PECCalc.Instance.AddByte(length);
                    for (int i = 0; i < length; ++i)
                    {
                        PECCalc.Instance.AddByte(mTransport.ReceivedBytes[i]);
                    }
                    if (mTransport.ReceivedBytes[length] != PECCalc.Instance.GetRxPEC())
                    {
                        HandlePECReadError();
                    }
                    result = new byte[mTransport.ReceivedBytes.Length - 1];
                    Array.Copy(mTransport.ReceivedBytes, result, mTransport.ReceivedBytes.Length - 1);
                }
            }

            return result;
        }
        
                
    }
}
