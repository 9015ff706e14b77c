using System.IO;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Base implementation of an ECRelationship class.
    /// </summary>
    public class ECRelationshipClass : ECClass, IECRelationshipClass
        {
        private IECRelationshipConstraint m_source;
        private IECRelationshipConstraint m_target;
        private StrengthType m_strength;
        /// <summary>
        /// Strength defaults to the first StrengthType value, and the strength direction starts as
        /// Forward.
        /// </summary>
        private RelatedInstanceDirection m_direction = RelatedInstanceDirection.Forward;

        /// <summary>
        /// Constructs an ECRelationshipClass with the specified name.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        public ECRelationshipClass (string className) : base (className)
            {
            this.Initialize();
            }

        /// <summary>
        /// Constructs an ECRelationship with the specified name and base class.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <param name="baseClass">The base class.  Can be null.</param>
        public ECRelationshipClass (string className, IECClass baseClass) : base (className, baseClass)
            {
            if (baseClass != null)
                {
                IECRelationshipClass relationshipClass = baseClass as IECRelationshipClass;
                if (null == relationshipClass)
                    {
                    // A relationship class may derive only from another relationship class.
                    throw new ECObjectsException.ArgumentError("RelationshipDerivationError", className, baseClass.Name);
                    }
                }
            this.Initialize();
            }

        /// <summary>
        /// Called by ECRelationshipClass constructors to initialize instance.
        /// </summary>
        private void Initialize ()
            {
            // The Source constraint holds a single class and the Target holds many.
            this.m_source = new ECRelationshipConstraint(this, false);
            this.m_target = new ECRelationshipConstraint(this, true);
            }

        /// <summary>
        /// Gets the Source endpoint constraint.
        /// </summary>
        /// <value>The source.</value>
        public virtual IECRelationshipConstraint Source
            {
            get { return m_source; }
            }

        /// <summary>
        /// Gets the Target endpoint constraint.
        /// </summary>
        /// <value>The target.</value>
        public virtual IECRelationshipConstraint Target
            {
            get { return m_target; }
            }

        /// <summary>
        /// Gets whether or not this ECRelationshipClass defines any constraints
        /// based solely on the ECRelationShipClass itself.
        /// </summary>
        public virtual bool IsExplicit
            {
            get
                {
                // if neither the source or the target have constraint classes that define key properties,
                // that means that there are no implicit constraints to this reltionship,  and this is an
                // explicit relationship class
                return !this.m_source.HasClassKeys() && !this.m_target.HasClassKeys();
                }
            }

        /// <summary>
        /// Gets or sets the strength.
        /// </summary>
        /// <value>The strength.</value>
        public virtual StrengthType Strength
            {
            get { return m_strength; }
            set { m_strength = value; }
            }

        /// <summary>
        /// Gets or sets the strength direction.
        /// </summary>
        /// <value>The strength direction.</value>
        public virtual RelatedInstanceDirection StrengthDirection
            {
            get { return m_direction; }
            set { m_direction = value; }
            }

        /// <summary>
        /// Creates an instance of this ECClass.
        /// </summary>
        /// <returns>Instance of this ECClass.</returns>
        public override IECInstance CreateInstance ()
            {
            return new ECRelationshipInstance(this);
            }

        /// <summary>
        /// Gets the Role Label of the specified relationship class in the specified direction.
        /// </summary>
        /// <param name="relationshipClass">The relationship class.</param>
        /// <param name="direction">The direction.</param>
        /// <returns>The Role Label.</returns>
        public static string GetRoleLabel (IECRelationshipClass relationshipClass, RelatedInstanceDirection direction)
            {
            if (relationshipClass == null)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "relationshipClass");

            // The Forward direction reads the Source label. Every other direction value reads the
            // Target label.
            if (direction == RelatedInstanceDirection.Forward)
                {
                return relationshipClass.Source.RoleLabel;
                }
            else
                {
                return relationshipClass.Target.RoleLabel;
                }
            }

        /// <summary>
        /// Writes the contents of the instance to the specified output.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="linePrefix">The line prefix or null if none.</param>
        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            if (linePrefix == null)
                linePrefix = "";

            string morePrefix = linePrefix + "  ";

            output.WriteLine("{0}Strength = <{1}>", linePrefix, Strength);
            output.WriteLine("{0}StrengthDirection = <{1}>", linePrefix, StrengthDirection);

            output.WriteLine("{0}Source Constraint:", linePrefix);
            // Source and Target are always non-null once a constructor has run, because Initialize
            // sets both.
            m_source.Dump(output, morePrefix);

            output.WriteLine("{0}Target Constraint:", linePrefix);
            m_target.Dump(output, morePrefix);
            }
        }
    }
