/*
 * Reports whether the project's chips can be reached. Every read resolves the project hierarchy
 * through StructureMap, and the class keeps no state beyond three settable settings.
 * LastConnectionStatus tests in order: disabled, no reachable chip, no targets found, then all or
 * only some targets found. A chip counts as reachable when its first device page is simulated or
 * its transport reports connected.
 */
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using StructureMap;

namespace PRINOMEX.Engine
{
    /// <summary>
    /// Tells the poller whether the chips of the project hierarchy can be reached: simulated chips
    /// always can, real chips when their dongle transport is connected.
    /// </summary>
    [Pluggable("Default")]
    public class ConnectionWatcher : IConnectionWatcher
    {
        private bool _enable = true;
        private int _pollRateInMs = 1000;
        private bool _scanEntireBus = false;

        public bool Enable { get { return _enable; } set { _enable = value; } }

        public int PollRateInMs { get { return _pollRateInMs; } set { _pollRateInMs = value; } }

        public bool ScanEntireBus { get { return _scanEntireBus; } set { _scanEntireBus = value; } }

        public eConnectionStatus LastConnectionStatus
        {
            get
            {
                // The order matters. A disabled watcher answers Offline before any chip is
                // examined, and DC590NotFound is returned before the hierarchy's found flags are
                // read.
                if (!_enable) return eConnectionStatus.Offline;
                if (!DC590Present) return eConnectionStatus.DC590NotFound;
                IProjectHierarchy hierarchy = ObjectFactory.GetInstance<IProjectHierarchy>();
                if (!hierarchy.AnyFound) return eConnectionStatus.NoTargetsFound;
                return hierarchy.AllFound ? eConnectionStatus.AllTargetsFound : eConnectionStatus.SomeTargetsFound;
            }
        }

        public bool DC590Present
        {
            get
            {
                // The first simulated or connected chip ends the loop with true. An empty
                // hierarchy, or one where no chip qualifies, gives false.
                foreach (IChip chip in ObjectFactory.GetInstance<IProjectHierarchy>().AllChips)
                {
                    // The length check guards the index: a chip without device pages is not
                    // treated as simulated, but its transport is still tested.
                    if (chip.DevicePages.Length > 0 && chip.DevicePages[0].Simulated) return true;
                    if (chip.Transport != null && chip.Transport.Connected) return true;
                }
                return false;
            }
        }

        public ushort NumBootloadTests { get { return 0; } }

        public ushort NumBootloadFailures { get { return 0; } }
    }
}
