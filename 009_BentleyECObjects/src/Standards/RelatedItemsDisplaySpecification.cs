using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XmlSerialization;
using Bentley.ECObjects.UI;

namespace Bentley.ECObjects.Standards
{
    /// <summary>
    /// A single entry of the RelatedItemsDisplaySpecifications ECCustomAttribute.
    /// </summary>
    public class RelatedItemsDisplaySpecification
    {
        
        private string m_parentClass;
        /// <summary>
        /// Gets or sets the parent class.
        /// </summary>
        public string ParentClass
        {
            get { return m_parentClass; }
            set { m_parentClass = value; }
        }

        private string m_relationshipPath;
        /// <summary>
        /// Gets or sets the relationship path.
        /// </summary>
        public string RelationshipPath
        {
            get { return m_relationshipPath; }
            set { m_relationshipPath = value; }
        }

        private IList<string> m_derivedClasses;
        /// <summary>
        /// Gets the derived classes.
        /// </summary>
        public IList<string> DerivedClasses
        {
            // There is no setter, and the constructor always creates the list, so DerivedClasses
            // is never null for instances made through the public constructor.
            get { return m_derivedClasses; }
        }

        private RelatedItemsDisplaySpecification()
        {
        }
        /// <summary>
        /// Creates a new specification.
        /// </summary>
        /// <param name="parentClass">The parent class.</param>
        /// <param name="relationshipPath">The relationship path.</param>
        /// <param name="derivedClasses">The derived classes, or null for none.</param>
        public RelatedItemsDisplaySpecification(string parentClass, string relationshipPath, IList<string> derivedClasses)
        {
            // The derived class list is copied, so later changes to the caller's list do not
            // affect this specification; null becomes an empty list.
            ParentClass = parentClass;
            RelationshipPath = relationshipPath;
            if (null != derivedClasses)
                m_derivedClasses = new List<string>(derivedClasses);
            else
                m_derivedClasses = new List<string>();
        }
    }
}
