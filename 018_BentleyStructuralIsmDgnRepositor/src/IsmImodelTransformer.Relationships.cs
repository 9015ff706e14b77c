using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.DgnRepository
    {
    public static partial class IsmImodelTransformer
        {
        /// <summary>
        /// Points the transformed instance's relationship property at the related (transformed) instance by its id;
        /// nothing for a relationship without such a property.
        /// </summary>
        private static void SetRelationshipPropertyValue (IECInstance instance, string propertyName, IECInstance relatedInstance)
            {
            if (string.IsNullOrEmpty (propertyName) || null == relatedInstance)
                return;
            instance[propertyName].StringValue = relatedInstance.InstanceId;
            }
        }
    }
