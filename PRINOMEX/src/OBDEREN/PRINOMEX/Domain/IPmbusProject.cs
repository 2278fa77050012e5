/*
 * Contracts for a PMBus project: its description, file location, chip definitions, configuration
 * state and physically present chips, plus a factory that builds a project from a chip list.
 * Definitions and physical chips link both ways: a definition finds its live page or chip, and a
 * live page or chip finds its definition.
 */
using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.Domain
{
    /// <summary>
    /// A PMBus project with its description, location, definition and configuration
    /// </summary>
    public interface IPmbusProject
    {
        /// <summary>
        /// It is exposed only as object, so its one use is as a lock target.
        /// </summary>
        object ProjectLock { get; }
        IProjectDescription Description { get; set; }
        IProjectLocation Location { get; set; }
        IProjectDefinition Definition { get; set; }
        IProjectConfigState ConfigState { get; set; }
        IPmbusPhysicalChips PhysicalChips { get; }
        event EventHandler SystemRespondedStateChanged;
    }

    /// <summary>
    /// The chips that are physically present
    /// </summary>
    public interface IPmbusPhysicalChips
    {
        /// <summary>
        /// This is the reverse of IProjectDefinition.GetDeviceDefinition: it goes from a page
        /// definition to the live page.
        /// </summary>
        IPmbusDevicePage GetPhysicalDevice(IPmbusDevicePageDefinition def);
        IEnumerable<IChip> Chips { get; }
        IPmbusChip GetPhysicalChip(IPmbusChipDefinition definition);
        event EventHandler SystemRespondedStatusChange;
        IPmbusChip this[int i] { get; }
    }

    public interface IProjectDefinition
    {
        string Name { get; set; }
        string Description { get; set; }
        IEnumerable<IPmbusChipDefinition> Systems { get; }
        IPmbusChipDefinition FirstChip { get; }
        /// <summary>
        /// Systems are added and removed by PmBusAddress, and AddNewSystem returns the created
        /// definition.
        /// </summary>
        IPmbusChipDefinition AddNewSystem(PmBusAddress addr);
        void RemoveSystem(PmBusAddress addr);
        IPmbusDevicePageDefinition GetDeviceDefinition(IPmbusDevicePage devicePage);
        IPmbusChipDefinition GetSystemDefinition(IPmbusChip chip);
        event SystemAddressChangeEventHandler SystemAddressChanged;
    }

    public interface IProjectDescription
    {
        string Name { get; set; }
        string UserDescription { get; set; }
    }

    public interface IProjectLocation
    {
        string URL { get; set; }
    }

    public interface IProjectFactory
    {
        IPmbusProject CreateNew(List<IChip> systems);
    }
}
