using System;
using System.Collections.Generic;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Use to specify a source property of a calculated property
    /// </summary>
    public class CalculatedECPropertyRequiredPropertyAccessor
        {
        #region Private Variables
        /// <summary>
        /// requried/source ECProperty of a calculated property
        /// </summary>
        private IECProperty m_property;

        private IList<RelatedClassSpecifier> m_relatedPropertySpecifiers;

        private bool m_isRelatedProperty;

        /// <summary>
        /// recursive; allows specification of source RequiredECPropertyAccessors's requirements - used so that the ECPropertyDefinition can specify
        /// it's own FormatString for the Value and for the requried ECProperty.
        /// </summary>
        private CalculatedECPropertySpecification m_calculatedPropertyRequirements;
        /// <summary>
        /// Start and length of the property token in the parsed format string; -1 when the accessor
        /// was not built by the parser.
        /// </summary>
        private int m_startLocation;
        private int m_length;
        /// <summary>
        /// Set when the format string has an extra pipe-separated fallback token; its location
        /// fields are -1 otherwise.
        /// </summary>
        private bool m_hasFailureProperty;
        private int m_failurePropStartLocation;
        private int m_failurePropLength;
        /// <summary>
        /// Created lazily by AddAdditionalPropertyReference and null until the first add.
        /// </summary>
        private List<CalculatedECPropertyRequiredPropertyAccessor> m_additionalPropertyReferences;
        private IList<CalculatedECPropertyRequiredPropertyAccessor> m_structPropertyAccessors;
        /// <summary>
        /// Set by the constructor and by AddStructPropertyReference once a nested accessor is
        /// added.
        /// </summary>
        private bool m_isStructProperty;
        #endregion

        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        internal CalculatedECPropertyRequiredPropertyAccessor (IECProperty property, int propertyStartLocation, int propertyLength)
            : this(property, propertyStartLocation, propertyLength, false, -1, -1, null, null)
            {
            }

        /// <summary>
        /// Constructor for a property accessor for an EC property which has a fail condition.
        /// </summary>
        /// <param name="property">The property for the expression.</param>
        /// <param name="propertyStartLocation">The location in the formatstring where the property token begins</param>
        /// <param name="propertyLength">The length of the property token in the formatstring</param>
        /// <param name="hasFailureProperty">boolean for the presence of a failure property</param>
        /// <param name="failurePropStartLocation">The location in the formatstring where the failure property token begins</param>
        /// <param name="failurePropLength">The length of the failure property token in the formatstring</param>
        /// <param name="relatedPropertySpecifiers">the relationship specifiers leading to this class</param>
        /// <param name="structPropertyAccessors">if this is a struct, then list of accessors that must be expanded upon evaluation</param>
        internal CalculatedECPropertyRequiredPropertyAccessor(IECProperty property, int propertyStartLocation, int propertyLength, bool hasFailureProperty, int failurePropStartLocation, int failurePropLength, IList<RelatedClassSpecifier> relatedPropertySpecifiers, IList<CalculatedECPropertyRequiredPropertyAccessor> structPropertyAccessors)
            {
            // Every accessor must have a property; Equals and GetHashCode rely on it without a
            // null check.
            if (property == null)
                {
                throw ThrowingPolicy.Apply(new CalculatedECPropertyException("CalculatedECPropertyRequiredPropertyAccessor can not be created with null property"));
                }

            m_property = property;

            // A null or empty path is treated as "not related" and the field stays null, so
            // RelatedPropertySpecifiers is never an empty list when set through the constructor.
            if ((relatedPropertySpecifiers == null) || (relatedPropertySpecifiers.Count == 0))
                {
                m_isRelatedProperty = false;
                }
            else
                {
                // The caller's list is kept by reference, so changing it later changes this
                // accessor's path and equality, but IsRelatedProperty stays as computed here.
                m_relatedPropertySpecifiers = relatedPropertySpecifiers;
                m_isRelatedProperty = true;
                }

            // As with the path, an empty list is stored as null; IsStructProperty is set here and
            // again by AddStructPropertyReference.
            if ((structPropertyAccessors == null) || (structPropertyAccessors.Count == 0))
                {
                m_isStructProperty = false;
                }
            else
                {
                // Kept by reference; AddStructPropertyReference may append to this same list.
                m_structPropertyAccessors = structPropertyAccessors;
                m_isStructProperty = true;
                }

            m_startLocation = propertyStartLocation;
            m_length = propertyLength;

            m_hasFailureProperty = hasFailureProperty;
            m_failurePropStartLocation = failurePropStartLocation;
            m_failurePropLength = failurePropLength;
            }

        /// <summary>
        /// Constructor for specifying related properties
        /// </summary>
        /// <param name="property">the property</param>
        /// <param name="relatedPropertySpecifiers">how is the property related</param>
        public CalculatedECPropertyRequiredPropertyAccessor (IECProperty property, IList<RelatedClassSpecifier> relatedPropertySpecifiers)
            : this(property, -1, -1, false, -1, -1, relatedPropertySpecifiers, null)
            {
            }

        /// <summary>
        /// constructor with no location in parsed format string
        /// </summary>
        /// <param name="property">the property</param>
        public CalculatedECPropertyRequiredPropertyAccessor (IECProperty property)
            : this (property, null)
            {
            }
        #endregion

        #region Public Properties

        /// <summary>
        /// source ECProperty of a calculated property
        /// </summary>
        public IECProperty Property
            {
            get { return m_property; }
            }

        /// <summary>
        /// Nested accessors expanded when a struct value is evaluated; null when none were given or
        /// added.
        /// </summary>
        public IList<CalculatedECPropertyRequiredPropertyAccessor> StructPropertyAccessors
            {
            get { return m_structPropertyAccessors; }
            }

        /// <summary>
        /// tells whether property accessor specifies a struct with nested property accessors.
        /// </summary>
        public bool IsStructProperty
            {
            get { return m_isStructProperty; }
            }

        /// <summary>
        /// Relationships leading to exposure of the property (may be null if not a related property)
        /// </summary>
        public IList<RelatedClassSpecifier> RelatedPropertySpecifiers
            {
            get { return m_relatedPropertySpecifiers; }
            }

        /// <summary>
        /// tells whether property accessor specifies a related property.  Is set equal to true if the RelatedPropertySpecifiers are
        /// not null and are not empty.
        /// </summary>
        public bool IsRelatedProperty
            {
            get { return m_isRelatedProperty; }
            }

        /// <summary>
        /// recursive; allows specification of source RequiredECPropertyAccessors's requirements - used so that the ECPropertyDefinition can specify
        /// it's own FormatString for the Value and for the requried ECProperty.
        /// </summary>
        public CalculatedECPropertySpecification CalculatedPropertyRequirements
            {
            get { return m_calculatedPropertyRequirements; }
            set { m_calculatedPropertyRequirements = value; }
            }

        /// <summary>
        /// Gets whether this accessor will access another calculated property.
        /// </summary>
        public bool IsCalculatedProperty
            {
            // True once CalculatedPropertyRequirements is assigned, meaning the source is itself a
            // calculated property whose own format string must be evaluated.
            get { return !(null == m_calculatedPropertyRequirements); }
            }

        #endregion

        #region Internal Properties

        /// <summary>
        /// for parser to set
        /// </summary>
        internal int StartLocation
            {
            get { return m_startLocation; }
            }

        /// <summary>
        /// for parser to set
        /// </summary>
        internal int Length
            {
            get { return m_length; }
            }

        /// <summary>
        /// For parser and memberValue setter to know whether there is an extra pipe in the formatted string.
        /// </summary>
        internal bool HasFailureProperty
            {
            get { return m_hasFailureProperty; }
            }

        /// <summary>
        /// For the parser.
        /// </summary>
        internal int FailurePropertyStartLocation
            {
            get { return m_failurePropStartLocation; }
            }

        /// <summary>
        /// For the parser.
        /// </summary>
        internal int FailurePropertyLength
            {
            get { return m_failurePropLength; }
            }

        /// <summary>
        /// False both before the list exists and if it is somehow empty, so callers need not
        /// null-check AdditionalPropertyReferences.
        /// </summary>
        internal bool HasAdditionalPropertyReferences
            {
            get { return null != m_additionalPropertyReferences && m_additionalPropertyReferences.Count > 0; }
            }

        internal List<CalculatedECPropertyRequiredPropertyAccessor> AdditionalPropertyReferences
            {
            get { return m_additionalPropertyReferences; }
            }

        /// <summary>
        /// Null entries are rejected so the list only ever holds accessors.
        /// </summary>
        internal void AddAdditionalPropertyReference (CalculatedECPropertyRequiredPropertyAccessor additionalPropertyReference)
            {
            if (additionalPropertyReference == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("additionalPropertyReference"));
                }
            if (null == m_additionalPropertyReferences)
                {
                m_additionalPropertyReferences = new List<CalculatedECPropertyRequiredPropertyAccessor>();
                }
            m_additionalPropertyReferences.Add(additionalPropertyReference);
            }

        internal void AddStructPropertyReference(CalculatedECPropertyRequiredPropertyAccessor structPropertyReference)
            {
            if (structPropertyReference == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("structPropertyReference"));
                }
            if (null == m_structPropertyAccessors)
                {
                // The list is created on demand.
                m_structPropertyAccessors = new List<CalculatedECPropertyRequiredPropertyAccessor>();
                }
            m_structPropertyAccessors.Add(structPropertyReference);
            m_isStructProperty = true;
            }
        #endregion

        #region Public Helper Methods
        /// <summary>
        /// Equality compares the related/calculated flags, the property, the relationship path and
        /// the nested struct accessors; token locations, failure-token data, additional references
        /// and the CalculatedPropertyRequirements object itself are not compared, so accessors
        /// parsed from different positions of a format string can be equal.
        /// </summary>
        public override bool Equals (object obj)
            {
            CalculatedECPropertyRequiredPropertyAccessor objAsProp = obj as CalculatedECPropertyRequiredPropertyAccessor;
            if (null == objAsProp)
                {
                return false;
                }
            if (IsRelatedProperty.Equals(objAsProp.IsRelatedProperty))
                {
                if (IsCalculatedProperty.Equals(objAsProp.IsCalculatedProperty))
                    {
                    if (Property.Equals(objAsProp.Property))
                        {
                        // Both lists null already counts as equal inside
                        // RelatedSpecifierListsAreEqual, since the reference check runs first; the
                        // second test changes no result.
                        if (RelatedSpecifierListsAreEqual(RelatedPropertySpecifiers, objAsProp.RelatedPropertySpecifiers) ||
                            (null == RelatedPropertySpecifiers && (null == objAsProp.RelatedPropertySpecifiers)))
                            {
                            if (StructSpecifiersAreEqual(StructPropertyAccessors, objAsProp.StructPropertyAccessors))
                                {
                                return true;
                                }
                            }
                        }
                    }
                }
            return false;
            }

        private static bool StructSpecifiersAreEqual(IList<CalculatedECPropertyRequiredPropertyAccessor> accessorListA, IList<CalculatedECPropertyRequiredPropertyAccessor> accessorListB)
            {
            if (accessorListA == accessorListB)
                {
                return true;
                }

            if (accessorListA == null || accessorListB == null)
                {
                return false;
                }

            if (accessorListA.Count != accessorListB.Count)
                {
                return false;
                }

            // Unlike the relationship path, nested struct accessors must match position by
            // position, so the same members in a different order make the accessors unequal.
            for (int i = 0; i < accessorListA.Count; i++)
                {
                // Recurses through Equals, so nested struct accessors are compared to any depth.
                if (!accessorListA[i].Equals(accessorListB[i]))
                    {
                    return false;
                    }
                }

            return true;

            }

        private static bool RelatedSpecifierListsAreEqual (IList<RelatedClassSpecifier> specListA, IList<RelatedClassSpecifier> specListB)
            {
            if (specListA == specListB)
                {
                return true;
                }

            if (null == specListA || null == specListB)
                {
                return false;
                }

            if (specListA.Count != specListB.Count)
                {
                return false;
                }

            // Matching ignores order: each specifier in A only needs some equal specifier in B.
            // With duplicates this is not a multiset check, e.g. A = [x, x, y] and B = [x, y, y]
            // have the same count and compare equal.
            foreach (RelatedClassSpecifier classSpecifierA in specListA)
                {
                bool foundMatch = false;
                foreach (RelatedClassSpecifier classSpecifierB in specListB)
                    {
                    if (RelatedClassSpecifier.AreEqual(classSpecifierA, classSpecifierB))
                        {
                        foundMatch = true;
                        break;
                        }
                    }
                if (!foundMatch)
                    {
                    return false;
                    }
                }
            return true;
            }

        /// <summary>
        /// Hashes only the property, which Equals also requires to be equal, so equal accessors
        /// always get equal hash codes; accessors differing only in path or struct members share a
        /// bucket.
        /// </summary>
        public override int GetHashCode ()
            {
            // The constructor rejects a null property, so this branch only guards against a
            // property returning null.
            if (null == Property)
                return 0;
            return Property.GetHashCode ();
            }
        #endregion
        }
    }
