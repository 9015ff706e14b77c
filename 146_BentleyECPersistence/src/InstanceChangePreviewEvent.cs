using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
{
    /// <summary>
    /// A class to react before an <see cref="IECInstance"/> has been changed to the database.  This can also be issued
    /// before deleting an instance if the instance is linking to a document.
    /// </summary>
    public class InstanceChangePreviewEvent : ECEvent
    {
        /// <summary>
        /// Constant event key for an <see cref="IECInstance"/> preview event.
        /// </summary>
        public const int EventCodeKey = 0;

        /// <summary>
        /// Constant application key for an <see cref="IECInstance"/> preview event.
        /// </summary>
        public static readonly string ApplicationKey = "Bentley.EC.Persistence.InstanceChangedEvent";

        /// <summary>
        /// Source and arguments are stored without null checks and may be null.
        /// </summary>
        private object m_source;
        private InstanceChangePreviewEventArguments m_args;

        public InstanceChangePreviewEvent(InstanceChangePreviewEventArguments args, object source)
        {
            m_source = source;
            m_args = args;
        }

        /// <summary>
        /// Gets the const application key for an <see cref="IECInstance"/> changed event.
        /// </summary>
        public override string Application
        {
            // This key is the same string the changed and changing events use, so EventCode is
            // what separates this event.
            get { return InstanceChangePreviewEvent.ApplicationKey; }
        }

        /// <summary>
        /// Gets the const event key for an <see cref="IECInstance"/> changed event.
        /// </summary>
        public override int EventCode
        {
            // Code 0 marks the preview event, which is raised before the change is written.
            get { return InstanceChangePreviewEvent.EventCodeKey; }
        }

        public object Source
        {
            get { return m_source; }
        }

        public InstanceChangePreviewEventArguments Arguments
        {
            get { return m_args; }
        }
    }
}
