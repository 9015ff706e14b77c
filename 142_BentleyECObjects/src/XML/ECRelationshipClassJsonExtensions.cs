using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Json
    {
    /// <summary>
    /// Relationship creation used when reading relationship instances from JSON.
    /// </summary>
    internal static class ECRelationshipClassJsonExtensions
        {
        /// <summary>
        /// Creates an instance of the relationship class between source and target and adds it to the
        /// relationship instances of both ends. Source and target must have instance ids and fit the constraints.
        /// </summary>
        internal static IECRelationshipInstance CreateRelationship (this IECRelationshipClass relationshipClass, IECInstance source, IECInstance target)
            {
            IECRelationshipInstance relationship = (IECRelationshipInstance) relationshipClass.CreateInstance ();
            relationship.Source = source;
            relationship.Target = target;
            source.GetRelationshipInstances ().Add (relationship);
            if (!object.ReferenceEquals (source, target))
                target.GetRelationshipInstances ().Add (relationship);
            return relationship;
            }
        }
    }
