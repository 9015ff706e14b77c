/*
 * Models a list of related-item display entries, each made of a parent class name, a relationship
 * path and derived class names, and maps them to and from a custom attribute instance.
 * SetValueOfECCustomAttribute rebuilds the Specifications struct array from the list.
 * PopulateFromECCustomAttribute rebuilds the list from that array and skips null entries, and
 * Specifications exposes the list.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// A plain holder for one entry, where only ParentClass and RelationshipPath are settable and
    /// DerivedClasses returns the stored list itself, which callers can modify.
    /// </summary>
    public class RelatedItemsDisplaySpecification
        {
        private string m_parentClass;

        public string ParentClass
            {
            get { return m_parentClass; }
            set { m_parentClass = value; }
            }
        private string m_relationshipPath;

        public string RelationshipPath
            {
            get { return m_relationshipPath; }
            set { m_relationshipPath = value; }
            }
        private IList<string> m_derivedClasses;

        public IList<string> DerivedClasses
            {
            get { return m_derivedClasses; }
            }

        /// <summary>
        /// Leaves every field null, including DerivedClasses.
        /// </summary>
        private RelatedItemsDisplaySpecification ()
            {
            }

        public RelatedItemsDisplaySpecification (string parentClass, string relationshipPath, IList<string> derivedClasses)
            {
            this.ParentClass = parentClass;
            this.RelationshipPath = relationshipPath;
            // Copying means later changes to the caller's list do not reach this entry, and a null
            // list becomes an empty one, so DerivedClasses is non-null for every instance built
            // with this constructor.
            if (null != derivedClasses)
                this.m_derivedClasses = new List<string> (derivedClasses);
            else
                this.m_derivedClasses = new List<string> ();
            }
        }

    /// <summary>
    /// Encapsulated interface to the RelatedItemsDisplaySpecification iECSensitive
    /// </summary>
    public class RelatedItemsDisplaySpecifications : EncapsulatedECCustomAttribute<IExtensibleMetadata, RelatedItemsDisplaySpecifications>
        {
        private const string SPECIFICATIONS_PROPERTY = "Specifications";
        private const string PARENT_CLASS_PROPERTY = "ParentClass";
        private const string RELATIONSHIP_PATH_PROPERTY = "RelationshipPath";
        private const string DERIVED_CLASSES_PROPERTY = "DerivedClasses";

        /// <summary>
        /// This list is non-null after either constructor, and PopulateFromECCustomAttribute clears
        /// and refills it in place.
        /// </summary>
        List<RelatedItemsDisplaySpecification> m_specifications;

        public RelatedItemsDisplaySpecifications () : this (new List<RelatedItemsDisplaySpecification> ())
            {
            }

        public RelatedItemsDisplaySpecifications (IList<RelatedItemsDisplaySpecification> specifications)
            {
            // The argument is copied, so later changes to it are not seen, and a null argument
            // makes the List constructor throw ArgumentNullException.
            this.m_specifications = new List<RelatedItemsDisplaySpecification> (specifications);
            }

        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            // If the Specifications property is not an array value, nothing is written.
            IECArrayValue arrayValue = customAttributeInstance[SPECIFICATIONS_PROPERTY] as IECArrayValue;
            if (null != arrayValue)
                {
                // Clearing first makes the array mirror the list exactly instead of appending to
                // earlier contents, and entries keep the list's order.
                arrayValue.Clear ();
                foreach (RelatedItemsDisplaySpecification spec in this.m_specifications)
                    {
                    IECStructValue structValue = arrayValue.Add () as IECStructValue;
                    structValue[PARENT_CLASS_PROPERTY].StringValue = spec.ParentClass;
                    structValue[RELATIONSHIP_PATH_PROPERTY].StringValue = spec.RelationshipPath;
                    // Each derived class name becomes one new element of the struct's nested
                    // array, in list order.
                    IECArrayValue derivedClassNames = structValue[DERIVED_CLASSES_PROPERTY] as IECArrayValue;
                    foreach (string derivedClassName in spec.DerivedClasses)
                        {
                        IECPropertyValue derivedClassValue = derivedClassNames.Add ();
                        derivedClassValue.StringValue = derivedClassName;
                        }
                    }
                }
            }

        protected override void PopulateFromECCustomAttribute (IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
            {
            foreach (IECPropertyValue layoutPropertyValue in customAttributeInstance)
                {
                // The list is emptied as soon as the Specifications property is seen, so a null
                // array leaves no entries rather than the previous ones.
                if (layoutPropertyValue.Property.Name == SPECIFICATIONS_PROPERTY)
                    {
                    // Make sure Specification list is never null.
                    if (null == this.m_specifications)
                        this.m_specifications = new List<RelatedItemsDisplaySpecification> ();
                    else
                        this.m_specifications.Clear ();

                    IECArrayValue arrayValue = layoutPropertyValue as IECArrayValue;
                    if (null != arrayValue && !arrayValue.IsNull)
                        {
                        foreach (IECStructValue structValue in arrayValue)
                            {
                            // Null structs and null derived class elements are skipped, so three
                            // structs with the middle one null give two entries.
                            if (null != structValue && !structValue.IsNull)
                                {
                                string parentClassName = structValue[PARENT_CLASS_PROPERTY].StringValue;
                                string relationshipPath = structValue[RELATIONSHIP_PATH_PROPERTY].StringValue;
                                IECArrayValue derivedClassArrayValue = structValue[DERIVED_CLASSES_PROPERTY] as IECArrayValue;
                                List<string> derivedClasses = new List<string> ();
                                if (null != derivedClassArrayValue && !derivedClassArrayValue.IsNull)
                                    {
                                    foreach (IECPropertyValue derivedClass in derivedClassArrayValue)
                                        {
                                        if (null != derivedClass && !derivedClass.IsNull)
                                            derivedClasses.Add (derivedClass.StringValue);
                                        }
                                    }
                                this.m_specifications.Add (new RelatedItemsDisplaySpecification (parentClassName, relationshipPath, derivedClasses));
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Returns the internal list typed as IEnumerable, not a copy.
        /// </summary>
        public IEnumerable<RelatedItemsDisplaySpecification> Specifications
            {
            get { return this.m_specifications; }
            }
        }
    }
