/*
 * Creates SMBus transports and defines two of them. QuanelinSmBusTransport uses the bit-level
 * transaction sequences of SmbusTransportBase unchanged. SmbusTransport1427 sends byte reads and
 * writes, word reads and writes, and block reads as short hex command strings through the DC590
 * library when PEC is off, and falls back to the base sequences when PEC is on. Each such command
 * first pushes the target's seven-bit address to the shared DongleStateManager, and checkNack
 * afterwards resets that address to 0x00 whenever any NACK was seen. LockBus and UnlockBus
 * arbitrate ownership through a word in MFR_SPARE0, with the transport's NACK handling switched
 * off while they run and restored in finally.
 */
using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Domain.Protocols.I2C;

namespace OBDEREN.PRINOMEX.Domain.Protocols.SmBus
{
    public class QuanelinSmbusTransportFactory
    {
        /// <summary>
        /// Returns the plain transport bound to a new DC590 I2C transport. Logging is copied from
        /// the LogI2C preference once, at creation, so later changes to that preference do not
        /// reach this instance.
        /// </summary>
        public static ISmBusTransport CreateReal()
        {
            OBDEREN.PRINOMEX.Domain.Protocols.SmBus.QuanelinSmbusTransportFactory.QuanelinSmBusTransport ret = new QuanelinSmBusTransport();
            ret.SetI2CTransport(new QuanelinDc590I2CTransport());
            ret.Logging = global::PRINOMEX.PropertyStuff.AppPreferences.Instance.LogI2C;
            return ret;
        }

        /// <summary>
        /// No I2C transport is attached here, and every operation dereferences mTransport. The
        /// caller must call SetI2CTransport before Connect or any bus operation, or a
        /// NullReferenceException follows.
        /// </summary>
        public static ISmBusTransport Create1427()
        {
            SmbusTransport1427 ret = new SmbusTransport1427();
            return ret;
        }

        /// <summary>
        /// Adds nothing to SmbusTransportBase, so every operation uses the base's queued bit-level
        /// sequences.
        /// </summary>
        public class QuanelinSmBusTransport : SmbusTransportBase
        {
            public QuanelinSmBusTransport()
            {
            }
        }

        public class SmbusTransport1427 : SmbusTransportBase
        {
            /// <summary>
            /// Command code 0x00 is the probe that Ping reads. It is static, so all instances share
            /// the same command object.
            /// </summary>
            static SmBusCommand _pingCmd = new SmBusCommand(0x00);
            byte _lastPage = 0;


            /// <summary>
            /// Runs base.Connect first, which opens the transport and sends X when
            /// CoordinateMicroViaControl1 is set. postConnect then sends its own string over the
            /// link that base.Connect opened, so the order cannot be swapped.
            /// </summary>
            public override void Connect()
            {
                base.Connect();
                this.postConnect();
            }


            /// <summary>
            /// 0xFEFF in MFR_SPARE0 marks the bus as free; the write is retried until it is ACKed,
            /// for at most 1000 ms, and the NACK settings are restored afterwards.
            /// </summary>
            public override void UnlockBus(PmBusAddress address)
            {
                // The caller's NACK policy is saved so that finally restores it, even if WriteWord
                // throws.
                bool oldFail = mTransport.FailOnNack;
                bool oldRetry = mTransport.RetryOnNack;
                try
                {
                    // With both flags off, a NACKed write neither throws nor retries inside the
                    // transport, so the loop below can check TransactionNacked and repeat the
                    // write itself.
                    mTransport.FailOnNack = false;
                    mTransport.RetryOnNack = false;
                    System.Diagnostics.Stopwatch release = System.Diagnostics.Stopwatch.StartNew();
                    do
                    {
                        // This calls the WriteWord override below: the DC590 W command when PEC is
                        // off, the base sequence when PEC is on. The loop stops on the first ACKed
                        // write, or after 1000 ms; in that case the method returns without
                        // reporting any failure.
                        WriteWord(address, QuanelinPmbusCommand.MFR_SPARE0_OBDEREN2978, new SmBusWord(0xFEFF));
                    } while (this.TransactionNacked && release.ElapsedMilliseconds < 1000);
                }
                finally
                {
                    mTransport.RetryOnNack = oldRetry;
                    mTransport.FailOnNack = oldFail;
                }
            }

            /// <summary>
            /// Reads the lock word; if it is 0xFEFF or already equals priority, claims the bus by
            /// writing priority and polling until the read-back matches. Returns false when another
            /// owner holds it, or when the claim does not hold within 1000 ms.
            /// </summary>
            public override bool LockBus(PmBusAddress address, UInt16 priority)
            {
                // The NACK flags are saved and then disabled, as in UnlockBus, so a NACK on the
                // raw read below sets TransactionNacked instead of throwing.
                bool oldFail = mTransport.FailOnNack;
                bool oldRetry = mTransport.RetryOnNack;
                bool ret = false;
                try
                {
                    mTransport.FailOnNack = false;
                    mTransport.RetryOnNack = false;

                    // Raw read of MFR_SPARE0: address with the write bit, command code, a repeated
                    // start, address with the read bit, then two ACKed receives. No stop is queued
                    // in this transaction; the not-mine branch sends one as a transaction of its
                    // own.
                    mTransport.StartTransaction();
                    mTransport.SendStartCondition();
                    mTransport.SendByte(address.AddressWithWriteBit);
                    mTransport.SendByte(QuanelinPmbusCommand.MFR_SPARE0_OBDEREN2978.Command);
                    mTransport.SendStartCondition();
                    mTransport.SendByte(address.AddressWithReadBit);
                    mTransport.ReceiveByteAndAck();
                    mTransport.ReceiveByteAndAck();
                    mTransport.ExecuteTransaction();
                    // EntireWord combines the two received bytes. Example with priority 0x0003: a
                    // read of 0x0005 takes the not-mine branch, sends a stop and returns false. A
                    // read of 0xFEFF or 0x0003 goes on to the claim.
                    ushort receivedPriority = mTransport.ReceivedWord.EntireWord;
                    if (receivedPriority != 0xFEFF && receivedPriority != priority)   //it's locked to somone else that's not me.
                    {
                        mTransport.StartTransaction();
                        mTransport.SendStopCondition();
                        mTransport.ExecuteTransaction();
                        ret = false;
                    }
                    else
                    {
                        bool isMe = false;
                        // The claim gets 1000 ms, the window the DC590 transport retries a NACK in,
                        // so a device that is gone or an owner that overwrites the lock cannot hang it.
                        System.Diagnostics.Stopwatch claim = System.Diagnostics.Stopwatch.StartNew();
                        do
                        {
                            WriteWord(address, QuanelinPmbusCommand.MFR_SPARE0_OBDEREN2978, new SmBusWord(priority));
                        } while (mTransport.TransactionNacked && claim.ElapsedMilliseconds < 1000);
                        // Loops until the read-back equals priority; read exceptions just retry,
                        // until the value matches or the window ends.
                        do
                        {
                            try
                            {
                                // TransactionNacked is evaluated before ReadWord runs, so it
                                // reflects the preceding transaction; when that flag is set, this
                                // pass skips the read and leaves isMe false.
                                isMe = !this.TransactionNacked && ReadWord(address, QuanelinPmbusCommand.MFR_SPARE0_OBDEREN2978).EntireWord == priority;
                            }
                            catch (Exception)
                            {
                                isMe = false;
                            }
                        } while (!isMe && claim.ElapsedMilliseconds < 1000);

                        // One stopwatch covers both the write loop and the read loop. False
                        // therefore means the read-back did not match priority within 1000 ms of
                        // the claim's start.
                        ret = isMe;
                    }
                }
                catch (Exception)
                {
                    // An exception thrown outside the read loop, for example by the raw lock read,
                    // gives true unless the last transaction was NACKed.
                    ret = !this.TransactionNacked;
                }
                finally
                {
                    mTransport.RetryOnNack = oldRetry;
                    mTransport.FailOnNack = oldFail;
                }
                return ret;
            }

            private void postConnect()
            {
                // This runs only when the CoordinateMicroViaControl1 preference is set. It
                // registers this transport's DC590 library with the shared DongleStateManager,
                // which the operations below use to set the slave address. It then sends G11 and
                // waits 10 ms before returning.
                if (global::PRINOMEX.PropertyStuff.AppPreferences.Instance.CoordinateMicroViaControl1)
                {
                    global::PRINOMEX.Engine.DongleStateManager.Instance.Connect(mTransport.Dc590Lib);
                    this.DC590Lib.SendString("G11");
                    System.Threading.Thread.Sleep(10);
                }
            }

            /// <summary>
            /// base.Connect(int) opens the transport with the timeout but sends no X, unlike the
            /// parameterless Connect. postConnect still runs afterwards.
            /// </summary>
            public override void Connect(int timeoutMs)
            {
                base.Connect(timeoutMs);
                this.postConnect();
            }

            /// <summary>
            /// The counterpart of postConnect: G10 is sent after a 1 ms pause, under the same
            /// preference. base.Disconnect then sends its own x and closes the transport, so both
            /// strings go out while the link is still open.
            /// </summary>
            public override void Disconnect()
            {
                if (global::PRINOMEX.PropertyStuff.AppPreferences.Instance.CoordinateMicroViaControl1)
                {
                    System.Threading.Thread.Sleep(1);
                    this.DC590Lib.SendString("G10");
                }
                base.Disconnect();
            }

            /// <summary>
            /// The base read runs with PEC forced off. checkNack then resets the dongle's slave
            /// address if that read saw a NACK.
            /// </summary>
            public override byte ReadARA()
            {
                byte ret = base.ReadARA();
                checkNack();
                return ret;
            }

            /// <summary>
            /// Runs at the end of each bus operation in this class that completes without an
            /// exception. If the transport saw any NACK, the seven-bit slave address held by
            /// DongleStateManager is set to 0x00. Each operation sets the address again at its
            /// start, so the next call is not affected.
            /// </summary>
            private void checkNack()
            {
                if (this.AnyNack)
                {
                    global::PRINOMEX.Engine.DongleStateManager.Instance.SetSevenBitSlaveAddress(0x00, this.DC590Lib);
                }
            }

            /// <summary>
            /// Presence means the read of command 0x00 completed with NumNacks equal to 0. An
            /// exception is swallowed and leaves the result false. RetryOnNack, FailOnNack and
            /// mUsePEC are all restored in finally, before checkNack runs.
            /// </summary>
            public override bool Ping(PmBusAddress address)
            {
                global::PRINOMEX.Engine.DongleStateManager.Instance.SetSevenBitSlaveAddress(address.SevenBitAddress, mTransport.Dc590Lib);
                bool ret = false;
                bool oldRetry = mTransport.RetryOnNack;
                bool oldFail = mTransport.FailOnNack;
                bool oldUsePec = mUsePEC;

                mTransport.RetryOnNack = false;
                mTransport.FailOnNack = true;
                // With PEC off, the ReadByte override takes the DC590 b command path instead of
                // the base bit sequence.
                mUsePEC = false;
                try
                {
                    int numExpectedNacks = 2;
                    ReadByte(address, _pingCmd);
                    ret = mTransport.NumNacks == 0; //NACK on Command Code
                }
                catch
                {
                }
                finally
                {
                    mUsePEC = oldUsePec;
                    mTransport.FailOnNack = oldFail;
                    mTransport.RetryOnNack = oldRetry;
                }
                
                checkNack();
                return ret;
            }

            /// <summary>
            /// Without PEC, one k command performs the whole block read. The DC590 answers with two
            /// hex digits for the byte count, then two hex digits per data byte. For example, a
            /// reply of 03 followed by 0A0B0C gives numBytesToRead 3 and the result {0x0A, 0x0B,
            /// 0x0C}.
            /// </summary>
            public override byte[] BlockRead(SmBusAddress address, SmBusCommand command)
            {
                if (mUsePEC)
                {
                    return base.BlockRead(address, command);
                }

                bool gracefulExit = false;
                int numBytesToRead = 0;
                byte[] result = new byte[0];
                System.Text.StringBuilder sendBuilder = new System.Text.StringBuilder();
                
                global::PRINOMEX.Engine.DongleStateManager.Instance.SetSevenBitSlaveAddress(address.SevenBitAddress, mTransport.Dc590Lib);

                sendBuilder.AppendFormat("k{0:X2}", command.Command);
                try
                {
                    mTransport.Dc590Lib.SendString(sendBuilder.ToString());
                    string data = mTransport.Dc590Lib.ReceiveString(2);
                    // Convert.ToByte throws on a reply that is not hex, such as an empty string.
                    // That exception also leaves gracefulExit false, so finally purges the
                    // transport.
                    numBytesToRead = Convert.ToByte(data, 16);
                    data = mTransport.Dc590Lib.ReceiveString(numBytesToRead * 2);
                    // If the reply holds fewer than count × 2 characters, a ? is sent and its
                    // two-digit reply is parsed into nxpState for the error message. The exception
                    // that follows leaves gracefulExit false.
                    if (data.Length < numBytesToRead * 2)
                    {
                        byte nxpState = 0x00;
                        mTransport.Dc590Lib.SendString("?");
                        string readResp = mTransport.Dc590Lib.ReceiveString(2);
                        nxpState = Convert.ToByte(readResp, 16);
                        throw new Exception(string.Format("Invalid Block Read.  Expected {0} bytes, but returned {1}. NXPState={2}", numBytesToRead, data.Length / 2, nxpState));
                    }
                    result = new byte[numBytesToRead];
                    for (int i = 0; i < numBytesToRead; ++i)
                    {
                        result[i] = Convert.ToByte(data.Substring(i * 2, 2), 16);
                    }
                    
                    gracefulExit = true;
                }
                finally
                {
                    // On any exception the transport is purged to drop unread reply data, and the
                    // exception still propagates. checkNack is skipped on that path.
                    if (!gracefulExit)
                    {
                        mTransport.Purge();
                    }
                }
                checkNack();
                return result;
            }

            /// <summary>
            /// Without PEC the write goes out as one B command: the command code, then the data
            /// byte, two hex digits each. For example, command 0x21 with byte 0x05 gives B2105. No
            /// bytes are read back.
            /// </summary>
            public override void WriteByte(SmBusAddress address, SmBusCommand command, byte byteToWrite)
            {
                if (mUsePEC)
                {
                    base.WriteByte(address, command, byteToWrite);
                    return;
                }

                
                System.Text.StringBuilder sendBuilder = new System.Text.StringBuilder();

                global::PRINOMEX.Engine.DongleStateManager.Instance.SetSevenBitSlaveAddress(address.SevenBitAddress, mTransport.Dc590Lib);

                sendBuilder.AppendFormat("B{0:X2}{1:X2}", command.Command, byteToWrite);
                if (mUsePEC)
                {
                    PECCalc.Instance.Clear();
                    PECCalc.Instance.AddByte(address.AddressWithWriteBit);
                    PECCalc.Instance.AddByte(command.Command);
                    PECCalc.Instance.AddByte(byteToWrite);
                    sendBuilder.AppendFormat("{0:X2}", PECCalc.Instance.GetTxPEC());
                }
                mTransport.SetTransactionString(sendBuilder.ToString());
                mTransport.SetExpectedNumReadBytes(0);
                mTransport.ExecuteTransaction(false);

                checkNack();
            }

            /// <summary>
            /// Without PEC the write goes out as one W command: the command code, the low byte,
            /// then the high byte. For example, word 0x1234 on command 0x21 gives W213412.
            /// </summary>
            public override void WriteWord(SmBusAddress address, SmBusCommand command, SmBusWord wordToWrite)
            {
                if (mUsePEC)
                {
                    base.WriteWord(address, command, wordToWrite);
                    return;
                }

                System.Text.StringBuilder sendBuilder = new System.Text.StringBuilder();

                global::PRINOMEX.Engine.DongleStateManager.Instance.SetSevenBitSlaveAddress(address.SevenBitAddress, mTransport.Dc590Lib);

                sendBuilder.AppendFormat("W{0:X2}{1:X2}{2:X2}", command.Command, wordToWrite.LowByte, wordToWrite.HighByte);
                if (mUsePEC)
                {
                    PECCalc.Instance.Clear();
                    PECCalc.Instance.AddByte(address.AddressWithWriteBit);
                    PECCalc.Instance.AddByte(command.Command);
                    PECCalc.Instance.AddByte(wordToWrite.LowByte);
                    PECCalc.Instance.AddByte(wordToWrite.HighByte);
                    sendBuilder.AppendFormat("{0:X2}", PECCalc.Instance.GetTxPEC());
                }
                mTransport.SetTransactionString(sendBuilder.ToString());
                mTransport.SetExpectedNumReadBytes(0);
                mTransport.ExecuteTransaction(false);
                checkNack();
            }

            /// <summary>
            /// Without PEC, a b command with the command code reads one byte. On a NACK, ret stays
            /// 0 and gracefulExit stays false, so the transport is purged and 0 is returned without
            /// an exception.
            /// </summary>
            public override byte ReadByte(SmBusAddress address, SmBusCommand command)
            {
                if (mUsePEC)
                {
                    return base.ReadByte(address, command);
                }

                bool gracefulExit = false;
                byte ret = 0;

               System.Text.StringBuilder sendBuilder = new System.Text.StringBuilder();

                global::PRINOMEX.Engine.DongleStateManager.Instance.SetSevenBitSlaveAddress(address.SevenBitAddress, mTransport.Dc590Lib);

                sendBuilder.AppendFormat("b{0:X2}", command.Command);
                try
                {
                    mTransport.SetTransactionString(sendBuilder.ToString());
                    mTransport.SetExpectedNumReadBytes(mUsePEC ? 2 : 1);
                    mTransport.ExecuteTransaction(false);

                    if (!mTransport.TransactionNacked)
                    {
                        if (mUsePEC)
                        {
                            PECCalc.Instance.Clear();
                            PECCalc.Instance.AddByte(address.AddressWithWriteBit);
                            PECCalc.Instance.AddByte(command.Command);
                            PECCalc.Instance.AddByte(address.AddressWithReadBit);
                            PECCalc.Instance.AddByte(mTransport.ReceivedBytes[0]);
                            if (mTransport.ReceivedBytes[1] != PECCalc.Instance.GetRxPEC())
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
                checkNack();
                return ret;
            }

            /// <summary>
            /// Without PEC, a w command with the command code expects two bytes, low byte first.
            /// For example, received bytes 0x34 and 0x12 yield word 0x1234. A NACK purges the
            /// transport and returns SmBusWord.Empty.
            /// </summary>
            public override SmBusWord ReadWord(SmBusAddress address, SmBusCommand command)
            {
                if (mUsePEC)
                {
                    return base.ReadWord(address, command);
                }

                bool gracefulExit = false;
                SmBusWord wordRead = SmBusWord.Empty;

                System.Text.StringBuilder sendBuilder = new System.Text.StringBuilder();

                global::PRINOMEX.Engine.DongleStateManager.Instance.SetSevenBitSlaveAddress(address.SevenBitAddress, mTransport.Dc590Lib);

                sendBuilder.AppendFormat("w{0:X2}", command.Command);
                try
                {
                    mTransport.SetTransactionString(sendBuilder.ToString());
                    mTransport.SetExpectedNumReadBytes(mUsePEC ? 3 : 2);
                    mTransport.ExecuteTransaction(false);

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
                            if (mTransport.ReceivedBytes[2] != PECCalc.Instance.GetRxPEC())
                            {
                                HandlePECReadError();
                            }
                        }
                        wordRead.LowByte = byteRead[0];
                        wordRead.HighByte = byteRead[1];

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
                checkNack();
                return wordRead;

            }
        }
    }
}
