using System;

// One step of a Sequence: begun when the steps before it are done, calls back when it is done itself.
public interface ISequencable
{
    /// <summary>
    /// The step must call a_callback when done, or the steps after it never begin.
    /// </summary>
    void Begin(Action a_callback);
    bool IsValid();
}
