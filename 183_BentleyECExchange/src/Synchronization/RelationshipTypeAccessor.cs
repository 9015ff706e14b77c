using System;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;

namespace Bentley.ECExchange.Synchronization
{
    /// <summary>
    /// This class is designed for
    ///  1. Defining of a purpose which a relationship class is written for:
    ///  reference type or not.
    ///  2. Modifying of a purpose which a relationship class is written for.
    /// ECExchange utilizes the following types of relationships: reference types - associations
    /// between objects without any additional data, or another relationship types, - relationships
    /// which are utilized to transfer additional data.
    /// RelationshipTypeAccessor is used to store and retrieve within class definition information,
    /// whether a relationship is the reference type or not. This is done by means of
    /// defining custom class attributes.
    /// </summary>
    public sealed class RelationshipTypeAccessor
    {
        #region RelationshipTypeAccessor constants
        /// <summary>
        /// The name of custom attribute, which shows that its containing class is the reference type
        /// </summary>
        public const String cReferenceTypeRelationshipAttribute = "ReferenceTypeRelationship";
        #endregion

        #region RelationshipTypeAccessor routines
        /// <summary>
        /// Checks, whether the input relationship class is the reference type or not
        /// </summary>
        /// <param name="relationshipClass">The relationship class, the type of which is checked</param>
        /// <returns>True if the input relationship class is the reference type, false - another</returns>
        public static bool IsOfReferenceType(IECRelationshipClass relationshipClass)
        {
            // Presence of the attribute alone marks the reference type; its values are not read.
            return relationshipClass.GetCustomAttributes(cReferenceTypeRelationshipAttribute) != null;
        }

        /// <summary>
        /// Checks, whether the input relationship class is the reference type or not
        /// </summary>
        /// <param name="relationshipInstance">The relationship instance, which relationship class type is checked</param>
        /// <returns>True if the input relationship class is the reference type, false - another</returns>
        public static bool IsOfReferenceType(IECRelationshipInstance relationshipInstance)
        {
            // The cast assumes every relationship instance has a relationship class definition.
            return IsOfReferenceType((IECRelationshipClass)relationshipInstance.ClassDefinition);
        }
        #endregion
    }
}
