using System.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX.PropertyStuff;
using StructureMap;

// The program's singletons (configuration state, hierarchy, preferences, binding rules) are not
// made for parallel use, and tests of several areas build chips and bags through them.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PRINOMEX.Tests.Bags
{
    /// <summary>
    /// Simulated chips of one device type in the project hierarchy, named U0, U1...; on Dispose
    /// they leave the hierarchy and the preferences get their device type back.
    /// </summary>
    internal sealed class SimulatedChips : IDisposable
    {
        private readonly eMfrType _oldType = AppPreferences.Instance.SingleSupportedMfrType;
        private readonly eObderen3880Rev _old3880Rev = AppPreferences.Instance.SingleSupportedObderen3880Rev;
        public readonly List<IChip> Chips;
        public readonly IProjectHierarchy Hierarchy = ObjectFactory.GetInstance<IProjectHierarchy>();

        public SimulatedChips(eMfrType type, int count)
        {
            foreach (IChip old in Hierarchy.AllChips.ToList())
                Hierarchy.RemoveChip(old);
            AppPreferences.Instance.SingleSupportedMfrType = type;
            AppPreferences.Instance.SingleSupportedObderen3880Rev = eObderen3880Rev.Obderen3880Rev2_0;
            Chips = QuanelinPmbusSystemFactory.CreateSingleDeviceSystem(new PmBusAddress(0xB0, 0), true, false, false, count);
            for (int i = 0; i < Chips.Count; i++)
            {
                Chips[i].Name = "U" + i;
                Hierarchy.AddChip(Chips[i]);
            }
        }

        public PagePropertyBag Bag(int chip, int page)
        {
            return ObjectFactory.GetInstance<IPagePropertyRegistry>().GetPageBag(Chips[chip].DevicePages[page].PageRef);
        }

        /// <summary>
        /// An edit of a register as the grid makes it.
        /// </summary>
        public static void Edit(PagePropertyBag bag, string register, object value)
        {
            TypeDescriptor.GetProperties(bag)[register].SetValue(bag, value);
        }

        public void Dispose()
        {
            foreach (IChip chip in Chips)
                Hierarchy.RemoveChip(chip);
            BindingRuleManager.Instance.ClearAll();
            AppPreferences.Instance.SingleSupportedMfrType = _oldType;
            AppPreferences.Instance.SingleSupportedObderen3880Rev = _old3880Rev;
        }
    }
}
