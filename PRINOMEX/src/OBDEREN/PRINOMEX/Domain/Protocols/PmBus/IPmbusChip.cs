/*
 * Declares the bus-facing chip contract: connecting and disconnecting, enumerating and pinging the
 * bus, discovering and creating device pages, and tracking connection mode, connection state and
 * whether the system responded. Pages can be built either from persisted chip and page records or
 * from an address with a simulated flag and simulated system. Simulated time can be advanced, and
 * a wait in seconds is offered.
 */
using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using Linear.Common.GenericModel;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IPmbusChip
    {
        void SaveAll();

        /// <summary>
        /// Raised alongside SystemResponded; the EventHandler signature carries no typed payload.
        /// </summary>
        event EventHandler SystemRespondedStatusChange;

        IDevicePage[] DevicePages { get; }

        IDevicePage[] ShownDevicePages { get; }

        IDevicePage TelemetryDevicePage { get; set; }

        void AddDevicePage(IDevicePage page);

        void ClearDevicePages();

        void RemoveDevicePage(IDevicePage page);

        IDevicePage GetDevice(PmBusAddress mAddress);

        PmBusAddress Address { get; }

        bool SystemResponded { get; }

        /// <summary>
        /// This overload pairs with IChipStructurePersistence and IPageStructurePersistence, so a
        /// persisted hierarchy can be rebuilt page by page.
        /// </summary>
        IDevicePage CreateDevice(IChipStructurePersistence chip, IPageStructurePersistence page );
        IDevicePage CreateDevice(PmBusAddress mAddress, bool simulated, QuanelinPmbusSystemFactory.QuanelinPmbusSimulatedSystem systemSim);

        void SimulateTime(double time);

        void Connect();

        void Disconnect();

        void DiscoverDevices();

        void Initialize();

        void Wait(double seconds);

        List<PmBusAddress> EnumerateBus();

        bool Ping();

        ObservableModelParameter<eChipConnectionMode> ConnectionMode { get; }
        ObservableModelParameter<eChipConnectionState> ConnectionState { get; }

        Guid ChipId { get; }
    }
}
