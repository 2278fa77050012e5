using System.Collections.Generic;
using System.Threading;

namespace PRINOMEX.Engine {
  /// <summary>
  /// Blocking queue: Dequeue waits until an item is available.
  /// </summary>
  public sealed class SynchronizedQueue<T> {
    Queue<T> m_queue = new Queue<T>();
    /// <summary>
    /// The count is capped at 1000, so Release throws SemaphoreFullException when an Enqueue would
    /// push it past that while nothing is being dequeued.
    /// </summary>
    Semaphore m_QueueNotEmpty = new Semaphore(0, 1000); 
    Mutex m_QueueLock = new Mutex(false);

    WaitHandle[] m_QueueNotEmptyAndNotLocked = new WaitHandle[2];

    public SynchronizedQueue() {
      m_QueueNotEmptyAndNotLocked[0] = m_QueueNotEmpty;
      m_QueueNotEmptyAndNotLocked[1] = m_QueueLock;
    }

    public void Enqueue(T item) {
      m_QueueLock.WaitOne();
      try {
        // Signals before the item is added while still holding the lock; a consumer also needs the
        // lock, so a woken consumer always finds the item.
        m_QueueNotEmpty.Release();
        m_queue.Enqueue(item);
      } finally {
        m_QueueLock.ReleaseMutex();
      }
    }

    public T Dequeue() {
      //block all this, if we have locked
      WaitHandle.WaitAll(m_QueueNotEmptyAndNotLocked);
      T item = m_queue.Dequeue();
      // The mutex is owned by the thread that called WaitAll and has to be released by that same
      // thread.
      m_QueueLock.ReleaseMutex();
      return item;
    }
  }
}
