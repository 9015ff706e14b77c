using Bentley.ECObjects.Instance;
using System;
using System.Collections.Generic;

namespace Bentley.ECObjects.Schema
{
    /// <summary>
    /// Helper class for relationships
    /// </summary>
    public static class ECRelationshipHelper
    {
        /// <summary>
        /// Sets the source relationship end instance
        /// </summary>
        /// <remarks>
        /// This method is equivalent to 
        /// <c>SetRelationshipEndpoint(relationshipInstance, sourceInstance, RelationshipEndpoint.Source)</c>
        /// </remarks>
        public static void SetSource(IECRelationshipInstance relationshipInstance, IECInstance sourceInstance)
        {
            SetRelationshipEndpoint(relationshipInstance, sourceInstance, RelationshipEndpoint.Source);
        }

        /// <summary>
        /// Sets the target relationship end instance
        /// </summary>
        /// <remarks>
        /// This method is equivalent to 
        /// <c>SetRelationshipEndpoint(relationshipInstance, targetInstance, RelationshipEndpoint.Target)</c>
        /// </remarks> 
        public static void SetTarget(IECRelationshipInstance relationshipInstance, IECInstance targetInstance)
        {
            SetRelationshipEndpoint(relationshipInstance, targetInstance, RelationshipEndpoint.Target);
        }

        /// <summary>
        /// Binds a new endpoint instance to a relationship.
        /// </summary>
        private static void SetRelationshipEndpoint(IECRelationshipInstance relationshipInstance, IECInstance endpointInstance, RelationshipEndpoint endPoint)
        {
            // The relationship is first detached from both current endpoints, so it is never left
            // listed on an instance it no longer references.
            IECInstance sourceInstance = relationshipInstance.Source;

            if (sourceInstance != null)
            {
                IECRelationshipInstanceCollection srcRelInstCollection = sourceInstance.GetRelationshipInstances();
                srcRelInstCollection.Remove(relationshipInstance);
            }

            IECInstance targetInstance = relationshipInstance.Target;

            if (targetInstance != null)
            {
                IECRelationshipInstanceCollection targetRelInstCollection = targetInstance.GetRelationshipInstances();
                targetRelInstCollection.Remove(relationshipInstance);
            }

            // Only the requested end is replaced. The other end keeps its old instance and is
            // re-attached below.
            if (endPoint == RelationshipEndpoint.Source)
            {
                relationshipInstance.Source = endpointInstance;
                sourceInstance = endpointInstance;
            }
            else
            {
                relationshipInstance.Target = endpointInstance;
                targetInstance = endpointInstance;
            }

            // An endpoint that is still null is skipped. The
            // Contains check keeps one instance from listing the same relationship twice.
            if (sourceInstance != null && !sourceInstance.GetRelationshipInstances().Contains(relationshipInstance))
            {
                sourceInstance.GetRelationshipInstances().Add(relationshipInstance);
            }

            if (targetInstance != null && !targetInstance.GetRelationshipInstances().Contains(relationshipInstance))
            {
                targetInstance.GetRelationshipInstances().Add(relationshipInstance);
            }
        }
    }
}
