using System;
using Bentley.Logging;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence.Query;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>An abstract base class that represents a managed Standalone ECInstance that exists in an element. 
    /// </summary> 
    /// <note>DgnECDInstance instances are read-read only when they are created from the built-in ElementRefTarget or ElementRefTargetBoolean properties.</note> 
    public abstract partial class DgnECDInstance : ECDInstance, IDgnECInstance
        {
        SelectCriteria          m_selectClause;
        ushort                  m_providerId;
        DgnFile                 m_dgnFile;
        DgnECNativeInstanceLocator m_instanceLocator;
        bool                    m_instanceIdOverridden = false;
        IECRelationshipInstanceCollection m_relationshipCollection = null;
        bool                    m_pathBasedId;
        bool                    m_qualifiedPepBasedId;
        bool                    m_exposesHidden;
        bool                    m_exposesHistorical;

        internal DgnECNativeInstanceLocator Locator { get { return m_instanceLocator; } }

        /// <summary> Create a standalone ECInstance from the native instance. </summary>
        /// <remarks> Makes a copy of the native instance. </remarks>
        internal static unsafe DgnECDInstance Create (Bentley.DgnPlatform.DgnECInstance* instance)
            {
            // Forwards with no class, so the class comes from the native instance's own definition
            // rather than from a caller-supplied one.
            return Create (instance, null);
            }

        /// <summary> Create a standalone ECInstance from the native instance. </summary>
        /// <remarks> Makes a copy of the native instance. </remarks>
        internal static unsafe DgnECDInstance Create (Bentley.ECObjects.Schema.IECClass ecClass, Bentley.DgnPlatform.DgnECInstance* instance)
            {
            // Passes no locator; the three-argument overload decides how the instance is located
            // in the file.
            return Create (ecClass, instance, null);
            }
			
        /// <summary>Gets a value indicating whether the InstanceId of the native IECInstance has changed since this object was created.</summary>
        public virtual bool InstanceIdOverridden
            {
            get { return m_instanceIdOverridden; }
            }

        /// <summary>Gets the collection of IECRelationshipInstances that are related to this instance.</summary>
        /// <returns>A new collection of IECRelationshipInstances that are related to this instance.</returns>
        public override IECRelationshipInstanceCollection GetRelationshipInstances ()
            {
            // The collection is built on first request and then reused, so every call after the
            // first returns the same object and changes made through it stay visible to later
            // callers.
            if (null == m_relationshipCollection)
                m_relationshipCollection = new DgnECRelationshipCollection (this);
            return m_relationshipCollection;
            }   // GetRelationshipInstances

        /// <summary> Gets the IECNamed provider name associated with this IECInstance. </summary> 
        /// <note> This value cannot be null. </note> 
        public override IECNamed Enabler
            {
            // Resolved on every read from the provider Id, so the result follows the manager's
            // current registration for that Id rather than a copy held here.
            get { return DgnECManager.Manager.GetProviderById (ProviderId); }
            }

        /// <summary> Gets or sets the native InstanceId that is transfered to this object when it was created. </summary>
        /// <note> This native InstanceId is used to return the current native values associated with the IECInstance. </note> 
        public override string InstanceId
            {
            set
                {
                // Only a change from an existing non-empty Id counts as an override; the first
                // assignment, or reassigning the same Id, leaves the flag unset. Once set, the
                // flag is never cleared.
                if (!String.IsNullOrEmpty (m_instanceId) && !value.Equals (m_instanceId))
                    m_instanceIdOverridden = true;
                m_instanceId = value;
                }
            }

        /// <summary>Gets or sets the Query.SelectClause that is used to select values on the native object.</summary>
        /// <note>This field is used when resetting the native DgnECObject, the SelectClause is used to select the values that need to be set.</note>
        public virtual SelectCriteria SelectClause
            {
            get { return m_selectClause; }
            set { m_selectClause = value; }
            }

        /// <summary>Gets the Id of the provider that created this IECInstance.</summary>
        public virtual ushort ProviderId
            {
            get { return m_providerId; }
            }

        /// <summary>Gets the file that contains this IECInstance.</summary>
        public virtual DgnFile File { get { return m_dgnFile; } }
        /// <summary>Gets the DgnModel that contains this IECInstance.</summary>
        public virtual DgnModel Model { get { return ModelRef != null ? ModelRef.GetDgnModel () : null; } }
        /// <summary>Gets the DgnModelRef that contains this IECInstance.</summary>
        public virtual DgnModelRef ModelRef
            {
            get
                {
                // An instance with no locator has no model reference, and Model and Element then
                // return null as well.
                if (null == Locator)
                    return null;
                return Locator.ModelRef;
                }
            }

        /// <summary>Gets the Element that contains this IECInstance.</summary>
        /// <returns>The Element that contains this IECInstance.</returns>
		public virtual Bentley.DgnPlatformNET.Elements.Element Element 
            {
            get
                {
                // Without a locator there is no owning element, so null is returned rather than
                // throwing.
                if (null == Locator)
                    return null;
                return Locator.Element;
                }
            }

        /// <summary> The unique identifier in the scope of the native instance's provider. </summary> 
        public virtual uint LocalId { get { return (Locator != null) ? Locator.LocalId : 0; } }

        /// <summary> True if the IECInstance has a path-based Id. </summary> 
        public virtual bool HasPathBasedId { get { return m_pathBasedId; } }

        /// <summary>Schedules the DgnECInstance to be deleted from its calling element.</summary>
        /// <param name="elementToModify"> The element to modify.</param>
        /// <remarks> Use this method to delete schema-specific custom data from an element.
        /// 
        /// Typically, the calling code should remove data created with a particular schema too. To do that correctly (to avoid leaving isolated bits of data stored in the file) 
        /// you should also call DropSchema to delete reference to the schema when you are done with the schema. This method must be balanced with a call
        /// to AddSchema.
        /// 
        /// After this method finishes, the caller must call Element.ReplaceInModel to save the element in the file and actually delete the data schedule to be deleted.
        /// </remarks>
        public virtual DeleteDgnECInstanceStatus ScheduleDelete (Elements.Element elementToModify)
            {
            // The base class refuses scheduled deletion; only a derived provider that overrides
            // this can support it.
            return DeleteDgnECInstanceStatus.SchedulingDeleteNotSupportedByProvider;
            }
        }   // DgnECDInstance class


    /// <summary>A class that represents a managed Standalone ECInstance that exists in an element and keeps its values in a memory buffer. 
    /// </summary> 
    [System.Reflection.DefaultMember ("Item")]
    internal partial class DgnECDMemoryInstance : DgnECDInstance, IMemoryBasedECDInstance
        {
        /// <summary>
        /// The memory buffer is created after the base constructor has run, so the base constructor
        /// must not reach the buffer through ECDValueContainer.
        /// </summary>
        internal unsafe DgnECDMemoryInstance (IECClass ecClass, Bentley.DgnPlatform.DgnECInstance* instance, DgnECNativeInstanceLocator locator) : base (ecClass, instance, locator)
            {
            m_buffer = new ECDMemoryBuffer (this);
			}

        /// <summary>Gets the native memory buffer.</summary>
        /// <remarks>'Low-level' methods allow user code to read individual property values without having to create an IECInstance. The ECDMemoryBuffer class defines methods for 'low-level' access.</remarks>
        public virtual ECDMemoryBuffer MemoryBuffer      { get { return m_buffer; }  }
    
        /// <summary>Gets the ECDInstance.</summary>
        public virtual ECDInstance  Instance             { get { return this; }      }
        
        /// <summary> Gets the IECValueContainer associated with this IECInstance. </summary> 
        /// <note> This value cannot be null. </note> 
        protected override IECDValueContainer ECDValueContainer { get { return m_buffer; }      }

        private ECDMemoryBuffer     m_buffer;
            
        /// <summary>Creates a copy of this DgnECDMemoryInstance.</summary>
        /// <returns>A new DgnECDMemoryInstance that is a copy of this DgnECDMemoryInstance.</returns>
        public override object Clone ()
            {
            // The clone is a plain standalone instance, not a DgnECDMemoryInstance, so it keeps no
            // locator, file or provider Id.
            ECDInstance instance = StandaloneECDInstance.CreateClone (this);
            // The Id is copied on purpose so the clone still refers to the same stored data.
            instance.InstanceId = InstanceId;
            return instance;
            }   // Clone
        }   // DgnECDMemoryInstance class


    /// <summary>A class that represents a managed Standalone ECInstance that exists in an element as xattribute data.
    /// </summary>
    [System.Reflection.DefaultMember ("Item")]
    internal partial class DgnXAttributeECDInstance : DgnECDMemoryInstance, IDgnECInstance
        {
        /// <summary>
        /// Matches the key constant on DgnECDRelationshipInstance; the two must stay the same for
        /// named relationships to be found.
        /// </summary>
        internal static readonly string NamedRelationshipKey = "MyNameIs";

        /// <summary>
        /// The native pointer is cast to its base type twice, once for the base instance and once
        /// to build the locator, so both describe the same native object.
        /// </summary>
        protected unsafe DgnXAttributeECDInstance (IECClass ecClass, Bentley.DgnPlatform.DgnElementECInstance* nativeInstance, IMemoryBasedECDInstance seedInstance) :
                base (ecClass, (Bentley.DgnPlatform.DgnECInstance*) nativeInstance, DgnECNativeInstanceLocator.Create ((Bentley.DgnPlatform.DgnECInstance*) nativeInstance))
            {
            // Seed data is copied after the buffer exists; with no seed, the instance keeps the
            // values read from the native instance.
            if (null != seedInstance)
                DgnECManager.CopyInstanceData (this, seedInstance.Instance);
            }

        /// <summary>Update the native DgnECInstance with this objects data and write to the specified DgnElement on disk.</summary>
        /// <returns>True if the DgnECInstance was able to be updated on disk on the specified element.</returns> 
        public override StatusInt WriteChanges ()
            {
            // Writes straight away to the element the instance was read from, rather than
            // scheduling the write.
            return WriteChanges (false, Element);
            }   // WriteChanges

        /// <summary> Schedule updating the native DgnECInstance with this object's data and write to the specified DgnElement on disk. </summary>
        /// <param name="elementToModify">The element to modify.</param>
        /// <note>Some native ECInstance providers may be only be able to perform their operation when the associated element is written to disk with Element.ReplaceInModel. That call must be made after this method. <see cref="Element.ReplaceInModel()"/> </note>
        /// <returns>True if the DgnECInstance was scheduled to be updated on disk for the specified element.</returns> 
        public override StatusInt ScheduleChanges (Elements.Element elementToModify)
            {
            // Passes true to schedule only; nothing reaches disk until the caller calls
            // Element.ReplaceInModel on the same element.
            return WriteChanges (true, elementToModify);
            }       // ScheduleChanges

        /// <summary> Create a standalone ECInstance from the native instance. </summary>
        /// <remarks> Makes a copy of the native instance. </remarks>
		internal static unsafe DgnXAttributeECDInstance Create (IECClass ecClass, Bentley.DgnPlatform.DgnElementECInstance* instance)
			{
            // The locator is built from the same native pointer, so the managed instance points at
            // the element that owns it.
            return Create (ecClass, instance, DgnECNativeInstanceLocator.Create ((Bentley.DgnPlatform.DgnECInstance*)instance));
			}   // Create
        }   // DgnXAttributeECDInstance    


    /// <summary> A class that represents a managed Standalone ECRelationshipInstance that can exist between
    /// two DgnECInstances</summary> 
    [System.Reflection.DefaultMember ("Item")]
    public partial class DgnECDRelationshipInstance : StandaloneECDInstance, IDgnECRelationshipInstance
        {
        /// <summary>
        /// Source and target are kept as references, not copies; a clone shares them with the
        /// original.
        /// </summary>
        IECInstance         m_source;
        IECInstance         m_target;

        /// <summary>The key under which the relationship's name is stored.</summary>
        public const string NamedRelationshipKey = "MyNameIs";

        /// <private/>
        protected DgnECDRelationshipInstance (IECRelationshipClass relationshipClass) : base (relationshipClass)
            {
            }   // .ctor

        /// <summary>
        /// Carries the relationship to RelationshipChanged handlers and is built anew for each
        /// change.
        /// </summary>
        private class DgnECDRelationshipInstanceEventArgs : IECRelationshipInstanceEventArgs
            {
            public DgnECDRelationshipInstanceEventArgs (DgnECDRelationshipInstance instance) 
                {
                m_instance = instance;
                }

            public IECRelationshipInstance Instance { get { return m_instance; } }
            private DgnECDRelationshipInstance m_instance;
            }

        /// <summary>Occurs when the relationship is changed.</summary>
        public virtual event ECRelationshipInstanceEventHandler RelationshipChanged;
        /// <summary>Causes the RelationshipChanged event to occur.</summary>
        protected virtual void raise_RelationshipChanged (Object sender, IECRelationshipInstanceEventArgs args)
            {
            // Handlers run synchronously on the setter's thread; an exception from a handler
            // propagates out of the Source or Target setter after the new value has already been
            // stored.
            if (null != RelationshipChanged)
                RelationshipChanged (sender, args);
            }   // raise_RelationshipChanged

        /// <summary> Create a DgnECDRelationshipInstance based on a relationshipClass.</summary>
        public static DgnECDRelationshipInstance Create (IECRelationshipClass relationshipClass)
            {
            return new DgnECDRelationshipInstance (relationshipClass);
            }

        /// <summary>Performs a memberwise copy of this object.</summary>
        /// <returns>A new DgnECDRelationshipInstance that is a memberwise copy of the current object.</returns>
        public override object Clone ()
            {
            // Built from the class definition so the clone's schema class matches, after which
            // base.CopyTo fills in the property values.
            DgnECDRelationshipInstance clonedInstance = new DgnECDRelationshipInstance (ClassDefinition as IECRelationshipClass);
            base.CopyTo (clonedInstance);
            // The endpoints are set on the fields directly, so cloning neither repeats the
            // validation nor raises RelationshipChanged.
            clonedInstance.m_source = m_source;
            clonedInstance.m_target = m_target;
            return clonedInstance;
            }   // Clone
            
        /// <summary> Writes all accessible data about this DgnECDRelationshipInstance to the given TextWriter.</summary>
        /// <param name='output'> The TextWriter on which to dump the information. This cannot be null. </param>
        /// <param name='linePrefix'> An optional string to be prepended to every line when it is written to the output. Specify null if no prefix is desired. </param>
        /// <exception> Thrown when The output object is null.</exception>
        public override void Dump (System.IO.TextWriter output, string linePrefix)
            {
            if (null == output)
                throw new Bentley.ECObjects.ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "output");            
                
            if (null == linePrefix)
                linePrefix = "";
                
            output.WriteLine ("{0}IECRelationshipInstance of Class {1}", linePrefix, ClassDefinition.Name);
            // Assumes both endpoints have been set; an instance whose Source or Target was never
            // assigned throws here.
            output.WriteLine ("{0}Source Class <{1}>", linePrefix, m_source.ClassDefinition.Name);
            output.WriteLine ("{0}Source InstanceID <{1}>", linePrefix, m_source.InstanceId);
            output.WriteLine ("{0}Target Class <{1}>", linePrefix, m_target.ClassDefinition.Name);
            output.WriteLine ("{0}Target InstanceID <{1}>", linePrefix, m_target.InstanceId);
            // Property values are indented two spaces more than the relationship header.
            base.Dump (output, linePrefix + "  ");
            }       // Dump

        /// <summary>Gets or sets an object that participates in the relationship as the Source.</summary>
        /// <note> The value of Source may not be null. </note>
        public virtual IECInstance Source
            {
            get { return m_source; }
            set 
                {
                if (null == value)
                    throw new Bentley.ECObjects.ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "Source");

                // An endpoint must already have a non-empty Id, because the relationship is stored
                // by referring to it.
                if (null == value.InstanceId || 0 == value.InstanceId.Length)
                    throw new Bentley.ECObjects.ECObjectsException.ArgumentError ("RelationshipConstraintInstanceMissingID", "Source");

                // The candidate's class must meet the Source constraint of the relationship class,
                // and it is checked before anything is stored.
                if (!((IECRelationshipClass)this.ClassDefinition).Source.SupportsClass (value.ClassDefinition))
                    throw new Bentley.ECObjects.ECObjectsException.ArgumentError (InvalidConstraintInstanceMessage (this.ClassDefinition, value, "Source"));
                
                // The event is raised only after every check has passed and the value is stored.
                m_source = value;

                // Notify that the relationship changed
                this.raise_RelationshipChanged (this, new DgnECDRelationshipInstanceEventArgs (this));
                }
            }

        /// <summary>Gets or sets an object that participates in the relationship as the Target.</summary>
        /// <note> The value of Target may not be null. </note>
        public virtual IECInstance Target
            {
            get { return m_target; }
            set 
                {
                if (null == value)
                    throw new Bentley.ECObjects.ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "Target");

                // Same rule as Source: the endpoint must have a non-empty Id before it is linked.
                if (null == value.InstanceId || 0 == value.InstanceId.Length)
                    throw new Bentley.ECObjects.ECObjectsException.ArgumentError ("RelationshipConstraintInstanceMissingID", "Target");

                // The candidate is checked against the Target constraint, not the Source one.
                if (!((IECRelationshipClass)this.ClassDefinition).Target.SupportsClass (value.ClassDefinition))
                    throw new Bentley.ECObjects.ECObjectsException.ArgumentError (InvalidConstraintInstanceMessage (this.ClassDefinition, value, "Target"));

                m_target = value;

                // Notify that the relationship changed
                this.raise_RelationshipChanged (this, new DgnECDRelationshipInstanceEventArgs (this));
                }
            }
        }   // DgnECDRelationshipInstance class           

    }   // Bentley.DgnPlatformNET.DgnEC
