using System.Drawing;


using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Presentation.Image;
using Bentley.Exceptions;

namespace Bentley.ConfigurableECPlugin
{
    /* ==============================================================+
    |                     Class ImageKeyCreationHelper             |
    |--------------------------------------------------------------|
    | Creates ImageKeys from ECClasses, ECSchemas, etc.
    |                                                              |
    +=============================================================*/
    public class ImageKeyCreationHelper
    {
        /// <summary>
        /// Create an ImageKey (moniker) from an ECSchema
        /// </summary>
        /// <param name="ecSchema"></param>
        /// <returns></returns>
        public static ImageKey GetImageKeyForSchema(IECSchema ecSchema, System.Drawing.Size size)
        {
            if (string.IsNullOrEmpty(ecSchema.Name))
                throw new System.ArgumentNullException("ecSchema").Apply();

            // Schema keys carry no state arguments, so every schema key of one size is the same.
            return new ImageKey(ImageKey.CreateECSchemaImageMoniker(ecSchema, new string[0]), size);
        }

        /// <summary>
        /// Create an ImageKey (moniker) from an ECClass
        /// </summary>
        /// <param name="ecClass"></param>
        /// <returns></returns>
        public static ImageKey GetImageKeyForClass(IECClass ecClass, System.Drawing.Size size, string state)
        {
            // As with schemas, a null class throws on the Name access, not the argument check.
            if (string.IsNullOrEmpty(ecClass.Name))
                throw new System.ArgumentNullException("ecClass").Apply();

            // Relationship classes need their own moniker kind, so the type is tested before
            // building the key.
            IECRelationshipClass ecRelationshipClass = ecClass as IECRelationshipClass;
            if (null == ecRelationshipClass)
                return new ImageKey(ImageKey.CreateECClassImageMoniker(ecClass, new string[] { state }), size);

            return new ImageKey(ImageKey.CreateECRelationshipClassImageMoniker(ecRelationshipClass, new string[] { state }), size);
        }

        /// <summary>
        /// Create an ImageKey (moniker) from an ECProperty
        /// </summary>
        /// <param name="containingClass"></param>
        /// <param name="propertyForMoniker"></param>
        /// <returns></returns>
        public static ImageKey GetImageKeyForProperty(IECClass containingClass, IECProperty propertyForMoniker, string state)
        {
            if (null == containingClass)
                throw new System.ArgumentNullException("containingClass").Apply();

            if (null == propertyForMoniker)
                throw new System.ArgumentNullException("propertyForMoniker").Apply();

            // Property keys are built without a size, unlike the other keys here.
            return new ImageKey(ImageKey.CreateECPropertyImageMoniker(containingClass, propertyForMoniker, new string[] { state }));
            
        }
        
        /// <summary>
        /// Create an ImageKey (moniker) from an ECInstance
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public ImageKey GetImageKeyForInstance(IECInstance instance, System.Drawing.Size size, string state)
        {
            if (null == instance)
                throw new System.ArgumentNullException("instance").Apply();

            // The moniker is built from the schema and class names only, so all instances of one
            // class share the same key.
            return new ImageKey(ImageKey.CreateECInstanceImageMoniker(instance.ClassDefinition.Schema.Name, instance.ClassDefinition.Name, new string[] { state }), size);
        }

        /// <summary>
        /// Based on the passed string returns the image Key with the specified literal image ID for rendering at the specified size
        /// </summary>
        /// <param name="imageId">Literal string ID corresponding to an image to return</param>
        /// <param name="size">Image size required for the return key</param>
        /// <returns>A usable image Key or null if it could not be formed</returns>
        public ImageKey GetImageKeyForLiteralImageId(string imageId, System.Drawing.Size size)
        {
            // An empty id is reported as an ArgumentNullException just like a null one.
            if (string.IsNullOrEmpty(imageId))
                throw new System.ArgumentNullException("imageId").Apply();

            return new ImageKey(ImageKey.CreateECLiteralImageMoniker(imageId), size);
        }
    }
}
