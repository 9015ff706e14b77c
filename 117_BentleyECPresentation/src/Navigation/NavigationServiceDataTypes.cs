using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Session;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Collections;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation;
using Bentley.EC.AbstractUI;
using Bentley.Exceptions;

namespace Bentley.EC.Presentation.Navigation
{
    #region StandardDisplayItemType
    /// <summary>
    /// This identifies the standard display item types for a UI display item.
    /// </summary>
    [KeyName ( "Bentley.EC.Presentation.Navigation.StandardDisplayItemType" )]
    public class StandardDisplayItemType : NamedValueAccessor<StandardDisplayItemType, string>
    {
        /// <summary>
        /// Also defined as a type system in ECObjects. This is the string value to use.
        /// </summary>
        public const string TypeSystemName = "StandardDisplayItemTypes";

        /// <summary>
        /// ECSchema item display type
        /// </summary>
        public const string ECSchemaItem = "ECSchema_Item";

        /// <summary>
        /// ECClass item display type
        /// </summary>
        public const string ECClassItem = "ECClass_Item";

        /// <summary>
        /// ECRelationship item display type
        /// </summary>
        public const string ECRelationshipClassItem = "ECRelationshipClass_Item";

        /// <summary>
        /// ECInstance item display type
        /// </summary>
        public const string ECInstanceItem = "ECInstance_Item";

        /// <summary>
        /// ECSearchRoot item display type
        /// </summary>
        public const string ECSearchRootItem = "ECSearchRoot_Item";
    }

    #endregion

    #region InstanceNodeSameLabelInstances
    /// <summary>
    /// This accessor holds the IECInstances that have the same label value
    /// </summary>
    public class InstanceNodeSameLabelInstances : NamedValueAccessor<InstanceNodeSameLabelInstances, IEnumerable<IECInstance>>
    {
        /// <summary>
        /// The public parameterless constructor lets the accessor be created without arguments. All
        /// state comes from the base class.
        /// </summary>
        public InstanceNodeSameLabelInstances() : base() { }
    }

    #endregion
    
    #region ParentSchemaNameValueAccessor
    /// <summary>
    /// This helper class sets and retrieves parent Schema name from ExtendedDatas
    /// </summary>
    internal class ParentSchemaNameValueAccessor : NamedValueAccessor<ParentSchemaNameValueAccessor, string>
    {
        /// <summary>
        /// The parent schema name is stored under this accessor's key in ExtendedData.
        /// </summary>
        public ParentSchemaNameValueAccessor() : base() { }
    }

    #endregion
    
    #region ParentClassNameValueAccessor
    /// <summary>
    /// This helper class sets and retrieves parent Class name from ExtendedDatas
    /// </summary>
    internal class ParentClassNameValueAccessor : NamedValueAccessor<ParentClassNameValueAccessor, string>
    {
        public ParentClassNameValueAccessor() : base() { }
    }

    #endregion

    #region RelationshipDirectionValueAccessor
    /// <summary>
    /// This helper class sets and retrieves relationship direction from ExtendedDatas
    /// </summary>
    internal class RelationshipDirectionValueAccessor : NamedValueAccessor<RelationshipDirectionValueAccessor, RelatedInstanceDirection>
    {
        /// <summary>
        /// Direction values are stored as RelatedInstanceDirection under this accessor's key.
        /// </summary>
        public RelationshipDirectionValueAccessor() : base() { }
    }

    #endregion

    #region RelationshipClassDisplayItemNamedValueGetter
    /// <summary>
    /// This static class is used to retrieve named value from relationship class AUIDisplayItem
    /// </summary>
    /// <typeparam name="K">Accessor</typeparam>
    /// <typeparam name="T">return type</typeparam>
    internal class RelationshipClassDisplayItemNamedValueGetter<K, T>
    {
        /// <summary>
        /// A private nested subclass gives access to the NamedValueAccessor members keyed by K,
        /// without needing an instance of K.
        /// </summary>
        private class Accessor : NamedValueAccessor<K, T> { };

        /// <summary>
        /// A missing or wrongly typed item throws. A correct item with no value for K returns
        /// default(T) instead.
        /// </summary>
        public static T    GetValueFromRelationClassDisplayItem(AUIDisplayItem relationClassDisplayItem)
        {
            if (null == relationClassDisplayItem)
            {
                // A null item is rejected before ExtendedData is touched.
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationClassDisplayItem"));
            }
            //Make sure relationClassDisplayItem input parameter is a relationship class item
            string standardDisplayItemType = string.Empty ;
            // The success flag of TryGetFrom is ignored. A missing entry is caught by the empty
            // check below.
            StandardDisplayItemType.TryGetFrom ( relationClassDisplayItem.ExtendedData, out standardDisplayItemType ) ;
            // Only items tagged exactly as ECRelationshipClass_Item pass. Schema, class, instance
            // or search-root items, or items with no tag, all throw ArgumentException.
            if ( string.IsNullOrEmpty ( standardDisplayItemType ) || standardDisplayItemType != StandardDisplayItemType.ECRelationshipClassItem )
            {
                throw ThrowingPolicy.Apply ( new ArgumentException ( "relationClassNode is not a relation node" ) ) ;
            }

            // This stays default(T) when the accessor has no entry. For example, it is null for
            // the string accessors and the zero value for RelationshipDirectionValueAccessor.
            T returnValue;
            // The result of TryGetFrom is ignored, so callers cannot tell a missing value from a
            // stored default.
            Accessor.TryGetFrom(relationClassDisplayItem.ExtendedData, out returnValue);

            return returnValue;
        }
    }
    #endregion
}
