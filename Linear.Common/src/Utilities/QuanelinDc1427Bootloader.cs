using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Linear.Common.Utilities
{
    /// <summary>
    /// Implementation specific to the DC1427 to download an image to the device
    /// </summary>
    public class QuanelinDc1427Bootloader
    {
        private static QuanelinDc1427Bootloader _instance = new QuanelinDc1427Bootloader();
        private IDC590Lib _dc590;
        /// <summary>
        /// Hop into bootloader mode
        /// </summary>
        private void goBootLoader()
        {
            // Sent once before programming to switch the board into bootloader mode.
            List<byte> mBytes = new List<byte>(new byte[]{0x24, 0x6D, 0x39});
            _dc590.WriteBytes(mBytes);
        }

        public static QuanelinDc1427Bootloader Instance { get { return _instance; } }
        
        /// <summary>
        /// Take a hex file and program all of it into the part
        /// </summary>
        /// <param name="file">The file to program</param>
        public void ProgramHexFile(QuanelinIntelHexFile file, IDC590Lib dc590)
        {
            _dc590 = dc590;
            _dc590.Connect();

            // firmware can delay ~4 seconds for I2C message with selectable addresses.
            // we need to wait for that delay before checking ACK or getting timeout
            _dc590.ReceiveTimeoutMs = 5000;

            goBootLoader();
            try
            {

                int lineNum = 1;
                List<byte> inBytes = new List<byte>();
                List<byte> writeBytes = new List<byte>();
                foreach (QuanelinIntelHexRecord record in file.DataRecords)
                {
                    //reset payload
                    inBytes.Clear();
                    writeBytes.Clear();
                    writeBytes.AddRange(record.RecordBytes);

                    //encode message with extra stuff
                    byte mAddressHigh = (byte)((record.Address & 0xff00) >> 8);
                    byte mAddressLow = (byte)((record.Address & 0x00ff));
                    inBytes.Add(0x50); //write
                    inBytes.Add(0x00); //banking not supported (yet)
                    inBytes.Add(mAddressHigh); //address high
                    inBytes.Add(mAddressLow); //address low2

                    //add prefill for writing. write needs a max of 8 bytes, so prefill to get up to 8 bytes
                    Debug.Assert(record.RecordBytes.Length <= 0xff);

                    // Pads the payload with zeros up to a multiple of 8. A 13-byte record gets 3
                    // zeros to make 16, and a 16-byte record gets none.
                    if (writeBytes.Count > 0)
                    {
                        if (writeBytes.Count % 8 != 0)
                        {
                            int numToFill = writeBytes.Count;
                            int numToAdd = 8 - numToFill % 8;
                            for (; numToAdd > 0; numToAdd--)
                            {
                                writeBytes.Add(0x00);
                            }
                        }
                    }


                    inBytes.Add(0x00); //member of an MTP record
                    // The length field counts 16-bit words, so 16 payload bytes are sent as 8.
                    inBytes.Add((byte)(writeBytes.Count / 2));

                    //calculate the checksum
                    ushort sum = 0;
                    foreach (byte b in writeBytes)
                    {
                        sum += b;
                        inBytes.Add(b);
                    }
                    // This is the two's complement of the 16-bit byte sum, so sum plus checksum is
                    // 0 modulo 65536. Bytes 0x01 and 0x02 give 0xFFFD.
                    sum = (ushort)(~sum + 1);

                    inBytes.Add((byte)((sum & 0xff00) >> 8));
                    inBytes.Add((byte)(sum & 0x00ff));

                    List<byte> sendBytes = new List<byte>(inBytes);

                    // Empty records, address 0, and addresses from 0x2000 up are skipped. Only the
                    // line counter advances for them.
                    if (record.RecordBytes.Length > 0 && record.Address != 0 && record.Address < 0x2000)
                    {

                        //send the message
                        _dc590.WriteBytes(sendBytes);

                        string mAck = _dc590.ReceiveString(4);

                        // the IC will spew out "hello world" when it first powers up in downloader mode.
                        // This check detects when IC hasn't properly started up in because it hasnt finished
                        // sending out Hello World, and we don't have good synchronization. So, 
                        // just try again to it works on the second pass.
                        if (mAck == "hell")
                        {
                            mAck = _dc590.ReceiveString(2);
                            mAck = _dc590.ReceiveString(4);
                        }


                        if (mAck == "NAK\n")
                        {
                            // A NAK is only logged, and programming continues with the next
                            // record.
                            Trace.WriteLine(string.Format("NAK on line {0}: Addr:0x{2:X4}, recType=0x{1:X2}, len={3}", lineNum, (byte)record.RecordType, record.Address, record.RecordBytes.Length));
                        }
                        else if (mAck == "ACK\n")
                        {
                            //Verify

                            inBytes.Clear();
                            inBytes.Add(0x56); //read
                            inBytes.Add(0x00); //banking not supported (yet)
                            inBytes.Add(mAddressHigh); //address high
                            inBytes.Add(mAddressLow); //address low2,  
                            inBytes.Add(0x00); //member of an MTP record
                            inBytes.Add((byte)(writeBytes.Count / 2));  //Divide by 2 since each "write" in the Silabs code is 16 bits.

                            sendBytes.Clear();
                            sendBytes.AddRange(inBytes);

                            _dc590.WriteBytes(sendBytes);

                            // Reads back the padded length, one byte per payload byte. Mismatches
                            // are not treated as errors.
                            List<byte> readBytes = _dc590.ReadBytes(writeBytes.Count);

                            int counter = 0;
                            foreach (byte b in writeBytes)
                            {
                                byte byteToCheck = b;

                                if (readBytes[counter] != byteToCheck)
                                {
                                    //error - mismatch!!!

                                    //Don't care - realized it was meaningless for this device - maybe for the RAM but not here

                                }

                                counter++;
                            }
                        }
                        else
                        {
                            //Something is very wrong - the device didn't either acknowledge or return a NAK!
                            throw new Exception("Bootloader is not responding properly");
                        }

                    }


                    lineNum++;
                }
                inBytes.Clear();
                // Sent after all records; the page address is repeated as the data bytes.
                byte mPageAddressLow = 0x60;
                byte mPageAddressHigh = 0x07;
                inBytes.Add(0x4a); //page reset
                inBytes.Add(0x00); //banking not supported (yet)
                inBytes.Add(mPageAddressHigh); //page address high
                inBytes.Add(mPageAddressLow); //page address low
                inBytes.Add(0x00); //op-code
                inBytes.Add(0x00); //data to go to the controller - none (ignored)
                inBytes.Add(mPageAddressHigh); //data to go to the device (same as above)
                inBytes.Add(mPageAddressLow); // "
                List<byte> mxBytes = new List<byte>(inBytes);

                _dc590.WriteBytes(mxBytes);
            }
            finally
            {
                // This disconnects the dc590 that was passed in, which is the same object stored
                // in _dc590.
                dc590.Disconnect();
            }
            
        }
    }

}
