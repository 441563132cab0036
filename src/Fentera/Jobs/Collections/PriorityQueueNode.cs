namespace Fentera.Jobs.Collections
{
    // A base class for Priority Nodes
    public class PriorityQueueNode
    {
        public double Priority { get; set; }
        public long InsertionIndex { get; set; }
        /// <summary>
        /// This is the 1-based heap slot written by HeapPriorityQueue. The default 0 never matches
        /// a stored node.
        /// </summary>
        public int QueueIndex { get; set; }
    }
}
