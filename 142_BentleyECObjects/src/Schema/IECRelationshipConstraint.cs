namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// One end (source or target) of a relationship class: the classes it accepts and its cardinality.
    /// </summary>
    public interface IECRelationshipConstraint : IECCustomAttributeContainer
        {
        /// <summary>Gets whether this end can hold more than one constraint class.</summary>
        bool IsMultiple { get; }

        /// <summary>Adds a class to the constraint and returns its constraint-class entry.</summary>
        IECRelationshipConstraintClass AddClass (IECClass classConstraint);

        /// <summary>Removes a class from the constraint.</summary>
        void RemoveClass (IECClass classConstraint);

        /// <summary>Removes all classes.</summary>
        void ClearClasses ();

        /// <summary>Gets the number of constraint classes.</summary>
        int GetClassCount ();

        /// <summary>Returns true if the class is one of the constraint classes.</summary>
        bool ContainsClass (IECClass className);

        /// <summary>Returns true if an instance of the class may stand at this end.</summary>
        bool SupportsClass (IECClass ecClass);

        /// <summary>Returns true if any constraint class has key properties.</summary>
        bool HasClassKeys ();

        /// <summary>Gets the constraint classes.</summary>
        IECRelationshipConstraintClass[] GetClasses ();

        /// <summary>Gets or sets the role label.</summary>
        string RoleLabel { get; set; }

        /// <summary>Gets or sets the cardinality.</summary>
        IECRelationshipCardinality Cardinality { get; set; }

        /// <summary>Gets or sets whether classes derived from the constraint classes are accepted too.</summary>
        bool IsPolymorphic { get; set; }
        }

    /// <summary>
    /// A class of a relationship constraint, with its optional key properties.
    /// </summary>
    public interface IECRelationshipConstraintClass : IECDump
        {
        /// <summary>Gets or sets the class.</summary>
        IECClass Class { get; set; }

        /// <summary>Appends a key property.</summary>
        void AddKeyProperty (string propertyName);

        /// <summary>Inserts a key property.</summary>
        void InsertKeyProperty (int index, string propertyName);

        /// <summary>Removes all key properties.</summary>
        void ClearKeyProperties ();

        /// <summary>Gets the number of key properties.</summary>
        int CountKeyProperties ();

        /// <summary>Removes a key property by name.</summary>
        void RemoveKeyProperty (string propertyName);

        /// <summary>Removes a key property by position.</summary>
        void RemoveAtKeyProperty (int index);

        /// <summary>Gets the names of the key properties.</summary>
        string[] GetKeyProperties ();
        }

    /// <summary>
    /// Tells whether a constraint's role label was set explicitly (and so must be written out).
    /// </summary>
    public interface IECRelationshipConstraintRoleLabelDefined
        {
        /// <summary>Gets whether the role label was set explicitly.</summary>
        bool IsRoleLabelDefined { get; }
        }

    /// <summary>
    /// Which end(s) of a relationship a class is looked for at.
    /// </summary>
    public enum RelationshipEndpoint
        {
        /// <summary>The source end.</summary>
        Source,
        /// <summary>The target end.</summary>
        Target,
        /// <summary>Both ends.</summary>
        Both,
        /// <summary>Either end.</summary>
        Either,
        }

    /// <summary>
    /// The strength of a relationship: how the lifetime of the related instances is bound.
    /// </summary>
    public enum StrengthType
        {
        /// <summary>The instances only refer to each other.</summary>
        Referencing,
        /// <summary>The held instance lives while any holder lives.</summary>
        Holding,
        /// <summary>The embedded instance is part of its owner and dies with it.</summary>
        Embedding,
        }

    /// <summary>
    /// The usual cardinalities of a relationship end, as (lower, upper) limits.
    /// </summary>
    public enum StandardCardinality
        {
        /// <summary>(0,1)</summary>
        ZeroOne,
        /// <summary>(0,N)</summary>
        ZeroMany,
        /// <summary>(1,1)</summary>
        OneOne,
        /// <summary>(1,N)</summary>
        OneMany,
        }

    /// <summary>
    /// Called for each base class during <see cref="IECClass.TraverseBaseClasses"/>; returning true stops the traversal.
    /// </summary>
    public delegate bool TraverseBaseClassesDelegate (IECClass baseClass, object arg);

    /// <summary>
    /// Checks a value about to be set on a property; throws when it isn't acceptable.
    /// </summary>
    public delegate void IECValidatorDelegate (Bentley.ECObjects.Instance.IECPropertyValue propertyValue, object nativeValue);
    }
