using System;

namespace Fentera.Jobs
{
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
