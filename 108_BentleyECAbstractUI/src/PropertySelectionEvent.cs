using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Propety selection event
    /// </summary>
    public class PropertySelectionEvent : AUIEvent
        {
        /// <summary>
        /// Application key
        /// </summary>
        [System.CLSCompliant (false)]
        public static readonly string ApplicationKey = "Bentley.EC.AbstractUI.PropertySelectionEvent";
        /// <summary>
        /// Key value
        /// </summary>
        [System.CLSCompliant (false)]
        public new const int EventCodeKey = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">Active ECSession</param>
        /// <param name="source">The event source</param>
        /// <param name="eventHub">The event hub this event will be published to</param>
        /// <param name="connection">Connection for this event</param>
        /// <param name="className">Selected class displayed label</param>
        /// <param name="accessor">Selected accessor</param>
        public PropertySelectionEvent (ECSession session, object source, object eventHub, RepositoryConnection connection, string className, string accessor)
            : base (session, source, eventHub, connection)
            {
            // Both values stay settable after construction, so a listener can overwrite what later
            // listeners see.
            ClassName = className;
            Accessor = accessor;
            }

        /// <summary>
        /// Identifies the application to which the event applies.  To allow tracking of events from 
        /// which applications were processed.  Static key defined in the class.
        /// </summary>
        public override string Application { get { return ApplicationKey; } }

        /// <summary>
        /// The ID of this event.  Publishers of this event can use multiple event ID's as long 
        /// as there is an event listener for each ID.  Static key defined in the class.
        /// </summary>
        public override int EventCode { get { return EventCodeKey; } }

        /// <summary>
        /// Property identifying selected class
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// Property identifying selected accessor
        /// </summary>
        public string Accessor { get; set; }
        }
    }
