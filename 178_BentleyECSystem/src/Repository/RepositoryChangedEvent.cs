using Bentley.ECSystem.Extensibility;

namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// An event for informing users of repository object changes.
    /// </summary>
    public class RepositoryChangedEvent : ECEvent
        {
        /// <summary> Event Code Key. </summary>
        public const int EventCodeKey = 1;

        /// <summary> Global application key (matches namespace and class name). </summary>
        public static readonly string ApplicationKey = "Bentley.ECSystem.Repository.RepositoryChangedEvent";         
        /// <summary>
        /// Always null when raised by RepositoryChangeEventManager.
        /// </summary>
        private object m_source;
        private RepositoryChangedEventArguments m_args;

		/// <summary>
		/// Initialize new event with the source object.
		/// </summary>
		/// <param name="args"></param>
		/// <param name="source"></param>
		public RepositoryChangedEvent(RepositoryChangedEventArguments args, object source)      
            { 
            m_source = source;
            m_args = args;
            }

		/// <summary>
		/// The object that triggered the event.
		/// </summary>
		public object Source
            {
            get { return m_source; }
            }

		/// <summary>
		/// Arguments associated with the triggered event.
		/// </summary>
		public RepositoryChangedEventArguments Arguments
            {
            get { return m_args; }
            }
        
        public override string Application
            {
            get { return ApplicationKey; }
            }

        public override int EventCode
            {
            get { return EventCodeKey; }
            }
        }
    }
