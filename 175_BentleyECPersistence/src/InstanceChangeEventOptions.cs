using System;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// What kind of ECManaged state changes to listen to.
    /// </summary>
	public class InstanceChangeEventOptions : NamedValueAccessor<InstanceChangeEventOptions, InstanceChangeEventOptions>
        {
        /// <summary>
        /// Keyed by listener id. Each listener keeps its own option set, and the aggregate
        /// properties below OR these sets together.
        /// </summary>
        IDictionary<string, InstanceChangeEventOptionsValues> m_optionsById;

        /// <summary>
        /// Private, so instances come only from GetInstanceChangeEventOptions, which keeps one per
        /// connection.
        /// </summary>
        private InstanceChangeEventOptions()
            {
            m_optionsById = new Dictionary<string, InstanceChangeEventOptionsValues>();
            }

        /// <summary>
        /// Whether to listen to InstanceChange events.
        /// </summary>
        public bool ListenToInstanceChangeEvents
            {
            get
                {
                // With no registered listener every aggregate flag is false, so no event kind is
                // requested.
                if (m_optionsById.Keys.Count <= 0)
                    return false;

                // True as soon as any one listener asks for the event kind. Example: three
                // listeners with only the second set gives true.
                foreach (InstanceChangeEventOptionsValues eventOptionValues in m_optionsById.Values)
                    {
                    if (eventOptionValues.ListenToInstanceChangeEvents)
                        return true;
                    }

                return false;
                }
            }

        /// <summary>
        /// Whether to listen to InstanceChangePreview events.
        /// </summary>
        public bool ListenToInstanceChangePreviewEvents
            {
            get
                {
                if (m_optionsById.Keys.Count <= 0)
                    return false;

                foreach (InstanceChangeEventOptionsValues eventOptionValues in m_optionsById.Values)
                    {
                    if (eventOptionValues.ListenToInstanceChangePreviewEvents)
                        return true;
                    }

                return false;
                }
            }

        /// <summary>
        /// Whether to listen to InstanceChanging events.
        /// </summary>
        public bool ListenToInstanceChangingEvents
            {
            get 
            {
                if (m_optionsById.Keys.Count <= 0)
                    return false;

                foreach (InstanceChangeEventOptionsValues eventOptionValues in m_optionsById.Values)
                    {
                    if (eventOptionValues.ListenToInstanceChangingEvents)
                        return true;
                    }

                return false;
                }
            }

        /// <summary>
        /// Whether to listen to ResourceChange events related to the instance.
        /// </summary>
        public bool ListenToResourceChangeEvents
            {
            get
                {
                if (m_optionsById.Keys.Count <= 0)
                    return false;

                foreach (InstanceChangeEventOptionsValues eventOptionValues in m_optionsById.Values)
                    {
                    if (eventOptionValues.ListenToResourceChangeEvents)
                        return true;
                    }

                return false;
                }
            }

        /// <summary>
        /// Whether to listen to events related to Undo/Redo component.
        /// </summary>
        public bool ListenToUndoRedoEvents
            {
            get 
                {
                if (m_optionsById.Keys.Count <= 0)
                    return false;

                foreach (InstanceChangeEventOptionsValues eventOptionValues in m_optionsById.Values)
                    {
                    if (eventOptionValues.ListenToUndoRedoEvents)
                        return true;
                    }

                return false;
                }
            }

        /// <summary>
        /// Whether to listen to DependencyResolved events related to the instance.
        /// </summary>
        public bool ListenToDependencyEvents
            {
            get 
                {
                if (m_optionsById.Keys.Count <= 0)
                    return false;

                foreach (InstanceChangeEventOptionsValues eventOptionValues in m_optionsById.Values)
                    {
                    if (eventOptionValues.ListenToDependencyEvents)
                        return true;
                    }

                return false;
                }
            }

        /// <summary>
        /// Whether to include :instance argument in event instead of :instanceId.
        /// Using :instance argument is useful when opening of the instance is expensive in remote scenarios.
        /// </summary>
        public bool IncludeInstanceInEvents
            {
            get
                {
                if (m_optionsById.Keys.Count <= 0)
                    return false;

                foreach (InstanceChangeEventOptionsValues eventOptionValues in m_optionsById.Values)
                    {
                    if (eventOptionValues.IncludeInstanceInEvents)
                        return true;
                    }

                return false;
                }
            }

        /// <summary>
        /// Get the per-listener instance object holding the fine-grained event options for a particular listener.
        /// </summary>
        /// <param name="listenerId">uniqueId to identify/store the listener's event options. Cannot be null.</param>
        /// <returns>InstanceChangeEventOptionsValues</returns>
        public InstanceChangeEventOptionsValues GetInstanceChangeEventOptionsById(string listenerId)
            {
            // An empty id is rejected the same way as null, because it could not tell listeners
            // apart.
            if (string.IsNullOrEmpty(listenerId))
                throw ThrowingPolicy.Apply(new ArgumentNullException("listenerId"));

            InstanceChangeEventOptionsValues optionsValue;

            // Get-or-create. The first call for an id registers default values, so calling this on
            // its own already counts as registering a listener.
            if (!m_optionsById.TryGetValue(listenerId, out optionsValue))
                {
                optionsValue = new InstanceChangeEventOptionsValues();
                m_optionsById.Add(listenerId, optionsValue);
                }

            return optionsValue;
            }

        /// <summary>
        /// Set the per-listener instance object holding the fine-grained event options for a particular listener.
        /// </summary>
        /// <param name="listenerId">uniqueId to identify/store the listener's event options. Cannot be null.</param>
        /// <param name="eventOptionsValues">instance to set.</param>
        public void SetInstanceChangeEventOptionsById(string listenerId, InstanceChangeEventOptionsValues eventOptionsValues)
            {
            if (string.IsNullOrEmpty(listenerId))
                throw ThrowingPolicy.Apply(new ArgumentNullException("listenerId"));
            if (eventOptionsValues == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("eventOptionsValues"));

            // Replaces any set already stored for the id, so the last call wins.
            m_optionsById[listenerId] = eventOptionsValues;
            }


		/// <summary>
		/// Method to access instance of this class based on <see cref="RepositoryConnection"/>
		/// </summary>
        /// <remarks>Create new instance of this class if it doesn't exist yet.</remarks>
		/// <param name="repositoryConnection"></param>
		/// <returns></returns>
		public static InstanceChangeEventOptions GetInstanceChangeEventOptions(RepositoryConnection repositoryConnection)
			{
            // Null is rejected before the extended data of the connection is touched.
            if (repositoryConnection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));

			InstanceChangeEventOptions eventOptions = null;
			// Looks up the shared instance kept in the connection's extended data. It is created
			// and stored there only on first use, so later calls on the same connection get the
			// same object.
			TryGetFrom(repositoryConnection.ExtendedData, out eventOptions);
			if (eventOptions == null)
				{
				eventOptions = new InstanceChangeEventOptions();
				SetIn(repositoryConnection.ExtendedDataValueSetter, eventOptions);
                }
			return eventOptions;
			}
		}
	}
