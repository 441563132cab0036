using NodeCanvas.Framework;

// An action task whose agent is a spice (through a SpiceLink).
public abstract class BaseSpiceTask : ActionTask<SpiceLink>
{
    /// <summary>
    /// Null when the task has no agent; otherwise whatever the link resolves to.
    /// </summary>
    public Spice SpiceAgent
    {
        get
        {
            SpiceLink spiceLink = agentObject;
            return spiceLink == null ? null : spiceLink.Resolve();
        }
    }
}
