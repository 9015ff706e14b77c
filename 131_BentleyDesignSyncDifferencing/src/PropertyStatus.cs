using System;
using System.Data;
using Bentley.DesignSync.Interfaces;

namespace Bentley.DesignSync.Differencing
    {
    /// <summary>
    /// This class stores an ECProperty's accepted state. 
    /// </summary>
    internal class PropertyStatus : IPropertyStatus
        {
        private AcceptState m_acceptedState;
        private string m_propertyName;
        private bool m_isReadOnly;

        /// <summary>
        /// Creates a new instance of PropertyStatus.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="acceptedState"></param>
        /// <param name="readOnly"></param>
        /// <param name="isDefaultAcceptedState"></param>
        /// <param name="parent"></param>
        internal PropertyStatus (string propertyName, AcceptState acceptedState, bool readOnly, bool isDefaultAcceptedState, ObjectStatus parent)
            {
            Parent = parent;
            m_propertyName = propertyName;
            m_acceptedState = acceptedState;
            IsReadOnly = readOnly;
            IsDefaultAcceptedState = isDefaultAcceptedState;
            }

        /// <summary>
        /// Gets the ECPropertyName for this class.
        /// </summary>
        public string PropertyName
            {
            get
                {
                return m_propertyName;
                }
            }

        /// <summary>
        /// Sets the AcceptedState of this property.
        /// </summary>
        /// <param name="acceptState"></param>
        /// <param name="updateObjectStatus"></param>
        public void SetAcceptedState (AcceptState acceptState, bool updateObjectStatus)
            {
            // PartialProperty is only derived for an object as a whole, never set on a single
            // property.
            if (acceptState == AcceptState.Partial)
                {
                string message = "Property Accepted State cannot be set to 'Partial'";
                m_logger.error (message);
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new InvalidOperationException (message));
                }
            if (IsReadOnly)
                {
                string message = "PropertyStatus is ReadOnly";
                m_logger.error (message);
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ReadOnlyException (message));
                }

            // Setting the same state again changes nothing and leaves IsDefaultAcceptedState as it
            // was.
            if (acceptState != m_acceptedState)
                {
                // An explicit change marks the state as no longer default, so a later object-wide
                // AcceptedState set will override it.
                IsDefaultAcceptedState = false; // User has called the accepted state - not the solution.  
                
                m_acceptedState = acceptState;

                // With false, the caller is responsible for the object state; the ObjectStatus
                // setter relies on this to avoid recomputation for each property.
                if (updateObjectStatus)
                    this.Parent.UpdateItemAcceptedState ();
                }
            }

        /// <summary>
        /// Gets the ECProperty AcceptState
        /// </summary>
        public AcceptState AcceptedState
            {
            get
                {
                return m_acceptedState;
                }
            }

        /// <summary>
        /// Gets and Sets whether the ECProperty is ReadOnly.
        /// </summary>
        public bool IsReadOnly
            {
            get
                {
                // A read-only parent makes every property read-only, whatever was set on the
                // property itself.
                if (Parent.IsReadOnly)
                    {
                    return true;
                    }
                else
                    {
                    return m_isReadOnly;
                    }
                }

            set
                {
                m_isReadOnly = value;
                }
            }

        /// <summary>
        /// Indicates if the AcceptedState is set, or if it is the default value.
        /// </summary>
        public bool IsDefaultAcceptedState
            {
            get;
            set;
            }

        internal ObjectStatus Parent
            {
            get;
            set;
            }

        private static Bentley.Logging.ILogger m_logger = Bentley.ECSystem.Logging.LoggerManager.CreateLogger ("Bentley.DesignSync.Differencing.PropertyStatus");
        }
    }
