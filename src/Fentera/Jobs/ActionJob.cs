/*
 * Wraps an Action as a job; Execute calls it and Abort does nothing, so it cannot be cancelled.
 */
using System;

namespace Fentera.Jobs
{
    using Action = System.Action;
    public class ActionJob : IJob
    {
        private Action m_action;

        public ActionJob(Action a_action)
        {
            m_action = a_action ;
        }

        public void Execute()
        {
            m_action();
        }

        public void Abort()
        {

        }
    }
}
