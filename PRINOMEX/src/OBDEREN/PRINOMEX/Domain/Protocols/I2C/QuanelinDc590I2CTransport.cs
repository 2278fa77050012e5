/*
 * Builds a DC590 command string one character group at a time, sends it through DC590Library and
 * parses the hex-character reply. The transaction builders and ExecuteTransaction share four
 * pieces of state: the outgoing characters, the received characters, the count of queued reads and
 * the count of 'P' pings. The expected order is Connect, then StartTransaction, then the
 * Send/Receive/PingPause builders, then ExecuteTransaction, and last ReceivedBytes, ReceivedByte
 * or ReceivedWord. The reply length that is read back comes from the counts, at two characters per
 * byte, one per ping and one for the trailing newline.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Linear.Common;
using Linear.Common.Hardware;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using System.Diagnostics;
using System.Threading;


namespace OBDEREN.PRINOMEX.Domain.Protocols.I2C
{
    [ClassInterface(ClassInterfaceType.None)]
    public class QuanelinDc590I2CTransport : II2CTransport
    {
        /// <summary>
        /// Does all the serial I/O; Dc590Lib hands out this same instance.
        /// </summary>
        DC590Library mI2C = new DC590Library();
        /// <summary>
        /// Raised by ReceiveByteAndAck/ReceiveByteAndNack or set directly; it sizes the reply read
        /// in ExecuteTransaction.
        /// </summary>
        int mNumBytesToRead = 0;
        /// <summary>
        /// Number of 'P' characters queued since StartTransaction; each one adds one character to
        /// the expected reply.
        /// </summary>
        int mNumPings = 0;

        StringBuilder mCharactersToOutput = new StringBuilder(20);
        /// <summary>
        /// Holds the reply without its trailing newline when bytes were read, or with it when none
        /// were.
        /// </summary>
        StringBuilder mReceivedCharacters = new StringBuilder(20);

        Stopwatch _stopWatch = new Stopwatch();
        /// <summary>
        /// True only after a failed transaction whose reply contains 'N'; a timeout leaves it
        /// false.
        /// </summary>
        bool _transactionNacked;

        bool mTransactionSuccess = true;

        bool _failOnNack = false;
        bool _retryOnNack = true;

        /// <summary>
        /// Stops Connect and Disconnect from acting twice in a row.
        /// </summary>
        bool _connected = false;

        /// <summary>
        /// Contains any 'N' character sent back from the DC590
        /// </summary>
        public bool AnyNack { get { return mReceivedCharacters.ToString().Contains("N"); } }

        /// <summary>
        /// The first received byte becomes the low byte and the second the high byte, so exactly
        /// two reads must be queued, or ReceivedBytes throws on the count check.
        /// </summary>
        public SmBusWord ReceivedWord
        {
            get
            {
                SmBusWord word = SmBusWord.Empty;
                byte[] byteArray = ReceivedBytes;
                word.LowByte = byteArray[0];
                word.HighByte = byteArray[1];

                return word;
            }
        }

        public int NumNacks
        {
            get
            {
                // Counts 'N' characters from the drop in length after removing them; for example
                // "0AN" becomes "0A", which is 1 nack.
                string sNoNacks = mReceivedCharacters.ToString().Replace("N", "");
                int numNacks = mReceivedCharacters.Length - sNoNacks.Length;
                return numNacks;
            }
        }

        public byte ReceivedByte
        {
            get
            {
                // Valid only when exactly one read was queued and one byte arrived.
                bool success = mNumBytesToRead == 1 && mActualBytesRead == 1;
                Debug.Assert(success);

                string val = string.Empty;
                if (success)
                {
                    // remove the pings
                    // because there is a 'P' command after the expected val,
                    // mActual bytes read could be wrong
                    val = mReceivedCharacters.ToString().Replace("P", "");
                    // check to see that all acks were received, no nacks
                    success = !AnyNack;

                }

                // at this point, we know if we have a nack
                if (!success)
                {
                    Purge();
                    throw new Exception("Error: ReadByte Failed");
                }

                // Parses the first two hex characters left after the pings are removed; for
                // example "3F" gives 0x3F.
                byte data = byte.Parse(val.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                return data;

            }
        }

        /// <summary>
        /// Each byte arrives as two hex characters and each ping adds one, so a 3-character reply
        /// with one ping gives (3 - 1) / 2 = 1. Integer division drops an odd leftover character.
        /// </summary>
        private int mActualBytesRead
        {
            get
            {
                // not multiplying as *2, but this is how computer will interpret
                // because each byte counts as 2 bytes for computer
                return (mReceivedCharacters.Length - mNumPings) / 2;
            }
        }

        /// <summary>
        /// Sets the expected count to half the string length, so "1234" makes 2 bytes and
        /// ReceivedBytes accepts it when no pings are counted.
        /// </summary>
        public void SimReceivedString(string str)
        {
            // used for simulations
            SetExpectedNumReadBytes(str.Length / 2);
            mReceivedCharacters.Remove(0, mReceivedCharacters.Length);
            mReceivedCharacters.Append(str);
        }

        /// <summary>
        /// Returns the outgoing string with ping characters removed.
        /// </summary>
        public string GetTransactionString()
        {
            return mCharactersToOutput.ToString().Replace("P", "");
        }

        public string GetResponseString()
        {
            return mReceivedCharacters.ToString();
        }

        public int NumReceivedBytes
        {
            get { return mActualBytesRead; }
        }

        public byte[] ReceivedBytes
        {
            get
            {
                List<byte> byteList = new List<byte>();
                // Throws unless the number of bytes received matches the number queued.
                bool success = (mNumBytesToRead == mActualBytesRead);
                if (!success)
                {
                    throw new Exception("Error: Incorrect number of bytes returned");
                }

                string val = mReceivedCharacters.ToString();
                for (int i = 0; i < mActualBytesRead; i++)
                {
                    // Byte i is read from characters 2i and 2i+1 of the reply.
                    byte b = byte.Parse(val.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                    byteList.Add(b);

                }

                return byteList.ToArray();
            }
        }

        public virtual void Purge()
        {
            mI2C.Purge();
        }

        /// <summary>
        /// Resets both counts and both buffers; without this, reads and pings from the previous
        /// transaction would inflate the expected reply length.
        /// </summary>
        public void StartTransaction()
        {
            mNumPings = 0;
            mNumBytesToRead = 0;

            mReceivedCharacters.Remove(0, mReceivedCharacters.Length);
            mCharactersToOutput.Remove(0, mCharactersToOutput.Length);
            mCharactersToOutput.Append("");
        }

        /// <summary>
        /// Makes one attempt with trace off, purge on nack, and 'Z' appended. If it fails and
        /// RetryOnNack is set, it retries about every 10 ms for up to 1000 ms, and if all retries
        /// fail it purges and waits 50 ms. Nothing is returned, so callers read TransactionSuccess.
        /// </summary>
        public void ExecuteTransaction()
        {
            if (!ExecuteTransaction(false))
            {
                if (_retryOnNack)
                {
                    bool failed = true;
                    _stopWatch.Reset();
                    _stopWatch.Start();
                    while (_stopWatch.ElapsedMilliseconds < 1000)
                    {
                        Thread.Sleep(10);
                        if (ExecuteTransaction(false))
                        {
                            failed = false;
                            break;
                        }
                    }
                    if (failed)
                    {
                        Purge();
                        Thread.Sleep(50);
                    }
                }
            }
        }

        public bool ExecuteTransaction(bool traceOutput)
        {
            return ExecuteTransaction(traceOutput, true);
        }

        public bool ExecuteTransaction(bool traceOutput, bool purge)
        {
            return ExecuteTransaction(traceOutput, purge, true);
        }
        /// <summary>
        /// Clears the previous reply, then sends and reads back. With sendZ, a 'Z' is appended
        /// unless it is already the last character, so repeated retries do not stack 'Z's. The
        /// output must not be empty here, or indexing at Length - 1 throws.
        /// </summary>
        public bool ExecuteTransaction(bool traceOutput, bool purge, bool sendZ)
        {
            mTransactionSuccess = true;// this flag is updated during a transaction

            mReceivedCharacters.Remove(0, mReceivedCharacters.Length);

            // also append a 'z' to this transaction if not already there
            if (sendZ)
            {
                if (mCharactersToOutput[mCharactersToOutput.Length - 1] != 'Z')
                {
                    mCharactersToOutput.Append('Z');
                }
            }

            string strSend = mCharactersToOutput.ToString();
            if (traceOutput)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("DC590 Sending String: {0}", strSend));
            }
            // Discards stale input before sending, so the reply read below belongs to this transaction.
            mI2C.FlushReceiveBuffer();
            mI2C.SendString(strSend);

            string response = null;
            if (mNumBytesToRead > 0)
            {
                // Expected length: 2 characters per byte, plus 1 newline, plus 1 per ping; for
                // example 2 reads and 1 ping give 6.
                response = mI2C.ReceiveString(mNumBytesToRead * 2 + 1 + mNumPings);
                // Success means the full reply arrived and ended with the newline.
                mTransactionSuccess = response.EndsWith("\n");
                if (response != string.Empty)
                {
                    // Drops the final character, which is the newline on success.
                    mReceivedCharacters.Append(response.Substring(0, response.Length - 1));
                }
            }
            else
            {
                // 1 is for newline
                response = mI2C.ReceiveString(1);
                // With no reads, only the newline is expected, and it is kept in the received
                // characters.
                mReceivedCharacters.Append(response);
                mTransactionSuccess = response.EndsWith("\n");
            }

            if (traceOutput)
            {
                string responseNotEmptyStr = response ?? string.Empty;
                System.Diagnostics.Trace.WriteLine(string.Format("DC590 Receive {0}: response: {1}",
                    mTransactionSuccess ? "succeeded" : "failed", responseNotEmptyStr));
            }

            if (mTransactionSuccess)
            {
                // nack is only with a nack, not a timeout
                _transactionNacked = false;
            }
            else
            {
                // A nack is recognised only by an 'N' in the failed reply.
                _transactionNacked = response.Contains("N");
                // With purge, buffered input is discarded. Without it, the loop reads one
                // character at a time until a newline or an empty read, so AnyNack and NumNacks
                // see the whole reply.
                if (_transactionNacked && purge)
                {
                    // purge incase of a nack
                    Purge();
                }
                else if (_transactionNacked)
                {
                    // want to continue reading until success

                    // is always looking for a newline, so can read each time
                    do
                    {
                        response = mI2C.ReceiveString(1);
                        mReceivedCharacters.Append(response);
                    } while (!string.IsNullOrEmpty(response) && response != "\n");

                }
            }
            return mTransactionSuccess;
        }

        public bool TransactionSuccess { get { return mTransactionSuccess; } }
        public bool TransactionNacked { get { return _transactionNacked; } }

        public IDC590Lib Dc590Lib { get { return mI2C; } }

        public bool FailOnNack { get { return _failOnNack; } set { _failOnNack = value; } }
        public bool RetryOnNack { get { return _retryOnNack; } set { _retryOnNack = value; } }

        public void SendStartCondition()
        {
            mCharactersToOutput.Append('s');
        }

        public void SendStopCondition()
        {
            mCharactersToOutput.Append('p');
        }

        public void SendByte(byte b)
        {
            // Appends 'S' and two uppercase hex digits; for example 0x5A gives "S5A".
            mCharactersToOutput.AppendFormat(@"S{0:X2}", b);
        }

        public void PingPause()
        {
            // Counted so that ExecuteTransaction reads one extra reply character per ping.
            mCharactersToOutput.Append('P');
            mNumPings++;
        }

        /// <summary>
        /// Replaces the outgoing string but keeps both counts, so any reads or pings inside it must
        /// be declared through SetExpectedNumReadBytes.
        /// </summary>
        public void SetTransactionString(string str)
        {
            mCharactersToOutput.Remove(0, mCharactersToOutput.Length);
            mCharactersToOutput.Append(str);
        }

        public void SetExpectedNumReadBytes(int numExpected)
        {
            mNumBytesToRead = numExpected;
        }

        public void ReceiveByteAndAck()
        {
            // Each queued read adds two hex characters to the expected reply; 'Q' is the ack
            // variant.
            mNumBytesToRead++;
            mCharactersToOutput.Append('Q');
        }

        public void ReceiveByteAndNack()
        {
            // Same as ReceiveByteAndAck but sends 'R', the nack variant.
            mNumBytesToRead++;
            mCharactersToOutput.Append('R');
        }

        public void Connect()
        {
            if (_connected) return;
            // Sends "MI" right after the first connect; later calls do nothing until Disconnect.
            mI2C.Connect();
            _connected = true;
            mI2C.SendString("MI");
        }

        public void Connect(int timeoutMs)
        {
            if (_connected) return;
            // Same as Connect(), but passes the timeout to the library's connect.
            mI2C.Connect(timeoutMs);
            _connected = true;
            mI2C.SendString("MI");
        }

        public void Disconnect()
        {
            if (!_connected) return;
            mI2C.Disconnect();
            _connected = false;
        }

    }
}
