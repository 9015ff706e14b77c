/*
 * Wraps the RelatedItemsDisplaySpecifications custom attribute as a list of
 * RelatedItemsDisplaySpecification entries. In the attribute, each entry is one struct in the
 * Specifications array, holding a ParentClass string, a RelationshipPath string and a
 * DerivedClasses string array. PopulateFromECCustomAttribute rebuilds m_specifications from such
 * an instance. SetValueOfECCustomAttribute clears the instance's array and rewrites one struct per
 * list entry, so the two methods mirror each other.
 */
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XmlSerialization;
using Bentley.ECObjects.UI;

namespace Bentley.ECObjects.Standards
{
    #region RelatedItemsDisplaySpecifications

    /// <summary>
    /// Supports encapsulation of a RelatedItemsDisplaySpecifications ECCustomAttribute.
    /// </summary>
    public class RelatedItemsDisplaySpecifications : EncapsulatedECCustomAttribute<IExtensibleMetadata, RelatedItemsDisplaySpecifications>
    {
        private const string SPECIFICATIONS_PROPERTY = "Specifications";
        private const string PARENT_CLASS_PROPERTY = "ParentClass";
        private const string RELATIONSHIP_PATH_PROPERTY = "RelationshipPath";
        private const string DERIVED_CLASSES_PROPERTY = "DerivedClasses";

        private List<RelatedItemsDisplaySpecification> m_specifications;

        /// <summary>
        /// Creates a new RelatedItemsDisplaySpecifications object with contains no RelatedItemsDisplaySpecification
        /// children yet.
        /// </summary>
        public RelatedItemsDisplaySpecifications() : this(new List<RelatedItemsDisplaySpecification>())
        { }

        /// <summary>
        /// Creates a new instance of the RelatedItemsDisplaySpecifications EncapsulatedECCustomAttribute with the given
        /// RelatedItemsDisplaySpecification children.
        /// </summary>
        /// <param name="specifications">IList&lt;RelatedItemsDisplaySpecification&gt; A list of specifications.</param>
        public RelatedItemsDisplaySpecifications(IList<RelatedItemsDisplaySpecification> specifications)
        {
            // The caller's list is copied, so later changes to it do not reach this object; a null
            // argument makes the List constructor throw ArgumentNullException.
            m_specifications = new List<RelatedItemsDisplaySpecification>(specifications);
        }

        #region EncapsulatedECCustomAttribute Overrides

        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
        {

            // If Specifications is not an array value, the cast yields null and nothing is
            // written.
            IECArrayValue specifications = customAttributeInstance[SPECIFICATIONS_PROPERTY] as IECArrayValue;
            if (null != specifications)
            {
                // Clearing first makes the array match m_specifications exactly instead of
                // appending after entries already in the instance.
                specifications.Clear();
                foreach (RelatedItemsDisplaySpecification specification in m_specifications)
                {
                    // Each added element is used as a struct holding the three member properties
                    // named above.
                    IECStructValue spec = specifications.Add() as IECStructValue;

                    spec[PARENT_CLASS_PROPERTY].StringValue = specification.ParentClass;
                    spec[RELATIONSHIP_PATH_PROPERTY].StringValue = specification.RelationshipPath;
                    IECArrayValue derivedClasses = spec[DERIVED_CLASSES_PROPERTY] as IECArrayValue;
                    // An entry with an empty DerivedClasses list leaves that struct's array with
                    // no elements.
                    foreach (string derivedClass in specification.DerivedClasses)
                    {
                        IECPropertyValue derivedClassProperty = derivedClasses.Add();
                        derivedClassProperty.StringValue = derivedClass;
                    }
                }
            }
         }

        protected override void PopulateFromECCustomAttribute(IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
        {
            foreach (IECPropertyValue pv in customAttributeInstance)
            {
                if (SPECIFICATIONS_PROPERTY == pv.Property.Name)
                {
                    // Existing entries, including ones passed to the constructor, are dropped. If
                    // the instance has no Specifications property, the list keeps its current
                    // contents.
                    if (null == m_specifications)
                        m_specifications = new List<RelatedItemsDisplaySpecification>();
                    else
                        m_specifications.Clear();

                    IECArrayValue specifications = pv as IECArrayValue;
                    // A null or non-array Specifications value leaves the list empty.
                    if (null != specifications && !specifications.IsNull)
                    {
                        foreach (IECStructValue spec in specifications)
                        {
                            // Null structs are skipped, so an array of three structs with one null
                            // yields two entries.
                            if (null != spec && !spec.IsNull)
                            {
                                string parentClass = spec[PARENT_CLASS_PROPERTY].StringValue;
                                string relationshipPath = spec[RELATIONSHIP_PATH_PROPERTY].StringValue;
                                IECArrayValue derivedClasses = spec[DERIVED_CLASSES_PROPERTY] as IECArrayValue;
                                IList<string> derivedClassesList = new List<string>();
                                if (null != derivedClasses && !derivedClasses.IsNull)
                                {
                                    foreach (IECPropertyValue derivedClass in derivedClasses)
                                    {
                                        // Null derived-class values are skipped rather than stored
                                        // as null strings.
                                        if (null != derivedClass && !derivedClass.IsNull)
                                        {
                                            derivedClassesList.Add(derivedClass.StringValue);
                                        }
                                    }
                                }
                                // The constructor copies derivedClassesList, so the entry owns its
                                // own list.
                                m_specifications.Add(new RelatedItemsDisplaySpecification(parentClass, relationshipPath, derivedClassesList));
                                
                            }
                        }
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// Gets an enumerable collection of RelatedItemsDisplaySpecifications.
        /// </summary>
        public IEnumerable<RelatedItemsDisplaySpecification> Specifications
        {
            get
            {
                // Returns the internal list itself rather than a copy, typed as an enumerable.
                return m_specifications;
            }
        }
    }
    #endregion
}
