using System.Collections.Generic;

namespace Fentera.Jobs.Collections
{
    /// <summary>
    /// A queue that hands out its nodes by priority.
    /// </summary>
    public interface IPriorityQueue<T> : IEnumerable<T> where T : PriorityQueueNode
    {
        int Count { get; }
        int MaxSize { get; }
        T First { get; }

        void Clear();
        bool Contains(T a_node);
        /// <summary>
        /// Priority is a double, and its ordering is left to the implementation.
        /// </summary>
        void Enqueue(T a_node, double a_priority);
        T Dequeue();
        void UpdatePriority(T a_node, double a_priority);
        void Remove(T a_node);
    }
}
