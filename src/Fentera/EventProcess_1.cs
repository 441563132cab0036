/*
 * A process that also carries a config of type T, fixed at construction; ConfigType gives T
 * without an instance.
 */
namespace Fentera
{
    public class EventProcess<T> : EventProcess
       where T : EventConfig
    {
        private T m_config = null;

        public static System.Type ConfigType { get { return typeof(T); } }

        public T Config { get { return m_config; } }

        public EventProcess(Event a_event, IEventListener a_listener, T a_config) : base(a_event, a_listener)
        {
            m_config = a_config;
        }
    }
}
