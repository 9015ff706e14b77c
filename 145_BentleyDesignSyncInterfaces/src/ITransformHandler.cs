using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;

namespace Bentley.DesignSync.Interfaces
{
    /// <summary>
    /// Returns a coordinate transformed version of the instance.
    /// </summary>
    public interface ITransformHandler
    {
        /// <summary>
        /// Returns a coordinate transformed version of the instance 
        /// </summary>
        /// <param name="sourceInstance"></param>
        IECInstance GetTransformedInstance(IECInstance sourceInstance);

        /// <summary>
        /// Returns a coordinate transformed version of a relationship instance; the transformed
        /// source and target instances are passed in so the result can link to them rather than to
        /// the untransformed ends.
        /// </summary>
        IECRelationshipInstance GetTransformedRelationshipInstance(IECRelationshipInstance sourceECRelationshipInstance, IECInstance transformedRelationshipSourceInstance, IECInstance transformedRelationshipTargetInstance);
    }
}
