using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Units;
using Bentley.ECObjects.UI;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Lightweight;
using Bentley.ECObjects.Standards;
using Bentley.ECSystem.Logging;
using Bentley.Exceptions;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.Logging;
using Bentley.Units.Core;

namespace Bentley.EC.Presentation.Content
    {
    /// <summary>
    /// The Content Service Element exposes IECInstances for display on the ECGrid.
    /// </summary>
    /// <remarks>
    /// The ContentGroupToPresentationInstanceAdapter class facilitates that exposure.
    /// The IECInstance that is exposed is a lazily created ( a.k.a on demand ) adapter object - ultra lightweight and has forwarding capability.
    /// The adapter will take an existing ContentServiceElement and give access to the underlying
    /// data members as if they were properties of an IECInstance
    /// </remarks>
    internal class ContentGroupToPresentationInstanceAdapter
        {
        /// <summary>
        /// Supplies the field display infos, the change set, the connection for schema context and
        /// the modification event; every write and every change notification made by this adapter
        /// goes through it.
        /// </summary>
        private ContentServicePageableContainer m_container;
        /// <summary>
        /// Per-adapter cache of lightweight array and struct types keyed by their EC type, so
        /// fields over the same array or struct type reuse one lightweight type. Primitive types
        /// are not stored here but in the static s_primitiveLightweightTypes.
        /// </summary>
        private Dictionary<IECType, IECLightweightType> m_lightweightECTypes = new Dictionary<IECType, IECLightweightType>();
        /// <summary>
        /// One adapter class per backing ECClass, built on first request by GetAdapterClass and
        /// reused for every later element of that class.
        /// </summary>
        private Dictionary<IECClass, CachedAdapter> m_adapterClasses = new Dictionary<IECClass, CachedAdapter>();
        /// <summary>
        /// Adapter class used for elements that carry no IECInstance, where GetAdapterClass is
        /// called with a null class.
        /// </summary>
        private CachedAdapter m_unclassedAdapter;

        /// <summary>
        /// Pairs an adapter class with the single reusable instance handed out by
        /// GetElementAsFlyweightAdapterInstance; FlyweightInstance stays null until the first
        /// flyweight request for that class.
        /// </summary>
        private class CachedAdapter
            {
            public IECClass AdapterClass;
            public LightweightInstance FlyweightInstance;

            public CachedAdapter(IECClass adapterClass)
                {
                AdapterClass = adapterClass;
                }
            }

        /// <summary>
        /// Stored as the PropertyData of each adapter LightweightProperty, so every delegate
        /// receives it as its propertyData argument and uses it to find the backing value. The
        /// constructor merges the class-neutral field info with any override for the adapted class.
        /// </summary>
        internal class AdapterPropertyData
            {
            public FieldDisplayInfo FieldDisplayInfo;
            /// <summary>
            /// Starts as the class-neutral info and is swapped for the class-specific entry when
            /// one exists; the property accessor and accessor flags are always read from this one.
            /// </summary>
            public FieldDisplayInfo TypeSpecificFieldInfo;
            /// <summary>
            /// Filled lazily by SchemaContext and then kept.
            /// </summary>
            object m_schemaContext;
            /// <summary>
            /// Returned by GetAdapterValue when no backing property value can be resolved; a
            /// non-null class-specific default replaces the class-neutral one.
            /// </summary>
            public object DefaultValue;
            public bool IsNamedPropertyAccessor;
            public bool IsNamedRelatedPropertyAccessor;
            public bool IsRelationshipModifierField;
            public ContentServicePageableContainer Container;
            /// <summary>
            /// Backing ECProperty found by CreateAdapterClass through the accessor; stays null when
            /// there is no adapted class, no accessor, or the lookup fails.
            /// </summary>
            public IECProperty Property;

            public AdapterPropertyData ( ContentServicePageableContainer container, FieldDisplayInfo fieldDisplayInfo, IECClass classToAdapt )
                {
                FieldDisplayInfo = fieldDisplayInfo;
                TypeSpecificFieldInfo = fieldDisplayInfo;
                Container = container;

                // Default value and relationship-modifier flag come from the class-neutral info
                // only when it has a custom attribute collection; otherwise they keep their field
                // defaults (null and false).
                if ( fieldDisplayInfo.CustomAttributes != null )
                    {
                    DefaultValue = fieldDisplayInfo.CustomAttributes[FieldDisplayInfo.DEFAULT_VALUE];

                    IsRelationshipModifierField = fieldDisplayInfo.RelationshipModifier;
                    }

                // Class-specific overrides are looked up only when a backing class is known and
                // the field has an override table.
                if ( classToAdapt != null )
                    {
                    if ( fieldDisplayInfo.HasFieldDisplayInfoTable )
                        {
                        // The override table is keyed by the class Name alone, without the schema,
                        // so same-named classes from different schemas share an override.
                        var typeSpecificFieldInfo = fieldDisplayInfo.FieldDisplayInfoTable[classToAdapt.Name] as FieldDisplayInfo;
                        if ( typeSpecificFieldInfo != null )
                            {
                            TypeSpecificFieldInfo = typeSpecificFieldInfo;

                            // An override can turn the relationship-modifier flag on but never
                            // off.
                            if ( typeSpecificFieldInfo.RelationshipModifier )
                                IsRelationshipModifierField = true;

                            if ( typeSpecificFieldInfo.CustomAttributes != null )
                                {
                                var defaultValue = typeSpecificFieldInfo.CustomAttributes[FieldDisplayInfo.DEFAULT_VALUE];
                                // A null override default leaves the class-neutral default in
                                // place.
                                if ( defaultValue != null )
                                    DefaultValue = defaultValue;
                                }
                            }
                        }
                    }

                // Taken from the class-specific info, so an override decides whether values are
                // fetched through the accessor at all; fields without an expression accessor never
                // resolve a backing value and show only DefaultValue.
                IsNamedPropertyAccessor = TypeSpecificFieldInfo.IsECExpressionPropertyAccessor;
                if ( IsNamedPropertyAccessor )
                    {
                    // Related accessors are resolved through ECRelationshipUtility in
                    // GetAdapterPropertyValue instead of by plain property lookup.
                    if ( ECRelationshipUtility.IsRelationshipAccessor( TypeSpecificFieldInfo.PropertyAccessor ) )
                        IsNamedRelatedPropertyAccessor = true;
                    }
                }

            /// <summary>
            /// Lazy: stays null while the container has no connection and is re-requested on every
            /// get until a connection exists, after which the first non-null result is kept.
            /// </summary>
            public object SchemaContext
                {
                get
                    {
                    if ( m_schemaContext == null )
                        {
                        if ( Container.Connection != null )
                            m_schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext( Container.Connection );
                        }

                    return m_schemaContext;
                    }
                }
            }

        /// <summary>
        /// Shared by every adapter object and keyed by primitive type name; filled by the static
        /// constructor and, for other primitive types, lazily under a lock in GetLightweightType.
        /// </summary>
        static Dictionary<string, IECLightweightType> s_primitiveLightweightTypes = new Dictionary<string, IECLightweightType>();

        /// <summary>
        /// Only the container is stored; adapter classes and lightweight types are built on first
        /// use.
        /// </summary>
        public ContentGroupToPresentationInstanceAdapter ( ContentServicePageableContainer container )
            {
            // A null container is rejected here because every adapter class, change-set entry and
            // modification event depends on it.
            if ( null == container )
                throw ThrowingPolicy.Apply( new ArgumentNullException( "container" ) );

            m_container = container;
            }

        /// <summary>
        /// Registers typed Get/Set/TryGet delegates for ten primitive types, so properties of these
        /// types read and write natively typed values; any other primitive type later gets a
        /// generic object-based type. It also binds the units-framework extended type name to
        /// PresentationUnitsFrameworkTypeConverter, which is the extended type
        /// SetUnitsFrameworkStandardExtendedTypeIfNeeded puts on adapter properties.
        /// </summary>
        static ContentGroupToPresentationInstanceAdapter ( )
            {
            AddStaticPrimitiveType( ECObjects.ECObjects.IntegerType, new LightweightInt32Type( GetAdapterIntValue, SetAdapterIntValue, TryGetAdapterIntValue ) );
            AddStaticPrimitiveType( ECObjects.ECObjects.LongType, new LightweightInt64Type( GetAdapterInt64Value, SetAdapterInt64Value, TryGetAdapterInt64Value ) );
            AddStaticPrimitiveType( ECObjects.ECObjects.StringType, new LightweightStringType( GetAdapterStringValue, SetAdapterStringValue, TryGetAdapterStringValue ) );
            AddStaticPrimitiveType( ECObjects.ECObjects.BooleanType, new LightweightBooleanType( GetAdapterBooleanValue, SetAdapterBooleanValue, TryGetAdapterBooleanValue ) );
            AddStaticPrimitiveType( ECObjects.ECObjects.DateTimeType, new LightweightDateTimeType( GetAdapterDateTimeValue, SetAdapterDateTimeValue, TryGetAdapterDateTimeValue ) );
            AddStaticPrimitiveType( ECObjects.ECObjects.DoubleType, new LightweightDoubleType( GetAdapterDoubleValue, SetAdapterDoubleValue, TryGetAdapterDoubleValue ) );
            AddStaticPrimitiveType( ECObjects.ECObjects.PointType, new LightweightDPoint3dType( GetAdapterPointValue, SetAdapterPointValue, TryGetAdapterPointValue ) );
            AddStaticPrimitiveType( ECObjects.ECObjects.Point2dType, new LightweightDPoint2dType( GetAdapterPoint2dValue, SetAdapterPoint2dValue, TryGetAdapterPoint2dValue ) );
            AddStaticPrimitiveType( ECObjects.ECObjects.BinaryType, new LightweightBinaryType( GetAdapterBinaryValue, SetAdapterBinaryValue, TryGetAdapterBinaryValue ) );
            AddStaticPrimitiveType( ECObjects.ECObjects.GeometryType.IGeometry as IECPrimitiveType, new LightweightGeometryType( GetAdapterGeometryValue, SetAdapterGeometryValue, TryGetAdapterGeometryValue ) );

            ECPropertyPane.SetExtendedTypeTypeConverter( ECPropertyPane.CreateExtendedType( PresentationUnitsFrameworkTypeConverter.ExtendedTypeName ), typeof(PresentationUnitsFrameworkTypeConverter) );
            }

        /// <summary>
        /// Keyed by the primitive type's name; a second registration with the same name replaces
        /// the first.
        /// </summary>
        static void AddStaticPrimitiveType ( IECPrimitiveType primitiveType, IECLightweightType lightweightType )
            {
            s_primitiveLightweightTypes[primitiveType.Name] = lightweightType;
            }

        //-----------------------------------------------------------------------------------------------------------------
        // These four methods are the core of the ContentGroupToPresentationInstanceAdapter.
        //-----------------------------------------------------------------------------------------------------------------
        static void SetAdapterValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue, object value )
            {
            // Writes are silently dropped unless the instance data is a ContentServiceElement
            // whose Element is an IECInstance.
            var cse = instanceData as ContentServiceElement;
            if ( cse == null )
                return;

            var cseECInstance = cse.Element as IECInstance;
            if ( cseECInstance == null )
                return;

            // May be null when the property is a member nested inside a struct or array of an
            // adapter property; GetAdapterPropertyValue then walks up to the owning adapter
            // property and replaces it through the ref argument.
            var adapterPropertyData = propertyData as AdapterPropertyData;

            // Are we setting a RelationshipModifier
            if ( adapterPropertyData != null && adapterPropertyData.IsRelationshipModifierField )
                {
                // A relationship modifier is edited as a dropdown index, so only int values are
                // acted on; any other value type changes nothing.
                if ( value is int )
                    {
                    // The standard-value list is found through the class-specific field info
                    // first, then the class-neutral one.
                    var backingStandardValueData = GetClassSpecificFieldAttribute( cseECInstance.ClassDefinition, adapterPropertyData.FieldDisplayInfo,
                                                                              RelationshipModifierField.STANDARDVALUEDATA_ATTRIBUTE_NAME ) as IECInstance;
                    // The list data is found either as the InstanceData of a lightweight instance
                    // or under the "InstanceData" key of a heavyweight instance's extended data.
                    var lwInstance = backingStandardValueData as LightweightInstance;
                    QueryBackedStandardValueData qbsvd = null;
                    if ( lwInstance != null )
                        qbsvd = lwInstance.InstanceData as QueryBackedStandardValueData;
                    else if ( backingStandardValueData != null )
                        backingStandardValueData.ExtendedData.TryGetValueAs( "InstanceData", out qbsvd );

                    if ( qbsvd != null )
                        {
                        // load the data only when needed
                        if ( !qbsvd.IsLoaded ) qbsvd.Load();

                        IECInstance newRelatedInstance = null;
                        // Required lists map the index straight to an entry; optional lists
                        // reserve index 0 for no related instance. For example, value 3 on an
                        // optional list picks Instances[2], and value 0 leaves newRelatedInstance
                        // null, which is what SetRelatedInstance receives.
                        if ( qbsvd.IsRequired )
                            {
                            // accessing the qbsvd.Instances by index retrieves an instance
                            // from the internal collection
                            newRelatedInstance = qbsvd.Instances[(int)value] as IECInstance;
                            }
                        // if value is greater than 0 we need to adjsut by 1
                        else if ( (int)value > 0 )
                            newRelatedInstance = qbsvd.Instances[(int)value - 1] as IECInstance;

                        // add the change set and update the value
                        adapterPropertyData.Container.AddToChangeSet( cseECInstance );
                        // The relationship is changed through the class-specific accessor path,
                        // after the element's own instance is already in the change set.
                        ECRelationshipUtility.SetRelatedInstance( cseECInstance, adapterPropertyData.TypeSpecificFieldInfo.PropertyAccessor,
                                                                  newRelatedInstance, adapterPropertyData.SchemaContext );
                        }
                    }

                // Relationship-modifier fields never fall through to a plain property write, even
                // when no list data was found.
                return;
                }

            IECInstance backingIECInstance;
            // createIfNotExist is true so a write can create missing properties or related
            // instances; adapterPropertyData may come back replaced by the owning adapter
            // property's data.
            var backingPropertyValue = GetAdapterPropertyValue( cse, ref adapterPropertyData, propertyValue, true, out backingIECInstance );
            if ( backingPropertyValue != null )
                {
                // Only the element's own instance goes into the change set, even when the resolved
                // value lives on a related instance.
                if ( adapterPropertyData != null )
                    adapterPropertyData.Container.AddToChangeSet( cseECInstance );

                IECPropertyValue localPropertyValue;
                // For array properties the delegate's arrayIndex picks the member to write.
                if ( backingPropertyValue.IsArray )
                    localPropertyValue = backingPropertyValue[arrayIndex];
                else
                    localPropertyValue = backingPropertyValue;

                // A null value is applied as SetToNull rather than assigned, which is how
                // SetAdapterInstanceToNull clears values.
                if ( value == null )
                    localPropertyValue.SetToNull();
                else
                    localPropertyValue.NativeValue = value;
                }
            }

        /// <summary>
        /// Object-typed overload used by the delegates; it hands a local copy to the ref overload,
        /// so any adapter data found by walking parents stays local to the call.
        /// </summary>
        static IECPropertyValue GetAdapterPropertyValue ( object instanceData, object propertyData, IECPropertyValue propertyValue, bool createIfNotExist, out IECInstance resultInstance )
            {
            var cse = instanceData as ContentServiceElement;
            var adapterPropertyData = propertyData as AdapterPropertyData;
            return GetAdapterPropertyValue( cse, ref adapterPropertyData, propertyValue, createIfNotExist, out resultInstance );
            }

        /// <summary>
        /// Resolves the owning array and then indexes it with the array-member property value's own
        /// ArrayIndex; non-array results are returned unchanged. Its arguments bind to the
        /// object-typed overload, so the caller's adapterPropertyData reference is not replaced.
        /// </summary>
        internal static IECPropertyValue GetAdapterPropertyValueArrayMember ( ContentServiceElement cse, ref AdapterPropertyData adapterPropertyData, IECPropertyValue propertyArrayValue, bool createIfNotExist, out IECInstance resultInstance )
            {
            var propertyValue = GetAdapterPropertyValue( cse, adapterPropertyData, propertyArrayValue, createIfNotExist, out resultInstance );
            var arrayValue = propertyValue as IECArrayValue;
            if ( arrayValue != null )
                propertyValue = arrayValue[propertyArrayValue.ArrayIndex];
            return propertyValue;
            }

        /// <summary>
        /// Core lookup: maps an adapter property value to the backing IECPropertyValue through the
        /// field accessor. It returns null for a missing element, a non-instance element, a field
        /// without an expression accessor, or when no owning adapter property is found.
        /// </summary>
        internal static IECPropertyValue GetAdapterPropertyValue ( ContentServiceElement cse, ref AdapterPropertyData adapterPropertyData, IECPropertyValue propertyValue, bool createIfNotExist, out IECInstance resultInstance )
            {
            // resultInstance ends up as the element's instance, or as the related instance the
            // relationship lookup reports.
            resultInstance = null;
            if ( null == cse )
                return null;

            IECPropertyValue returnValue = null;
            if ( cse.Element is IECInstance )
                {
                resultInstance = cse.Element as IECInstance;
                string lateBindingAccessor = null;
                // Without adapter data the property value is a nested member, so a suffix is cut
                // from its access string and the owning adapter property is found by walking up
                // containers.
                if ( adapterPropertyData == null )
                    {
                    // The suffix starts at the first "." or at an earlier "[": "Alpha.Beta" gives
                    // ".Beta", "Arr[2].X" gives "[2].X" because the bracket at 3 precedes the dot
                    // at 7, and a string with no dot is used whole.
                    var indexOfDot = propertyValue.AccessString.IndexOf( ".", StringComparison.Ordinal );
                    if ( indexOfDot > -1 )
                        {
                        var indexOfBracket = propertyValue.AccessString.IndexOf( "[", StringComparison.Ordinal );
                        lateBindingAccessor = propertyValue.AccessString.Substring( indexOfBracket >= 0 && indexOfBracket < indexOfDot ? indexOfBracket : indexOfDot );
                        }
                    else
                        lateBindingAccessor = propertyValue.AccessString;

                    // The walk stops at a container that is not a property value, at a parent
                    // whose property is not lightweight, or at the first parent carrying
                    // AdapterPropertyData. The suffix stays the one cut from the leaf's access
                    // string before the walk.
                    while ( propertyValue.Container != null )
                        {
                        var parent = propertyValue.Container as IECPropertyValue;
                        if ( null == parent )
                            break;

                        var lwProperty = parent.Property as LightweightProperty;
                        if ( null == lwProperty )
                            break;

                        var parentData = lwProperty.PropertyData;
                        if ( null != parentData )
                            {
                            adapterPropertyData = parentData as AdapterPropertyData;
                            if ( null != adapterPropertyData )
                                break;

                            // if the parent is a lightweight wrapper for a heavyweight property
                            // which is not an adapter property, then we need treat the lightweight parent as we would
                            // have if it were a heavyweight property
                            propertyValue = parent;
                            continue;
                            }

                        propertyValue = parent;
                        }
                    }

                // retrieve the related value if needed.
                if ( adapterPropertyData != null && adapterPropertyData.IsNamedPropertyAccessor )
                    {
                    // Collect the full AccessString
                    // not trying to retrieve an AccessString from a complex LightweightClass anymore, that won't return anything
                    // rather, using Accessor property on TypeSpecificFieldInfo object

                    // possible Accessor values - "IsNotLeapYear(IntegerField)", "Alpha.Beta", or "DoubleField"
                    string backingIECPath = adapterPropertyData.TypeSpecificFieldInfo.PropertyAccessor;
                    // The leading segment of the leaf access string is dropped and the field's
                    // real accessor takes its place, so a nested member is read at accessor plus
                    // suffix on the backing instance.
                    if ( null != lateBindingAccessor )
                        backingIECPath += lateBindingAccessor;

                    if ( adapterPropertyData.IsNamedRelatedPropertyAccessor )
                        {
                        // The presence of the MultipleRelationshipInstancesAtEachLevel attribute,
                        // whatever its value, selects the relationship lookup overload that takes
                        // the extra flag.
                        if ( adapterPropertyData.TypeSpecificFieldInfo.CustomAttributes.ContainsKey( "MultipleRelationshipInstancesAtEachLevel" ) )
                            returnValue = ECRelationshipUtility.GetRelatedPropertyValue( resultInstance, backingIECPath, adapterPropertyData.SchemaContext, createIfNotExist, true, out resultInstance );
                        else
                            returnValue = ECRelationshipUtility.GetRelatedPropertyValue( resultInstance, backingIECPath, adapterPropertyData.SchemaContext, createIfNotExist, out resultInstance );
                        }
                    else
                        {
                        // Retrieving or instantiating by non-qualified property name
                        if ( createIfNotExist )
                            returnValue = resultInstance[backingIECPath];
                        else
                            returnValue = resultInstance.GetPropertyValue( backingIECPath );
                        }
                    }
                }
            return returnValue;
            }

        /// <summary>
        /// Convenience overload that discards the backing property value and instance.
        /// </summary>
        private static object GetAdapterValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue )
            {
            IECPropertyValue backingPropertyValue;
            return GetAdapterValue( instanceData, propertyData, arrayIndex, propertyValue, out backingPropertyValue );
            }

        /// <summary>
        /// Convenience overload that discards only the backing instance.
        /// </summary>
        private static object GetAdapterValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue, out IECPropertyValue backingPropertyValue )
            {
            IECInstance resultInstance;
            return GetAdapterValue( instanceData, propertyData, arrayIndex, propertyValue, out backingPropertyValue, out resultInstance );
            }

        /// <summary>
        /// Reads without creating anything, falls back to DefaultValue when nothing resolves, and
        /// for relationship-modifier fields turns the related display value into the dropdown index
        /// that SetAdapterValue expects.
        /// </summary>
        private static object GetAdapterValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue, out IECPropertyValue backingPropertyValue, out IECInstance backingInstance )
            {
            backingInstance = null;
            backingPropertyValue = null;

            var cse = instanceData as ContentServiceElement;
            var adapterPropertyData = propertyData as AdapterPropertyData;
            if ( null == cse )
                return null;

            object returnValue = null;
            // createIfNotExist is false, so reading a field never creates backing properties or
            // related instances.
            backingPropertyValue = GetAdapterPropertyValue( cse, ref adapterPropertyData, propertyValue, false, out backingInstance );
            if ( backingPropertyValue != null )
                {
                IECPropertyValue propValue = null;
                // For array properties the delegate's arrayIndex picks the member to read.
                if ( backingPropertyValue is IECArrayValue )
                    propValue = ( (IECArrayValue)backingPropertyValue )[arrayIndex];
                else
                    propValue = backingPropertyValue;

                propValue.TryGetNativeValue( out returnValue );
                }
            else if ( adapterPropertyData != null ) // in the case where we are getting a property that is unsupported...
                {
                returnValue = adapterPropertyData.DefaultValue;
                }

            // Are we trying to retrieve a RelationshipModifier?
            if ( adapterPropertyData != null && adapterPropertyData.IsRelationshipModifierField && cse.Element is IECInstance )
                {
                var backingStandardValueData = GetClassSpecificFieldAttribute( ( (IECInstance)cse.Element ).ClassDefinition, adapterPropertyData.FieldDisplayInfo,
                                                                          StandardValuesClassHelper.STANDARDVALUEDATA_ATTRIBUTE_NAME ) as IECInstance;
                var lwInstance = backingStandardValueData as LightweightInstance;
                QueryBackedStandardValueData qbsvd = null;
                if ( lwInstance != null )
                    qbsvd = lwInstance.InstanceData as QueryBackedStandardValueData;
                else if ( backingStandardValueData != null )
                    backingStandardValueData.ExtendedData.TryGetValueAs( "InstanceData", out qbsvd );

                if ( qbsvd != null )
                    {
                    // if this isn't null, then we need to loop through the items in the StandardValuesClassHelper
                    // and return the index of the one that is val.
                    if ( returnValue != null )
                        {
                        // load the data only when needed
                        if ( !qbsvd.IsLoaded ) qbsvd.Load();

                        // Optional lists shift indexes by one to keep 0 for no related instance: a
                        // match at i = 1 returns 2 on an optional list and 1 on a required list.
                        // If nothing matches, returnValue keeps the raw related value instead of
                        // an index.
                        int offset = 0;
                        if ( !qbsvd.IsRequired ) offset = 1;

                        for ( int i = 0; i < qbsvd.Instances.Count; ++i )
                            {
                            var instance = qbsvd.Instances[i] as IECInstance;
                            // Each candidate's display-string property is compared with Equals
                            // against the read value, so both must be the same boxed type to
                            // match.
                            var relatedPropertyValue = ECRelationshipUtility.GetRelatedPropertyValue( instance, qbsvd.DisplayStringPropertyName, adapterPropertyData.SchemaContext );
                            if ( relatedPropertyValue != null && !relatedPropertyValue.IsNull && relatedPropertyValue.NativeValue.Equals( returnValue ) )
                                {
                                returnValue = i + offset;
                                break;
                                }
                            }
                        }
                    else if ( !qbsvd.IsRequired )
                        {
                        // A null related value on an optional list reads as index 0; on a required
                        // list it stays null.
                        returnValue = 0;
                        }
                    }
                }
            return returnValue;
            }

        /// <summary>
        /// Array-count delegate; a missing or non-array backing value counts as 0. It resolves with
        /// createIfNotExist true, so asking for a count can create the backing property.
        /// </summary>
        static int GetAdapterArrayCount ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue )
            {
            IECInstance backingIECInstance;
            var backingPropertyValue = GetAdapterPropertyValue( instanceData, propertyData, propertyValue, true, out backingIECInstance );
            if ( backingPropertyValue == null )
                return 0; // returning 0 in order to go down the path of early bound simulated array value usage.

            if ( !backingPropertyValue.IsArray )
                return 0;

            return ( (IECArrayValue)backingPropertyValue ).Count;
            }

        /// <summary>
        /// A missing or non-array backing value is reported as fixed size, otherwise the backing
        /// array's own IsFixedSize is used.
        /// </summary>
        bool GetAdapterIsFixedArray ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue )
            {
            IECInstance backingIECInstance;
            var backingPropertyValue = GetAdapterPropertyValue( instanceData, propertyData, propertyValue, true, out backingIECInstance );  // NOTE - only called from within code path that already called count.
            if ( backingPropertyValue == null )
                return true;

            if ( !backingPropertyValue.IsArray )
                return true;

            return ( (IECArrayValue)backingPropertyValue ).IsFixedSize;
            }

        /// <summary>
        /// The instance owning the backing array, which may be a related instance, goes into the
        /// change set before the member is removed.
        /// </summary>
        void GetAdapterArrayRemoveAt ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue )
            {
            IECInstance backingIECInstance;
            var backingPropertyValue = GetAdapterPropertyValue( instanceData, propertyData, propertyValue, true, out backingIECInstance );  // NOTE - only called from within code path that already called count.
            if ( backingPropertyValue == null )
                return;

            if ( !backingPropertyValue.IsArray )
                return;

            m_container.AddToChangeSet( backingPropertyValue.Instance );
            ( (IECArrayValue)backingPropertyValue ).RemoveAt( arrayIndex );
            }

        /// <summary>
        /// As with RemoveAt, the owning instance is put in the change set before the backing array
        /// is emptied.
        /// </summary>
        void GetAdapterArrayClear ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue )
            {
            IECInstance backingIECInstance;
            var backingPropertyValue = GetAdapterPropertyValue( instanceData, propertyData, propertyValue, true, out backingIECInstance );  // NOTE - only called from within code path that already called count.
            if ( backingPropertyValue == null )
                return;

            if ( !backingPropertyValue.IsArray )
                return;

            m_container.AddToChangeSet( backingPropertyValue.Instance );
            ( (IECArrayValue)backingPropertyValue ).Clear();
            }

        /// <summary>
        /// Reports success only for a non-null value, so a null backing value with no default reads
        /// as not available.
        /// </summary>
        static bool TryGetAdapterValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objValue )
            {
            objValue = GetAdapterValue( instanceData, propertyData, arrayIndex, propVal );
            if ( objValue != null )
                return true;

            return false;
            }

        /// <summary>
        /// Label fields have no backing property; the value comes from InstanceLabel applied to the
        /// element's backed instance, and is null when there is none.
        /// </summary>
        static object GetInstanceLabelValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue )
            {
            object objValue = null;
            TryGetInstanceLabelValue( instanceData, propertyData, arrayIndex, propertyValue, out objValue );
            return objValue;
            }

        /// <summary>
        /// Fails when the instance data is not a ContentServiceElement, the element has no backed
        /// IECInstance, or InstanceLabel yields null.
        /// </summary>
        static bool TryGetInstanceLabelValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objValue )
            {
            objValue = null;
            IECInstance backing = null;

            ContentServiceElement cse = instanceData as ContentServiceElement;
            if ( cse != null && cse.TryGetBackedIECInstance( out backing ) )
                {
                objValue = InstanceLabel.Get( backing );
                if ( objValue != null )
                    return true;
                }

            return false;
            }

        /// <summary>
        /// Instance labels are read-only; any attempt to set one throws through ThrowingPolicy.
        /// </summary>
        static void SetInstanceLabelValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue, object value )
            {
            throw ThrowingPolicy.Apply( new ProgrammerException( "Cannot set the value of an InstanceLabel." ) );
            }

        /// <summary>
        /// Three-way null test: NoDataSource when a related-accessor field could not reach a
        /// backing instance at all, True when the value reads null, False otherwise. A non-null
        /// DefaultValue or a relationship index such as 0 therefore counts as not null.
        /// </summary>
        static LWIsNullReturnValue IsAdapterValueNull ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            IECInstance backingInstance;
            IECPropertyValue backingPropertyValue;
            if ( GetAdapterValue( instanceData, propertyData, arrayIndex, propVal, out backingPropertyValue, out backingInstance ) == null )
                {
                if ( backingInstance == null )
                    {
                    var adapterPropertyData = propertyData as AdapterPropertyData;
                    if ( adapterPropertyData != null )
                        {
                        if ( adapterPropertyData.IsNamedRelatedPropertyAccessor )
                            return LWIsNullReturnValue.NoDataSource;
                        }
                    }

                return LWIsNullReturnValue.True;
                }

            return LWIsNullReturnValue.False;
            }

        /// <summary>
        /// Adapter instances follow the read-only state of the element's IECInstance; elements
        /// without one are treated as editable.
        /// </summary>
        bool IsAdapterInstanceReadOnly ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            var cse = instanceData as ContentServiceElement;
            if ( cse == null )
                return false;

            var cseECInstance = cse.Element as IECInstance;
            if ( cseECInstance == null )
                return false;

            return cseECInstance.IsReadOnly;
            }

        /// <summary>
        /// Resolves without creating, and a missing backing value reads as editable so a write can
        /// create it.
        /// </summary>
        bool IsPropertyValueReadOnly ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            IECInstance backingIECInstance;
            var backingPV = GetAdapterPropertyValue( instanceData, propertyData, propVal, false, out backingIECInstance );
            if ( backingPV == null )
                return false;

            return backingPV.IsReadOnly;
            }

        /// <summary>
        /// Routes clearing through SetAdapterValue with null, which calls SetToNull on the backing
        /// value.
        /// </summary>
        void SetAdapterInstanceToNull ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            SetAdapterValue( instanceData, propertyData, arrayIndex, propVal, null );
            }

        /// <summary>
        /// Convert.ToString with the invariant culture turns a null value into an empty string.
        /// </summary>
        static string GetAdapterStringValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            var backingData = GetAdapterValue( instanceData, propertyData, arrayIndex, propVal );
            return Convert.ToString( backingData, CultureInfo.InvariantCulture );
            }

        /// <summary>
        /// The out string is null only when no value was found; a found value is always converted.
        /// </summary>
        static bool TryGetAdapterStringValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringVal )
            {
            object backingData;
            if ( TryGetAdapterValue( instanceData, propertyData, arrayIndex, propVal, out backingData ) )
                {
                stringVal = Convert.ToString( backingData, CultureInfo.InvariantCulture );
                return true;
                }

            stringVal = null;
            return false;
            }

        static void SetAdapterStringValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value )
            {
            SetAdapterValue( instanceData, propertyData, arrayIndex, propVal, value );
            }

        /// <summary>
        /// Any value that is not an IGeometry comes back as null.
        /// </summary>
        static IGeometry GetAdapterGeometryValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            var val = GetAdapterValue( instanceData, propertyData, arrayIndex, propVal );
            return val as IGeometry;
            }

        /// <summary>
        /// Returns true whenever a value exists, even if it is not an IGeometry and the out value
        /// is null.
        /// </summary>
        static bool TryGetAdapterGeometryValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out IGeometry geometryVal )
            {
            object backingData;
            if ( TryGetAdapterValue( instanceData, propertyData, arrayIndex, propVal, out backingData ) )
                {
                geometryVal = backingData as IGeometry;
                return true;
                }

            geometryVal = null;
            return false;
            }

        static void SetAdapterGeometryValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, IGeometry value )
            {
            SetAdapterValue( instanceData, propertyData, arrayIndex, propVal, value );
            }

        static double GetAdapterDoubleValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            var val = GetAdapterValue( instanceData, propertyData, arrayIndex, propVal );
            return Convert.ToDouble( val, CultureInfo.InvariantCulture );
            }

        static bool TryGetAdapterDoubleValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleVal )
            {
            object backingData;
            if ( TryGetAdapterValue( instanceData, propertyData, arrayIndex, propVal, out backingData ) )
                {
                doubleVal = Convert.ToDouble( backingData, CultureInfo.InvariantCulture );
                return true;
                }

            doubleVal = 0;
            return false;
            }

        static void SetAdapterDoubleValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value )
            {
            SetAdapterValue( instanceData, propertyData, arrayIndex, propVal, value );
            }

        /// <summary>
        /// The value is unboxed directly, so it must be a boxed DPoint3d.
        /// </summary>
        static void GetAdapterPointValue ( out DPoint3d pointValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            var val = GetAdapterValue( instanceData, propertyData, arrayIndex, propVal );
            pointValue = (DPoint3d)val;
            }

        /// <summary>
        /// On failure the out value is the zero point.
        /// </summary>
        static bool TryGetAdapterPointValue ( out DPoint3d pointValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            object backingData;
            if ( TryGetAdapterValue( instanceData, propertyData, arrayIndex, propVal, out backingData ) )
                {
                pointValue = (DPoint3d)backingData;
                return true;
                }

            pointValue = new DPoint3d();
            return false;
            }

        /// <summary>
        /// The ref parameter matches the lightweight point delegate signature; the value is boxed
        /// before being written.
        /// </summary>
        static void SetAdapterPointValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, ref DPoint3d value )
            {
            SetAdapterValue( instanceData, propertyData, arrayIndex, propVal, value );
            }

        /// <summary>
        /// The value is unboxed directly, so it must be a boxed DPoint2d.
        /// </summary>
        static void GetAdapterPoint2dValue ( out DPoint2d pointValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            var val = GetAdapterValue( instanceData, propertyData, arrayIndex, propVal );
            pointValue = (DPoint2d)val;
            }

        static bool TryGetAdapterPoint2dValue ( out DPoint2d pointValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            object backingData;
            if ( TryGetAdapterValue( instanceData, propertyData, arrayIndex, propVal, out backingData ) )
                {
                pointValue = (DPoint2d)backingData;
                return true;
                }

            pointValue = new DPoint2d();
            return false;
            }

        static void SetAdapterPoint2dValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, ref DPoint2d value )
            {
            SetAdapterValue( instanceData, propertyData, arrayIndex, propVal, value );
            }

        /// <summary>
        /// Convert.ToInt32 turns null into 0, rounds doubles to the nearest even integer (2.5
        /// becomes 2, 3.5 becomes 4) and throws OverflowException for a long beyond the Int32
        /// range.
        /// </summary>
        static int GetAdapterIntValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            var intVal = GetAdapterValue( instanceData, propertyData, arrayIndex, propVal );
            return Convert.ToInt32( intVal, CultureInfo.InvariantCulture );
            }

        static bool TryGetAdapterIntValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue )
            {
            object backingData;
            if ( TryGetAdapterValue( instanceData, propertyData, arrayIndex, propVal, out backingData ) )
                {
                intValue = Convert.ToInt32( backingData, CultureInfo.InvariantCulture );
                return true;
                }

            intValue = 0;
            return false;
            }

        static void SetAdapterIntValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value )
            {
            SetAdapterValue( instanceData, propertyData, arrayIndex, propVal, value );
            }

        /// <summary>
        /// Convert.ToInt64 turns null into 0 and rounds doubles to the nearest even integer.
        /// </summary>
        static long GetAdapterInt64Value ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            var int64Val = GetAdapterValue( instanceData, propertyData, arrayIndex, propVal );
            return Convert.ToInt64( int64Val, CultureInfo.InvariantCulture );
            }

        static bool TryGetAdapterInt64Value ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out long int64Value )
            {
            object backingData;
            if ( TryGetAdapterValue( instanceData, propertyData, arrayIndex, propVal, out backingData ) )
                {
                int64Value = Convert.ToInt64( backingData, CultureInfo.InvariantCulture );
                return true;
                }

            int64Value = 0;
            return false;
            }

        static void SetAdapterInt64Value ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, long value )
            {
            SetAdapterValue( instanceData, propertyData, arrayIndex, propVal, value );
            }

        /// <summary>
        /// Convert.ToBoolean turns null into false, any non-zero number into true, and parses
        /// strings only as "True" or "False" in any letter case.
        /// </summary>
        static bool GetAdapterBooleanValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            var boolVal = GetAdapterValue( instanceData, propertyData, arrayIndex, propVal );
            return Convert.ToBoolean( boolVal, CultureInfo.InvariantCulture );
            }

        static bool TryGetAdapterBooleanValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out bool boolValue )
            {
            object backingData;
            if ( TryGetAdapterValue( instanceData, propertyData, arrayIndex, propVal, out backingData ) )
                {
                boolValue = Convert.ToBoolean( backingData, CultureInfo.InvariantCulture );
                return true;
                }

            boolValue = false;
            return false;
            }

        static void SetAdapterBooleanValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, bool value )
            {
            SetAdapterValue( instanceData, propertyData, arrayIndex, propVal, value );
            }

        /// <summary>
        /// Convert.ToDateTime turns a null value into DateTime.MinValue.
        /// </summary>
        static void GetAdapterDateTimeValue ( out DateTime dateTime, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            var val = GetAdapterValue( instanceData, propertyData, arrayIndex, propVal );

            dateTime = Convert.ToDateTime( val, CultureInfo.InvariantCulture );
            }

        static bool TryGetAdapterDateTimeValue ( out DateTime dateTimeValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            object backingData;
            if ( TryGetAdapterValue( instanceData, propertyData, arrayIndex, propVal, out backingData ) )
                {
                dateTimeValue = Convert.ToDateTime( backingData, CultureInfo.InvariantCulture );
                return true;
                }

            dateTimeValue = new DateTime();
            return false;
            }

        static void SetAdapterDateTimeValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, ref DateTime value )
            {
            SetAdapterValue( instanceData, propertyData, arrayIndex, propVal, value );
            }

        /// <summary>
        /// A reference cast, so a null value stays null while any other non-byte[] value throws.
        /// </summary>
        static void GetAdapterBinaryValue ( out byte[] value, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            var binaryVal = GetAdapterValue( instanceData, propertyData, arrayIndex, propVal );
            value = (byte[])binaryVal;
            }

        static bool TryGetAdapterBinaryValue ( out byte[] binaryValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal )
            {
            object backingData;
            if ( TryGetAdapterValue( instanceData, propertyData, arrayIndex, propVal, out backingData ) )
                {
                binaryValue = (byte[])backingData;
                return true;
                }

            binaryValue = null;
            return false;
            }

        static void SetAdapterBinaryValue ( object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, ref byte[] value )
            {
            SetAdapterValue( instanceData, propertyData, arrayIndex, propVal, value );
            }

        /// <summary>
        /// Builds or returns the cached lightweight counterpart of a struct class, copying its
        /// custom attributes and giving each member property a lightweight type and the heavyweight
        /// ECProperty as property data. During the parent walk in GetAdapterPropertyValue that
        /// non-adapter data makes the walk climb past these members.
        /// </summary>
        LightweightClass GetLightweightStruct ( IECClass ecClass )
            {
            if ( null == ecClass )
                return null;

            IECLightweightType ecType;
            if ( m_lightweightECTypes.TryGetValue( ecClass, out ecType ) )
                return ecType as LightweightClass;

            // The class is cached before its members are processed, so a struct that refers to
            // itself through a member or an array finds this partly built class instead of
            // recursing without end.
            LightweightClass lwStruct = new LightweightClass( ecClass.Name, true );
            m_lightweightECTypes[ecClass] = lwStruct;

            //------------------ Add old CAs if any -------------------------------------
            var oldCAs = ecClass.GetCustomAttributes();
            if ( oldCAs != null )
                {
                foreach ( var ca in oldCAs )
                    lwStruct.SetCustomAttribute( ca );
                }
            //------------------ Add old CAs if any -------------------------------------

            foreach ( IECProperty ecProperty in ecClass )
                {
                LightweightProperty lwProperty = null;
                // Members whose type has no lightweight mapping, such as non-struct classes, are
                // left out of the struct.
                ecType = GetLightweightType( ecProperty.Type );
                if ( null != ecType )
                    {
                    var lwEcType = ecType as LightweightType;
                    if ( null != lwEcType )
                        {
                        // For primitive members this sets the null delegates on the type object
                        // shared through the static dictionary, so they apply to every property
                        // using that type.
                        lwEcType.IsNullDelegate = IsAdapterValueNull;
                        lwEcType.SetToNullDelegate = SetAdapterInstanceToNull;
                        }

                    lwProperty = new LightweightProperty( ecProperty.Name, ecType, ecProperty );
                    //------------------ Add old CAs if any -------------------------------------
                    var CAs = ecProperty.GetCustomAttributeList();
                    if ( CAs != null )
                        {
                        foreach ( var ca in CAs )
                            lwProperty.SetCustomAttribute( ca );
                        }
                    //------------------ Add old CAs if any -------------------------------------
                    lwProperty.DisplayLabel = ecProperty.DisplayLabel;
                    lwStruct.Add( lwProperty );
                    }
                }

            return lwStruct;
            }

        /// <summary>
        /// Prefers the attribute from the override entry for the class, keyed by its Name, and
        /// otherwise takes it from the class-neutral field info.
        /// </summary>
        static object GetClassSpecificFieldAttribute ( IECClass ecClass, FieldDisplayInfo fieldInfo, string attributeName )
            {
            // If possible, we want to use the type specific field attribute, else we should use the field-type-neutral value.
            var realFieldInfo = fieldInfo.FieldDisplayInfoTable[ecClass.Name] as FieldDisplayInfo;
            if ( ( null == realFieldInfo ) &&
                  ( null != fieldInfo ) )
                realFieldInfo = fieldInfo;

            return ( null != realFieldInfo ) ? realFieldInfo.CustomAttributes[attributeName] : null;
            }

        /// <summary>
        /// Primitive types come from the static dictionary, arrays and structs from this adapter's
        /// cache or are built and cached, and any other type maps to null so the caller skips the
        /// property.
        /// </summary>
        IECLightweightType GetLightweightType ( IECType type )
            {
            IECLightweightType lwType = null;
            IECPrimitiveType primitiveType = type as IECPrimitiveType;
            if ( null != primitiveType )
                {
                // Checked once without the lock and again inside it, so only one thread creates
                // and stores the generic type for a primitive type not registered by the static
                // constructor; that type uses the untyped object delegates and the primitive's CLR
                // type.
                if ( !s_primitiveLightweightTypes.TryGetValue( type.Name, out lwType ) )
                    {
                    lock ( s_primitiveLightweightTypes )
                        {
                        if ( !s_primitiveLightweightTypes.TryGetValue( type.Name, out lwType ) )
                            {
                            lwType = new LightweightCustomPrimitiveType( GetAdapterValue, SetAdapterValue, TryGetAdapterValue, type.Name, primitiveType.NativeCLRType );
                            s_primitiveLightweightTypes[type.Name] = lwType;
                            }
                        }
                    }
                return lwType;
                }

            IECArrayType ecType;
            if ( null != ( ecType = type as IECArrayType ) )
                {
                var elementType = ecType.ElementType;
                // An array type already built by this adapter is returned before its element type
                // is looked at.
                if ( m_lightweightECTypes.TryGetValue( type, out lwType ) )
                    return lwType;

                // When the element type has no lightweight mapping, nothing is built and the
                // method ends by returning null.
                var ecTypeForArrayElement = GetLightweightType( elementType );
                if ( null != ecTypeForArrayElement )
                    {
                    var lwEcTypeForArrayElement = ecTypeForArrayElement as LightweightType;
                    if ( null != lwEcTypeForArrayElement )
                        {
                        lwEcTypeForArrayElement.IsNullDelegate = IsAdapterValueNull;
                        lwEcTypeForArrayElement.SetToNullDelegate = SetAdapterInstanceToNull;
                        }

                    // The fixed-size, remove and clear delegates are instance methods that use
                    // this adapter's container, which is why array types are cached per adapter
                    // rather than statically.
                    lwType = new LightweightArrayType( ecTypeForArrayElement, GetAdapterArrayCount, GetAdapterIsFixedArray, GetAdapterArrayRemoveAt, GetAdapterArrayClear );
                    m_lightweightECTypes[type] = lwType;
                    return lwType;
                    }
                }
            else
                {
                IECClass structType;
                // Only struct classes are mapped; other class types return null.
                if ( null != ( structType = type as IECClass ) && structType.IsStruct )
                    {
                    if ( !m_lightweightECTypes.TryGetValue( structType, out lwType ) )
                        lwType = GetLightweightStruct( structType );
                    return lwType;
                    }
                }
            return null;
            }

        /// <summary>
        /// Maps a field's CLR type to an EC primitive: Single and Decimal become Double, 8- to
        /// 32-bit integers except Byte become Integer, UInt64 becomes Long. Byte, Char and other
        /// type codes give null and the field is skipped. The result is a heavyweight primitive
        /// type, so such fields become plain ECProperty objects.
        /// </summary>
        private static IECType GetECPrimitiveTypeForCLRNativeType ( Type clrType )
            {
            TypeCode typeCode = Type.GetTypeCode( clrType );

            switch ( typeCode )
                {
                case TypeCode.String:
                    return ECObjects.ECObjects.StringType;
                case TypeCode.Boolean:
                    return ECObjects.ECObjects.BooleanType;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return ECObjects.ECObjects.DoubleType;
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.SByte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                    return ECObjects.ECObjects.IntegerType;
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return ECObjects.ECObjects.LongType;
                case TypeCode.DateTime:
                    return ECObjects.ECObjects.DateTimeType;
                }
            return null;
            }

        /// <summary>
        /// Builds an adapter class with one property per field display info, in field order. Each
        /// property's type, custom attributes, category, priority, visibility and read-only state
        /// come from the field info, its class-specific override and the matching backing property.
        /// </summary>
        IECClass CreateAdapterClass ( string adapterClassName, IECClass classToAdapt )
            {
            IECClass adapterClass = new LightweightClass( adapterClassName );
            // One pair of null delegates is shared by all value properties of the class.
            IsNullDelegate isNullDelegate = new IsNullDelegate( IsAdapterValueNull );
            SetToNullDelegate setToNullDelegate = new SetToNullDelegate( SetAdapterInstanceToNull );
            ( adapterClass as LightweightClass ).IsReadOnlyDelegate = new ReadOnlyDelegate( IsAdapterInstanceReadOnly );

            if ( classToAdapt != null )
                {
                // Display label and custom attributes of the backing class are carried over so
                // consumers see them on the adapter class.
                adapterClass.DisplayLabel = classToAdapt.DisplayLabel;

                //------------------ Add old CAs if any -------------------------------------
                var oldCAs = classToAdapt.GetCustomAttributes();
                if ( oldCAs != null )
                    foreach ( var ca in oldCAs )
                        adapterClass.SetCustomAttribute( ca );
                //------------------ Add old CAs if any -------------------------------------
                }

            // if we don't have any field display infos to adapt to, bail out now
            if ( null == m_container.ContentGroup.FieldDisplayInfos )
                return adapterClass;

            // The loop index also sets each property's display priority further down.
            for ( int i = 0; i < m_container.ContentGroup.FieldDisplayInfos.Count; ++i )
                {
                FieldDisplayInfo fieldInfo = m_container.ContentGroup.FieldDisplayInfos[i];
                AdapterPropertyData adapterPropertyData = new AdapterPropertyData( m_container, fieldInfo, classToAdapt );

                IECProperty ecProperty = null;
                // The backing property is looked up only when there is a class to adapt and the
                // field has an accessor; the lookup uses the schema context, so it may be null
                // without a connection.
                if ( classToAdapt != null && adapterPropertyData.TypeSpecificFieldInfo.PropertyAccessor != null )
                    {
                    ecProperty = ECClassHelper.FindECProperty( classToAdapt, adapterPropertyData.TypeSpecificFieldInfo.PropertyAccessor, adapterPropertyData.SchemaContext );
                    adapterPropertyData.Property = ecProperty;
                    }

                IECType propertyType = null;

                // Type choice, in order: relationship modifiers become integer dropdown indexes;
                // accessor fields with a found backing property take that property's type,
                // possibly array or struct; instance-label fields get a string-like type bound to
                // the label delegates; all others fall back to the CLR type mapping. A null type
                // skips the field.
                if ( adapterPropertyData.IsRelationshipModifierField )
                    {
                    // we need to cook a type for the relationship modifier, which will be a dropdown list
                    propertyType = GetLightweightType( ECObjects.ECObjects.IntegerType );
                    }
                else if ( ecProperty != null && adapterPropertyData.IsNamedPropertyAccessor && adapterPropertyData.TypeSpecificFieldInfo.PropertyAccessor != null )
                    propertyType = GetLightweightType( ecProperty.Type );
                else if ( adapterPropertyData.FieldDisplayInfo.IsInstanceLabelField )
                    propertyType = new LightweightCustomPrimitiveType( GetInstanceLabelValue, SetInstanceLabelValue, TryGetInstanceLabelValue, fieldInfo.Type.Name, fieldInfo.Type );
                else
                    {
                    propertyType = GetECPrimitiveTypeForCLRNativeType( fieldInfo.Type );
                    }

                if ( null != propertyType )
                    {
                    var lwPropType = propertyType as LightweightType;
                    // Label fields keep their own null handling; every lightweight type, label
                    // fields included, gets the read-only delegate.
                    if ( !adapterPropertyData.FieldDisplayInfo.IsInstanceLabelField && null != lwPropType )
                        {
                        lwPropType.IsNullDelegate = isNullDelegate;
                        lwPropType.SetToNullDelegate = setToNullDelegate;
                        }

                    if ( null != lwPropType )
                        {
                        lwPropType.IsReadOnlyDelegate = new ReadOnlyDelegate( IsPropertyValueReadOnly );
                        }

                    IECProperty newProp = null;
                    try
                        {
                        var lwType = propertyType as IECLightweightType;
                        // Lightweight properties carry the AdapterPropertyData, which is how every
                        // value delegate learns which field it is serving.
                        if ( null != lwType )
                            newProp = new LightweightProperty( fieldInfo.Name, lwType, adapterPropertyData );
                        else
                            {
                            // Fields typed through the CLR mapping become plain ECProperty objects
                            // without delegates, and are read-only when no backing property was
                            // found.
                            newProp = new ECProperty( fieldInfo.Name, propertyType );
                            if ( null == ecProperty )
                                newProp.IsReadOnly = true;
                            }

                        // We bind directly to the Property for ContentView based classes - this is how and where we expose the class's displayLabel to the consumers of the ContentView's public API.
                        if ( null != ecProperty )
                            AddCustomAttributesFromPropertyToAdapterProperty( ecProperty, newProp );

                        // We have to flow down the FieldCategory anyway and explicitly set it on the adapter so it will show in the Grid's property pane.
                        if ( fieldInfo.CustomAttributes.ContainsKey( "FieldCategory" ) )
                            {
                            // Only a FieldCategory value that is an IECInstance becomes the pane
                            // category.
                            var fieldCategory = fieldInfo.CustomAttributes["FieldCategory"] as IECInstance;
                            if ( null != fieldCategory )
                                ECPropertyPane.SetCategory( newProp, fieldCategory );
                            }

                        // Array occurrence limits are copied from the backing array property.
                        if ( ecProperty != null && ecProperty.Type is ECArrayType )
                            {
                            ( (ECArrayType)newProp.Type ).MaxOccurs = ( (ECArrayType)ecProperty.Type ).MaxOccurs;
                            ( (ECArrayType)newProp.Type ).MinOccurs = ( (ECArrayType)ecProperty.Type ).MinOccurs;
                            }

                        // Field order becomes descending priority: field 0 gets 300000, field 5
                        // gets 299995.
                        var priorityInstance = ECPropertyPane.CreatePriorityAttribute( 300000 - i ); // large number
                        newProp.SetCustomAttribute( priorityInstance );
                        newProp.DisplayLabel = fieldInfo.Label;
                        if ( !fieldInfo.Visible )
                            {
                            ECPropertyPane.HideProperty( newProp );
                            }
                        // A field can make a property read-only but never make a read-only
                        // property editable.
                        if ( !newProp.IsReadOnly )
                            newProp.IsReadOnly = fieldInfo.ReadOnly;

                        // Class-neutral field attributes are applied first and class-specific ones
                        // after them, so the latter are set last.
                        if ( null != adapterPropertyData.FieldDisplayInfo.CustomAttributes )
                            {
                            foreach ( var ca in adapterPropertyData.FieldDisplayInfo.CustomAttributes.Values )
                                {
                                var customAttribute = ca as IECInstance;
                                if ( null != customAttribute )
                                    newProp.SetCustomAttribute( customAttribute );
                                }
                            }

                        if ( null != adapterPropertyData.TypeSpecificFieldInfo && adapterPropertyData.TypeSpecificFieldInfo != adapterPropertyData.FieldDisplayInfo )
                            {
                            if ( null != adapterPropertyData.TypeSpecificFieldInfo.CustomAttributes )
                                {
                                foreach ( var ca in adapterPropertyData.TypeSpecificFieldInfo.CustomAttributes.Values )
                                    {
                                    var customAttribute = ca as IECInstance;
                                    if ( null != customAttribute )
                                        newProp.SetCustomAttribute( customAttribute );
                                    }
                                }
                            }

                        // A fresh visited list per property guards the struct walk against cycles
                        // while still visiting shared structs once for each top-level property.
                        List<IECClass> visitedStructs = new List<IECClass>();
                        SetUnitsFrameworkStandardExtendedTypeIfNeeded( newProp, visitedStructs );

                        adapterClass.Add( newProp );
                        }
                    catch ( Bentley.ECObjects.ECObjectsException.InvalidECNameException )
                        {
                        // An invalid field name skips only that field after logging; the rest of
                        // the class is still built.
                        string msg = "The FieldDisplayInfo.Name '" + fieldInfo.Name + "' has invalid character(s).";
                        LoggerManager.LogErrorAndAssert( Logger.Instance, msg );

                        // Ignore this invalid field.
                        continue;
                        }
                    }
                }

            return adapterClass;
            }

        /// <summary>
        /// Copies every custom attribute except CalculatedECPropertySpecification, compared by
        /// class name; attributes without a class definition are kept.
        /// </summary>
        private static void AddCustomAttributesFromPropertyToAdapterProperty ( IECProperty property, IECProperty adapterProperty )
            {
            var customAttributes = property.GetCustomAttributes();
            if ( null != customAttributes )
                {
                foreach ( var ca in customAttributes )
                    {
                    if ( ca.ClassDefinition == null || ca.ClassDefinition.Name.Equals( typeof( CalculatedECPropertySpecification ).Name ) == false )
                        {
                        adapterProperty.SetCustomAttribute( ca );
                        }
                    }
                }
            }

        /// <summary>
        /// Decides whether to put the units-framework extended type on a property. It does so when
        /// there is no extended type, no converter or only UnitsFrameworkTypeConverter, or no
        /// heavyweight property with a schema; otherwise only when the existing extended type's
        /// dimension cannot convert to the property's unit.
        /// </summary>
        private static bool IsUnitsFrameworkStandardExtendedTypeNeeded ( IECProperty property )
            {
            if ( String.IsNullOrEmpty( ECPropertyPane.GetExtendedTypeName( property ) ) )
                return true;

            Type typeConverter = ECPropertyPane.GetTypeConverter( property, false );
            if ( null == typeConverter || typeof(UnitsFrameworkTypeConverter) == typeConverter )
                return true;

            var origProperty = LightweightHelper.GetHeavyweightProperty( property );
            if ( null == origProperty || null == origProperty.ClassDefinition.Schema )
                {
                Logger.Instance.warning( string.Format( CultureInfo.InvariantCulture, "IsUnitsFrameworkStandardExtendedTypeNeeded: {0} ECProperty does not have a schema", property.Name ) );
                return true;
                }

            var ecUnit = ECSchemaUnitsManager.GetPropertyUnit( origProperty );

            // Currently supported dimentsions are Angle, Area, Distance, Length and Volume.
            // STranslate the dimention to ExtentedType, so that we can show a warning message only if dimention is in the supported dimention list but the ExtentedType is not supported.
            bool isNeeded = false;
            var extendedType = ECPropertyPane.GetExtendedType( property );
            // For example, an Area extended type on a property whose unit is a length fails the
            // METRE_SQUARED check, so the warning is logged and the override applies. Extended
            // types outside these five keep their own converter.
            switch ( extendedType )
                {
                case ECPropertyPane.PropertyExtendedType.Angle:
                    if ( !StandardUnits.RADIAN.CanConvertBetween( ecUnit ) )
                        isNeeded = true;
                    break;
                case ECPropertyPane.PropertyExtendedType.Area:
                    if ( !StandardUnits.METRE_SQUARED.CanConvertBetween( ecUnit ) )
                        isNeeded = true;
                    break;
                case ECPropertyPane.PropertyExtendedType.Distance:
                    if ( !StandardUnits.METRE.CanConvertBetween( ecUnit ) )
                        isNeeded = true;
                    break;
                case ECPropertyPane.PropertyExtendedType.Length:
                    if ( !StandardUnits.METRE.CanConvertBetween( ecUnit ) )
                        isNeeded = true;
                    break;
                case ECPropertyPane.PropertyExtendedType.Volume:
                    if ( !StandardUnits.METRE_CUBED.CanConvertBetween( ecUnit ) )
                        isNeeded = true;
                    break;
                }

            if ( isNeeded )
                Logger.Instance.warning( string.Format( CultureInfo.InvariantCulture,  "IsUnitsFrameworkStandardExtendedTypeNeeded: ECUnit dimention \"{0}\" is confilcting with ExtensionType \"{1}\". Please set correct ExtendedType.", ecUnit.Dimension.Name, extendedType.ToString() ) );

            return isNeeded;
            }

        /// <summary>
        ///    This class sets the ExtendedType associated with the UnitsFramework type converter on an in-memory property
        ///    so that the default IECSchemaUnitsManager will recognize the property and convert units.
        /// </summary>
        private static void SetUnitsFrameworkStandardExtendedTypeIfNeeded ( IECProperty property, List<IECClass> visitedStructs )
            {
            // Properties the units framework supports get the extended type, set as member
            // extended type for arrays; other properties are searched for struct classes or
            // struct-array element classes whose members need it.
            if ( UnitsFrameworkTypeConverter.SupportsProperty( property ) )
                {
                // we'd rather don't override original Orginal type converter and extended type from heavyweight class.
                // and we don't touch class/stuct property, because class/stuct property extended type and ype converter doesn't impact grid property pane.
                // such property are not allow to set extended type and type converter, and heavyweight class/stuct won't allow it, adapter properties should follow it similarly. 
                if ( IsUnitsFrameworkStandardExtendedTypeNeeded( property ) )
                    {
                    var extendedType = ECPropertyPane.CreateExtendedType( PresentationUnitsFrameworkTypeConverter.ExtendedTypeName );

                    if ( property.Type is IECArrayType )
                        ECPropertyPane.SetMemberExtendedType( property, extendedType );
                    else
                        ECPropertyPane.SetExtendedType( property, extendedType );
                    }
                }
            else
                {
                // The property that we are dealing with here is a structure (class or struct), or array of structures.
                // So we recursively walk throught all the properties, and look for the conversion to set.

                var classType = property.Type as IECClass;
                if ( null != classType )
                    {
                    SetUnitsFrameworkStandardExtendedTypeOnClassesProperties( classType, visitedStructs );
                    }
                else
                    {
                    var arrayProperty = property.Type as IECArrayType;
                    if ( null != arrayProperty )
                        {
                        if ( ( classType = arrayProperty.ElementType as IECClass ) != null )
                            {
                            SetUnitsFrameworkStandardExtendedTypeOnClassesProperties( classType, visitedStructs );
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// visitedStructs ensures each struct class is walked once per top-level property, which
        /// also stops endless recursion through self-referencing structs.
        /// </summary>
        private static void SetUnitsFrameworkStandardExtendedTypeOnClassesProperties ( IECClass ecClass, List<IECClass> visitedStructs )
            {
            if ( !visitedStructs.Contains( ecClass ) )
                {
                visitedStructs.Add( ecClass );
                foreach ( IECProperty prop in ecClass )
                    SetUnitsFrameworkStandardExtendedTypeIfNeeded( prop, visitedStructs );
                }
            }

        /// <summary>
        /// Returns the cached adapter for the class, or for unclassed elements, before checking
        /// field infos, so an adapter built once stays in use. Otherwise it builds and caches one,
        /// or returns null without caching when there are no field infos.
        /// </summary>
        CachedAdapter GetAdapterClass ( IECClass classToAdapt )
            {
            CachedAdapter cachedAdapter = null;
            if ( null == classToAdapt )
                cachedAdapter = m_unclassedAdapter;
            else
                m_adapterClasses.TryGetValue( classToAdapt, out cachedAdapter );
            if ( null != cachedAdapter )
                return cachedAdapter;

            string adapterClassName = "ContentServiceAdapter";
            if ( classToAdapt != null )
                {
                if ( null != classToAdapt.Schema )
                    {
                    // For a class "Pipe" in a schema with full name "Plant.01.00" the name becomes
                    // "ContentServiceAdapter:Plant.01.00:Pipe"; unclassed elements keep plain
                    // "ContentServiceAdapter".
                    adapterClassName += ":" + classToAdapt.Schema.FullName;
                    }
                adapterClassName += ":" + classToAdapt.Name;
                }

            if ( null == m_container.ContentGroup.FieldDisplayInfos ||
                  0 == m_container.ContentGroup.FieldDisplayInfos.Count )
                {
                return null;
                }

            string validClassName = adapterClassName;
            // The composed name is encoded in place into a valid EC name before the class is
            // created.
            ECNameValidation.EncodeToValidName( ref validClassName );
            cachedAdapter = new CachedAdapter( CreateAdapterClass( validClassName, classToAdapt ) );
            if ( null == classToAdapt )
                m_unclassedAdapter = cachedAdapter;
            else
                m_adapterClasses[classToAdapt] = cachedAdapter;
            return cachedAdapter;
            }

        // Their use in the adaptor is only to obtain and cache a heavyweight class definition which provides custom attributes to the content adapter class.
        public IECInstance GetElementAsECInstance ( ContentServiceElement element )
            {
            // Elements without an IECInstance use the unclassed adapter, whose properties cannot
            // resolve backing values.
            var elementIECInstance = element.Element as IECInstance;
            IECClass elementIECProperties = null;
            Object referenceObject = null;
            bool has3DData = false;

            if ( null != elementIECInstance )
                {
                // The Has3DData flag is copied from the backing instance's extended data onto the
                // adapter instance.
                if ( elementIECInstance.ExtendedData.ContainsKey( "Has3DData" ) )
                    {
                    has3DData = (bool)elementIECInstance.ExtendedData["Has3DData"];
                    }
                elementIECProperties = elementIECInstance.ClassDefinition;
                referenceObject = elementIECInstance.ReferenceObject;
                }

            CachedAdapter cachedAdapter = GetAdapterClass( elementIECProperties );
            IECInstance adapterInstance;
            // With no adapter class (no field infos) the element's own instance is returned and
            // put in the change set up front, since edits then go straight to it; elements without
            // an instance yield null.
            if ( null == cachedAdapter )
                {
                if ( null == elementIECInstance )
                    return null;

                // if there are no field display infos available, the only thing we can show
                // in the content grid is a Geometry property, and only if the backing instance is
                // something we know how to display.
                m_container.AddToChangeSet( elementIECInstance );
                adapterInstance = elementIECInstance;
                }
            else
                {
                // A new lightweight instance is created on every call, with the element as
                // instance data; that element is the instanceData every delegate receives.
                adapterInstance = ( (LightweightClass)cachedAdapter.AdapterClass ).CreateInstance( element );
                if ( has3DData )
                    {
                    adapterInstance.ExtendedDataValueSetter.Add( "Has3DData", has3DData );
                    }
                }
            // Value and array-count changes on the returned instance are relayed to the container
            // as modifications.
            adapterInstance.ECPropertyValueChanged += PropertyValueChangedHandler;
            adapterInstance.ECArrayCountChanged += ArrayCountChangedHandler;
            adapterInstance.ReferenceObject = referenceObject;
            return adapterInstance;
            }

        /// <summary>
        /// Unlike GetElementAsECInstance, this reuses one instance per adapter class and rebinds it
        /// to each element, so an instance returned earlier shows the newest element afterwards and
        /// must be used before the next call.
        /// </summary>
        public IECInstance GetElementAsFlyweightAdapterInstance ( ContentServiceElement element )
            {
            IECClass elementIECProperties = null;
            IECInstance elementIECInstance = element.Element as IECInstance;
            bool             has3DData = false;
            object           referenceObject = null;
            if ( null != elementIECInstance )
                {
                if ( elementIECInstance.ExtendedData.ContainsKey ( "Has3DData" ) )
                    {
                    has3DData = (bool)elementIECInstance.ExtendedData[ "Has3DData" ];
                    }
                elementIECProperties = elementIECInstance.ClassDefinition;
                referenceObject = elementIECInstance.ReferenceObject;
                }
            CachedAdapter cachedAdapter = GetAdapterClass ( elementIECProperties );
            if ( null != cachedAdapter && null != cachedAdapter.FlyweightInstance )
                {
                // The Has3DData key is removed before it is conditionally re-added so a flag from
                // the previous element does not carry over.
                cachedAdapter.FlyweightInstance.ExtendedData.Remove ( "Has3DData" );
                if ( has3DData )
                    {
                    cachedAdapter.FlyweightInstance.ExtendedDataValueSetter.Add ( "Has3DData", has3DData );
                    }
                // Rebinding InstanceData retargets every delegate to the new element; event
                // handlers were attached when the instance was created, so this path adds none.
                cachedAdapter.FlyweightInstance.InstanceData = element;
                cachedAdapter.FlyweightInstance.ReferenceObject = referenceObject;
                return cachedAdapter.FlyweightInstance;
                }

            IECInstance adapterInstance;
            if ( null == cachedAdapter )
                {
                if ( null == elementIECInstance )
                    {
                    return null;
                    }
                // if there are no field display infos available, the only thing we can show
                // in the content grid is a Geometry property, and only if the backing instance is
                // something we know how to display. 
                m_container.AddToChangeSet ( elementIECInstance );
                adapterInstance = elementIECInstance;
                }
            else
                {
                // The first flyweight request creates the shared instance and stores it on the
                // cached adapter for later reuse.
                cachedAdapter.FlyweightInstance = ( (LightweightClass)cachedAdapter.AdapterClass ).CreateInstance ( element ) as LightweightInstance;
                adapterInstance = cachedAdapter.FlyweightInstance;
                if ( has3DData )
                    {
                    adapterInstance.ExtendedDataValueSetter.Add ( "Has3DData", has3DData );
                    }
                }
            adapterInstance.ECPropertyValueChanged += new ECPropertyValueChangedHandler ( PropertyValueChangedHandler );
            adapterInstance.ECArrayCountChanged += new ECArrayCountChangedHandler ( ArrayCountChangedHandler );
            adapterInstance.ReferenceObject = referenceObject;
            return adapterInstance;
            }
        /// <summary>
        /// Ignores events without a property value; otherwise the changed value is passed on to the
        /// container.
        /// </summary>
        void PropertyValueChangedHandler ( object sender, ECPropertyValueChangedEventArgs args )
            {
            if ( null == args || null == args.PropertyValue )
                return;

            m_container.RaiseContainerModified( args.PropertyValue );
            }
        /// <summary>
        /// Ignores events without an array; otherwise the changed array is passed on to the
        /// container.
        /// </summary>
        void ArrayCountChangedHandler ( object sender, ECArrayCountChangedEventArgs args )
            {
            if ( null == args || null == args.Array )
                return;

            m_container.RaiseContainerModified( args.Array );
            }
       }

    }
