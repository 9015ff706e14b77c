using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    internal partial class DgnQueryHelper
    {
        /// <summary>
        /// The selection of the instances related through the relationship class (forward: the related instances are
        /// its targets); null when the schema lacks either class.
        /// </summary>
        public static RelatedInstanceSelectCriteria SetupRelatedInstanceSelection(IECSchema ismSchema, string relationshipClassName, bool isForwardRelationship,
                                                                                 string relatedClassName, bool isPolymorphicClass, bool selectAllProperties)
        {
            if (null == ismSchema)
                return null;
            IECRelationshipClass relationshipClass = ismSchema.GetClass(relationshipClassName) as IECRelationshipClass;
            IECClass relatedClass = ismSchema.GetClass(relatedClassName);
            if (null == relationshipClass || null == relatedClass)
                return null;
            RelatedInstanceDirection direction = isForwardRelationship ? RelatedInstanceDirection.Forward : RelatedInstanceDirection.Backward;
            return new RelatedInstanceSelectCriteria(new QueryRelatedClassSpecifier(relationshipClass, false, direction, relatedClass, isPolymorphicClass), selectAllProperties);
        }
    }
}
