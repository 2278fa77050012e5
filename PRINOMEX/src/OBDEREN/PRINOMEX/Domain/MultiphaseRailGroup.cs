/*
 * Builds a multiphase rail group from its stored V3 settings and resolves each named channel to a
 * device page of a project chip. CreateFromV3Config copies the scalar settings and sends every
 * channel entry through findChannel. findChannel finds the chip by name with
 * MultiphaseChipConfig.FindChip, then picks the page whose number matches.
 */
using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using Linear.Common.ProjectConfig.V3;

namespace OBDEREN.PRINOMEX.Domain
{
    /// <summary>
    /// One output rail of 3880 channels driven together: its member channels, servo channel,
    /// current limit, current-sense settings, PWM mode and nominal voltage.
    /// </summary>
    public class MultiphaseRailGroup
    {
        private List<IDevicePage> _memberChannels = new List<IDevicePage>();

        public string RailName { get; set; }
        public List<IDevicePage> MemberChannels { get { return _memberChannels; } }
        public int NumberOfPhases { get; set; }
        public bool ManagePhases { get; set; }
        public byte SevenBitRailAddress { get; set; }
        public float RailCurrentLimitInAmps { get; set; }
        public IDevicePage ServoChannel { get; set; }
        public float IoutCalGainInmOhms { get; set; }
        public float IoutTcInPpm { get; set; }
        public byte PwmMode { get; set; }
        public bool IlimitUsesHiRange { get; set; }
        public float NominalRailVoltage { get; set; }
        public bool UseVoutLowRange { get; set; }

        /// <summary>
        /// The copy has its own member list holding the same pages.
        /// </summary>
        public MultiphaseRailGroup Copy()
        {
            // MemberwiseClone alone would leave both groups sharing one _memberChannels list, so
            // adding a channel to the copy would change the original.
            MultiphaseRailGroup copy = (MultiphaseRailGroup)MemberwiseClone();
            copy._memberChannels = new List<IDevicePage>(_memberChannels);
            return copy;
        }

        /// <summary>
        /// Channels are written "chipName:pageNum" and joined by commas ("U1:0,U1:1"); they are
        /// found in the project hierarchy, which must already hold the chips of the configuration.
        /// </summary>
        public static MultiphaseRailGroup CreateFromV3Config(MultiphaseRailGroupV3Config config)
        {
            MultiphaseRailGroup group = new MultiphaseRailGroup();
            group.RailName = config.RailName;
            // RemoveEmptyEntries drops empty pieces, so "U1:0,,U1:1" and a trailing comma still
            // yield two channels, and an empty string yields none.
            foreach (string channel in config.MemberChannels.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                group.MemberChannels.Add(findChannel(channel));
            }
            group.NumberOfPhases = config.NumberOfPhases;
            group.ManagePhases = config.ManagePhases;
            group.SevenBitRailAddress = config.RailAddress;
            group.RailCurrentLimitInAmps = config.RailCurrentLimitInAmps;
            // An empty servo channel gives null instead of calling findChannel, which would fail
            // to parse it.
            group.ServoChannel = string.IsNullOrEmpty(config.ServoChannel) ? null : findChannel(config.ServoChannel);
            group.IoutCalGainInmOhms = config.IoutCalGainInmOhms;
            group.IoutTcInPpm = config.IoutTcInPpm;
            // PwmMode is stored as text, and byte.Parse throws unless it is a whole number from 0
            // to 255.
            group.PwmMode = byte.Parse(config.PwmMode);
            group.IlimitUsesHiRange = config.IlimitUsesHiRange;
            group.NominalRailVoltage = config.NominalRailVoltage;
            group.UseVoutLowRange = config.UseVoutLowRange;
            return group;
        }

        private static IDevicePage findChannel(string chipAndPage)
        {
            // Trim lets " U1:1" resolve to chip "U1", page 1. An entry without a colon throws
            // IndexOutOfRangeException at parts[1].
            string[] parts = chipAndPage.Trim().Split(':');
            int pageNum = int.Parse(parts[1]);
            foreach (IDevicePage page in MultiphaseChipConfig.FindChip(parts[0]).DevicePages)
            {
                if (page.PageRef.PageNum == pageNum)
                {
                    return page;
                }
            }
            // Reached when the named chip has no page with that number.
            throw new Exception(string.Format("Multiphase configuration names channel {0}, which is not in the project", chipAndPage));
        }
    }
}
