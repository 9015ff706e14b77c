using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using Bentley.Collections;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// Helper storage class to store relationship information in node
    /// </summary>
    public class NodeRelationshipInfo
        {
        IECRelationshipClass m_relationshipClass;
        RelatedInstanceDirection m_searchDirection;

        /// <summary>
        /// Gets the relationship class.
        /// </summary>
        public IECRelationshipClass RelationshipClass { get { return m_relationshipClass; } }

        /// <summary>
        /// Gets the relationship direction.
        /// </summary>
        public RelatedInstanceDirection RelationshipDirection { get { return m_searchDirection; } }


        /// <summary>
        /// Initializes a new instance of NodeRelationshipInfo
        /// </summary>
        /// <param name="relationshipClass">The relationship class this node represents.</param>
        /// <param name="searchDirection">The search direction to navigate this relationship.</param>
        public NodeRelationshipInfo(IECRelationshipClass relationshipClass, RelatedInstanceDirection searchDirection)
            {
            // Only the class is checked; any direction value is accepted.
            if (null == relationshipClass) // possible error from nav node type providers - guard against it
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipClass"));

            m_relationshipClass = relationshipClass;
            m_searchDirection = searchDirection;
            }
        }

    /// <summary>
    /// Key under which NodeRelationshipInfo is stored in a node's extended data.
    /// </summary>
    class NodeRelationshipInfoAccessor : NamedValueAccessor<NodeRelationshipInfoAccessor, NodeRelationshipInfo>
        {
        }
    }
