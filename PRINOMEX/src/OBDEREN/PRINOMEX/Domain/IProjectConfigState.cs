/*
 * Contract for the configuration of every page in a project, which StructureMap resolves as a
 * single shared Default instance. Field values and property bags are keyed by page reference. Bags
 * are managed through HasBagFor, AddNew, GetBag and RemoveBag, and moved to or from hardware with
 * ReadAllFromDevices and WriteAllToDevices.
 */
using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using StructureMap;
using StructureMap.Attributes;

namespace OBDEREN.PRINOMEX.Domain
{
    /// <summary>
    /// Configuration values of all the pages in a project
    /// </summary>
    [PluginFamilyAttribute("Default", Scope = InstanceScope.Singleton)]
    public interface IProjectConfigState
    {
        void PruneUnusedConfigs(IProjectHierarchy hierarchy);
        /// <summary>
        /// This is a two-level lookup: page reference first, then field name, giving a
        /// FieldValuePair.
        /// </summary>
        Dictionary<global::PRINOMEX.PropertyStuff.IPageRef, Dictionary<string, FieldValuePair>> AllFieldValues { get; }
        Dictionary<string, FieldValuePair> AllMomentaries { get; }
        Dictionary<string, FieldValuePair> AllUserCommands { get; }
        Dictionary<global::PRINOMEX.PropertyStuff.IPageRef, OBDEREN.PRINOMEX.PropertyStuff.PagePropertyBag> AllDeviceBags { get; }
        bool Dirty { get; }
        IPmbusProject PmbusProject { get; set; }
        void ReadAllFromDevices();
        void WriteAllToDevices();
        event EventHandler BagDirtyChanged;
        /// <summary>
        /// Returns the property bags for the chip with the given Guid.
        /// </summary>
        List<OBDEREN.PRINOMEX.PropertyStuff.PagePropertyBag> GetSystemBags(Guid chipId);
        void CopyFrom(Linear.Common.ProjectConfig.V3.ProjectConfig p);
        void ClearAll();
        bool HasBagFor(global::PRINOMEX.PropertyStuff.IPageRef pageRef);
        void RemoveBag(global::PRINOMEX.PropertyStuff.IPageRef pageRef);
        void AddNew(global::PRINOMEX.PropertyStuff.IPageRef pageRef);
        OBDEREN.PRINOMEX.PropertyStuff.PagePropertyBag GetBag(global::PRINOMEX.PropertyStuff.IPageRef pageRef);
        ProjectConfigState.CustomFieldInfo GetMasterFieldInfo(string name);
        void CopyAllToCurrent();
        void RebuildAllProps(bool markClean);
        void MarkAllClean();
        /// <summary>
        /// The CRC methods accept either a live IChip or its IChipStructurePersistence form, and
        /// the user-config-id variants also take an isLTCrc flag.
        /// </summary>
        uint ComputeChipCrc(IChip chip);
        uint ComputeChipUserConfigIdCrc(IChipStructurePersistence chip, bool isLTCrc);
        uint ComputeChipUserConfigIdCrc(IChip chip, bool isLTCrc);
        uint ComputeChipCrc(IChipStructurePersistence chip);
        IMultiphaseConfigState MultiphaseConfigState { get; }
        bool HasMultiphaseConfig { get; }
    }
}
