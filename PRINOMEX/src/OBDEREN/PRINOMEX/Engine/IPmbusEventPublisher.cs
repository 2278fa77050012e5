/*
 * Defines the engine's event hub and the observer interfaces it calls back. Observers register
 * either per chip through IChipObserver or system-wide through ISystemObserver. Generic listeners
 * receive PublishEvent payloads through IListener<T>. EnableEvents and SuspendAllEvents control
 * whether notifications are delivered. Several notifications come in both immediate and Async
 * forms, and the StructureMap attribute requests a single shared instance.
 */
using System;
using StructureMap;
using StructureMap.Attributes;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.Engine;

namespace OBDEREN.PRINOMEX.Engine
{
    [PluginFamily("Default", Scope = InstanceScope.Singleton)]
    public interface IPmbusEventPublisher
    {
        void MarkAsFound(IChip chip);
        void MarkAsLost(IChip chip);
        /// <summary>
        /// The suspension is handed back as an IDisposable.
        /// </summary>
        IDisposable SuspendAllEvents();
        void PublishEvent<T>(T subject);
        void AddListener(object listener);
        void RemoveListener(object listener);
        /// <summary>
        /// Chip registrations take both an observer and a chip, and the matching UnRegister takes
        /// the same pair.
        /// </summary>
        void RegisterForChipEvents(IChipObserver observer, IChip chip);
        void MarkOffline(IChip chip);
        void MarkOnline(IChip chip);
        void AsyncMarkAsFound(IChip chip);
        void UnRegister(IChipObserver observer, IChip chip);
        void UnRegister(ISystemObserver observer);
        void AsyncMarkAsLost(IChip chip);
        void PublishReadAllInSystem();
        void RegisterForSystemEvents(ISystemObserver observer);
        Boolean EnableEvents { get; set; }
        void PublishSystemOnline(bool value);
        void AsyncNotifyTelemetryStatusUpdated();
        void AsyncNotifyRegisterRefresh();
        void PublishSystemConnectionStatusChanged(eConnectionStatus newStatus);
        void PublishSystemConnectionStatusChangedImmediate(eConnectionStatus newStatus);
        void AsyncNotifyVoutRepresentationChanged();
        void AsyncNotifyPrefsChanged();
    }
    public interface IListener<T>
    {
        void HandleEvent(T subject);
    }
    public interface IChipObserver
    {
        void OnlineChanged(Guid chipId, bool online);
        void Found(Guid chipId);
        void Lost(Guid chipId);
        /// <summary>
        /// Chip callbacks identify the chip only by its Guid, not by the IChip instance.
        /// </summary>
        void ConnectionStateChanged(Guid chipId, eChipConnectionState state);
        void RegistersChanged(Guid chipId);
    }
    public interface ISystemObserver
    {
        void ReadAllInSystem();
        void OnlineChanged(bool online);
        void NotifyRegisterRefresh();
        void NotifyTelemetryStatusUpdated();
        void NotifySystemConnectionStatusChanged(eConnectionStatus newStatus);
        void NotifySystemVoutRepresentationChyanged();
        void NotifyPrefsChanged();
    }
}
