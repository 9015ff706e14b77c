using System;
using System.Collections.Generic;
using System.Diagnostics;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// ECInstanceList Class maintains properties of a set of ECInstances
    /// </summary>
    /// <remarks>
    /// Values for Has2DData and Has3DData are not polled on request -
    /// they can be set by a data provider when the list is populated.
    /// </remarks>
    /// <seealso cref="IECInstance"/>
    [Serializable]
    [DebuggerDisplay ("ECInstanceList: Count={Count}, Has2DData={Has2DData}, Has3DData={Has3DData}")]
    public class ECInstanceList : List<IECInstance>
        {
        /// <summary>
        /// A new list defaults to claiming both 2D and 3D data until a provider clears the flags.
        /// </summary>
        private bool m_has2DData = true;
        private bool m_has3DData = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public ECInstanceList ()
            {
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="capacity">Reserved capacity</param>
        public ECInstanceList (int capacity) : base (capacity)
            {
            }

        /// <summary>
        /// Gets or sets the property has2DData
        /// </summary>
        /// <value>
        /// True if the list has 2D data
        /// </value>
        public bool Has2DData
            {
            get { return m_has2DData; }
            set { m_has2DData = value; }
            }

        /// <summary>
        /// Gets or sets the property has3DData
        /// </summary>
        /// <value>
        /// True if the list has 3D data
        /// </value>
        public bool Has3DData
            {
            get { return m_has3DData; }
            set { m_has3DData = value; }
            }

        /// <summary>
        /// Returns the first ECInstance in this list that matches the specified class
        /// </summary>
        /// <param name="classDefinition"></param>
        /// <returns></returns>
        public IECInstance FindInstanceOfClass (IECClass classDefinition)
            {
            foreach (IECInstance instance in this)
                {
                if (ECClassHelper.AreEqual (instance.ClassDefinition, classDefinition))
                    return instance;
                }

            return null;
            }

        /// <summary>
        /// Find an IECInstance that matches the specified className, schema, and instance ID
        /// </summary>
        /// <param name="className"></param>
        /// <param name="schema"></param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public IECInstance FindInstance (string className, IECSchema schema, string instanceId)
            {
            foreach (IECInstance instance in this)
                {
                // The schema is compared by reference, while the id and class name are compared by
                // string value.
                if (instance.InstanceId == instanceId &&
                    instance.ClassDefinition.Name == className &&
                    instance.ClassDefinition.Schema == schema)
                    return instance;
                }

            return null;
            }

        /// <summary>
        /// Composes a string of diagnostic information that describes the contents of the list.
        /// </summary>
        /// <returns></returns>
        public override string ToString ()
            {
            return String.Format ("ECInstanceList: Count={0}, Has2DData={1}, Has3DData={2}",
                this.Count, this.Has2DData, this.Has3DData);
            }
        }



    /// <summary>
    /// List of lists of ECInstances.
    /// </summary>
    [Serializable]
    public class ECInstanceListSet : List<ECInstanceList>
        {
        /// <summary>
        /// Caches the read-only answer for the last class asked about. Add and the indexer setter
        /// clear the cache, but changes made inside a member list do not clear it.
        /// </summary>
        private bool m_hasReadOnlyInstances;
        private bool m_has2DData;
        private bool m_has3DData;
        private IECClass m_lastClassDefinition;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ECInstanceListSet ()
            {
            m_hasReadOnlyInstances = false;
            m_has2DData = false;
            m_has3DData = false;
            m_lastClassDefinition = null;
            }

        /// <summary>
        /// Adds an ECInstanceList to the set of lists.
        /// </summary>
        /// <param name="instanceList">The list to add.</param>
        public void Add (ECInstanceList instanceList)
            {
            // Force re-evaluation of HasReadOnlyInstances property.
            m_lastClassDefinition = null;

            // The flags are only ever set here, never cleared. Replacing a list through the
            // indexer or removing one through base List methods leaves them unchanged.
            if (instanceList.Has2DData)
                m_has2DData = true;

            if (instanceList.Has3DData)
                m_has3DData = true;

            base.Add (instanceList);
            }


        #region List Count and Capacity Stuff

        /// <summary>
        /// Gets or sets the ECInstanceList at a specified index.
        /// </summary>
        /// <param name="index">Index of the instance list.</param>
        /// <returns></returns>
        public new ECInstanceList this[int index]
            {
            get { return base[index]; }
            set
                {
                m_lastClassDefinition = null;
                base[index] = value;
                }
            }
        #endregion

        /// <summary>
        /// True if the list contains any read-only instances.
        /// </summary>
        /// <param name="classDefinition"> </param>
        /// <returns></returns>
        public bool HasReadOnlyInstances (IECClass classDefinition)
            {
            // Classes are compared by reference, both for the cache check and for the instance
            // match.
            if (m_lastClassDefinition != classDefinition)
                {
                m_hasReadOnlyInstances = false;
                m_lastClassDefinition = classDefinition;

                foreach (ECInstanceList instances in this)
                    foreach (IECInstance instance in instances)
                        if (instance.ClassDefinition == classDefinition && instance.IsReadOnly)
                            return m_hasReadOnlyInstances = true;
                }

            return m_hasReadOnlyInstances;
            }

        /// <summary>
        /// Gets true a list in the set has 2D data.
        /// </summary>
        public bool Has2DData
            {
            get { return m_has2DData; }
            }

        /// <summary>
        /// Gets true if any lists in the set have 3D data.
        /// </summary>
        public bool Has3DData
            {
            get { return m_has3DData; }
            }

        #region Cloning Methods
        /// <summary>
        /// Creates a shallow copy of this object.
        /// </summary>
        /// <returns>An ECInstanceListSet.</returns>
        public virtual object Clone ()
            {
            // The clone holds the same list objects. It rebuilds the flags through Add and then
            // copies all cached state, including the read-only cache.
            ECInstanceListSet clone = new ECInstanceListSet ();
            foreach (ECInstanceList elem in this)
                clone.Add (elem);

            clone.m_hasReadOnlyInstances = m_hasReadOnlyInstances;
            clone.m_has2DData = m_has2DData;
            clone.m_has3DData = m_has3DData;
            clone.m_lastClassDefinition = m_lastClassDefinition;

            return clone;
            }
        #endregion
        }
    }
