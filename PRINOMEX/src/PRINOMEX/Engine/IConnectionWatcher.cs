using StructureMap;
using StructureMap.Attributes;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Engine
{
    /// <summary>
    /// Members are in the order of the connection check; callers may rely on this order, so keep
    /// new states in sequence.
    /// </summary>
    public enum eConnectionStatus
    {
        Offline,                // Not checking connetion status
        CheckingForDC590,       // Checking for DC590
        BootloadingDongle,      // Found DC590, Running bootloader
        DemoBoardSearchBus,     // Demo board, skipping fw update and DC590 bootlader
        DriverNotInstalled,     // Your DC590 driver is probably not installed
        DC590NotFound,          // DC590 or driver problem
        CheckingForTargets,     // Looking for target chips on bus
        NoTargetsFound,         // DC590 found but no chips on bus (no GUI)
        SomeTargetsFound,       // At least one OBDEREN target found on bus
        AllTargetsFound         // All targets in project are present on bus
    }

    /// <summary>
    /// Singleton: the Enable and PollRateInMs settings are shared across the program.
    /// </summary>
    [PluginFamily("Default", Scope = InstanceScope.Singleton)]
    public interface IConnectionWatcher
    {
        bool Enable { get; set; }
        /// <summary>
        /// Poll interval in milliseconds between connection checks.
        /// </summary>
        int PollRateInMs { get; set; }
        bool ScanEntireBus { get; set; }
        eConnectionStatus LastConnectionStatus { get; }
        bool DC590Present { get; }
        /// <summary>
        /// Counts of bootloader attempts and failures.
        /// </summary>
        ushort NumBootloadTests { get; }
        ushort NumBootloadFailures { get; }
    }
}
