/*
 * Polls PMBus telemetry on a background thread, at a rate bounded by the
 * MaximumTelemetryUpdateRate preference. Initialize, or the three-argument constructor, supplies
 * the dependencies before Start, which launches a fresh below-normal-priority thread; Stop ends
 * that thread and waits for it. Each pass takes the project hierarchy lock, reads global and paged
 * telemetry from every found chip under temporary transport flags, then updates per-chip
 * stopwatches and reports chips that have kept failing for over 2 seconds as lost. Pause and
 * Resume work through the _abortThisLoop flag and two manual-reset events that the calling thread
 * and the poll thread share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace PRINOMEX.Engine
{
    public class TelemetryPollThread
    {
        /// <summary>
        /// Cleared by Stop; the thread routine's loop and the pause wait in mPollStatus check it in
        /// order to end.
        /// </summary>
        private bool _keepRunning = true;
        /// <summary>
        /// Set by Start after the thread is launched and cleared by Stop once the thread has been
        /// joined; Stop does nothing while it is false.
        /// </summary>
        private bool _running = false;
        /// <summary>
        /// Set by Stop; releases a paused loop so that it can end.
        /// </summary>
        private ManualResetEvent _loopStopper = new ManualResetEvent(false);
        /// <summary>
        /// Set by mInitialize; Start checks it only through a debug assertion.
        /// </summary>
        private bool _initialized = false;

        /// <summary>
        /// Released by Resume; mPollStatus blocks on it after a Pause and resets it.
        /// </summary>
        private ManualResetEvent _event = new ManualResetEvent(false);
        /// <summary>
        /// The same list object the caller passes to Start. Each poll clears it and refills it with
        /// every hierarchy chip, so the caller's list is rewritten too; a failure outside the
        /// per-chip handling marks all of these chips lost.
        /// </summary>
        List<OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IChip> _chipsToMonitor;
        private INewDataCallback _newDataCallback;
        private Thread _captureThread;
        private OBDEREN.PRINOMEX.Domain.IProjectHierarchy _projectHierarchy;
        private OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IPmbusTransport _transport;
        /// <summary>
        /// Set by Pause and by Stop. It cuts short the rate wait and the per-chip loop; the next
        /// mPollStatus clears it and blocks until Resume or Stop. Stop clears it again after the
        /// join.
        /// </summary>
        private bool _abortThisLoop = false;

		System.DateTime _lastPollTime = DateTime.MinValue;


        /// <summary>
        /// Chips whose handling failed in the current pass; cleared at the start of the chip work
        /// and again after the bookkeeping.
        /// </summary>
        List<OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IChip> _lostList = new List<OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IChip>();
        /// <summary>
        /// One stopwatch per chip that runs while that chip keeps failing; entries are added on
        /// first sight and are not removed.
        /// </summary>
        Dictionary<OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IChip, System.Diagnostics.Stopwatch> _lostChipCount = new Dictionary<OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IChip, System.Diagnostics.Stopwatch>();

        public bool Initialized
        {
            get { return _initialized; }
        }

        public bool Running
        {
            get { return _running; }
        }

        /// <summary>
        /// Measures time since the current poll period began; the thread waits until it reaches
        /// _maxPollRateMs.
        /// </summary>
        private System.Diagnostics.Stopwatch _maxPollRateHoldoffTimer = new System.Diagnostics.Stopwatch();
        private bool _firstPoll;
        /// <summary>
        /// Poll period in milliseconds: the reciprocal of MaximumTelemetryUpdateRate times 1000. It
        /// starts at 0, so any nonzero period differs from it and is picked up on the first loop
        /// iteration.
        /// </summary>
        private double _maxPollRateMs;

        private delegate void VoidDelegate();

        public TelemetryPollThread()
        {
            // This thread object is never started; Start always replaces it with a new one.
            _captureThread = new System.Threading.Thread(mCaptureTelemetryThreadRoutine);

        }

        /// <summary>
        /// Chains to the parameterless constructor, so the thread object exists before the
        /// dependencies are stored.
        /// </summary>
        public TelemetryPollThread(OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IPmbusTransport transport, OBDEREN.PRINOMEX.Domain.IProjectHierarchy projectHierarchy, INewDataCallback newDataCallback) : this()
        {
            mInitialize(transport, projectHierarchy, newDataCallback);
        }

        public void Initialize(OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IPmbusTransport transport, OBDEREN.PRINOMEX.Domain.IProjectHierarchy hierarchy, INewDataCallback callback)
        {
            mInitialize(transport, hierarchy, callback);
        }

        /// <summary>
        /// Only stores the references; nothing is opened or checked here, and null is accepted (the
        /// callback is null-checked before each call).
        /// </summary>
        private void mInitialize(OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IPmbusTransport transport, OBDEREN.PRINOMEX.Domain.IProjectHierarchy hierarchy, INewDataCallback callback)
        {
            _transport = transport;
            _projectHierarchy = hierarchy;
            _newDataCallback = callback;

            _initialized = true;
        }

        /// <summary>
        /// Only raises a flag. The thread notices it in its rate wait or between chips, finishes
        /// the current chip, skips the update notice and the lost-chip bookkeeping, and blocks at
        /// the top of the next mPollStatus.
        /// </summary>
        public void Pause()
        {
            _abortThisLoop = true;
        }

        /// <summary>
        /// mPollStatus resets this event after waking; if Resume is called while not paused, the
        /// event stays set and the next pause wait returns at once.
        /// </summary>
        public void Resume()
        {
            _event.Set();
        }

        public void Start(List<OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IChip> chipsToMonitor)
        {

            // Debug.Assert has no effect in release builds, so starting twice or before Initialize
            // is not caught there.
            System.Diagnostics.Debug.Assert(!_running);
            System.Diagnostics.Debug.Assert(_initialized);

            _chipsToMonitor = chipsToMonitor;
            _keepRunning = true;
            // Clears the signal left by a previous Stop; if it stayed set, the first pause wait of
            // the new thread would be released immediately.
            _loopStopper.Reset();
            // A new Thread for each start, since a Thread object can be started only once.
            _captureThread = new System.Threading.Thread(mCaptureTelemetryThreadRoutine);
            _captureThread.Priority = System.Threading.ThreadPriority.BelowNormal;

            _captureThread.Start();
            _running = true;

        }

        public void Stop()
        {
            if (!_running) return;

            _keepRunning = false;
            _abortThisLoop = true;
            // Releases a thread blocked in the pause wait in mPollStatus; because _keepRunning is
            // now false, that thread then returns.
            _loopStopper.Set();
            // Joins in 10 ms steps and pumps the Windows Forms message queue between them, so a UI
            // thread calling Stop keeps handling messages while the poll thread finishes its
            // current pass.
            while (!_captureThread.Join(10))
            {
                System.Windows.Forms.Application.DoEvents();
            }

            // Cleared after the thread has ended, because Start does not clear it and a leftover
            // true would make the next thread pause on its first pass.
            _abortThisLoop = false;
            System.Windows.Forms.Application.DoEvents();

            _running = false;

        }

        /// <summary>
        /// Runs one poll pass. It waits out a pending pause, takes the hierarchy lock for up to 500
        /// ms and reads every found chip. It then updates the lost-chip timers after releasing the
        /// lock. Nothing is read when the lock times out, when no chips are set up, or when the
        /// connection watcher reports its adapter absent.
        /// </summary>
        private void mPollStatus()
        {
            bool sendSanity = false;
            if (_abortThisLoop)
            {
                _abortThisLoop = false;
                // Blocks until Resume sets _event or Stop sets _loopStopper; _event is then reset,
                // and the _keepRunning check tells which of the two woke the thread.
                WaitHandle.WaitAny(new WaitHandle[] { _event, _loopStopper }); // we've been paused, wait for a message to resume
                _event.Reset();
                if (!_keepRunning) return;
            }

            bool busWasLocked = false;
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            // On a timeout the whole pass is skipped, but the thread routine still calls
            // NewDataReady afterwards.
            if (System.Threading.Monitor.TryEnter(_projectHierarchy.Locker, 500))
            {
                try
                {
                    // The return inside the try still runs the finally below, so the lock is
                    // released; the 100 ms sleep keeps an idle loop from spinning at the full
                    // rate.
                    if (_projectHierarchy.NumChips == 0 || !_projectHierarchy.AnyFound)
                    {
                        // if we haven't been set up for this, no sense in us loading any of the chips
                        System.Threading.Thread.Sleep(100);
                        return;
                    }

                    _lostList.Clear();

                    // Every chip, found or not, goes into both the monitor list and the temporary
                    // connection stack that TemporaryConnection uses below.
                    var tempConnectionStack = new OBDEREN.PRINOMEX.Domain.ConnectionStackManager();
                    _chipsToMonitor.Clear();
                    foreach (OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IChip aChip in _projectHierarchy.AllChips)
                    {
                        _chipsToMonitor.Add(aChip);
                        tempConnectionStack.ProcessChip(aChip);
                    }

                    // Read once, so the whole pass uses one value even if the preference changes
                    // partway through.
                    bool resetWatchdogThisTime = PRINOMEX.PropertyStuff.AppPreferences.Instance.ResetWatchdogEachTelemetryLoop;

                    bool connectionWorkedOut = false;
                    bool dc590Present = false;

                    try
                    {
                        // When the watcher reports its adapter absent, no chip is read and no
                        // update is published; the lost list stays empty, so every chip timer is
                        // reset.
                        if (StructureMap.ObjectFactory.GetInstance<IConnectionWatcher>().DC590Present)
                        {
                            _lostList.Clear();
                            dc590Present = true;
                            // The using block disposes the temporary connection even when an
                            // exception escapes it.
                            using (OBDEREN.PRINOMEX.Domain.TemporaryConnection calHack = new OBDEREN.PRINOMEX.Domain.TemporaryConnection(tempConnectionStack))
                            {
                                if (lockBus(16, 1000))
                                {
                                    connectionWorkedOut = true;


                                    foreach (OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IChip aChip in _projectHierarchy.AllChips)
                                    {
                                        // Chips that were not found are skipped, so they never
                                        // join the lost list in this pass.
                                        if (aChip.Found == false)
                                        {
                                            continue;
                                        }
                                        // Checked only between chips, so a pause waits for the
                                        // current chip to finish; the remaining chips are not read
                                        // in this pass.
                                        if (_abortThisLoop)
                                        {
                                            // we were untinkered with, and are ready to return to our original state
                                            break;
                                        }


                                        try
                                        {
                                            // Saves four transport flags before they are changed
                                            // for polling; the inner finally restores them whether
                                            // the reads succeed or throw.
                                            bool sodc = aChip.Transport.SendDataOnChangeOnly;
                                            bool csae = aChip.Transport.CheckStatusAfterEachCommand;
                                            bool fon = aChip.Transport.FailOnNack;
                                            bool ron = aChip.Transport.RetryOnNack;

                                            aChip.Transport.SendDataOnChangeOnly = true;
                                            aChip.Transport.CheckStatusAfterEachCommand = false;
                                            aChip.Transport.RetryOnNack = true;
                                            aChip.Transport.FailOnNack = false;

                                            // For standard PMBus devices the current PAGE value is
                                            // kept so that the finally can write it back after the
                                            // paged reads.
                                            byte initialPage = 0;
                                            if (PRINOMEX.PropertyStuff.AppPreferences.Instance.IsStandardPmbusDevice)
                                            {
                                                initialPage = aChip.DevicePages[0].PAGE;
                                            }

                                            aChip.SyncTransportToDevicePecEnabled ();
                                            try
                                            {
                                                if (resetWatchdogThisTime)
                                                {
                                                    // Reads the watchdog value and writes the same value
                                                    // back; SendDataOnChangeOnly is turned off for just
                                                    // this write, since the value has not changed.
                                                    var val = aChip.DevicePages[0].ReadCommandValueRaw(OBDEREN.PRINOMEX.Domain.Protocols.PmBus.QuanelinPmbusCommand.MFR_WATCHDOG_T_OBDEREN2978);
                                                    aChip.Transport.SendDataOnChangeOnly = false;
                                                    aChip.DevicePages[0].WriteCommandValueRaw(OBDEREN.PRINOMEX.Domain.Protocols.PmBus.QuanelinPmbusCommand.MFR_WATCHDOG_T_OBDEREN2978, val);
                                                    aChip.Transport.SendDataOnChangeOnly = true;
                                                }

                                                // Copies the preference into the shared data manager
                                                // only when the two differ.
                                                if (Linear.Common.Utilities.QuanelinParameterDataManager<string>.Instance.RollingAverageWindowSize != PRINOMEX.PropertyStuff.AppPreferences.Instance.RollingAverageWindowSize)
                                                {
                                                    Linear.Common.Utilities.QuanelinParameterDataManager<string>.Instance.RollingAverageWindowSize = PRINOMEX.PropertyStuff.AppPreferences.Instance.RollingAverageWindowSize;
                                                }

                                                // Global values are read once through page 0, then
                                                // paged values for each page in order.
                                                aChip.DevicePages[0].ReadGlobalTelemtryLoopDataFromDevice();
                                                foreach (var page in aChip.DevicePages)
                                                {
                                                    page.ReadPagedTelemtryLoopDataFromDevice();
                                                }
                                            }
                                            finally
                                            {
                                                try
                                                {
                                                    if (PRINOMEX.PropertyStuff.AppPreferences.Instance.IsStandardPmbusDevice)
                                                    {
                                                        // Example with NumRailsFound 2: an initial page of
                                                        // 0, 1 or 255 is written back; an initial page of 3
                                                        // is not written, and the chip goes on the lost
                                                        // list.
                                                        if (initialPage == 255 || initialPage < aChip.NumRailsFound)
                                                        {
                                                            aChip.DevicePages[0].WriteCommandValueRaw(OBDEREN.PRINOMEX.Domain.Protocols.PmBus.QuanelinPmbusCommand.PAGE, new OBDEREN.PRINOMEX.Domain.Protocols.PmBus.PmBusDataValue(initialPage));
                                                            sendSanity = true;
                                                        }
                                                        else
                                                        {
                                                            _lostList.Add(aChip);
                                                        }
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                    // this always sucks
                                                }

                                                // These run even after a failure in the page restore
                                                // is swallowed, so the transport always gets its
                                                // saved flags back.
                                                aChip.Transport.SendDataOnChangeOnly = sodc;
                                                aChip.Transport.CheckStatusAfterEachCommand = csae;
                                                aChip.Transport.FailOnNack = fon;
                                                aChip.Transport.RetryOnNack = ron;
                                            }
                                        }
                                        catch
                                        {
                                            // Any exception while handling this chip, including
                                            // one before the reads begin, marks the chip lost and
                                            // moves on to the next chip.
                                            busWasLocked = true;
                                            _lostList.Add(aChip);
                                        }
                                    }

                                    unlockBus();
                                }
                            }
                        }
                    }
                    catch
                    {
                        // A failure outside the per-chip handling, such as resolving the watcher
                        // or opening the connection, marks every monitored chip lost for this
                        // pass.
                        busWasLocked = true;
                        _lostList.AddRange(_chipsToMonitor);
                    }

                    if (!_abortThisLoop && dc590Present)
                    {
                        // Not sent for a paused pass or when the watcher reports its adapter
                        // absent.
                        StructureMap.ObjectFactory.GetInstance<OBDEREN.PRINOMEX.Engine.IPmbusEventPublisher>().AsyncNotifyTelemetryStatusUpdated();						
                    }
                }
                finally
                {
                    // Released before the lost-chip bookkeeping, which runs without the lock.
                    System.Threading.Monitor.Exit(_projectHierarchy.Locker);
                }
                System.Diagnostics.Trace.WriteLine($"polled in {sw.ElapsedMilliseconds}ms");

                // A paused pass leaves the lost-chip timers untouched; the thread loop then comes
                // straight back to the pause wait.
                if (_abortThisLoop)
                {
                    return;
                }

                // Bookkeeping runs when any chip failed or any exception was caught in this pass.
                if (_lostList.Count > 0 || busWasLocked)
                {

                    foreach (var chip in _projectHierarchy.AllChips)
                    {
                        // Each hierarchy chip gets a stopwatch on first sight. A failing chip
                        // starts its stopwatch only if it is stopped, and every other chip has its
                        // stopwatch stopped and zeroed. A stopwatch therefore measures an unbroken
                        // run of failed passes.
                        if (!_lostChipCount.ContainsKey(chip))
                        {
                            _lostChipCount.Add(chip, new System.Diagnostics.Stopwatch());
                        }
                        if (_lostList.Contains(chip))
                        {
                            if (!_lostChipCount[chip].IsRunning)
                            {
                                _lostChipCount[chip].Start();
                            }
                        }
                        else
                        {
                            _lostChipCount[chip].Stop();
                            _lostChipCount[chip].Reset();
                        }
                    }

                    // notify only for chips that have been lost for a while...
                    var temp = new List<OBDEREN.PRINOMEX.Domain.Protocols.PmBus.IChip>();
                    foreach (var chip in _lostList)
                    {
                        // Only chips failing for more than 2000 ms are reported, and 2000 exactly
                        // does not count. With passes every 500 ms, a chip failing from the first
                        // pass reads about 0, 500, 1000, 1500, 2000 and 2500 ms. It is therefore
                        // first marked lost on the sixth failing pass and again on every failing
                        // pass after that.
                        if (_lostChipCount[chip].ElapsedMilliseconds > 2000)
                        {
                            temp.Add(chip);
                            StructureMap.ObjectFactory.GetInstance<OBDEREN.PRINOMEX.Engine.IPmbusEventPublisher>().MarkAsLost(chip);
                        }
                    }
                    if (temp.Count > 0)
                    {
                        // One HierarchyChanged event per pass, however many chips were marked.
                        StructureMap.ObjectFactory.GetInstance<OBDEREN.PRINOMEX.Engine.IPmbusEventPublisher>().PublishEvent(new OBDEREN.PRINOMEX.HierarchyChanged(_projectHierarchy));
                    }

                    _lostList.Clear();
                    // The holdoff timer was restarted before this pass, so this extra 100 ms
                    // counts toward the next period rather than adding to it.
                    System.Threading.Thread.Sleep(100);
                }
                else
                {
                    // A clean pass resets every chip's timer, so a later failure counts anew.
                    foreach (var timer in _lostChipCount.Values)
                        timer.Reset();
                }



                return;
            }

        }

        private void unlockBus()
        {
        }

        private bool lockBus(ushort priority, ushort TimeoutMs)
        {
            return true;
        }



        // *************************************************

        // Here is the thread procedure for capturing the data.
        private void mCaptureTelemetryThreadRoutine()
        {
            // you must reset the culture whenever you create a new thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            System.DateTime _telemetryAcquisitionTimer = System.DateTime.Now;

            // Each iteration recomputes the period if the preference changed, waits out the rest
            // of the period, then runs one poll pass and calls the callback.
            while (_keepRunning)
            {
                // Recomputes the period when the rate preference changes. Example: a rate of 4.0
                // per second gives 1/4.0*1000 = 250 ms. The holdoff timer restarts on a change, so
                // a new rate delays the next poll by one full new period.
                if(_firstPoll || 1/PRINOMEX.PropertyStuff.AppPreferences.Instance.MaximumTelemetryUpdateRate*1000 != _maxPollRateMs)
                {
                    _maxPollRateMs = (1 / PRINOMEX.PropertyStuff.AppPreferences.Instance.MaximumTelemetryUpdateRate)*1000;
                    _maxPollRateHoldoffTimer.Reset();
                    _maxPollRateHoldoffTimer.Start();

                    _firstPoll = false;
                }

                // An infinite period, which a rate of 0.0 gives, ends the thread routine without
                // polling; Running stays true until Stop is called.
                if (Double.IsInfinity(_maxPollRateMs))
                {
                    return; // don't poll if we're not polling...
                }

                if(_maxPollRateHoldoffTimer.ElapsedMilliseconds >= _maxPollRateMs)
                {
                    // The period has already passed, so Sleep(0) only yields the rest of the time
                    // slice.
                    System.Threading.Thread.Sleep(0);
                }

                // Sleeps in 1 ms steps until the period has elapsed, checking for a pause or stop
                // between steps. A pause goes on to mPollStatus, which waits there for Resume.
                while (!_abortThisLoop && _maxPollRateHoldoffTimer.ElapsedMilliseconds < _maxPollRateMs)
                {
                    System.Threading.Thread.Sleep(1);
                }
                // Stop also sets _abortThisLoop, which ends the wait above early; this check then
                // exits before another pass.
                if (!_keepRunning)
                {
                    return;
                }

                // Restarted before the poll, so poll time counts toward the period: with a 250 ms
                // period and a 100 ms poll, the next wait is about 150 ms.
                _maxPollRateHoldoffTimer.Reset();
                _maxPollRateHoldoffTimer.Start();

                TimeSpan telemetryTimeSpan = System.DateTime.Now - _telemetryAcquisitionTimer;
                mPollStatus();
                // Called after every pass, including ones that returned early on a lock timeout, a
                // pause or an empty hierarchy.
                if (_newDataCallback != null)
                {
                    _newDataCallback.NewDataReady();
                }

            }


        }





    }
}
