/*
 * Carries a job, its completion callback and its two flags through the job queues; deriving from
 * PriorityQueueNode lets it sit directly in HeapPriorityQueue and BlockingQueue.
 */
using Fentera.Jobs.Collections;

namespace Fentera.Jobs.Internal
{
    public class JobPackage : PriorityQueueNode
    {
        public JobPackage(IJob a_job, OnJobCompleteEvent a_completedEvent, bool a_returnOnMainThread, bool a_exceptionHandling)
        {
            Job = a_job;
            CompleteEvent = a_completedEvent;
            ExceptionHandling = a_exceptionHandling;
            ReturnOnMainThread = a_returnOnMainThread;
        }

        public IJob Job { get; private set; }

        public OnJobCompleteEvent CompleteEvent { get; private set; }

        public bool ReturnOnMainThread { get; private set; }

        public bool ExceptionHandling { get; private set; }
    }
}
