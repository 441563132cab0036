using System.Collections.Generic;
using NodeCanvas.Framework;

// Anything that holds tasks of its own (an event listener, a meta modifier, a task with sub-tasks):
// Card.GetAllTasks gathers them.
public interface ITaskHolder
{
    /// <summary>
    /// Only this holder's own tasks; proxies lead on to further holders.
    /// </summary>
    IEnumerable<Task> Tasks { get; }
}
