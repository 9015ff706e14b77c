using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.Exceptions;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// value accessor of StandardDisplayItemType
    /// </summary>
    [KeyName ("Bentley.EC.Presentation.Navigation.StandardDisplayItemType")]
    public class StandardDisplayItemType : NamedValueAccessor<StandardDisplayItemType, string>
    {
        /// <summary>
        /// type system name
        /// </summary>
        public const string TypeSystemName = "StandardDisplayItemTypes";
        /// <summary>
        /// standard display item type name of schema item
        /// </summary>
        public const string ECSchemaItem = "ECSchema_Item";
        /// <summary>
        /// standard display item type name of class item
        /// </summary>
        public const string ECClassItem = "ECClass_Item";
        /// <summary>
        /// standard display item type name of relationship item
        /// </summary>
        public const string ECRelationshipClassItem = "ECRelationshipClass_Item";

        /// <summary>
        /// standard display item type name of instance item
        /// </summary>
        public const string ECInstanceItem = "ECInstance_Item";
    }

    internal class ParentSchemaNameValueAccessor : NamedValueAccessor<ParentSchemaNameValueAccessor, string>
    {
    }

    internal class ParentClassNameValueAccessor : NamedValueAccessor<ParentClassNameValueAccessor, string>
    {
    }

    internal class RelationshipDirectionValueAccessor : NamedValueAccessor<RelationshipDirectionValueAccessor, Bentley.ECObjects.Instance.RelatedInstanceDirection>
    {
    }

    /// <summary>
    /// K serves only as the key type for the private Accessor, so each K reads its own named value
    /// of type T.
    /// </summary>
    internal class RelationshipClassDisplayItemNamedValueGetter<K, T>
        {
        private class Accessor : NamedValueAccessor<K, T>
            {
            }

        /// <summary>
        /// Valid only for display items whose standard type is the relationship class item; any
        /// other item is an argument error.
        /// </summary>
        public static T GetValueFromRelationClassDisplayItem (AUIDisplayItem relationClassDisplayItem)
            {
            if (relationClassDisplayItem == null)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("relationClassDisplayItem"));
            // TryGetFrom may leave the value unset, so a missing type entry is caught by the empty
            // check that follows.
            string stdTypeValue = string.Empty;
            NamedValueAccessor<StandardDisplayItemType, string>.TryGetFrom (relationClassDisplayItem.ExtendedData, out stdTypeValue);
            if (string.IsNullOrEmpty (stdTypeValue) || stdTypeValue != StandardDisplayItemType.ECRelationshipClassItem)
                throw ThrowingPolicy.Apply (new System.ArgumentException ("relationClassNode is not a relation node"));

            // The return of TryGetFrom is ignored, so a missing value yields whatever the accessor
            // leaves in the out parameter instead of an error.
            T groupOrderValue;
            Accessor.TryGetFrom (relationClassDisplayItem.ExtendedData, out groupOrderValue);
            return groupOrderValue;
            }
        }
    }
