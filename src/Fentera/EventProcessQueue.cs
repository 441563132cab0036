/*
 * Runs an event's listeners one at a time. Init wraps each listener in a process from
 * CreateProcess and queues it, and each Update either starts the next process or ticks the current
 * one. When a process completes, the queue clears it and updates again at once, so the next
 * process starts in the same call chain. The queue is alive while a process is running or waiting.
 * Subclasses can hold back starts through Ready or drop the waiting processes through AgentIsValid
 * and Abort. EndQueue runs the callback given to Init with the queue's agent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;

namespace Fentera
{
    public abstract class EventProcessQueue
    {
        protected NodeCanvas.Framework.Agent m_agent;

        public NodeCanvas.Framework.Agent Agent { get { return m_agent; } }
        public abstract void Update();
        public abstract void EndQueue();
        public abstract bool Alive { get; }
        public abstract string GetDebugInfo();
    }

    public abstract class EventProcessQueue<T> : EventProcessQueue
       where T : EventProcess
    {
        private T m_currentProcess;
        private Action<NodeCanvas.Framework.Agent> m_callback;

        /// <summary>
        /// Receives the full listener list along with the single listener being wrapped.
        /// </summary>
        protected abstract T CreateProcess(Event a_event, IEventListener a_listener, List<IEventListener> a_sourceList);

        private Queue<T> m_processes = new Queue<T>();

        protected virtual bool Ready { get { return true; } }
        protected virtual bool AgentIsValid { get { return true; } }

        public T CurrentProcess { get { return m_currentProcess; } }
        public Queue<T> Processes { get { return m_processes; } }
        /// <summary>
        /// Stays true until the last process has been dequeued and has completed.
        /// </summary>
        public override bool Alive { get { return m_currentProcess != null || m_processes.Count > 0; } }

        public override void Update()
        {
            if (CurrentProcess == null)
            {
                // An invalid agent drops only the waiting processes, and this check runs only when
                // no process is current.
                if (!AgentIsValid)
                {
                    Abort();
                }
                // While Ready is false nothing starts; the queue stays alive and is retried on the
                // next Update.
                if (m_processes.Count > 0 && Ready)
                {
                    NextProcess();
                }
            }
            else
            {
                CurrentProcess.Update();
            }
        }

        public override void EndQueue()
        {
            if (m_callback != null)
            {
                m_callback(m_agent);
            }
        }

        public void Init(Event a_event, NodeCanvas.Framework.Agent a_agent, List<IEventListener> a_listeners, Action<NodeCanvas.Framework.Agent> a_callback)
        {
            m_agent = a_agent;

            foreach (IEventListener listener in a_listeners)
            {
                m_processes.Enqueue(CreateProcess(a_event, listener, a_listeners));
            }
            m_callback = a_callback;
        }

        private void NextProcess()
        {
            // Set before Execute, because a process can complete synchronously and
            // OnCurrentProcessComplete then clears it.
            m_currentProcess = m_processes.Dequeue();
            CurrentProcess.Execute(m_agent, OnCurrentProcessComplete);
        }

        protected virtual void OnCurrentProcessComplete(EventProcess a_eventProcess, bool a_success)
        {
            // Clearing first makes the recursive Update take the start-next branch. With nothing
            // left, Alive turns false and the owning Event ends the queue.
            ClearCurrentProcess();
            Update();
        }

        protected virtual void Abort()
        {
            m_processes.Clear();
        }

        private void ClearCurrentProcess()
        {
            m_currentProcess = null;
        }

        public override string GetDebugInfo()
        {
            // Empty when idle, which lets EventManager leave idle events out of bug reports.
            if (this.Processes.Count > 0 || this.CurrentProcess != null)
            {
                StringBuilder debugString = new StringBuilder();

                debugString.Append("\n\tCurrent Process: ").Append(CurrentProcess != null ? CurrentProcess.ToString() : "null");
                debugString.Append("\n\tAgent: ").Append(Agent.IsNull ? "null" : Agent.ToString());
                if (CurrentProcess != null)
                {
                    EventListener listener = CurrentProcess.Listener as EventListener;
                    if (listener != null && listener.ActionTask != null)
                    {
                        debugString.Append("\nCurrent Process Listener: \t")
                            .Append('(')
                            .Append(listener.ToString())
                            .Append(' ')
                            .Append(listener.ActionTask.ToString())
                            .Append(')')
                            .Append('\n');
                    }
                }

                if (this.Processes.Count > 0)
                {
                    debugString.Append("\n\tProcesses: ");
                    foreach (T process in this.Processes)
                    {
                        debugString.Append('\n')
                            .Append("\t\t")
                            .Append(process.ToString()).Append(' ');

                        EventListener listener = process.Listener as EventListener;
                        if (listener != null && listener.ActionTask != null)
                        {
                            debugString.Append('\t')
                                .Append('(')
                                .Append(listener.ToString())
                                .Append(' ')
                                .Append(listener.ActionTask.ToString())
                                .Append(')');
                        }
                    }
                }

                return debugString.ToString();
            }
            return string.Empty;
        }
    }
}
