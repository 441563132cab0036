namespace Fentera.Jobs
{
    /// <summary>
    /// A piece of work run by the job queue; it can be aborted while it runs.
    /// </summary>
    public interface IJob
    {
        void Execute();
        void Abort();
    }

    /// <summary>
    /// Job body given a flag by reference, which it can check to stop early.
    /// </summary>
    public delegate void AbortableJobDelegate(ref bool a_isAborted);

    public delegate void OnJobCompleteEvent(IJob a_job);
}
