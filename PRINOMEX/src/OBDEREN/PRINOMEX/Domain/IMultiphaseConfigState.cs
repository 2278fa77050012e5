/*
 * Contract for multiphase state: binding rule groups, rail groups and per-chip configs, with copy,
 * rebuild and wizard-sync operations. StructureMap resolves the Default plugin as a singleton, so
 * all consumers share one instance.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using StructureMap;
using StructureMap.Attributes;

namespace OBDEREN.PRINOMEX.Domain
{
    /// <summary>
    /// Multiphase rail groups and their binding rules
    /// </summary>
    [PluginFamilyAttribute("Default", Scope = InstanceScope.Singleton)]
    public interface IMultiphaseConfigState
    {
        void CopyFromV3Config(Linear.Common.ProjectConfig.V3.MultiPhaseConfigV3 configV3);
        List<BindingRuleGroupBase> BindingRules { get; }
        List<MultiphaseRailGroup> RailGroups { get; }
        List<MultiphaseChipConfig> ChipConfigs { get; }
        MultiphaseRailGroup GetRailForChan(IDevicePage pageToFind);
        /// <summary>
        /// Copy returns, and CopyFrom accepts, the concrete MultiPhaseConfigState class rather than
        /// this interface.
        /// </summary>
        MultiPhaseConfigState Copy();
        void CopyFrom(MultiPhaseConfigState state);
        void RebuildBindingRules();
        void CopyWizardSettingsToConfigState(ProjectConfigState state);
        void InferNewWizardSettingsFromConfigState(IProjectConfigState state);
    }
}
