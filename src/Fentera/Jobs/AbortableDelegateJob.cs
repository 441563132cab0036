/*
 * Runs a delegate that receives this job's abort flag by reference, so the delegate can poll it
 * and stop once Abort sets it.
 */
namespace Fentera.Jobs
{
    public class AbortableDelegateJob : IJob
    {
        private AbortableJobDelegate m_jobDelegate;
        private bool m_isAborted;

        public AbortableDelegateJob(AbortableJobDelegate a_jobDelegate)
        {
            m_jobDelegate = a_jobDelegate;
        }

        public void Execute()
        {
            m_jobDelegate(ref m_isAborted);
        }

        public void Abort()
        {
            m_isAborted = true;
        }
    }
}
