using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bentley.ECObjects.Instance;
using System.Collections;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence
{
    /// <summary>
    /// Tracks the state of individual vertex instances or relationship instances during the traversal of an object graph.
    /// </summary>
    internal class ChangeSetElement
    {
        internal IECInstance          m_instance;
        internal IECInstance          m_baseline;

        private List<IECPropertyValue> m_propertiesChanged = new List<IECPropertyValue>();

        internal IECRelationshipInstanceCollection m_relationshipInstanceCollection;

        internal ChangeSetElementState   m_state;
        internal ChangeSetElementState   m_originalState;
        internal LinkedListNode<ChangeSetElement>   m_stateListNode;

        internal Stack                  m_relationshipChangeStack = new Stack ();
       

        public void AddChangedProperty (IECPropertyValue changedProperty)
            {
            // Duplicates are skipped so each changed property appears once; Contains uses the
            // value's Equals, which may be reference equality.
            if (!m_propertiesChanged.Contains (changedProperty))
                m_propertiesChanged.Add (changedProperty);
            }

        /// <summary>
        /// Gets an enumerator over the list of properties that have changes for the class in the current context;
        /// </summary>
        public IEnumerable<IECPropertyValue> ChangedProperties
            {
            // The live list is returned, so callers see later additions and clears made through
            // this element.
            get { return m_propertiesChanged; }
            }

        /// <summary>
        /// Clears the collection of changed properties
        /// </summary>
        public void ClearChangedProperties ()
            {
            m_propertiesChanged.Clear ();
            }
        }

      

/// <summary>
    /// Class to track Processed instances and not process them more than once.
    /// </summary>
    public class ProcessedInstanceTracker
        {
        /// <summary>
        /// ObjectIDGenerator compares by reference, so two distinct instances with equal values are
        /// tracked separately, and every marked instance stays referenced for the tracker's
        /// lifetime.
        /// </summary>
        System.Runtime.Serialization.ObjectIDGenerator m_processedInstances = new System.Runtime.Serialization.ObjectIDGenerator();

        /// <summary>
        /// Marks instance as processed.
        /// </summary>
        /// <param name="instance">ECInstance.</param>
        public void MarkProcessed (IECInstance instance)
            {
            if (null == instance)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("instance"));

            Boolean firstTime;
            // The returned id is not needed; assigning one is what records the instance as
            // processed, and marking it again leaves the state unchanged.
            m_processedInstances.GetId (instance, out firstTime);
            }

        /// <summary>
        /// Determines if this instance has been processed.
        /// </summary>
        /// <param name="instance">ECInstance</param>
        /// <returns>true if instance has been processed.</returns>
        public bool IsProcessed (IECInstance instance)
            {
            if (null == instance)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("instance"));

            // HasId reports true in its out flag when the instance has never been given an id, so
            // a true value here means not yet processed.
            Boolean first;
            m_processedInstances.HasId (instance, out first);
            if (first)
                return false;
            return true;
            }
        }


    /// <summary>
    /// Provides a key to access a ProcessedInstanceTracker for a WorkingChangeSet.
    /// </summary>
    public class ProcessedInstancesAccessor : Bentley.Collections.NamedValueAccessor<ProcessedInstancesAccessor, ProcessedInstanceTracker>
        {

        }

    }
