using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Schema
{
    // Represents a <see cref="ECClass"/> of type RelationshipClass (originally referred to as an ECRelationship).
    // <remarks>
    // Relationships are composite of three pieces: two <see cref="ECRelationshipConstraint"/> constraints and
    // a <see cref="ECRelationshipEnd"/>. The ECRelationshipEnd determines the direction of the
    // relationship, the two ECRelationshipConstraint objects tie the first set of classes to
    // the second.
    // </remarks>
    /// <summary>
    /// Represents an ECClass whose <code>Type</code> is RelationshipClass (originally referred to as an ECRelationship). 
    /// </summary>
    public class ECRelationshipClass : ECClass, IECRelationshipClass
        {
        private IECRelationshipConstraint m_source;
        private IECRelationshipConstraint m_target;
        private StrengthType m_strength;
        /// <summary>
        /// Forward unless set; the strength field itself defaults to the first StrengthType value.
        /// </summary>
        private RelatedInstanceDirection m_direction = RelatedInstanceDirection.Forward;

        /// <summary>
        /// Constructs a new instance of a <see cref="ECRelationshipClass"/>.
        /// </summary>
        /// <param name="className">The name of class.</param>
        public ECRelationshipClass(string className) : base(className)
            {
            // Both constraints must exist before any member is used, because Source, Target,
            // IsExplicit and Dump read them without null checks.
            Initialize();
            }
        /// <summary>
        /// Constructs a new instance of a <see cref="ECRelationshipClass"/>.
        /// </summary>
        /// <param name="className">The name of class.</param>
        /// <param name="baseClass">The class definition from which this class inherits.</param>
        public ECRelationshipClass(string className, IECClass baseClass) : base(className, baseClass)
            {
            // A null base class is accepted here and skips the derivation check.
            if (null != baseClass)
                {
                // A relationship class may only derive from another relationship class. The check
                // runs after the base constructor, so the exception comes after base setup.
                if (!(baseClass is IECRelationshipClass))
                    {
                    // ECClass is not an IECRelationshipClass, so it needs this explicit check.
                    throw new ECObjectsException.ArgumentError(ECObjectsError.RelationshipDerivationError, className, baseClass.Name);
                    }
                }

            Initialize();
            }
        /// <summary>
        /// Called during construction to perform initial setup.
        /// </summary>
        private void Initialize()
            {
            // The source constraint is built with isMultiple false, so it holds at most one class.
            // AddClass clears it before adding a new class.
            m_source = new ECRelationshipConstraint(this);
            // The target constraint is built with isMultiple true and can hold several classes.
            m_target = new ECRelationshipConstraint(this, true);
            }

        //
        // Relationship Specific Interface Members
        //
        /// <summary>Constrains the source end of the relationship.</summary>
        public virtual IECRelationshipConstraint Source
            {
            get { return m_source; }
            }
        /// <summary>Constrains the target end of the relationship.  </summary>
        public virtual IECRelationshipConstraint Target
            {
            get { return m_target; }
            }
        /// <summary>Indicates that this Relationship has no key values set for either of it's constraints.</summary>
        public virtual bool IsExplicit
            {
            // True only when neither end has any key property, so a single key on either end makes
            // the relationship non-explicit.
            get { return false == (m_source.HasClassKeys() || m_target.HasClassKeys()); }
            }
        /// <summary>Indicates the strength of the relationship.</summary>
        public virtual StrengthType Strength
            {
            get { return m_strength; }
            set { m_strength = value; }
            }
        /// <summary>Indicates which end of the relationship represents the STRENGTH of the relationship.</summary>
        public virtual RelatedInstanceDirection StrengthDirection
            {
            get { return m_direction; }
            set { m_direction = value; }
            }

        /// <summary>
        /// Creates a new <see cref="ECInstance"/> whose <code>ClassDefinition</code> is initialized to this <see cref="ECClass"/> and whose 
        /// InstanceID is <code>null</code>.
        /// </summary>
        /// <returns>
        /// A <see cref="ECRelationshipInstance"/> whose <code>ClassDefinition</code> is this <see cref="ECClass"/> and who
        /// InstanceID is not yet assigned.
        /// </returns>
        public override IECInstance CreateInstance()
            {
            ECRelationshipInstance thisInstance;
            // The new instance has no source or target until both are assigned through the
            // validating setters.
            thisInstance = new ECRelationshipInstance(this);
            return thisInstance;
            }

        /// <summary>
        /// Convenience method to get role label from Source or Target depending on direction.
        /// </summary>
        /// <param name="relationshipClass">Relationship class</param>
        /// <param name="direction">Direction</param>
        /// <returns>role label string</returns>
        public static string GetRoleLabel(IECRelationshipClass relationshipClass, RelatedInstanceDirection direction)
            {
            if (relationshipClass == null)
                throw new ECObjectsException.ArgumentError(ECObjectsError.CantBeNullExceptionMessage, "relationshipClass");

            // Forward reads the source role label; every other direction falls through to the
            // target.
            if (direction == RelatedInstanceDirection.Forward)
                return relationshipClass.Source.RoleLabel;

            return relationshipClass.Target.RoleLabel;
            }

        /// <summary>
        /// Writes a ECRelationshipClass to a <see cref="TextWriter"/>.
        /// </summary>
        /// <param name="output">The <see cref="TextWriter"/> to write to.</param>
        /// <param name="linePrefix">A string to prefix the lines with.</param>
        public override void Dump(System.IO.TextWriter output, string linePrefix)
            {
            // Base class fields are written first, then the relationship-specific lines.
            base.Dump(output, linePrefix);

            // Normalised after the base call, so base.Dump still receives the caller's value.
            if (null == linePrefix)
                linePrefix = "";
            // Constraint details are indented two spaces deeper than their headings.
            string thisLinePrefix = linePrefix + "  ";

            output.WriteLine("{0}Strength = <{1}>", linePrefix, this.Strength);
            output.WriteLine("{0}StrengthDirection = <{1}>", linePrefix, this.StrengthDirection);

            output.WriteLine("{0}Source Constraint:", linePrefix);
            this.m_source.Dump(output, thisLinePrefix);

            output.WriteLine("{0}Target Constraint:", linePrefix);
            this.m_target.Dump(output, thisLinePrefix);
            }
        } //ECRelationshipClass
    }
