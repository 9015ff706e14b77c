using System;
using System.Collections.Generic;
using Bentley.ECSystem.Repository;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// This class holds the settings for instance change events 
    /// </summary>
    public class InstanceChangeEventOptionsValues
        {
        /// <summary>
        /// Every flag starts false, so a new listener entry receives no events until it opts in.
        /// </summary>
        private bool m_listenToInstanceChangeEvents;
        private bool m_listenToInstanceChangePreviewEvents;
        private bool m_listenToInstanceChangingEvents;
        private bool m_listenToResourceChangeEvents;
        private bool m_listenToUndoRedoEvents;
        private bool m_listenToDependencyEvents;
        private bool m_includeInstanceInEvents;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public InstanceChangeEventOptionsValues ()
            {
            }

        /// <summary>
        /// Returns whether or not the listener wants to listen to <see cref="InstanceChangedEvent"/> 
        /// </summary>
        public bool ListenToInstanceChangeEvents
            {
            get { return m_listenToInstanceChangeEvents; }
            set { m_listenToInstanceChangeEvents = value; }
            }

        /// <summary>
        /// Returns whether or not the listener wants to listen to <see cref="InstanceChangePreviewEvent"/>.
        /// </summary>
        public bool ListenToInstanceChangePreviewEvents
            {
            get { return m_listenToInstanceChangePreviewEvents; }
            set { m_listenToInstanceChangePreviewEvents = value; }
            }

        /// <summary>
        /// Returns whether or not the listener wants to listen to <see cref="InstanceChangingEvent"/>.
        /// </summary>
        public bool ListenToInstanceChangingEvents
            {
            get { return m_listenToInstanceChangingEvents; }
            set { m_listenToInstanceChangingEvents = value; }
            }

        /// <summary>
        /// Returns whether or not the listener wants to listen to <see cref="RepositoryResourceChangeEvent"/>.
        /// </summary>
        public bool ListenToResourceChangeEvents
            {
            get { return m_listenToResourceChangeEvents; }
            set { m_listenToResourceChangeEvents = value; }
            }

        /// <summary>
        /// Returns whether or not the listener wants to listen to <see cref="RepositoryResourceUndoEvent"/>
        /// and <see cref="RepositoryResourceRedoEvent"/>.
        /// </summary>
        public bool ListenToUndoRedoEvents
            {
            get { return m_listenToUndoRedoEvents; }
            set { m_listenToUndoRedoEvents = value; }
            }

        /// <summary>
        /// Returns whether or not the listener wants to listen to changes on instances that are dependents of  a logical controlled repository.
        /// </summary>
        public bool ListenToDependencyEvents
        {
            get { return m_listenToDependencyEvents; }
            set { m_listenToDependencyEvents = value; }
        }

        /// <summary>
        /// Returns whether or not the listener wants the instance to be supplied as part of the event information and not required to look up through the
        /// connection to get instance information.
        /// </summary>
        public bool IncludeInstanceInEvents
            {
            get { return m_includeInstanceInEvents; }
            set { m_includeInstanceInEvents = value; }
            }


        }

    /// <summary>
    /// A structure that returns the option flags for a given <see cref="RepositoryConnection"/>.  Listeners
    /// will serialize their settings for future reference.  In addition if a listener is listening to an 
    /// instance change event that is related to a dependent schema, holder and property it will automatically
    /// set whether or not that listener desires to listen to dependency change events using <see cref="ListenToDependencyEvents"/>.
    /// </summary>
    public class InstanceChangeEventOptions
        : NamedValueAccessor<InstanceChangeEventOptions, InstanceChangeEventOptions>
        {
        /// <summary>
        /// Holds one settings object per listener id; each aggregate property is true when at least
        /// one listener has its flag set.
        /// </summary>
        private IDictionary<string, InstanceChangeEventOptionsValues> m_optionsById;

        /// <summary>
        /// The constructor is private; GetInstanceChangeEventOptions creates the single instance
        /// stored on each connection.
        /// </summary>
        private  InstanceChangeEventOptions()
            {
            m_optionsById = new Dictionary<string, InstanceChangeEventOptionsValues>();
            }

        /// <summary>
        /// Returns whether or not any listener desires to be invoked for <see cref="InstanceChangedEvent"/>.
        /// </summary>
        public bool ListenToInstanceChangeEvents
            {
                get
                {
                // With no listeners registered this returns false, the same result as when none
                // has the flag set.
                if (m_optionsById.Keys.Count > 0)
                    {
                    foreach (InstanceChangeEventOptionsValues values in m_optionsById.Values)
                        {
                        if (values.ListenToInstanceChangeEvents)
                            {
                            return true;
                            }
                        }
                    }

                // False means no registered listener wants changed events.
                return false;
                }
            }

        /// <summary>
        /// Returns whether or not any listener desires to be invoked for <see cref="InstanceChangePreviewEvent"/>.
        /// </summary>
        public bool ListenToInstanceChangePreviewEvents
            {
            get
                {
                if (m_optionsById.Keys.Count > 0)
                    {
                    foreach (InstanceChangeEventOptionsValues values in m_optionsById.Values)
                        {
                        if (values.ListenToInstanceChangePreviewEvents)
                            {
                            return true;
                            }
                        }
                    }

                return false;
                }
            }

        /// <summary>
        /// Returns whether or not any listener desires to be invoked for <see cref="InstanceChangingEvent"/>.
        /// </summary>
        public bool ListenToInstanceChangingEvents
            {
            get
                {
                if (m_optionsById.Keys.Count > 0)
                    {
                    foreach (InstanceChangeEventOptionsValues values in m_optionsById.Values)
                        {
                        if (values.ListenToInstanceChangingEvents)
                            {
                            return true;
                            }
                        }
                    }

                return false;
                }
            }

        /// <summary>
        /// Returns whether or not any listener desires to be invoked for <see cref="RepositoryResourceChangeEvent"/>.
        /// </summary>
        public bool ListenToResourceChangeEvents
            {
            get
                {
                if (m_optionsById.Keys.Count > 0)
                    {
                    foreach (InstanceChangeEventOptionsValues values in m_optionsById.Values)
                        {
                        if (values.ListenToResourceChangeEvents)
                            {
                            return true;
                            }
                        }
                    }

                return false;
                }
            }

        /// <summary>
        /// Returns whether or not any listener desires to be invoked for <see cref="RepositoryResourceUndoEvent"/> or
        /// <see cref="RepositoryResourceRedoEvent"/>.
        /// </summary>
        public bool ListenToUndoRedoEvents
            {
            get
                {
                if (m_optionsById.Keys.Count > 0)
                    {
                    foreach (InstanceChangeEventOptionsValues values in m_optionsById.Values)
                        {
                        if (values.ListenToUndoRedoEvents)
                            {
                            return true;
                            }
                        }
                    }

                return false;
                }
            }

        /// <summary>
        /// Returns whether or not any listener desires to listen to dependency changes.
        /// </summary>
        public bool ListenToDependencyEvents
            {
            get
                {
                if (m_optionsById.Keys.Count > 0)
                    {
                    foreach (InstanceChangeEventOptionsValues values in m_optionsById.Values)
                        {
                        if (values.ListenToDependencyEvents)
                            {
                            return true;
                            }
                        }
                    }

                return false;
                }
            }

        /// <summary>
        /// Returns whether or not any listener desires to have the <see cref="IECInstance"/> in the supplied event arguments or only get the 
        /// dependent arguments to query against the connection itself. 
        /// </summary>
        public bool IncludeInstanceInEvents
            {
            get
                {
                // One listener asking for the instance is enough for it to be supplied to all
                // listeners.
                if (m_optionsById.Keys.Count > 0)
                    {
                    foreach (InstanceChangeEventOptionsValues values in m_optionsById.Values)
                        {
                        if (values.IncludeInstanceInEvents)
                            {
                            return true;
                            }
                        }
                    }

                return false;
                }
            }

        /// <summary>
        /// Retrieves settings for the supplied listener id.  If there are no settings for that listener id, it adds
        /// the appropriate mappings. The id prefix must match the clsid (class id assigned) in XML to properly identify
        /// itself.
        /// </summary>
        /// <param name="listenerId"></param>
        /// <returns></returns>
        public InstanceChangeEventOptionsValues GetInstanceChangeEventOptionsById (string listenerId)
            {
            // An empty id is rejected in the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty (listenerId))
                {
                throw ThrowingPolicy.Apply<ArgumentNullException> (new ArgumentNullException ("listenerId"));
                }

            InstanceChangeEventOptionsValues returnValue;
            // A missing id gets default settings with all flags false, added and returned, so
            // callers can set flags on the returned object directly.
            if (!m_optionsById.TryGetValue (listenerId, out returnValue))
                {
                returnValue = new InstanceChangeEventOptionsValues ();
                m_optionsById.Add (listenerId, returnValue);
                }

            return returnValue;
            }

        /// <summary>
        /// Associated the settings for a given listener with the settings.  
        /// </summary>
        /// <param name="listenerId"></param>
        /// <param name="eventOptionsValues"></param>
        public void SetInstanceChangeEventOptionsById (string listenerId, InstanceChangeEventOptionsValues eventOptionsValues)
            {
            if (string.IsNullOrEmpty (listenerId))
                {
                throw ThrowingPolicy.Apply<ArgumentNullException> (new ArgumentNullException ("listenerId"));
                }

            if (eventOptionsValues == null)
                {
                throw ThrowingPolicy.Apply<ArgumentNullException> (new ArgumentNullException ("eventOptionsValues"));
                }

            // An existing entry for the id is replaced rather than merged.
            m_optionsById [listenerId] = eventOptionsValues;
            }

        /// <summary>
        /// Returns the options attached to the connection, creating and attaching an empty set on
        /// first use so later calls share one object.
        /// </summary>
        public static InstanceChangeEventOptions GetInstanceChangeEventOptions (RepositoryConnection repositoryConnection)
            {
            if (repositoryConnection == null)
                {
                throw ThrowingPolicy.Apply<ArgumentNullException> (new ArgumentNullException ("repositoryConnection"));
                }

            InstanceChangeEventOptions options = null;
            // The result of TryGetFrom is not checked; a null result drives creation below.
            TryGetFrom (repositoryConnection.ExtendedData, out options);
            if (options == null)
                {
                options = new InstanceChangeEventOptions ();
                // The new options are stored on the connection before return, so flags set by the
                // caller persist for later lookups.
                SetIn (repositoryConnection.ExtendedDataValueSetter, options);
                }

            return options;
            }
        }
    }
