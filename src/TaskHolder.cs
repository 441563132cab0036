/*
 * Stores a task of type T, and the untyped task property shares it, casting on set.
 */
using UnityEngine;
using NodeCanvas.Framework;

public class TaskHolder<T> : ITaskAssignable<T>, ITaskAssignable where T : Task
{

    public T Task;


    public Task task
    {
        get { return Task; }
        set { Task = (T)value; }
    }
}
