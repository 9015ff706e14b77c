using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;

using Bentley.Collections;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.Logging;
using Bentley.Serialization;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// ChangeSet
    /// </summary>
    public class ChangeSet: IEnumerable<IECInstance>, IXmlSerializableWithContext, IDisposable
        {
        /// <summary>
        /// One undoable relationship step: the relationship's element and whether it was added or
        /// deleted.
        /// </summary>
        private class RelationshipChangeType
            {
            public enum ChangeType 
                { 
                Added,
                Deleted
                }
            public ChangeSetElement element;
            public ChangeType changeType;
            }

        private class ChangeSetCollection : KeyedCollection<long, ChangeSetElement>
                {
                private ObjectIDGenerator m_idGenerator;

                internal ChangeSetCollection(ObjectIDGenerator idGenerator)
                    {
                    this.m_idGenerator = idGenerator;
                    }

                /// <summary>
                /// When implemented in a derived class, extracts the key from the specified element.
                /// </summary>
                /// <returns>
                /// The key for the specified element.
                /// </returns>
                /// <param name="item">The element from which to extract the key. </param>
                protected override long GetKeyForItem(ChangeSetElement item)
                    {
                    bool firstTime;
                    // Keys come from ObjectIDGenerator, so they follow object reference identity,
                    // not Equals. Two equal but distinct instances get different keys, and the
                    // same instance always maps to the same key, even after it is removed and
                    // added again.
                    return this.m_idGenerator.GetId(item.m_instance, out firstTime);
                    }
                }

        private static object s_logSyncRoot = new Object();
        private static List<IECPropertyValue> s_emptyPropertyValueList = new List<IECPropertyValue>();
        private ObjectIDGenerator m_objectIDGenerator = new ObjectIDGenerator();
        /// <summary>
        /// This id only labels the set in ToString and in the XML. ReadXml replaces it with the id
        /// found in the document.
        /// </summary>
        private string m_changeSetId = "{ChangeSet: " + Guid.NewGuid().ToString() + "}";
        private ChangeSetCollection m_elements;
        private LinkedList<ChangeSetElement> m_newInstances;
        private LinkedList<ChangeSetElement> m_newRelationshipInstances;
        private LinkedList<ChangeSetElement> m_modifiedInstances;
        private LinkedList<ChangeSetElement> m_modifiedRelationshipInstances;
        private LinkedList<ChangeSetElement> m_deletedInstances;
        private LinkedList<ChangeSetElement> m_deletedRelationshipInstances;
        private LinkedList<ChangeSetElement> m_existingInstances;
        private bool m_disposed;

        private ECPropertyValueChangedHandler m_propChangeHandler;
        private ECArrayCountChangedHandler m_arrayCountChangeHandler;
        private ECRelationshipInstanceEventHandler m_relChangedHandler;
        private ECRelationshipInstanceEventHandler m_relDelayInstantiatedHandler;
        private ECRelationshipInstanceEventHandler m_relAddedHandler;
        private ECRelationshipInstanceEventHandler m_relRemovedHandler;
        private bool m_baselinesEnabled;
        private static Bentley.Logging.ILogger s_log;
        #region class Delegates
        public delegate void ChangeSetEventHandler(ChangeSet changeSet);
        public delegate void ChangeSetModificationHandler(ChangeSet changeSet, IECPropertyValue propValue);
        #endregion
        #region static strings for XML serializer usage

        private static string s_XmlElementNameChangeSet = "ChangeSet";

        private static string s_XmlNamespace = "http://www.changeset.example/schemas/ChangeSet.1.0";

        private static string s_XmlAttributeID = "id";
        private static string s_XmlAttributeBaselinesEnabled = "baselinesEnabled";
        private static string s_XmlAttributeState = "state";
        private static string s_XmlAttributeOriginalState = "originalState";
        private static string s_XmlAttributePrimary = "primary";
        private static string s_XmlAttributeSource = "source";
        private static string s_XmlAttributeTarget = "target";
        private static string s_XmlAttributeAccessor = "accessor";

        private static string s_XmlElementNameCollection = "ChangeSetCollection";
        private static string s_XmlElementNameChangeSetElement = "ChangeSetElement";
        private static string s_XmlElementNameChangedProperties = "ChangedProperties";
        private static string s_XmlElementNameProperty = "Property";
        private static string s_XmlElementNameObject = "Object";
        private static string s_XmlElementNameRelationshipObject = "RelationshipObject";
        #endregion
        #region IDisposableMembers
        /// <summary>
        /// Disposes this ChangeSet instance and frees up any associated resources (ex. <see cref="ECObject"/>s which are under this ChangeSet.
        /// </summary>
        public void Dispose()
            {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            }

        /// <summary>
        /// Performs actual custom <see cref="Dispose()"/> logic.
        /// </summary>
        /// <param name="disposing">Indicates if this is called while disposing (value will be <c>true</c>) or called in a finalizer
        /// (value will be <c>false</c>).</param>
        protected virtual void Dispose(bool disposing)
            {
            // Disposing twice does nothing. Clear runs only on the disposing path, because
            // touching other objects from a finalizer is not allowed.
            if (m_disposed)
                return;

            if (disposing)
                {
                this.Clear();
                }

            // Every public member checks this flag, so any use after Dispose throws
            // ObjectDisposedException.
            m_disposed = true;
            }
        #endregion
        private static Bentley.Logging.ILogger LoggerInstance
            {
            get
                {
                // Double-checked lock: the logger is created at most once, and the lock is taken
                // only until s_log is set.
                if (null == s_log)
                    {
                    lock (s_logSyncRoot)
                        {
                        if (null == s_log)
                            {
                            s_log = Bentley.ECSystem.Logging.LoggerManager.CreateLogger(typeof(ChangeSet).FullName);
                            }
                        }
                    }

                return s_log;
                }
            }
        #region events
        /// <summary>
        /// Occurs when the <see cref="ChangeSet"/> is successfully committed to an <see cref="IDataSourceAdapter"/>. The event handler receives an
        /// argument of type <see cref="ChangeSet"/> containing data related to the commit.
        /// </summary>
        public event ChangeSetEventHandler ChangeSetCommitted;

        /// <summary>
        /// Occurs when the <see cref="ChangeSet"/> is modified. The event handler receives an
        /// argument of type <see cref="ChangeSet"/> containing data related to the commit.
        /// </summary>
        public event ChangeSetModificationHandler ChangeSetModified;

        /// <summary>
        /// Occurs when the <see cref="ChangeSet"/> is reverted. The event handler receives an
        /// argument of type <see cref="ChangeSet"/> containing data related to the commit.
        /// </summary>
        public event ChangeSetEventHandler ChangeSetReverted;
        #endregion
        /// <summary>
        /// Returns a string representation of this ChangeSet object
        /// </summary>
        /// <returns>Returns a string representation of this ChangeSet object.</returns>
        public override string ToString()
            {
            return m_changeSetId;
            }
        /// <summary>
        /// ChangeSet constructor. Changed to public because it must be called by the AdapterHelper.CopyChangeSet static method, otherwise throws 
        /// a MissingMethodException in AdapterHelper.  Keeping this constructor public is not harmful.
        /// </summary>
        public ChangeSet()
            : this(false)
            {
            }

        /// <summary>
        /// ChangeSet constructor
        /// </summary>
        /// <param name="baselineEnabled">if true, notifications are collected at the server</param>
        /// <remarks>Client created ChangesSets should always be created with baselines enabled</remarks>
        public ChangeSet(bool baselineEnabled)
            {
            this.m_elements = new ChangeSetCollection(m_objectIDGenerator);

            m_propChangeHandler = new ECPropertyValueChangedHandler(PropertyValueChangedHandler);
            m_arrayCountChangeHandler = new ECArrayCountChangedHandler(ArrayCountChangedHandler);
            m_relChangedHandler = new ECRelationshipInstanceEventHandler(this.RelationshipChangedHandler);
            m_relAddedHandler = new ECRelationshipInstanceEventHandler(this.RelationshipAddedHandler);
            m_relRemovedHandler = new ECRelationshipInstanceEventHandler(this.RelationshipRemovedHandler);
            m_relDelayInstantiatedHandler = new ECRelationshipInstanceEventHandler(this.RelationshipDelayInstantiatedHandler);
            m_baselinesEnabled = baselineEnabled;
            InitializeStateLists();
            }

        private void InitializeStateLists()
            {
            m_newInstances = new LinkedList<ChangeSetElement>();
            m_newRelationshipInstances = new LinkedList<ChangeSetElement>();
            m_modifiedInstances = new LinkedList<ChangeSetElement>();
            m_modifiedRelationshipInstances = new LinkedList<ChangeSetElement>();
            m_deletedInstances = new LinkedList<ChangeSetElement>();
            m_deletedRelationshipInstances = new LinkedList<ChangeSetElement>();
            m_existingInstances = new LinkedList<ChangeSetElement>();
            }

        /// <summary>
        /// Gets a value that indicates if this ChangeSet tracks baselines.
        /// </summary>
        /// <value><c>true</c> if baselines are on and being collected; otherwise <c>false</c>.</value>
        public bool BaselinesEnabled
            {
            get 
                {
                if (m_disposed)
                    throw new ObjectDisposedException("ChangeSet");

                return m_baselinesEnabled;
                }
            }



        /// <summary>
        /// Attempts to get an index Id for the speicified instance.  
        /// </summary>
        /// <param name="instance">Instance to get an index for.</param>
        /// <param name="indexId">When this method returns, contains a string containing the index in the ChangeSet for the specified instance if the specified 
        /// instance exists in the ChangeSet, or <c>null</c> if no such instance exists.  This parameter is passed uninitialized.</param>
        /// <returns><c>true</c> if an indexId was found for the speicified instance; otherwise <c>false</c>.</returns>
        public bool TryGetIndexId(IECInstance instance, out string indexId)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

            long id;
            if (this.TryGetIndexId(instance, out id))
                {
                indexId = id.ToString(CultureInfo.InvariantCulture);
                return true;
                }
            else
                {
                indexId = null;
                return false;
                }
            }

        private bool TryGetIndexId(IECInstance instance, out long indexId)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

            bool firstTime;
            // HasId does not hand out a new id. firstTime is true only for an instance the
            // generator has never seen. An instance seen before but since removed still has an id,
            // which is why m_elements is checked as well.
            long tempIndexId = m_objectIDGenerator.HasId(instance, out firstTime);

            if (firstTime || false == m_elements.Contains(tempIndexId))
                {
                // long.MaxValue is only a filler for the out value. Callers must rely on the
                // returned bool.
                indexId = long.MaxValue;
                return false;
                }

            indexId = tempIndexId;
            return true;
            }

        /// <summary>
        /// Attempts to get the <c>IECInstance</c> with the speicified indexId.
        /// </summary>
        /// <param name="indexId">ID of the index associated with a specified instance.</param>
        /// <param name="instance">When this method returns, contains the <see cref="IECInstance"/> associated with the specified indexId, 
        /// if the given indexId is valid; otherwise, <c>null</c>. This parameter is passed uninitialized.</param>
        /// <returns><c>true</c> if an element was found to match the specified indexId, otherwise <c>false</c>.</returns>
        public bool TryGetInstanceByIndexId(string indexId, out IECInstance instance)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == indexId)
                throw ThrowingPolicy.Apply(new ArgumentNullException("indexId"));

            long id;
            // Index ids are parsed with the invariant culture to match TryGetIndexId's formatting.
            // Text that does not parse is simply not found.
            if(false == long.TryParse(indexId, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                {
                instance = null;
                return false;
                }
            if (m_elements.Contains(id))
                {
                instance = m_elements[id].m_instance;
                return true;
                }
            
            instance = null;
            return false;
            }

        /// <summary>
        /// Gets the instance contained in the <see cref="ChangeSet"/> that has the specified instanceKey, or null
        /// if the instance can not be found.
        /// </summary>
        /// <param name="instanceKey"> Instance key to find.</param>
        /// <returns><see cref="IECInstance"/> or <c>null</c> if it does not exist.</returns>
        public IECInstance FindInstance(ECKey instanceKey)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instanceKey)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instanceKey"));

            // This is a linear scan, and the first match in collection order wins.
            foreach (ChangeSetElement element in m_elements)
                {
                if (instanceKey.IsKeyForInstance(element.m_instance))
                    return element.m_instance;
                }
            return null;
            }

        /// <summary>
        ///  Gets all instances contained in the <see cref="ChangeSet"/> that have the specified instanceKey, or an empty list
        /// if no instances can be found.
        /// </summary>
        /// <param name="instanceKey"> Instance key to find.</param>
        /// <returns><see cref="IList&lt;T>"/> of <see cref="IECInstance"/> or an empty list if it does not exist.</returns>
        public IList<IECInstance> FindAllInstances(ECKey instanceKey)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instanceKey)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instanceKey"));

            var retValue = new List<IECInstance>();

            foreach (ChangeSetElement element in m_elements)
                {
                if (instanceKey.IsKeyForInstance(element.m_instance))
                    retValue.Add(element.m_instance);
                }

            return retValue;
            }

        private ChangeSetElement GetChangeSetElement(IECInstance instance)
            {
            long indexId;
            if (this.TryGetIndexId(instance, out indexId))
                {
                return this.m_elements[indexId];
                }
            return null;
            }

        private ChangeSetElement CreateChangeSetElement(IECInstance instance, IECInstance baselineInstance, ChangeSetElementState state)
            {
            bool firstTime;
            // GetId assigns an id on first sight. The generator also keeps ids across Clear, so a
            // re-added instance reuses its earlier key.
            long id = m_objectIDGenerator.GetId(instance, out firstTime);
            if (m_elements.Contains(id))
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("A ChangeSetElement can not be constructed for an instance that already exists in the ChangeSet"));
                }

            ChangeSetElement element = new ChangeSetElement();

            // The baseline is cloned at the moment the instance is added, so it records the values
            // held then, not the values at load time. When baselines are off m_baseline stays
            // null, and every baseline read elsewhere is guarded by BaselinesEnabled.
            if (m_baselinesEnabled)
                {
                if (null == baselineInstance)
                    {
                    element.m_baseline = ((ICloneable)instance).Clone() as IECInstance;
                    }
                else
                    {
                    element.m_baseline = baselineInstance;
                    }
                }
            else
                {
                element.m_baseline = null;
                }
            // m_instance must be set before SetChangeSetElementState runs, because the target list
            // depends on whether the instance is a relationship.
            element.m_instance = instance;
            SetChangeSetElementState(element, state);
            // The original state is the first state the element was given. RevertToBaseline
            // returns to it.
            element.m_originalState = state;

            m_elements.Add(element);

            return element;
            }

        private void SetChangeSetElementState(ChangeSetElement element, ChangeSetElementState state)
            {
            LinkedList<ChangeSetElement> stateLinkedList;
            // Each element lives in exactly one state list, chosen by state and by whether it is a
            // relationship. Any state other than New, Modified or Deleted goes to the existing
            // list.
            switch (state)
                {
                case ChangeSetElementState.New:
                    if (element.m_instance is IECRelationshipInstance)
                        stateLinkedList = m_newRelationshipInstances;
                    else
                        stateLinkedList = m_newInstances;
                    break;
                case ChangeSetElementState.Modified:
                    if (element.m_instance is IECRelationshipInstance)
                        stateLinkedList = m_modifiedRelationshipInstances;
                    else
                        stateLinkedList = m_modifiedInstances;
                    break;
                case ChangeSetElementState.Deleted:
                    if (element.m_instance is IECRelationshipInstance)
                        stateLinkedList = m_deletedRelationshipInstances;
                    else
                        stateLinkedList = m_deletedInstances;
                    break;
                default:
                    stateLinkedList = m_existingInstances;
                    break;
                }
            if (null != element.m_stateListNode)
                {
                // Setting the same state again leaves the node where it is, so an element keeps
                // its place in enumeration order.
                if (stateLinkedList == element.m_stateListNode.List)
                    return;

                // The node is unlinked from its old list before being appended to the new one,
                // which keeps the one-list-per-element rule.
                element.m_stateListNode.List.Remove(element.m_stateListNode);
                }
            element.m_stateListNode = stateLinkedList.AddLast(element);
            element.m_state = state;
            }

        /// <summary>
        /// Adds the given instance to the <see cref="ChangeSet"/>  as the given state. Relationships targeting this instance will also be recursively added to this
        /// <see cref="ChangeSet"/> as <see cref="ChangeSetElementState.Existing"/>.
        /// </summary>	
        /// <param name="instance"><see cref="IECInstance"/> to add to the ChangeSet</param>
        /// <param name="state"><see cref="ChangeSetElementState"/>, indicating how this instance should be interpreted.</param>
        public void Add(IECInstance instance, ChangeSetElementState state)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            this.Add(instance, state, true);
            }

        /// <summary>
        /// Adds the given instance to the <see cref="ChangeSet"/>  as the given state.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="state"><see cref="ChangeSetElementState"/>, indicating how this instance should be interpreted.</param>
        /// <param name="addRelationships"><c>true</c> if relationships going have been added to this ChangeSet.  Note that if its possible that this call can errenously fail with
        /// duplicate relationships if inadvertent duplicates were allocated.  In such cases, manually remove the related duplicate instance.</param>
        public void Add(IECInstance instance, ChangeSetElementState state, bool addRelationships)
            {
            Add(instance, null, state, addRelationships);
            }

        private void Add(IECInstance instance, IECInstance baselineInstance, ChangeSetElementState state, bool addRelationships)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

            // The duplicate check runs before any handler is attached, so a rejected Add leaves
            // the instance without extra subscriptions.
            if (this.InChangeSet(instance))
                {
                throw ThrowingPolicy.Apply(new ArgumentException("The instance specified already exists in the changeset.", "instance"));
                }

            ChangeSetElement changeSetElement = CreateChangeSetElement(instance, baselineInstance, state);

            // Handlers are attached only after the element is registered. Any event raised by
            // later steps then already finds the element.
            instance.ECPropertyValueChanged += m_propChangeHandler;
            instance.ECArrayCountChanged += m_arrayCountChangeHandler;

            if (addRelationships)
                {
                changeSetElement.m_relationshipInstanceCollection = instance.GetRelationshipInstances();
                changeSetElement.m_relationshipInstanceCollection.RelationshipDelayInstantiated += m_relDelayInstantiatedHandler;
                changeSetElement.m_relationshipInstanceCollection.RelationshipAdded += m_relAddedHandler;
                changeSetElement.m_relationshipInstanceCollection.RelationshipRemoved += m_relRemovedHandler;

                // Do not add the endpoints of the relationship instances, because the other way round is not true.
                foreach (IECRelationshipInstance relInstance in changeSetElement.m_relationshipInstanceCollection.GetAllocatedRelationshipInstances())
                    {
                    if (!InChangeSet(relInstance))
                        Add(relInstance);
                    }
                IECRelationshipInstance relationshipInstance;
                // RelationshipChanged is subscribed only when relationships are tracked.
                // RemoveElementHandlers unsubscribes unconditionally, and removing a handler that
                // was never added does nothing.
                if (null != (relationshipInstance = instance as IECRelationshipInstance))
                    {
                    relationshipInstance.RelationshipChanged += m_relChangedHandler;
                    }
                }
            }

        /// <summary>
        /// Adds an instance whose state is set to <see cref="ChangeSetElementState.Existing"/>.
        /// </summary>
        /// <param name="instance"></param>
        public void Add(IECInstance instance)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            this.Add(instance, ChangeSetElementState.Existing);
            }

        /// <summary>
        /// Adds a collection of instances to the <see cref="ChangeSet"/> as the given state.
        /// </summary>
        /// <param name="instances">Collection of instances to add.</param>
        /// <param name="state">State to set to all new instances.</param>
        public void Add(IEnumerable instances, ChangeSetElementState state)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instances)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instances"));
                }
            foreach (IECInstance instance in instances)
                {
                this.Add(instance, state);
                }
            }

        private void PropertyValueChangedHandler(object sender, ECPropertyValueChangedEventArgs args)
            {
            if (null == args || null == args.PropertyValue)
                return;

            ChangeSetElement element = GetChangeSetElement(args.PropertyValue.Instance);

            if (null == element) // No valid Element
                return;

            // A read-only value on an instance whose baseline already holds a non-null value is
            // treated as cached server data and is not recorded. This path only runs with
            // baselines on, which guarantees m_baseline is not null.
            if (!args.PropertyValue.IsNull && this.BaselinesEnabled && args.PropertyValue.IsReadOnly)
                {
                IECPropertyValue basePropertyValue = ((IECValueContainer)element.m_baseline).GetPropertyValue(args.PropertyValue.AccessString);
                if(null != basePropertyValue && !basePropertyValue.IsNull)
                    {
                    // Instance class is read only and the value has already been written to the persistent service and cached
                    // so don't bother adding it to the changeset
                    if(null !=  args.PropertyValue.Property)
                        {
                        LoggerInstance.info(String.Format(CultureInfo.CurrentCulture, "The value of property '{0}' changed in memory but it is not added to the ChangeSet because it is ReadOnly.", args.PropertyValue.Property.Name));
                        }
                    return;
                    }
                }
            // Only an unchanged element moves to Modified. New and Deleted elements keep their
            // state while still collecting changed properties.
            if (ChangeSetElementState.Existing == element.m_state)
                SetChangeSetElementState(element, ChangeSetElementState.Modified);

            element.AddChangedProperty(args.PropertyValue);

            if (null != ChangeSetModified)
                {
                ChangeSetModified(this, args.PropertyValue);
                }
            }

        private void ArrayCountChangedHandler(object sender, ECArrayCountChangedEventArgs args)
            {
            ChangeSetElement element = GetChangeSetElement(args.Array.Instance);

            if (null == element) // No valid Element
                return;
            if (ChangeSetElementState.Existing == element.m_state)
                SetChangeSetElementState(element, ChangeSetElementState.Modified);

            element.AddChangedProperty(args.Array);

            if (null != ChangeSetModified)
                {
                ChangeSetModified(this, args.Array);
                }
            }

        /// <summary>
        /// Delay-instantiated relationships join the set as Existing, so merely materialising them
        /// does not count as a change.
        /// </summary>
        private void RelationshipDelayInstantiatedHandler(object sender, IECRelationshipInstanceEventArgs args)
            {
            ChangeSetElement element = GetChangeSetElement(args.Instance);
            if (null == element) // No valid Element
                {
                this.Add(args.Instance);
                }
            }

        private void RelationshipAddedHandler(object sender, IECRelationshipInstanceEventArgs args)
            {
            ChangeSetElement element = GetChangeSetElement(args.Instance);
            if (null == element) // No valid Element
                {
                this.Add(args.Instance, ChangeSetElementState.New);
                element = GetChangeSetElement(args.Instance);
                }
            else
                {
                // A relationship already tracked, for example one that was removed earlier,
                // becomes New again when it is added back.
                this.MarkNew(args.Instance);
                }

            RelationshipChangeType object_info = new RelationshipChangeType();
            object_info.element = element;
            object_info.changeType = RelationshipChangeType.ChangeType.Added;

            // Relationship additions and removals are pushed on a stack so RevertToBaseline can
            // undo them in reverse order.
            element.m_relationshipChangeStack.Push(object_info);

            if (null != ChangeSetModified)
                {
                ChangeSetModified(this, null);
                }
            }

        private void RelationshipRemovedHandler(object sender, IECRelationshipInstanceEventArgs args)
            {
            ChangeSetElement element = GetChangeSetElement(args.Instance);
            if (null != element) // Valid Element
                {
                // Removing a tracked relationship marks it Deleted instead of dropping it, so the
                // deletion is still enumerated and written.
                this.MarkDeleted(args.Instance);

                RelationshipChangeType object_info = new RelationshipChangeType();
                object_info.element = element;
                object_info.changeType = RelationshipChangeType.ChangeType.Deleted;

                element.m_relationshipChangeStack.Push(object_info);

                if (null != ChangeSetModified)
                    {
                    ChangeSetModified(this, null);
                    }
                }
            }

        private void RelationshipChangedHandler(object sender, IECRelationshipInstanceEventArgs args)
            {
            ChangeSetElement element = GetChangeSetElement(args.Instance);
            if (null != element) // Valid Element
                {
                if (ChangeSetElementState.Existing == element.m_state)
                    SetChangeSetElementState(element, ChangeSetElementState.Modified);
                }
            if (null != ChangeSetModified)
                {
                ChangeSetModified(this, null);
                }
            }

        /// <summary>
        /// Marks an instance for deletion. if the instance is not in the <see cref="ChangeSet"/>, it will be added with the state <see cref="ChangeSetElementState.Deleted"/>.
        /// </summary>
        /// <param name="instance"></param>
        public void MarkDeleted(IECInstance instance)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }
            if (false == InChangeSet(instance))
                {
                this.Add(instance, ChangeSetElementState.Deleted);
                }
            else
                {
                ChangeSetElement element = GetChangeSetElement(instance);
                // An instance already in the set is switched to Deleted whatever its current
                // state, including New.
                SetChangeSetElementState(element, ChangeSetElementState.Deleted);
                }
            }

        /// <summary>
        /// Marks an instance as new. if the instance is not in the <see cref="ChangeSet"/>, it will be added with the state <see cref="ChangeSetElementState.New"/>.
        /// </summary>
        /// <param name="instance"></param>
        public void MarkNew(IECInstance instance)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }

            if (false == InChangeSet(instance))
                {
                this.Add(instance, ChangeSetElementState.New);
                }
            else
                {
                ChangeSetElement element = GetChangeSetElement(instance);
                SetChangeSetElementState(element, ChangeSetElementState.New);
                }
            }

        /// <summary>
        /// Marks an instance as modified. if the instance is not in the <see cref="ChangeSet"/>, it will be added with the state <see cref="ChangeSetElementState.Modified"/>.
        /// </summary>
        /// <param name="instance"></param>
        public void MarkModified(IECInstance instance)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            this.MarkModified(instance, false);
            }

        /// <summary>
        /// Marks an instance as modified. if the instance is not in the <see cref="ChangeSet"/>, it will be added with the state <see cref="ChangeSetElementState.Modified"/>.
        /// Can specify whether all property values are set as modified in case the other system requires it.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="setAllPropertyValuesAsModified"></param>
        /// <remarks>
        /// This is necessary because the IsModified member of each value returns true if currently changed since being loaded,
        /// but when sending to other system must be saved regardless of whether the value was set.
        /// </remarks>
        public void MarkModified(IECInstance instance, bool setAllPropertyValuesAsModified)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }
            IEnumerable<IECPropertyValue> prop = null;
            if (setAllPropertyValuesAsModified)
                prop = instance;
            this.MarkModified(instance, prop);
            }

        /// <summary>
        /// Marks an instance as modified. if the instance is not in the <see cref="ChangeSet"/>, it will be added with the state <see cref="ChangeSetElementState.Modified"/>.
        /// Can specify whether all property values are set as modified in case the other system requires it.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="modifiedProperties"></param>
        /// <remarks>
        /// This is necessary because the IsModified member of each value returns true if currently changed since being loaded,
        /// but when sending to other system must be saved regardless of whether the value was set.
        /// </remarks>
        public void MarkModified(IECInstance instance, IEnumerable<IECPropertyValue> modifiedProperties)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }

            // After this Add the element is already Modified. The check below only matters for an
            // element that was present as Existing.
            if (false == InChangeSet(instance))
                {
                this.Add(instance, ChangeSetElementState.Modified);
                }

            ChangeSetElement element = GetChangeSetElement(instance);

            if (ChangeSetElementState.Existing == element.m_state)
                SetChangeSetElementState(element, ChangeSetElementState.Modified);

            if (null != modifiedProperties)
                {
                foreach (IECPropertyValue changedProperty in modifiedProperties)
                    {
                    element.AddChangedProperty(changedProperty);
                    }
                }
            }

        /// <summary>
        /// Checks if the specified instance is marked for deletion in this <see cref="ChangeSet"/>.
        /// </summary>
        /// <returns><c>true</c> if instance is marked for deletion; otherwise <c>false</c>, also when the instance does not exist in the changeset.</returns>
        /// <parameter name="instance">Instance to check</parameter>
        public bool IsMarkedForDeletion(IECInstance instance)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }
            ChangeSetElement element = GetChangeSetElement(instance);
            if (null == element)
                return false;
            return element.m_state == ChangeSetElementState.Deleted;
            }

        /// <summary>
        /// Checks if the specified instance is marked as modified in this <see cref="ChangeSet"/>.
        /// </summary>
        /// <returns><c>true</c> if instance is marked as modified; otherwise <c>false</c>, also when the instance does not exist in the changeset.</returns>
        /// <param name="instance"><see cref="IECInstance"/> to check.</param>
        public bool IsModified(IECInstance instance)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }
            ChangeSetElement element = GetChangeSetElement(instance);
            if (null == element)
                return false;
            return element.m_state == ChangeSetElementState.Modified;
            }

        /// <summary>
        /// Gets the state of the specified instance.
        /// </summary>
        /// <param name="instance">Instance to check. </param>
        /// <returns>Returns the <see cref="ChangeSetElementState"/> of the instance if it is in the <see cref="ChangeSet"/></returns>
        public ChangeSetElementState GetState(IECInstance instance)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            ChangeSetElementState state;
            if (TryGetState(instance, out state))
                return state;
            // A null instance fails inside TryGetState before this point. An instance that is not
            // in the set throws here.
            throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, "Can not obtain state in changeset for the instance of class '{0}' with id '{1}' because it does not belong to the set", instance.ClassDefinition.Name, instance.InstanceId));
            }

        /// <summary>
        /// Attempts to get the state of the specifed instance.
        /// </summary>
        /// <param name="instance">Instance to check.</param>
        /// <param name="state">When this method returns, contains a <see cref="ChangeSetElementState"/> represeting the state of the specified instance. 
        /// If the instance does not exist in the <see cref="ChangeSet"/> this will always be <see cref="ChangeSetElementState.Existing"/> </param>
        /// <returns><c>true</c> if the state of the instance could be determined; <c>false</c> if the state of the instance is not in the changeset.</returns>
        public bool TryGetState(IECInstance instance, out ChangeSetElementState state)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }
            ChangeSetElement element = GetChangeSetElement(instance);
            if (null == element)
                {
                state = ChangeSetElementState.Existing;
                return false;
                }
            state = element.m_state;
            return true;
            }

        /// <summary>
        /// Checks if the specified instance is marked as new in this <see cref="ChangeSet"/>.
        /// </summary>
        /// <param name="instance">Instance to check.</param>
        /// <returns><c>true</c> if instance is marked as new, otherwise <c>false</c>. Note that this will return false if the instance does not exist in the ChangeSet.</returns>
        public bool IsMarkedNew(IECInstance instance)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }
            ChangeSetElement element = GetChangeSetElement(instance);
            if (null == element)
                return false;
            return element.m_state == ChangeSetElementState.New;
            }

        /// <summary>
        /// Checks if the specified instance has been added to the <see cref="ChangeSet"/> regardless of state.
        /// </summary>
        /// <param name="instance">instance to check.</param>
        /// <returns><c>true</c> if instance was added in the past; <c>false</c> otherwise.</returns>
        public bool InChangeSet(IECInstance instance)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }
            ChangeSetElement element = GetChangeSetElement(instance);
            if (null == element)
                {
                return false;
                }
            return true;
            }

        #region IEnumerable members
        /// <summary>
        /// Returns an enumerator that iterates through the changeset.  To specify flags, use <see cref="GetEnumerator(ChangeSetEnumeratorFlags)"/>.
        /// </summary>
        /// <returns />
        public IEnumerator<IECInstance> GetEnumerator()
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            return GetEnumerator(ChangeSetEnumeratorFlags.None);
            }

        /// <summary>
        /// Returns an enumerator that iterates through the changeset.  To specify flags, use <see cref="GetEnumerator(ChangeSetEnumeratorFlags)"/>.
        /// </summary>
        /// <returns />
        IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            return GetEnumerator(ChangeSetEnumeratorFlags.None);
            }

        /// <summary>
        /// Returns an enumerator that iterates through the changeset, and allows you to exclude certain states from the enumerator's results.
        /// </summary>
        /// <param name="flags">One or more flags, combined together with an or operator on a <see cref="ChangeSetEnumeratorFlags"/> enumeration, indicating which state(s) to exclude from enumeration</param>
        /// <returns />
        public IEnumerator<IECInstance> GetEnumerator(ChangeSetEnumeratorFlags flags)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            return GetEnumerator(flags, (ProcessedInstanceTracker)null);
            }

        /// <summary>
        /// Returns an enumerable that iterates through the changeset, and allows you to exclude certain states from the enumerator's results.
        /// </summary>
        /// <param name="flags">One or more flags, combined together with an or operator on a <see cref="ChangeSetEnumeratorFlags"/> enumeration, indicating which state(s) to exclude from enumeration</param>
        /// <returns />
        public IEnumerable<IECInstance> GetEnumerable(ChangeSetEnumeratorFlags flags)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            return GetEnumerable(flags, null);
            }

        /// <summary>
        /// Returns an enumerable that iterates through the changeset, and allows you to exclude certain states from the enumerator's results.
        /// If an instance tracker is provided instances already processed are excluded from the enumeration.
        /// </summary>
        /// <param name="flags">One or more flags, combined together with an or operator on a <see cref="ChangeSetEnumeratorFlags"/> enumeration, indicating which state(s) to exclude from enumeration</param>
        /// <param name="instanceTracker">Which <see cref="ProcessedInstanceTracker"/> to use in order to dertimine which
        /// <see cref="IECInstance"/> objects have been marked as having been processed.</param>
        /// <returns />
        public IEnumerable<IECInstance> GetEnumerable(ChangeSetEnumeratorFlags flags, ProcessedInstanceTracker instanceTracker)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            // States are yielded in a fixed order: new, then modified, then deleted, then
            // existing. Within each state, relationships come before plain instances. Because this
            // is an iterator, the disposed check here only runs when enumeration starts, not when
            // the method is called.
            if ((flags & ChangeSetEnumeratorFlags.ExcludeNewElements) == 0)
                {
                foreach (IECInstance changeSetInstance in GetUnprocessedInstances(m_newRelationshipInstances, instanceTracker))
                    {
                    yield return changeSetInstance;
                    }
                foreach (IECInstance changeSetInstance in GetUnprocessedInstances(m_newInstances, instanceTracker))
                    {
                    yield return changeSetInstance;
                    }
                }
            if ((flags & ChangeSetEnumeratorFlags.ExcludeModifiedElements) == 0)
                {
                foreach (IECInstance changeSetInstance in GetUnprocessedInstances(m_modifiedRelationshipInstances, instanceTracker))
                    {
                    yield return changeSetInstance;
                    }
                foreach (IECInstance changeSetInstance in GetUnprocessedInstances(m_modifiedInstances, instanceTracker))
                    {
                    yield return changeSetInstance;
                    }
                }
            if ((flags & ChangeSetEnumeratorFlags.ExcludeDeletedElements) == 0)
                {
                foreach (IECInstance changeSetInstance in GetUnprocessedInstances(m_deletedRelationshipInstances, instanceTracker))
                    {
                    yield return changeSetInstance;
                    }
                foreach (IECInstance changeSetInstance in GetUnprocessedInstances(m_deletedInstances, instanceTracker))
                    {
                    yield return changeSetInstance;
                    }
                }
            if ((flags & ChangeSetEnumeratorFlags.ExcludeExistingElements) == 0)
                {
                foreach (IECInstance changeSetInstance in GetUnprocessedInstances(m_existingInstances, instanceTracker))
                    {
                    yield return changeSetInstance;
                    }
                }
            }

        /// <summary>
        /// Returns an enumerator that iterates through the changeset, and allows you to exclude certain states from the enumerator's results.
        /// If an instance tracker is provided instances already processed are excluded from the enumeration.
        /// </summary>
        /// <param name="flags">One or more flags, combined together with an or operator on a <see cref="ChangeSetEnumeratorFlags"/> enumeration, indicating which state(s) to exclude from enumeration</param>
        /// <param name="instanceTracker">Which <see cref="ProcessedInstanceTracker"/> to use in order to dertimine which
        /// <see cref="IECInstance"/> objects have been marked as having been processed.</param>
        /// <returns />
        public IEnumerator<IECInstance> GetEnumerator(ChangeSetEnumeratorFlags flags, ProcessedInstanceTracker instanceTracker)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            return GetEnumerable(flags, instanceTracker).GetEnumerator();
            }

        private static IEnumerable<IECInstance> GetUnprocessedInstances(LinkedList<ChangeSetElement> elementList, ProcessedInstanceTracker instanceTracker)
            {
            LinkedListNode<ChangeSetElement> element = elementList.First;
            LinkedListNode<ChangeSetElement> previousElement = null;
            
            // Carefully iterate the linked list (with nodes) without using an enumerator
            // so that the iteration does not throw an InvalidOperationException when 
            // another thread modifies the list.  If an instance is removed and you reference
            // its next item its just null, and this iteration ends without an error.
            while (true)
                {
                if (null != previousElement)
                    element = previousElement.Next;

                if (null == element)
                    break;

                IECInstance instance = element.Value.m_instance;
                previousElement = element;
                // Instances the tracker has already marked are skipped. The tracker is only read
                // here, never updated.
                if (null != instanceTracker)
                    {
                    if (instanceTracker.IsProcessed(instance))
                        continue;
                    }

                yield return instance;
                }
            }

        /// <summary>
        /// Gets an enumerator over the property values on a given instance that have been changed since the object was read from the server.  Please set IsChanged 
        /// to false in your code to prevent the same value from being returned in this method repeatedly.
        /// </summary>
        /// <param name="instance">Instance to get the changed prorerties for.  If it does not exist in the <see cref="ChangeSet"/> the enumerator is empty.</param>
        /// <returns>Enumerator over the properties that have been changed in the in memory copy.</returns>
        public IEnumerator<IECPropertyValue> GetChangedPropertiesEnumerator(IECInstance instance)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }
            ChangeSetElement element = GetChangeSetElement(instance);
            if (null == element)
                return s_emptyPropertyValueList.GetEnumerator();

            return element.ChangedProperties.GetEnumerator();
            }

        /// <summary>
        /// Gets the baseline copy of the instance for returning original values after client modifications.
        /// Note this method can only be called on a ChangeSet that has been created with baselines enabled
        /// via the <see cref="ChangeSet(bool)">constructor</see> (default is off).
        /// </summary>
        /// <param name="instance">Instance to get the baseline copy of.</param>
        /// <returns>Baseline copy of the instance.</returns>
        public IECInstance GetBaseline(IECInstance instance)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (false == m_baselinesEnabled)
                throw ThrowingPolicy.Apply(new BaselineNotEnabledException("The GetBaseline method can only be executed if the ChangeSet was constructed with baselines enabled.  Try checking the BaselinesEnabled property before invoking this method"));
            if (null == instance)
                {
                throw new ArgumentNullException("instance");
                }
            ChangeSetElement element = GetChangeSetElement(instance);
            if (null == element)
                {
                throw new ArgumentException("Can not obtain instance baseline because it does not belong to the ChangeSet");
                }
            return element.m_baseline;
            }
        #endregion

        /// <summary>
        /// Resets the ChangeSet after a successful commit so the ChangeSet can be reused for subsequent commits.
        /// </summary>
        public void ResetChangeSetForReuseAfterSuccessfulCommit()
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            // Survivors are collected before Clear, because Clear drops every element and its
            // handlers. Deleted instances are left out for good.
            List<IECInstance> instancesToReAdd = new List<IECInstance>();
            foreach (ChangeSetElement element in m_elements)
                {
                if (ChangeSetElementState.Deleted != element.m_state)
                    instancesToReAdd.Add(element.m_instance);
                }

            this.Clear();

            foreach(IECInstance instance in instancesToReAdd)
                {
                // Re-adding one instance can recursively add its relationships, which may also be
                // in this list, so each instance is checked again first. Every survivor comes back
                // as Existing with a fresh baseline taken from its current values.
                if (false == this.InChangeSet(instance))
                    this.Add(instance, ChangeSetElementState.Existing);
                }
            }

        /// <summary>
        /// Clears the ChangeSet.
        /// </summary>
        public void Clear()
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            // Handlers are detached before the elements are dropped. Otherwise the instances would
            // keep calling into this set.
            foreach (ChangeSetElement element in m_elements)
                {
                RemoveElementHandlers(element);
                }

            m_elements.Clear();

            // The state lists are replaced, not emptied. Nodes still held by old elements then
            // belong to the discarded lists.
            InitializeStateLists();
            }

        private void RemoveElementHandlers(ChangeSetElement element)
            {
            element.m_instance.ECPropertyValueChanged -= m_propChangeHandler;
            element.m_instance.ECArrayCountChanged -= m_arrayCountChangeHandler;

            if (null != element.m_relationshipInstanceCollection)
                {
                element.m_relationshipInstanceCollection.RelationshipAdded -= m_relAddedHandler;
                element.m_relationshipInstanceCollection.RelationshipRemoved -= m_relRemovedHandler;
                element.m_relationshipInstanceCollection.RelationshipDelayInstantiated -= m_relDelayInstantiatedHandler;
                }
            IECRelationshipInstance relationshipInstance;
            if (null != (relationshipInstance = element.m_instance as IECRelationshipInstance))
                {
                relationshipInstance.RelationshipChanged -= m_relChangedHandler;
                }
            }

        /// <summary>
        /// Removes an instance from the <see cref="ChangeSet"/> completely.
        /// </summary>
        /// <param name="instance"></param>
        public void Remove(IECInstance instance)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == instance)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
                }
            ChangeSetElement element = GetChangeSetElement(instance);
            if (null == element)
                {
                return;
                }
            RemoveElementHandlers(element);

            // The element is unlinked from its state list first, so enumeration no longer sees it,
            // and only then removed from the keyed collection.
            if (null != element.m_stateListNode)
                {
                element.m_stateListNode.List.Remove(element.m_stateListNode);
                }
            long index;
            if (this.TryGetIndexId(instance, out index))
                this.m_elements.Remove(index);
            }

        /// <summary>
        /// Reverts the in memory copies back to the original state, with all the property values loaded and information queried only individually set as modified.
        /// This should be used after a commit error has occurred to enable the user to retry the operation.
        /// </summary>
        public void RevertToBaseline()
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (false == m_baselinesEnabled)
                throw ThrowingPolicy.Apply(new BaselineNotEnabledException("The RevertToBaseline method can only be executed if the ChangeSet was constructed with baselines enabled.  Try checking the BaselinesEnabled property before invoking this method"));
            List<IECInstance> instances = new List<IECInstance>();
            foreach (ChangeSetElement element in m_elements)
                {
                // New and Deleted elements are gathered here and removed after the loop, because
                // removing from m_elements inside this foreach would break the enumeration.
                if ((element.m_state == ChangeSetElementState.New) || (element.m_state == ChangeSetElementState.Deleted))
                    {
                    instances.Add(element.m_instance);
                    continue;
                    }
                IECRelationshipInstanceCollection relInstCollection = element.m_relationshipInstanceCollection;
                if (null != relInstCollection)
                    {
                    // Relationship handlers are detached while the stack is replayed, so the undo
                    // steps themselves are not recorded as new changes. They are attached again
                    // afterwards.
                    relInstCollection.RelationshipAdded -= m_relAddedHandler;
                    relInstCollection.RelationshipRemoved -= m_relRemovedHandler;
                    relInstCollection.RelationshipDelayInstantiated -= m_relDelayInstantiatedHandler;
                    while (element.m_relationshipChangeStack.Count > 0)
                        {
                        RelationshipChangeType object_info = (RelationshipChangeType)element.m_relationshipChangeStack.Pop();

                        // Undo is the inverse of each recorded step: an addition is removed and a
                        // removal is added back. Because this is a stack, the latest step is
                        // undone first.
                        if (RelationshipChangeType.ChangeType.Added == object_info.changeType)
                            {
                            relInstCollection.Remove((IECRelationshipInstance)object_info.element.m_instance);
                            }
                        else if (RelationshipChangeType.ChangeType.Deleted == object_info.changeType)
                            {
                            relInstCollection.Add((IECRelationshipInstance)object_info.element.m_instance);
                            }
                        }
                    relInstCollection.RelationshipAdded += m_relAddedHandler;
                    relInstCollection.RelationshipRemoved += m_relRemovedHandler;
                    relInstCollection.RelationshipDelayInstantiated += m_relDelayInstantiatedHandler;
                    }

                // Property handlers are detached for the same reason, so that writing old values
                // back does not record them as changes again.
                element.m_instance.ECPropertyValueChanged -= m_propChangeHandler;
                element.m_instance.ECArrayCountChanged -= m_arrayCountChangeHandler;
                foreach (IECPropertyValue changedValue in element.ChangedProperties)
                    {
                    IECPropertyValue originalValue = ((IECValueContainer)element.m_baseline).GetPropertyValue(changedValue.AccessString);
                    // A value with no counterpart in the baseline did not exist originally, so it
                    // is removed from its container.
                    if (null == originalValue)
                        {
                        if (changedValue.Container is IECInstance)
                            ((IECValueContainer)element.m_instance).RemoveValue(changedValue);
                        else
                            changedValue.Container.RemoveValue(changedValue);
                        continue;
                        }
                    if (originalValue.IsNull)
                        {
                        changedValue.SetToNull();
                        continue;
                        }
                    // Only scalar values are copied back. Array and struct values that changed are
                    // left as they are in the instance.
                    if (!originalValue.IsArray && !originalValue.IsStruct)
                        {
                        object nativeValue = originalValue.NativeValue;
                        changedValue.NativeValue = nativeValue;
                        }
                    }
                element.ClearChangedProperties();

                element.m_instance.ECPropertyValueChanged += m_propChangeHandler;
                element.m_instance.ECArrayCountChanged += m_arrayCountChangeHandler;

                IECRelationshipInstance relInstance;
                if (null != (relInstance = element.m_instance as IECRelationshipInstance))
                    {
                    IECRelationshipInstance baselineRelInst = element.m_baseline as IECRelationshipInstance;

                    // Source and Target are restored from the baseline with the change handler
                    // off, which keeps this undo out of the change state.
                    relInstance.RelationshipChanged -= m_relChangedHandler;
                    relInstance.Source = baselineRelInst.Source;
                    relInstance.Target = baselineRelInst.Target;
                    relInstance.RelationshipChanged += m_relChangedHandler;
                    }

                // Each kept element returns to the state it had when it was added, for example
                // Existing after in-memory edits.
                SetChangeSetElementState(element, element.m_originalState);
                }
            foreach (IECInstance instance in instances)
                {
                Remove(instance);
                }
            if (null != ChangeSetReverted)
                {
                ChangeSetReverted(this);
                }
            }

        /// <summary>
        /// Raises the <see cref="ChangeSetCommitted"/> event, just for informational purposes.
        /// </summary>
        public void RaiseCommitted()
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null != ChangeSetCommitted)
                {
                ChangeSetCommitted(this);
                }
            }

        /// <summary>
        /// Gets the number of <see cref="IECInstance"/>s that are actually in the ChangeSet.
        /// </summary>
        public int Count
            {
            get 
                {
                if (m_disposed)
                    throw new ObjectDisposedException("ChangeSet");

                return m_elements.Count;
                }
            }

        /// <summary>
        /// Checks if the <see cref="ChangeSet"/> contains relevant changes.
        /// </summary>
        public bool HasChanges
            {
            get 
                {
                if (m_disposed)
                    throw new ObjectDisposedException("ChangeSet");

                // True when at least one element is outside the existing list. For example, 5
                // elements with 5 existing gives false, and 5 elements with 4 existing gives true.
                // An empty set has no changes.
                if (m_elements.Count > 0 && m_elements.Count != m_existingInstances.Count)
                    return true;
                return false;
                }
            }

        #region IXmlSerializableWithContext Members

        /// <summary>
        /// Writes the <see cref="ChangeSet"/> to an XmlWriter. Note that the <see cref="IDataSourceAdapter"/> that was used to populate the <see cref="ECObject"/>s in this ChangeSet should
        /// be used for serialization and deserialization of the ChangeSet.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="parameters"></param>
        public void WriteXml(XmlWriter writer, IExtendedParameters parameters)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == writer)
                throw ThrowingPolicy.Apply(new ArgumentNullException("writer"));
            writer.WriteStartElement(s_XmlElementNameChangeSet, s_XmlNamespace);

            DynamicXmlSerializer.WriteTypeAttribute(writer, this);

            writer.WriteAttributeString(s_XmlAttributeID, m_changeSetId);
            writer.WriteAttributeString(s_XmlAttributeBaselinesEnabled, m_baselinesEnabled.ToString(CultureInfo.InvariantCulture));

            // ChangeSetCollection element
            writer.WriteStartElement(s_XmlElementNameCollection);

            // ChangeSet serialization mode should always be in Native mode.
            ECInstanceSerializationBehaviors oldSerialBehaviors = null;
            // The caller's serialization behaviour is saved here, then forced to Native mode while
            // the set is written. The finally block restores it, or removes it if none was
            // present, so parameters come back unchanged even when writing throws.
            if (NamedValueAccessor<ECInstanceSerializationBehaviorsAccessor, ECInstanceSerializationBehaviors>.IsContainedIn(parameters))
                oldSerialBehaviors = NamedValueAccessor<ECInstanceSerializationBehaviorsAccessor, ECInstanceSerializationBehaviors>.GetFrom(parameters);
            ECInstanceSerializationBehaviorsAccessor.SetIn(parameters, ECInstanceSerializationMode.Native);

            ProcessedInstanceTracker instanceTracker = new ProcessedInstanceTracker();
            try
                {
                foreach (ChangeSetElement element in m_elements)
                    {
                    // Ignore elements that are unchanged
                    if (ChangeSetElementState.Existing == element.m_state)
                        continue;

                    // ChangeSetElement element with state attributes
                    writer.WriteStartElement(s_XmlElementNameChangeSetElement);
                    writer.WriteAttributeString(s_XmlAttributeState, element.m_state.ToString());
                    // ReadXml never reads originalState back. A loaded element gets its written
                    // state as its original state too.
                    writer.WriteAttributeString(s_XmlAttributeOriginalState, element.m_originalState.ToString());

                    // ChangedProperties sub element
                    if (ChangeSetElementState.Modified == element.m_state)
                        {
                        writer.WriteStartElement(s_XmlElementNameChangedProperties);

                        foreach (IECPropertyValue changedValue in element.ChangedProperties)
                            {
                            // ChangedProperty element
                            writer.WriteStartElement(s_XmlElementNameProperty);
                            writer.WriteAttributeString(s_XmlAttributeAccessor, changedValue.AccessString);
                            writer.WriteEndElement();
                            }
                        writer.WriteEndElement();
                        }

                    IECRelationshipInstance relationshipInstance;
                    if (null != (relationshipInstance = element.m_instance as IECRelationshipInstance))
                        {
                        // source endpoint
                        this.WriteRelationshipEndpoint(writer, parameters, relationshipInstance.Source, instanceTracker);
                        // target endpoint
                        this.WriteRelationshipEndpoint(writer, parameters, relationshipInstance.Target, instanceTracker);

                        this.WriteRelationshipObjectElement(writer, parameters, relationshipInstance, (IECRelationshipInstance)element.m_baseline, instanceTracker, true);
                        }
                    else
                        {
                        // Object
                        IECInstance instanceToSerialize = GetInstanceCopyForSerialization(element);

                        this.WriteObjectElement(writer, parameters, instanceToSerialize, element.m_instance, element.m_baseline, instanceTracker, true);


                        // For a new object, its relationships are written after the primary
                        // Object. ReadXml attaches each non-primary relationship to the primary
                        // instance read earlier in the same ChangeSetElement, so the primary must
                        // come first.
                        if (ChangeSetElementState.New == element.m_state)
                            {
                            foreach (IECRelationshipInstance relInstance in element.m_instance.GetRelationshipInstances())
                                {
                                if (element.m_instance == relInstance.Target)
                                    this.WriteRelationshipEndpoint(writer, parameters, relInstance.Source, instanceTracker);     // source endpoint
                                else
                                    this.WriteRelationshipEndpoint(writer, parameters, relInstance.Target, instanceTracker);     // target endpoint


                                // The live relationship is passed as its own baseline, so a
                                // non-primary relationship is written with a copy of its current
                                // values in the baseline slot.
                                this.WriteRelationshipObjectElement(writer, parameters, relInstance, relInstance, instanceTracker, false);

                                }
                            }
                        }

                    writer.WriteEndElement();
                    // ChangeSetElement element
                    }

                // end ChangeSetCollection element
                writer.WriteEndElement();

                // end ChangeSet element
                writer.WriteEndElement();
                }
            finally
                {
                if (null != oldSerialBehaviors)
                    NamedValueAccessor<ECInstanceSerializationBehaviorsAccessor, ECInstanceSerializationBehaviors>.SetIn(parameters, oldSerialBehaviors);
                else
                    NamedValueAccessor<ECInstanceSerializationBehaviorsAccessor, ECInstanceSerializationBehaviors>.RemoveFrom(parameters);
                }
            }

        private void WriteObjectElement(XmlWriter writer, IExtendedParameters parameters, IECInstance instanceToSerialize,
                                        IECInstance originalInstance, IECInstance baselineInstance,
                                        ProcessedInstanceTracker tracker, bool isPrimary)
            {
            // Object element
            writer.WriteStartElement(s_XmlElementNameObject);
            WriteCommonObject(writer, parameters, instanceToSerialize, originalInstance, baselineInstance, tracker, isPrimary);
            // Object element
            writer.WriteEndElement();
            }
        private void WriteRelationshipEndpoint(XmlWriter writer, IExtendedParameters parameters, IECInstance endpoint,
                                               ProcessedInstanceTracker tracker)
            {
            ChangeSetElement endpointElement = GetChangeSetElement(endpoint);
            if (null != endpointElement && ChangeSetElementState.Existing != endpointElement.m_state &&
                false == tracker.IsProcessed(endpoint))
                {
                IECInstance endpointInstanceToSerialize = GetInstanceCopyForSerialization(endpointElement);
                this.WriteObjectElement(writer, parameters, endpointInstanceToSerialize, endpoint, endpointElement.m_baseline, tracker, false);
                }
            }
        private void WriteRelationshipObjectElement(XmlWriter writer, IExtendedParameters parameters, IECRelationshipInstance instanceToSerialize,
                                                    IECRelationshipInstance baselineInstance, ProcessedInstanceTracker tracker, bool isPrimary)
            {
            // Relationship Object element
            writer.WriteStartElement(s_XmlElementNameRelationshipObject);
            bool firstTime;
            writer.WriteAttributeString(s_XmlAttributeSource, m_objectIDGenerator.GetId(instanceToSerialize.Source, out firstTime).ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString(s_XmlAttributeTarget, m_objectIDGenerator.GetId(instanceToSerialize.Target, out firstTime).ToString(CultureInfo.InvariantCulture));
            WriteCommonObject(writer, parameters, instanceToSerialize, instanceToSerialize, baselineInstance, tracker, isPrimary);
            // Relationship Object element
            writer.WriteEndElement();
            }
        private void WriteCommonObject(XmlWriter writer, IExtendedParameters parameters, IECInstance instanceToSerialize,
                                       IECInstance originalInstance, IECInstance baselineInstance,
                                       ProcessedInstanceTracker tracker, bool isPrimary)
            {
            // id attribute
            bool firstTime;
            // The id written here comes from the same ObjectIDGenerator that keys m_elements. An
            // endpoint that was never added still gets a fresh id at this point, so every object
            // in one document has a distinct id. The reader uses these ids only to match repeated
            // references within that document.
            writer.WriteAttributeString(s_XmlAttributeID, m_objectIDGenerator.GetId(originalInstance, out firstTime).ToString(CultureInfo.InvariantCulture));

            // primary attribute
            if (isPrimary)
                writer.WriteAttributeString(s_XmlAttributePrimary, "1");

            // The tracker ensures each instance's XML body is written only once per document.
            // Later references to the same instance write just the id and primary attributes, and
            // the reader resolves them through its id map.
            if (false == tracker.IsProcessed(originalInstance))
                {
                DynamicXmlSerializer.Serialize(writer, parameters, instanceToSerialize);
                // When baselines are on, the baseline must be written directly after the instance.
                // ReadObjectElement and ReadRelationshipObjectElement deserialize a second object
                // exactly when the baselinesEnabled attribute is true, so this pairing must stay
                // in step with them.
                if (BaselinesEnabled && null != baselineInstance)
                    DynamicXmlSerializer.Serialize(writer, parameters, baselineInstance);
                tracker.MarkProcessed(originalInstance);
                }
            }

        private static IECInstance GetInstanceCopyForSerialization(ChangeSetElement element)
            {
            IECInstance instanceToSerialize = null;

            // Instance copies for New or Deleted objects must be "real" ECObject instances for serialization
            if (ChangeSetElementState.New == element.m_state)
                instanceToSerialize = element.m_instance;
            else if (ChangeSetElementState.Deleted == element.m_state)
                {
                // A deleted instance only needs to be identified. A blank instance of the same
                // class carrying just the InstanceId is written instead of its data.
                instanceToSerialize = element.m_instance.ClassDefinition.CreateInstance();
                instanceToSerialize.InstanceId = element.m_instance.InstanceId;
                }
            else
                {
                // Since we are optimizing, we have to use temp objects for serialization, but we have to create 
                // a full instance, so that we can iterate over all currently load values including arrays and structs
                instanceToSerialize = element.m_instance.ClassDefinition.CreateInstance();
                ECInstanceHelper.CopyInstanceData(element.m_instance,
                                                  instanceToSerialize,
                                                  GetPropertyAccessors(element));

                foreach (string key in element.m_instance.ExtendedData.Keys)
                    {
                    instanceToSerialize.ExtendedDataValueSetter.Add(key, element.m_instance.ExtendedData[key]);
                    }

                }
            return instanceToSerialize;
            }

        /// <summary>
        /// Reads from an open <c>XmlReader</c> to populate this <see cref="ChangeSet"/>. The Xml will be re-hydrated into <see cref="ECObject"/>s. Note that the <see cref="IDataSourceAdapter"/> that was used to populate the <see cref="ECObject"/>s in this ChangeSet should
        /// be used for serialization and deserialization of the ChangeSet.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parameters"></param>
        public void ReadXml(XmlReader reader, IExtendedParameters parameters)
            {
            if (m_disposed)
                throw new ObjectDisposedException("ChangeSet");

            if (null == reader)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("reader"));
                }
            // ChangeSet element
            if (false == reader.IsStartElement(s_XmlElementNameChangeSet, s_XmlNamespace))
                {
                string message = String.Format(CultureInfo.InvariantCulture, "Expected to find element '{0}'. ", s_XmlElementNameChangeSet);
                throw ThrowingPolicy.Apply(new XmlFormatError(message, reader));
                }
            // id attribute
            string id = reader.GetAttribute(s_XmlAttributeID);
            if (null != id)
                m_changeSetId = id;

            // baselinesEnabled attribute
            string baselinesEnabled = reader.GetAttribute(s_XmlAttributeBaselinesEnabled);
            if (false == String.IsNullOrEmpty(baselinesEnabled))
                {
                if (false == Boolean.TryParse(baselinesEnabled, out m_baselinesEnabled))
                    {
                    string message = String.Format(CultureInfo.InvariantCulture, "Unable to parse the '{0}' attribute whose string value is '{1}'.", s_XmlAttributeBaselinesEnabled, baselinesEnabled);
                    throw ThrowingPolicy.Apply(new XmlFormatError(message, reader));
                    }
                }

            // CheckIsEmptyElementAndReadStart returns true when the element had no content, and in
            // that case has already consumed it.
            if (CheckIsEmptyElementAndReadStart(reader, s_XmlElementNameChangeSet))
                return;
            // ChangeSetCollection element
            if (false == reader.IsStartElement(s_XmlElementNameCollection, s_XmlNamespace))
                {
                string message = String.Format(CultureInfo.InvariantCulture, "Expected to find element '{0}'. ", s_XmlElementNameCollection);
                throw ThrowingPolicy.Apply(new XmlFormatError(message, reader));
                }
            if (CheckIsEmptyElementAndReadStart(reader, s_XmlElementNameCollection))
                {
                reader.ReadEndElement();
                reader.MoveToContent();
                return;
                }

            // There is no mechanism currently in place for the ChangeSet to find instances on its own (without DataSource or 
            // some other context), so we must remember all the objects and relationships that we already read once.
            Dictionary<string, KeyValuePair<IECInstance, IECInstance>> mapper = new Dictionary<string, KeyValuePair<IECInstance, IECInstance>>();

            while (reader.IsStartElement())
                {
                if (reader.Name != s_XmlElementNameChangeSetElement)
                    {
                    string message = String.Format(CultureInfo.InvariantCulture, "Expected to find element '{0}'. ", s_XmlElementNameChangeSetElement);
                    throw ThrowingPolicy.Apply(new XmlFormatError(message, reader));
                    }

                string stateString = reader.GetAttribute(s_XmlAttributeState);
                if (null == stateString)
                    {
                    throw ThrowingPolicy.Apply(new XmlFormatError(s_XmlElementNameChangeSetElement + " does not contain " + s_XmlAttributeState + " attribute", reader));
                    }
                // Enum.Parse throws for a state name it does not recognise. Such input stops
                // loading instead of being skipped.
                var state = (ChangeSetElementState)Enum.Parse(typeof(ChangeSetElementState), stateString);

                // ChangeSetElement element
                XmlHelper.ReadStartElement(reader);

                IList<string> changedProperties = new List<string>();

                // ChangedProperties element
                if (reader.Name == s_XmlElementNameChangedProperties)
                    {
                    if (false == CheckIsEmptyElementAndReadStart(reader, s_XmlElementNameChangedProperties))
                        {
                        while (reader.IsStartElement())
                            {
                            // ChangedProperty element
                            string accessor = reader.GetAttribute(s_XmlAttributeAccessor);
                            // Property entries without an accessor attribute are ignored.
                            if (null != accessor)
                                changedProperties.Add(accessor);
                            reader.Skip();
                            }

                        // ChangedProperties element
                        reader.ReadEndElement();
                        }
                    reader.MoveToContent();
                    }
                IECInstance primaryInstance = null;
                IECInstance baselineInstance = null;

                while (reader.IsStartElement())
                    {
                    IECInstance readInstance = null;
                    IECInstance readBaselineInstance = null;
                    bool isPrimary = false;
                    if (reader.Name == s_XmlElementNameObject)
                        {
                        // Object element
                        readInstance = ReadObjectElement(reader, mapper, BaselinesEnabled, out readBaselineInstance, out isPrimary, parameters);
                        }
                    else if (reader.Name == s_XmlElementNameRelationshipObject)
                        {
                        // Relationship Object element
                        IECRelationshipInstance baselineRelInstance = null;
                        IECRelationshipInstance relInstance = ReadRelationshipObjectElement(reader, mapper, BaselinesEnabled, out baselineRelInstance, out isPrimary, parameters);
                        readInstance = relInstance;
                        readBaselineInstance = baselineRelInstance;

                        // A non-primary relationship belongs to the primary instance read earlier
                        // in this ChangeSetElement. This relies on the writer emitting the primary
                        // Object first.
                        if (false == isPrimary)
                            {
                            if (false == primaryInstance.GetRelationshipInstances().Contains(relInstance))
                                {
                                primaryInstance.GetRelationshipInstances().Add(relInstance);
                                }
                            if (null != baselineRelInstance)
                                {
                                if (false == baselineInstance.GetRelationshipInstances().Contains(baselineRelInstance))
                                    {
                                    baselineInstance.GetRelationshipInstances().Add(baselineRelInstance);
                                    }

                                }
                            }
                        }
                    else
                        {
                        // Unknown child elements are skipped, so extra content inside a
                        // ChangeSetElement does not stop loading.
                        reader.Skip();
                        reader.MoveToContent();
                        }
                    if (isPrimary)
                        {
                        primaryInstance = readInstance;
                        baselineInstance = readBaselineInstance;
                        }
                    }
                if (null == primaryInstance)
                    {
                    throw ThrowingPolicy.Apply(new XmlFormatError("No primary instance declared.", reader));
                    }
                // The same instance must not be primary in two ChangeSetElements, because Add
                // would reject the duplicate.
                if (InChangeSet(primaryInstance))
                    {
                    throw ThrowingPolicy.Apply(new XmlFormatError("Instance already deserialized as a primary element", reader));
                    }
                // Relationships are not pulled in recursively here. The set holds exactly the
                // primary instances that were read, with the baselines read for them.
                this.Add(primaryInstance, baselineInstance, state, false);

                if (ChangeSetElementState.Modified == state && null != changedProperties)
                    {
                    ChangeSetElement element = GetChangeSetElement(primaryInstance);
                    foreach (string accessor in changedProperties)
                        {
                        // Changed properties are restored by accessor on the loaded instance.
                        // Unlike WriteXml, this relies on each accessor resolving through the
                        // indexer.
                        element.AddChangedProperty(primaryInstance[accessor]);
                        }
                    }
                // ChangeSetElement element
                reader.ReadEndElement();
                reader.MoveToContent();
                }

            // ChangeSetCollection element
            reader.ReadEndElement();
            reader.MoveToContent();
            // ChangeSet element
            reader.ReadEndElement();
            }

        private static IECInstance ReadObjectElement(XmlReader reader, Dictionary<string, KeyValuePair<IECInstance, IECInstance>> mapper,
            bool baselinesEnabled, out IECInstance baselineInstance, out bool isPrimary, IExtendedParameters parameters)
            {
            IECInstance readInstance = null;

            string id = reader.GetAttribute(s_XmlAttributeID);
            if (null == id)
                {
                throw ThrowingPolicy.Apply(new XmlFormatError("Object element is missing ID attribute", reader));
                }
            else if (null != reader.GetAttribute(s_XmlAttributePrimary))
                {
                isPrimary = true;
                }
            else
                {
                isPrimary = false;
                }
            baselineInstance = null;

            // A repeated id resolves to the objects already read. The element's body is skipped,
            // since the writer emitted it only once.
            if (mapper.ContainsKey(id))
                {
                KeyValuePair<IECInstance, IECInstance> instancePair = mapper[id];
                readInstance = instancePair.Key;
                baselineInstance = instancePair.Value;
                reader.Skip();
                }
            else
                {
                // Object element
                XmlHelper.ReadStartElement(reader);
                readInstance = (IECInstance)DynamicXmlSerializer.Deserialize(reader, parameters);
                if (baselinesEnabled)
                    {
                    baselineInstance = (IECInstance)DynamicXmlSerializer.Deserialize(reader, parameters);
                    }
                // The pair is recorded before the end tag is read, so any later element can refer
                // to it.
                mapper[id] = new KeyValuePair<IECInstance, IECInstance>(readInstance, baselineInstance);
                // Object element
                reader.ReadEndElement();
                }
            reader.MoveToContent();

            return readInstance;
            }

        private static IECRelationshipInstance ReadRelationshipObjectElement(XmlReader reader, Dictionary<string, KeyValuePair<IECInstance, IECInstance>> mapper,
            bool baselinesEnabled, out IECRelationshipInstance baselineRelInstance, out bool isPrimary, IExtendedParameters parameters)
            {
            IECRelationshipInstance readInstance = null;

            baselineRelInstance = null;

            string id = reader.GetAttribute(s_XmlAttributeID);
            if (null == id)
                {
                throw ThrowingPolicy.Apply(new XmlFormatError("Object element is missing ID attribute", reader));
                }
            else if (null != reader.GetAttribute(s_XmlAttributePrimary))
                {
                isPrimary = true;
                }
            else
                {
                isPrimary = false;
                }
            string source = reader.GetAttribute(s_XmlAttributeSource);
            if (null == source)
                {
                throw ThrowingPolicy.Apply(new XmlFormatError("Relationship object element is missing source attribute", reader));
                }
            string target = reader.GetAttribute(s_XmlAttributeTarget);
            if (null == target)
                {
                throw ThrowingPolicy.Apply(new XmlFormatError("Relationship object element is missing target attribute", reader));
                }
            if (mapper.ContainsKey(id))
                {
                KeyValuePair<IECInstance, IECInstance> baseline_obj_pair = mapper[id];
                readInstance = (IECRelationshipInstance)baseline_obj_pair.Key;
                baselineRelInstance = (IECRelationshipInstance)baseline_obj_pair.Value;
                reader.Skip();
                }
            else
                {
                // Object element
                XmlHelper.ReadStartElement(reader);
                readInstance = (IECRelationshipInstance)DynamicXmlSerializer.Deserialize(reader, parameters);
                if (baselinesEnabled)
                    {
                    baselineRelInstance = (IECRelationshipInstance)DynamicXmlSerializer.Deserialize(reader, parameters);
                    }
                mapper[id] = new KeyValuePair<IECInstance, IECInstance>(readInstance, baselineRelInstance);

                // Object element
                reader.ReadEndElement();

                // No support for relationships displayed and managed via reference
                if (mapper.ContainsKey(source))
                    {
                    KeyValuePair<IECInstance, IECInstance> source_obj_pair = mapper[source];
                    readInstance.Source = source_obj_pair.Key;
                    if (null != baselineRelInstance)
                        baselineRelInstance.Source = source_obj_pair.Value;
                    }
                else if (null == baselineRelInstance)
                    {
                    mapper[source] = new KeyValuePair<IECInstance, IECInstance>(readInstance.Source, null);
                    }
                else
                    {
                    mapper[source] = new KeyValuePair<IECInstance, IECInstance>(readInstance.Source, baselineRelInstance.Source);
                    }

                if (mapper.ContainsKey(target))
                    {
                    KeyValuePair<IECInstance, IECInstance> source_obj_pair = mapper[target];
                    readInstance.Target = source_obj_pair.Key;
                    if (null != baselineRelInstance)
                        baselineRelInstance.Target = source_obj_pair.Value;
                    }
                else if (null == baselineRelInstance)
                    {
                    mapper[target] = new KeyValuePair<IECInstance, IECInstance>(readInstance.Target, null);
                    }
                else
                    {
                    mapper[target] = new KeyValuePair<IECInstance, IECInstance>(readInstance.Target, baselineRelInstance.Target);
                    }

                if (isPrimary)
                    {
                    // Only a primary relationship registers itself on both endpoints. Non-primary
                    // ones are attached to the primary instance by ReadXml.
                    SetRelationshipOneEndPointInstances(readInstance);
                    if (null != baselineRelInstance)
                        {
                        SetRelationshipOneEndPointInstances(baselineRelInstance);
                        }
                    }
                }
            reader.MoveToContent();

            return readInstance;
            }

        private static void SetRelationshipOneEndPointInstances(IECRelationshipInstance relationshipInstance)
            {
            IECInstance source = relationshipInstance.Source;
            IECInstance target = relationshipInstance.Target;

            // Reads an association instances correctly.
            if (false == source.GetRelationshipInstances().Contains(relationshipInstance))
                {
                source.GetRelationshipInstances().Add(relationshipInstance);
                }
            if (false == target.GetRelationshipInstances().Contains(relationshipInstance))
                {
                target.GetRelationshipInstances().Add(relationshipInstance);
                }
            }
        private static bool CheckIsEmptyElementAndReadStart(XmlReader reader, string XmlElementName)
            {
            // This handles both the self-closing and the open-then-close empty forms. Returns true
            // when the element had no content and has been fully consumed; otherwise the reader is
            // left on the first child.
            if (reader.IsEmptyElement)
                {
                reader.Skip();
                return true;
                }
            reader.ReadStartElement();
            reader.MoveToContent();
            if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == XmlElementName)
                {
                reader.ReadEndElement();
                return true;
                }
            return false;
            }

        private static IEnumerable<string> GetPropertyAccessors(ChangeSetElement element)
            {
            List<String> accessors = new List<String>();
            foreach (IECPropertyValue prop in element.ChangedProperties)
                {
                string accessor = prop.AccessString;
                IECValueContainer container = prop.Container;
                // A changed value may sit deep inside arrays or structs. The walk climbs
                // containers up to the instance and keeps the access string of the outermost array
                // it passes, so the whole array is copied rather than a single member. A value
                // directly on the instance keeps its own access string.
                while (container != element.m_instance)
                    {
                    IECArrayValue array = container as IECArrayValue;
                    if (null != array)
                        accessor = array.AccessString;
                    container = ((IECPropertyValue)container).Container;
                    }
                // Several changed members can share one array, so their accessor is added only
                // once.
                if (false == accessors.Contains(accessor))
                    accessors.Add(accessor);
                }
            return accessors;
            }

        #endregion
        }
    }
