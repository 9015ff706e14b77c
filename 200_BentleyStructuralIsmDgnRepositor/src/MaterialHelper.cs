/*
 * Classifies a material EC instance by the exact name of its class. GetType maps eleven known
 * class names to IsmMaterialType values returned as ints. IsDeckMaterial tells whether the class
 * is one of the five deck kinds. Both treat a null instance as unknown rather than failing.
 */
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    internal class MaterialHelper
    {
        #region Public Methods

        /// <summary>
        /// string.Equals compares ordinally and is case-sensitive, so a class named "steel" falls
        /// through to Unspecified, just like an unknown class or a null instance. The int result is
        /// the enum's numeric value and follows any renumbering of IsmMaterialType.
        /// </summary>
        public static int GetType(IECInstance instance)
        {
            if (null == instance)
                return (int)IsmMaterialType.Unspecified;

            string className = instance.ClassDefinition.Name;

            if (className.Equals(IsmSchemaConstants.Concrete))
                return (int)IsmMaterialType.Concrete;
            else if (className.Equals(IsmSchemaConstants.Steel))
                return (int)IsmMaterialType.Steel;
            else if (className.Equals(IsmSchemaConstants.Aluminum))
                return (int)IsmMaterialType.Aluminum;
            else if (className.Equals(IsmSchemaConstants.Masonry))
                return (int)IsmMaterialType.Masonry;
            else if (className.Equals(IsmSchemaConstants.OtherMaterial))
                return (int)IsmMaterialType.OtherMaterial;
            else if (className.Equals(IsmSchemaConstants.Timber))
                return (int)IsmMaterialType.Timber;
            else if (className.Equals(IsmSchemaConstants.CompositeDeck))
                return (int)IsmMaterialType.CompositeDeck;
            else if (className.Equals(IsmSchemaConstants.CustomSteelDeck))
                return (int)IsmMaterialType.CustomSteelDeck;
            else if (className.Equals(IsmSchemaConstants.SineWaveSteelDeck))
                return (int)IsmMaterialType.SineWaveSteelDeck;
            else if (className.Equals(IsmSchemaConstants.StandardSteelDeck))
                return (int)IsmMaterialType.StandardSteelDeck;
            else if (className.Equals(IsmSchemaConstants.TableSteelDeck))
                return (int)IsmMaterialType.TableSteelDeck;

            return (int)IsmMaterialType.Unspecified;
        }

        /// <summary>
        /// True exactly for the five classes that GetType maps to CompositeDeck, CustomSteelDeck,
        /// SineWaveSteelDeck, StandardSteelDeck or TableSteelDeck. A new deck class has to be added
        /// to both methods for the two to agree.
        /// </summary>
        public static bool IsDeckMaterial(IECInstance instance)
        {
            if (null == instance)
                return false;

            string className = instance.ClassDefinition.Name;

            if (!className.Equals(IsmSchemaConstants.StandardSteelDeck) && !className.Equals(IsmSchemaConstants.SineWaveSteelDeck) && !className.Equals(IsmSchemaConstants.TableSteelDeck) &&
                !className.Equals(IsmSchemaConstants.CustomSteelDeck) && !className.Equals(IsmSchemaConstants.CompositeDeck))
                return false;

            return true;
        }

        #endregion
    }
}
