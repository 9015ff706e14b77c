using System;
using System.Collections.Generic;
using System.Globalization;
using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.ECSystem.Repository
{
	/// <summary>
	/// Provides services needed to process <see cref="RepositoryChangeRecord"/>s.
	/// </summary>      
	public class RepositoryChangeEventManager
        {      
        /// <summary>
        /// Used when no logger is passed in, so every logging call below can run without a null
        /// check.
        /// </summary>
        private static readonly ILogger s_emptyLogger = new EmptyLogger();
        /// <summary>
        /// Sentinel for MaxChangesCount meaning changes accumulate until a caller triggers the
        /// event explicitly.
        /// </summary>
        private const int UNLIMITED_CACHE_SIZE = -1;
        /// <summary>
        /// Starts at an out-of-range severity cast from -4; callers set LoggingSeverity to pick the
        /// level the messages below are written at.
        /// </summary>
        private SEVERITY m_loggingSeverity = unchecked((SEVERITY)(-4));

        private RepositoryConnection m_connection;
        private RepositoryChangeEventOptions m_repositoryChangeEventOptions;
        private IList<RepositoryChangeRecord> m_repositoryChanges;        
        private ILogger m_logger;
        private string m_objectNameForLogger;
        private int m_maxChangesCount;
        private bool m_suppressEventTrigger; 

        /// <summary>
        /// The maximum number of change records that this object will let accumulate before automattically triggering a change event.
        /// </summary>
        public int MaxChangesCount
            {
            get { return m_maxChangesCount; }
            set { m_maxChangesCount = value; }
            }

        /// <summary>
        /// If this is set to true, then no events will be triggered in response to accumulated changes.
        /// </summary>
        public bool SuppressEventTrigger
            {
            get { return m_suppressEventTrigger; }
            set { m_suppressEventTrigger = value; }
            }
              
        /// <summary>
        /// This sets  <see cref="Bentley.Logging.SEVERITY"/> that will be used for writing log messages using the object internal logger.
        /// </summary>
        [CLSCompliant(false)]
        public SEVERITY LoggingSeverity
            {
            get { return m_loggingSeverity; }
            set { m_loggingSeverity = value; }
            }

        /// <summary>
        /// Gets the <see cref="RepositoryChangeEventOptions"/> of the connection used to create this object.
        /// </summary>
        public virtual RepositoryChangeEventOptions CurrentRepositoryChangeEventOptions
            {
            get
                {
                // A manager built without a connection has no options, so this returns null and
                // OnRepositoryChanged would fail dereferencing it.
                if (null == m_connection)
                    return null;

                // Options are looked up once and cached; later changes to the connection's
                // extended data options object are seen because the same instance is kept.
                if (null == m_repositoryChangeEventOptions)
                    {
                    m_repositoryChangeEventOptions = RepositoryChangeEventOptions.GetRepositoryChangeEventOptions(m_connection);                     
                    }

                return m_repositoryChangeEventOptions;
                }
            }

        /// <summary>
        /// Creates a new instance of a <see cref="RepositoryChangeEventManager"/>.
        /// </summary>
        /// <param name="connection"></param>
        public RepositoryChangeEventManager(RepositoryConnection connection)
            : this(connection, s_emptyLogger)
            {
            }

        /// <summary>
        /// Creates a new instance of a <see cref="RepositoryChangeEventManager"/>.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="logger"></param>
        [CLSCompliant(false)]
        public RepositoryChangeEventManager(RepositoryConnection connection, ILogger logger)
            {         
            // The connection is not null-checked here, but the creation log message below calls
            // connection.ToString() and throws on null.
            m_connection = connection; 
            m_logger = logger;
            // Every new manager starts unlimited, so no automatic trigger happens until
            // MaxChangesCount is set.
            m_maxChangesCount = UNLIMITED_CACHE_SIZE;
            m_objectNameForLogger = GetType().Name;
            m_repositoryChanges = new List<RepositoryChangeRecord>();

            m_logger.message(m_loggingSeverity, m_objectNameForLogger + ": " + m_objectNameForLogger + " was created for connection: " + connection.ToString());
            }

        /// <summary>
        /// If change tracking is set to ListenToRepositoryChangeEvents then a record is added to our internal change cache, and we check if it is time to call TriggerRepositoryChangedEvent.
        /// </summary>
        /// <param name="identifier"></param>
        public virtual void OnRepositoryChanged(RepositoryIdentifier identifier)
            {        
            // When no options value on the connection listens, the change is dropped, not cached.
            if (!CurrentRepositoryChangeEventOptions.ListenToRepositoryChangeEvents)
                {
                return;
                }

            m_logger.message(m_loggingSeverity, m_objectNameForLogger + ".OnRepositoryChanged: A RepositoryChangedRecord is being added to the cache.");

            RepositoryChangeRecord repositoryChangeRecord = new RepositoryChangeRecord(identifier);

            m_repositoryChanges.Add(repositoryChangeRecord);

            // Passes Do because it is the only classification TriggerRepositoryChangedEvent
            // accepts; any other throws.
            CheckForMaxChangesCount(RepositoryChangeClassification.Do);
            }

        /// <summary>
        /// Clear our internal cache.  This is available, but is never called internally, so must be called from outside this object if it is desired behavior.
        /// </summary>
        public virtual void Clear()
            {
            m_repositoryChanges.Clear();
            m_logger.message(m_loggingSeverity, m_objectNameForLogger + ": all cached records were cleared.");
            }

        /// <summary>
        /// Call this to check if it is time to call TriggerRepositoryChangedEvent, and call it if it is.
        /// </summary>
        /// <param name="changeClassification"></param>
        public virtual void CheckForMaxChangesCount(RepositoryChangeClassification changeClassification)
            {
            // With the unlimited sentinel the cache only empties through an explicit trigger or
            // Clear.
            if (UNLIMITED_CACHE_SIZE == MaxChangesCount)
                {
                return;
                }

            bool originalSetting = SuppressEventTrigger;
            try
                {
                // Suppression is lifted for the count check so reaching the limit always fires,
                // then restored even if a handler throws.
                SuppressEventTrigger = false;

                // With MaxChangesCount 3, the third added record fires the event and the cache
                // empties; a value of 0 or below other than -1 fires on every call.
                if (MaxChangesCount <= m_repositoryChanges.Count)
                    {
                    TriggerRepositoryChangedEvent(changeClassification);
                    }
                }
            finally
                {
                SuppressEventTrigger = originalSetting;
                }
            }

        /// <summary>
        /// Trigger the change notice event for the specified classification - unless track changes is disabled or SuppressEventTrigger is being respected.
        /// </summary>
        /// <param name="changeClassification"></param>
        public virtual void TriggerRepositoryChangedEvent(RepositoryChangeClassification changeClassification)
            {
            // Suppressed calls return before the switch, so even an unsupported classification
            // does not throw while suppressed.
            if (SuppressEventTrigger)
                return;

            switch (changeClassification)
                {
                case RepositoryChangeClassification.Do:
                    // An empty cache raises no event, so repeated triggers are harmless.
                    if (0 < m_repositoryChanges.Count)
                        {
                        try
                            {
                            TriggerChangedEvent(changeClassification, m_repositoryChanges);
                            }
                        finally
                            {
                            // The cache is cleared even when an event handler throws, so the same
                            // records are never reported twice.
                            m_repositoryChanges.Clear();
                            }
                        }
                    break;
                default:
                    throw ThrowingPolicy.Apply(new ProgrammerException("Unsupported event type: " + changeClassification.ToString()));
                }
            }

        /// <summary>
        /// This is the actual code that triggers the change notice event.
        /// </summary>
        /// <param name="changeClassification"></param>
        /// <param name="repositoryChangeRecords"></param>
        public virtual void TriggerChangedEvent(RepositoryChangeClassification changeClassification, ICollection<RepositoryChangeRecord> repositoryChangeRecords)
            {
            // Guards the string concatenation so the message is only built when this severity
            // would be written.
            if (m_logger.isSeverityEnabled(m_loggingSeverity))
                {
                m_logger.message(m_loggingSeverity, m_objectNameForLogger + ": Triggering " + changeClassification.ToString() + " event with " + repositoryChangeRecords.Count.ToString(CultureInfo.InvariantCulture) + " RepositoryChangeRecords.");
                }

            // Handlers get a separate list, so clearing the cache afterwards does not empty the
            // records they were given.
            IList<RepositoryChangeRecord> notifiableRecords = new List<RepositoryChangeRecord>(repositoryChangeRecords);

            RepositoryChangedEventArguments args = new RepositoryChangedEventArguments(m_connection, changeClassification, notifiableRecords);
            // The event source is null; handlers identify the origin through the arguments'
            // connection.
            RepositoryChangedEvent eventObject = new RepositoryChangedEvent(args, null);

            eventObject.Trigger(false);
            }
        }
    }
