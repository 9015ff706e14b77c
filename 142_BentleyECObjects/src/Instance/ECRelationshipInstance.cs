/*
 * Links a source instance to a target instance under a relationship class. The Source and Target
 * setters accept a value only if it is non-null, has a non-empty InstanceId and is supported by
 * the matching constraint of the class definition; they then store it and raise
 * RelationshipChanged. Clone copies both ends onto the clone made by the base class. Dump writes
 * the class name and both ends, then the base contents indented two spaces further.
 */
using System.IO;
using Bentley.ECObjects.Schema;
using System.Runtime.CompilerServices;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Default implementation of an IECRelationshipInstance.
    /// </summary>
    public class ECRelationshipInstance : ECInstance, IECRelationshipInstance
        {
        /// <summary>
        /// The source instance.
        /// </summary>
        protected IECInstance m_source;
        /// <summary>
        /// The targer instance.
        /// </summary>
        protected IECInstance m_target;

        /// <summary>
        /// Mirrors the instance contents in a new ECRelationshipInstance.
        /// </summary>
        public override object Clone ()
            {
            // The cast needs base.Clone to return an object of this runtime type; otherwise
            // newInstance is null and the next line throws.
            ECRelationshipInstance newInstance = base.Clone() as ECRelationshipInstance;
            // Ends are copied by reference, so the clone and the original share the same source
            // and target objects; setting the fields directly skips validation and raises no
            // event.
            newInstance.m_source = this.m_source;
            newInstance.m_target = this.m_target;
            return newInstance;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="ECRelationshipInstance"/> class.
        /// </summary>
        /// <param name="classDefinition">The class definition.</param>
        public ECRelationshipInstance(IECRelationshipClass classDefinition) : base(classDefinition)
        {
        //no-op
        }

        #region IECRelationshipInstance Members

        /// <summary>
        /// Gets or sets the source instance.
        /// </summary>
        /// <value>The source.</value>
        public virtual IECInstance Source
            {
            get { return m_source; }
            set
                {
                // The null check must come first because the later checks dereference value.
                if (value == null)
                    {
                    throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "Source");
                    }
                // Both a null id and an empty string such as "" are rejected, since a relationship
                // end must be identifiable.
                if (value.InstanceId == null || value.InstanceId.Length == 0)
                    {
                    throw new ECObjectsException.ArgumentError("RelationshipConstraintInstanceMissingID", "Source");
                    }
                // The candidate's class is checked against the Source constraint of this
                // relationship's class definition, which may accept derived classes when the
                // constraint is polymorphic.
                if (!((IECRelationshipClass)ClassDefinition).Source.SupportsClass(value.ClassDefinition))
                    {
                    throw new ECObjectsException.ArgumentError(ECRelationshipUtility.GenerateInvalidRelationshipConstraintInstanceExceptionMessage(this.ClassDefinition, value, "Source"));
                    }
                // Assignment happens only after every check passes, so a rejected value leaves the
                // previous source in place.
                m_source = value;
                // The handler runs after the field is updated, so listeners reading
                // Instance.Source see the new value.
                if (m_relationshipChangedHandlers != null)
                    m_relationshipChangedHandlers(this, new ECRelationshipInstanceEventArgs(this));
                }
            }

        /// <summary>
        /// Gets or sets the target instance.
        /// </summary>
        /// <value>The target.</value>
        public virtual IECInstance Target
            {
            get { return m_target; }
            set
                {
                // Same checks as the Source setter, applied against the Target constraint and
                // reported with the "Target" argument name.
                if (value == null)
                    {
                    throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "Target");
                    }
                if (value.InstanceId == null || value.InstanceId.Length == 0)
                    {
                    throw new ECObjectsException.ArgumentError("RelationshipConstraintInstanceMissingID", "Target");
                    }
                if (!((IECRelationshipClass)ClassDefinition).Target.SupportsClass(value.ClassDefinition))
                    {
                    throw new ECObjectsException.ArgumentError(ECRelationshipUtility.GenerateInvalidRelationshipConstraintInstanceExceptionMessage(this.ClassDefinition, value, "Target"));
                    }
                // Reached only when all checks pass; a thrown error keeps the old target.
                m_target = value;
                if (m_relationshipChangedHandlers != null)
                    m_relationshipChangedHandlers(this, new ECRelationshipInstanceEventArgs(this));
                }
            }

        #endregion

        /// <summary>
        /// Occurs when [relationship changed].
        /// </summary>
        public event ECRelationshipInstanceEventHandler RelationshipChanged
            {
            // Synchronized on an instance method locks this object, so concurrent add and remove
            // calls do not lose updates to the delegate field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
                {
                m_relationshipChangedHandlers += value;
                }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
                {
                m_relationshipChangedHandlers -= value;
                }
            }

        /// <summary>
        /// Writes the contents of the instance to the specified output.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="linePrefix">The line prefix or null if none.</param>
        public override void Dump (TextWriter output, string linePrefix)
            {
            // A null writer is rejected up front, and a null prefix becomes an empty string so
            // each line starts cleanly.
            if (output == null)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "output");
            if (linePrefix == null)
                linePrefix = "";

            output.WriteLine("{0}IECRelationshipInstance of Class {1}", linePrefix, ClassDefinition.Name);

            // An end that is not set yet is written as empty.
            output.WriteLine("{0}Source Class <{1}>", linePrefix, (null == m_source) ? null : m_source.ClassDefinition.Name);
            output.WriteLine("{0}Source InstanceID <{1}>", linePrefix, (null == m_source) ? null : m_source.InstanceId);
            output.WriteLine("{0}Target Class <{1}>", linePrefix, (null == m_target) ? null : m_target.ClassDefinition.Name);
            output.WriteLine("{0}Target InstanceID <{1}>", linePrefix, (null == m_target) ? null : m_target.InstanceId);

            // The base contents get two extra spaces so they appear nested under the relationship
            // header.
            base.Dump(output, linePrefix + "  ");
            }

        /// <summary>
        /// Null while nobody is subscribed, which is why both setters test it before invoking.
        /// </summary>
        private ECRelationshipInstanceEventHandler m_relationshipChangedHandlers;

        /// <summary>
        /// Event data that carries the changed relationship instance and exposes it only through
        /// the IECRelationshipInstance interface.
        /// </summary>
        private class ECRelationshipInstanceEventArgs : IECRelationshipInstanceEventArgs
            {

            #region IECRelationshipInstanceEventArgs Members

            public ECRelationshipInstanceEventArgs (ECRelationshipInstance instance)
                {
                m_instance = instance;
                }

            private ECRelationshipInstance m_instance;

            public IECRelationshipInstance Instance
                {
                get { return m_instance; }
                }

            #endregion
            }
        }
    }
