/*
 * Guards a bounded HeapPriorityQueue with a monitor, so producers add prioritised items and
 * consumers block until one is available. Stop wakes every waiting consumer. After Stop, Enqueue
 * returns false and Dequeue returns null, which callers can treat as a shutdown signal.
 */
using System.Threading;

namespace Fentera.Jobs.Collections
{
    public class BlockingQueue<T> where T : PriorityQueueNode
    {
        private readonly HeapPriorityQueue<T> m_queue;
        private bool m_stopped;
        private object m_lock = new object();

        public int Count
        {
            get {
                return m_queue.Count;
            }
        }

        public BlockingQueue(int a_queueMaxSize)
        {
            m_queue = new HeapPriorityQueue<T>(a_queueMaxSize);
        }

        /// <summary>
        /// Lower a_priority values come out first, and equal priorities come out in insertion
        /// order. The flag is checked again inside the lock because Stop may run between the two
        /// checks.
        /// </summary>
        public bool Enqueue(T a_item, double a_priority = 1d)
        {
            if(m_stopped)
            {
                return false;
            }

            lock (m_lock)
            {
                if(m_stopped)
                {
                    return false;
                }

                m_queue.Enqueue(a_item, a_priority);
                Monitor.Pulse(m_lock);
            }

            return true;
        }

        public T Dequeue()
        {
            if(m_stopped)
            {
                return null;
            }

            lock (m_lock)
            {
                if(m_stopped)
                {
                    return null;
                }

                // Loops instead of waiting once because a woken consumer may find the item already
                // taken by another consumer.
                while (m_queue.Count == 0)
                {
                    Monitor.Wait(m_lock);

                    if(m_stopped)
                    {
                        return null;
                    }
                }

                return m_queue.Dequeue();
            }
        }

        public void Stop()
        {
            if(m_stopped)
            {
                return;
            }

            lock (m_lock)
            {
                if(m_stopped)
                {
                    return;
                }

                m_stopped = true;
                Monitor.PulseAll(m_lock);
            }
        }
    }
}
