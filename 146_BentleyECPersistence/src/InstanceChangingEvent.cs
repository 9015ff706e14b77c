using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
{
    /// <summary>
    /// A class to the interact with the <see cref="IECInstance"/> changed event.
    /// </summary>
    public class InstanceChangingEvent : ECEvent
    {
        /// <summary>
        /// Constant event key for an <see cref="IECInstance"/> changing event.
        /// </summary>
        public const int EventCodeKey = 2;

        /// <summary>
        /// Constant application key for an <see cref="IECInstance"/> changing event.
        /// </summary>
        public static readonly string ApplicationKey = "Bentley.EC.Persistence.InstanceChangedEvent";

        /// <summary>
        /// Source and arguments are stored without null checks and may be null.
        /// </summary>
        private object m_source;
        private InstanceChangingEventArguments m_args;

        public InstanceChangingEvent(InstanceChangingEventArguments args, object source)
        {
            m_source = source;
            m_args = args;
        }

        /// <summary>
        /// Gets the const application key for an <see cref="IECInstance"/> changed event.
        /// </summary>
        public override string Application
        {
            // The application key matches the changed and preview events, so EventCode tells this
            // event apart.
            get { return InstanceChangingEvent.ApplicationKey; }
        }

        /// <summary>
        /// Gets the const event key for an <see cref="IECInstance"/> changed event.
        /// </summary>
        public override int EventCode
        {
            // Code 2 marks the changing event, raised while the change takes place.
            get { return InstanceChangingEvent.EventCodeKey; }
        }

        public object Source
        {
            get { return m_source; }
        }

        public InstanceChangingEventArguments Arguments
        {
            get { return m_args; }
        }
    }
}
