namespace Fentera
{
    // What triggers an event listener: an event or the event manager.
    public interface IEventTriggerContext
    {
        /// <summary>
        /// The Unity object behind the context; EventManager returns itself.
        /// </summary>
        UnityEngine.Object Object { get; }
    }
}
