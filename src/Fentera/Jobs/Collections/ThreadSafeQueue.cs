/*
 * Wraps a FIFO Queue with one lock so several threads can enqueue, try to dequeue and clear it.
 * TryDequeue never blocks.
 */
using System.Collections.Generic;

namespace Fentera.Jobs.Collections
{
    public sealed class ThreadSafeQueue<T>
    {
        private Queue<T> m_queue = new Queue<T>();

        private object m_lock = new object();

        public void Enqueue(T value)
        {
            lock (m_lock)
            {
                m_queue.Enqueue(value);
            }
        }

        public bool TryDequeue(out T value)
        {
            lock (m_lock)
            {
                if (m_queue.Count > 0)
                {
                    value = m_queue.Dequeue();
                    return true;
                }

                // An empty queue yields false with default(T), since the out parameter must be
                // assigned on every path.
                value = default(T);
                return false;
            }
        }

        public void Clear() 
        {
            lock (m_lock) 
            {
                m_queue.Clear();
            }
        }
    }
}
