/*
 * Contract for the root of the chip tree, which extends ILeaf so visitors can start here.
 * ProjectHeirarchy implements it over a chip list, looping over the chips for each Any and All
 * status property.
 */
using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using StructureMap;
using StructureMap.Attributes;

namespace OBDEREN.PRINOMEX.Domain
{
    /// <summary>
    /// The tree of chips that make up a project
    /// </summary>
    [PluginFamilyAttribute("Default", Scope = InstanceScope.Singleton)]
    public interface IProjectHierarchy : ILeaf
    {
        string Name { get; set; }
        void SaveAll();
        void AddChip(IChip chip);
        void RemoveChip(IChip chip);
        /// <summary>
        /// In ProjectHeirarchy the next 7-bit address wraps modulo 128. For example, with auto
        /// addressing, chips at 0x5C and 0x5D give 0x5E if it is free, stored shifted as 0xBC and
        /// named U2.
        /// </summary>
        global::PRINOMEX.Domain.ChipDef NextAvailableChipDef();
        IEnumerable<IChip> AllChips { get; }
        bool AnyOnline { get; }
        object Locker { get; }
        bool AnyFound { get; }
        bool AnyDirty { get; }
        int NumChipsFound { get; }
        int NumChips { get; }
        int NumRailsFound { get; }
        bool AllOnline { get; }
        bool AllFound { get; }
        bool AllStatusKnown { get; }
        bool AnyFaults { get; }
        bool AllOutputsOn { get; }
        bool CachedWritesNeedUpdate { get; }
        bool AnyWarns { get; }
        int NumRails { get; }
        IDevicePage FirstDevicePage { get; }
        IChip FirstChip { get; }
        void RebuildFrom(IPersistedProjectHierarchy hierarchy);
        void SetOnline(bool value);
        void PowerOnInit();
        /// <summary>
        /// ProjectHeirarchy returns -1 when chip1 is met first in the list, 1 when chip2 is, and
        /// throws if neither is found.
        /// </summary>
        int CompareChipIds(Guid chip1, Guid chip2);
        IPmbusTransport GetTransport();
        void MarkAllChipsCachedWritesUpdateAsNeeded();
        IChip GetChip(Guid chipId);
        void ClearStatusKnown();
        IDisposable DisposableLock { get; }
    }
}
