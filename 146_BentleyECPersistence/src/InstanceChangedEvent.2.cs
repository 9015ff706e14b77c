using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Extensibility;
using Bentley.GeometryNET;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.Collections;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// A class to the interact with the <see cref="IECInstance"/> changed event.
    /// </summary>
    public class InstanceChangedEvent : ECEvent
        {
        /// <summary>
        /// Constant event key for an <see cref="IECInstance"/> changed event.
        /// </summary>
        public const int EventCodeKey = 1;

        /// <summary>
        /// Constant application key for an <see cref="IECInstance"/> changed event.
        /// </summary>
        public static readonly string ApplicationKey = "Bentley.EC.Persistence.InstanceChangedEvent";

        /// <summary>
        /// Source and arguments are stored without null checks and may be null.
        /// </summary>
        private object m_source;
        private InstanceChangedEventArguments m_args;

        public InstanceChangedEvent(InstanceChangedEventArguments args, object source)
            {
            m_source = source;
            m_args = args;
            }

        /// <summary>
        /// Gets the const application key for an <see cref="IECInstance"/> changed event.
        /// </summary>
        public override string Application
            {
            // All three instance event types return this same application key and are told apart
            // only by EventCode.
            get { return InstanceChangedEvent.ApplicationKey; }
            }

        /// <summary>
        /// Gets the const event key for an <see cref="IECInstance"/> changed event.
        /// </summary>
        public override int EventCode
            {
            // Changed is 1, preview is 0 and changing is 2; listeners match on these codes.
            get { return InstanceChangedEvent.EventCodeKey; }
            }

        public object Source
            {
            get { return m_source; }
            }

        public InstanceChangedEventArguments Arguments
            {
            get { return m_args; }
            }
        }
    }
