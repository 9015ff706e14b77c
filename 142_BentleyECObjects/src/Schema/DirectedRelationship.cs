using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// IECClass "stacks" apply to structures only, and not to relationships. 
    /// Therefore, the paths are represented by relationship instances and a direction.
    /// </summary>
    public class DirectedRelationship
        {
        #region Member Variables
        protected IECRelationshipClass m_relationshipClass;
        protected RelatedInstanceDirection m_relatedDirection = RelatedInstanceDirection.Forward;
        private string m_stringKey;
        #endregion Member Variables

        #region Constructors

        #region File Publicly Visible
        /// <summary>
        /// Constructor for DirectedRelationship.
        /// </summary>
        /// <param name="relationship"></param>
        /// <param name="direction"></param>
        public DirectedRelationship(IECRelationshipClass relationship, RelatedInstanceDirection direction)
            {
            if(null == relationship)
                throw new System.ArgumentNullException("relationship");

            m_relatedDirection = direction;
            m_relationshipClass = relationship;
            }
        #endregion File Publicly Visible
        #region File Publicly Hidden
        /// <summary>
        /// Constructor for DirectedRelationship.
        /// </summary>
        protected DirectedRelationship()
            {
            }
        #endregion File Publicly Hidden
        #endregion Constructors

        #region Override Methods

        /// <summary>
        /// ToString override, created so this class can be used as a string Dictionary Key.
        /// Format for output string will be relationship name with 'Source' or 'Target' string appended.
        /// </summary>
        public override string ToString()
            {
            // The key is built once and cached, so Equals and GetHashCode cost nothing after the
            // first call. The class and direction have no setters here, but a subclass changing
            // them after first use would leave a stale key.
            if (m_stringKey == null)
                {
                // Only the protected constructor can leave the class null; using such an object as
                // a key throws here.
                if (null == m_relationshipClass)
                    {
                    System.Diagnostics.Debug.Assert (false, "ToString() called before DirectedRelationship is in a valid state (RelationshipClass is null)");
                    throw new Exception ("ProgrammerException: ToString() called before DirectedRelationship is in a valid state (RelationshipClass is null)");
                    }
                else
                    m_stringKey = m_relationshipClass.Name + ((RelatedDirection == RelatedInstanceDirection.Forward) ? "(Forward)" : "(Backward)");
                }
            return m_stringKey;
            }

        /// <summary>
        /// Determines whether two object instances are equal.
        /// </summary>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals (object obj)
            {
            if (null == obj)
                return false;

            // Compares string forms, so any object whose ToString matches the key counts as equal,
            // even one of another type.
            return string.Equals (this.ToString (), obj.ToString ());
            }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns> A hash code for the current object.</returns>
        public override int GetHashCode ()
            {
            // Hashes the same string Equals compares, keeping the two consistent for dictionary
            // use.
            return ToString ().GetHashCode ();
            }

        #endregion Override Methods

        /// <summary>
        /// Property RelatedDirection
        /// </summary>
        public RelatedInstanceDirection RelatedDirection
            {
            get { return m_relatedDirection; }
            }

        /// <summary>
        /// Property RelationshipClass.
        /// </summary>
        public IECRelationshipClass RelationshipClass
            {
            get { return m_relationshipClass; }
            }

        /// <summary>
        /// Property Embeds.
        /// </summary>
        public bool Embeds
            {
            get
                {
                // True only when this object looks along the strength direction of an embedding
                // relationship; IsEmbeddedBy is the other side. Throws if the relationship class
                // is null.
                if (m_relationshipClass.Strength != StrengthType.Embedding) return false;
                if (m_relatedDirection != m_relationshipClass.StrengthDirection) return false;
                return true;
                }
            }

        /// <summary>
        /// Property Embedded By.
        /// </summary>
        public bool IsEmbeddedBy
            {
            get
                {
                // Opposite end of Embeds: embedding strength but direction against
                // StrengthDirection.
                if (m_relationshipClass.Strength != StrengthType.Embedding) return false;
                if (m_relatedDirection == m_relationshipClass.StrengthDirection) return false;
                return true;
                }
            }

        /// <summary>
        /// Property Holds.
        /// </summary>
        public bool Holds
            {
            get
                {
                // Same rule as Embeds, for holding strength.
                if (m_relationshipClass.Strength != StrengthType.Holding) return false;
                if (m_relatedDirection != m_relationshipClass.StrengthDirection) return false;
                return true;
                }
            }
        /// <summary>
        /// Property Is Held By.
        /// </summary>
        public bool IsHeldBy
            {
            get
                {
                if (m_relationshipClass.Strength != StrengthType.Holding) return false;
                // Opposite end of Holds.
                if (m_relatedDirection == m_relationshipClass.StrengthDirection) return false;
                return true;
                }
            }

        /// <summary>
        /// Returns true if relationship may exist between an instance of the given ECClass and an instance
        ///    of the relationship's constraint class (the "relatee") in this direction.
        /// </summary>
        /// <param name="ecClass"></param>
        /// <returns></returns>
        public bool RelateeSupportClass(IECClass ecClass)
            {
            // Forward checks the Source constraint, otherwise the Target constraint.
            if (m_relatedDirection == RelatedInstanceDirection.Forward)
                return m_relationshipClass.Source.SupportsClass(ecClass);
            else
                return m_relationshipClass.Target.SupportsClass(ecClass);
            }

        /// <summary>
        /// Create a DirectedRelationship which is the inverse of this relationship.
        /// </summary>
        /// <returns></returns>
        public DirectedRelationship ConstructInverse()
            {
            // Flips the direction only; the relationship class is shared, not copied.
            RelatedInstanceDirection direction = (RelatedDirection == RelatedInstanceDirection.Forward) ? RelatedInstanceDirection.Backward : RelatedInstanceDirection.Forward;
            return new DirectedRelationship(m_relationshipClass, direction);
            }
        };
    }
