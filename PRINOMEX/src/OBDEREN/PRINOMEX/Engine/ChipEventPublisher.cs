/////////////////////////////////////////////////////////////////////////
// ChipEventPublisher.cs - Publish chip level events                   //
// ver 1.0                                                             //
// Language:    C#                                                     //
// Application: OBDEREN PMBus                                              //
/////////////////////////////////////////////////////////////////////////
/// 
/*
 * Package Operations:
 *   A chip may be found on the communications bus or lost from it.  Furthermore, a chip may have
 *   connection problems.  This publisher class provides events objects to notify observers
 *   of these issues.  Classes that wish to observe chip issues may use this publisher to instantiate
 *   observers.  Likewise, activities that discover chip issues may instantiate a publisher to
 *   publish events.
 *   
 *   Events raised in the current thread are sent synchronously through the synchronization
 *   context; events raised from other threads are posted to it asynchronously.
 *   
 * Required Files:
 *   ChipEventPublisher.cs
 *   IChipObserver.cs
 *   ISystemObserver.cs
 *   
 * Maintenance History:
 *   ver 1.0 - 11 Jun 2012
 *   first release
 */

using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.Threading;
using System.Windows.Forms;
using StructureMap;
using System.Collections;
using PRINOMEX.Engine;

namespace OBDEREN.PRINOMEX.Engine {

  [Pluggable("Default")]
  public class ChipEventPublisher : IPmbusEventPublisher {

    private readonly object _locker = new object();
    readonly Dictionary<Guid, List<IChipObserver>> _observers
      = new Dictionary<Guid, List<IChipObserver>>();
    readonly List<ISystemObserver> _systemObservers = new List<ISystemObserver>();
    readonly SynchronizationContext _context;
    private ArrayList _listeners = new ArrayList();
    /// <summary>
    /// Holds only tokens. Its count matters, not the values.
    /// </summary>
    private Queue<int> _asyncNotifyTelemetryServiceQueue = new Queue<int>();
    private bool _enableEvents = true;
    
    /// <summary>
    /// Captures the creating thread's context. When none is installed, a plain
    /// SynchronizationContext is installed on this thread; its Send runs inline and its Post queues
    /// to the thread pool, so delivery is not marshalled to any UI thread.
    /// </summary>
    public ChipEventPublisher() {
      SynchronizationContext context = SynchronizationContext.Current;
      if (context == null) {
        context = new SynchronizationContext();
        SynchronizationContext.SetSynchronizationContext(context);
      }
      _context = SynchronizationContext.Current;
    }

    /// <summary>
    /// Use this to register an observer for chip events.
    /// </summary>
    /// <param name="observer">observer to register</param>
    /// <param name="chip">chip to observe</param>
    public void RegisterForChipEvents(IChipObserver observer, IChip chip) {
      // Duplicate registrations for the same chip are ignored, so each observer is called once per
      // event.
      List<IChipObserver> list = getObserverList(chip);
      if (!list.Contains(observer)) {
        list.Add(observer);
      }
    }
    
    /// <summary>
    /// Disables events for its lifetime. Disposing always sets events back to enabled rather than
    /// to the prior value, so nested suspensions re-enable at the first inner Dispose.
    /// </summary>
    private class EventLock : IDisposable {
      IPmbusEventPublisher _publisher;

      public EventLock(IPmbusEventPublisher publisher) {
        _publisher = publisher;
        _publisher.EnableEvents = false;
      }

      public void Dispose() {
        _publisher.EnableEvents = true;
      }
    }

    /// <summary>
    /// Use this to unregister an observer for system events.
    /// </summary>
    /// <param name="observer">observer to unregister</param>
    public void UnRegister(ISystemObserver observer) {
      _systemObservers.Remove(observer);
    }

    /// <summary>
    /// Use this to unregister an observer for chip events.
    /// </summary>
    /// <param name="observer">observer to unregister</param>
    /// <param name="chip">chip to no longer observe</param>
    public void UnRegister(IChipObserver observer, IChip chip) {
      List<IChipObserver> list = getObserverList(chip);
      list.Remove(observer);
    }

    /// <summary>
    /// Mark a chip as having lost its connection in a non-ui thread.
    /// </summary>
    /// <param name="chip">Chip that has lost its connection.</param>
    public void MarkOffline(IChip chip) {
      // The state is set before publishing so that observers reading chip.Online see the new
      // value. Unlike MarkOnline, this also raises AnyStatusChanged.
      chip.Online = false;
      publishEvent(chip, o => o.OnlineChanged(chip.ChipId, false));
      this.PublishEvent<AnyStatusChanged>(new AnyStatusChanged());
    }

    /// <summary>
    /// Mark a chip as not having lost its connection any longer in a non-ui thread.
    /// </summary>
    /// <param name="chip">Chip that has re-established its connections.</param>
    public void MarkOnline(IChip chip) {
      chip.Online = true;
      publishEvent(chip, o => o.OnlineChanged(chip.ChipId, true));
    }
    
    /// <summary>
    /// Mark a chip as having been found in a non-ui thread.
    /// </summary>
    /// <param name="chip">Chip that has been found.</param>
    public void AsyncMarkAsFound(IChip chip) {
      // The flag is set now, but observers receive Found later via Post. AnyStatusChanged is sent
      // synchronously, so it can reach listeners before Found does.
      chip.Found = true;
      postEvent(chip, o => o.Found(chip.ChipId));
      this.PublishEvent<AnyStatusChanged>(new AnyStatusChanged());
    }

    /// <summary>
    /// Mark a chip as having been lost in a non-ui thread.
    /// </summary>
    /// <param name="chip">Chip that has been lost.</param>
    public void AsyncMarkAsLost(IChip chip) {
      chip.Found = false;
      postEvent(chip, o => o.Lost(chip.ChipId));
      this.PublishEvent<AnyStatusChanged>(new AnyStatusChanged());
      // Carries the lost chip's ProjectHierarchy for listeners that need to know where the chip
      // sat.
      this.PublishEvent<AnyChipLostEvent>(new AnyChipLostEvent(chip.ProjectHierarchy));
    }

    public void AsyncNotifyTelemetryStatusUpdated() {
      postSystemEventInQueue(_asyncNotifyTelemetryServiceQueue, o => o.NotifyTelemetryStatusUpdated());
    }

    public void AsyncNotifyRegisterRefresh() {
      postSystemEvent(o => o.NotifyRegisterRefresh());
    }

    /// <summary>
    /// Notify observers that the connection status has changed.
    /// </summary>
    /// <param name="newStatus">new connection status</param>
    public void PublishSystemConnectionStatusChanged(eConnectionStatus newStatus) {
      postSystemEvent(o => o.NotifySystemConnectionStatusChanged(newStatus));
      // Pumps messages so the posted status change can be handled before the caller continues.
      Application.DoEvents();
    }

    /// <summary>
    /// Notify observers that the connection status has changed.
    /// </summary>
    /// <param name="newStatus">new connection status</param>
    public void PublishSystemConnectionStatusChangedImmediate(eConnectionStatus newStatus) {
      // This variant uses Send, so observers run before the method returns. It iterates the live
      // list, so handlers must not change the system observer registrations.
      if (!_enableEvents) return;
      this._context.Send(
          b => {
            foreach (ISystemObserver o in this._systemObservers) {
              o.NotifySystemConnectionStatusChanged(newStatus);
            }
          }
        , null);
    }

    public void AsyncNotifyVoutRepresentationChanged() {
      postSystemEvent(o => o.NotifySystemVoutRepresentationChyanged());
    }

    public void AsyncNotifyPrefsChanged() {
      postSystemEvent(o => o.NotifyPrefsChanged());
    }

    public void PublishReadAllInSystem() {
      postSystemEvent(o => o.ReadAllInSystem());
    }

    public void PublishSystemOnline(bool online) {
      if (online) {
        PublishSystemConnectionStatusChanged(eConnectionStatus.CheckingForTargets);
      } else {
        PublishSystemConnectionStatusChanged(eConnectionStatus.Offline);
      }
      // Lets the connection status change be processed before the online notification is posted,
      // keeping the status-then-online order.
      Application.DoEvents();
      postSystemEvent(o => o.OnlineChanged(online));
    }


    /// <summary>
    /// No duplicate check here, so a repeated registration makes the observer receive every system
    /// event more than once.
    /// </summary>
    public void RegisterForSystemEvents(ISystemObserver observer) {
      _systemObservers.Add(observer);
    }


    private delegate void publishDelegate(IChipObserver observer);
    private delegate void publishSystemDelegate(ISystemObserver observer);
    
    /// <summary>
    /// Publish a chip level event to interested listeners.  This method is for
    /// events in the current thread that need to effect the UI status of a chip.
    /// </summary>
    /// <param name="chip">Chip relavent to the event.</param>
    /// <param name="publish">.NET delegate that accepts an IChipObserver interface instance.</param>
    private void publishEvent(IPmbusChip chip, publishDelegate publish) {
      // When events are disabled, the event is discarded before the context is touched. The chip
      // flag set by the caller is still changed.
      if (!_enableEvents) return;
      this._context.Send(
          b => {
            foreach (IChipObserver observer in GetObservers(chip)) {
              publish(observer);
            }
          }
        , null);
    }

    /// <summary>
    /// Post a chip level event to interested listeners.  This method is for
    /// asynchronous events in a different thread that need to effect the UI status of a chip.
    /// </summary>
    /// <param name="chip">Chip relavent to the event.</param>
    /// <param name="publish">.NET delegate that accepts an IChipObserver interface instance.</param>
    private void postEvent(IPmbusChip chip, publishDelegate publish) {
      if (!_enableEvents) return;
      this._context.Post(
          b => {
            foreach (IChipObserver observer in GetObservers(chip)) {
              publish(observer);
            }
          }
        , null);
    }

    /// <summary>
    /// Post a system level event to interested listeners.  This method is for
    /// asynchronous events in a different thread that need to effect the UI status of the
    /// overall system.
    /// </summary>
    /// <param name="publish">.NET delegate that accepts an ISystemObserver interface instance.</param>
    private void postSystemEvent(publishSystemDelegate publish) {
      if (!_enableEvents) return;
      this._context.Post(
          b => {
            // Observers are copied first so that a handler may register or unregister system
            // observers without breaking the enumeration.
            List<ISystemObserver> fixedList = new List<ISystemObserver>();
            foreach (ISystemObserver service in this._systemObservers) {
              fixedList.Add(service);
            }
            foreach (ISystemObserver service in fixedList) {
              publish(service);
            }
          }
        , null);
    }

    /// <summary>
    /// Coalesces bursts. Each call adds one token, and the first posted callback that runs drains
    /// every token and notifies once. Callbacks that find the queue already empty (counter 0) do
    /// nothing. For example, three calls before any callback runs give one notification, not three.
    /// </summary>
    private void postSystemEventInQueue(Queue<int> queue, publishSystemDelegate publish) {
      if (!_enableEvents) return;
      bool shouldYield = false;
      lock (queue) {
        if (queue.Count > 0) {
          shouldYield = true;
        }
      }
      // Pumps pending UI messages so an already-posted drain can run before another token is
      // added. This means the method may re-enter UI event handlers on the calling thread.
      if (shouldYield) {
        Application.DoEvents();
      }
      lock (queue) {
        queue.Enqueue(0);
      }
      this._context.Post(
              b => {
                int counter = 0;
                lock (queue) {
                  while (queue.Count > 0) {
                    queue.Dequeue();
                    counter++;
                  }
                }
                if (counter > 0) {
                  List<ISystemObserver> fixedList = new List<ISystemObserver>();
                  foreach (ISystemObserver service in this._systemObservers) {
                    fixedList.Add(service);
                  }
                  foreach (ISystemObserver service in fixedList) {
                    publish(service);
                  }
                }
              }
            , null);
    }

    private IEnumerable<IChipObserver> GetAllObservers() {
      foreach (KeyValuePair<Guid, List<IChipObserver>> kvp in _observers) {
        foreach (IChipObserver observer in kvp.Value) {
          yield return observer;
        }
      }
    }

    /// <summary>
    /// Creates and stores an empty list on first lookup of a chip, so even GetObservers and
    /// UnRegister add a dictionary entry. The dictionary itself is not locked.
    /// </summary>
    List<IChipObserver> getObserverList(IPmbusChip chip) {
      if (!_observers.ContainsKey(chip.ChipId)) {
        List<IChipObserver> list = new List<IChipObserver>();
        _observers.Add(chip.ChipId, list);
        return list;
      }
      return _observers[chip.ChipId];
    }

    /// <summary>
    /// Returns a copy so observers may unregister during delivery without breaking the loop.
    /// </summary>
    public virtual IChipObserver[] GetObservers(IPmbusChip chip) {
      List<IChipObserver> list = getObserverList(chip);
      return list.ToArray();
    }

    public bool EnableEvents { get => _enableEvents; set => _enableEvents = value; }

    /// <summary>
    /// Use in a using block. Events raised while suspended are dropped, not queued for later.
    /// </summary>
    public IDisposable SuspendAllEvents() {
      return new EventLock(this);
    }

    /// <summary>
    /// Listeners are matched by type. Only those implementing IListener&lt;T&gt; for the exact T
    /// receive the subject, and each is called synchronously through Send. The listener list is
    /// copied under the lock, so add and remove may happen during delivery.
    /// </summary>
    public void PublishEvent<T>(T subject) {
      if (!_enableEvents) return;
      List<object> fixedList;
      lock (_locker) {
        fixedList = new List<object>();
        foreach (object listener in _listeners) {
          fixedList.Add(listener);
        }
      }
      foreach (object listener in fixedList) {
        SendOrPostCallback callback = null;
        IListener<T> receiver = listener as IListener<T>;
        if (receiver != null) {
          _context.Send(callback = delegate { receiver.HandleEvent(subject); }, null);
        }
      }
    }

    public void AddListener(object listener) {
      lock (_locker) {
        if (!_listeners.Contains(listener)) {
          _listeners.Add(listener);
        }
      }
    }

    public void RemoveListener(object listener) {
      lock (_locker) {
        if (_listeners.Contains(listener)) {
          _listeners.Remove(listener);
        }
      }
    }

    /// <summary>
    /// Mark a chip as being found in the current thread.
    /// </summary>
    /// <param name="chip">Chip that has been found.</param>
    public void MarkAsFound(IChip chip) {
      chip.Found = true;
      publishEvent(chip, o => o.Found(chip.ChipId));
      this.PublishEvent<AnyStatusChanged>(new AnyStatusChanged());
    }

    /// <summary>
    /// Mark a chip as being lost in the current thread.
    /// </summary>
    /// <param name="chip">Chip that has been lost.</param>
    public void MarkAsLost(IChip chip) {
      chip.Found = false;
      publishEvent(chip, o => o.Lost(chip.ChipId));
      this.PublishEvent<AnyStatusChanged>(new AnyStatusChanged());
    }

  }

}
