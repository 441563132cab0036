using System;
using System.Collections;
using System.Collections.Generic;

namespace Fentera.Jobs.Collections
{
    // A priority queue intended for storing values in a specific order (first needed = first out).
    // Slimmed down for the purpose of the job queue.
    // Assumes bounded length for generality (i.e. will not reallocate)

    public sealed class HeapPriorityQueue<T> : IPriorityQueue<T> where T : PriorityQueueNode
    {
        /// <summary>
        /// m_nodes is 1-based and slot 0 stays null, so the parent of i is i / 2 and its children
        /// are 2i and 2i + 1. For example, slot 5 has parent 2 and children 10 and 11.
        /// </summary>
        private int m_numNodes;
        private readonly T[] m_nodes;
        /// <summary>
        /// This counter stamps InsertionIndex so equal priorities come out first-in-first-out.
        /// </summary>
        private long m_numNodesEverEnqueued;

        /// <summary>
        /// Instantiate a new Priority Queue
        /// </summary>
        /// <param name="a_maxNodes">The max nodes ever allowed to be enqueued (going over this will cause undefined behavior)</param>
        public HeapPriorityQueue(int a_maxNodes)
        {
            m_numNodes = 0;
            // There is one extra slot because index 0 is unused: a_maxNodes 10 allocates 11.
            m_nodes = new T[a_maxNodes + 1];
            m_numNodesEverEnqueued = 0;
        }

        /// <summary>
        /// Returns the number of nodes in the queue.
        /// </summary>
        public int Count
        {
            get
            {
                return m_numNodes;
            }
        }

        /// <summary>
        /// Returns the maximum number of items that can be enqueued at once in this queue.  Once you hit this number (ie. once Count == MaxSize),
        /// attempting to enqueue another item will cause undefined behavior.  O(1)
        /// </summary>
        public int MaxSize
        {
            get
            {
                return m_nodes.Length - 1;
            }
        }

        /// <summary>
        /// Removes every node from the queue. O(n)
        /// </summary>
        public void Clear()
        {
            Array.Clear(m_nodes, 1, m_numNodes);
            m_numNodes = 0;
        }

        /// <summary>
        /// Returns (in O(1)!) whether the given node is in the queue.  O(1)
        /// </summary>
        public bool Contains(T a_node)
        {
            // A never-enqueued node has QueueIndex 0, and slot 0 is always null, so the result is
            // false. The reference check also rejects a removed node whose old slot now holds
            // another node.
            return (m_nodes[a_node.QueueIndex] == a_node);
        }

        /// <summary>
        /// Enqueue a node to the priority queue.  Lower values are placed in front. Ties are broken by first-in-first-out.
        /// </summary>
        public void Enqueue(T a_node, double a_priority)
        {
            // There is no capacity check, so enqueueing past MaxSize throws
            // IndexOutOfRangeException. Priority and InsertionIndex must be set before CascadeUp
            // compares them.
            a_node.Priority = a_priority;
            m_numNodes++;
            m_nodes[m_numNodes] = a_node;
            a_node.QueueIndex = m_numNodes;
            a_node.InsertionIndex = m_numNodesEverEnqueued++;
            CascadeUp(m_nodes[m_numNodes]);
        }

        /// <summary>
        /// This keeps the invariant m_nodes[n.QueueIndex] == n for both nodes.
        /// </summary>
        private void Swap(T a_node1, T a_node2)
        {
            //Swap the nodes.
            m_nodes[a_node1.QueueIndex] = a_node2;
            m_nodes[a_node2.QueueIndex] = a_node1;

            //Swap their indicies
            int temp = a_node1.QueueIndex;
            a_node1.QueueIndex = a_node2.QueueIndex;
            a_node2.QueueIndex = temp;
        }

        private void CascadeUp(T a_node)
        {
            //aka Heapify-up
            int parent = a_node.QueueIndex / 2;
            while (parent >= 1)
            {
                T parentNode = m_nodes[parent];
                // The node stops below the first parent that outranks it. A newer node with an
                // equal priority therefore stays under the older one.
                if (HasHigherPriority(parentNode, a_node))
                    break;

                //Node has lower priority value, so move it up the heap.
                Swap(a_node, parentNode);

                parent = a_node.QueueIndex / 2;
            }
        }

        private void CascadeDown(T a_node)
        {
            //aka Heapify-down
            T newParent;
            // Children move up into the hole instead of swapping at every level. a_node is written
            // once, at its final index.
            int finalQueueIndex = a_node.QueueIndex;
            while (true)
            {
                newParent = a_node;
                // For example, slot 3 has children 6 and 7. A left index past m_numNodes means the
                // node is a leaf.
                int childLeftIndex = 2 * finalQueueIndex;

                // Check if the left-child is higher-priority than the current node
                if (childLeftIndex > m_numNodes)
                {
                    // This could be placed outside the loop, but then we'd have to check newParent != node twice
                    a_node.QueueIndex = finalQueueIndex;
                    m_nodes[finalQueueIndex] = a_node;
                    break;
                }

                T childLeft = m_nodes[childLeftIndex];
                if (HasHigherPriority(childLeft, newParent))
                {
                    newParent = childLeft;
                }

                // Check if the right-child is higher-priority than either the current node or the left child
                int childRightIndex = childLeftIndex + 1;
                if (childRightIndex <= m_numNodes)
                {
                    T childRight = m_nodes[childRightIndex];
                    if (HasHigherPriority(childRight, newParent))
                    {
                        newParent = childRight;
                    }
                }

                // If either of the children has higher (smaller) priority, swap and continue cascading
                if (newParent != a_node)
                {
                    //Move new parent to its new parent index. node is stale, but will take newParent's place after the loop.
                    m_nodes[finalQueueIndex] = newParent;

                    int temp = newParent.QueueIndex;
                    newParent.QueueIndex = finalQueueIndex;
                    finalQueueIndex = temp;
                }
                else
                {
                    // See note above
                    a_node.QueueIndex = finalQueueIndex;
                    m_nodes[finalQueueIndex] = a_node;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true if 'higher' has higher priority than 'lower', false otherwise.
        /// Note that calling HasHigherPriority(node, node) (ie. both arguments the same node) will return false.
        /// </summary>
        private bool HasHigherPriority(T a_higher, T a_lower)
        {
            // A smaller Priority wins, and equal priorities fall back to the smaller
            // InsertionIndex. For example, (2.0, #5) beats (2.0, #7), so two distinct queued nodes
            // never tie.
            return (a_higher.Priority < a_lower.Priority ||
                (a_higher.Priority == a_lower.Priority && a_higher.InsertionIndex < a_lower.InsertionIndex));
        }

        /// <summary>
        /// Removes the head of the queue (node with minimum priority; ties are broken by order of insertion), and returns it.
        /// </summary>
        public T Dequeue()
        {
            // On an empty queue slot 1 is null and Remove throws NullReferenceException, so check
            // Count first.
            T returnMe = m_nodes[1];
            Remove(returnMe);
            return returnMe;
        }

        /// <summary>
        /// Returns the head of the queue, without removing it (use Dequeue() for that).
        /// </summary>
        public T First
        {
            get
            {
                // This is null when the queue is empty.
                return m_nodes[1];
            }
        }

        /// <summary>
        /// This method must be called on a node every time its priority changes while it is in the queue.
        /// </summary>
        public void UpdatePriority(T a_node, double a_priority)
        {
            // The node must currently be in this queue, because nothing here checks that.
            a_node.Priority = a_priority;
            OnNodeUpdated(a_node);
        }

        private void OnNodeUpdated(T a_node)
        {
            //Bubble the updated node up or down as appropriate
            int parentIndex = a_node.QueueIndex / 2;
            // For the root, parentIndex is 0 and parentNode is null. The parentIndex > 0 test must
            // stay first so HasHigherPriority never receives null.
            T parentNode = m_nodes[parentIndex];

            if (parentIndex > 0 && HasHigherPriority(a_node, parentNode))
            {
                CascadeUp(a_node);
            }
            else
            {
                //Note that CascadeDown will be called if parentNode == node (that is, node is the root)
                CascadeDown(a_node);
            }
        }

        /// <summary>
        /// Removes a node from the queue.
        /// </summary>
        public void Remove(T a_node)
        {
            if (!Contains(a_node))
                return;

            // This handles the only node, which Contains has already shown to be at slot 1.
            if (m_numNodes <= 1)
            {
                m_nodes[1] = null;
                m_numNodes = 0;
                return;
            }

            //Make sure the node is the last node in the queue
            bool wasSwapped = false;
            T formerLastNode = m_nodes[m_numNodes];
            // The removed node is moved to the last slot so slots 1..m_numNodes stay gap-free.
            if (a_node.QueueIndex != m_numNodes)
            {
                // Swap the node with the last node
                Swap(a_node, formerLastNode);
                wasSwapped = true;
            }

            m_numNodes--;
            // Nulling the slot makes Contains return false for the removed node.
            m_nodes[a_node.QueueIndex] = null;

            if (wasSwapped)
            {
                //Now bubble formerLastNode (which is no longer the last node) up or down as appropriate
                OnNodeUpdated(formerLastNode);
            }
        }

        /// <summary>
        /// <b>Should not be called in production code.</b>
        /// Checks to make sure the queue is still in a valid state.  Used for testing/debugging the queue.
        /// </summary>
        public bool IsValidQueue()
        {
            // This scans the whole array, so it costs O(MaxSize). It depends on Remove and Clear
            // nulling vacated slots.
            for (int i = 1; i < m_nodes.Length; i++)
            {
                if (m_nodes[i] != null)
                {
                    int childLeftIndex = 2 * i;
                    if (childLeftIndex < m_nodes.Length && m_nodes[childLeftIndex] != null && HasHigherPriority(m_nodes[childLeftIndex], m_nodes[i]))
                        return false;

                    int childRightIndex = childLeftIndex + 1;
                    if (childRightIndex < m_nodes.Length && m_nodes[childRightIndex] != null && HasHigherPriority(m_nodes[childRightIndex], m_nodes[i]))
                        return false;
                }
            }
            return true;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Nodes are yielded in array (heap) order, not in priority order.
            for (int i = 1; i <= m_numNodes; i++)
                yield return m_nodes[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
