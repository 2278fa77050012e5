/*
 * Runs a text script of SMBus operations against an ISmBusUtil transport, one comma-separated line
 * at a time, and collects a message for every failed line in Errors. Instances come only from
 * Create, and each RunScript call clears the previous errors first. During a run the transport's
 * UsePEC starts off and FailOnNack is off, so NACKs are reported through LastTransactionNacked
 * rather than thrown; both flags are put back afterwards. A NACK or a failed read comparison is
 * recorded and the script keeps going, while a malformed line or any thrown exception ends the
 * run.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Linear.Common.Interfaces;
using Linear.Common.Protocols;
using System.Diagnostics;
using System.Threading;

namespace Linear.Common
{
    public class CommandScriptInterpreter
    {
        private string _filename;
        private ISmBusUtil _transport;
        /// <summary>
        /// Filled by RunScript and handed out as is by Errors; Success is true exactly when this
        /// list is empty.
        /// </summary>
        private List<string> _errors = new List<string>();

        private CommandScriptInterpreter() { }

        private CommandScriptInterpreter(string filename, ISmBusUtil transport)
        {
            _filename = filename;
            _transport = transport;
        }

        /// <summary>
        /// Returns the live list, so its contents are replaced by the next RunScript call.
        /// </summary>
        public List<string> Errors
        {
            get { return _errors; }
        }

        public bool Success
        {
            get { return (_errors.Count == 0); }
        }

        /// <summary>
        /// Returns true only if the whole file ran with no NACK, no read mismatch and no exception.
        /// The columns are the protocol name, the hex 7-bit slave address, the hex command, then a
        /// hex data or expected value. SLEEP and PECENABLE instead take a single decimal value in
        /// the second column.
        /// </summary>
        public bool RunScript()
        {
            bool success = false;
            try
            {
                _errors.Clear();
                char[] commaArray = { ',' };

                //save the current transport functino params
                bool failOnNackState = _transport.FailOnNack;
                bool usePECState = _transport.UsePEC;
                // The inner try lets the finally below restore the caller's flags even when a line
                // throws.
                try
                {
                    // PEC starts off for each run, and a PECENABLE line can turn it on for the
                    // lines after it.
                    _transport.UsePEC = false;
                    //Ensure that a NACK doesn't cause an exception
                    _transport.FailOnNack = false;

                    //track completion of script
                    bool failed = false;
                    bool errorOccurred = false;
                    int numExecutedLines = 0;
                    int lineNumber = 0;
                    using (StreamReader sr = new StreamReader(_filename))
                    {
                        while (!sr.EndOfStream)
                        {
                            string comment = string.Empty;
                            string line = sr.ReadLine();
                            // subLine is what gets parsed, while line is kept whole for the error
                            // messages.
                            string subLine = line;
                            lineNumber++;
                            //this specifically deals with comments to the end of the line
                            if (subLine.Contains("#"))
                            {
                                // Everything from the first '#' on is dropped, so "WB,50,10,FF #
                                // note" parses as "WB,50,10,FF " and a line starting with '#'
                                // becomes empty and is skipped.
                                int split = subLine.IndexOf("#");
                                subLine = subLine.Substring(0, split);
                                comment = line.Substring(split, (line.Length - split));
                            }
                            // A line of only spaces still has length above zero and yields one
                            // column, so it raises the format error below.
                            if (subLine.Length > 0)
                            {
                                string[] arr = subLine.Split(commaArray);
                                if (arr == null || arr.Length < 2)
                                {
                                    // Thrown out of the loop, so the catch below adds the message
                                    // and no later line runs.
                                    throw new Exception(string.Format("Invalid File Format - Line {0}: Expected >=2 columns for each line!", lineNumber));
                                }

                                //Now Process the line into read/write events
                                eWriteProtocol protocol = (eWriteProtocol)System.Enum.Parse(typeof(eWriteProtocol), arr[0]);
                                //SLEEP, POLLACK and PECENABLE are handled here rather than as a plain bus transfer
                                bool localOperation = (protocol == eWriteProtocol.SLEEP || protocol == eWriteProtocol.POLLACK || protocol == eWriteProtocol.PECENABLE);

                                //For this operation, if it is not Sleep or PEC Enable, we need a slave address
                                bool slaveAddressRequired = (protocol != eWriteProtocol.SLEEP && protocol != eWriteProtocol.PECENABLE);
                                // The first column must match an eWriteProtocol name exactly, case
                                // included, or Enum.Parse throws and the run ends. SLEEP and
                                // PECENABLE leave the address at 0.
                                byte slaveAddress = 0;

                                //Distribute the run-time index of the array according to the particular operation that is being performed
                                //for byte-send and read-byte commands only the first two indexes are required
                                if (slaveAddressRequired)
                                {
                                    // The address is parsed as hex, so "50" means 0x50.
                                    slaveAddress = parseByte(arr[1]);
                                }
                                //protocolData is the command
                                byte protocolData = 0;
                                // Every protocol except SLEEP, POLLACK, PECENABLE and RCVB needs a
                                // third column holding the hex command code. If that column is
                                // missing, the index throws and the run ends.
                                if (!(localOperation ||
                                    protocol == eWriteProtocol.RCVB))
                                {
                                    protocolData = parseByte(arr[2].Trim());
                                }
                                // Holds the value actually read, and is used only in the mismatch
                                // message.
                                ushort wSecondWord = 0;
                                ushort wData = 0;
                                ushort rExpectedResponse = 0xffff;
                                //Sleep is ALWAYS the second parameter when the command is SLEEP
                                if (!(localOperation ||
                                    protocol == eWriteProtocol.SB))
                                {
                                    // The fourth column is the hex data for a write or the
                                    // expected value for a read, and it stays 0 when left empty.
                                    // It must exist for every protocol except the local ones and
                                    // SB.
                                    if (arr[3] != string.Empty) wData = Convert.ToUInt16(arr[3].Trim(), 16);
                                }

                                // MB always needs a fifth column, while for MW that column is
                                // optional.
                                if (protocol == eWriteProtocol.MB || ((protocol == eWriteProtocol.MW) && (arr[4] != string.Empty)))
                                {
                                    rExpectedResponse = Convert.ToUInt16(arr[4].Trim(), 16);
                                }

                                bool result = true;
                                bool hasData = false;
                                bool isWrite = false;

                                // This classification alone decides whether a line takes the read
                                // branch or the write branch below.
                                switch (protocol)
                                {
                                    case eWriteProtocol.SB:
                                    case eWriteProtocol.WB:
                                    case eWriteProtocol.WW:
                                    case eWriteProtocol.MB:
                                    case eWriteProtocol.MW:
                                        isWrite = true;
                                        break;
                                    default:
                                        break;
                                }

                                //A read is compared against the expected value only when one is given
                                if (!isWrite && !localOperation)
                                {
                                    // With an empty fourth column a read never fails on its value.
                                    // For example, "RB,50,10," splits into four columns with the
                                    // last one empty, so hasData stays false.
                                    if (arr[3].Length > 0)
                                        hasData = true;
                                }

                                if (protocol == eWriteProtocol.SLEEP)
                                {
                                    // The value is in decimal milliseconds, so "SLEEP,100" pauses
                                    // the thread for 100 ms.
                                    Thread.Sleep(Int32.Parse(arr[1].Trim()));
                                }
                                else if (protocol == eWriteProtocol.POLLACK)
                                {
                                    // POLLACK columns are the address, the hex command and a
                                    // decimal timeout in milliseconds.
                                    byte cmd = parseByte(arr[2].Trim());
                                    int timeoutMs = Int32.Parse(arr[3].Trim());

                                    Stopwatch timer = new Stopwatch();
                                    timer.Start();
                                    // The do-while makes at least one read even when the timeout
                                    // is 0.
                                    do
                                    {
                                        //the Byte read value doesn't matter, since the caller is simply checking for the NACK attribute in the LastTransactionNACKed register
                                        _transport.ReadByte(slaveAddress, cmd);
                                    }
                                    while (_transport.LastTransactionNacked && timer.ElapsedMilliseconds < timeoutMs);

                                    // This exception ends the whole run, unlike an ordinary NACK
                                    // on a transfer line.
                                    if (_transport.LastTransactionNacked)
                                    {
                                        throw new System.Exception(string.Format("Timeout waiting for ACK from device at 7-bit address 0x{0:X2} after {1} ms", slaveAddress, timeoutMs));
                                    }
                                }
                                else if (protocol == eWriteProtocol.PECENABLE)
                                {
                                    //Set the PEC stsate in the transport aslil
                                    _transport.UsePEC = (Int32.Parse(arr[1].Trim()) == 1);
                                }
                                else
                                    if (!isWrite)
                                    {
                                    ushort rrData;
                                    byte rbData;
                                    switch (protocol)
                                    {
                                        case eWriteProtocol.RW:
                                            // For RW the fourth column is the expected word, so
                                            // "RW,50,8B,1234" fails if the device returns anything
                                            // other than 0x1234.
                                            rExpectedResponse = wData;
                                            rrData = _transport.ReadWord(slaveAddress, protocolData);
                                            if (hasData)
                                                result = rExpectedResponse == rrData;
                                            wSecondWord = rrData;

                                            break;
                                        case eWriteProtocol.RB:
                                            // For RB only the low byte of the fourth column is
                                            // compared.
                                            rbData = (byte)wData;
                                            byte actualRead = _transport.ReadByte(slaveAddress, protocolData);
                                            if (hasData)
                                            {
                                                result = rbData == actualRead;
                                            }
                                            wSecondWord = actualRead;
                                            break;
                                    }
                                }
                                else
                                    //Perform the command
                                    switch (protocol)
                                    {
                                        case eWriteProtocol.SB:
                                            _transport.SendByte(slaveAddress, protocolData);
                                            break;
                                        case eWriteProtocol.WB:
                                            _transport.WriteByte(slaveAddress, protocolData, (byte)wData);
                                            break;
                                        case eWriteProtocol.WW:
                                            _transport.WriteWord(slaveAddress, protocolData, wData);
                                            break;
                                    }

                                // SLEEP and PECENABLE make no transfer, so for them this flag
                                // still reflects the last transaction made before the line.
                                bool bNackOccurred = _transport.LastTransactionNacked;
                                // A NACK marks the line as failed even when the value comparison
                                // passed.
                                bool success_bytes = (bNackOccurred) ? false : result;
                                errorOccurred = (errorOccurred) ? true : bNackOccurred;
                                failed = failed || !success_bytes;

                                if (!success_bytes)
                                {
                                    //Nack probably occurred...that is really the only cause
                                    if (bNackOccurred)
                                    {
                                        //print out that a message was NACKED
                                        _errors.Add(string.Format("Error Processing Line #{0} '{1}'\n\tNACK occurred", lineNumber, line));
                                    }
                                    // The expected value printed is wData and the actual value is
                                    // the one read.
                                    if (!result)
                                    {
                                        _errors.Add(string.Format("Error Processing Line #{0} '{1}'\n\tRead value not as expected.\n\tExpected Value: 0x{2:X}\n\tActual Value: {3:X}", lineNumber, line, wData, wSecondWord));
                                    }
                                }
                                numExecutedLines++;
                            }
                        }//while
                    }//using
                }
                catch (Exception ex)
                {
                    // Catches parse, format, POLLACK timeout and file errors, and turns the file
                    // name and message into one Errors entry.
                    _errors.Add(string.Format("Exception Processing File {0}\n\tException: {1}", _filename, ex.Message));
                }
                finally
                {
                    // Restores the flags read before the run, which also undoes any PECENABLE from
                    // the script.
                    _transport.FailOnNack = failOnNackState;
                    _transport.UsePEC = usePECState;
                }
                success = (_errors.Count == 0);
            }
            catch (Exception ex)
            {
                // Reached only by exceptions outside the inner try, such as reading the transport
                // flags at the start or restoring them in the finally.
                _errors.Add(string.Format("Exception Processing File {0}\n\tException: {1}", _filename, ex.Message));
            }
            return success;
        }

        /// <summary>
        /// Parses hex with Convert.ToByte in base 16, so text that isn't hex or is above 0xFF
        /// throws.
        /// </summary>
        static byte parseByte(string s)
        {
            return Convert.ToByte(s, 16);
        }

        /// <summary>
        /// This is the only way to build an instance, since both constructors are private; nothing
        /// is checked or opened until RunScript.
        /// </summary>
        public static CommandScriptInterpreter Create(ISmBusUtil util, string filename)
        {
            return new CommandScriptInterpreter(filename, util);
        }
    }
}
