/*
 * Simulates one PMBus output page in software, so that bus reads and writes and a time-driven
 * voltage model stand in for a chip. SimulateTime drives a Simulator. On each call the Simulator
 * first runs the active ramp processes, which write ExpectedVoltage, and then the current state
 * object. It repeats until a state returns itself. The seven state objects are created once per
 * Simulator and reused. They move between one another through Simulator.InitState, which clears
 * all running ramps before the new state starts its own. Register access goes three ways:
 * telemetry and status are computed from the simulation, registers mapped in mTyped read and write
 * typed fields through delegates, and every other command goes to a RegisterValueStore. Fault
 * limits are latched when ChannelFaults is read. StateActive checks them and can move the page
 * into a retry or faulted-off state, and it can leave a fault log on every page of the chip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Linear.Common.Attributes;
using OBDEREN.PRINOMEX.PropertyStuff;

using System.Threading;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Device page whose output voltage is modeled by the nested Simulator rather than read from
    /// hardware; the nested classes below form its process and state machinery.
    /// </summary>
    [SimulatedDeviceAtribute(typeof(QuanelinPmbusSimulatedDevice))]
    internal class QuanelinPmbusSimulatedDevice : QuanelinPmbusDeviceBase
    {
        /// <summary>
        /// A timed piece of behavior that writes Simulator.ExpectedVoltage on each step; Process
        /// returns true once the process is finished, and Simulator.Process then drops it from its
        /// active list.
        /// </summary>
        internal abstract class SimProcessBase
        {
            protected Simulator mSimulator;
            /// <summary>
            /// Subclasses compute the voltage for the given absolute time, store it in the
            /// simulator, and return true when they have reached their final value.
            /// </summary>
            protected abstract bool mProcess(double time);
            protected double mStartTime;

            protected SimProcessBase(Simulator simulator, double startTime)
            {
                mStartTime = startTime;
                mSimulator = simulator;
            }

            public double StartTime
            {
                get { return mStartTime; }
            }

            /// <summary>
            /// Returns true (finished) for times before StartTime; Simulator.Process only calls
            /// this once time has reached StartTime, so from there the call always goes on to
            /// mProcess.
            /// </summary>
            public bool Process(double time)
            {
                if (time < mStartTime)
                {
                    return true;
                }
                return mProcess(time);
            }

            /// <summary>
            /// Straight-line ramp from vStart at startTime to vEnd at endTime; see
            /// LinearVRampProcess for the clamping rules.
            /// </summary>
            public static SimProcessBase CreateLinearVRamp(Simulator simulator, double startTime, double endTime, double vStart, double vEnd)
            {
                LinearVRampProcess process = new LinearVRampProcess(simulator, startTime, endTime, vStart, vEnd);
                return process;
            }

            /// <summary>
            /// Curve vStart*exp(decayRate*elapsed); the process finishes when the curve comes
            /// within targetReachedDelta of vEnd.
            /// </summary>
            public static SimProcessBase CreateExponentialVRamp(Simulator simulator, double startTime, double decayRate, double vStart, double vEnd, double targetReachedDelta)
            {
                ExponentialVRampProcess process = new ExponentialVRampProcess(simulator, startTime, decayRate, vStart, vEnd, targetReachedDelta);
                return process;
            }

            /// <summary>
            /// Exponential decay toward 0 V at rate -0.3 per time unit, finishing within 1e-6 of
            /// zero. Example: from 1.0 V the voltage is about 0.741 after 1 unit, and it finishes
            /// after about ln(1e6)/0.3, or 46 units. A start of 0 finishes on the first step.
            /// </summary>
            public static SimProcessBase CreateTurnOffVRamp(Simulator simulator, double startTime, double vStart)
            {
                ExponentialVRampProcess process = new ExponentialVRampProcess(simulator, startTime, -0.3, vStart, 0, 0.000001);
                return process;
            }

            /// <summary>
            /// Slope of 1e9 per time unit, so the ramp is close to a step. Example: 0 to 1.2 V
            /// gives endTime = startTime + 1.2e-9.
            /// </summary>
            public static SimProcessBase CreateTurnOnVRamp(Simulator simulator, double startTime, double vStart, double vEnd)
            {
                const double rate = 1e9;
                double diff = Math.Abs(vEnd - vStart);
                double endTime = diff / rate + startTime;
                LinearVRampProcess process = new LinearVRampProcess(simulator, startTime, endTime, vStart, vEnd);
                return process;
            }

            /// <summary>
            /// Ramp at 0.3 V per time unit, used for margining and for retargeting in StateActive.
            /// Example: 1.0 to 1.2 V gives a diff of 0.2, so endTime = startTime + 0.667. Equal
            /// voltages give endTime == startTime, which finishes on the first step.
            /// </summary>
            public static SimProcessBase CreateMarginVRamp(Simulator simulator, double startTime, double vStart, double vEnd)
            {
                const double MarginSlewRate = 0.300;
                double diff = Math.Abs(vEnd - vStart);
                double endTime = diff / MarginSlewRate + startTime;
                LinearVRampProcess process = new LinearVRampProcess(simulator, startTime, endTime, vStart, vEnd);
                return process;
            }

            /// <summary>
            /// Matches by class only, so every LinearVRampProcess counts, including turn-on ramps,
            /// and no ExponentialVRampProcess does.
            /// </summary>
            public static bool IsMarginProcess(SimProcessBase p)
            {
                LinearVRampProcess m = p as LinearVRampProcess;
                return (m != null);
            }

            /// <summary>
            /// Voltage follows vStart*exp(rate*elapsed) and snaps to vEnd once it is within the
            /// delta; vEnd does not shape the curve itself.
            /// </summary>
            protected class ExponentialVRampProcess : SimProcessBase
            {
                private double mDecayRate;
                private double mTargetReachedDelta;
                private double mVEnd;
                private double mVStart;

                public ExponentialVRampProcess(Simulator simulator, double startTime, double decayRate, double vStart, double vEnd, double targetReachedDelta)
                    : base(simulator, startTime)
                {
                    mVStart = vStart;
                    mVEnd = vEnd;
                    mDecayRate = decayRate;
                    mTargetReachedDelta = targetReachedDelta;
                }

                protected override bool mProcess(double time)
                {
                    bool result = false;
                    double now = time - mStartTime;
                    // Elapsed time is measured from this process's own start. A negative rate
                    // shrinks the magnitude toward 0 from either sign of vStart.
                    double current = mVStart * Math.Exp(mDecayRate * now);
                    // Snapping to exactly vEnd keeps a value that decays forever from lingering at
                    // a tiny residue, and it lets the simulator remove the process.
                    if (Math.Abs(current - mVEnd) < mTargetReachedDelta)
                    {
                        current = mVEnd;
                        result = true;
                    }
                    mSimulator.ExpectedVoltage = current;
                    return result;
                }
            }

            /// <summary>
            /// Linear interpolation between two time and voltage points; the result is clamped at
            /// vEnd once that end is reached.
            /// </summary>
            protected class LinearVRampProcess : SimProcessBase
            {
                private double mEndTime;
                private double mVEnd;
                private double mVStart;

                public LinearVRampProcess(Simulator simulator, double startTime, double endTime, double vStart, double vEnd)
                    : base(simulator, startTime)
                {
                    mVStart = vStart;
                    mEndTime = endTime;
                    mVEnd = vEnd;
                }

                /// <summary>
                /// Example: start 2, end 4, 1.0 to 1.2 V. At time 3 this gives (1)*0.2/2+1.0 = 1.1
                /// V; at time 4 or later it gives exactly 1.2 V and reports finished.
                /// </summary>
                protected override bool mProcess(double time)
                {
                    bool result = false;
                    double vDiff = mVEnd - mVStart;
                    double timeDiff = mEndTime - mStartTime;
                    // If endTime equals startTime, timeDiff is 0 and this value is not finite; the
                    // time >= mEndTime test below then replaces it with vEnd.
                    double currentV = (time - mStartTime) * vDiff / timeDiff + mVStart;

                    // Three ways to finish: time past the end, or the interpolated value passing
                    // vEnd in the ramp's own direction (up when vStart <= vEnd, down when vStart
                    // >= vEnd). In each case the voltage is set to exactly vEnd, so a late step
                    // never overshoots.
                    if ((time >= mEndTime) || (mVStart <= mVEnd && currentV >= mVEnd) || (mVStart >= mVEnd && currentV <= mVEnd))
                    {
                        currentV = mVEnd;
                        result = true;
                    }
                    mSimulator.ExpectedVoltage = currentV;
                    return result;
                }
            }

            /// <summary>
            /// Holds a fixed voltage and never reports finished, so it stays active until it is
            /// replaced or a state change clears the list.
            /// </summary>
            protected class MarginProcess : SimProcessBase
            {
                private double mMarginVoltage;

                private MarginProcess(Simulator simulator, double startTime, double marginLevel)
                    : base(simulator, startTime)
                {
                    mMarginVoltage = marginLevel;
                }

                /// <summary>
                /// Returning false keeps the process in the simulator's active list on every step.
                /// </summary>
                protected override bool mProcess(double time)
                {
                    mSimulator.ExpectedVoltage = mMarginVoltage;
                    return false;
                }
            }
        }

        /// <summary>
        /// Base of the simulator states. Process first applies transitions that hold in every state
        /// (ImmediateOff and a system FaultB) and only then runs the state's own logic. It returns
        /// the state that should be current after this step.
        /// </summary>
        public abstract class SimStateBase
        {
            protected QuanelinPmbusSimulatedDevice mDevice;
            protected Simulator mSimulator;
            private double mStartTime;

            protected SimStateBase(Simulator simulator, QuanelinPmbusSimulatedDevice device)
            {
                mDevice = device;
                mSimulator = simulator;
            }

            public double StartTime
            {
                get { return mStartTime; }
            }

            /// <summary>
            /// The state's own mProcess runs only when no global transition fired, so a state never
            /// acts on a step in which it is being left.
            /// </summary>
            public SimStateBase Process(double time)
            {
                SimStateBase result = mCheckGlobalTransitions(time);
                if (result == this)
                {
                    result = mProcess(time);
                }
                return result;
            }

            /// <summary>
            /// ImmediateOff forces StateOff from any state. Otherwise a system FaultB on a page
            /// configured to shut down on it chooses StateOff under SoftOff, StateWaitForRetry if
            /// this page is itself a FaultB source, and StateWaitForFaultBDeAssert if another page
            /// holds it.
            /// </summary>
            private SimStateBase mCheckGlobalTransitions(double time)
            {
                SimStateBase result = this;
                // When the current state is already StateOff, result equals this, so no re-init
                // happens and StateOff.mProcess still runs.
                if (mDevice.OPERATION == eOperation.ImmediateOff)
                {
                    result = mSimulator.States.StateOff;
                }

                // Once StateOff has been chosen, FaultB is not consulted.
                if (result != mSimulator.States.StateOff)
                {
                    // If the page is already in the chosen waiting state, result equals this and
                    // the state is not restarted, so its timers keep running.
                    if (mSimulator.SystemSim.FaultBN0Asserted(mDevice) && mDevice.ShutdownOnFaultBN0)
                    {
                        if (mDevice.OPERATION == eOperation.SoftOff)
                        {
                            result = mSimulator.States.StateOff;
                        }
                        else if (mSimulator.AssertingFaultB)
                        {
                            result = mSimulator.States.StateWaitForRetry;
                        }
                        else
                        {
                            result = mSimulator.States.StateWaitForFaultBDeAssert;
                        }
                    }
                }

                // reinit old if new state
                if (result != this)
                {
                    // InitState also runs the new state's Process once, so a chain of transitions
                    // can happen in nested calls during this one step.
                    mSimulator.InitState(result, time);
                }
                return result;
            }

            /// <summary>
            /// StartTime is recorded before the subclass init, so mInit can rely on it.
            /// </summary>
            public virtual void Init(double startTime)
            {
                mStartTime = startTime;
                mInit(startTime);
            }

            protected abstract SimStateBase mProcess(double time);
            protected abstract void mInit(double startTime);
        }

        /// <summary>
        /// Per-page simulation context. It owns the current state, the active ramp processes, the
        /// modeled output voltage, the latched channel faults and the list of fault ids holding
        /// FaultB on the system.
        /// </summary>
        public class Simulator
        {
            private SimStateBase mCurrentState;
            private IDevicePage mDevicePage;
            private double mExpectedVoltage;
            private States mStates;
            private QuanelinPmbusSystemFactory.QuanelinPmbusSimulatedSystem mSystemSim;

            /// <summary>
            /// Private so that Create is the only way to build one; Create also attaches the States
            /// set, which needs this instance.
            /// </summary>
            private Simulator(IDevicePage devicePage, QuanelinPmbusSystemFactory.QuanelinPmbusSimulatedSystem systemSim)
            {
                mSystemSim = systemSim;
                mDevicePage = devicePage;
            }

            /// <summary>
            /// True while any linear ramp is running, whether margin, on-level retarget or turn-on.
            /// StateActive uses it to keep ignoring faults while ramping away from an ignore-faults
            /// margin mode.
            /// </summary>
            public bool AnyActiveServoProcesses
            {
                get
                {
                    foreach (QuanelinPmbusSimulatedDevice.SimProcessBase p in mActiveProcesses)
                    {
                        if (SimProcessBase.IsMarginProcess(p)) return true;
                    }
                    return false;
                }
            }

            public QuanelinPmbusSystemFactory.QuanelinPmbusSimulatedSystem SystemSim
            {
                get { return mSystemSim; }
            }

            public States States
            {
                get { return mStates; }
            }

            /// <summary>
            /// Holds while at least one fault id of this page has FaultB asserted on the system.
            /// </summary>
            internal bool AssertingFaultB
            {
                get { return mFaultBN0Sources.Count > 0; }
            }

            /// <summary>
            /// Modeled output voltage. Whichever process ran last in a step wins, and
            /// StateActive.mInit sets it directly; telemetry and the fault limits read it.
            /// </summary>
            public double ExpectedVoltage
            {
                get { return mExpectedVoltage; }
                set { mExpectedVoltage = value; }
            }

            public QuanelinPmbusSimulatedDevice.SimStateBase CurrentState
            {
                get { return mCurrentState; }
            }

            /// <summary>
            /// Set true by the off and waiting states' mInit and false by StateActive.mInit; it
            /// gates UV latching, STATUS_WORD and IsOutputEnabled.
            /// </summary>
            public bool OuputDisabled
            {
                get { return mOutputDisabled; }
                set { mOutputDisabled = value; }
            }

            /// <summary>
            /// Reading this property latches OV/UV warnings and faults from the present expected
            /// voltage against the page limits (UV only while the output is on, as a chip does);
            /// latched bits stay set until ClearFaults, even after the voltage recovers.
            /// </summary>
            public eChannelFaults ChannelFaults
            {
                get
                {
                    // Example: with OV warn 1.1 and OV fault 1.2, a voltage of 1.15 latches only
                    // the OV warning; 1.25 latches both. Limits are compared strictly, so a
                    // voltage equal to a limit latches nothing.
                    if (ExpectedVoltage > mDevicePage.VOUT_OV_WARN_LIMIT)
                    {
                        mChannelFaultLatch.LatchFaults(eChannelFaults.VOUT_OV_WARN);
                    }
                    if (ExpectedVoltage > mDevicePage.VOUT_OV_FAULT_LIMIT)
                    {
                        mChannelFaultLatch.LatchFaults(eChannelFaults.VOUT_OV_FAULT);
                    }
                    // UV is skipped while the output is disabled, so a ramp toward 0 V in an off
                    // state does not latch undervoltage.
                    if (!OuputDisabled && ExpectedVoltage < mDevicePage.VOUT_UV_FAULT_LIMIT)
                    {
                        mChannelFaultLatch.LatchFaults(eChannelFaults.VOUT_UV_FAULT);
                    }
                    if (!OuputDisabled && ExpectedVoltage < mDevicePage.VOUT_UV_WARN_LIMIT)
                    {
                        mChannelFaultLatch.LatchFaults(eChannelFaults.VOUT_UV_WARN);
                    }

                    // Clear the warnings if not in a state that we should be in warning mode
                    if (CurrentState != States.StateActive && CurrentState != States.StateWaitForRetry && CurrentState != States.StateOff && CurrentState != States.StateWaitForTOffDelay)
                    {
                        // In WaitForTOnDelay, WaitForFaultBDeAssert and FaultedOff, and before the
                        // first step when CurrentState is null, the OV warning and UV fault bits
                        // are dropped right after latching, so they never appear there. OV fault
                        // and UV warning stay latched.
                        mChannelFaultLatch.ClearFaults(eChannelFaults.VOUT_OV_WARN | eChannelFaults.VOUT_UV_FAULT);
                    }

                    return mChannelFaultLatch.LatchedFaults;
                }
            }

            /// <summary>
            /// Raised by the OPERATION setter and cleared by Process after the first state step, so
            /// exactly one state step sees each OPERATION change.
            /// </summary>
            public void SetNewOperation()
            {
                mNewOperation = true;
            }

            public bool NewOperation
            {
                get { return mNewOperation; }
            }

            /// <summary>
            /// Makes newState current, drops all running ramps, then lets the state start its own
            /// ramp in Init and run once at mCurrentTime.
            /// </summary>
            public void InitState(SimStateBase newState, double startTime)
            {
                mCurrentState = newState;
                // Clearing must come before Init: Init usually adds the new state's ramp through
                // ReplaceProcess, and clearing afterward would remove it.
                mActiveProcesses.Clear();
                mCurrentState.Init(startTime);
                // Runs at the time of the latest Simulator.Process call, not at startTime, so
                // states entered at a past end time still judge their delays against the present.
                mCurrentState.Process(mCurrentTime);
            }

            /// <summary>
            /// Fault ids are kept as enum names and not added twice. The system is told to assert
            /// whenever exactly one id is held afterward. Example: OV then UV calls the system
            /// once; a second OV while OV is the only id calls it again.
            /// </summary>
            internal void mAssertFaultBN0(eChannelFaults id)
            {
                string faultId = id.ToString();
                if (!mFaultBN0Sources.Contains(faultId))
                {
                    mFaultBN0Sources.Add(faultId);
                }

                // A second, different id leaves the system call out because FaultB is already
                // asserted for this page.
                if (mFaultBN0Sources.Count == 1)
                {
                    mSystemSim.AssertFaultBN0(mDevicePage);
                }
            }

            /// <summary>
            /// Removes one id. The system is told to de-assert whenever the list is empty
            /// afterward, including when the id was not held and nothing was held before.
            /// </summary>
            internal void mDeAssertFaultBN0(eChannelFaults id)
            {
                string faultId = id.ToString();
                if (mFaultBN0Sources.Contains(faultId))
                {
                    mFaultBN0Sources.Remove(faultId);
                }

                if (mFaultBN0Sources.Count == 0)
                {
                    mSystemSim.DeAssertFaultBN0(mDevicePage);
                }
            }

            /// <summary>
            /// Main step. The first call enters StateOff through Init alone (no clearing and no
            /// immediate Process). Each pass then runs started ramps, removes finished ones and
            /// steps the state, and the pass repeats while the state keeps changing.
            /// </summary>
            public void Process(double time)
            {
                mCurrentTime = time;
                // mFirstTime is set only by its initializer, so ReInitialize does not bring this
                // branch back.
                if (mFirstTime)
                {
                    mCurrentState = States.StateOff;
                    mCurrentState.Init(time);
                    mFirstTime = false;
                }

                bool repeatDoProcess;

                // Shared by every pass; a process already removed is looked up again on later
                // passes, and List.Remove then just returns false.
                List<QuanelinPmbusSimulatedDevice.SimProcessBase> procesesToRemove = new List<QuanelinPmbusSimulatedDevice.SimProcessBase>();
                do
                {
                    repeatDoProcess = false;
                    bool processReturn;

                    //For example, there could be two processes running at the same time.  One could be controlling the UV
                    //fault and one the OV fault.
                    foreach (QuanelinPmbusSimulatedDevice.SimProcessBase p in mActiveProcesses)
                    {
                        // Processes that have not started yet stay in the list untouched and are
                        // looked at again on the next pass or call.
                        if (time >= p.StartTime)
                        {
                            processReturn = p.Process(time);
                            if (processReturn)
                            {
                                procesesToRemove.Add(p);
                            }
                        }
                    }

                    // Removal happens after the loop because changing mActiveProcesses while
                    // enumerating it would throw.
                    foreach (QuanelinPmbusSimulatedDevice.SimProcessBase p in procesesToRemove)
                    {
                        mActiveProcesses.Remove(p);
                    }


                    // This runs after the ramps, so the state sees the voltage of this same time
                    // step.
                    SimStateBase newState = mCurrentState.Process(time);
                    // Cleared after the first state step. Example: OPERATION set to On lets
                    // StateOff move to WaitForTOnDelay on the first pass; later passes and steps
                    // see false.
                    mNewOperation = false;
                    //Need to reprocess until we settle on a hold state
                    if (newState != mCurrentState)
                    {
                        // Passes repeat until a state returns itself; there is no pass limit, so
                        // states must settle within one time value.
                        repeatDoProcess = true;
                        mCurrentState = newState;
                    }
                } while (repeatDoProcess);
            }

            /// <summary>
            /// Two-step construction because every state holds a reference to the simulator. The
            /// device is passed as its IDevicePage for the limit checks in ChannelFaults.
            /// </summary>
            public static Simulator Create(QuanelinPmbusSimulatedDevice device, QuanelinPmbusSystemFactory.QuanelinPmbusSimulatedSystem systemSim)
            {
                Simulator sim = new Simulator(device, systemSim);
                // Until this assignment States is null, which is why the constructor is private.
                sim.mStates = States.Create(sim, device);
                return sim;
            }

            private bool mNewOperation;

            private List<QuanelinPmbusSimulatedDevice.SimProcessBase> mActiveProcesses = new List<QuanelinPmbusSimulatedDevice.SimProcessBase>();
            private double mCurrentTime = 0;
            private List<string> mFaultBN0Sources = new List<string>();

            /// <summary>
            /// Removes every active process of the same concrete class before adding, so only one
            /// linear and one exponential ramp can run together. Example: a margin ramp replaces a
            /// turn-on ramp, while a turn-off decay and a margin ramp can coexist.
            /// </summary>
            internal void ReplaceProcess(SimProcessBase simProcess)
            {
                List<SimProcessBase> removeList = new List<SimProcessBase>();

                foreach (QuanelinPmbusSimulatedDevice.SimProcessBase p in mActiveProcesses)
                {
                    // Comparing GetType exactly means subclasses are not grouped with their base.
                    if (p.GetType() == simProcess.GetType())
                    {
                        removeList.Add(p);
                    }
                }
                foreach (SimProcessBase b in removeList)
                {
                    mActiveProcesses.Remove(b);
                }
                mActiveProcesses.Add(simProcess);
            }

            private bool mFirstTime = true;

            internal static void SetPersistentFault()
            {
                throw new Exception("The method or operation is not implemented.");
            }

            /// <summary>
            /// Releases every fault id of this page at once and tells the system only if any were
            /// held.
            /// </summary>
            internal void mDeAssertFaultBN0()
            {
                if (mFaultBN0Sources.Count > 0)
                {
                    mFaultBN0Sources.Clear();
                    mSystemSim.DeAssertFaultBN0(mDevicePage);
                }
            }

            /// <summary>
            /// Restarts the current state at time 0, then enters StateOff at 0. InitState runs
            /// StateOff once at the old mCurrentTime before the time is reset.
            /// </summary>
            public void ReInitialize()
            {
                if (CurrentState != null)
                {
                    CurrentState.Init(0);
                }
                InitState(mStates.StateOff, 0);
                // This clear also drops the turn-off ramp that StateOff.mInit just added, so
                // ExpectedVoltage keeps its present value until a later process writes it.
                mActiveProcesses.Clear();
                mCurrentTime = 0;
            }
            // A channel starts in StateOff, so its output is off until a step turns it on.
            private bool mOutputDisabled = true;

            /// <summary>
            /// Only the latch is cleared; the next ChannelFaults read latches again any limit the
            /// voltage still violates.
            /// </summary>
            public void ClearFaults()
            {
                mChannelFaultLatch.ClearAllFaults();
            }

            /// <summary>
            /// Bit set of channel faults that stays set until it is cleared explicitly.
            /// </summary>
            private class ChannelFaultLatch
            {
                private eChannelFaults mLatchedFaults = eChannelFaults.None;

                /// <summary>
                /// OR keeps earlier bits. Example: OV_WARN latched, then UV_WARN, gives both.
                /// </summary>
                public void LatchFaults(eChannelFaults faults)
                {

                    mLatchedFaults |= faults;
                }

                /// <summary>
                /// AND with the complement clears just the given bits. Example: OV_WARN|UV_WARN
                /// cleared by OV_WARN leaves UV_WARN.
                /// </summary>
                public void ClearFaults(eChannelFaults faults)
                {
                    mLatchedFaults &= ~faults;
                }

                public void ClearAllFaults()
                {
                    mLatchedFaults = eChannelFaults.None;
                }

                public eChannelFaults LatchedFaults
                {
                    get { return mLatchedFaults; }
                }
            }

            private ChannelFaultLatch mChannelFaultLatch = new ChannelFaultLatch();


        }

        /// <summary>
        /// Output-on state. On an OPERATION or VOUT_COMMAND change it ramps toward the new target
        /// at the margin slew. SoftOff and ImmediateOff leave the state, and latched OV or UV
        /// faults can force a shutdown state.
        /// </summary>
        public class StateActive : SimStateBase
        {
            /// <summary>
            /// Set by mInit and by a VOUT_COMMAND change; forces the target to be re-evaluated on
            /// the next step.
            /// </summary>
            private bool mJustInited = false;
            /// <summary>
            /// Operation seen at the last handled change, compared with the device's present
            /// OPERATION.
            /// </summary>
            private eOperation mLastOperation = eOperation.ImmediateOff;
            /// <summary>
            /// Initialized to -1, so the first step after construction always counts as a
            /// VOUT_COMMAND change.
            /// </summary>
            private float mLastVOut = -1;

            public StateActive(Simulator simulator, QuanelinPmbusSimulatedDevice device)
                : base(simulator, device)
            {
            }

            /// <summary>
            /// nextState starts as this and can be replaced by an off request and then again by the
            /// fault check.
            /// </summary>
            protected override SimStateBase mProcess(double time)
            {
                SimStateBase nextState = this;
                bool setNewOperation = false;
                bool syncedState = false;

                // to catch non standard but legimate sign on margin levels
                if (mLastVOut != mDevice.VOUT_COMMAND)
                {
                    // A new VOUT_COMMAND counts as a change even when OPERATION is unchanged, so
                    // an On page ramps to the new level.
                    mJustInited = true;
                }
                mLastVOut = mDevice.VOUT_COMMAND;

                // Handles an operation or level change once; the new operation is recorded only
                // after the fault check below.
                if (mLastOperation != mDevice.OPERATION || mJustInited)
                {

                    // Margin ramps start from the present modeled voltage. Example: 1.0 V toward a
                    // 1.1 V margin high takes 0.1/0.3 = 0.333 time units.
                    if (mDevice.OPERATION == eOperation.MarginHigh || mDevice.OPERATION == eOperation.MarginHighIgnoreFaults)
                    {
                        mSimulator.ReplaceProcess(SimProcessBase.CreateMarginVRamp(mSimulator, time,
                            mSimulator.ExpectedVoltage, mDevice.VOUT_MARGIN_HIGH));
                    }
                    else if (mDevice.OPERATION == eOperation.MarginLow || mDevice.OPERATION == eOperation.MarginLowIgnoreFaults)
                    {
                        mSimulator.ReplaceProcess(SimProcessBase.CreateMarginVRamp(mSimulator, time,
                            mSimulator.ExpectedVoltage, mDevice.VOUT_MARGIN_LOW));
                    }
                    else if (mDevice.OPERATION == eOperation.On)
                    {
                        // Also used right after mInit: there ExpectedVoltage already equals
                        // VOUT_COMMAND, so this ramp has zero length and finishes on its first
                        // step.
                        mSimulator.ReplaceProcess(SimProcessBase.CreateMarginVRamp(mSimulator, time,
                            mSimulator.ExpectedVoltage,mDevice.VOUT_COMMAND));
                    }
                    else if (mDevice.OPERATION == eOperation.SoftOff)
                    {
                        // syncedState marks off requests whose target state is initialized at the
                        // end of this method.
                        nextState = mSimulator.States.StateWaitForTOffDelay;
                        syncedState = true;
                    }
                    else if (mDevice.OPERATION == eOperation.ImmediateOff)
                    {
                        nextState = mSimulator.States.StateOff;
                        syncedState = true;
                    }
                    // Any other OPERATION value is still recorded as handled, so it is not
                    // re-evaluated until OPERATION or VOUT_COMMAND changes.
                    setNewOperation = true;
                    mJustInited = false;
                }
                // The fault check can override the off request. It initializes the fault state
                // itself when it changes nextState.
                nextState = mCheckFaults(nextState, time);






                // Recorded after the fault check; the fault check reads the device's OPERATION
                // directly and does not use this field.
                if (setNewOperation)
                {
                    mLastOperation = mDevice.OPERATION;
                }

                // nextState may already be a fault state chosen by mCheckFaults, in which case it
                // is initialized a second time here.
                if (syncedState)
                {
                    mSimulator.InitState(nextState, time);
                    mJustInited = false;
                }

                return nextState;
            }

            /// <summary>
            /// Ignore-faults margin modes skip the check. Right after leaving one (WasIgnoring),
            /// faults stay ignored while a linear ramp runs and no off is requested, so the ramp
            /// back from the margin level does not trip.
            /// </summary>
            private SimStateBase mCheckFaults(SimStateBase nextState, double time)
            {
                // check faults
                bool turningOff = mDevice.OPERATION == eOperation.SoftOff || mDevice.OPERATION == eOperation.ImmediateOff;
                // ignore depends only on the present OPERATION and, below, on the ramp state; the
                // fault responses are not consulted for this.
                bool ignore = mDevice.OPERATION == eOperation.MarginHighIgnoreFaults || mDevice.OPERATION == eOperation.MarginLowIgnoreFaults;

                if (!ignore)
                {
                    // Off requests end the grace period at once, so faults during a turn-off are
                    // acted on.
                    if (mDevice.WasIgnoring && !turningOff)
                    {
                        if (mSimulator.AnyActiveServoProcesses)
                            ignore = true;
                    }
                }
                if (!ignore)
                {
                    // over voltage
                    if (mDevice.IsChannelFaulted(eChannelFaults.VOUT_OV_FAULT))
                    {
                        // FaultB propagation is independent of the shutdown response: a fault can
                        // assert FaultB even when its response is Ignore.
                        if (mDevice.PropagateFaultsToFaultBN0)
                        {
                            mSimulator.mAssertFaultBN0(eChannelFaults.VOUT_OV_FAULT);
                        }
                        // Both faults are checked in order. UV's decision receives OV's result, so
                        // with both present a shutting-down UV response wins and an ignoring one
                        // keeps OV's choice.
                        nextState = mGetFaultShutdownState(nextState, mDevice.VOutOVFaultResponse, time);

                    }

                    // under voltage
                    if (mDevice.IsChannelFaulted(eChannelFaults.VOUT_UV_FAULT))
                    {
                        if (mDevice.PropagateFaultsToFaultBN0)
                        {
                            mSimulator.mAssertFaultBN0(eChannelFaults.VOUT_UV_FAULT);
                        }
                        // When OV and UV both shut down, each one writes a fault log, and the
                        // later log replaces the earlier.
                        nextState = mGetFaultShutdownState(nextState, mDevice.VOutUVFaultResponse, time);
                    }
                }

                return nextState;
            }

            /// <summary>
            /// Maps a fault response to the next state. Ignore keeps nextState; Immediate_Off and
            /// Deglitched_Off both shut down at once and keep a fault log; other actions also keep
            /// nextState.
            /// </summary>
            private SimStateBase mGetFaultShutdownState(SimStateBase nextState, IPmbusFaultResponse response, double time)
            {
                SimStateBase newState = nextState;
                // Ignore falls through to the re-init check with newState unchanged, so nothing is
                // initialized.
                if (response.action == eFaultShutdownAction.Ignore)
                {
                    // do nothing
                }
                else if (response.action == eFaultShutdownAction.Immediate_Off
                         || response.action == eFaultShutdownAction.Deglitched_Off)
                {
                    // shut down
                    mDevice.mKeepFaultLog(time);
                    // Infinite_Retry leads to StateWaitForRetry, which waits MfrRetryInterval and
                    // then turns on again; No_Retry leads to FaultedOff, which needs ClearFaults.
                    if (response.retry == eFaultRetryAction.Infinite_Retry)
                    {
                        newState = mSimulator.States.StateWaitForRetry;
                    }
                    else if (response.retry == eFaultRetryAction.No_Retry)
                    {
                        newState = mSimulator.States.FaultedOff;
                    }
                    else
                    {
                        // Any other retry setting throws NotSupportedException out of SimulateTime
                        // after the fault log was already kept.
                        throw new NotSupportedException();
                    }
                }

                // reInit on new state
                if (nextState != newState)
                {
                    // When the chosen state equals nextState, nothing is initialized, so a
                    // repeated choice does not restart the state's timers.
                    mSimulator.InitState(newState, time);
                }
                return newState;
            }

            /// <summary>
            /// Entering Active jumps straight to VOUT_COMMAND without a ramp and enables the
            /// output. mJustInited makes the first step retarget, for example toward a margin
            /// level.
            /// </summary>
            protected override void mInit(double startTime)
            {
                mJustInited = true;
                // The jump happens at the time the state is entered, usually the TON_DELAY end
                // time.
                mSimulator.ExpectedVoltage = mDevice.VOUT_COMMAND;
                mSimulator.OuputDisabled = false;
            }
        }

        /// <summary>
        /// Off after a fault with No_Retry. The page stays here until ClearFaults sets
        /// FaultsCleared, then it goes through the TON_DELAY wait.
        /// </summary>
        public class StateFaultedOff : SimStateBase
        {
            public StateFaultedOff(Simulator simulator, QuanelinPmbusSimulatedDevice device)
                : base(simulator, device)
            {
            }

            protected override void mInit(double startTime)
            {
                // A ClearFaults issued before this fault must not release the page, so the flag is
                // reset on entry.
                mDevice.ClearFaultsCleared();
                mSimulator.ReplaceProcess(SimProcessBase.CreateTurnOffVRamp(
                    mSimulator, startTime, mSimulator.ExpectedVoltage));
                mSimulator.OuputDisabled = true;
            }

            /// <summary>
            /// Checks the flag on every step. Unlike WaitForRetry, nothing here times out or reacts
            /// to SoftOff; only ImmediateOff and FaultB act through the global transitions.
            /// </summary>
            protected override SimStateBase mProcess(double time)
            {
                SimStateBase result = this;
                // when faults cleared a transition to the process state
                if (mDevice.FaultsCleared)
                {
                    // The on-delay starts at the current step time, not at the time ClearFaults
                    // was called.
                    result = mSimulator.States.WaitForTOnDelay;
                    mSimulator.InitState(result, time);
                }
                return result;
            }
        }

        /// <summary>
        /// Output off. The page stays here until an OPERATION write selects On or a margin mode,
        /// then waits TON_DELAY.
        /// </summary>
        public class StateOff : SimStateBase
        {
            private eOperation mLastOperation = eOperation.ImmediateOff;

            public StateOff(Simulator simulator, QuanelinPmbusSimulatedDevice device)
                : base(simulator, device)
            {
            }

            /// <summary>
            /// Leaves this state only on a step where NewOperation is raised; because the OPERATION
            /// setter ignores an equal value, writing On again while OPERATION is already On does
            /// nothing.
            /// </summary>
            protected override SimStateBase mProcess(double time)
            {
                SimStateBase result = this;
                // An OPERATION change to an off value is seen, recorded and leaves the page off.
                if (mSimulator.NewOperation)
                {
                    // Both margin variants and On leave the state; the ignore-faults distinction
                    // matters only later in StateActive.
                    if (mDevice.OPERATION == eOperation.MarginHigh || mDevice.OPERATION == eOperation.MarginHighIgnoreFaults || mDevice.OPERATION == eOperation.MarginLow
                        || mDevice.OPERATION == eOperation.MarginLowIgnoreFaults || mDevice.OPERATION == eOperation.On)
                    {
                        result = mSimulator.States.WaitForTOnDelay;
                    }
                    mLastOperation = mDevice.OPERATION;
                    if (result != this)
                    {
                        mSimulator.InitState(result, time);
                    }
                }
                return result;
            }

            /// <summary>
            /// Decays from the present voltage toward 0 V and marks the output disabled, so UV
            /// stops latching.
            /// </summary>
            protected override void mInit(double startTime)
            {
                mLastOperation = eOperation.ImmediateOff;
                mSimulator.ReplaceProcess(SimProcessBase.CreateTurnOffVRamp(
                    mSimulator, startTime, mSimulator.ExpectedVoltage));
                mSimulator.OuputDisabled = true;
            }
        }

        /// <summary>
        /// One instance of each of the seven states per Simulator. Each state keeps its fields (end
        /// times, last operation) between visits, and mInit refreshes what must be reset.
        /// </summary>
        public class States
        {
            private StateActive mStateActive;
            private StateFaultedOff mStateFaultedOff;
            private StateOff mStateOff;
            private StateWaitForFaultBDeAssert mStateWaitForFaultBDeAssert;
            private StateWaitForRetry mStateWaitForRetry;
            private StateWaitForTOffDelay mStateWaitForTOffDelay;
            private StateWaitForTonDelay mStateWaitForTOnDelay;

            private States()
            {
            }

            internal StateWaitForFaultBDeAssert StateWaitForFaultBDeAssert
            {
                get { return mStateWaitForFaultBDeAssert; }
            }

            internal StateOff StateOff
            {
                get { return mStateOff; }
            }

            internal StateActive StateActive
            {
                get { return mStateActive; }
            }

            internal StateWaitForRetry StateWaitForRetry
            {
                get { return mStateWaitForRetry; }
            }

            public StateWaitForTOffDelay StateWaitForTOffDelay
            {
                get { return mStateWaitForTOffDelay; }
            }

            internal StateWaitForTonDelay WaitForTOnDelay
            {
                get { return mStateWaitForTOnDelay; }
            }

            public SimStateBase FaultedOff
            {
                get { return mStateFaultedOff; }
            }

            /// <summary>
            /// The object initializer can set the private fields because it runs inside States.
            /// </summary>
            public static States Create(Simulator simulator, QuanelinPmbusSimulatedDevice device)
            {
                return new States()
                {
                    mStateWaitForRetry = new StateWaitForRetry(simulator, device),
                    mStateWaitForTOnDelay = new StateWaitForTonDelay(simulator, device),
                    mStateActive = new StateActive(simulator, device),
                    mStateOff = new StateOff(simulator, device),
                    mStateWaitForTOffDelay = new StateWaitForTOffDelay(simulator, device),
                    mStateWaitForFaultBDeAssert = new StateWaitForFaultBDeAssert(simulator, device),
                    mStateFaultedOff = new StateFaultedOff(simulator, device)
                };
            }
        }

        /// <summary>
        /// Off while another page's FaultB is asserted and this page shuts down on it; once FaultB
        /// is released, or shutdown-on-FaultB is off, the page goes through the TON_DELAY wait.
        /// </summary>
        public class StateWaitForFaultBDeAssert : SimStateBase
        {
            public StateWaitForFaultBDeAssert(Simulator simulator, QuanelinPmbusSimulatedDevice device)
                : base(simulator, device)
            {
            }

            /// <summary>
            /// No timer here: the state ends only when FaultB clears, or through the global
            /// ImmediateOff and SoftOff handling.
            /// </summary>
            protected override SimStateBase mProcess(double time)
            {
                SimStateBase result = this;
                bool transitionToDoneState = true;

                // The same test as the global transition, so this state is left on the first step
                // where the global rule no longer holds.
                if (mDevice.ShutdownOnFaultBN0
                    && mSimulator.SystemSim.FaultBN0Asserted(mDevice))
                {
                    transitionToDoneState = false;
                }
                if (transitionToDoneState)
                {
                    result = mSimulator.States.WaitForTOnDelay;
                    mSimulator.InitState(result, time);
                }
                return result;
            }

            protected override void mInit(double startTime)
            {
                mSimulator.ReplaceProcess(SimProcessBase.CreateTurnOffVRamp(
                    mSimulator, startTime, mSimulator.ExpectedVoltage));
                mSimulator.OuputDisabled = true;
            }
        }

        /// <summary>
        /// Off for MfrRetryInterval after a fault with Infinite_Retry. After the wait it releases
        /// this page's FaultB, then turns on again through TON_DELAY or waits for another page's
        /// FaultB.
        /// </summary>
        public class StateWaitForRetry : SimStateBase
        {
            private double mEndTime;

            public StateWaitForRetry(Simulator simulator, QuanelinPmbusSimulatedDevice device)
                : base(simulator, device)
            {
            }

            /// <summary>
            /// SoftOff ends the retry at once and leaves the page off.
            /// </summary>
            protected override SimStateBase mProcess(double time)
            {
                SimStateBase result = this;

                // This check comes before the timer, so a SoftOff written during the wait wins
                // even when the wait has expired.
                if (mDevice.OPERATION == eOperation.SoftOff)
                {
                    result = mSimulator.States.StateOff;
                    mSimulator.InitState(result, time);
                }
                else
                {
                    // At exactly the end time the page still waits; it leaves only when time is
                    // past mEndTime, and the following branch always holds then.
                    if (time <= mEndTime)
                    {
                        // do nothing
                    }
                    else if (time >= mEndTime)
                    {
                        // This page's fault ids are dropped before the system is checked, so its
                        // own FaultB does not keep it waiting.
                        if (mSimulator.AssertingFaultB)
                        {
                            mSimulator.mDeAssertFaultBN0();
                        }

                        // check to see if the device is issuing a new B N0 request
                        if (mSimulator.SystemSim.FaultBN0Asserted(mDevice))
                        {
                            // Another page still holds FaultB, so this page waits for it to be
                            // released.
                            result = mSimulator.States.StateWaitForFaultBDeAssert;
                        }
                        else
                        {
                            result = mSimulator.States.WaitForTOnDelay;
                        }
                        // The next state starts at the scheduled end, not at the present time, so
                        // its delay counts from there. Example: end 2.1 processed at 2.35 means
                        // the on-delay started at 2.1.
                        mSimulator.InitState(result, mEndTime);
                    }
                }

                return result;
            }

            /// <summary>
            /// Also starts the turn-off decay from the voltage present at the fault.
            /// </summary>
            protected override void mInit(double startTime)
            {
                // MfrRetryInterval is divided by 1000, for example 250 gives 0.25 time units.
                mEndTime = startTime + ((double)mDevice.MfrRetryInterval) / 1000d;
                mSimulator.ReplaceProcess(SimProcessBase.CreateTurnOffVRamp(
                    mSimulator, startTime, mSimulator.ExpectedVoltage));
                mSimulator.OuputDisabled = true;
            }
        }

        /// <summary>
        /// Waits TOFF_DELAY after a SoftOff before turning the output off. It starts no ramp of its
        /// own, and InitState cleared the running ones, so the voltage holds during the wait.
        /// </summary>
        public class StateWaitForTOffDelay : SimStateBase
        {
            private double mEndTime;

            public StateWaitForTOffDelay(Simulator simulator, QuanelinPmbusSimulatedDevice device)
                : base(simulator, device)
            {
            }

            /// <summary>
            /// An OPERATION change back to an on value cancels the off sequence.
            /// </summary>
            protected override SimStateBase mProcess(double time)
            {
                SimStateBase result = this;

                // if normal to proceed else do not proceed
                if (mDevice.OPERATION != 0 && mDevice.OPERATION != eOperation.SoftOff)
                {
                    // Any OPERATION other than zero and SoftOff returns the page through the
                    // TON_DELAY wait; an ImmediateOff has already been handled by the global
                    // transition.
                    result = mSimulator.States.WaitForTOnDelay;
                    mSimulator.InitState(result, time);
                }
                else
                {
                    // At exactly the end time the page keeps waiting; it moves on once time is
                    // past mEndTime.
                    if (time <= mEndTime)
                    {
                        // do nothing
                    }
                    else if (time >= mEndTime)
                    {
                        result = mSimulator.States.StateOff;
                        // StateOff starts its decay at the scheduled end, so the ramp timing does
                        // not depend on how late the step arrives.
                        mSimulator.InitState(result, mEndTime);
                    }
                }

                return result;
            }

            protected override void mInit(double startTime)
            {
                // TOFF_DELAY is divided by 1000, for example 10 gives 0.01 time units.
                mEndTime = startTime + ((double)mDevice.TOFF_DELAY) / 1000d;
            }
        }

        /// <summary>
        /// Waits TON_DELAY, then enters Active. SoftOff cancels the wait, and entering releases any
        /// FaultB this page held.
        /// </summary>
        public class StateWaitForTonDelay : SimStateBase
        {
            private double mEndTime;

            public StateWaitForTonDelay(Simulator simulator, QuanelinPmbusSimulatedDevice device)
                : base(simulator, device)
            {
            }

            /// <summary>
            /// SoftOff wins over the timer, as in WaitForRetry.
            /// </summary>
            protected override SimStateBase mProcess(double time)
            {
                SimStateBase result = this;
                if (mDevice.OPERATION == eOperation.SoftOff)
                {
                    result = mSimulator.States.StateOff;
                    mSimulator.InitState(result, time);
                }
                else
                {
                    // Strict comparison: at exactly the end time the page turns on, whereas the
                    // retry and off-delay waits need time past their end.
                    if (time < mEndTime)
                    {
                        // do nothing
                    }
                    else if (time >= mEndTime)
                    {
                        result = mSimulator.States.StateActive;
                        // Active is entered at the scheduled end, so its jump to VOUT_COMMAND is
                        // dated there.
                        mSimulator.InitState(result, mEndTime);
                    }
                }

                return result;
            }

            protected override void mInit(double startTime)
            {
                // TON_DELAY is divided by 1000, for example 5 gives 0.005 time units.
                mEndTime = startTime + ((double)mDevice.TON_DELAY) / 1000d;
                // Every path back toward on, including FaultedOff after ClearFaults and the FaultB
                // waits, releases this page's FaultB here.
                if (mSimulator.AssertingFaultB)
                {
                    mSimulator.mDeAssertFaultBN0();
                }
            }
        }

        /// <summary>
        /// Relative spread of the VOut telemetry noise: TelemetryVOut lies within plus or minus 0.1
        /// % of the modeled voltage.
        /// </summary>
        private const float mRandomError = 0.001f;
        /// <summary>
        /// Per-unit read delay used by ReadCommandValue.
        /// </summary>
        private const double rtDelay = 2.5e-6;
        private float mMarginHighLevel;
        private float mMarginLowLevel;
        private float mMfrRetryInterval;
        private float mOTFaultLimit;
        private float mOTWarnLimit;
        private Simulator mSimulator;
        private float mTOffDelay;
        private float mTOnDelay;
        private float mUTFaultLimit;
        private float mUTWarnLimit;
        private float mVInOff;
        private float mVInOn;
        private float mVInOVFaultLimit;
        private float mVOutCommand;
        private float mVOutOVFaultLimit;
        private QuanelinFaultResponseBase mVOutOVFaultResponse;
        private float mVOutOVWarnLimit;
        private float mVOutUVFaultLimit;
        private QuanelinFaultResponseBase mVOutUVFaultResponse;
        private float mVOutUVWarnLimit;

        /// <summary>
        /// The simulator and the fault response objects must exist before the register map is
        /// built, because the map's delegates read them. PowerUpFrom runs last because it writes
        /// through the finished map.
        /// </summary>
        public QuanelinPmbusSimulatedDevice(PmBusAddress address, IPmbusTransport transportLayer,
            QuanelinPmbusSystemFactory.QuanelinPmbusSimulatedSystem systemSim, IChip chip)
            : base(address, transportLayer, chip)
        {
            // The simulator starts with no current state; the first SimulateTime enters StateOff.
            mSimulator = Simulator.Create(this, systemSim);
            mVOutOVFaultResponse = QuanelinFaultResponseBase.CreateSimulated(this);
            mVOutUVFaultResponse = QuanelinFaultResponseBase.CreateSimulated(this);
            // Each mapped command reads and writes the typed property, so bus traffic and the
            // property setters see one value.
            mMapFloat(QuanelinPmbusCommand.VOUT_COMMAND, () => VOUT_COMMAND, v => VOUT_COMMAND = v);
            mMapFloat(QuanelinPmbusCommand.VOUT_MARGIN_HIGH, () => VOUT_MARGIN_HIGH, v => VOUT_MARGIN_HIGH = v);
            mMapFloat(QuanelinPmbusCommand.VOUT_MARGIN_LOW, () => VOUT_MARGIN_LOW, v => VOUT_MARGIN_LOW = v);
            mMapFloat(QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT, () => VOUT_OV_FAULT_LIMIT, v => VOUT_OV_FAULT_LIMIT = v);
            mMapFloat(QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT, () => VOUT_OV_WARN_LIMIT, v => VOUT_OV_WARN_LIMIT = v);
            mMapFloat(QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT, () => VOUT_UV_FAULT_LIMIT, v => VOUT_UV_FAULT_LIMIT = v);
            mMapFloat(QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT, () => VOUT_UV_WARN_LIMIT, v => VOUT_UV_WARN_LIMIT = v);
            mMapFloat(QuanelinPmbusCommand.OT_FAULT_LIMIT, () => OT_FAULT_LIMIT, v => OT_FAULT_LIMIT = v);
            mMapFloat(QuanelinPmbusCommand.OT_WARN_LIMIT, () => OT_WARN_LIMIT, v => OT_WARN_LIMIT = v);
            mMapFloat(QuanelinPmbusCommand.UT_FAULT_LIMIT, () => UT_FAULT_LIMIT, v => UT_FAULT_LIMIT = v);
            mMapFloat(QuanelinPmbusCommand.UT_WARN_LIMIT, () => UT_WARN_LIMIT, v => UT_WARN_LIMIT = v);
            mMapFloat(QuanelinPmbusCommand.VIN_OV_FAULT_LIMIT, () => VIN_OV_FAULT_LIMIT, v => VIN_OV_FAULT_LIMIT = v);
            mMapFloat(QuanelinPmbusCommand.VIN_ON, () => VIN_ON_LEVEL, v => VIN_ON_LEVEL = v);
            mMapFloat(QuanelinPmbusCommand.VIN_OFF, () => VIN_OFF_LEVEL, v => VIN_OFF_LEVEL = v);
            mMapFloat(QuanelinPmbusCommand.TON_DELAY, () => TON_DELAY, v => TON_DELAY = v);
            mMapFloat(QuanelinPmbusCommand.TOFF_DELAY, () => TOFF_DELAY, v => TOFF_DELAY = v);
            mMapFloat(QuanelinPmbusCommand.MFR_RETRY_DELAY_OBDEREN2978, () => MfrRetryInterval, v => MfrRetryInterval = v);
            // Bus writes to OPERATION go through the property setter, so they raise NewOperation
            // and update WasIgnoring.
            mTyped[QuanelinPmbusCommand.OPERATION] = new SimRegister(() => PmBusDataValue.CreateOperationMode(OPERATION), v => OPERATION = v.OperationValue);
            // The exponent written here is the one every LinearFloat16 register uses when encoding
            // and decoding.
            mTyped[QuanelinPmbusCommand.VOUT_MODE] = new SimRegister(() => PmBusDataValue.CreateVOutMode(eVoutMode.Linear, mLinearExponent), v => mLinearExponent = v.VOutExponentValue);
            // The response byte lives in the response object, so a bus write changes what
            // mGetFaultShutdownState reads.
            mTyped[QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE] = new SimRegister(() => PmBusDataValue.CreateByte(mVOutOVFaultResponse.DataValue.ByteValue), v => mVOutOVFaultResponse.DataValue.ByteValue = v.ByteValue);
            mTyped[QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE] = new SimRegister(() => PmBusDataValue.CreateByte(mVOutUVFaultResponse.DataValue.ByteValue), v => mVOutUVFaultResponse.DataValue.ByteValue = v.ByteValue);
            // Must follow the mapping so mapped registers reach their typed fields rather than the
            // store.
            PowerUpFrom((PagePropertyBag)WorkingModes);
        }

        /// <summary>
        /// Takes every register the bag verifies from the bag, as a chip powers up from its stored
        /// configuration.
        /// </summary>
        internal void PowerUpFrom(PagePropertyBag bag)
        {
            // Values go through WriteCommandValue, so each lands in its typed field or in the
            // store; momentary and read-only entries are skipped.
            foreach (FieldValuePair fvp in bag.AllCurrentValues)
                if (!fvp.IsMomentary && !fvp.IsReadOnly)
                    WriteCommandValue(fvp.PmbusCommand, fvp.CurrentValue);
        }

        /// <summary>
        /// A register the simulator keeps in a typed field: reads encode the field, writes decode
        /// into it, so bus access and the typed properties see one value.
        /// </summary>
        private class SimRegister
        {
            /// <summary>
            /// Both delegates close over the page, so Read always encodes the present field value.
            /// </summary>
            public readonly Func<PmBusDataValue> Read;
            public readonly Action<PmBusDataValue> Write;
            public SimRegister(Func<PmBusDataValue> read, Action<PmBusDataValue> write)
            {
                Read = read;
                Write = write;
            }
        }

        /// <summary>
        /// Checked before the store in both reads and writes; a command present here never reaches
        /// mStore except through STORE_USER_ALL.
        /// </summary>
        private readonly Dictionary<QuanelinPmbusCommand, SimRegister> mTyped = new Dictionary<QuanelinPmbusCommand, SimRegister>();
        // Every other command of the page, and the copy kept by STORE_USER_ALL.
        private RegisterValueStore mStore = new RegisterValueStore();
        /// <summary>
        /// Null until the first STORE_USER_ALL; RESTORE_USER_ALL does nothing before then.
        /// </summary>
        private RegisterValueStore mNvm;
        private readonly Random mRandom = new Random();

        /// <summary>
        /// Chooses the encoding once per command from its data type. LinearFloat16 uses the
        /// exponent present at each read or write, so a later VOUT_MODE change alters the encoding,
        /// not the held float. With the PMBus linear format, exponent -12 puts 1.0 V at mantissa
        /// 4096.
        /// </summary>
        private void mMapFloat(QuanelinPmbusCommand cmd, Func<float> get, Action<float> set)
        {
            // Commands of every other data type use the 5/11 linear format, which carries its own
            // exponent.
            bool l16 = cmd.DataType == PmBusDataValue.eDataType.LinearFloat16;
            mTyped[cmd] = new SimRegister(
                () => l16 ? PmBusDataValue.CreateLinearFloat16(get(), mLinearExponent) : PmBusDataValue.CreateLinearFloat5_11(get()),
                v => set(l16 ? v.GetLinearFloatValue16(mLinearExponent) : v.LinearFloatValue5_11));
        }

        /// <summary>
        /// STATUS_VOUT bits from the latched channel faults: OV fault 0x80, OV warn 0x40, UV warn
        /// 0x20, UV fault 0x10.
        /// </summary>
        private byte mStatusVOutByte()
        {
            // Reading ChannelFaults latches limits as a side effect, so a status read can itself
            // set bits. Example: OV warning and UV fault give 0x40|0x10 = 0x50.
            eChannelFaults f = ChannelFaults;
            byte b = 0;
            if ((f & eChannelFaults.VOUT_OV_FAULT) != 0) b |= 0x80;
            if ((f & eChannelFaults.VOUT_OV_WARN) != 0) b |= 0x40;
            if ((f & eChannelFaults.VOUT_UV_WARN) != 0) b |= 0x20;
            if ((f & eChannelFaults.VOUT_UV_FAULT) != 0) b |= 0x10;
            return b;
        }

        /// <summary>
        /// STATUS_WORD: VOUT (0x8000) when any STATUS_VOUT bit is set, OFF and POWER_GOOD# (0x0840)
        /// while the output is disabled, VOUT_OV (0x0020) for an OV fault, and NONE_OF_THE_ABOVE
        /// (0x0001) for the other VOUT bits. The low byte is STATUS_BYTE.
        /// </summary>
        private ushort mStatusWordValue()
        {
            // Example: output disabled and no faults gives 0x0840. An OV fault while the output is
            // on gives 0x8020, and a UV warning alone gives 0x8001.
            byte vout = mStatusVOutByte();
            int w = vout != 0 ? 0x8000 : 0;
            // Depends only on the output flag, so an off state and a faulted-off state report the
            // same bits here.
            if (mSimulator.OuputDisabled) w |= 0x0840;
            if ((vout & 0x80) != 0) w |= 0x0020;
            // 0x70 covers the OV warning, UV warning and UV fault bits of STATUS_VOUT.
            if ((vout & 0x70) != 0) w |= 0x0001;
            return (ushort)w;
        }

        public override IPmbusFaultResponse VOutOVFaultResponse
        {
            get
            {
                return mVOutOVFaultResponse;
            }
        }

        public override IPmbusFaultResponse VOutUVFaultResponse
        {
            get
            {
                return mVOutUVFaultResponse;
            }
        }

        public override eChannelFaults ChannelFaults
        {
            get { return mSimulator.ChannelFaults; }
        }

        /// <summary>
        /// When true, a system FaultB from any page turns this page off through the global
        /// transitions; the default is false.
        /// </summary>
        public override bool ShutdownOnFaultBN0
        {
            get
            {
                return mShutdownOnFaultBN0;
            }
            set
            {
                mShutdownOnFaultBN0 = value;
            }
        }

        private double mCurrentTargetVoltage
        {
            get { return mSimulator.ExpectedVoltage; }
        }

        /// <summary>
        /// True when the operation in force before the latest OPERATION change was an ignore-faults
        /// margin mode; StateActive uses it for the grace period after leaving that mode.
        /// </summary>
        public bool WasIgnoring
        {
            get { return mWasIgnoring; }
        }

        /// <summary>
        /// A changed OPERATION raises NewOperation; the simulator reacts on its next step, not
        /// during the write.
        /// </summary>
        public override eOperation OPERATION
        {
            get
            {
                return mOperation;
            }
            set
            {
                // Writing the present value is a no-op: it raises no NewOperation and leaves
                // WasIgnoring as it was.
                if (value == mOperation) return;
                // Computed from the old value before it is overwritten.
                mWasIgnoring = (mOperation == eOperation.MarginHighIgnoreFaults || mOperation == eOperation.MarginLowIgnoreFaults);
                mOperation = value;
                mSimulator.SetNewOperation();
            }
        }

        public override float OT_FAULT_LIMIT
        {
            get
            {
                return mOTFaultLimit;
            }
            set
            {
                mOTFaultLimit = value;
            }
        }

        public override float OT_WARN_LIMIT
        {
            get
            {
                return mOTWarnLimit;
            }
            set
            {
                mOTWarnLimit = value;
            }
        }

        public override float UT_FAULT_LIMIT
        {
            get
            {
                return mUTFaultLimit;
            }
            set
            {
                mUTFaultLimit = value;
            }
        }

        public override float UT_WARN_LIMIT
        {
            get
            {
                return mUTWarnLimit;
            }
            set
            {
                mUTWarnLimit = value;
            }
        }

        public override float VIN_OV_FAULT_LIMIT
        {
            get
            {
                return mVInOVFaultLimit;
            }
            set
            {
                mVInOVFaultLimit = value;
            }
        }

        public override float VIN_ON_LEVEL
        {
            get
            {
                return mVInOn;
            }
            set
            {
                mVInOn = value;
            }
        }

        public override float VIN_OFF_LEVEL
        {
            get
            {
                return mVInOff;
            }
            set
            {
                mVInOff = value;
            }
        }

        public override float VOUT_OV_FAULT_LIMIT
        {
            get
            {
                return mVOutOVFaultLimit;
            }
            set
            {
                mVOutOVFaultLimit = value;
            }
        }

        public override float VOUT_OV_WARN_LIMIT
        {
            get
            {
                return mVOutOVWarnLimit;
            }
            set
            {
                mVOutOVWarnLimit = value;
            }
        }

        public override float VOUT_UV_FAULT_LIMIT
        {
            get
            {
                return mVOutUVFaultLimit;
            }
            set
            {
                mVOutUVFaultLimit = value;
            }
        }

        public override float VOUT_UV_WARN_LIMIT
        {
            get
            {
                return mVOutUVWarnLimit;
            }
            set
            {
                mVOutUVWarnLimit = value;
            }
        }

        public override bool Simulated
        {
            get { return true; }
        }

        [Description("Reads the current [simulated] output voltage.  The simulation returns a random number that is +/-10% of Vout")]
        public override float TelemetryVOut
        {
            // The modeled voltage times 1 + u*0.001, with u uniform in [-1, 1). Example: 1.2 V
            // reads between 1.1988 and 1.2012.
            get { return (float)(mCurrentTargetVoltage * (1 + (mRandom.NextDouble() * 2 - 1) * mRandomError)); }
        }

        public override float TelemetryDutyCycle
        {
            get { return 0; }
        }

        public override float TON_DELAY
        {
            get
            {
                return mTOnDelay;
            }
            set
            {
                mTOnDelay = value;
            }
        }

        public override float TOFF_DELAY
        {
            get
            {
                return mTOffDelay;
            }
            set
            {
                mTOffDelay = value;
            }
        }

        public override float VOUT_COMMAND
        {
            get
            {
                return mVOutCommand;
            }
            set
            {
                mVOutCommand = value;
            }
        }

        public override float VOUT_MARGIN_HIGH
        {
            get
            {
                return mMarginHighLevel;
            }
            set
            {
                mMarginHighLevel = value;
            }
        }

        public override float VOUT_MARGIN_LOW
        {
            get
            {
                return mMarginLowLevel;
            }
            set
            {
                mMarginLowLevel = value;
            }
        }

        public override float TelemetryFrequency
        {
            get { return 0; }
        }

        public override float TelemetryIOut
        {
            get { return 0; }
        }

        public override float TelemetryVIn
        {
            get { return 0; }
        }

        /// <summary>
        /// Set by ClearFaults and cleared on entering FaultedOff and by SimulatePowerUp; FaultedOff
        /// leaves when it is set.
        /// </summary>
        public bool FaultsCleared
        {
            get { return mFaultsCleared; }
        }

        public override float MfrRetryInterval
        {
            get
            {
                return mMfrRetryInterval;
            }
            set
            {
                mMfrRetryInterval = value;
            }
        }

        /// <summary>
        /// Base state first, then the simulator returns to StateOff at time 0.
        /// </summary>
        public override void ReInitialize()
        {
            base.ReInitialize();
            mSimulator.ReInitialize();
        }

        /// <summary>
        /// Called on entering FaultedOff, so only a ClearFaults issued after the fault releases the
        /// page.
        /// </summary>
        public void ClearFaultsCleared()
        {
            mFaultsCleared = false;
        }

        /// <summary>
        /// Only the cleared-faults flag is reset; the state machine and registers are untouched.
        /// </summary>
        public void SimulatePowerUp()
        {
            ClearFaultsCleared();
        }

        /// <summary>
        /// The Off bit is taken from the output flag after the word is built, so it follows that
        /// flag even if the word's own bits differ.
        /// </summary>
        public override void ReadStateFromDevice()
        {
            mStatusWord = StatusWord.Create(mStatusWordValue());
            // on off bit
            mStatusWord.Off = mSimulator.OuputDisabled;
        }

        public override bool IsOutputEnabled()
        {
            return (!mSimulator.OuputDisabled);
        }

        /// <summary>
        /// Advances the simulation to an absolute time. TON_DELAY, TOFF_DELAY and MfrRetryInterval,
        /// each divided by 1000, are added to this same time scale.
        /// </summary>
        public override void SimulateTime(double time)
        {
            mSimulator.Process(time);
        }

        /// <summary>
        /// Latch and flag only; FaultB held by this page is released on the way back on, in
        /// StateWaitForRetry and StateWaitForTonDelay.
        /// </summary>
        public override void ClearFaults()
        {
            mFaultsCleared = true;
            mSimulator.ClearFaults();
        }

        protected override int mReadLinearExponent()
        {
            return mLinearExponent;
        }

        /// <summary>
        /// Reads are resolved in order: fixed telemetry, page and status commands, then the fault
        /// log, then the typed map, then the store.
        /// </summary>
        public override PmBusDataValue ReadCommandValue(QuanelinPmbusCommand cmd)
        {
            int numberOfBytes = 9 * (cmd.NumDataBytes + 3);
            double delay = numberOfBytes * rtDelay * 30;
            Thread.Sleep((int)delay * 1000);

            // Telemetry and status come from the simulation, registers kept in typed fields from
            // those fields, and every other command of the page from the register store.
            SimRegister reg;
            // VOUT_COMMAND is always encoded in LinearFloat16 here, ahead of its entry in the
            // typed map.
            if (cmd.Equals(QuanelinPmbusCommand.VOUT_COMMAND))
            {
                return PmBusDataValue.CreateLinearFloat16(VOUT_COMMAND, mLinearExponent);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.READ_VOUT))
            {
                return PmBusDataValue.CreateLinearFloat16(TelemetryVOut, mLinearExponent);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.ReadDutyCycleCommand))
            {
                return PmBusDataValue.CreateLinearFloat5_11(TelemetryDutyCycle);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.ReadFrequencyCommand))
            {
                return PmBusDataValue.CreateLinearFloat5_11(TelemetryFrequency);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.ReadIOutCommand))
            {
                return PmBusDataValue.CreateLinearFloat5_11(TelemetryIOut);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.READ_VIN))
            {
                return PmBusDataValue.CreateLinearFloat5_11(TelemetryVIn);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.PAGE))
            {
                return PmBusDataValue.CreateByte(Address.Page);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.STATUS_BYTE))
            {
                return PmBusDataValue.CreateByte((byte)mStatusWordValue());
            }
            else if (cmd.Equals(QuanelinPmbusCommand.STATUS_WORD))
            {
                return PmBusDataValue.CreateWord(mStatusWordValue());
            }
            else if (cmd.Equals(QuanelinPmbusCommand.STATUS_VOUT))
            {
                return PmBusDataValue.CreateByte(mStatusVOutByte());
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_FAULT_LOG_READ_OBDEREN2978) || cmd.Equals(QuanelinPmbusCommand.MFR_FAULT_LOG_READ_OBDEREN3880))
            {
                PmBusDataValue log = PmBusDataValue.CreateByteBlockRead();
                // A blank log of the chip's type is returned until a shutdown on any page of the
                // chip has kept one.
                log.ByteBlockValue = mFaultLog ?? FaultLogBlock.Blank(Chip.DeviceType);
                return log;
            }
            else if (mTyped.TryGetValue(cmd, out reg))
            {
                // Encodes the typed field's present value, for example with the present VOUT_MODE
                // exponent.
                return reg.Read();
            }
            else
                return mStore.Read(cmd, WorkingModes);
        }

        /// <summary>
        /// CLEAR_FAULTS, STORE_USER_ALL and RESTORE_USER_ALL act on the simulation; STORE keeps a
        /// copy of every register (typed fields included) that RESTORE brings back. Other send-byte
        /// commands, PAGE and the status registers change nothing.
        /// </summary>
        public override void WriteCommandValue(QuanelinPmbusCommand cmd, PmBusDataValue value)
        {
            SimRegister reg;
            // Matched by command code rather than by Equals, so any command object with the same
            // code triggers the action.
            if (cmd.CommandCode == QuanelinPmbusCommand.CLEAR_FAULTS.CommandCode)
            {
                ClearFaults();
            }
            else if (cmd.CommandCode == QuanelinPmbusCommand.STORE_USER_ALL.CommandCode)
            {
                // Typed fields are first copied into the store so that the saved copy holds every
                // register.
                foreach (KeyValuePair<QuanelinPmbusCommand, SimRegister> kv in mTyped)
                    mStore.Write(kv.Key, kv.Value.Read());
                // The saved copy is separate from the working store, so later writes do not change
                // what RESTORE brings back.
                mNvm = mStore.Copy();
            }
            else if (cmd.CommandCode == QuanelinPmbusCommand.RESTORE_USER_ALL.CommandCode)
            {
                // Without an earlier STORE_USER_ALL the registers stay as they are.
                if (mNvm == null) return;
                // Each typed field is then loaded back from the restored store. OPERATION goes
                // through its setter, so a different restored value raises NewOperation.
                mStore = mNvm.Copy();
                foreach (KeyValuePair<QuanelinPmbusCommand, SimRegister> kv in mTyped)
                    kv.Value.Write(mStore.Read(kv.Key, WorkingModes));
            }
            else if (value == null || cmd.Equals(QuanelinPmbusCommand.PAGE) || cmd.Equals(QuanelinPmbusCommand.STATUS_BYTE)
                     || cmd.Equals(QuanelinPmbusCommand.STATUS_WORD) || cmd.Equals(QuanelinPmbusCommand.STATUS_VOUT))
            {
            }
            else if (mTyped.TryGetValue(cmd, out reg))
            {
                // Decodes into the typed field through its setter, with the present exponent for
                // LinearFloat16 registers.
                reg.Write(value);
            }
            else
            {
                // Commands unknown to the simulation are kept as written and returned by later
                // reads.
                mStore.Write(cmd, value);
            }
        }

        /// <summary>
        /// A fault that shuts this page off leaves the chip's fault log on every page, with the
        /// log status of its type (RAM log locked; 3880: FAULT_LOG_PRESENT). Until then reads of
        /// the log give a blank one.
        /// </summary>
        internal void mKeepFaultLog(double time)
        {
            // One log block is shared by every page of the chip, and each page's log status
            // register is set; 3880 parts use a different register and bit.
            bool is3880 = Chip.DeviceType == eMfrType.Obderen3880;
            // The log records this page, the time, the present STATUS_VOUT (latching limits as a
            // side effect) and a noisy VOut reading in LinearFloat16.
            byte[] log = FaultLogBlock.Keep(Chip.DeviceType, Address.Page, time, mStatusVOutByte(), PmBusDataValue.CreateLinearFloat16(TelemetryVOut, mLinearExponent).WordValue.EntireWord);
            // Each page of the chip is treated as a simulated page.
            foreach (QuanelinPmbusSimulatedDevice page in Chip.DevicePages)
            {
                page.mFaultLog = log;
                // Written through WriteCommandValue, so the status byte lands in each page's
                // register store.
                page.WriteCommandValue(is3880 ? QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880 : QuanelinPmbusCommand.MFR_FAULT_LOG_STATUS_OBDEREN2978, PmBusDataValue.CreateByte(is3880 ? (byte)0x08 : (byte)0x02));
            }
        }

        /// <summary>
        /// Null until a shutdown keeps a log; reads return a blank log meanwhile.
        /// </summary>
        private byte[] mFaultLog;
        /// <summary>
        /// Starts false, so FaultedOff holds until a ClearFaults arrives.
        /// </summary>
        private bool mFaultsCleared = false;
        /// <summary>
        /// Starts at ImmediateOff, so a page is off until OPERATION is written with an on or margin
        /// value.
        /// </summary>
        private eOperation mOperation = eOperation.ImmediateOff;
        private bool mShutdownOnFaultBN0 = false;
        private bool mWasIgnoring = false;
    }
}
