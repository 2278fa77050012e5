/*
 * Gathers a fixed set of chips and forwards each chip's SystemRespondedStatusChange event through
 * one event of its own, so listeners subscribe once. It also finds a chip, or one of its device
 * pages, by address, and returns null when nothing matches.
 */
using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.Domain
{
    public class PmbusPhysicalChips : IPmbusPhysicalChips
    {
        /// <summary>
        /// Holds a bunch of IChips
        /// </summary>
        private List<IChip> mChips = new List<IChip>();

        public PmbusPhysicalChips(IEnumerable<IChip> chips)
        {
            // Every entry must also be an IPmbusChip, because the loop below casts each one. An
            // entry that is not throws InvalidCastException.
            mChips.AddRange(chips);

            // setup all the events...
            foreach (IPmbusChip chip in mChips)
            {
                chip.SystemRespondedStatusChange += new EventHandler(system_SystemRespondedStatusChange);
            }
        }

        void system_SystemRespondedStatusChange(object sender, EventArgs e)
        {
            // With no subscribers nothing is raised. The original sender is passed on, so
            // listeners see which chip changed.
            if (SystemRespondedStatusChange != null)
                SystemRespondedStatusChange(sender, e);
        }


        public IPmbusDevicePage GetPhysicalDevice(IPmbusDevicePageDefinition def)
        {
            foreach (IChip chip in mChips)
            {
                // Chips are narrowed by seven-bit address first, and then a page's full address
                // must equal the definition's. The first page that matches is returned.
                if (chip.Address.SevenBitAddress == def.Address.SevenBitAddress)
                {
                    foreach (IPmbusDevicePage dp in chip.DevicePages)
                    {
                        if (dp.Address.Equals(def.Address))
                        {
                            return dp;
                        }
                    }
                }
            }

            return null;
        }


        public IEnumerable<IChip> Chips
        {
            get { return mChips; }
        }
        public IPmbusChip GetPhysicalChip(IPmbusChipDefinition definition)
        {
            IPmbusChip ret = null;
            foreach (IPmbusChip chip in mChips)
            {
                if (chip.Address == definition.Address)
                {
                    ret = chip;
                    break;
                }
            }

            return ret;
        }

        public event EventHandler SystemRespondedStatusChange;

        /// <summary>
        /// The index must lie from 0 to Count minus 1, or the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IPmbusChip this[int i]
        {
            get { return mChips[i]; }
        }

    }
}
