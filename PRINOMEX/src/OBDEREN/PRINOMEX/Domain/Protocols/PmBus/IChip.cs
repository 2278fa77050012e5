/*
 * Declares the chip-level contract. It joins IPmbusChip's bus and page handling with page holding,
 * register holding and leaf behaviour, and adds naming, status flags, PEC handling, global read,
 * write and verify, fault-log reading and property-grid hooks. A chip hands out IDevicePage
 * objects, and each IDevicePage points back to its IChip through its Chip property.
 */
using System.Collections.Generic;
using Linear.Common;
using static OBDEREN.PRINOMEX.PropertyStuff.PagePropertyBag;
using VisualHint.SmartPropertyGrid;
using PRINOMEX;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// AddDevicePage, RemoveDevicePage and ClearDevicePages appear with the same signatures in both
    /// IPmbusChip and IDevicePageHolder, so one public method of each name in an implementing class
    /// satisfies both interfaces.
    /// </summary>
    public interface IChip: IPmbusChip, ILeaf, IDevicePageHolder, IRegisterHolder
    {
        string NameWithoutAddress { get; }

        IProjectHierarchy ProjectHierarchy { get; set; }
        string Name { get; set; }

        IPmbusTransport Transport { get; set; }

        bool Found { get; set; }
        bool Online { get; set; }
        bool Dirty { get; }
        bool AnyFaults { get; }
        bool AllWritesLocked { get; }

        int  NumRailsFound { get; }

        bool AllOutputsOn { get; }

        bool StatusIsKnown { get; }

        /// <summary>
        /// Marked new, so it hides any same-named member reached through the base interfaces; code
        /// holding an IChip gets this one.
        /// </summary>
        new bool AnyWarns { get; }



        void ReadPecEnabledFromDevice();

        void SyncTransportToDevicePecEnabled();

        bool RemoteDeviceIsPecEnabled { get; }

        object PropertyModel { get; }

        eMfrType DeviceType { get; }

        void ReadGlobalFromDevice();

        void WriteGlobalToDevice();

        void Change7BitAddress(byte sevenBitAddress);

        void PowerOnInit();

        void InvalidateStatus();

        List<FieldValueCompare> VerifyGlobalValues();

        void InvalidateLastWrittenCache();

        void MarkUpdateCacheWritesAsNeeded();

        void UpdateCacheWritesIfNeeded();

        IMfrFaultLogReadResult ReadFaultLog();


        void PopulatePropGrid(PropertyGrid grid);


        void STORE_USER_ALL();

        void RESTORE_USER_ALL();

        void CLEAR_FAULTS();

        void RefreshGrid(PropertyGrid p);

        void CheckForWarnings(List<IRegisterWarn> warnings);

        bool CheckId();

        IDC590Lib GetDc590();
    }
}
