/*
 * Backs a property grid with the PMBus register values of one device page, and moves those values
 * between the grid, memory and the device. Rebuild adopts a name-keyed dictionary of
 * FieldValuePair objects, hooks the grid's GetValue and SetValue events and builds one
 * PropertySpec for each shown register. Grid edits flow through mBag_SetValue into each pair's
 * CurrentValue, which marks the pair changed and raises Dirty. Read methods pull values from the
 * device page, batching them through a text protocol when the transport is SmbusTransport1427.
 * Write methods push writable registers in three ordered passes, with a VOUT_COMMAND change staged
 * around the percent-of-VOUT limits, and the fault and warning properties decode cached status
 * registers instead of reading the device. The nested StreamingCommandProcessor runs a worker
 * thread that streams queued read operations to a USB device and pairs each newline-ended reply
 * with the oldest waiting operation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using VisualHint.SmartPropertyGrid;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using StructureMap;
using PRINOMEX.PropertyStuff;
using System.Threading;
using Linear.Common.Utilities;
using Linear.Common.PmbusNumLib;
using Linear.Common.Hardware.Ftd;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    /// <summary>
    /// The bag is its own FieldValuePair.IWorkingModes: Rebuild points every pair's WorkingModes at
    /// this bag, so conversions and the verify and telemetry paths read the VOUT exponent, DAC mode
    /// and similar settings through the cached references held below.
    /// </summary>
    public class PagePropertyBag : PropertyBag, FieldValuePair.IWorkingModes
    {

        /// <summary>
        /// Union of every CML communication, memory and logic flag; it is folded into chipLevelMask
        /// so these faults are reported at chip level, never per page.
        /// </summary>
        private const eChannelFaults allCmlFaults = eChannelFaults.CML_INVALID_DATA
                                       | eChannelFaults.CML_INVALID_COMMAND
                                       | eChannelFaults.CML_PEC_FAILED
                                       | eChannelFaults.CML_MEMORY_FAULT
                                       | eChannelFaults.CML_PROCESSOR_FAULT
                                       | eChannelFaults.CML_OTHER_COM_FAULT
                                       | eChannelFaults.CML_OTHER_MEMORY_LOGIC_FAULT;

        /// <summary>
        /// Written into FAULT_WARN_LIST by ReadPagedTelemetryLoopDataFromDevice when no fault,
        /// warning, OFF or POWER_GOOD_NEGATED entry was collected.
        /// </summary>
        public const string StrNoFaultsOrWarns = "No Faults or Warnings";

        /// <summary>
        /// LogStatus masks the fault-log status byte with 0x03, so both bits map straight onto
        /// these flags; for the 3880 type only EELogLocked is ever set.
        /// </summary>
        [Flags]
        public enum eLogStatus
        {
            RamLogLocked = 0x2,
            EELogLocked = 0x1
        }

        /// <summary>
        /// Public delegate field, raised with this bag as sender after a grid edit or
        /// CopyValueFrom; UpdateValue does not raise it.
        /// </summary>
        public EventHandler Dirty;

        /// <summary>
        /// Kept for PageRef and for FieldValueCompare; the constructor resolves _page from it
        /// through the page registry.
        /// </summary>
        private IPageRef _pageRef;

        /// <summary>
        /// Every device read, write, page select and cached-write update in this class goes through
        /// this page and its Transport.
        /// </summary>
        protected IDevicePage _page; 
        
        /// <summary>
        /// Set true by the read and telemetry methods and by UpdateCachedPagedWrites, set false by
        /// the write methods and InvalidateStatus.
        /// </summary>
        private bool _statusIsKnown = false;

        private int _VoutExponentValue;

        /// <summary>
        /// Register name to pair; Rebuild replaces it with the caller's dictionary, not a copy, so
        /// edits here are seen by whoever else holds that dictionary.
        /// </summary>
        private Dictionary<string, FieldValuePair> mFieldValues = new Dictionary<string, FieldValuePair>();

        /// <summary>
        /// Command code to pair for writable, non-momentary pairs with a real command;
        /// mRebuildCmdLookup refills it and a Debug assert expects each code once.
        /// </summary>
        private Dictionary<byte, FieldValuePair> mCmdFieldValues = new Dictionary<byte, FieldValuePair>();

        /// <summary>
        /// Static and shared by all bags: the bag list set through CurrentBags, and the
        /// StartCommand/EndCommand state counted against it.
        /// </summary>
        private static List<PagePropertyBag> mCurrentBags = null;
        private static bool mStartedCommand = false;
        private static int mBagCount = 0;
        
        /// <summary>
        /// The pair most recently touched by mBag_SetValue, CopyValueFrom or UpdateValue.
        /// </summary>
        private FieldValuePair mLastSelected = null;

        /// <summary>
        /// Refreshed on every GetValue event from the grid.
        /// </summary>
        private DateTime mLastTime = DateTime.Now;

        /// <summary>
        /// Cached references into mFieldValues for VOUT_MODE, the MFR config register, VOUT_COMMAND
        /// and IOUT_CAL_GAIN; mSetupBag fills them for standard PMBus devices and the Add* methods
        /// can set them directly. The properties that read them dereference without a null check.
        /// </summary>
        private FieldValuePair _voutModeValue = null;

        private FieldValuePair _mfrConfigValue = null;

        private FieldValuePair _voutValue = null;

        private FieldValuePair _ioutScaleValue = null;

        //OBDEREN3880
        private FieldValuePair _mfrPwmModeValueObderen3880 = null;

        /// <summary>
        /// Spec name to PropertySpec, built once on the first GetProperty call from the specs in
        /// Properties at that time.
        /// </summary>
        private Dictionary<string, PropertySpec> _propertySpecLookup = null;

        /// <summary>
        /// Register names written before and after all others by WriteGlobalToDevice and
        /// WritePagedToDevice; mSetupCriticalWriteOrders fills both lists.
        /// </summary>
        private List<string> mFirstToWrite = new List<string>();
        private List<string> mLastToWrite = new List<string>();

        private static Dictionary<string, int> mCategoryOrders = new Dictionary<string, int>();
        private int _categorySortIndex = 1;

        /// <summary>
        /// Set by VoutCommandChange; mHandleVOutChange uses them to choose which percent-of-VOUT
        /// limits go out before VOUT_COMMAND and which go out after it.
        /// </summary>
        private bool _voutChanged = false;
        private bool _voutPositiveChange = false;

        /// <summary>
        /// Plain holder for the two flags that GetStatusByteSummary and GetStatusWordSummary
        /// compute from AnyFaults and AnyWarns.
        /// </summary>
        public class StatusSummary : IStatusSummary
        {
            private bool _anyFaults;

            public bool AnyFaults
            {
                get { return _anyFaults; }
                set { _anyFaults = value; }
            }

            private bool _anyWarns;

            public bool AnyWarns
            {
                get { return _anyWarns; }
                set { _anyWarns = value; }
            }

            public StatusSummary(bool anyFaults, bool anyWarns)
            {
                _anyFaults = anyFaults;
                _anyWarns = anyWarns;
            }
        }

        /// <summary>
        /// Pairs an in-memory register with the value read back from the device, and formats both
        /// for a mismatch report built by VerifyGlobals and VerifyPagedValues.
        /// </summary>
        public class FieldValueCompare : IFieldValueCompare
        {
            private FieldValuePair _reference;
            private PmBusDataValue _otherValue;

            public string RegisterName
            {
                get { return Reference.FieldInformation.Name; }
            }

            public string ChipName
            {
                get
                {
                    // The chip is resolved through the page registry on every read of this
                    // property, using the page reference of the bag that owns the register.
                    IPhysicalPageRegirsty reg = ObjectFactory.GetInstance<IPhysicalPageRegirsty>();
                    IDevicePage dp = reg.GetPage(Reference.CurrentValue.PropBag.PageRef);

                    return dp.Chip.Name;
                }
            }

            public string Page
            {
                get
                {
                    // Global commands carry no page, so the label depends only on the command, not
                    // on which bag produced the comparison.
                    if (Reference.PmbusCommand.Global)
                    {
                        return "Global";
                    }
                    else
                    {
                        return "Page " + Reference.CurrentValue.PropBag.PageRef.PageNum;
                    }
                }
            }

            public string ExpectedHexValue
            {
                get { return "0x" + Reference.CurrentValue.HexValueString; }
            }

            public string ExpectedValue
            {
                get
                {
                    // Linear-float registers are rendered with units by the command itself; every
                    // other type goes through the UI-type conversion using the pair's working
                    // modes. Both forms are wrapped in double quotes.
                    if (Reference.PmbusCommand.DataType == PmBusDataValue.eDataType.LinearFloat16 ||
                        Reference.PmbusCommand.DataType == PmBusDataValue.eDataType.LinearFloat5_11)
                    {
                        return string.Format("\"{0}\"", Reference.PmbusCommand.ConvertDataValueWithUnits(Reference.CurrentValue));
                    }

                    return "\""+Reference.CurrentValue.ConvertToUIType(Reference.PmbusCommand, Reference.WorkingModes, true).ToString()+"\"";
                }
            }

            public string ActualHexValue
            {
                get { return "0x" + OtherValue.HexValueString; }
            }

            public string ActualValue
            {
                get
                {
                    // Formats the device value the same way as ExpectedValue, still using the
                    // reference pair's command and working modes, so the two strings line up in
                    // the report.
                    if (Reference.PmbusCommand.DataType == PmBusDataValue.eDataType.LinearFloat16 || Reference.PmbusCommand.DataType == PmBusDataValue.eDataType.LinearFloat5_11)
                    {
                        return string.Format("\"{0}\"", Reference.PmbusCommand.ConvertDataValueWithUnits(OtherValue));
                    }

                    return "\"" + OtherValue.ConvertToUIType(Reference.PmbusCommand, Reference.WorkingModes, true).ToString() + "\"";
                }
            }

            public FieldValuePair Reference
            {
                get { return _reference; }
            }

            public PmBusDataValue OtherValue
            {
                get { return _otherValue; }
            }

            public FieldValueCompare(FieldValuePair reference, PmBusDataValue otherValue)
            {
                _reference = reference;
                _otherValue = otherValue;
            }

        }

        /// <summary>
        /// One queued read or write for StreamingCommandProcessor; a subclass supplies the command
        /// text to send, the reply length to expect and how to decode a good reply.
        /// </summary>
        public abstract class CommandOperation
        {
            public enum eCommandOperation
            {
                ReadCommandValue = 0,
                WriteCommandValue = 1
            }

            protected IDevicePage _page;
            private eCommandOperation _commandOperation;
            protected QuanelinPmbusCommand _command;
            private PmBusDataValue _writeValue;
            private PmBusDataValue _readValue;
            private bool _success;
            private object _tag;
            /// <summary>
            /// Called from HandleResponseString, on the processor's worker thread, after a
            /// successful reply has been decoded and copied into the pair.
            /// </summary>
            private StreamingCommandProcessor.CommandProcessedHandler _operationDoneHandler;
            protected FieldValuePair _fvp;

            public abstract string WriteString
            {
                get;
            }

            public abstract int NumExpectedReadChars
            {
                get;
            }

            protected abstract PmBusDataValue handleSucessfulResponseString(string result);

            public IDevicePage Page
            {
                get { return _page; }
            }

            public eCommandOperation Operation
            {
                get { return _commandOperation; }
            }

            public QuanelinPmbusCommand Command
            {
                get { return _command; }
            }

            public PmBusDataValue WriteValue
            {
                get { return _writeValue; }
            }

            public PmBusDataValue ReadValue
            {
                get { return _readValue; }
                set { _readValue = value; }
            }

            public bool Success
            {
                get { return _success; }
                set { _success = value; }
            }

            public object Tag
            {
                get { return _tag; }
            }

            public StreamingCommandProcessor.CommandProcessedHandler OperationDoneHandler
            {
                get { return _operationDoneHandler; }
            }

            public CommandOperation(IDevicePage page, eCommandOperation commandOperation, QuanelinPmbusCommand command, FieldValuePair fvp, PmBusDataValue writeValue, object tag, StreamingCommandProcessor.CommandProcessedHandler doneHandler)
            {
                _page = page;
                _commandOperation = commandOperation;
                _command = command;
                _writeValue = writeValue;
                _tag = tag;
                _operationDoneHandler = doneHandler;
                _fvp = fvp;
            }

            /// <summary>
            /// Runs on the worker thread for each newline-ended reply. Any 'N' in the reply marks
            /// failure and stops here: ReadValue is left as it was and the done handler is not
            /// called. On success the trimmed reply is fed to the transport's simulator so the
            /// subclass can decode it from SimResponse, and the decoded value is copied into the
            /// pair before the handler runs.
            /// </summary>
            public void HandleResponseString(string result)
            {
                _success = !result.Contains("N");

                if (_success)
                {
                    _page.Transport.SimReceivedString(result.Trim());
                    _readValue = handleSucessfulResponseString(result);
                    _fvp.CurrentValue.CopyFrom(_readValue);

                    if (_operationDoneHandler != null)
                    {
                        _operationDoneHandler(this);
                    }
                }
            }
        }

        /// <summary>
        /// Read operations carry no write value, so WriteValue stays null.
        /// </summary>
        public abstract class ReadCommandOperation : CommandOperation
        {
            protected ReadCommandOperation(IDevicePage page, QuanelinPmbusCommand command, FieldValuePair fvp, object tag, StreamingCommandProcessor.CommandProcessedHandler doneHandler)
                : base(page, eCommandOperation.ReadCommandValue, command, fvp, null, tag, doneHandler)
            {
            }
        }

        /// <summary>
        /// Sends 'w', the command code as two hex digits and 'Z'; code 0x8B gives "w8BZ". The reply
        /// is expected to be five characters long.
        /// </summary>
        public class ReadWordCommandOperation : ReadCommandOperation
        {
            public ReadWordCommandOperation(IDevicePage page, QuanelinPmbusCommand command, FieldValuePair fvp, object tag, StreamingCommandProcessor.CommandProcessedHandler doneHandler)
                : base(page, command, fvp, tag, doneHandler)
            {
            }

            public override string WriteString
            {
                get { return string.Format("w{0:X2}Z", _command.CommandCode); }
            }

            public override int NumExpectedReadChars
            {
                get { return 5; }
            }

            /// <summary>
            /// Decodes by reading one word back from the transport's SimResponse, which
            /// HandleResponseString has just loaded with the reply.
            /// </summary>
            protected sealed override PmBusDataValue handleSucessfulResponseString(string result)
            {
                SmBusWord word = _page.Transport.SimResponse.ReadWord(null, null);
                return new PmBusDataValue(word.EntireWord);
            }
        }

        /// <summary>
        /// Byte form of the read: code 0x79 gives "b79Z", with three reply characters expected, and
        /// the value is decoded as one byte from SimResponse.
        /// </summary>
        public class ReadByteCommandOperation : ReadCommandOperation
        {
            public ReadByteCommandOperation(IDevicePage page, QuanelinPmbusCommand command, FieldValuePair fvp, object tag, StreamingCommandProcessor.CommandProcessedHandler doneHandler)
                : base(page, command, fvp, tag, doneHandler)
            {
            }

            public override string WriteString
            {
                get { return string.Format("b{0:X2}Z", _command.CommandCode); }
            }

            public override int NumExpectedReadChars
            {
                get { return 3; }
            }

            protected sealed override PmBusDataValue handleSucessfulResponseString(string result)
            {
                byte value = _page.Transport.SimResponse.ReadByte(null, null);
                return new PmBusDataValue(value);
            }
        }

        /// <summary>
        /// Shared queue-driven streamer. Submitted operations wait in _pendingRequests; the worker
        /// moves them one per pass into _waitingForResponseRequests, appends their text to the
        /// outbound character queue and flushes batches to the device. Replies are matched to
        /// operations strictly in submission order.
        /// </summary>
        public class StreamingCommandProcessor
        {
            /// <summary>
            /// The done handler receives the finished operation, so it can read ReadValue, Tag and
            /// Success.
            /// </summary>
            public delegate void CommandProcessedHandler(CommandOperation operation);

            /// <summary>
            /// Created eagerly; callers reach it through Instance, and Start must run before any
            /// work is processed.
            /// </summary>
            private static StreamingCommandProcessor _instance = new StreamingCommandProcessor();

            private USBDevice _device;
            private bool _idle;
            private bool _pause;
            private bool _exitThread;
            /// <summary>
            /// Reply characters still owed by the device: each dequeued operation adds its
            /// NumExpectedReadChars, each read subtracts the characters received, and every 'N'
            /// received adds one back.
            /// </summary>
            private int _expectedInboundRemaining;
            private Thread _processorThread;
            /// <summary>
            /// Set by WaitForAll; lets buildSendString flush batches shorter than the minimum and
            /// lets the worker declare itself idle.
            /// </summary>
            private bool _clientWaiting;

            private Queue<CommandOperation> _pendingRequests = new Queue<CommandOperation>();
            private Queue<CommandOperation> _waitingForResponseRequests = new Queue<CommandOperation>();
            private StringBuilder _sendStr = new StringBuilder();
            private Queue<char> _outboundChrs = new Queue<char>();
            private Queue<char> _inboundChrs = new Queue<char>();

            public StreamingCommandProcessor()
            {
            }

            public static StreamingCommandProcessor Instance
            {
                get { return _instance; }
            }

            /// <summary>
            /// Enqueues the string's characters in order, so queue order equals send order.
            /// </summary>
            private void queueChars(Queue<char> queue, string val)
            {
                for (int i = 0; i < val.Length; ++i)
                {
                    queue.Enqueue(val[i]);
                }
            }

            /// <summary>
            /// Moves characters from the queue into _sendStr up to and including the first stop
            /// character, or everything available if none; _sendStr keeps growing across calls
            /// until it is written and cleared. With minCount 10 and stop 'Z', three queued reads
            /// "b01Z", "b02Z", "b03Z" build 4, 8 then 12 characters, and only the third call
            /// returns ready. The first stage needs the last moved character to be the stop and
            /// more than minCount characters.
            /// </summary>
            private bool buildSendString(char stop, Queue<char> queue, int minCount, int pendingRequests)
            {
                char last = '0';
                int dequeued = 0;
                int available = queue.Count;

                if (available > 0)
                {
                    do
                    {
                        last = queue.Dequeue();
                        _sendStr.Append(last);
                        ++dequeued;
                    } while (dequeued < available && last != stop);
                }

                bool ready = last == stop && _sendStr.Length > minCount;

                if (!_clientWaiting || _inboundChrs.Count + _sendStr.Length > minCount)
                {
                    ready = ready && _sendStr.Length >= minCount;
                }

                // When a client is waiting with nothing received and nothing pending, the batch is
                // sent whatever its length, so the final short batch is not held back.
                if (_clientWaiting && _inboundChrs.Count == 0 && pendingRequests == 0)
                {
                    ready = true;
                }

                return ready;
            }

            /// <summary>
            /// Removes characters up to and including the stop character. The caller checks
            /// Contains first, because Dequeue on an empty queue throws InvalidOperationException.
            /// </summary>
            private string dequeueToNextChar(char stop, Queue<char> queue)
            {
                StringBuilder bldr = new StringBuilder();
                char c;

                do
                {
                    c = queue.Dequeue();
                    bldr.Append(c);
                } while (c != stop);

                return bldr.ToString();
            }

            /// <summary>
            /// Worker loop. Each pass moves at most one pending operation, may flush a batch, reads
            /// whatever bytes are waiting and completes at most one reply, so every queue drains
            /// over several passes.
            /// </summary>
            private void processorThread()
            {
                while (!_exitThread)
                {
                    if (_pause)
                    {
                        // Spins here while paused; ContinueProcessor clears the flag to resume.
                        while (_pause)
                        {
                        }
                    }

                    bool noPending = false;
                    int pendingCount = 0;

                    // SubmitRequest locks the same queue, so an enqueue from another thread cannot
                    // interleave with this dequeue.
                    lock (_pendingRequests)
                    {
                        pendingCount = _pendingRequests.Count;

                        if (pendingCount > 0)
                        {
                            CommandOperation op = _pendingRequests.Dequeue();
                            _waitingForResponseRequests.Enqueue(op);
                            queueChars(_outboundChrs, op.WriteString);
                            // The operation moves to the waiting queue in the same step as its
                            // text is queued, so waiting order equals send order, which the reply
                            // matching depends on.
                            _expectedInboundRemaining += op.NumExpectedReadChars;
                        }

                        // Counts taken under the lock are used later in the pass without it;
                        // pendingCount is the count before this pass's dequeue.
                        noPending = pendingCount == 0;
                    }

                    // Line status is sampled before this pass's write, so rxBytes counts only
                    // bytes that were already waiting.
                    USBDevice.sLineStatus lineStatus = _device.LineStatus;

                    if (buildSendString('Z', _outboundChrs, 10, pendingCount))
                    {
                        _device.WriteString(_sendStr.ToString());
                        _sendStr.Remove(0, _sendStr.Length);
                    }

                    // Bytes are read only while replies are still owed, and at most rxBytes
                    // characters are requested.
                    if (lineStatus.rxBytes > 0 && _expectedInboundRemaining > 0)
                    {
                        string received = _device.ReadMaxString((int)lineStatus.rxBytes);
                        int nackCount = 0;

                        // Counts every 'N' in the chunk; a chunk "12N" of three characters lowers
                        // the owed count by 3 and raises it by 1, a net drop of 2.
                        if (received.Contains("N"))
                        {
                            int start = 0;
                            int index = -1;

                            do
                            {
                                index = received.IndexOf('N', start);
                                if (index != -1)
                                {
                                    ++nackCount;
                                    start = index + 1;
                                }
                            } while (index != -1 && index < received.Length);
                        }

                        _expectedInboundRemaining -= received.Length;
                        _expectedInboundRemaining += nackCount;

                        queueChars(_inboundChrs, received);
                    }

                    // A complete reply finishes the oldest waiting operation, so replies must
                    // arrive in the order the commands were sent.
                    if (_inboundChrs.Contains('\n'))
                    {
                        string response = dequeueToNextChar('\n', _inboundChrs);
                        CommandOperation op = _waitingForResponseRequests.Dequeue();
                        op.HandleResponseString(response);
                    }

                    if (noPending)
                    {
                        // The worker marks itself idle and pauses only when a client is waiting
                        // and every queue and the owed-reply count are empty; this is the flag
                        // WaitForAll and PauseProcessor wait on.
                        if (_clientWaiting && _pendingRequests.Count == 0 && _waitingForResponseRequests.Count == 0 &&
                            _outboundChrs.Count == 0 && _inboundChrs.Count == 0 && _expectedInboundRemaining == 0)
                        {
                            _idle = true;
                            _pause = true;
                        }
                    }
                }
            }

            /// <summary>
            /// The thread starts paused, and _device stays null until ContinueProcessor supplies
            /// it; the loop reads _device.LineStatus on every pass once unpaused.
            /// </summary>
            public void Start()
            {
                _processorThread = new Thread(new ThreadStart(processorThread));
                _processorThread.Priority = ThreadPriority.BelowNormal;
                _pause = true;
                _exitThread = false;
                _processorThread.Start();
            }

            /// <summary>
            /// Returns once _idle is true, which the worker sets only in its idle branch.
            /// </summary>
            public void PauseProcessor()
            {
                _pause = true;

                while (!_idle)
                {
                }
            }

            /// <summary>
            /// Stores the device and clears the idle and waiting flags before clearing _pause, so
            /// the worker never resumes with stale flags or without a device.
            /// </summary>
            public void ContinueProcessor(USBDevice dev)
            {
                Debug.Assert(dev != null);

                _device = dev;
                _idle = false;
                _clientWaiting = false;
                _pause = false;
            }

            /// <summary>
            /// The worker sees _exitThread only at the top of its loop; if it has not finished
            /// within 5000 ms the thread is aborted.
            /// </summary>
            public void Stop()
            {
                _exitThread = true;

                if (!_processorThread.Join(5000))
                {
                    _processorThread.Abort();
                }
            }

            /// <summary>
            /// Thread-safe with the worker through the queue lock; any exception from the enqueue
            /// is caught and dropped, so the caller gets no signal of it.
            /// </summary>
            public void SubmitRequest(CommandOperation op)
            {
                try
                {
                    lock (_pendingRequests)
                    {
                        _pendingRequests.Enqueue(op);
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Marks the client as waiting, which lets the worker flush short batches, then spins
            /// until the worker reports idle or exit is requested.
            /// </summary>
            public void WaitForAll()
            {
                _clientWaiting = true;

                while (!_exitThread && !_idle)
                {
                }
            }
        }

        /// <summary>
        /// Only resolves the page; the dictionaries stay empty and the cached register references
        /// stay null until Rebuild runs.
        /// </summary>
        public PagePropertyBag(IPageRef pageRef)
        {
            _pageRef = pageRef;
            _page = ObjectFactory.GetInstance<IPhysicalPageRegirsty>().GetPage(pageRef);
        }

        /// <summary>
        /// Rebuilds from the bag's own dictionary, re-running the handler, write-order, spec and
        /// optional clean steps.
        /// </summary>
        public void Rebuild(bool markClean)
        {
            Rebuild(mFieldValues, markClean);
        }

        /// <summary>
        /// Always applies the device-specific fixups after copying.
        /// </summary>
        public void CopyAllValuesFrom(Dictionary<string, FieldValuePair> fieldValues)
        {
            CopyAllValuesFrom(fieldValues, true);
        }

        /// <summary>
        /// Copies by register name; names the source has that this bag lacks are skipped, and
        /// momentary destinations keep their own values. The fixups then rewrite the destination
        /// from the source value. ON_OFF_CONFIG on a 2978 Rev2_0 or a 2974 gets bit 0x02 forced on
        /// (0x18 becomes 0x1A). MFR_CONFIG_ALL_OBDEREN2978 keeps only bit 0x01 whenever the
        /// configured 2978 revision is not Rev2_0 (0x8F becomes 0x01). The fixups run for momentary
        /// destinations too.
        /// </summary>
        public void CopyAllValuesFrom(Dictionary<string, FieldValuePair> fieldValues, bool fixupValues)
        {
            foreach (FieldValuePair fvpSource in fieldValues.Values)
            {
                if (mFieldValues.ContainsKey(fvpSource.FieldInformation.Name))
                {
                    FieldValuePair fvpDest = mFieldValues[fvpSource.FieldInformation.Name];
                    if (fvpDest != null)
                    {
                        if (!fvpDest.IsMomentary)
                        {
                            fvpDest.CopyValueFrom(fvpSource);
                        }

                        if (fixupValues)
                        {
                            if (fvpSource.PmbusCommand.Equals(QuanelinPmbusCommand.ON_OFF_CONFIG) && ((AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978 && AppPreferences.Instance.SingleSupportedObderen2978Rev == eObderen2978Rev.Obderen2978Rev2_0) || AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974))
                            {
                                fvpDest.CurrentValue.ByteValue = (byte)(fvpSource.CurrentValue.ByteValue | (byte)0x02);
                            }
                            else if (fvpSource.FieldInformation.Name == QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2978.Name && AppPreferences.Instance.SingleSupportedObderen2978Rev != eObderen2978Rev.Obderen2978Rev2_0)
                            {
                                fvpDest.CurrentValue.ByteValue = (byte)(fvpSource.CurrentValue.ByteValue & (byte)0x01);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refills the command-code lookup from the current dictionary; Rebuild calls it after
        /// adopting a new dictionary.
        /// </summary>
        private void mRebuildCmdLookup()
        {
            mCmdFieldValues.Clear();

            foreach (KeyValuePair<string, FieldValuePair> fvpPair in mFieldValues)
            {
                FieldValuePair fvp = fvpPair.Value;

                if (!fvp.IsMomentary && !fvp.IsReadOnly && fvp.HasRealCommand)
                {
                    Debug.Assert(!mCmdFieldValues.ContainsKey(fvp.PmbusCommand.Command));
                    mCmdFieldValues.Add(fvp.PmbusCommand.Command, fvp);
                }
            }
        }

        /// <summary>
        /// Adopts the caller's dictionary and claims every pair for this bag through WorkingModes,
        /// rebuilds the command lookup, re-hooks the grid events, resets the write-order lists,
        /// then clears and rebuilds every PropertySpec. With markClean true every pair's changed
        /// flag is reset as the last step.
        /// </summary>
        public void Rebuild(Dictionary<string,FieldValuePair> fieldValues, bool markClean)
        {
            mFieldValues = fieldValues;

            foreach (KeyValuePair<String, FieldValuePair> pair in fieldValues)
            {
                pair.Value.WorkingModes = this;
                ((FieldValuePair)mFieldValues[pair.Key]).CurrentValue.CopyFrom(pair.Value.CurrentValue);
            }

            mRebuildCmdLookup();

            // Rebuild runs again for the same bag, so the handlers are taken off before they are
            // put on; otherwise each edit would run once per earlier Rebuild.
            GetValue -= new PropertySpecEventHandler(mBag_GetValue);
            SetValue -= new PropertySpecEventHandler(mBag_SetValue);
            GetValue += new PropertySpecEventHandler(mBag_GetValue);
            SetValue += new PropertySpecEventHandler(mBag_SetValue);

            // Rebuilds both write-order lists from scratch, so repeated Rebuild calls do not pile
            // up duplicate names.
            mSetupCriticalWriteOrders();

            // Properties is emptied before mSetupBag adds specs again, so a repeated Rebuild does
            // not duplicate entries in the grid.
            Properties.Clear();
            mSetupBag();

            if (markClean)
            {
                MarkAllClean();
            }
        }

        /// <summary>
        /// Names listed here are skipped by the middle pass of both write methods; names absent
        /// from the dictionary are skipped by the TryGetValue in the first and last passes.
        /// </summary>
        private void mSetupCriticalWriteOrders()
        {
            mLastToWrite.Clear();
            mFirstToWrite.Clear();

            mLastToWrite.Add(QuanelinPmbusCommand.VOUT_MAX.Name);
            mLastToWrite.Add(QuanelinPmbusCommand.MFR_I2C_BASE_ADDRESS_OBDEREN2978.Name);
            mLastToWrite.Add(QuanelinPmbusCommand.MFR_ADDRESS_OBDEREN3880.Name);
            mLastToWrite.Add(QuanelinPmbusCommand.MFR_ADDRESS_OBDEREN3880MPW.Name);

            mFirstToWrite.Add(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2978.Name);
            mFirstToWrite.Add(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2974.Name);
            mFirstToWrite.Add(QuanelinPmbusCommand.MFR_RAIL_ADDRESS_OBDEREN3880.Name);
            mFirstToWrite.Add(QuanelinPmbusCommand.MFR_CHANNEL_ADDRESS_OBDEREN3880.Name);
        }

        public FieldValuePair LastSelected
        {
            get { return mLastSelected; }
            set 
            {
                mLastSelected = value;
            }
        }

        /// <summary>
        /// For standard PMBus devices the dictionary indexer resolves the special registers first
        /// and throws KeyNotFoundException if any expected name is missing. Then each non-momentary
        /// pair becomes a PropertySpec named after the register, typed by the command's UI data
        /// type and filed under the pair's category.
        /// </summary>
        private void mSetupBag()
        {
            //If the device is a standard pmbus device, record the references to some of the field values.

            if (AppPreferences.Instance.IsStandardPmbusDevice)
            {
                _voutModeValue = mFieldValues[QuanelinPmbusCommand.VOUT_MODE.Name];

                if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978)
                {
                    _mfrConfigValue = mFieldValues[QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978.Name];
                }
                else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974)
                {
                    _mfrConfigValue = mFieldValues[QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2974.Name];
                }

                if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880)
                {
                    _ioutScaleValue = mFieldValues[QuanelinPmbusCommand.IOUT_CAL_GAIN.Name];

                    if (AppPreferences.Instance.SingleSupportedObderen3880Rev == eObderen3880Rev.Obderen3880Rev2_0)
                    {
                        _mfrConfigValue = mFieldValues[QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880.Name];
                        _mfrPwmModeValueObderen3880 = mFieldValues[QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880.Name];
                    }
                }

                _voutValue = mFieldValues[QuanelinPmbusCommand.VOUT_COMMAND.Name];
            }

            foreach (FieldValuePair fvp in mFieldValues.Values)
            {
                if (!fvp.IsMomentary)
                {
                    Type type = fvp.PmbusCommand.UITypeConverter;

                    PropertySpec spec = new PropertySpec(fvp.FieldInformation.Name, fvp.PmbusCommand.UIDataType.AssemblyQualifiedName, fvp.Category);
                    List<Attribute> attrs = new List<Attribute>();

                    if (fvp.FieldInformation.Name == "VOUT_COMMAND")
                    {
                        spec.DefaultValue = 4.2;
                    }

                    // The pair's own attributes win; only when it has none are the project's
                    // master field attributes used instead, and then only if that entry and its
                    // list exist.
                    if (fvp.Attributes != null)
                    {
                        attrs.AddRange(fvp.Attributes);
                    }
                    else
                    {
                        IProjectConfigState projectConfig = ObjectFactory.GetInstance<IProjectConfigState>();
                        OBDEREN.PRINOMEX.Domain.ProjectConfigState.CustomFieldInfo projectFieldInfo = projectConfig.GetMasterFieldInfo(fvp.FieldInformation.Name);
                        if (projectFieldInfo != null && projectFieldInfo.Attributes != null)
                        {
                            attrs.AddRange(projectFieldInfo.Attributes);
                        }
                    }

                    // MfrDescriptionAttribute entries are turned into plain DescriptionAttribute
                    // only for the configured mfr type; entries for other types add no
                    // description.
                    if (fvp.Attributes != null)
                    {
                        foreach (Attribute a in fvp.Attributes)
                        {
                            if (a is MfrDescriptionAttribute)
                            {
                                MfrDescriptionAttribute mda = a as MfrDescriptionAttribute;

                                if (mda.MfrType == AppPreferences.Instance.SingleSupportedMfrType)
                                {
                                    attrs.Add(new DescriptionAttribute((a as MfrDescriptionAttribute).Description));
                                }
                            }
                        }
                    }

                    if (type != null)
                    {
                        spec.ConverterTypeName = fvp.PmbusCommand.UITypeConverter.AssemblyQualifiedName;
                    }

                    // Momentary pairs never reach this point, so in practice only IsReadOnly
                    // decides whether the grid shows the value as read-only.
                    if (fvp.IsReadOnly || fvp.IsMomentary)
                    {
                        attrs.Add(ReadOnlyAttribute.Yes);
                    }

                    // Categories.SortOrder returns -1 for an unordered category, which gets no
                    // SortedCategoryAttribute.
                    if (Categories.SortOrder(fvp.Category) != -1)
                    {
                        attrs.Add(new SortedCategoryAttribute(fvp.Category, Categories.SortOrder(fvp.Category)));
                    }

                    // Fault-response registers that FaultResponseDefinitions reports as not
                    // deglitched for this mfr type get their DeglitchCount sub-property hidden.
                    if (fvp.PmbusCommand.IsFaultResponse)
                    {
                        bool isDeglitchable = FaultResponseDefinitions.IsDeglitched(AppPreferences.Instance.SingleSupportedMfrType, fvp.PmbusCommand);

                        if(!isDeglitchable)
                        {
                            attrs.Add(new PropertyHideAttribute("DeglitchCount"));
                        }
                    }

                    spec.Attributes = attrs.ToArray();

                    // Momentary pairs are already excluded, so only hidden status pairs are built
                    // but left out of Properties.
                    if (fvp.IsMomentary || fvp.IsHiddenStatus)
                    {
                    }
                    else
                    {
                        Properties.Add(spec);
                    }
                }
            }
        }

        /// <summary>
        /// Setting the list clears mStartedCommand, so the next StartCommand counts the new list.
        /// </summary>
        public static List<PagePropertyBag> CurrentBags
        {
            get { return mCurrentBags; }
            set 
            {
                mStartedCommand = false;
                mCurrentBags = value; 
            }
        }

        public IPageRef PageRef
        {
            get { return _pageRef; }
        }

        /// <summary>
        /// Decodes VOUT_COMMAND as Linear16 using the VOUT_MODE exponent; as the PMBus Linear16
        /// form, a raw word of 0x2000 with exponent -12 gives 8192 × 2^-12 = 2.0. Both references
        /// must have been set.
        /// </summary>
        public float VoutValue
        {
            get { return _voutValue.CurrentValue.GetLinearFloatValue16(VoutExponentValue); }
        }

        /// <summary>
        /// Returns true if MFR_PWM_MODE indicates the high current limit range, else false.
        /// </summary>
        public bool ILimitUsesHighRangeObderen3880
        {
            // Reads the cached MFR_PWM_MODE reference, which mSetupBag sets only for 3880 Rev2_0
            // and AddMfrPwmModeObderen3880 can set directly.
            get { return _mfrPwmModeValueObderen3880.CurrentValue.PwmModeObderen3880Value.ILIMIT_USES_HI_RANGE; }
        }

        /// <summary>
        /// Returns floating point IOUT_CAL_GAIN value (linear 5:11 format)
        /// </summary>
        public float IOutScaleValue
        {
            // Requires _ioutScaleValue, set by mSetupBag for the 3880 type or by
            // AddIOutScaleValue.
            get { return _ioutScaleValue.CurrentValue.LinearFloatValue5_11; }
        }

        /// <summary>
        /// Read through the 2978 view of the cached MFR config value; VerifyPagedValues uses it
        /// through WorkingModes to decide whether MFR_DAC is compared.
        /// </summary>
        public QuanelinObderen2978MfrConfigDataValue.eDacMode DacMode
        {
            get { return _mfrConfigValue.CurrentValue.MfrConfigObderen2978Value.dac_mode; }
        }

        /// <summary>
        /// Gets or sets the VOUT exponent value
        /// </summary>
        public int VoutExponentValue
        {
            get { return _voutModeValue.CurrentValue.VOutExponentValue; }
            set { _voutModeValue.CurrentValue.VOutExponentValue = value; }
        }

        public FieldValuePair.eFloatFormat VoltageFormat
        {
            // Only the 2978 type can report Linear5_11, and only when adc_hires is set in the
            // cached MFR config; every other type reports Linear16.
            get
            {
                if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978)
                {
                    return _mfrConfigValue.CurrentValue.MfrConfigObderen2978Value.adc_hires == true ? FieldValuePair.eFloatFormat.Linear5_11 : FieldValuePair.eFloatFormat.Linear16;
                }
                else
                {
                    return FieldValuePair.eFloatFormat.Linear16;
                }
            }
        }

        public bool StatusIsKnown
        {
            get { return _statusIsKnown;}
        }

        /// <summary>
        /// Decoded from cached values only. For standard devices, once STATUS_WORD reports a fault,
        /// the VOUT and POWER_GOOD_NEGATED bits are masked off, and each summary bit whose detail
        /// register holds only warnings is cleared before the word is re-tested. If the only
        /// flagged summary bit is TEMPERATURE and STATUS_TEMP holds only warnings, that bit is
        /// cleared and the rebuilt word decides the result. 293x devices use HISTORY_WORD; any
        /// other device reports false.
        /// </summary>
        public bool AnyFaults
        {
            get
            {
                bool anyFaults = false;

                if (AppPreferences.Instance.IsStandardPmbusDevice)
                {
                    StatusWord status = StatusWord.Create(mFieldValues[QuanelinPmbusCommand.STATUS_WORD.Name].CurrentValue.WordValue.EntireWord);

                    if (status.AnyFaults)
                    {
                        anyFaults = true;

                        bool vout = false;
                        bool temp = false;
                        bool input = false;
                        bool cml = false;
                        bool specific = false;

                        //just use apply a mask to remove the statuses we know represent warnings to the MUI
                        StatusWordHigh.eStatusWord wordValue = (StatusWordHigh.eStatusWord)mFieldValues[QuanelinPmbusCommand.STATUS_WORD.Name].CurrentValue.WordValue.EntireWord;
                        //Remove VOUT BIT and PGOOD_N
                        wordValue = wordValue & ~(StatusWordHigh.eStatusWord.VOUT | StatusWordHigh.eStatusWord.POWER_GOOD_NEGATED);

                        if (status.VOut)
                        {
                            StatusVOut sv = StatusVOut.Create(mFieldValues[QuanelinPmbusCommand.STATUS_VOUT.Name].CurrentValue.ByteValue);
                            vout = sv.AnyFaults;
                            //Remove VOUT if it only contains warnings
                            if (!vout)
                            {
                                // VOUT itself is already masked off above; this clears VOUT_OV
                                // when STATUS_VOUT holds warnings only.
                                wordValue = wordValue & ~StatusWordHigh.eStatusWord.VOUT_OV;
                            }
                        }
                        if (status.Temperature)
                        {
                            StatusTemperature sv = StatusTemperature.Create(mFieldValues[QuanelinPmbusCommand.STATUS_TEMP.Name].CurrentValue.ByteValue);
                            temp = sv.AnyFaults;
                            //Remove TEMPERATURE if it only contains warnings
                            if (!temp)
                            {
                                wordValue = wordValue & ~StatusWordHigh.eStatusWord.TEMPERATURE;
                            }
                        }
                        if (status.Input)
                        {
                            StatusInput sv = StatusInput.Create(mFieldValues[QuanelinPmbusCommand.STATUS_INPUT.Name].CurrentValue.ByteValue);
                            input = sv.AnyFaults;
                            //Remove INPUT if it only contains warnings
                            if (!input)
                            {
                                wordValue = wordValue & ~StatusWordHigh.eStatusWord.INPUT;
                            }
                        }
                        if (status.IOutPOut)
                        {
                            // STATUS_IOUT is consulted only when the dictionary has it; without it
                            // the IOUT_POUT bit stays as read.
                            if (mFieldValues.ContainsKey(QuanelinPmbusCommand.STATUS_IOUT.Name))
                            {
                                StatusIOut sv = StatusIOut.Create(mFieldValues[QuanelinPmbusCommand.STATUS_IOUT.Name].CurrentValue.ByteValue);
                                cml = sv.AnyFaults;
                                //Remove IOUTPOUT if it only contains warnings
                                if (!cml)
                                {
                                    wordValue = wordValue & ~StatusWordHigh.eStatusWord.IOUT_POUT;
                                }
                            }
                        }
                        if (status.Mfr)
                        {
                            if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978)
                            {
                                StatusMfrSpecificObderen2978 sv = StatusMfrSpecificObderen2978.Create(mFieldValues[QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN2978.Name].CurrentValue.ByteValue);
                                specific = sv.AnyFaults;
                                //Remove MFR_SPECIFIC if it only contains warnings
                                if (!specific)
                                {
                                    wordValue = wordValue & ~StatusWordHigh.eStatusWord.MFR;
                                }
                            }
                            else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974)
                            {
                                StatusMfrSpecificObderen2974 sv = StatusMfrSpecificObderen2974.Create(mFieldValues[QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN2974.Name].CurrentValue.ByteValue);
                                specific = sv.AnyFaults;
                                //Remove MFR_SPECIFIC if it only contains warnings
                                if (!specific)
                                {
                                    wordValue = wordValue & ~StatusWordHigh.eStatusWord.MFR;
                                }
                            }
                            else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880)
                            {
                                // Rev1_0 reads the register named ...OBDEREN3880MPW and Rev2_0 the
                                // plain 3880 one; any other revision throws
                                // NotImplementedException.
                                switch (AppPreferences.Instance.SingleSupportedObderen3880Rev)
                                {
                                    case eObderen3880Rev.Obderen3880Rev1_0:
                                        {
                                            StatusMfrSpecificObderen3880 sv = StatusMfrSpecificObderen3880.Create(mFieldValues[QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880MPW.Name].CurrentValue.ByteValue);
                                            specific = sv.AnyFaults;

                                            break;
                                        }
                                    case eObderen3880Rev.Obderen3880Rev2_0:
                                        {
                                            StatusMfrSpecificObderen3880_Rev2_0 sv = StatusMfrSpecificObderen3880_Rev2_0.Create(mFieldValues[QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880.Name].CurrentValue.ByteValue);
                                            specific = sv.AnyFaults;

                                            break;
                                        }
                                    default:
                                        throw new NotImplementedException();
                                }
                                //Remove MFR_SPECIFIC if it only contains warnings
                                if (!specific)
                                {
                                    wordValue = wordValue & ~StatusWordHigh.eStatusWord.MFR;
                                }
                            }
                        }

                        // The masked word is decoded again, so the result reflects only the bits
                        // left after the warning-only clears.
                        StatusWord sw = StatusWord.Create((ushort)wordValue);

                        anyFaults = sw.AnyFaults;
                    }
                }

                //special case for driver 2933 since it only supports a portion of the standard pmbus commands.
                else if (AppPreferences.Instance.Is293xDevice)
                {
                    // Only HISTORY_WORD is decoded for this family; the detail registers are not
                    // consulted.
                    StatusWordObderen2933 status = StatusWordObderen2933.Create(mFieldValues[QuanelinPmbusCommand.HISTORY_WORD_OBDEREN2933.Name].CurrentValue.WordValue.EntireWord);
                    anyFaults = status.AnyFaults;
                }

                return anyFaults;
            }
        }

        /// <summary>
        /// For standard devices the result is an OR of detail-register warnings and the power-good
        /// pin, all from cached values. STATUS_VOUT, STATUS_TEMP and STATUS_IOUT are consulted only
        /// when their summary bit is set in STATUS_WORD; STATUS_INPUT is always read. Any other
        /// device except the 293x family reports false.
        /// </summary>
        public bool AnyWarns
        {
            get 
            {
                bool anyWarns = false;

                if (AppPreferences.Instance.IsStandardPmbusDevice)
                {
                    StatusWord statusWord = StatusWord.Create(mFieldValues[QuanelinPmbusCommand.STATUS_WORD.Name].CurrentValue.WordValue.EntireWord);
                    anyWarns = statusWord.AnyFaults || statusWord.AnyWarns;

                    bool temp = false;
                    bool mfrSpecific = false;
                    bool common = false;
                    bool cml = false;
                    // Starts true so that types without an MFR_PADS register never add a warning
                    // through the power-good pin.
                    bool pgoodDeGlitchShowedFault = true;

                    bool vout = false;
                    bool input = false;

                    bool obderen2978 = AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978;
                    bool obderen2974 = AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974;
                    bool obderen3880 = AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880;
                    
                    if (obderen2978)
                    {
                        Obderen2978MfrStatusPads obderen2978MfrStatusPads = Obderen2978MfrStatusPads.Create(mFieldValues[QuanelinPmbusCommand.MFR_PADS_OBDEREN2978.Name].CurrentValue.WordValue.EntireWord);
                        pgoodDeGlitchShowedFault = obderen2978MfrStatusPads.PWRGDB_DG;
                    }
                    else if (obderen2974)
                    {
                        Obderen2974MfrStatusPads obderen2974MfrStatusPads = Obderen2974MfrStatusPads.Create(mFieldValues[QuanelinPmbusCommand.MFR_PADS_OBDEREN2974.Name].CurrentValue.WordValue.EntireWord);
                        pgoodDeGlitchShowedFault = obderen2974MfrStatusPads.PWRGDB_DG;
                    }

                    if (obderen2978)
                    {
                        StatusMfrSpecificObderen2978 statusMfrSpecific = StatusMfrSpecificObderen2978.Create(mFieldValues[QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN2978.Name].CurrentValue.ByteValue);
                        mfrSpecific = statusMfrSpecific.AnyWarns;
                    }
                    else if (obderen2974)
                    {
                        StatusMfrSpecificObderen2974 statusMfrSpecific = StatusMfrSpecificObderen2974.Create(mFieldValues[QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN2974.Name].CurrentValue.ByteValue);
                        mfrSpecific = statusMfrSpecific.AnyWarns;
                    }
                    else if (obderen3880)
                    {
                        switch (AppPreferences.Instance.SingleSupportedObderen3880Rev)
                        {
                            case eObderen3880Rev.Obderen3880Rev1_0:
                                {
                                    StatusMfrSpecificObderen3880 sv = StatusMfrSpecificObderen3880.Create(mFieldValues[QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880MPW.Name].CurrentValue.ByteValue);
                                    mfrSpecific = sv.AnyWarns;

                                    break;
                                }
                            case eObderen3880Rev.Obderen3880Rev2_0:
                                {
                                    StatusMfrSpecificObderen3880_Rev2_0 sv = StatusMfrSpecificObderen3880_Rev2_0.Create(mFieldValues[QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880.Name].CurrentValue.ByteValue);
                                    mfrSpecific = sv.AnyWarns;

                                    break;
                                }
                            default:
                                throw new NotImplementedException();
                        }
                    }

                    if (statusWord.VOut)
                    {
                        StatusVOut statusVOut = StatusVOut.Create(mFieldValues[QuanelinPmbusCommand.STATUS_VOUT.Name].CurrentValue.ByteValue);
                        vout = statusVOut.AnyWarns;
                    }

                    if (statusWord.Temperature)
                    {
                        StatusTemperature statusTemperature = StatusTemperature.Create(mFieldValues[QuanelinPmbusCommand.STATUS_TEMP.Name].CurrentValue.ByteValue);
                        temp = statusTemperature.AnyWarns;
                    }

                    if (statusWord.IOutPOut && mFieldValues.ContainsKey(QuanelinPmbusCommand.STATUS_IOUT.Name))
                    {
                        StatusIOut statusIOut = StatusIOut.Create(mFieldValues[QuanelinPmbusCommand.STATUS_IOUT.Name].CurrentValue.ByteValue);
                        cml = statusIOut.AnyWarns;
                    }

                    bool hasMfrCommonFault = false;
                    // MFR_COMMON is read for every 2974 and 3880 and for the 2978 except Rev1_0
                    // and Rev1_1; AllFaultsAndWarns uses a narrower rule for the 3880.
                    if (obderen2978 || obderen2974 || obderen3880)
                    {
                        hasMfrCommonFault = true;
                        if (obderen2978)
                        {
                            if (AppPreferences.Instance.SingleSupportedObderen2978Rev == eObderen2978Rev.Obderen2978Rev1_0 || AppPreferences.Instance.SingleSupportedObderen2978Rev == eObderen2978Rev.Obderen2978Rev1_1)
                            {
                                hasMfrCommonFault = false;
                            }
                        }
                    }

                    if (hasMfrCommonFault)
                    {
                        MfrCommon mfrCommon = MfrCommon.Create(mFieldValues[QuanelinPmbusCommand.MFR_COMMON.Name].CurrentValue.ByteValue);
                        common = mfrCommon.AnyWarns;
                    }

                    StatusInput statusInput = StatusInput.Create(mFieldValues[QuanelinPmbusCommand.STATUS_INPUT.Name].CurrentValue.ByteValue);
                    input = statusInput.AnyWarns;

                    // Same as ORing all terms: a false PWRGDB_DG pin or any warning gives true,
                    // and otherwise the STATUS_IOUT warning decides.
                    anyWarns = !pgoodDeGlitchShowedFault || mfrSpecific || vout || temp || input || common ? true : cml;
                }
                else if (AppPreferences.Instance.Is293xDevice)
                {
                    StatusWordObderen2933 status = StatusWordObderen2933.Create(mFieldValues[QuanelinPmbusCommand.HISTORY_WORD_OBDEREN2933.Name].CurrentValue.WordValue.EntireWord);
                    anyWarns = status.AnyWarns;
                }

                return anyWarns; 
            }
        }

        /// <summary>
        /// Both summary methods decode the same cached registers on every call, so they return
        /// identical flags.
        /// </summary>
        public IStatusSummary GetStatusByteSummary()
        {
            StatusSummary summary = new StatusSummary(AnyFaults, AnyWarns);
            return summary;
        }

        public IStatusSummary GetStatusWordSummary()
        {
            StatusSummary summary = new StatusSummary(AnyFaults, AnyWarns);
            return summary;
        }

        public IEnumerable<FieldValuePair> AllCurrentValues
        {
            get { return (mFieldValues.Values); }
        }

        /// <summary>
        /// Only the first call after CurrentBags is set records the bag count; later calls do
        /// nothing until CurrentBags is assigned again.
        /// </summary>
        public static void StartCommand()
        {
            if (!mStartedCommand && mCurrentBags != null)
            {
                mBagCount = mCurrentBags.Count;
                mStartedCommand = true;
            }
        }

        /// <summary>
        /// While a command is started, each call lowers the shared count by one.
        /// </summary>
        public static void EndCommand()
        {
            if (mStartedCommand && mCurrentBags != null)
            {
                if (--mBagCount == 0)
                {
                }
            }
        }

        /// <summary>
        /// Grid SetValue handler. The indexer throws KeyNotFoundException for an unknown property
        /// name; the null check only guards a null entry. VOUT_COMMAND is converted by the pair's
        /// own SetCommandValueFromUI, every other register by the UI-type conversion, with the old
        /// value kept for the 3880 comparisons below. The pair is then marked changed and selected,
        /// and Dirty is raised.
        /// </summary>
        public void mBag_SetValue(object sender, PropertySpecEventArgs e)
        {
            FieldValuePair fvp = mFieldValues[e.Property.Name];
            
            if (fvp != null)
            {
                StartCommand();

                if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_COMMAND))
                {
                    fvp.SetCommandValueFromUI(e.Value);
                }
                else
                {
                    PmBusDataValue oldVal = new PmBusDataValue(fvp.CurrentValue);

                    fvp.CurrentValue.ConvertFromFromUIType(fvp.PmbusCommand, fvp.WorkingModes, e.Value);
                    if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE))
                    {
                        // Only the 2978 before Rev2_0 mirrors the VOUT_UV fault response into
                        // TON_MAX_FAULT_RESPONSE.
                        bool oldObderen2978 = AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978 && AppPreferences.Instance.SingleSupportedObderen2978Rev < eObderen2978Rev.Obderen2978Rev2_0;

                        if (oldObderen2978)
                        {
                            PmBusDataValue myVal = new PmBusDataValue(fvp.CurrentValue);
                            // Clears the low three bits of the mirrored copy, so 0xBF becomes
                            // 0xB8.
                            myVal.ByteValue = (byte)(myVal.ByteValue & (byte)0xf8);

                            PropertySpecEventArgs e2 = new PropertySpecEventArgs(GetProperty(QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE.Name), myVal);

                            // Going through the handler again gives TON_MAX_FAULT_RESPONSE its own
                            // changed flag and Dirty event; GetProperty must find its spec.
                            mBag_SetValue(this, e2);

                        }
                    }

                    //For 3880
                    //Because of Scaling issues, we just clip the value each time the PWM Mode is changed
                   if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880))
                    {
                        // Clipping follows only a change of the ILIMIT range bit, not any other
                        // PWM mode bit; an IOUT_CAL_GAIN edit clips only when its word changed,
                        // and every IOUT_OC_FAULT_LIMIT edit clips.
                        if(oldVal.PwmModeObderen3880Value.ILIMIT_USES_HI_RANGE != fvp.CurrentValue.PwmModeObderen3880Value.ILIMIT_USES_HI_RANGE)
                        {
                            clipToILimitChoice();
                        }
                    }
                    else if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.IOUT_CAL_GAIN))
                    {
                        if (oldVal.WordValue.EntireWord != fvp.CurrentValue.WordValue.EntireWord)
                        {
                            clipToILimitChoice();
                        }
                    }
                    else if(fvp.PmbusCommand.Equals(QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT))
                    {
                        clipToILimitChoice();
                    }
                }

                EndCommand();

                fvp.Changed = true;

                mLastSelected = fvp;
                if (Dirty != null)
                {
                    Dirty(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// For 3880 Rev2_0 only. Snaps IOUT_OC_FAULT_LIMIT to the largest choice not above the
        /// current value rounded to three places, or to the first choice if the value is below all
        /// of them; the loop stops at the first larger entry, so the list must be ascending. With
        /// choices 10, 15, 20: 17.4999 rounds to 17.5 and gives 15, 5 gives 10, 25 gives 20. An
        /// empty list throws IndexOutOfRangeException.
        /// </summary>
        public void clipToILimitChoice()
        {
            if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880 && AppPreferences.Instance.SingleSupportedObderen3880Rev == eObderen3880Rev.Obderen3880Rev2_0)
            {
                float[] choiceList = Obderen3880ILimitInfo.GetILimitChoiceList(this);

                float curVal = choiceList[0];

                float oldVal = GetFieldValue(QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT.Name).CurrentValue.LinearFloatValue5_11;
                oldVal = (float)Math.Round(oldVal, 3);

                foreach (float f in choiceList)
                {
                    if (f > oldVal)
                    {
                        break;
                    }
                    curVal = f;
                }

                // UpdateValue marks the limit changed but neither raises Dirty nor clips again, so
                // this cannot loop.
                UpdateValue(QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT.Name, curVal);
            }
        }

        /// <summary>
        /// For 3880 Rev2_0 only: sets the limit to the lowest choice from Obderen3880ILimitInfo,
        /// whatever it was before.
        /// </summary>
        public void clipILimit()
        {
            if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880 && AppPreferences.Instance.SingleSupportedObderen3880Rev == eObderen3880Rev.Obderen3880Rev2_0)
            {
                bool ilimUsesHighRange = ILimitUsesHighRangeObderen3880;

                float curVal = Obderen3880ILimitInfo.MinChoice(this);

                UpdateValue(QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT.Name, curVal);
            }
        }

        /// <summary>
        /// Copies a raw value, then lets the pair constrain it for the configured mfr type; unlike
        /// UpdateValue it raises Dirty. An unknown name throws KeyNotFoundException from the
        /// indexer.
        /// </summary>
        public void CopyValueFrom(string propName, PmBusDataValue val)
        {
            FieldValuePair fvp = mFieldValues[propName];
            
            if (fvp != null)
            {
                StartCommand();
                fvp.CurrentValue.CopyFrom(val);
                fvp.ConstrainValue(AppPreferences.Instance.SingleSupportedMfrType);
                EndCommand();
                fvp.Changed = true;

                mLastSelected = fvp;
                if (Dirty != null)
                {
                    Dirty(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Grid GetValue handler. The value shown is converted from the stored raw value on each
        /// call.
        /// </summary>
        public void mBag_GetValue(object sender, PropertySpecEventArgs e)
        {
            mLastTime = DateTime.Now;

            FieldValuePair fvp = mFieldValues[e.Property.Name];
            
            if (fvp != null)
            {
                if (fvp.FieldInformation.Name == QuanelinPmbusCommand.MFR_DAC_OBDEREN2978.Name)
                {
                    // Masks the stored MFR_DAC word to its low ten bits in place on every read, so
                    // 0x1234 becomes 0x0234 in memory, not only on screen.
                    fvp.CurrentValue.WordValue.EntireWord = (ushort)(fvp.CurrentValue.WordValue.EntireWord & 0x3ff);
                }

                if (fvp.FieldInformation.Name == QuanelinPmbusCommand.IOUT_CAL_GAIN.Name)
                {
                    if (fvp.CurrentValue.LinearFloatValue5_11 == 1.0)
                    {
                        Console.Write("1");
                    }
                }

                e.Value = fvp.CurrentValue.ConvertToUIType(fvp.PmbusCommand, fvp.WorkingModes);

                // Telemetry other than block reads is rounded to the configured number of decimal
                // places; a UInt16 result is left as is, and the unboxing cast expects any other
                // result to be a float.
                if(fvp.IsTelemetry && fvp.PmbusCommand.DataType != PmBusDataValue.eDataType.ByteBlockRead)
                {
                    if (e.Value.GetType() != typeof(UInt16))
                    {
                        float val = (float)e.Value;
                        e.Value = (float)Math.Round(val, AppPreferences.Instance.NumberOfTelemetryDecimalPlaces);
                    }
                }
            }
        }

        /// <summary>
        /// Converts and stores a UI value and marks it changed, with no clipping, no Dirty event
        /// and no StartCommand bracket; clipToILimitChoice relies on this.
        /// </summary>
        public void UpdateValue(string propertyName, object value)
        {
            FieldValuePair fvp = mFieldValues[propertyName];
            if(fvp != null)
            {
                fvp.CurrentValue.ConvertFromFromUIType(fvp.PmbusCommand, fvp.WorkingModes, value);
                fvp.Changed = true;

                mLastSelected = fvp;
            }

        }

        /// <summary>
        /// Returns the stored PmBusDataValue itself; an unknown name throws KeyNotFoundException.
        /// </summary>
        public override object GetCurrentValue(string name)
        {
            return mFieldValues[name].CurrentValue;
        }

        /// <summary>
        /// Returns null when no spec has that name.
        /// </summary>
        public PropertySpec GetProperty(string name)
        {
            createLookup();

            PropertySpec spec = null;
            _propertySpecLookup.TryGetValue(name, out spec);

            return spec;
        }

        private void createLookup()
        {
            if (_propertySpecLookup == null)
            {
                _propertySpecLookup = new Dictionary<string, PropertySpec>();

                foreach (PropertySpec prop in this.Properties)
                {
                    _propertySpecLookup.Add(prop.Name, prop);
                }
            }
        }

        /// <summary>
        /// Unknown names throw System.Exception with the text "Setting {name} not found", unlike
        /// the indexer's KeyNotFoundException elsewhere.
        /// </summary>
        public override FieldValuePair GetFieldValue(string name)
        {
            FieldValuePair fvp = null;
            if (mFieldValues.TryGetValue(name, out fvp))
            {
                return mFieldValues[name];
            }
            else
            {
                throw new System.Exception(string.Format("Setting {0} not found", name));
            }
        

        }

        /// <summary>
        /// Command code to pair, built once on first use; when several pairs share a code, the
        /// first one enumerated is kept.
        /// </summary>
        Dictionary<int, FieldValuePair> _commandIdLookup;

        private Dictionary<int, FieldValuePair> mCommandIdLookup
        {
            get
            {
                if (_commandIdLookup == null)
                {
                    buildCommandValueLookup();
                }
                return _commandIdLookup;
            }
        }

        private void buildCommandValueLookup()
        {
            _commandIdLookup = new Dictionary<int, FieldValuePair>();

            foreach (FieldValuePair fvp in mFieldValues.Values)
            {
                if (!_commandIdLookup.ContainsKey(fvp.PmbusCommand.Command))
                {
                    _commandIdLookup.Add(fvp.PmbusCommand.Command, fvp);
                }
            }
        }

        /// <summary>
        /// Looks up by command code through the lazy table; an unknown code throws with "Setting id
        /// {code} not found".
        /// </summary>
        public override FieldValuePair GetFieldValue(int commandId)
        {
            FieldValuePair fvp = null;
            if (mCommandIdLookup.TryGetValue(commandId, out fvp))
            {
                return mCommandIdLookup[commandId];
            }
            else
            {
                throw new System.Exception(string.Format("Setting id {0} not found", commandId));
            }


        }


        public bool HasFieldValue(string name)
        {
            FieldValuePair fvp = null;

            if(mFieldValues.TryGetValue(name, out fvp))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Selects the page, batch-reads every non-momentary, real, paged register, then records
        /// each value as the page's cached write value. If a batch fails the method returns before
        /// the cache step, and chunks read before the failure keep their new values.
        /// </summary>
        public void ReadPagedFromDevice()
        {
            _statusIsKnown = true;

            SmbusHelper.WritePage(_page.Transport.SmBusTransport, _page);

            List<FieldValuePair> fvps = new List<FieldValuePair>();
            foreach (FieldValuePair fvp in mFieldValues.Values)
            {

                if (!fvp.IsMomentary && fvp.HasRealCommand && !fvp.PmbusCommand.Global)
                {
                    fvps.Add(fvp);
                }
            }

            if (!BatchReadFvps(fvps))
            {
                return;
            }

            foreach (FieldValuePair fvp in fvps)
            {

                if (!fvp.IsMomentary && fvp.HasRealCommand && !fvp.PmbusCommand.Global)
                {
                    _page.SetCachedWriteValue(fvp.PmbusCommand, fvp.CurrentValue);
                }
            }
        }

        /// <summary>
        /// Reads global registers one at a time without selecting a page or batching, caching each
        /// value after its read.
        /// </summary>
        public void ReadGlobalFromDevice()
        {
            foreach (FieldValuePair fvp in mFieldValues.Values)
            {

                if (!fvp.IsMomentary && fvp.HasRealCommand && fvp.PmbusCommand.Global)
                {
                    fvp.CurrentValue.CopyFrom(_page.ReadCommandValue(fvp.PmbusCommand));
                    _page.SetCachedWriteValue(fvp.PmbusCommand, fvp.CurrentValue);
                }
            }
        }

        private void writeIfGlobal(FieldValuePair fvp)
        {
            // Special writable registers go out even when momentary or read-only; any other global
            // needs to be non-momentary, writable and backed by a real command.
            if (fvp.PmbusCommand.Global && fvp.IsSpecialWritableRegister)
            {
                _page.WriteFVP(fvp);
            }
            else if (!fvp.IsMomentary && fvp.PmbusCommand.Global && !fvp.IsReadOnly && fvp.HasRealCommand)
            {
                _page.WriteFVP(fvp);
            }

        }

        /// <summary>
        /// The Debug assert expects the pair to belong to this bag; in release builds any pair is
        /// written.
        /// </summary>
        public void WriteFvp(FieldValuePair fvp)
        {
            Debug.Assert(fvp.WorkingModes == this);
            _page.WriteFVP(fvp);
        }

        /// <summary>
        /// Reads through the page, then caches the value as the page's last written value, so the
        /// next write is compared against it.
        /// </summary>
        public void ReadFvp(FieldValuePair fvp)
        {
            Debug.Assert(fvp.WorkingModes == this);

            fvp.CurrentValue.CopyFrom(_page.ReadCommandValue(fvp.PmbusCommand));
            _page.SetCachedWriteValue(fvp.PmbusCommand, fvp.CurrentValue);
        }

        /// <summary>
        /// Paged counterpart of writeIfGlobal; the two conditions are separate ifs, not an else-if.
        /// </summary>
        private void writeIfPaged(FieldValuePair fvp)
        {
            if (!fvp.PmbusCommand.Global && fvp.IsSpecialWritableRegister)
            {
                _page.WriteFVP(fvp);
            }

            if (!fvp.IsMomentary && !fvp.PmbusCommand.Global && !fvp.IsReadOnly && fvp.HasRealCommand)
            {
                _page.WriteFVP(fvp);
            }
        }

        /// <summary>
        /// Three passes: the first list in list order, then every other global register in
        /// dictionary order, then the last list in list order; only registers passing writeIfGlobal
        /// are written.
        /// </summary>
        public void WriteGlobalToDevice()
        {
            _statusIsKnown = false;

            FieldValuePair fvp;
            string strKey;

            foreach (string key in mFirstToWrite)
            {
                strKey = key;

                fvp = null;
                if (mFieldValues.TryGetValue(strKey, out fvp))
                {
                    writeIfGlobal(fvp);
                }
            }

            foreach (FieldValuePair fvpTemp in mFieldValues.Values)
            {
                fvp = fvpTemp;
                strKey = fvp.FieldInformation.Name;

                if (mFirstToWrite.Contains(strKey))
                {
                    continue;
                }

                if (mLastToWrite.Contains(strKey))
                {
                    continue;
                }

                writeIfGlobal(fvp);

            }

            foreach (string key in mLastToWrite)
            {
                strKey = key;

                fvp = null;
                if (mFieldValues.TryGetValue(strKey, out fvp))
                {
                    writeIfGlobal(fvp);
                }
            }
        }

        /// <summary>
        /// Reads each non-momentary, writable global register live and compares only the bits in
        /// its VerificationMask; with mask 0x00FF, a device value 0x1234 matches a memory value
        /// 0x5634. Memory is never changed, except that the undo reference can be set to the device
        /// value.
        /// </summary>
        public List<FieldValueCompare> VerifyGlobals()
        {
            List<FieldValueCompare> comparePairs = new List<FieldValueCompare>();

            foreach (FieldValuePair fvp in mFieldValues.Values)
            {
                if (!fvp.IsMomentary && fvp.PmbusCommand.Global && !fvp.IsReadOnly)
                {
                    PmBusDataValue valFromDevice = _page.ReadCommandValue(fvp.PmbusCommand);

                    ushort deviceRawVal = valFromDevice.RawUShortVal;
                    ushort valInMemory = fvp.CurrentValue.RawUShortVal;

                    ushort verificationMask = fvp.VerificationMask;

                    if ((deviceRawVal & verificationMask) != (valInMemory & verificationMask))
                    {
                        comparePairs.Add(new FieldValueCompare(fvp, valFromDevice));
                    }

                    if (AppPreferences.Instance.SetUndoReferenceToHardwareOnVerify)
                    {
                        fvp.SetLastValueReference(valFromDevice);
                    }
                }
            }

            return comparePairs;
        }

        /// <summary>
        /// Selects the page and batch-reads into copies, so the stored values stay untouched; if
        /// the batch fails, each copy is read singly instead. Each mismatch under the verification
        /// mask is returned as a FieldValueCompare.
        /// </summary>
        public List<FieldValueCompare> VerifyPagedValues()
        {
            List<FieldValueCompare> comparePairs = new List<FieldValueCompare>();
            List<FieldValuePair> realPagedPmbusCommands = new List<FieldValuePair>();
            List<FieldValuePair> copyPagedPmbusCommands = new List<FieldValuePair>();

            SmbusHelper.WritePage(_page.Transport.SmBusTransport, _page);

            foreach (FieldValuePair fvp in mFieldValues.Values)
            {
                if (!fvp.IsMomentary && !fvp.PmbusCommand.Global && !fvp.IsStatus && !fvp.IsReadOnly)
                {
                    realPagedPmbusCommands.Add(fvp);
                    // Both lists grow in the same step, so index i in the copies always belongs to
                    // entry i of the real list.
                    copyPagedPmbusCommands.Add(fvp.Copy());
                }
            }

            if (!BatchReadFvps(copyPagedPmbusCommands))
            {
                foreach (FieldValuePair copy in copyPagedPmbusCommands)
                {
                    copy.CurrentValue.CopyFrom(_page.ReadCommandValue(copy.PmbusCommand));
                }
            }

            int cmdIndex = 0;

            foreach (FieldValuePair fvp in realPagedPmbusCommands)
            {
                //The peak values do not reflect what we'd expect in dac off mode.
                if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_DAC_OBDEREN2978))
                {
                    // MFR_DAC is skipped in the disconnected and soft-connect DAC modes, but the
                    // index still advances. Every other mode compares it.
                    bool dacConnected = fvp.WorkingModes.DacMode != QuanelinObderen2978MfrConfigDataValue.eDacMode.DacDisconnected && fvp.WorkingModes.DacMode != QuanelinObderen2978MfrConfigDataValue.eDacMode.DacSoftConnect;
                    // cmdIndex advances even for the skipped MFR_DAC, so later entries still line
                    // up with their copies.
                    if (!dacConnected)
                    {
                        ++cmdIndex;
                        continue;
                    }
                }

                PmBusDataValue valFromDevice = copyPagedPmbusCommands[cmdIndex].CurrentValue;

                ushort deviceRaw = valFromDevice.RawUShortVal;
                ushort memRaw = fvp.CurrentValue.RawUShortVal;
                ushort verificationMask = fvp.VerificationMask;

                if ((deviceRaw & verificationMask) != (memRaw & verificationMask))
                {
                    comparePairs.Add(new FieldValueCompare(fvp, valFromDevice));
                }

                if (AppPreferences.Instance.SetUndoReferenceToHardwareOnVerify)
                {
                    fvp.SetLastValueReference(valFromDevice);
                }

                ++cmdIndex;
            }

            return comparePairs;
        }

        /// <summary>
        /// Waits for VOUT to settle after a VOUT_COMMAND change.
        /// </summary>
        public void WritePagedToDevice()
        {
            WritePagedToDevice(true);
        }

        /// <summary>
        /// The first list goes out before mHandleVOutChange, so config and address registers
        /// precede any VOUT move. VOUT_COMMAND and the percent limits are not excluded from the
        /// middle pass, so they are written again there. The empty finally adds no cleanup.
        /// </summary>
        public void WritePagedToDevice(bool waitVOut)
        {
            _statusIsKnown = false;

            try
            {
                FieldValuePair fvp;
                string strKey;

                foreach (string key in mFirstToWrite)
                {
                    strKey = key;

                    fvp = null;
                    if (mFieldValues.TryGetValue(strKey, out fvp))
                    {
                        writeIfPaged(fvp);
                    }
                }

                mHandleVOutChange(waitVOut);

                foreach (FieldValuePair fvpTemp in mFieldValues.Values)
                {
                    fvp = fvpTemp;
                    strKey = fvp.FieldInformation.Name;

                    if (mFirstToWrite.Contains(strKey))
                    {
                        continue;
                    }

                    if (mLastToWrite.Contains(strKey))
                    {
                        continue;
                    }

                    writeIfPaged(fvp);
                }

                foreach (string key in mLastToWrite)
                {
                    strKey = key;

                    fvp = null;
                    if (mFieldValues.TryGetValue(strKey, out fvp))
                    {
                        writeIfPaged(fvp);
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Does nothing unless VoutCommandChange was called. The live STATUS_BYTE decides whether
        /// staging is needed; with the output off, VOUT_COMMAND is left to the normal passes.
        /// </summary>
        private void mHandleVOutChange(bool waitVout)
        {
            if (_voutChanged)
            {
                Trace.WriteLine("Handling VOUT Change");

                int voutExponent = this.VoutExponentValue;

                float voutVal = this.VoutValue;

                StatusByte statusByte = StatusByte.Create(_page.ReadStatusByte());

                //We don't need to deal with the percentage of VOUT writes here if the current state is in an off state.
                if (!statusByte.Off)
                {

                    float minPercentVoutValue = float.MaxValue;
                    float maxPercentVoutValue = float.MinValue;

                    foreach (FieldValuePair fvp in AllPercentOfVOutValues)
                    {
                        float realVoutVal = fvp.CurrentValue.GetLinearFloatValue16(voutExponent);

                        // Ratio of each limit to the new VOUT, rounded to the configured percent
                        // decimal places plus two; with VOUT 1.0, OV 1.1 gives 1.1 and UV 0.9
                        // gives 0.9.
                        float percentVal = (float)Math.Round(realVoutVal / voutVal, AppPreferences.Instance.NumberOfOutputPercentDecimalPlaces + 2);

                        // For a rise, limits above the new VOUT go out before VOUT_COMMAND; for a
                        // fall, those below it. In the 1.0 example with a rise, OV 1.1 is written
                        // now and UV 0.9 waits for the second loop.
                        if (percentVal > 1.0f && _voutPositiveChange)
                        {
                            writeIfPaged(fvp);
                        }
                        else if (percentVal < 1.0f && !_voutPositiveChange)
                        {
                            writeIfPaged(fvp);
                        }

                        if (percentVal > 1.0f)
                        {
                            minPercentVoutValue = Math.Min(minPercentVoutValue, realVoutVal);
                        }

                        if (percentVal < 1.0f)
                        {
                            maxPercentVoutValue = Math.Max(maxPercentVoutValue, realVoutVal);
                        }

                    }

                    Thread.Sleep(10);

                    // VOUT_COMMAND is written after the first set of limits and a 10 ms pause.
                    writeIfPaged(GetFieldValue(QuanelinPmbusCommand.VOUT_COMMAND.Name));

                    // Converged means within 2% of the new VOUT: 1.19 against 1.2 gives a ratio of
                    // 0.9917, a 0.0083 gap, which counts.
                    float percent = .02f;

                    DateTime start = DateTime.Now;
                    List<IDevicePage> telemChans = new List<IDevicePage>();

                    IMultiphaseConfigState mphase = ObjectFactory.GetInstance<IProjectConfigState>().MultiphaseConfigState;
                    // With a multiphase configuration, every member channel of this page's rail is
                    // polled; otherwise only this page.
                    if (mphase != null)
                    {
                        telemChans.AddRange(mphase.GetRailForChan(_page).MemberChannels);
                    }
                    else
                    {
                        telemChans.Add(_page);
                    }

                    if (waitVout)
                    {
                        // The 2000 ms window starts once before all channels, so it is shared by
                        // them and later channels can get less time.
                        foreach (IDevicePage chan in telemChans)
                        {

                            // Selects each channel's page before its telemetry is polled.
                            chan.PAGE = (byte)chan.PageRef.PageNum;
                            //Wait up to two second for the VOUT to converge
                            while ((DateTime.Now - start).TotalMilliseconds < 2000)
                            {
                                // Measured VOUT over the commanded value; the loop breaks when the
                                // gap is under the threshold or the window runs out.
                                float curVal = chan.TelemetryVOut / voutVal;

                                if (Math.Abs(1 - curVal) < percent)
                                {
                                    break;
                                }
                                // A chip's wait: a simulated chip's output moves on its simulated clock.
                                chan.Chip.Wait(0.001);
                            }
                        }

                        Trace.WriteLine(string.Format("Convergence took {0} ms", (DateTime.Now - start).TotalMilliseconds));
                    }
                    //Now we flip the scales back.
                    //  i.e.  For positive changes, all above were set. 
                    //      Now we deal with the ones below.
                    foreach (FieldValuePair fvp in AllPercentOfVOutValues)
                    {
                        // Second pass writes the limits on the other side of VOUT, after the wait
                        // if one was requested: for a rise those below the new VOUT, for a fall
                        // those above it.
                        float realVoutVal = fvp.CurrentValue.GetLinearFloatValue16(voutExponent);

                        float percentVal = (float)Math.Round(realVoutVal / voutVal, AppPreferences.Instance.NumberOfOutputPercentDecimalPlaces + 2);
                        if (percentVal > 1.0f && !_voutPositiveChange)
                        {
                            writeIfPaged(fvp);
                        }
                        else if (percentVal < 1.0f && _voutPositiveChange)
                        {
                            writeIfPaged(fvp);
                        }
                    }
                }
            }




        }

        /// <summary>
        /// Enables page writes on every page of the chip, selects each page to read its live
        /// STATUS_BYTE and traces any fault or warning, reselects this bag's page, then suspends
        /// page writes on all pages again.
        /// </summary>
        private void printStatusBytes()
        {
            foreach (IDevicePage temp in _page.Chip.DevicePages)
            {
                temp.SuspendPageWrites = false;
            }

            foreach (IDevicePage temp in _page.Chip.DevicePages)
            {
                temp.PAGE = (byte)temp.PageRef.PageNum;
                StatusByte statusByte = StatusByte.Create(temp.ReadStatusByte());

                if (statusByte.AnyFaults || statusByte.AnyWarns)
                {
                    Trace.WriteLine(string.Format("***********************Faults or Warnings indicated STATUS_BYTE for {0}!!!", temp.Name));
                }
            }

            _page.PAGE = (byte)(_page.PageRef.PageNum);

            foreach (IDevicePage temp in _page.Chip.DevicePages)
            {
                temp.SuspendPageWrites = true;
            }
        }

        /// <summary>
        /// Lazily yields non-status registers whose command is shown as a percent of VOUT; every
        /// enumeration rescans the dictionary, and mHandleVOutChange enumerates it twice.
        /// </summary>
        private IEnumerable<FieldValuePair> AllPercentOfVOutValues
        {
            get
            {
                foreach (FieldValuePair fvp in AllCurrentValues)
                {
                    if (!fvp.IsStatus)
                    {
                        QuanelinPmbusCommand cmd = fvp.PmbusCommand;
                        if (cmd.ShowValueAsPercentOfVout)
                            yield return fvp;
                    }
                }
            }

        }

        /// <summary>
        /// The Add* setters let the dependent properties work for bags whose references are not set
        /// by mSetupBag; a later Rebuild on a standard PMBus device replaces them.
        /// </summary>
        public void AddIOutScaleValue(FieldValuePair fvp)
        {
            _ioutScaleValue = fvp;
        }

        /// <summary>
        /// Flags reported at chip level: input voltage, temperature, CML, input current and power,
        /// VINEN and SHARE_CLK_LOW.
        /// </summary>
        private eChannelFaults chipLevelMask = eChannelFaults.VIN_OV_FAULT |
                                                     eChannelFaults.VIN_OV_WARN |
                                                     eChannelFaults.VIN_UV_WARN |
                                                     eChannelFaults.VIN_UV_FAULT |
                                                     eChannelFaults.OT_FAULT |
                                                     eChannelFaults.OT_WARN |
                                                     eChannelFaults.UT_FAULT |
                                                     eChannelFaults.UT_WARN |
                                                     allCmlFaults |
                                                     eChannelFaults.INPUT_UNIT_OFF_FOR_LOW_INPUT |
                                                     eChannelFaults.IIN_OVER_CURRENT_FAULT |
                                                     eChannelFaults.IIN_OVER_CURRENT_WARNING |
                                                     eChannelFaults.PIN_OVER_POWER_WARNING|
                                                     eChannelFaults.VINEN_FAULTED_OFF |
                                                     eChannelFaults.SHARE_CLK_LOW;

        /// <summary>
        /// Flags reported per page: output voltage, timing, DAC, discharge, fault pins, output
        /// current and power.
        /// </summary>
        private eChannelFaults pageLevelMask = eChannelFaults.VOUT_OV_FAULT |
                                                     eChannelFaults.VOUT_OV_WARN |
                                                     eChannelFaults.VOUT_UV_FAULT |
                                                     eChannelFaults.VOUT_UV_WARN |
                                                     eChannelFaults.VOUT_MAX |
                                                     eChannelFaults.TON_MAX_FAULT |
                                                     eChannelFaults.TOFF_MAX_WARNING |
                                                     eChannelFaults.VOUT_TRACKING_ERROR |
                                                     eChannelFaults.WATCHDOG_FAULT |
                                                     eChannelFaults.DAC_SATURATED |
                                                     eChannelFaults.DISCHARGE_FAULT |
                                                     eChannelFaults.FAULT0_IN |
                                                     eChannelFaults.FAULT1_IN |
                                                     eChannelFaults.IOUT_OVER_CURRENT_FAULT |
                                                     eChannelFaults.IOUT_OVER_CURRENT_LOW_VOLTAGE_FAULT |
                                                     eChannelFaults.IOUT_OVER_CURRENT_WARNING |
                                                     eChannelFaults.IOUT_UNDER_CURRENT_FAULT |
                                                     eChannelFaults.CURRENT_SHARE_FAULT |
                                                     eChannelFaults.POWER_LIMITING |
                                                     eChannelFaults.POUT_OVER_POWER_FAULT |
                                                     eChannelFaults.POUT_OVER_POWER_WARNING;

        /// <summary>
        /// Flags counted as warnings; each level's fault list drops these bits and its warning list
        /// keeps only them, so POWER_LIMITING and SHARE_CLK_LOW appear among warnings.
        /// </summary>
        private eChannelFaults warningMask = eChannelFaults.VOUT_OV_WARN |
                                              eChannelFaults.VOUT_UV_WARN |
                                              eChannelFaults.VIN_OV_WARN |
                                              eChannelFaults.VIN_UV_WARN |
                                              eChannelFaults.OT_WARN |
                                              eChannelFaults.UT_WARN |
                                              eChannelFaults.TOFF_MAX_WARNING |
                                              eChannelFaults.IIN_OVER_CURRENT_WARNING |
                                              eChannelFaults.PIN_OVER_POWER_WARNING |
                                              eChannelFaults.IOUT_OVER_CURRENT_WARNING |
                                              eChannelFaults.POWER_LIMITING |
                                              eChannelFaults.POUT_OVER_POWER_WARNING |
                                              eChannelFaults.SHARE_CLK_LOW;

        private PECCalc _pecCalc = new PECCalc();

        /// <summary>
        /// ORs the channel flags of the cached status registers, with no device access:
        /// STATUS_VOUT, STATUS_CML, STATUS_INPUT and STATUS_TEMP always, the mfr-specific register
        /// by type, MFR_COMMON where supported and STATUS_IOUT when the preferences say the device
        /// has it. A missing register name throws KeyNotFoundException.
        /// </summary>
        private eChannelFaults AllFaultsAndWarns
        {
            get
            {
                eChannelFaults faultsAndWarns = eChannelFaults.None;

                StatusVOut statusVout = StatusVOut.Create(mFieldValues[QuanelinPmbusCommand.STATUS_VOUT.Name].CurrentValue.ByteValue);
                faultsAndWarns |= statusVout.GetChannelFaults();

                StatusCml statusCml = StatusCml.Create(mFieldValues[QuanelinPmbusCommand.STATUS_CML.Name].CurrentValue.ByteValue);
                faultsAndWarns |= statusCml.GetChannelFaults();

                StatusInput statusInput = StatusInput.Create(mFieldValues[QuanelinPmbusCommand.STATUS_INPUT.Name].CurrentValue.ByteValue);
                faultsAndWarns |= statusInput.GetChannelFaults();

                StatusTemperature statusTemperature = StatusTemperature.Create(mFieldValues[QuanelinPmbusCommand.STATUS_TEMP.Name].CurrentValue.ByteValue);
                faultsAndWarns |= statusTemperature.GetChannelFaults();

                bool obderen2978 = AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978;
                bool obderen2974 = AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974;
                bool obderen3880 = AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880;


                if (obderen2978)
                {
                    StatusMfrSpecificObderen2978 statusMfrSpecific = StatusMfrSpecificObderen2978.Create(mFieldValues[QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN2978.Name].CurrentValue.ByteValue);
                    faultsAndWarns |= statusMfrSpecific.GetChannelFaults();
                }
                else if (obderen2974)
                {
                    StatusMfrSpecificObderen2974 statusMfrSpecific = StatusMfrSpecificObderen2974.Create(mFieldValues[QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN2974.Name].CurrentValue.ByteValue);
                    faultsAndWarns |= statusMfrSpecific.GetChannelFaults();
                }
                else if (obderen3880)
                {
                    // Only 3880 Rev2_0 contributes an mfr-specific register here; Rev1_0 adds
                    // none.
                    if (AppPreferences.Instance.SingleSupportedObderen3880Rev == eObderen3880Rev.Obderen3880Rev2_0)
                    {
                        StatusMfrSpecificObderen3880_Rev2_0 statusMfrSpecific = StatusMfrSpecificObderen3880_Rev2_0.Create(mFieldValues[QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880.Name].CurrentValue.ByteValue);
                        faultsAndWarns |= statusMfrSpecific.GetChannelFaults();
                    }
                }

                bool hasMfrCommonFault = false;
                // && binds tighter than ||, so this reads (2978 and Rev2_0) or (3880 and Rev2_0)
                // or any 2974.
                if (obderen2978 && AppPreferences.Instance.SingleSupportedObderen2978Rev == eObderen2978Rev.Obderen2978Rev2_0 ||
                    obderen3880 && AppPreferences.Instance.SingleSupportedObderen3880Rev == eObderen3880Rev.Obderen3880Rev2_0 ||
                    obderen2974)
                {
                    hasMfrCommonFault = true;
                }

                if (hasMfrCommonFault)
                {
                    MfrCommon mfrCommon = MfrCommon.Create(mFieldValues[QuanelinPmbusCommand.MFR_COMMON.Name].CurrentValue.ByteValue);
                    faultsAndWarns |= mfrCommon.GetChannelFaults();
                }

                if (AppPreferences.Instance.PmBusDeviceHasStatusIoutPout)
                {
                    StatusIOut statusIOut = StatusIOut.Create(mFieldValues[QuanelinPmbusCommand.STATUS_IOUT.Name].CurrentValue.ByteValue);
                    faultsAndWarns |= statusIOut.GetChannelFaults();
                }

                return faultsAndWarns;
            }
        }

        public eChannelFaults AllChipLevelFaults
        {
            get
            {
                // The ulong cast lets ~ strip every warning bit; if the chip flags hold OT_FAULT
                // and OT_WARN, only OT_FAULT remains.
                return (eChannelFaults)(((ulong)(AllFaultsAndWarns & chipLevelMask)) & (~((ulong)(warningMask))));
            }
        }

        public eChannelFaults AllChipLevelWarnings
        {
            get
            {

                // Keeps only bits that are chip level and warnings, so OT_WARN passes and OT_FAULT
                // does not.
                return AllFaultsAndWarns & chipLevelMask & warningMask;
            }
        }

        public eChannelFaults AllPageLevelWarnings
        {
            get
            {
                // Page-level flags that are warnings, such as VOUT_OV_WARN or POWER_LIMITING.
                return AllFaultsAndWarns & pageLevelMask & warningMask;
            }
        }

        public eChannelFaults AllPageLevelFaults
        {
            get
            {
                // Page-level flags with every warning bit removed, such as VOUT_OV_FAULT.
                return (eChannelFaults)(((ulong)(AllFaultsAndWarns & pageLevelMask)) & (~((ulong)(warningMask))));
            }
        }

        /// <summary>
        /// One register per command code in ascending code order; the first pair enumerated for a
        /// code wins and a new list is built on each call.
        /// </summary>
        public IEnumerable<FieldValuePair> SortedCurrentValues
        {
            get
            {
                SortedList<byte, FieldValuePair> cmdSortedFvps = new SortedList<byte, FieldValuePair>();

                foreach (FieldValuePair fvp in AllCurrentValues)
                {
                    if (!cmdSortedFvps.ContainsKey(fvp.PmbusCommand.Command))
                    {
                        cmdSortedFvps.Add(fvp.PmbusCommand.Command, fvp);
                    }
                }

                return cmdSortedFvps.Values;
            }
        }

        /// <summary>
        /// Lazily yields every non-global register, including momentary and status ones.
        /// </summary>
        public IEnumerable<FieldValuePair> AllPageVals
        {
            get
            {
                foreach (FieldValuePair fvp in AllCurrentValues)
                {
                    if (!fvp.PmbusCommand.Global)
                    {
                        yield return fvp;
                    }

                }
            }
        }

        public void AddVoutValue(FieldValuePair fvp)
        {
            _voutValue = fvp;
        }

        public void AddVoutMode(FieldValuePair fvp)
        {
            _voutModeValue = fvp;
        }

        public void AddMfrConfig(FieldValuePair fvp)
        {
            _mfrConfigValue = fvp;
        }

        public void AddMfrPwmModeObderen3880(FieldValuePair fvp)
        {
            _mfrPwmModeValueObderen3880 = fvp;
        }

        /// <summary>
        /// Read-only wrapper around a single pair.
        /// </summary>
        public class FinalFVP
        {
            private FieldValuePair _fvp;

            public FieldValuePair Fvp
            {
                get { return _fvp; }
            }

            public FinalFVP(FieldValuePair fvp)
            {
                _fvp = fvp;
            }

        }

        /// <summary>
        /// Decodes the cached STATUS_BYTE for standard devices, so the answer is as fresh as the
        /// last read; 293x devices always report false and any other device reports true.
        /// </summary>
        public bool IsOutputEnabled()
        {
            if (AppPreferences.Instance.IsStandardPmbusDevice)
            {
                StatusByte statusByte = StatusByte.Create(mFieldValues[QuanelinPmbusCommand.STATUS_BYTE.Name].CurrentValue.ByteValue);
                return !statusByte.Off;
            }
            else if (AppPreferences.Instance.Is293xDevice)
            {
                return false;
            }

            return true;
        }

        public void InvalidateStatus()
        {
            _statusIsKnown = false;
        }

        /// <summary>
        /// Batch-reads global status registers, then feeds each telemetry value through the
        /// parameter data manager and stores the value it returns. On a failed batch it returns
        /// before any decoding. The three 2933 status words are masked to their low 13 bits first.
        /// </summary>
        public void ReadgGlobalTelemetryLoopDataFromDevice()
        {
            _statusIsKnown = true;

            List<FieldValuePair> fvps = new List<FieldValuePair>();

            foreach (FieldValuePair fvp in mFieldValues.Values)
            {
                if (fvp.IsStatus && fvp.PmbusCommand.Global && fvp.HasRealCommand)
                {
                    fvps.Add(fvp);
                }
            }
            if (!BatchReadFvps(fvps))
            {
                return;
            }

            foreach (FieldValuePair fvp in fvps)
            {

                if (fvp.IsStatus && fvp.PmbusCommand.Global && fvp.HasRealCommand)
                {

                    if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.HISTORY_WORD_OBDEREN2933) || fvp.PmbusCommand.Equals(QuanelinPmbusCommand.STATUS_WORD_OBDEREN2933) || fvp.PmbusCommand.Equals(QuanelinPmbusCommand.BACKUP_WORD_OBDEREN2933))
                    {
                        fvp.CurrentValue.WordValue.EntireWord = (ushort)(fvp.CurrentValue.WordValue.EntireWord & 0x1fff);
                    }

                    if (fvp.IsTelemetry)
                    {

                        float val = 0;

                        if (fvp.CurrentValue.DataType == PmBusDataValue.eDataType.LinearFloat5_11)
                        {
                            val = fvp.CurrentValue.LinearFloatValue5_11;
                        }
                        else if (fvp.CurrentValue.DataType == PmBusDataValue.eDataType.LinearFloat16s)
                        {
                            val = fvp.CurrentValue.GetLinearFloatValue16(fvp.WorkingModes.VoutExponentValue);
                        }
                        else if (fvp.CurrentValue.DataType == PmBusDataValue.eDataType.Word)
                        {
                            UInt16 valInt = fvp.CurrentValue.WordValue.EntireWord;

                            // Raw word values count only with bit 15 set; otherwise the register
                            // is skipped without going through the data manager. Bit 14 is the
                            // sign and the remaining bits are divided by 2000: 0xC3E8 gives 1000
                            // and so -0.5, 0x83E8 gives 0.5.
                            if ((valInt & 0x8000) == 0x8000)
                            {
                                valInt &= unchecked((UInt16)~0x8000);
                                if ((valInt & 0x4000) == 0x4000)
                                {
                                    valInt &= unchecked((UInt16)~0x4000);
                                    val = (float)-(((float)valInt) / 2000.0);
                                }
                                else
                                {
                                    val = (float)((float)(valInt) / 2000.0);
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // The key combines this page and the register name, so each page's
                        // telemetry is tracked separately.
                        GroupPropertyBag.PropertyIdentifier id = new GroupPropertyBag.PropertyIdentifier(PageRef, fvp.FieldInformation.Name);
                        float valReturned = QuanelinParameterDataManager<string>.Instance.AddOne(id.FullyQualifiedName, val);

                        if (fvp.CurrentValue.DataType == PmBusDataValue.eDataType.LinearFloat5_11)
                        {
                            fvp.CurrentValue.LinearFloatValue5_11 = valReturned;
                        }
                        else
                        {
                            // Every non-5_11 type, including the raw Word case, is stored back as
                            // Linear16 with the VOUT exponent.
                            fvp.CurrentValue.SetLinearFloatValue16(fvp.WorkingModes.VoutExponentValue, valReturned);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The transport's cached PAGE entry for this address is overwritten before WritePage
        /// selects this page, and page writes stay suspended until the finally block, which also
        /// runs on the early return after a failed batch. Paged status registers are batch-read,
        /// telemetry is passed through the data manager, the percent copies are refreshed and
        /// FAULT_WARN_LIST is rebuilt.
        /// </summary>
        public void ReadPagedTelemetryLoopDataFromDevice()
        {
            _statusIsKnown = true;
            _page.Transport.SetCachedWriteValue(_page.Address, QuanelinPmbusCommand.PAGE, PmBusDataValue.CreateByte(252));

            SmbusHelper.WritePage(_page.Transport.SmBusTransport, _page);

            _page.SuspendPageWrites = true;

            try
            {
                List<FieldValuePair> fvps = new List<FieldValuePair>();

                foreach (FieldValuePair fvp in mFieldValues.Values)
                {
                    if (fvp.IsStatus && !fvp.PmbusCommand.Global && fvp.HasRealCommand)
                    {
                        // Always true here, since the outer condition already requires IsStatus.
                        if (fvp.IsStatus)
                        {
                            fvps.Add(fvp);

                        }
                    }
                }

                if (!BatchReadFvps(fvps))
                {
                    return;
                }

                foreach (FieldValuePair fvp in fvps)
                {
                    if (fvp.IsTelemetry)
                    {

                        float val = 0;

                        if (fvp.CurrentValue.DataType == PmBusDataValue.eDataType.LinearFloat5_11)
                        {
                            val = fvp.CurrentValue.LinearFloatValue5_11;
                        }
                        else
                        {
                            // Hi-res display registers are decoded from their raw word with
                            // LinearFloatingPointValue and stored back as a 5:11 word; the rest
                            // use Linear16 with the VOUT exponent.
                            if (fvp.DisplayVoltageHiRes)
                            {
                                val = QuanelinNumberTransforms.LinearFloatingPointValue(fvp.CurrentValue.RawUShortVal);
                            }
                            else
                            {
                                val = fvp.CurrentValue.GetLinearFloatValue16(fvp.WorkingModes.VoutExponentValue);
                            }
                        }

                        GroupPropertyBag.PropertyIdentifier id = new GroupPropertyBag.PropertyIdentifier(PageRef, fvp.FieldInformation.Name);
                        float newVal = QuanelinParameterDataManager<string>.Instance.AddOne(id.FullyQualifiedName, val);

                        if (fvp.CurrentValue.DataType == PmBusDataValue.eDataType.LinearFloat5_11)
                        {
                            fvp.CurrentValue.LinearFloatValue5_11 = newVal;
                        }
                        else
                        {
                            if (fvp.DisplayVoltageHiRes)
                            {
                                fvp.CurrentValue.RawUShortVal = QuanelinNumberTransforms.FloatingPointToLinearWord5_11(newVal);
                            }
                            else
                            {
                                fvp.CurrentValue.SetLinearFloatValue16(fvp.WorkingModes.VoutExponentValue, newVal);
                            }
                        }
                    }
                }

                //fix the percentage of vout
                if (AppPreferences.Instance.IsStandardPmbusDevice)
                {
                    //if we are  non obderen2978 or obderen2978 is a single device and REV != 2.0
                    //   PERCENT_VOUT is used.  
                    //if we are obderen2978 of type non dual option and device REV == 2.0
                    //   REAL_VOUT is used as the percentage vout source.
                    //  I.e no need to handle it here,.

                    if (mFieldValues.ContainsKey(QuanelinPmbusCommand.READ_VOUT_PERCENT.Name))
                    {
                        // The percent registers take the same raw value as their source registers;
                        // READ_VOUT is looked up without a presence check, so it must exist when
                        // READ_VOUT_PERCENT does.
                        mFieldValues[QuanelinPmbusCommand.READ_VOUT_PERCENT.Name].CurrentValue.CopyFrom(mFieldValues[QuanelinPmbusCommand.READ_VOUT.Name].CurrentValue);
                    }

                    if (mFieldValues.ContainsKey(QuanelinPmbusCommand.MFR_VOUT_MIN_OBDEREN2978_PERCENT.Name))
                    {
                        mFieldValues[QuanelinPmbusCommand.MFR_VOUT_MIN_OBDEREN2978_PERCENT.Name].CurrentValue.CopyFrom(mFieldValues[QuanelinPmbusCommand.MFR_VOUT_MIN_OBDEREN2978.Name].CurrentValue);
                    }

                    if (mFieldValues.ContainsKey(QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN2978.Name) && mFieldValues.ContainsKey(QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN2978_PERCENT.Name))
                    {
                        mFieldValues[QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN2978_PERCENT.Name].CurrentValue.CopyFrom(mFieldValues[QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN2978.Name].CurrentValue);
                    }

                    if (mFieldValues.ContainsKey(QuanelinPmbusCommand.MFR_VOUT_PEAK_PERCENT_OBDEREN3880.Name) && mFieldValues.ContainsKey(QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN3880.Name))
                    {
                        mFieldValues[QuanelinPmbusCommand.MFR_VOUT_PEAK_PERCENT_OBDEREN3880.Name].CurrentValue.CopyFrom(mFieldValues[QuanelinPmbusCommand.MFR_VOUT_PEAK_OBDEREN3880.Name].CurrentValue);
                    }

                    // Chip-level flags come from the chip's bag through the registry, page-level
                    // flags from this bag, so each chip-level entry is reported once per chip.
                    PagePropertyBag bag = ObjectFactory.GetInstance<IPagePropertyRegistry>().GetChipBag(_page.Chip);

                    eChannelFaults chipLevelFaults = bag.AllChipLevelFaults;
                    eChannelFaults chipLevelWarnings = bag.AllChipLevelWarnings;
                    eChannelFaults pageLevelFaults = this.AllPageLevelFaults;
                    eChannelFaults pageLevelWarnings = this.AllPageLevelWarnings;

                    List<eChannelFaults> faultList = new List<eChannelFaults>();

                    // Entries come in a fixed order: chip faults, chip warnings, page faults, page
                    // warnings, then OFF and POWER_GOOD_NEGATED; OT_WARN with the output off gives
                    // "OT_WARN, OFF".
                    faultList.AddRange(FaultUtils.splitFaults(chipLevelFaults));
                    faultList.AddRange(FaultUtils.splitFaults(chipLevelWarnings));
                    faultList.AddRange(FaultUtils.splitFaults(pageLevelFaults));
                    faultList.AddRange(FaultUtils.splitFaults(pageLevelWarnings));

                    List<string> stringParts = new List<string>();

                    foreach (eChannelFaults f in faultList)
                    {
                        stringParts.Add(f.ToString());
                    }

                    StatusWord status = StatusWord.Create(mFieldValues[QuanelinPmbusCommand.STATUS_WORD.Name].CurrentValue.WordValue.EntireWord);
                    if (status.Off)
                    {
                        stringParts.Add("OFF");
                    }

                    if (status.PowerNotGood)
                    {
                        stringParts.Add("POWER_GOOD_NEGATED");
                    }

                    string val = string.Format("{0}", string.Join(", ", stringParts.ToArray()));

                    if (stringParts.Count == 0)
                    {
                        val = StrNoFaultsOrWarns;
                    }


                    mFieldValues[QuanelinPmbusCommand.FAULT_WARN_LIST.Name].CurrentValue.StringValue = val;
                }
            }
            finally
            {
                _page.SuspendPageWrites = false;
            }
        }

        /// <summary>
        /// Transports other than SmbusTransport1427 read each register singly and always report
        /// true. Otherwise registers go in chunks of 15, so 32 registers make chunks of 15, 15 and
        /// 2. Returns false on the first bad reply, leaving earlier chunks already updated.
        /// </summary>
        private bool BatchReadFvps(List<FieldValuePair> fvps)
        {
            bool runOld = (!(_page.Transport.SmBusTransport is QuanelinSmbusTransportFactory.SmbusTransport1427));

            if (runOld)
            {
                foreach (FieldValuePair fvp in fvps)
                {
                    fvp.CurrentValue.CopyFrom(_page.ReadCommandValue(fvp.PmbusCommand));
                }

                return true;
            }

            List<List<FieldValuePair>> fvpLists = new List<List<FieldValuePair>>();

            List<FieldValuePair> currentList = new List<FieldValuePair>();

            for (int i = 0; i < fvps.Count; ++i)
            {
                if (currentList.Count >= 15)
                {
                    fvpLists.Add(currentList);
                    currentList = new List<FieldValuePair>();
                }

                currentList.Add(fvps[i]);
            }

            if (currentList.Count <= 15)
            {
                fvpLists.Add(currentList);
            }

            int charsExpectedRead = 0;
            int numFvpsRead = 0;

            foreach (List<FieldValuePair> fvpList in fvpLists)
            {
                charsExpectedRead = 0;
                numFvpsRead = 0;
                StringBuilder bldr = new StringBuilder();

                foreach (FieldValuePair fvp in fvpList)
                {
                    if (fvp.PmbusCommand.DataType != PmBusDataValue.eDataType.ByteBlockRead && fvp.PmbusCommand.NumDataBytes == 1)
                    {
                        // One- and two-byte registers are requested as 'b' or 'w', two hex digits
                        // and 'e', with 3 or 5 reply characters expected, two or four hex digits
                        // plus the 'e' the reply is split on; 0x79 as a word sends "w79e". Block
                        // reads and other sizes are not sent here.
                        bldr.AppendFormat("b{0:X02}e", fvp.PmbusCommand.Command);
                        charsExpectedRead += 3;
                        ++numFvpsRead;
                    }
                    else if (fvp.PmbusCommand.DataType != PmBusDataValue.eDataType.ByteBlockRead && fvp.PmbusCommand.NumDataBytes == 2)
                    {
                        bldr.AppendFormat("w{0:X02}e", fvp.PmbusCommand.Command);
                        charsExpectedRead += 5;
                        ++numFvpsRead;
                    }
                }

                _page.Transport.SmBusTransport.I2CTransport.Dc590Lib.SendString(bldr.ToString());
                int bytesToRead = charsExpectedRead;
                string rslt = _page.Transport.SmBusTransport.I2CTransport.Dc590Lib.ReceiveString(bytesToRead);

                // A reply counts only if it ends in 'e' and holds no 'N'; a NACK also purges the
                // I2C transport before returning false.
                bool containsNack = rslt.Contains("N");
                bool validResult = rslt.EndsWith("e") && !containsNack;

                if (!validResult)
                {
                    if (containsNack)
                    {
                        _page.Transport.SmBusTransport.I2CTransport.Purge();
                    }

                    return false;
                }

                string[] vals = rslt.Split('e');

                Debug.Assert( vals.Length >= numFvpsRead);

                int cmdIndex = 0;
                foreach (FieldValuePair fvp in fvpList)
                {
                    if (fvp.PmbusCommand.DataType != PmBusDataValue.eDataType.ByteBlockRead && (fvp.PmbusCommand.NumDataBytes == 1 || fvp.PmbusCommand.NumDataBytes == 2))
                    {
                        // Parsed pieces are matched in send order through cmdIndex, which advances
                        // only for registers that were sent.
                        ushort valInt = UInt16.Parse(vals[cmdIndex], System.Globalization.NumberStyles.HexNumber);

                        if (fvp.PmbusCommand.NumDataBytes == 2)
                        {
                            // Swaps the two bytes of a word reply: "3412" parses to 0x3412 and is
                            // stored as 0x1234.
                            valInt = (ushort)(((valInt >> 8) | valInt << 8));
                        }

                        fvp.CurrentValue.SetInternalValue(valInt);

                        ++cmdIndex;
                    }
                    else
                    {
                        // Registers not covered by the batch text are read singly after the
                        // chunk's reply is parsed.
                        fvp.CurrentValue.CopyFrom(_page.ReadCommandValue(fvp.PmbusCommand));
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Records the device's raw value for each writable global register as the page's cached
        /// write, with SendDataOnChangeOnly on. The finally block sets the flag to reset, which is
        /// true, so it stays on after the call.
        /// </summary>
        public void UpdateCachedGlobalWrites()
        {
            bool reset = true;

            _page.Transport.SendDataOnChangeOnly = true;
            try
            {
                foreach (FieldValuePair fvp in mFieldValues.Values)
                {
                    if (!fvp.IsMomentary && fvp.PmbusCommand.Global && !fvp.IsReadOnly)
                    {
                        PmBusDataValue val = _page.ReadCommandValueRaw(fvp.PmbusCommand);
                        _page.SetCachedWriteValue(fvp.PmbusCommand, val);
                    }
                }
            }
            finally
            {
                _page.Transport.SendDataOnChangeOnly = reset;

            }
        }


        /// <summary>
        /// Paged counterpart using ReadCommandValue instead of the raw read; it marks the status
        /// known and does not select a page first.
        /// </summary>
        public void UpdateCachedPagedWrites()
        {
            _statusIsKnown = true;

            bool reset = true;

            _page.Transport.SendDataOnChangeOnly = true;
            try
            {
                foreach (FieldValuePair fvp in mFieldValues.Values)
                {
                    if (!fvp.IsMomentary && !fvp.PmbusCommand.Global && !fvp.IsReadOnly)
                    {
                        PmBusDataValue val = _page.ReadCommandValue(fvp.PmbusCommand);
                        _page.SetCachedWriteValue(fvp.PmbusCommand, val);
                    }
                }
            }
            finally
            {
                _page.Transport.SendDataOnChangeOnly = reset;
            }
        }

        /// <summary>
        /// Adds the live write-protect warning, then each non-momentary global register's own
        /// checks. For 3880 Rev2_0, MFR_PWM_CONFIG and FREQUENCY_SWITCH count as changed if flagged
        /// or if the live value differs, and a change while either output may be running adds a
        /// warning.
        /// </summary>
        public void CheckGlobalWarnings(List<IRegisterWarn> warnings)
        {
            CheckLiveStatusWarnings(warnings);

            foreach (FieldValuePair fvp in mFieldValues.Values)
            {
                if (!fvp.IsMomentary && fvp.PmbusCommand.Global)
                {
                    fvp.CheckCurrentValue(warnings);
                }
            }

            if(AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880 && AppPreferences.Instance.SingleSupportedObderen3880Rev == eObderen3880Rev.Obderen3880Rev2_0)
            {
                FieldValuePair fvpPwmConfig = GetFieldValue(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880.Name);
                bool changed = fvpPwmConfig.Changed;
                
                if(!changed)
                {
                    byte value = _page.Chip.Transport.SmBusTransport.ReadByte(_page.Chip.Address, QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880);

                    if(fvpPwmConfig.CurrentValue.ByteValue != value)
                    {
                        changed = true;
                    }
                }

                if(changed)
                {
                    if(!Get3880BothChansOff())
                    {
                        warnings.Add(new RegisterWarn(string.Format("Chip {0}: Both outputs must be commanded OFF in order to write the MFR_PWM_CONFIG register.", _page.Chip.Name)));
                    }
                }

                FieldValuePair fvpFreqSwitch = GetFieldValue(QuanelinPmbusCommand.FREQUENCY_SWITCH.Name);
                changed = fvpFreqSwitch.Changed;

                if(!changed)
                {
                   // Both words are decoded with LinearFloatingPointValue before comparing, so two
                   // encodings of the same number count as unchanged.
                   float hardwareValue = QuanelinNumberTransforms.LinearFloatingPointValue(_page.Chip.Transport.SmBusTransport.ReadWord(_page.Chip.Address, QuanelinPmbusCommand.FREQUENCY_SWITCH).EntireWord);
                   float softwareValue = QuanelinNumberTransforms.LinearFloatingPointValue(fvpFreqSwitch.CurrentValue.WordValue.EntireWord);
                   
                   if (hardwareValue != softwareValue)
                    {
                        changed = true;
                    }
               }

                if(changed)
                {
                    if(!Get3880BothChansOff())
                    {
                        warnings.Add(new RegisterWarn(string.Format("Chip {0}: Both outputs must be commanded OFF in order to write the FREQUENCY_SWITCH register.", _page.Chip.Name)));
                    }
                }
            }

        }

        /// <summary>
        /// Reads the RUN pins from MFR_PADS, then OPERATION and ON_OFF_CONFIG on page 0 and page 1
        /// through the chip's transport directly. It always leaves the chip on page 0, whatever
        /// page was selected before.
        /// </summary>
        private bool Get3880BothChansOff()
        {
            MfrPadsObderen3880 pads =null;

            //If we are writing the PWM_CONFIG or FREQUENCY_SWITCH to the 3880, we need to read back the RUN0 and RUN1 inputs (depends on on the status of 
            //these output.)
            {

                pads = MfrPadsObderen3880.Create(_page.Chip.Transport.SmBusTransport.ReadWord(_page.Chip.Address, QuanelinPmbusCommand.MFR_PADS_OBDEREN3880).EntireWord);

                _page.Chip.Transport.SmBusTransport.WriteByte(_page.Chip.Address, QuanelinPmbusCommand.PAGE, 0);

                eOperation operation0 = (eOperation)_page.Chip.Transport.SmBusTransport.ReadByte(_page.Chip.Address, QuanelinPmbusCommand.OPERATION);

                eOnOffConfig onOffConfig0 = (eOnOffConfig)_page.Chip.Transport.SmBusTransport.ReadByte(_page.Chip.Address, QuanelinPmbusCommand.ON_OFF_CONFIG);

                eOperation operation1 = 0;
                eOnOffConfig onOffConfig1 = 0;

                _page.Chip.Transport.SmBusTransport.WriteByte(_page.Chip.Address, QuanelinPmbusCommand.PAGE, 1);

                operation1 = (eOperation)_page.Chip.Transport.SmBusTransport.ReadByte(_page.Chip.Address, QuanelinPmbusCommand.OPERATION);

                onOffConfig1 = (eOnOffConfig)_page.Chip.Transport.SmBusTransport.ReadByte(_page.Chip.Address, QuanelinPmbusCommand.ON_OFF_CONFIG);

                _page.Chip.Transport.SmBusTransport.WriteByte(_page.Chip.Address, QuanelinPmbusCommand.PAGE, 0);

                bool bothOff = getObderen3880ChanOff(pads.RUN0, onOffConfig0, operation0) && getObderen3880ChanOff(pads.RUN1, onOffConfig1, operation1);

                return bothOff;
            }
        }

        /// <summary>
        /// A low RUN pin means off. With RUN high, the channel is off only when ON_OFF_CONFIG has
        /// use_pmbus and OPERATION is ImmediateOff or SoftOff; without use_pmbus it counts as on.
        /// </summary>
        private bool getObderen3880ChanOff(bool runPinState, eOnOffConfig onOffConfig, eOperation operation)
        {
            bool isOff = false;

            if (!runPinState )
            {
                isOff = true;
            }
            else
            {
                if ((onOffConfig & eOnOffConfig.use_pmbus) == eOnOffConfig.use_pmbus)
                {
                    if (operation == eOperation.ImmediateOff || operation == eOperation.SoftOff)
                    {
                        isOff = true;
                    }
                }
            }

            return isOff;
        }

        /// <summary>
        /// Standard devices only; reads MFR_COMMON live, and any exception is swallowed, which
        /// leaves the write-protect warning out.
        /// </summary>
        private void CheckLiveStatusWarnings(List<IRegisterWarn> warnings)
        {
            if (AppPreferences.Instance.IsStandardPmbusDevice)
            {
                bool wpPinWarn = false;

                try
                {

                    MfrCommon mfrCommonObderen2978 = MfrCommon.Create(_page.ReadCommandValueRaw(QuanelinPmbusCommand.MFR_COMMON).ByteValue);
                    wpPinWarn = mfrCommonObderen2978.wp_pin;
                }
                catch
                {
                }

                if (wpPinWarn)
                {
                    warnings.Add(new RegisterWarn(string.Format("The write protect pin for the chip '{0}' is asserted.  You write request may not fully succeed.", _page.Chip.Name)));
                }
            }
        }

        /// <summary>
        /// Runs each non-momentary paged register's own checks; no live reads are made here.
        /// </summary>
        public void CheckPagedWarnings(List<IRegisterWarn> warnings)
        {
            foreach (FieldValuePair fvp in mFieldValues.Values)
            {
                if (!fvp.IsMomentary && !fvp.PmbusCommand.Global)
                {
                    fvp.CheckCurrentValue(warnings);
                }
            }
        }

        /// <summary>
        /// Equal values count as a fall; 1.0 to 1.2 is a rise, which sends limits above VOUT first.
        /// </summary>
        public void VoutCommandChange(float oldValue, float newValue)
        {
            _voutChanged = true;
            _voutPositiveChange = newValue > oldValue;
        }

        protected bool Is297x
        {
            get { return AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978 || AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974; }
        }

        /// <summary>
        /// For 297x types any bit of LogStatus counts; every other type takes the 3880 Rev2_0
        /// status-register path.
        /// </summary>
        public bool FaultLogPresent()
        {
            if (Is297x)
            {
                return LogStatus() != (PagePropertyBag.eLogStatus)0;
            }
            else 
            {
                //for OBDEREN3880
                StatusMfrSpecificObderen3880_Rev2_0 sv = StatusMfrSpecificObderen3880_Rev2_0.Create((GetCurrentValue(QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880.Name) as PmBusDataValue).ByteValue);
                return sv.FAULT_LOG_PRESENT;
            }
        }

        /// <summary>
        /// Both 297x types read the register named ...OBDEREN2978 and keep its low two bits, so
        /// 0x07 gives both flags. For the 3880 a present fault log is reported as EELogLocked;
        /// other types report none.
        /// </summary>
        public PagePropertyBag.eLogStatus LogStatus()
        {
            if (Is297x)
            {
                PmBusDataValue value = GetCurrentValue(QuanelinPmbusCommand.MFR_FAULT_LOG_STATUS_OBDEREN2978.Name) as PmBusDataValue;
                return (PagePropertyBag.eLogStatus)(value.ByteValue & 0x03);
            }
            else if(AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880)
            {
                PagePropertyBag.eLogStatus ret = (PagePropertyBag.eLogStatus)0;
                StatusMfrSpecificObderen3880_Rev2_0 sv = StatusMfrSpecificObderen3880_Rev2_0.Create((GetCurrentValue(QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880.Name) as PmBusDataValue).ByteValue);
                if (sv.FAULT_LOG_PRESENT)               
                {
                    ret |= PagePropertyBag.eLogStatus.EELogLocked;
                }

                return ret;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Tests bit 7 (0x80) of the stored MFR_CONFIG_ALL value, read as a word for the 2974: 0x81
        /// gives true, 0x01 false. Any other type throws NotImplementedException.
        /// </summary>
        public bool FaultLogEnabled()
        {
            PmBusDataValue value;

            if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978)
            {
                value = GetCurrentValue(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2978.Name) as PmBusDataValue;
                return (value.ByteValue & 0x80) == 0x80;
            }
            else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974)
            {
                value = GetCurrentValue(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2974.Name) as PmBusDataValue;
                return (value.WordValue.EntireWord & 0x0080) == 0x80;
            }
            else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880)
            {
                value = GetCurrentValue(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN3880.Name) as PmBusDataValue;
                return (value.ByteValue & 0x80) == 0x80;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Same bit test on the LIVE registers, using their cached values from the last read, not a
        /// device read.
        /// </summary>
        public bool HardwareFaultLogEnabled()
        {
            PmBusDataValue value;
            if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978)
            {
                value = GetCurrentValue(QuanelinPmbusCommand.MFR_CONFIG_ALL_LIVE_OBDEREN2978.Name) as PmBusDataValue;
                return (value.ByteValue & 0x80) == 0x80;
            }
            else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974)
            {
                value = GetCurrentValue(QuanelinPmbusCommand.MFR_CONFIG_ALL_LIVE_OBDEREN2974.Name) as PmBusDataValue;
                return (value.WordValue.EntireWord & 0x0080) == 0x80;
            }
            else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880)
            {
                value = GetCurrentValue(QuanelinPmbusCommand.MFR_CONFIG_ALL_LIVE_OBDEREN3880.Name) as PmBusDataValue;
                return (value.ByteValue & 0x80) == 0x80;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

 

        /// <summary>
        /// Resets the changed flag on every register, including momentary and read-only ones.
        /// </summary>
        public void MarkAllClean()
        {
            foreach (FieldValuePair fvp in AllCurrentValues)
            {
                fvp.ResetChanged();
            }
        }

        /// <summary>
        /// Uses the command-code table, which holds every pair, momentary and read-only ones
        /// included.
        /// </summary>
        public bool HasFieldValue(byte code)
        {
            return mCommandIdLookup.ContainsKey(code);
        }

        public void UpdatePagedAddresses()
        {
            if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880)
            {
                //Write rail address and channel address prior to other global settings (they're marked as paged because of the restrictions 
                //they need for writing (should be able to write them to both devices)).
                WriteFvp(GetFieldValue(QuanelinPmbusCommand.MFR_RAIL_ADDRESS_OBDEREN3880.Name));
                // Both are written through WriteFvp, so they must belong to this bag;
                // GetFieldValue throws if either name is missing.
                WriteFvp(GetFieldValue(QuanelinPmbusCommand.MFR_CHANNEL_ADDRESS_OBDEREN3880.Name));
            }
        }
    }
}
