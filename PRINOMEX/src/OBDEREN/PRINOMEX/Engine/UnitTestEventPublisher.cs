/*
 * Stands in for the PMBus event publisher where no events should be delivered. Chip found, lost,
 * online and offline marks, published events, and listener and observer registration calls all
 * return without doing anything. Nothing is stored between calls and no listener is ever notified,
 * so these members can be called in any order and any number of times. Code given this publisher
 * can run its discovery and registration paths while the event side stays silent.
 */
using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.Engine;

namespace OBDEREN.PRINOMEX.Engine
{
    public class UnitTestEventPublisher : IPmbusEventPublisher
    {
        public UnitTestEventPublisher()
        {
        }

        public void MarkAsFound(IChip chip)
        {
        }

        public void MarkAsLost(IChip chip)
        {
        }

        public IDisposable SuspendAllEvents()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The subject is ignored whatever T is, so publishing null or any object has no effect.
        /// </summary>
        public void PublishEvent<T>(T subject)
        {
        }

        public void AddListener(object listener)
        {
        }

        public void RemoveListener(object listener)
        {
        }

        /// <summary>
        /// No reference to the observer or chip is kept, so the matching UnRegister has nothing to
        /// remove.
        /// </summary>
        public void RegisterForChipEvents(IChipObserver observer, IChip chip)
        {
        }

        public void MarkOffline(IChip chip)
        {
        }

        public void MarkOnline(IChip chip)
        {
        }

        public void AsyncMarkAsFound(IChip chip)
        {
        }

        /// <summary>
        /// Safe to call for an observer that was never registered, since there is no list to
        /// search.
        /// </summary>
        public void UnRegister(IChipObserver observer, IChip chip)
        {
        }

        public void UnRegister(ISystemObserver observer)
        {
        }

        public void AsyncMarkAsLost(IChip chip)
        {
        }

        public void PublishReadAllInSystem()
        {
        }

        public void RegisterForSystemEvents(ISystemObserver observer)
        {
        }


        public bool EnableEvents
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public void PublishSystemOnline(bool value)
        {
            throw new NotImplementedException();
        }

        public void AsyncNotifyTelemetryStatusUpdated()
        {
            throw new NotImplementedException();
        }

        public void AsyncNotifyRegisterRefresh()
        {
            throw new NotImplementedException();
        }

        public void PublishSystemConnectionStatusChanged(eConnectionStatus newStatus)
        {
            throw new NotImplementedException();
        }

        public void PublishSystemConnectionStatusChangedImmediate(eConnectionStatus newStatus)
        {
            throw new NotImplementedException();
        }

        public void AsyncNotifyVoutRepresentationChanged()
        {
            throw new NotImplementedException();
        }

        public void AsyncNotifyPrefsChanged()
        {
            throw new NotImplementedException();
        }
    }
}
