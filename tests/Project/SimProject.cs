/*
 * Shared setup for the project tests. It defines a collection that turns off parallel runs, plus a
 * base class whose Dispose removes every chip from the shared hierarchy. SimProject looks up the
 * hierarchy, config state and publisher from the StructureMap container on every access. It also
 * builds simulated chips the way the program does and finds a page's register fields through the
 * page-property registry. Recorder logs observer and listener callbacks as strings and counts
 * telemetry updates, for tests that wait on them with WaitFor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using OBDEREN.PRINOMEX;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Engine;
using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX.PropertyStuff;
using StructureMap;
using Xunit;

namespace PRINOMEX.Tests.Project
{
    /// <summary>
    /// The tests of this folder share the program's singletons (hierarchy, config state,
    /// publisher), so they run one at a time.
    /// </summary>
    [CollectionDefinition("Project singletons", DisableParallelization = true)]
    public class ProjectSingletons { }

    /// <summary>
    /// Leaves the hierarchy empty after each test, for the tests of other areas.
    /// </summary>
    public abstract class ProjectTestBase : IDisposable
    {
        public void Dispose()
        {
            // The chips are copied into a list first, because RemoveChip would otherwise change
            // the collection while it is being enumerated.
            foreach (IChip chip in SimProject.Hierarchy.AllChips.ToList())
                SimProject.Hierarchy.RemoveChip(chip);
        }
    }

    /// <summary>
    /// Builds simulated chips the way the program does: added to the hierarchy, their page bags
    /// built, marked found.
    /// </summary>
    internal static class SimProject
    {
        public static IProjectHierarchy Hierarchy { get { return ObjectFactory.GetInstance<IProjectHierarchy>(); } }
        public static IProjectConfigState ConfigState { get { return ObjectFactory.GetInstance<IProjectConfigState>(); } }
        public static IPmbusEventPublisher Publisher { get { return ObjectFactory.GetInstance<IPmbusEventPublisher>(); } }

        public static List<IChip> Build(int count)
        {
            IProjectHierarchy h = Hierarchy;
            // Build clears the hierarchy first, so the chips it returns are the only ones present.
            foreach (IChip old in h.AllChips.ToList())
                h.RemoveChip(old);
            // The factory makes count chips. With count 2, the repository tests expect seven-bit
            // addresses 0x58 and 0x59.
            List<IChip> chips = QuanelinPmbusSystemFactory.CreateSingleDeviceSystem(new PmBusAddress(0xB0, 0), true, false, true, count);
            foreach (IChip chip in chips)
            {
                h.AddChip(chip);
                foreach (IDevicePage page in chip.DevicePages)
                    Bag(page);
                // A chip is marked found only after it has been added to the hierarchy and all its
                // page bags have been requested.
                Publisher.MarkAsFound(chip);
            }
            return chips;
        }

        public static PagePropertyBag Bag(IDevicePage page)
        {
            return ObjectFactory.GetInstance<IPagePropertyRegistry>().GetPageBag(page.PageRef);
        }

        public static FieldValuePair Field(IDevicePage page, QuanelinPmbusCommand cmd)
        {
            // The field is looked up by the command's Command code in the page's bag.
            return Bag(page).GetFieldValue(cmd.Command);
        }

        /// <summary>
        /// Polls the condition every 20 ms. It returns true as soon as the condition holds, or
        /// false once more than ms milliseconds have passed; with the default of 5000 that is about
        /// 250 polls.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int ms = 5000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.ElapsedMilliseconds > ms) return false;
                Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>
    /// Callbacks that matter to the tests append a short name to Events, and the others do nothing.
    /// </summary>
    internal class Recorder : IChipObserver, ISystemObserver, IListener<AnyStatusChanged>, IListener<HierarchyChanged>
    {
        public readonly List<string> Events = new List<string>();
        public int Telemetry;
        public IProjectHierarchy LastHierarchy;

        /// <summary>
        /// Events is locked on every add and every read because callbacks may arrive on other
        /// threads while a test polls Saw.
        /// </summary>
        private void add(string e) { lock (Events) Events.Add(e); }
        public bool Saw(string e) { lock (Events) return Events.Contains(e); }

        public void OnlineChanged(Guid chipId, bool online) { add("online " + online); }
        public void Found(Guid chipId) { add("found"); }
        public void Lost(Guid chipId) { add("lost"); }
        public void ConnectionStateChanged(Guid chipId, eChipConnectionState state) { }
        public void RegistersChanged(Guid chipId) { }
        public void ReadAllInSystem() { add("read all"); }
        public void OnlineChanged(bool online) { }
        public void NotifyRegisterRefresh() { }
        /// <summary>
        /// Interlocked keeps the count exact when telemetry notifications arrive on several threads
        /// at once.
        /// </summary>
        public void NotifyTelemetryStatusUpdated() { Interlocked.Increment(ref Telemetry); }
        public void NotifySystemConnectionStatusChanged(global::PRINOMEX.Engine.eConnectionStatus newStatus) { }
        public void NotifySystemVoutRepresentationChyanged() { }
        public void NotifyPrefsChanged() { }
        public void HandleEvent(AnyStatusChanged subject) { add("status"); }
        /// <summary>
        /// LastHierarchy is set before "hierarchy" is recorded, so a test that has seen that entry
        /// through Saw can then read the hierarchy.
        /// </summary>
        public void HandleEvent(HierarchyChanged subject) { LastHierarchy = subject.Hierarchy; add("hierarchy"); }
    }
}
