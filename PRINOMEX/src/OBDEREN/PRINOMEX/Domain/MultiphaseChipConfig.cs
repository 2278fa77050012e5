using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using Linear.Common.ProjectConfig.V3;
using StructureMap;

namespace OBDEREN.PRINOMEX.Domain
{
    /// <summary>
    /// Multiphase settings of one 3880 chip: its address, switching frequency, phase
    /// configuration and whether channel 1 senses through channel 0's differential feedback.
    /// </summary>
    public class MultiphaseChipConfig
    {
        public IChip Chip { get; set; }
        public byte ChipAddress { get; set; }
        public eFrequencySwitch3880_2_0 FrequencyInkHz { get; set; }
        public eMfrPhase3880 PhaseConfig { get; set; }
        public bool ConnectCh1VfbToCh0DifferentialVfb { get; set; }

        public MultiphaseChipConfig Copy()
        {
            return (MultiphaseChipConfig)MemberwiseClone();
        }

        /// <summary>
        /// The chip is found by name in the project hierarchy, which must already hold the chips of
        /// the configuration being loaded.
        /// </summary>
        public static MultiphaseChipConfig CreateFromV3Config(MultiphaseChipConfigV3 config)
        {
            MultiphaseChipConfig chipConfig = new MultiphaseChipConfig();
            chipConfig.Chip = FindChip(config.ChipId);
            chipConfig.ChipAddress = config.ChipAddress;
            chipConfig.FrequencyInkHz = (eFrequencySwitch3880_2_0)int.Parse(config.FrequencyInkHz);
            chipConfig.PhaseConfig = (eMfrPhase3880)Enum.Parse(typeof(eMfrPhase3880), config.PhaseConfig);
            chipConfig.ConnectCh1VfbToCh0DifferentialVfb = config.ConnectCh1VfbToCh0DifferentialVfb;
            return chipConfig;
        }

        /// <summary>
        /// The frequency in kHz, "0" in slave mode, e.g. "500".
        /// </summary>
        public static string FreqEnumToString(eFrequencySwitch3880_2_0 frequency)
        {
            return ((int)frequency).ToString();
        }

        /// <summary>
        /// The member name, e.g. "Phase0_180".
        /// </summary>
        public static string ConverPhaseEnumToString(eMfrPhase3880 phase)
        {
            return phase.ToString();
        }

        /// <summary>
        /// The chip of the project hierarchy whose name (without address) is the given one.
        /// </summary>
        internal static IChip FindChip(string name)
        {
            foreach (IChip chip in ObjectFactory.GetInstance<IProjectHierarchy>().AllChips)
            {
                if (chip.NameWithoutAddress == name)
                {
                    return chip;
                }
            }
            throw new Exception(string.Format("Multiphase configuration names chip {0}, which is not in the project", name));
        }
    }
}
