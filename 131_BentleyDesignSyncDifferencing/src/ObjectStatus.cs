using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bentley.DesignSync.Interfaces;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Differencing
    {
    /// <summary>
    /// This class maintains a list of PropertyStatus objects.  It stores an ECInstance's accepted state.
    /// </summary>
    internal partial class ObjectStatus : IObjectStatus, IEnumerable<IPropertyStatus>, IEnumerable
        {
        private AcceptState m_acceptedState;

        /// <summary>
        /// Fires after the ECInstance AcceptedState is changed.
        /// </summary>
        public event EventHandler ItemAcceptedStateChanged;

        /// <summary>
        /// Holds one PropertyStatus per property name; Add rejects null, empty and duplicate names,
        /// so keys are unique.
        /// </summary>
        private Dictionary<string, PropertyStatus> m_acceptedStatePropertyList = new Dictionary<string, PropertyStatus>();
        /// <summary>
        /// Initializes a new instance of the ObjectStatus
        /// </summary>
        /// <param name="ecKey"></param>
        /// <param name="acceptedState"></param>
        internal ObjectStatus (IECKey ecKey, AcceptState acceptedState)
            {
            ECKey = ecKey;
            AcceptedState = acceptedState;
            }

        /// <summary>
        /// Gets and Sets whether the ECInstance is ReadOnly
        /// </summary>
        public bool IsReadOnly
            {
            get;
            set;
            }

        /// <summary>
        /// Gets or Sets the ECInstance AcceptedState.  When an ECInstance AcceptedState is set it changes the state for all of its properties.
        /// </summary>
        public AcceptState AcceptedState
            {
            get
                {
                return m_acceptedState;
                }
            set
                {
                // Once the object is read-only, its state cannot be set, including by the
                // constructor if IsReadOnly were already true.
                if (IsReadOnly)
                    {
                    string message = "PropertyStatus is ReadOnly";
                    m_logger.error (message);
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ReadOnlyException (message));
                    }

                // Setting the object state pushes it to each property but does not raise
                // ItemAcceptedStateChanged.
                m_acceptedState = value;
                // PartialProperty and Undefined cannot be set for all properties
                if (value != AcceptState.Partial && value != AcceptState.None)
                    {
                    // The per-property update passes false so each property does not recompute the
                    // object state while this setter runs.
                    foreach (var propertyStatus in m_acceptedStatePropertyList.Values)
                        {
                        //Don't update ReadOnly properties or properties with a Default Accepted State
                        if (!propertyStatus.IsReadOnly && !propertyStatus.IsDefaultAcceptedState)
                            propertyStatus.SetAcceptedState (value, false);
                        }
                    }
                }
            }

        /// <summary>
        /// Gets the IECKey for the ECInstance that this object contains a status reference why it was accepted/rejected
        /// </summary>
        public IECKey ECKey
            {
            get;
            private set;
            }

        /// <summary>
        /// Gets whether a property has been rejected
        /// </summary>
        /// <param name="propertyName"></param>
        public bool IsPropertyRejected (string propertyName)
            {
            PropertyStatus propertyStatus;
            if (m_acceptedStatePropertyList.TryGetValue (propertyName, out propertyStatus))
                {
                // AcceptedAlways counts as a rejection here, in line with UpdateItemAcceptedState,
                // which adds it to anyRejectedCount; an unknown name returns false.
                if (propertyStatus.AcceptedState == AcceptState.Rejected ||
                    propertyStatus.AcceptedState == AcceptState.AlwaysRejected)
                    return true;
                }

            return false;
            }

        /// <summary>
        /// Returns the number of rejected properties.
        /// </summary>
        public int RejectedPropertyCount ()
            {
            if (m_acceptedStatePropertyList.Count == 0)
                return 0;

            int count = 0;
            foreach (PropertyStatus propertyStatus in m_acceptedStatePropertyList.Values)
                {
                if (propertyStatus.AcceptedState == AcceptState.Rejected ||
                    propertyStatus.AcceptedState == AcceptState.AlwaysRejected)
                    count++;
                }

            return count;
            }

        /// <summary>
        /// Adds a new PropertyStatus object to the collection for an ECProperty
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="readOnly"></param>
        /// <param name="acceptedState"></param>
        /// <param name="isDefaultAcceptedState"></param>
        public void Add (string propertyName, bool readOnly, AcceptState acceptedState, bool isDefaultAcceptedState)
            {
            if (propertyName == null)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException (propertyName));
                }
            if (propertyName.Length == 0)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentException ("Argument cannot be empty string", propertyName));
                }
            if (m_acceptedStatePropertyList.ContainsKey (propertyName))
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentException ("Key already exists", propertyName));
                }

            PropertyStatus newStatus = new PropertyStatus (propertyName, acceptedState, readOnly, isDefaultAcceptedState, this);

            m_acceptedStatePropertyList.Add (propertyName, newStatus);
            }

        /// <summary>
        /// Removes a PropertyStatus object from the collection for an ECProperty
        /// </summary>
        /// <param name="propertyName"></param>
        public void Remove (string propertyName)
            {
            if (propertyName == null)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException (propertyName));
                }
            if (propertyName.Length == 0)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentException ("Argument cannot be empty string", propertyName));
                }

            PropertyStatus propertyStatus = null;
            if (m_acceptedStatePropertyList.TryGetValue (propertyName, out propertyStatus))
                {
                // The removed status is detached from its parent; its IsReadOnly getter then
                // dereferences a null Parent and would throw.
                propertyStatus.Parent = null;
                m_acceptedStatePropertyList.Remove (propertyName);
                }
            }

        /// <summary>
        /// Determines whether the collection contains the specified propertyname.
        /// </summary>
        /// <param name="propertyName"></param>
        public bool Contains (string propertyName)
            {
            return m_acceptedStatePropertyList.ContainsKey (propertyName);
            }

        /// <summary>
        /// Gets the value at the key.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyStatus"></param>
        public bool TryGetValue (string propertyName, out IPropertyStatus propertyStatus)
            {
            propertyStatus = null;
            // Unlike the indexer, which throws for an unknown name, this returns false with a null
            // status.
            if (m_acceptedStatePropertyList.ContainsKey (propertyName))
                {
                propertyStatus = m_acceptedStatePropertyList[propertyName];
                return true;
                }

            return false;
            }

        /// <summary>
        /// Gets a list of always rejected property names.
        /// </summary>
        internal IList<string> GetAlwaysRejectedPropertyNames ()
            {
            List<string> names = new List<string> ();

            foreach (KeyValuePair<string, PropertyStatus> ps in m_acceptedStatePropertyList)
                {
                if (ps.Value.AcceptedState == AcceptState.AlwaysRejected)
                    names.Add (ps.Key);
                }

            return names;
            }

        /// <summary>
        /// Updates the ObjectStatus AcceptedState of ObjectStatus based upon the AcceptedState settings of member properties.
        /// If a property is ReadOnly, it is ignored in the calculation.
        /// </summary>
        internal void UpdateItemAcceptedState ()
            {
            int readOnlyCount = 0;
            int rejectedCount = 0;
            int acceptedCount = 0;
            int anyRejectedCount = 0;
            int alwaysRejectedCount = 0;
            int totalCount = 0;

            // Read-only properties are skipped entirely, so they count toward neither any state
            // total nor totalCount.
            foreach (PropertyStatus propertyStatus in m_acceptedStatePropertyList.Values)
                {
                if (!propertyStatus.IsReadOnly)
                    {
                    switch (propertyStatus.AcceptedState)
                        {
                        case AcceptState.AlwaysRejected:
                            alwaysRejectedCount++;
                            anyRejectedCount++;
                            break;
                        case AcceptState.Accepted:
                            acceptedCount++;
                            break;
                        case AcceptState.None:
                            readOnlyCount++;
                            break;
                        case AcceptState.Rejected:
                            rejectedCount++;
                            anyRejectedCount++;
                            break;
                        }
                    totalCount++;
                    }
                }

            {
            AcceptState currentObjectAcceptedState = AcceptState.None;

            // The checks run in this order, and with zero counted properties every count equals
            // totalCount, so an object with none (or with all read-only) becomes ReadOnly.
            // Example: 3 properties, 2 Reject and 1 AcceptedAlways give anyRejectedCount 3 and the
            // state Reject; 2 AcceptedNormal and 1 Reject give PartialProperty.
            if (readOnlyCount == totalCount)
                {
                currentObjectAcceptedState = AcceptState.None;
                }
            else if (acceptedCount == totalCount)
                {
                currentObjectAcceptedState = AcceptState.Accepted;
                }
            else if (anyRejectedCount == totalCount)
                {
                currentObjectAcceptedState = AcceptState.Rejected;
                }
            else
                {
                currentObjectAcceptedState = AcceptState.Partial;
                }

            //Only fire event if value was changed
            if (currentObjectAcceptedState != AcceptedState)
                {
                // The backing field is written directly to bypass the setter, which would throw on
                // a read-only object and overwrite every property.
                m_acceptedState = currentObjectAcceptedState;

                if (ItemAcceptedStateChanged != null)
                    {
                    ItemAcceptedStateChanged (this, new ItemAcceptedStateChangedEventArgs (ECKey, currentObjectAcceptedState));
                    }
                }
            }
            }

        public IEnumerator<IPropertyStatus> GetEnumerator ()
            {
            // The values are copied into a new list, so callers can Add or Remove while
            // enumerating without invalidating the enumerator.
            IList<IPropertyStatus> propertyStatusEnumerator = new List<IPropertyStatus> (from propertyStatus in this.m_acceptedStatePropertyList.Values select propertyStatus);
            return propertyStatusEnumerator.GetEnumerator();
            }

        IEnumerator IEnumerable.GetEnumerator ()
            {
            return ((IEnumerable<IPropertyStatus>)this).GetEnumerator ();
            }

        #region IObjectStatus Members


        public virtual IPropertyStatus this[string propertyName]
            {
            get { return this.m_acceptedStatePropertyList[propertyName]; }
            }

        #endregion

        private static Bentley.Logging.ILogger m_logger = Bentley.ECSystem.Logging.LoggerManager.CreateLogger ("Bentley.DesignSync.Differencing.ObjectStatus");
        }
    }
