/*
 * Builds a V3 ProjectConfig from a project hierarchy and its saved configuration state. For each
 * chip, in the order AllChips gives, it records the chip's name, seven-bit address, model number,
 * silicon revision and CRC. It then copies writable registers from the chip's page 0 bag into the
 * global section and from each device page's bag into that page's section. When multiphase state
 * exists, rail groups and chip settings are turned into their V3 forms. Model number and revision
 * come from app preferences, not from the chip, so every chip in one export gets the same pair.
 */
using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using Linear.Common.ProjectConfig.V3;

namespace PRINOMEX
{
    public class ConverterPageBagToV3
    {
        public static ProjectConfig GetConfig(IPersistedProjectHierarchy heirarchy, IProjectConfigState configState)
        {
            var config = new ProjectConfig();

            // Sized to the chip count and filled through chipCount below, one slot per chip in
            // foreach order.
            config.ChipConfigs = new ChipConfig[heirarchy.AllChips.Length];

            var chipCount = 0;

            foreach (var chip in heirarchy.AllChips)
            {
                // getModelNumber and getSiliconRev read the single supported type from
                // preferences; an unlisted type throws and aborts the whole export.
                var chipConfig = new ChipConfig
                                     {
                                         Name = chip.NameWithoutAddress,
                                         SevenBitAddress = chip.Address.SevenBitAddress, 
                                         ModelNumber = getModelNumber(AppPreferences.Instance.SingleSupportedMfrType),
                                         SiliconRev = getSiliconRev()
                                     };

                var globalConfig = new GlobalConfig();

                var globalRegValues = new List<RegValue>();

                // Global registers are read from page 0's bag; the per-page loop below reads each
                // page's own bag.
                var pageRef = new PageRef(chip.ChipId, 0);
                var bag = configState.GetBag(pageRef);
                var chipCrc = configState.ComputeChipCrc(chip);

                chipConfig.ChipCrc = chipCrc;

                foreach (var fieldValue in bag.SortedCurrentValues)
                {
                    var fv = fieldValue;

                    var canAdd = false;

                    // A global register is included if it is special writable, whatever its other
                    // flags; otherwise it must be non-momentary, writable and backed by a real
                    // command.
                    if (fv.PmbusCommand.Global && fv.IsSpecialWritableRegister)
                    {
                        canAdd = true;
                    }
                    else
                    {
                        canAdd = !fv.IsMomentary && fv.PmbusCommand.Global && !fv.IsReadOnly && fv.HasRealCommand;
                    }

                    if (canAdd)
                    {
                        var regValue = new RegValue();
                        
                        regValue.CmdId = fv.PmbusCommand.Command;
                        // The cast keeps only the low 16 bits, e.g. 0x12345 stores 0x2345; DataLen
                        // records the command's data byte count alongside.
                        regValue.Value = (ushort) fv.CurrentValue.ValueAsInt32;
                        regValue.DataLen = (byte) fv.PmbusCommand.NumDataBytes;

                        globalRegValues.Add(regValue);
                    }
                }

 
                globalConfig.RegValues = globalRegValues.ToArray();

                chipConfig.GlobalConfig = globalConfig;

                var pageConfigs = new List<PageConfig>();
                
                // Pages are taken in the order chip.DevicePages yields them, and PageConfigs keeps
                // that order.
                foreach (var devicePage in chip.DevicePages)
                {
                    var pbag = configState.GetBag(devicePage.PageRef);

                    var pageConfig = new PageConfig();

                    var localRegValues = new List<RegValue>();

                    foreach (var fieldValue in pbag.SortedCurrentValues)
                    {
                        var fv = fieldValue;

                        var canAdd = false;
                        // Mirrors the global test with Global negated, so no register is written
                        // to both the chip section and a page section.
                        if (!fv.PmbusCommand.Global && fv.IsSpecialWritableRegister)
                        {
                            canAdd = true;
                        }
                        else
                        {
                            canAdd = !fv.IsMomentary && !fv.PmbusCommand.Global && !fv.IsReadOnly && fv.HasRealCommand;
                        }

                        if (canAdd)
                        {
                            var regValue = new RegValue();

                            regValue.CmdId = fv.PmbusCommand.Command;
                            regValue.Value = (ushort) fv.CurrentValue.ValueAsInt32;
                            regValue.DataLen = (byte) fv.PmbusCommand.NumDataBytes;

                            localRegValues.Add(regValue);
                        }
                    }
                    // Every page is written, even one with no local registers: the reader
                    // expects page numbers 0 to N in order.
                    {
                        pageConfig.PageNum = devicePage.PageRef.PageNum;
                        pageConfig.PageName = devicePage.Name;
                        pageConfig.RegValues = localRegValues.ToArray();
                        pageConfigs.Add(pageConfig);
                    }
                }

                chipConfig.PageConfigs = pageConfigs.ToArray();
                config.ChipConfigs[chipCount] = chipConfig;
                chipCount++;                
            }

            // Without multiphase state, MultiPhaseConfigV3 is left unset on the config.
            if (configState.MultiphaseConfigState != null)
            {
                // create MultiPhase config
                var railGroups = new List<MultiphaseRailGroupV3Config>();
                var chipConfigs = new List<MultiphaseChipConfigV3>();
                foreach (var railGroup in configState.MultiphaseConfigState.RailGroups)
                {
                    railGroups.Add(CreateRailGroupV3(railGroup));
                }
                foreach (var chipConfig in configState.MultiphaseConfigState.ChipConfigs)
                {
                    chipConfigs.Add(CreateChipConfigV3(chipConfig));
                }
                // Rail groups and chip settings are converted independently, then passed together
                // to MultiPhaseConfigV3.Create.
                config.MultiPhaseConfigV3 = MultiPhaseConfigV3.Create(railGroups, chipConfigs);
            }

            return config;
        }

        /// <summary>
        /// Frequency and phase enums go out as text through MultiphaseChipConfig's helpers; the
        /// chip is named without its address, and the address is passed separately.
        /// </summary>
        private static MultiphaseChipConfigV3 CreateChipConfigV3(MultiphaseChipConfig config)
        {
            string chipName = config.Chip.NameWithoutAddress;
            string frequency = MultiphaseChipConfig.FreqEnumToString(config.FrequencyInkHz);
            string phase = MultiphaseChipConfig.ConverPhaseEnumToString(config.PhaseConfig);
            var config3 = new MultiphaseChipConfigV3(chipName, config.ChipAddress, frequency, phase, config.ConnectCh1VfbToCh0DifferentialVfb);
            return config3;
        }

        /// <summary>
        /// Builds member text from chip name and page number joined by commas, e.g. chip U5 pages 0
        /// and 1 gives "U5:0,U5:1". The servo channel uses the same form, or an empty string when
        /// there is none. PwmMode is passed as its enum name.
        /// </summary>
        private static MultiphaseRailGroupV3Config CreateRailGroupV3(MultiphaseRailGroup group)
        {
            var chName = new List<string>();
            foreach (var ch in group.MemberChannels)
            {
                chName.Add(string.Format("{0}:{1}", ch.Chip.NameWithoutAddress, ch.PageRef.PageNum));
            }
            string member = string.Join(",", chName.ToArray());

            var servoStr = string.Empty;
            if (group.ServoChannel != null)
            {
                servoStr = string.Format("{0}:{1}", group.ServoChannel.Chip.NameWithoutAddress, group.ServoChannel.PageRef.PageNum);
            }

            var config3 = new MultiphaseRailGroupV3Config(group.RailName, member, group.NumberOfPhases, 
                group.ManagePhases, group.SevenBitRailAddress, group.RailCurrentLimitInAmps = group.RailCurrentLimitInAmps, 
                servoStr, group.IoutCalGainInmOhms, group.IoutTcInPpm, group.PwmMode.ToString(), group.IlimitUsesHiRange, group.UseVoutLowRange, group.NominalRailVoltage);
            return config3;
        }

        /// <summary>
        /// Maps the preferred type to a revision: 2974 and 3885 parts report 0.0, and 2933, 2936
        /// and 2970 report 1.0. 2978 and 3880 take the revision chosen in preferences, and any
        /// other value at either level throws.
        /// </summary>
        private static Version getSiliconRev()
        {
            switch (AppPreferences.Instance.SingleSupportedMfrType)
            {
                case eMfrType.Obderen2974:
                case eMfrType.Obderen3885CyberShuttle:
                    return new Version(0, 0);
                case eMfrType.Obderen2933:
                case eMfrType.Obderen2936:
                case eMfrType.Obderen2970:
                    return new Version(1, 0);
                case eMfrType.Obderen2978:
                    switch (AppPreferences.Instance.SingleSupportedObderen2978Rev)
                    {
                        case eObderen2978Rev.Obderen2978Rev1_0:
                            return new Version(1, 0);
                        case eObderen2978Rev.Obderen2978Rev1_1:
                            return new Version(1, 1);
                        case eObderen2978Rev.Obderen2978Rev2_0:
                            return new Version(2, 0);
                        default:
                            throw new NotImplementedException();
                    }
                case eMfrType.Obderen3880:
                    switch (AppPreferences.Instance.SingleSupportedObderen3880Rev)
                    {
                        case eObderen3880Rev.Obderen3880Rev1_0:
                            return new Version(1, 0);
                        case eObderen3880Rev.Obderen3880Rev2_0:
                            return new Version(2, 0);
                        default:
                            throw new NotImplementedException();
                    }
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Maps each supported type to its model enum one-to-one; Obderen3885CyberShuttle maps to
        /// OBDEREN3885, and any other type throws.
        /// </summary>
        private static eModelNumber getModelNumber(eMfrType type)
        {
          switch (type)
          {
            case eMfrType.Obderen2933:
              return eModelNumber.OBDEREN2933;
            case eMfrType.Obderen2936:
              return eModelNumber.OBDEREN2936;
            case eMfrType.Obderen2970:
              return eModelNumber.OBDEREN2970;
            case eMfrType.Obderen2974:
              return eModelNumber.OBDEREN2974;
            case eMfrType.Obderen2978:
              return eModelNumber.OBDEREN2978;
            case eMfrType.Obderen3880:
              return eModelNumber.OBDEREN3880;
            case eMfrType.Obderen3885CyberShuttle:
              return eModelNumber.OBDEREN3885;
            default:
              throw new NotImplementedException();
          }
        }
    }
}
