using System;
using Bentley.ECObjects.Schema;
using Bentley.Collections;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Provides concrete implimentation of an <see cref="IECRelationshipInstance"/>.
    /// </summary>
    public class ECRelationshipInstance : ECInstance, IECRelationshipInstance
        {
        #region Relationship Instance Specific members, Properties and Events

        /// <summary>Stores the reference to the associated Source instance.</summary>
        protected IECInstance m_source;
        /// <summary>Stores the reference to the associated Target instance.</summary>
        protected IECInstance m_target;

        /// <summary>
        /// Gets and sets the source IECInstance of this ECRelationshipInstance.
        /// </summary>
        /// <exception cref="ECObjectsException.ArgumentError">
        /// The <code>value</code> is null or is not a valid source instance for the relationship.
        /// </exception>
        public virtual IECInstance Source
            {
            get
                {
                return m_source;
                }
            set
                {
                if (value == null)
                    throw new ECObjectsException.ArgumentError(ECObjectsError.CantBeNullExceptionMessage, "Source");

                // An instance without an id cannot be related; both null and empty ids are
                // rejected.
                if (null == value.InstanceId || 0 == value.InstanceId.Length)
                    throw new ECObjectsException.ArgumentError(ECObjectsError.RelationshipConstraintInstanceMissingID, "Source");

                // The cast holds because the only constructor takes an IECRelationshipClass. Class
                // support follows the source constraint's polymorphism and AnyClass rules.
                if (!((IECRelationshipClass) ClassDefinition).Source.SupportsClass(value.ClassDefinition))
                    throw new ECObjectsException.ArgumentError(ECObjectsError.InvalidRelationshipConstraintInstance, "Source" );

                // Assigned only after every check passes, so a rejected value leaves the previous
                // source in place.
                m_source = value;

                // Raised on every successful assignment, even when the same instance is assigned
                // again.
                if (null != this.RelationshipChanged)
                    this.RelationshipChanged(this, new ECRelationshipInstanceEventArgs(this));
                }
            }
        /// <summary>
        /// Gets and sets the target <see cref="IECInstance"/> of this <see cref="ECRelationshipInstance"/>.
        /// </summary>
        /// <exception cref="ECObjectsException.ArgumentError">
        /// The <code>value</code> is null or is not a valid target instance for the relationship.
        /// </exception>
        public virtual IECInstance Target
            {
            get
                {
                return m_target;
                }
            set
                {
                if (value == null)
                    throw new ECObjectsException.ArgumentError(ECObjectsError.CantBeNullExceptionMessage, "Target");

                if (null == value.InstanceId || 0 == value.InstanceId.Length)
                    throw new ECObjectsException.ArgumentError(ECObjectsError.RelationshipConstraintInstanceMissingID, "Target");

                // Checked against the target constraint, not the source, so one class can be
                // accepted at one end and rejected at the other.
                if (!((IECRelationshipClass) ClassDefinition).Target.SupportsClass(value.ClassDefinition))
                    throw new ECObjectsException.ArgumentError(ECObjectsError.InvalidRelationshipConstraintInstance, "Target");

                m_target = value;

                // Same event as for Source; handlers cannot tell which end changed except by
                // reading both.
                if (null != this.RelationshipChanged)
                    this.RelationshipChanged(this, new ECRelationshipInstanceEventArgs(this));
                }
            }

        /// <summary>
        /// Raised when the source or target of a <see cref="ECRelationshipInstance"/> is changed.
        /// </summary>
        public event ECRelationshipInstanceEventHandler RelationshipChanged;

        /// <summary>
        /// Holds a reference to the live instance, so handlers see its current state, not a
        /// snapshot.
        /// </summary>
        class ECRelationshipInstanceEventArgs : Bentley.ECObjects.Instance.IECRelationshipInstanceEventArgs
            {
            ECRelationshipInstance m_instance;
            public ECRelationshipInstanceEventArgs( ECRelationshipInstance instance )
                {
                m_instance = instance;
                }

            public IECRelationshipInstance Instance
                {
                get { return m_instance; }
                }
            }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a new instance of the <see cref="ECRelationshipInstance"/> class.
        /// </summary>
        /// <param name="classDefinition">The <see cref="IECRelationshipClass"/> that this instance is an instance of.</param>
        public ECRelationshipInstance(IECRelationshipClass classDefinition) : base(classDefinition) { }
        #endregion

        #region Misc. helper methods
        /// <summary>
        /// Writes a <see cref="ECRelationshipInstance"/> to a <see cref="TextWriter"/>.
        /// </summary>
        /// <param name="output">The <see cref="TextWriter"/> to write to.</param>
        /// <param name="linePrefix">A string to prefix the lines with.</param>
        public override void Dump(System.IO.TextWriter output, string linePrefix)
            {
            if (null == output)
                throw new ECObjectsException.ArgumentError(ECObjectsError.CantBeNullExceptionMessage, "output");

            if (null == linePrefix)
                linePrefix = "";

            // Source and Target are read directly here.
            output.WriteLine("{0}IECRelationshipInstance of Class {1}", linePrefix, ClassDefinition.Name );
            output.WriteLine("{0}Source Class <{1}>", linePrefix, (null == m_source) ? null : m_source.ClassDefinition.Name);
            output.WriteLine("{0}Source InstanceID <{1}>", linePrefix, (null == m_source) ? null : m_source.InstanceId);
            output.WriteLine("{0}Target Class <{1}>", linePrefix, (null == m_target) ? null : m_target.ClassDefinition.Name);
            output.WriteLine("{0}Target InstanceID <{1}>", linePrefix, (null == m_target) ? null : m_target.InstanceId);
            // Base properties are nested two spaces under the relationship header.
            base.Dump(output, linePrefix + "  ");
            }

        #endregion

        #region ICloneable Interface

        /// <summary>
        /// Source and target references are shared with the original, not cloned. No validation
        /// runs and RelationshipChanged is not raised on the copy.
        /// </summary>
        public override object Clone()
            {
            ECRelationshipInstance relationshipInstance = base.Clone() as ECRelationshipInstance;
            relationshipInstance.m_source = this.m_source;
            relationshipInstance.m_target = this.m_target;
            return relationshipInstance;
            }

        #endregion

        }
    }
