/*
 * Exposes content-service elements as lightweight EC instances whose property values are read and
 * written through static delegates that reach into each element's backing EC instance.
 * GetElementAsECInstance and GetElementAsFlyweightAdapterInstance look up or build an adapter
 * class for each source class, with one property per field display info of the container's content
 * group. GetLightweightType supplies the property types and wires their getter, setter, null and
 * read-only delegates. Every value access goes through GetAdapterPropertyValue, which resolves the
 * field's property accessor on the backing instance and remembers the last lookup in a static
 * one-entry cache. Writes add the backing instance to the container's change set, and change
 * events on returned instances clear that cache and notify the container.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Lightweight;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.Units;
using Bentley.Units.Core;
using Bentley.ECSystem;
using Bentley.ECSystem.Logging;
using Bentley.Exceptions;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using System.Diagnostics;

namespace Bentley.EC.Presentation.Content
{
    //======================================================================
    internal class ContentGroupToPresentationInstanceAdapter
    {
        /// <summary>
        /// Keyed by EC primitive type name. The static constructor fills it with the built-in
        /// types, and GetLightweightType adds any other primitive name lazily under a lock. Being
        /// static, its entries and any delegates later assigned onto them are shared by every
        /// adapter instance.
        /// </summary>
        private static Dictionary<string, IECLightweightType> s_primitiveLightweightTypes;

        /// <summary>
        /// Per-adapter cache of array and struct lightweight types, keyed by the source IECType.
        /// Struct entries are added before their members are filled, so a recursive struct resolves
        /// to the same object.
        /// </summary>
        private Dictionary<IECType, IECLightweightType> m_lightweightECTypes = new Dictionary<IECType, IECLightweightType>();
        /// <summary>
        /// Adapter classes keyed by the adapted source class. An element without a class gets a
        /// fresh, uncached adapter class on each request.
        /// </summary>
        private Dictionary<IECClass, CachedAdapter> m_adapterClasses = new Dictionary<IECClass, CachedAdapter>();
        /// <summary>
        /// Supplies the content group's field display infos, the connection used for schema
        /// context, the change set and the modified notification.
        /// </summary>
        private ContentServicePageableContainer m_container;

        //----------------------------------------------------------------------
        static ContentGroupToPresentationInstanceAdapter()
        {
            // Each built-in primitive gets a typed lightweight type whose value, set and try-value
            // delegates all route through a conversion wrapper to GetAdapterValue or
            // SetAdapterValue. Adapter properties of these types therefore hold no values of their
            // own; every read and write goes to the backing element.
            s_primitiveLightweightTypes = new Dictionary<string, IECLightweightType>();

            AddStaticPrimitiveType(ECObjects.ECObjects.IntegerType,
                                   new LightweightInt32Type(
                                        new LightweightInt32Type.ValueDelegate(GetAdapterIntValue),
                                        new LightweightInt32Type.SetDelegate(SetAdapterIntValue),
                                        new LightweightInt32Type.TryValueDelegate(TryGetAdapterIntValue)));

            AddStaticPrimitiveType(ECObjects.ECObjects.LongType,
                                   new LightweightInt64Type(
                                        new LightweightInt64Type.ValueDelegate(GetAdapterInt64Value),
                                        new LightweightInt64Type.SetDelegate(SetAdapterInt64Value),
                                        new LightweightInt64Type.TryValueDelegate(TryGetAdapterInt64Value)));

            AddStaticPrimitiveType(ECObjects.ECObjects.StringType,
                                   new LightweightStringType(
                                        new LightweightStringType.ValueDelegate(GetAdapterStringValue),
                                        new LightweightStringType.SetDelegate(SetAdapterStringValue),
                                        new LightweightStringType.TryValueDelegate(TryGetAdapterStringValue)));

            AddStaticPrimitiveType(ECObjects.ECObjects.BooleanType,
                                   new LightweightBooleanType(
                                        new LightweightBooleanType.ValueDelegate(GetAdapterBooleanValue),
                                        new LightweightBooleanType.SetDelegate(SetAdapterBooleanValue),
                                        new LightweightBooleanType.TryValueDelegate(TryGetAdapterBooleanValue)));

            AddStaticPrimitiveType(ECObjects.ECObjects.DateTimeType,
                                   new LightweightDateTimeType(
                                        new LightweightDateTimeType.ValueDelegate(GetAdapterDateTimeValue),
                                        new LightweightDateTimeType.SetDelegate(SetAdapterDateTimeValue),
                                        new LightweightDateTimeType.TryValueDelegate(TryGetAdapterDateTimeValue)));

            AddStaticPrimitiveType(ECObjects.ECObjects.DoubleType,
                                   new LightweightDoubleType(
                                        new LightweightDoubleType.ValueDelegate(GetAdapterDoubleValue),
                                        new LightweightDoubleType.SetDelegate(SetAdapterDoubleValue),
                                        new LightweightDoubleType.TryValueDelegate(TryGetAdapterDoubleValue)));

            AddStaticPrimitiveType(ECObjects.ECObjects.PointType,
                                   new LightweightDPoint3dType(
                                        new LightweightDPoint3dType.ValueDelegate(GetAdapterPointValue),
                                        new LightweightDPoint3dType.SetDelegate(SetAdapterPointValue),
                                        new LightweightDPoint3dType.TryValueDelegate(TryGetAdapterPointValue)));

            AddStaticPrimitiveType(ECObjects.ECObjects.Point2dType,
                                   new LightweightDPoint2dType(
                                        new LightweightDPoint2dType.ValueDelegate(GetAdapterPoint2dValue),
                                        new LightweightDPoint2dType.SetDelegate(SetAdapterPoint2dValue),
                                        new LightweightDPoint2dType.TryValueDelegate(TryGetAdapterPoint2dValue)));

            AddStaticPrimitiveType(ECObjects.ECObjects.BinaryType,
                                   new LightweightBinaryType(
                                        new LightweightBinaryType.ValueDelegate(GetAdapterBinaryValue),
                                        new LightweightBinaryType.SetDelegate(SetAdapterBinaryValue),
                                        new LightweightBinaryType.TryValueDelegate(TryGetAdapterBinaryValue)));

            // Geometry is keyed by the name of the IGeometry primitive, so properties of that type
            // map to the geometry getters and setter below.
            AddStaticPrimitiveType(ECObjects.ECObjects.GeometryType.IGeometry as IECPrimitiveType,
                                   new LightweightGeometryType(
                                        new LightweightGeometryType.ValueDelegate(GetAdapterGeometryValue),
                                        new LightweightGeometryType.SetDelegate(SetAdapterGeometryValue),
                                        new LightweightGeometryType.TryValueDelegate(TryGetAdapterGeometryValue)));

            //Allways register the PUF Type Converter when PUF is created, we ignore it when not needed
            ECPropertyPane.SetExtendedTypeTypeConverter(
                ECPropertyPane.CreateExtendedType(PresentationUnitsFrameworkTypeConverter.ExtendedTypeName),
                typeof(PresentationUnitsFrameworkTypeConverter));
        }

        //----------------------------------------------------------------------
        private static void AddStaticPrimitiveType(IECPrimitiveType primitiveType, IECLightweightType lightweightType)
        {
            // Uses indexer assignment, so registering the same name twice keeps the later type
            // instead of throwing.
            s_primitiveLightweightTypes[primitiveType.Name] = lightweightType;
        }

        //----------------------------------------------------------------------
        public ContentGroupToPresentationInstanceAdapter(ContentServicePageableContainer container)
        {
            // The container is required because every instance method reads field display infos or
            // the change set from it.
            if (null == container)
                throw ThrowingPolicy.Apply(new ArgumentNullException("container"));

            m_container = container;
        }

        //----------------------------------------------------------------------
        private static PropertyValueMember m_lastAccessedPropertyValueMember;

        /// <summary>
        /// Snapshot of the most recent GetAdapterPropertyValue call, holding both its inputs and
        /// its outputs. It is kept in the static m_lastAccessedPropertyValueMember, so one entry
        /// serves all adapters. Storing a default-constructed value empties it: a default entry has
        /// a null element, and lookups with a null element return before the cache is consulted.
        /// </summary>
        private struct PropertyValueMember
        {
            private ContentServiceElement m_cse;
            private AdapterPropertyData m_adapterPropertyData;
            private IECPropertyValue m_propertyValue;
            private bool m_createIfNotExist;
            private IECInstance m_resultInstance;
            private IECPropertyValue m_value;

            //----------------------------------------------------------------------
            public PropertyValueMember(ContentServiceElement cse, AdapterPropertyData propertyData, IECPropertyValue propertyValue, bool createIfNotExist, IECInstance resultInstance, IECPropertyValue value)
            {
                m_cse = cse;
                m_adapterPropertyData = propertyData;
                m_propertyValue = propertyValue;
                m_createIfNotExist = createIfNotExist;
                m_resultInstance = resultInstance;
                m_value = value;
            }

            //----------------------------------------------------------------------
            public IECInstance ResultInstance
            {
                get
                {
                    return m_resultInstance;
                }
            }

            //----------------------------------------------------------------------
            public IECPropertyValue Value
            {
                get
                {
                    return m_value;
                }
            }

            //----------------------------------------------------------------------
            public bool IsEqual(ContentServiceElement cse, AdapterPropertyData propertyData, IECPropertyValue propertyValue, bool createIfNotExist)
            {
                // The three inputs are compared with ==. A call with the same flag is a hit. A
                // previous non-creating call that found a value also answers a creating call,
                // because nothing is left to create. A previous creating call never answers a
                // non-creating one.
                if (m_cse == cse && m_adapterPropertyData == propertyData && m_propertyValue == propertyValue)
                {
                    if (createIfNotExist == m_createIfNotExist || (!m_createIfNotExist && m_value != null))
                        return true;  //this is the same call as previously cached

                    //the previous call was a non creating call that came up empty-handed
                    //this call is a creating call that can succeed - don't use the cache
                }

                return false;
            }
        }

        //----------------------------------------------------------------------
        internal class AdapterPropertyData
        {
            /// <summary>
            /// Filled lazily by SchemaContext and kept once obtained.
            /// </summary>
            private object m_schemaContext;

            public FieldDisplayInfo FieldDisplayInfo;
            /// <summary>
            /// Starts as the generic field info and is replaced by the per-class entry from
            /// FieldDisplayInfoTable when the adapted class has one. The accessor, the
            /// type-specific attributes and the named-accessor flags are all read from this info.
            /// </summary>
            public FieldDisplayInfo TypeSpecificFieldInfo;
            public object DefaultValue;
            public bool IsNamedPropertyAccessor;
            public bool IsNamedRelatedPropertyAccessor;
            public bool IsRelationshipModifierField;
            public ContentServicePageableContainer Container;
            public IECProperty Property;

            /// <summary>
            /// Resolves one field for one adapted class. Example: a field with default 5 whose
            /// table has an entry for class Pipe with default 7 yields DefaultValue 7 for Pipe. For
            /// a class without an entry, or with an entry whose default is null, DefaultValue stays
            /// 5. RelationshipModifier is OR-ed, so either level can turn it on but neither can
            /// turn it off.
            /// </summary>
            public AdapterPropertyData(ContentServicePageableContainer container, FieldDisplayInfo fieldDisplayInfo, IECClass classToAdapt)
            {
                FieldDisplayInfo = fieldDisplayInfo;
                TypeSpecificFieldInfo = fieldDisplayInfo;
                Container = container;

                // Defaults and the relationship modifier flag are read from the generic field only
                // when it carries custom attributes.
                if (fieldDisplayInfo.CustomAttributes != null)
                {
                    DefaultValue = fieldDisplayInfo.CustomAttributes[FieldDisplayInfo.DEFAULT_VALUE];
                    IsRelationshipModifierField = fieldDisplayInfo.RelationshipModifier;
                }

                if (classToAdapt != null && fieldDisplayInfo.HasFieldDisplayInfoTable)
                {
                    FieldDisplayInfo typeFieldDisplayInfo = fieldDisplayInfo.FieldDisplayInfoTable[classToAdapt.Name] as FieldDisplayInfo;
                    if (typeFieldDisplayInfo != null)
                    {
                        TypeSpecificFieldInfo = typeFieldDisplayInfo;
                        if (typeFieldDisplayInfo.RelationshipModifier)
                            IsRelationshipModifierField = true;
                        if (typeFieldDisplayInfo.CustomAttributes != null)
                        {
                            object typeDefaultValue = typeFieldDisplayInfo.CustomAttributes[FieldDisplayInfo.DEFAULT_VALUE];
                            if (null != typeDefaultValue)
                                DefaultValue = typeDefaultValue;
                        }
                    }
                }

                // GetAdapterPropertyValue resolves only named-accessor fields against the backing
                // instance. Other fields find no backing value and fall back to their default
                // value.
                IsNamedPropertyAccessor = TypeSpecificFieldInfo.IsECExpressionPropertyAccessor;

                //this checks is to support things like parent.model.codevalue
                if (IsNamedPropertyAccessor && ECRelationshipUtility.IsRelationshipAccessor(TypeSpecificFieldInfo.PropertyAccessor))
                    IsNamedRelatedPropertyAccessor = true;
            }

            public object SchemaContext
            {
                get
                {
                    // Without a connection, null is returned and nothing is stored, so a later
                    // call retries once the container has a connection.
                    if (null == m_schemaContext && null != Container.Connection)
                        m_schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(Container.Connection);

                    return m_schemaContext;
                }
            }
        }

        //----------------------------------------------------------------------
        private static void SetAdapterValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue, object value)
        {
            // Any write first invalidates the shared lookup cache, including writes that return
            // early below.
            m_lastAccessedPropertyValueMember = new PropertyValueMember();

            // Get the actual element from PE beneath the proxy
            ContentServiceElement cse = instanceData as ContentServiceElement;
            if (null == cse)
                return;

            // Get the ECInstance from PE 
            IECInstance instance = cse.Element as IECInstance;

            if (null == instance)
                return;

            AdapterPropertyData pd = (propertyData as AdapterPropertyData);

            // Relationship modifier fields are written by replacing the related instance rather
            // than a property value. Any non-int value, including the null sent by
            // SetAdapterInstanceToNull, leaves the relationship untouched.
            if (null != pd && pd.IsRelationshipModifierField)
            {
                //when we were given an int we assume the user wanted to index into a standardValue list.
                if (value is int)
                {
                    // Looks up the standard value list for the element's class. Its query-backed
                    // data comes from a lightweight instance's InstanceData, or, for other
                    // instances, from the InstanceData extended data entry.
                    IECInstance valuesListInstance = GetClassSpecificFieldAttribute(instance.ClassDefinition, pd.FieldDisplayInfo, RelationshipModifierField.STANDARDVALUEDATA_ATTRIBUTE_NAME) as IECInstance;
                    LightweightInstance lightweightInstance = valuesListInstance as LightweightInstance;

                    QueryBackedStandardValueData data = null;
                    if (null != lightweightInstance)
                        data = lightweightInstance.InstanceData as QueryBackedStandardValueData;
                    else if (null != valuesListInstance)
                        valuesListInstance.ExtendedData.TryGetValueAs("InstanceData", out data);

                    if (null != data)
                    {
                        // The list is loaded on first use so that Instances is populated before
                        // indexing.
                        if (!data.IsLoaded)
                            data.Load();

                        IECInstance relatedInstance = null;
                        // The index mapping mirrors GetAdapterValue. Required lists use the int
                        // directly, while optional lists reserve 0 for no related instance.
                        // Example with an optional list of three instances: 0 clears the relation
                        // and 2 selects Instances[1].
                        if (data.IsRequired)
                        {
                            relatedInstance = data.Instances[(int)value] as IECInstance;
                        }
                        else
                        {
                            if ((int)value > 0)
                            {
                                relatedInstance = data.Instances[(int)value - 1] as IECInstance; //don't count the null element as an item in the list
                            }
                        }

                        // The element is registered in the change set before its relationship is
                        // changed.
                        pd.Container.AddToChangeSet(instance);
                        ECRelationshipUtility.SetRelatedInstance(instance, pd.TypeSpecificFieldInfo.PropertyAccessor, relatedInstance, pd.SchemaContext);
                    }
                }

                return;
            }

            IECInstance resultInstance;
            // Resolved with createIfNotExist true, so a value missing on the backing instance can
            // be created for writing. pd is passed by ref: if it was null and
            // GetAdapterPropertyValue found the owning field's data by climbing containers, that
            // data is used for the change set below.
            IECPropertyValue valueToSet = GetAdapterPropertyValue(cse, ref pd, propertyValue, true, out resultInstance);
            if (null != valueToSet)
            {
                if (null != pd)
                {
                    pd.Container.AddToChangeSet(instance);
                }

                IECPropertyValue actualValueToSet;

                // For arrays, arrayIndex picks the element; for scalar values it is ignored.
                if (valueToSet.IsArray)
                    actualValueToSet = ((IECArrayValue)valueToSet)[arrayIndex];
                else
                    actualValueToSet = valueToSet;

                // A null is written by calling SetToNull on the backing value, not by assigning a
                // null NativeValue.
                if (null == value)
                {
                    actualValueToSet.SetToNull();
                    return;
                }

                actualValueToSet.NativeValue = value;
            }
        }

        //------------------------------------------------------------------------------------------
        private static IECPropertyValue GetAdapterPropertyValue(object instanceData, object propertyData, IECPropertyValue propertyValue, bool createIfNotExist, out IECInstance resultInstance)
        {
            // Untyped entry point used by the array and read-only delegates. It casts both
            // arguments and forwards, and any field data discovered through the ref parameter is
            // discarded.
            ContentServiceElement cse = instanceData as ContentServiceElement;
            AdapterPropertyData pd = propertyData as AdapterPropertyData;
            return GetAdapterPropertyValue(cse, ref pd, propertyValue, createIfNotExist, out resultInstance);
        }

        //------------------------------------------------------------------------------------------
        internal static IECPropertyValue GetAdapterPropertyValue(ContentServiceElement cse, ref AdapterPropertyData adapterPropertyData, IECPropertyValue propertyValue, bool createIfNotExist, out IECInstance resultInstance)
        {
            // Central lookup for every getter, setter, null and array delegate. It returns null
            // when there is no element, when the element has no EC instance, or when the field is
            // not a named property accessor. In those cases callers fall back to the field's
            // default value or do nothing. The result is stored in the shared cache even when it
            // is null.
            resultInstance = null;

            if (null == cse)
                return null;

            // A cache hit avoids re-resolving access strings or relationship paths when one
            // display asks for null-ness, value and read-only state in a row.
            if (m_lastAccessedPropertyValueMember.IsEqual(cse, adapterPropertyData, propertyValue, createIfNotExist))
            {
                resultInstance = m_lastAccessedPropertyValueMember.ResultInstance;
                return m_lastAccessedPropertyValueMember.Value;
            }

            IECPropertyValue valueToSet = null;

            // Get the ECInstance from PE 
            resultInstance = cse.Element as IECInstance;
            if (null != resultInstance)
            {
                string propertyName = null;
                // Without field data, the value is a member nested inside an adapter property,
                // such as a struct member or array element. The member's own path is extracted,
                // and the owning field is then found by climbing containers.
                if (null == adapterPropertyData)
                {
                    // The path tail starts at the first '[' if it precedes the first '.',
                    // otherwise at the first '.'. Example: "Items[2].Name" has '.' at 8 and '[' at
                    // 5, giving "[2].Name". "Size.Width" gives ".Width", and a path with no '.' is
                    // kept whole.
                    int index = propertyValue.AccessString.IndexOf(".", StringComparison.Ordinal);
                    if (index > -1)
                    {
                        // checks for property names with the following syntax "propName[index].index"
                        int bindex = propertyValue.AccessString.IndexOf("[", StringComparison.Ordinal);
                        propertyName = propertyValue.AccessString.Substring(bindex < index && bindex >= 0 ? bindex : index);
                    }
                    else
                    {
                        propertyName = propertyValue.AccessString;
                    }


                    // Walks outward until a container's property carries AdapterPropertyData,
                    // which is passed back through the ref parameter. propertyValue moves to each
                    // parent that did not carry it, so it ends on the value just inside the owning
                    // field. The walk stops without field data if a container is not a property
                    // value or its property is not lightweight.
                    while (null != propertyValue.Container)
                    {
                        IECPropertyValue pvValue = propertyValue.Container as IECPropertyValue;
                        if (null == pvValue)
                            break;

                        LightweightProperty property = pvValue.Property as LightweightProperty;
                        if (null == property)
                            break;

                        object data = property.PropertyData;
                        if (null != data)
                        {
                            adapterPropertyData = data as AdapterPropertyData;
                            if (null != adapterPropertyData)
                                break;
                        }

                        propertyValue = pvValue;
                    }
                }

                if (null != adapterPropertyData && adapterPropertyData.IsNamedPropertyAccessor)
                {
                    // The path on the backing instance is the field's accessor followed by the
                    // extracted tail. Example: accessor "Dimensions" with tail ".Width" resolves
                    // "Dimensions.Width"; without a tail, the accessor alone is used.
                    string accessString = adapterPropertyData.TypeSpecificFieldInfo.PropertyAccessor;

                    if (propertyName != null)
                        accessString += propertyName;

                    if (adapterPropertyData.IsNamedRelatedPropertyAccessor)
                    {
                        // The presence of this custom attribute key, not its value, selects array
                        // handling for the relationship path.
                        bool isRelationshipArray = adapterPropertyData.TypeSpecificFieldInfo.CustomAttributes.ContainsKey("MultipleRelationshipInstancesAtEachLevel");

                        IECInstance golfCartInstance = resultInstance;
                        // resultInstance is overwritten with the instance that holds the related
                        // value, so callers and the cache see that instance rather than the
                        // element. If the schema context cannot resolve a class on the path, the
                        // lookup is repeated with the instance itself as context.
                        try
                        {
                            //first try to find our accessString value on the original object
                            valueToSet = ECRelationshipUtility.GetRelatedPropertyValue(golfCartInstance, accessString, adapterPropertyData.SchemaContext, createIfNotExist, isRelationshipArray, out resultInstance);
                        }
                        catch (ECObjectsException.ClassNotFound)
                        {
                            //then try (use the adapter class as the context for) our accessString on the adapter instance
                            valueToSet = ECRelationshipUtility.GetRelatedPropertyValue(golfCartInstance, accessString, golfCartInstance, createIfNotExist, isRelationshipArray, out resultInstance);
                        }
                    }
                    else
                    {
                        // A creating call reads through the indexer, while a non-creating call
                        // uses GetPropertyValue.
                        if (createIfNotExist)
                            valueToSet = ((IECValueContainer)resultInstance)[accessString];
                        else
                            valueToSet = ((IECValueContainer)resultInstance).GetPropertyValue(accessString);
                    }
                }
            }

            // Records this call, null results included, for the next lookup.
            m_lastAccessedPropertyValueMember = new PropertyValueMember(cse, adapterPropertyData, propertyValue, createIfNotExist, resultInstance, valueToSet);
            return valueToSet;
        }

        //----------------------------------------------------------------------
        private static object GetAdapterValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue)
        {
            IECPropertyValue backingPropertyValue;
            return GetAdapterValue(instanceData, propertyData, arrayIndex, propertyValue, out backingPropertyValue);
        }

        private static object GetAdapterValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue, out IECPropertyValue backingPropertyValue)
        {
            IECInstance backingInstance;
            return GetAdapterValue(instanceData, propertyData, arrayIndex, propertyValue, out backingPropertyValue, out backingInstance);
        }

        /// <summary>
        /// Reads a field value for display. The backing value at arrayIndex is taken first through
        /// TryGetNativeValue; if there is no backing value, the field's DefaultValue is used. For
        /// relationship modifier fields, the result is then translated into a position in the
        /// standard value list.
        /// </summary>
        private static object GetAdapterValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue, out IECPropertyValue backingPropertyValue, out IECInstance backingInstance)
        {
            backingInstance = null;
            backingPropertyValue = null;

            ContentServiceElement cse = instanceData as ContentServiceElement;

            AdapterPropertyData pd = (propertyData as AdapterPropertyData);

            if (null == cse)
                return null;

            object adapterValue = null;
            // Uses a non-creating lookup, so reading never adds members to the backing instance.
            backingPropertyValue = GetAdapterPropertyValue(cse, ref pd, propertyValue, false, out backingInstance);

            if (null != backingPropertyValue)
            {
                IECPropertyValue actualValue = null;
                if (backingPropertyValue is IECArrayValue)
                    actualValue = ((IECArrayValue)backingPropertyValue)[arrayIndex];
                else
                    actualValue = backingPropertyValue;

                actualValue.TryGetNativeValue(out adapterValue);
            }
            else
            {
                // DefaultValue is the per-class field default when one exists, otherwise the
                // generic one.
                if (null != pd)
                    adapterValue = pd.DefaultValue;
            }

            if (null != pd && pd.IsRelationshipModifierField && cse.Element is IECInstance)
            {
                IECInstance valuesListInstance = GetClassSpecificFieldAttribute(((IECInstance)cse.Element).ClassDefinition, pd.FieldDisplayInfo, StandardValuesClassHelper.STANDARDVALUEDATA_ATTRIBUTE_NAME) as IECInstance;
                LightweightInstance lightweightInstance = valuesListInstance as LightweightInstance;
                QueryBackedStandardValueData data = null;
                if (null != lightweightInstance)
                {
                    data = lightweightInstance.InstanceData as QueryBackedStandardValueData;
                }
                else if (null != valuesListInstance)
                {
                    valuesListInstance.ExtendedData.TryGetValueAs("InstanceData", out data);
                }

                if (null != data)
                {
                    // Converts the stored display value into the int that the integer-typed
                    // property shows. Example with an optional list whose display strings are A, B
                    // and C and a stored value B: the match at index 1 plus offset 1 gives 2,
                    // while a required list gives 1. With no match, the raw value is returned
                    // unchanged.
                    if (null != adapterValue)
                    {
                        if (!data.IsLoaded)
                            data.Load();

                        int adapterValueOffset = 0;
                        if (!data.IsRequired)
                            adapterValueOffset = 1; //account for the null item if there is one

                        for (int index = 0; index < data.Instances.Count; index++)
                        {
                            IECInstance curInstance = data.Instances[index] as IECInstance;

                            // Each candidate's display string is read through
                            // DisplayStringPropertyName, which may itself be a relationship path,
                            // and compared with the stored value using Equals.
                            IECPropertyValue propVal = ECRelationshipUtility.GetRelatedPropertyValue(curInstance, data.DisplayStringPropertyName, pd.SchemaContext);
                            if (propVal != null && !propVal.IsNull && propVal.NativeValue.Equals(adapterValue))
                            {
                                adapterValue = index + adapterValueOffset;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A missing value in an optional list maps to 0, the empty entry; in a
                        // required list it stays null.
                        if (!data.IsRequired)
                            adapterValue = 0;
                    }
                }
            }

            return adapterValue;
        }

        //------------------------------------------------------------------------------------------
        private static int GetAdapterArrayCount(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue)
        {
            IECInstance resultInstance;
            // Counting uses a creating lookup. A missing or non-array value reports 0 elements.
            IECPropertyValue arrayValue = GetAdapterPropertyValue(instanceData, propertyData, propertyValue, true, out resultInstance);
            if (null == arrayValue || !arrayValue.IsArray)
                return 0;

            return ((IECArrayValue)arrayValue).Count;
        }

        //------------------------------------------------------------------------------------------
        private bool GetAdapterIsFixedArray(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue)
        {
            IECInstance resultInstance;
            IECPropertyValue arrayValue = GetAdapterPropertyValue(instanceData, propertyData, propertyValue, true, out resultInstance);
            // A missing or non-array value is reported as fixed size.
            if (null == arrayValue || !arrayValue.IsArray)
                return true;

            return ((IECArrayValue)arrayValue).IsFixedSize;
        }

        //------------------------------------------------------------------------------------------
        private void GetAdapterArrayRemoveAt(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue)
        {
            IECInstance resultInstance;
            IECPropertyValue arrayValue = GetAdapterPropertyValue(instanceData, propertyData, propertyValue, true, out resultInstance);
            if (null == arrayValue || !arrayValue.IsArray)
                return;

            // The array's owning instance is added to the change set before the array is mutated.
            m_container.AddToChangeSet(arrayValue.Instance);
            ((IECArrayValue)arrayValue).RemoveAt(arrayIndex);
        }

        //------------------------------------------------------------------------------------------
        private void GetAdapterArrayClear(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue)
        {
            IECInstance resultInstance;
            IECPropertyValue arrayValue = GetAdapterPropertyValue(instanceData, propertyData, propertyValue, true, out resultInstance);
            if (null == arrayValue || !arrayValue.IsArray)
                return;

            // As with RemoveAt, the owning instance joins the change set before the array is
            // emptied.
            m_container.AddToChangeSet(arrayValue.Instance);
            ((IECArrayValue)arrayValue).Clear();
        }

        //------------------------------------------------------------------------------------------
        private static bool TryGetAdapterValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objValue)
        {
            // Success means only that the value, after defaulting and relationship mapping, is
            // non-null. A stored null and a field without a default both report false.
            objValue = GetAdapterValue(instanceData, propertyData, arrayIndex, propVal);
            if (null != objValue)
                return true;

            return false;
        }

        //------------------------------------------------------------------------------------------
        private static object GetInstanceLabelValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue)
        {
            object objValue = null;
            // The success flag is dropped; a missing label comes back as null.
            TryGetInstanceLabelValue(instanceData, propertyData, arrayIndex, propertyValue, out objValue);
            return objValue;
        }

        private static bool TryGetInstanceLabelValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object objValue)
        {
            objValue = null;

            IECInstance element = null;

            ContentServiceElement cse = instanceData as ContentServiceElement;

            // Labels are computed by InstanceLabel.Get from the element's backing instance.
            // Elements without a backing instance report false.
            if (null != cse && cse.TryGetBackedIECInstance(out element))
            {
                objValue = InstanceLabel.Get(element);
                if (null != objValue)
                    return true;
            }

            return false;
        }

        //----------------------------------------------------------------------
        private static void SetInstanceLabelValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue, object value)
        {
            // InstanceLabels cannot be set.   
            throw ThrowingPolicy.Apply(new ProgrammerException("Cannot set the value of an InstanceLabel."));
        }

        //------------------------------------------------------------------------------------------
        private static object GetCustomFieldValue(object instanceData, FieldDisplayInfo info)
        {
            object objValue = null;
            TryGetCustomFieldValue(instanceData, info, out objValue);
            return objValue;
        }

        //------------------------------------------------------------------------------------------
        private static bool TryGetCustomFieldValue(object instanceData, FieldDisplayInfo info, out object objValue)
        {
            objValue = null;
            IECInstance element = null;

            ContentServiceElement cse = instanceData as ContentServiceElement;

            // info is the field captured by the delegate in CreateAdapterClass, and the field
            // itself computes the value from the backing instance.
            if (null != cse && null != info && cse.TryGetBackedIECInstance(out element))
            {
                objValue = info.GetCustomFieldValue(element);
                if (null != objValue)
                    return true;
            }

            return false;
        }

        //------------------------------------------------------------------------------------------
        private static void SetCustomFieldValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propertyValue, object value)
        {
            // Custom fields are computed, so every write is rejected through the throwing policy.
            throw ThrowingPolicy.Apply(new ProgrammerException("Cannot set the value of a custom field."));
        }

        //------------------------------------------------------------------------------------------
        private static LWIsNullReturnValue IsAdapterValueNull(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            IECInstance backingElement = null;

            ContentServiceElement cse = instanceData as ContentServiceElement;
            AdapterPropertyData pd = (propertyData as AdapterPropertyData);

            // Starts as null, so a missing element reports null.
            bool propIsNull = true;

            if (null != cse)
            {
                //we want to call GetAdapterPropertyValue so that we hit the LastAccessedPropertyValueMember and not really retrieve an IECPropertyValue
                IECPropertyValue propertyValue = GetAdapterPropertyValue(cse, ref pd, propVal, false, out backingElement);
                if (null != propertyValue)
                {
                    IECPropertyValue valueToCheck = propertyValue;
                    IECArrayValue array = valueToCheck as IECArrayValue;
                    if (null != array)
                        valueToCheck = array[arrayIndex];

                    // For arrays, the element at arrayIndex decides.
                    propIsNull = valueToCheck.IsNull;
                }
                else if (null != pd)
                {
                    // With no backing value, the field counts as null only when it has no default,
                    // matching what GetAdapterValue would return.
                    propIsNull = (null == pd.DefaultValue);
                }
            }

            if (null != pd && pd.IsRelationshipModifierField && cse.Element is IECInstance)
            {
                IECInstance valuesListInstance = GetClassSpecificFieldAttribute(((IECInstance)cse.Element).ClassDefinition, pd.FieldDisplayInfo, StandardValuesClassHelper.STANDARDVALUEDATA_ATTRIBUTE_NAME) as IECInstance;
                LightweightInstance lightweightInstance = valuesListInstance as LightweightInstance;

                QueryBackedStandardValueData data = null;
                if (null != lightweightInstance)
                    data = lightweightInstance.InstanceData as QueryBackedStandardValueData;
                else if (null != valuesListInstance)
                    valuesListInstance.ExtendedData.TryGetValueAs("InstanceData", out data);

                if (null != data)
                {
                    //if we're going to say that the item is null, but the data is not required, give the view the option to pick 
                    // the no-item item in the list.  
                    if (propIsNull && !data.IsRequired)
                        propIsNull = false;
                }
            }

            // nulls only exist for leaf nodes in the DOM:
            if (propIsNull)
            {
                // A null whose relationship path produced no instance to hold it is reported as
                // not settable. Every other null can be set.
                if (null == backingElement && null != pd && pd.IsNamedRelatedPropertyAccessor)
                    return LWIsNullReturnValue.IsNullCantSet;

                return LWIsNullReturnValue.IsNullCanSet;
            }

            return LWIsNullReturnValue.NotNull;
        }

        //------------------------------------------------------------------------------------------
        private bool IsAdapterInstanceReadOnly(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            ContentServiceElement cse = instanceData as ContentServiceElement;

            // A missing element, or an element that is not an instance, is treated as editable.
            // Otherwise read-only state follows the backing instance.
            if (null == cse)
                return false;

            // Get the ECInstance from PE 
            IECInstance instance = cse.Element as IECInstance;

            if (null == instance)
                return false;

            return instance.IsReadOnly;
        }

        //------------------------------------------------------------------------------------------
        private bool IsPropertyValueReadOnly(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            IECInstance resultInstance;
            // Non-creating lookup, usually answered from the cache. A field without a backing
            // value is not reported read-only here.
            IECPropertyValue propertyValue = GetAdapterPropertyValue(instanceData, propertyData, propVal, false, out resultInstance);

            if (null == propertyValue)
                return false;

            return propertyValue.IsReadOnly;
        }

        //------------------------------------------------------------------------------------------
        private void SetAdapterInstanceToNull(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            // Clearing is a write of null, which SetAdapterValue turns into SetToNull on the
            // backing value.
            SetAdapterValue(instanceData, propertyData, arrayIndex, propVal, null);
        }

        //----------------------------------------------------------------------
        private static string GetAdapterStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val = GetAdapterValue(instanceData, propertyData, arrayIndex, propVal);
            // Convert.ToString turns null into an empty string, so a missing value with no default
            // reads as empty.
            return Convert.ToString(val, CultureInfo.InvariantCulture);
        }

        //----------------------------------------------------------------------
        private static bool TryGetAdapterStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringVal)
        {
            object val;
            if (TryGetAdapterValue(instanceData, propertyData, arrayIndex, propVal, out val))
            {
                // Unlike the plain getter, the Try form reports false for a missing value instead
                // of producing an empty string.
                stringVal = Convert.ToString(val, CultureInfo.InvariantCulture);
                return true;
            }

            stringVal = null;
            return false;
        }

        //----------------------------------------------------------------------
        private static void SetAdapterStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
        {
            SetAdapterValue(instanceData, propertyData, arrayIndex, propVal, value);
        }

        //----------------------------------------------------------------------
        private static IGeometry GetAdapterGeometryValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val = GetAdapterValue(instanceData, propertyData, arrayIndex, propVal);
            // Values that are not geometry come back as null through the as-cast.
            return val as IGeometry;
        }

        //----------------------------------------------------------------------
        private static bool TryGetAdapterGeometryValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out IGeometry geometryVal)
        {
            object val;
            if (TryGetAdapterValue(instanceData, propertyData, arrayIndex, propVal, out val))
            {
                geometryVal = val as IGeometry;
                return true;
            }

            geometryVal = null;
            return false;
        }

        //----------------------------------------------------------------------
        private static void SetAdapterGeometryValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, IGeometry value)
        {
            SetAdapterValue(instanceData, propertyData, arrayIndex, propVal, value);
        }

        //----------------------------------------------------------------------
        private static double GetAdapterDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val = GetAdapterValue(instanceData, propertyData, arrayIndex, propVal);
            return Convert.ToDouble(val, CultureInfo.InvariantCulture);
        }

        //----------------------------------------------------------------------
        private static bool TryGetAdapterDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleVal)
        {
            object val;
            if (TryGetAdapterValue(instanceData, propertyData, arrayIndex, propVal, out val))
            {
                doubleVal = Convert.ToDouble(val, CultureInfo.InvariantCulture);
                return true;
            }

            doubleVal = (double)0;
            return false;
        }

        //----------------------------------------------------------------------
        private static void SetAdapterDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
        {
            SetAdapterValue(instanceData, propertyData, arrayIndex, propVal, value);
        }

        //----------------------------------------------------------------------
        private static void GetAdapterPointValue(out DPoint3d pointValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val = GetAdapterValue(instanceData, propertyData, arrayIndex, propVal);
            // The value is unboxed directly, so the stored native value must be a DPoint3d.
            pointValue = (DPoint3d)val;
        }

        //----------------------------------------------------------------------
        private static bool TryGetAdapterPointValue(out DPoint3d pointValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val;
            if (TryGetAdapterValue(instanceData, propertyData, arrayIndex, propVal, out val))
            {
                pointValue = (DPoint3d)val;
                return true;
            }

            pointValue = default(DPoint3d);
            return false;
        }

        //----------------------------------------------------------------------
        private static void SetAdapterPointValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, ref DPoint3d value)
        {
            // The struct is boxed into SetAdapterValue; value is not written back through the ref.
            SetAdapterValue(instanceData, propertyData, arrayIndex, propVal, value);
        }

        //----------------------------------------------------------------------
        private static void GetAdapterPoint2dValue(out DPoint2d pointValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val = GetAdapterValue(instanceData, propertyData, arrayIndex, propVal);
            // As with the 3D point, the native value must be a boxed DPoint2d.
            pointValue = (DPoint2d)val;
        }

        //----------------------------------------------------------------------
        private static bool TryGetAdapterPoint2dValue(out DPoint2d pointValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val;
            if (TryGetAdapterValue(instanceData, propertyData, arrayIndex, propVal, out val))
            {
                pointValue = (DPoint2d)val;
                return true;
            }

            pointValue = default(DPoint2d);
            return false;
        }

        //----------------------------------------------------------------------
        private static void SetAdapterPoint2dValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, ref DPoint2d value)
        {
            SetAdapterValue(instanceData, propertyData, arrayIndex, propVal, value);
        }

        //----------------------------------------------------------------------
        private static int GetAdapterIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val = GetAdapterValue(instanceData, propertyData, arrayIndex, propVal);
            // Convert.ToInt32 rounds doubles to the nearest value with ties to even (2.5 gives 2)
            // and throws OverflowException beyond the Int32 range; null reads as 0. For
            // relationship modifier fields, this is the list position computed by GetAdapterValue.
            return Convert.ToInt32(val, CultureInfo.InvariantCulture);
        }

        //----------------------------------------------------------------------
        private static bool TryGetAdapterIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue)
        {
            object val;
            if (TryGetAdapterValue(instanceData, propertyData, arrayIndex, propVal, out val))
            {
                intValue = Convert.ToInt32(val, CultureInfo.InvariantCulture);
                return true;
            }

            intValue = (int)0;
            return false;
        }

        //----------------------------------------------------------------------
        private static void SetAdapterIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
        {
            SetAdapterValue(instanceData, propertyData, arrayIndex, propVal, value);
        }

        //----------------------------------------------------------------------
        private static Int64 GetAdapterInt64Value(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val = GetAdapterValue(instanceData, propertyData, arrayIndex, propVal);
            // Null reads as 0, and a UInt64 above Int64.MaxValue throws OverflowException.
            return Convert.ToInt64(val, CultureInfo.InvariantCulture);
        }

        //----------------------------------------------------------------------
        private static bool TryGetAdapterInt64Value(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out Int64 int64Value)
        {
            object val;
            if (TryGetAdapterValue(instanceData, propertyData, arrayIndex, propVal, out val))
            {
                int64Value = Convert.ToInt64(val, CultureInfo.InvariantCulture);
                return true;
            }

            int64Value = (Int64)0;
            return false;
        }

        //----------------------------------------------------------------------
        private static void SetAdapterInt64Value(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, Int64 value)
        {
            SetAdapterValue(instanceData, propertyData, arrayIndex, propVal, value);
        }

        //----------------------------------------------------------------------
        private static bool GetAdapterBooleanValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val = GetAdapterValue(instanceData, propertyData, arrayIndex, propVal);
            // Convert.ToBoolean accepts "True" and "False" strings as well as numbers, with any
            // non-zero number being true; null reads as false.
            return Convert.ToBoolean(val, CultureInfo.InvariantCulture);
        }

        //----------------------------------------------------------------------
        private static bool TryGetAdapterBooleanValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out bool boolValue)
        {
            object val;
            if (TryGetAdapterValue(instanceData, propertyData, arrayIndex, propVal, out val))
            {
                boolValue = Convert.ToBoolean(val, CultureInfo.InvariantCulture);
                return true;
            }

            boolValue = (bool)false;
            return false;
        }

        //----------------------------------------------------------------------
        private static void SetAdapterBooleanValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, bool value)
        {
            SetAdapterValue(instanceData, propertyData, arrayIndex, propVal, value);
        }

        //----------------------------------------------------------------------
        private static void GetAdapterDateTimeValue(out DateTime dateTime, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val = GetAdapterValue(instanceData, propertyData, arrayIndex, propVal);
            // Null reads as DateTime.MinValue, and strings are parsed with the invariant culture.
            dateTime = Convert.ToDateTime(val, CultureInfo.InvariantCulture);
        }

        //----------------------------------------------------------------------
        private static bool TryGetAdapterDateTimeValue(out DateTime dateTimeValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val;
            if (TryGetAdapterValue(instanceData, propertyData, arrayIndex, propVal, out val))
            {
                dateTimeValue = Convert.ToDateTime(val, CultureInfo.InvariantCulture);
                return true;
            }

            dateTimeValue = default(DateTime);
            return false;
        }

        //----------------------------------------------------------------------
        private static void SetAdapterDateTimeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, ref DateTime value)
        {
            SetAdapterValue(instanceData, propertyData, arrayIndex, propVal, value);
        }

        //----------------------------------------------------------------------
        private static void GetAdapterBinaryValue(out Byte[] value, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val = GetAdapterValue(instanceData, propertyData, arrayIndex, propVal);
            // Uses a cast rather than as, so a value of another type throws InvalidCastException;
            // null stays null.
            value = (byte[])val;
        }

        //----------------------------------------------------------------------
        private static bool TryGetAdapterBinaryValue(out byte[] binaryValue, object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            object val;
            if (TryGetAdapterValue(instanceData, propertyData, arrayIndex, propVal, out val))
            {
                binaryValue = (byte[])val;
                return true;
            }

            binaryValue = null;
            return false;
        }

        //----------------------------------------------------------------------
        private static void SetAdapterBinaryValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, ref Byte[] value)
        {
            SetAdapterValue(instanceData, propertyData, arrayIndex, propVal, value);
        }

        /// <summary>
        /// Returns a lightweight struct wrapper for the originalType.
        /// </summary>
        //----------------------------------------------------------------------
        private LightweightClass GetLightweightStruct(IECClass ecClass)
        {
            if (null == ecClass)
                return null;

            IECLightweightType lightweightType;
            // Struct and array entries share this cache. An entry found for this key is returned
            // as LightweightClass, or as null if it is some other lightweight type.
            if (m_lightweightECTypes.TryGetValue(ecClass, out lightweightType))
                return lightweightType as LightweightClass;

            LightweightClass structType = new LightweightClass(ecClass.Name, true);
            // Stored before members are added, so a struct reached again through its own members,
            // directly or via an array, gets this same object back from GetLightweightType instead
            // of recursing without end.
            m_lightweightECTypes[ecClass] = structType;

            {// copy in custom attributes
                IECInstance[] localCustomAttributes = ecClass.GetCustomAttributes();
                if (localCustomAttributes != null)
                {
                    foreach (IECInstance instance in localCustomAttributes)
                        structType.SetCustomAttribute(instance);
                }
            }

            // Only members whose type has a lightweight counterpart are kept: primitives, arrays
            // of supported types, and structs. Members of other types are left out of the struct.
            foreach (IECProperty property in ecClass)
            {
                LightweightProperty lightweightProperty = null;
                //-------------
                IECLightweightType lightweightClassType = GetLightweightType(property.Type);
                if (lightweightClassType != null)
                {
                    LightweightType simplePropertyLightweightType = lightweightClassType as LightweightType;
                    if (null != simplePropertyLightweightType)
                    {
                        // These types may be the shared primitive entries from the static table,
                        // so assigning delegates here affects every property that uses the same
                        // type.
                        simplePropertyLightweightType.IsNullDelegate = new IsNullDelegate(IsAdapterValueNull);
                        simplePropertyLightweightType.SetToNullDelegate = new SetToNullDelegate(SetAdapterInstanceToNull);
                    }

                    // The member keeps the source IECProperty as its property data. That is not an
                    // AdapterPropertyData, so GetAdapterPropertyValue's container walk passes over
                    // it and continues to the enclosing field.
                    lightweightProperty = new LightweightProperty(property.Name, lightweightClassType, property);

                    {// copy in custom attributes
                        IList<IECInstance> localCustomAttributes = property.GetLocalCustomAttributes();
                        if (localCustomAttributes != null)
                        {
                            foreach (IECInstance instance in localCustomAttributes)
                                lightweightProperty.SetCustomAttribute(instance);
                        }
                    }

                    lightweightProperty.DisplayLabel = property.DisplayLabel;

                    structType.Add(lightweightProperty);
                }
            }

            return structType;
        }

        //----------------------------------------------------------------------
        private static object GetClassSpecificFieldAttribute(IECClass ecClass, FieldDisplayInfo fieldInfo, string attributeName)
        {
            // The per-class field info is looked up by class name, falling back to the generic
            // info; the attribute is then read from that info's attribute table by name.
            FieldDisplayInfo typedDisplayInfo = fieldInfo.FieldDisplayInfoTable[ecClass.Name] as FieldDisplayInfo;

            if (null == typedDisplayInfo)
                typedDisplayInfo = fieldInfo;

            return typedDisplayInfo.CustomAttributes[attributeName];
        }

        /// <summary>
        /// Returns a lightweight type wrapper for the originalType.
        /// </summary>
        //----------------------------------------------------------------------
        private IECLightweightType GetLightweightType(IECType type)
        {
            IECLightweightType lightweightType = null;

            //primitives
            IECPrimitiveType primtype = (type as IECPrimitiveType);
            // Primitive types come from the static table. An unknown primitive name gets a custom
            // primitive type built on demand, and the table is checked again under the lock so
            // concurrent callers create only one entry per name.
            if (null != primtype)
            {
                if (!s_primitiveLightweightTypes.TryGetValue(type.Name, out lightweightType))
                    lock (s_primitiveLightweightTypes)
                        if (!s_primitiveLightweightTypes.TryGetValue(type.Name, out lightweightType))
                        {
                            // These untyped delegates pass straight through to GetAdapterValue,
                            // SetAdapterValue and TryGetAdapterValue without conversion. The
                            // native CLR type is taken from the primitive type.
                            lightweightType = new LightweightCustomPrimitiveType((x, y, index, z) => GetAdapterValue(x, y, index, z),
                                        (x, y, index, z, val) => SetAdapterValue(x, y, index, z, val),
                                        (object x, object pd, int index, IECPropertyValue pv, out object val) => TryGetAdapterValue(x, pd, index, pv, out val),
                                        type.Name, primtype.NativeCLRType);
                            s_primitiveLightweightTypes[type.Name] = lightweightType;
                        }

                return lightweightType;
            }

            IECArrayType typeArray = (type as IECArrayType);
            //Array types
            if (null != typeArray)
            {
                IECType elementType = typeArray.ElementType;

                // Array types are cached per adapter, keyed by the array IECType itself.
                if (m_lightweightECTypes.TryGetValue(type, out lightweightType))
                    return lightweightType;

                // If the element type has no lightweight counterpart, the array is not supported
                // and the method falls through to return null.
                IECLightweightType lightweightElementType = GetLightweightType(elementType);
                if (lightweightElementType != null)
                {
                    LightweightType lwType = lightweightElementType as LightweightType;
                    if (null != lwType)
                    {
                        lwType.IsNullDelegate = new IsNullDelegate(IsAdapterValueNull);
                        lwType.SetToNullDelegate = new SetToNullDelegate(SetAdapterInstanceToNull);
                    }

                    // Count, fixed-size, remove-at and clear are answered by the instance methods
                    // above, which reach the backing array through GetAdapterPropertyValue.
                    lightweightType = new LightweightArrayType(lightweightElementType, new LightweightArrayType.CountDelegate(GetAdapterArrayCount),
                        new LightweightArrayType.IsFixedSizeDelegate(GetAdapterIsFixedArray),
                        new LightweightArrayType.RemoveAtDelegate(GetAdapterArrayRemoveAt),
                        new LightweightArrayType.ClearDelegate(GetAdapterArrayClear));

                    m_lightweightECTypes[type] = lightweightType;
                    return lightweightType;
                }
            }
            else
            {
                IECClass ecClass = type as IECClass;

                //structs
                if (ecClass != null && ecClass.IsStruct)
                {
                    // Structs come from the cache or are built by GetLightweightStruct. Classes
                    // that are not structs get null and are dropped by callers.
                    lightweightType = null;
                    if (!m_lightweightECTypes.TryGetValue(ecClass, out lightweightType))
                        lightweightType = GetLightweightStruct(ecClass);

                    return lightweightType;
                }
            }

            return null;
        }

        //----------------------------------------------------------------------
        private static IECType GetECPrimitiveTypeForCLRNativeType(Type clrType)
        {
            // Maps a field's CLR type to an EC primitive for fields that are neither accessors,
            // labels nor custom fields. Example: float, double and decimal map to double, and
            // unsigned 32-bit maps to integer. Byte, char, object and any other code return null,
            // and CreateAdapterClass then adds no property for that field.
            TypeCode typeCode = Type.GetTypeCode(clrType);

            switch (typeCode)
            {
                case TypeCode.String:
                    return ECObjects.ECObjects.StringType;
                case TypeCode.Boolean:
                    return ECObjects.ECObjects.BooleanType;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return ECObjects.ECObjects.DoubleType;
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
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
        /// Creates a virtual ECClass for the ContentFieldExtension.
        /// </summary>
        //----------------------------------------------------------------------
        private IECClass CreateAdapterClass(string adapterClassName, IECClass classToAdapt, IECInstance elementAsECInstance)
        {
            // adapterClass is virtual class which will not be persisted
            IECClass adapterClass = new LightweightClass(adapterClassName);

            // One pair of null delegates is shared by every field of this class.
            IsNullDelegate isAdapterValueNull = new IsNullDelegate(IsAdapterValueNull);
            SetToNullDelegate setAdapterInstanceToNull = new SetToNullDelegate(SetAdapterInstanceToNull);

            (adapterClass as LightweightClass).IsReadOnlyDelegate = new ReadOnlyDelegate(IsAdapterInstanceReadOnly);

            if (null != classToAdapt)
            {
                adapterClass.DisplayLabel = classToAdapt.DisplayLabel;

                IECInstance[] originalCustomAttributes = classToAdapt.GetCustomAttributes();

                if (originalCustomAttributes != null)
                {
                    foreach (IECInstance instance in originalCustomAttributes)
                    {
                        // DontShowNullProperties is skipped unless the adapter class reports
                        // itself as a struct. Per-property copies can still come from
                        // AddCustomAttributesFromPropertyToAdapterProperty.
                        if (adapterClass.IsStruct || !instance.ClassDefinition.Name.Equals("DontShowNullProperties"))
                            adapterClass.SetCustomAttribute(instance);
                    }
                }
              }

                // Without field infos, the adapter class carries only the copied label and
                // attributes.
                if (null == m_container.ContentGroup.FieldDisplayInfos)
                {
                    return adapterClass;
                }

                // Adds one property per field display info, in content-group order; index also
                // sets the display priority.
                for (int index = 0; index < m_container.ContentGroup.FieldDisplayInfos.Count; index++)
                {
                    FieldDisplayInfo fieldInfo = m_container.ContentGroup.FieldDisplayInfos[index];

                    // The anonymous delegates capture this iteration's fieldInfo, a fresh variable
                    // on each pass, so each custom field reads its own info.
                    LightweightCustomPrimitiveType.ValueDelegate dlgt = delegate(object instanceData, object propData, int arrayIndex, IECPropertyValue propertyValue)
                                                                                    { return GetCustomFieldValue(instanceData, fieldInfo); };

                    LightweightCustomPrimitiveType.TryValueDelegate tryDlgt = delegate(object instanceData, object propData, int arrayIndex, IECPropertyValue propertyValue, out object objValue)
                                                                                    { return TryGetCustomFieldValue(instanceData, fieldInfo, out objValue); };

                    AdapterPropertyData pd = new AdapterPropertyData(m_container, fieldInfo, classToAdapt);

                    IECProperty typedprop = null;
                    // The source property is found by following the field's accessor on the
                    // adapted class. If the schema context cannot find a class on the path, the
                    // element instance is used as context instead. Without an element, the
                    // ClassNotFound is rethrown through the throwing policy.
                    if (null != classToAdapt && pd.TypeSpecificFieldInfo.PropertyAccessor != null)
                    {
                        try
                        {
                            typedprop = ECClassHelper.FindECProperty(classToAdapt, pd.TypeSpecificFieldInfo.PropertyAccessor, pd.SchemaContext);
                        }
                        catch (ECObjectsException.ClassNotFound classNotFound)
                        {
                            if (null == elementAsECInstance)
                                throw ThrowingPolicy.Apply(classNotFound);

                            typedprop = ECClassHelper.FindECProperty(classToAdapt, pd.TypeSpecificFieldInfo.PropertyAccessor, elementAsECInstance);
                        }

                        pd.Property = typedprop;
                    }

                    IECType typeToAdapt = null;
                    // The first matching rule picks the type. Relationship modifiers become
                    // integer positions in the standard value list, and named accessors with a
                    // found source property take that property's lightweight type. Instance labels
                    // and custom fields get computed types, and anything else is mapped from the
                    // field's CLR type.
                    if (pd.IsRelationshipModifierField)
                    {
                        typeToAdapt = GetLightweightType(ECObjects.ECObjects.IntegerType);
                    }
                    else if (null != typedprop && pd.IsNamedPropertyAccessor && pd.TypeSpecificFieldInfo.PropertyAccessor != null)
                    {
                        typeToAdapt = GetLightweightType(typedprop.Type);
                    }
                    else if (pd.FieldDisplayInfo.IsInstanceLabelField)
                    {
                        // Label fields swap in the label getters, replacing the custom-field
                        // delegates built above.
                        dlgt = GetInstanceLabelValue;
                        tryDlgt = TryGetInstanceLabelValue;
                        typeToAdapt = new LightweightCustomPrimitiveType(dlgt, SetInstanceLabelValue, tryDlgt, fieldInfo.Type.Name, fieldInfo.Type);
                    }
                    else if (pd.FieldDisplayInfo.IsCustomField)
                    {
                        typeToAdapt = new LightweightCustomPrimitiveType(dlgt, SetCustomFieldValue, tryDlgt, fieldInfo.Type.Name, fieldInfo.Type);
                    }
                    else
                    {
                        typeToAdapt = GetECPrimitiveTypeForCLRNativeType(fieldInfo.Type);
                    }

                    // A field whose type could not be determined gets no property.
                    if (null != typeToAdapt)
                    {
                        LightweightType simplePropertyLightweightType = typeToAdapt as LightweightType;
                        // Label fields keep the custom type's own null handling. Other lightweight
                        // types route null checks and clearing through the adapter.
                        if (!pd.FieldDisplayInfo.IsInstanceLabelField && null != simplePropertyLightweightType)
                        {
                            simplePropertyLightweightType.IsNullDelegate = isAdapterValueNull;
                            simplePropertyLightweightType.SetToNullDelegate = setAdapterInstanceToNull;
                        }

                        if (null != simplePropertyLightweightType)
                        {
                            // Every lightweight type, labels included, takes its read-only state
                            // from the backing value.
                            simplePropertyLightweightType.IsReadOnlyDelegate = new ReadOnlyDelegate(IsPropertyValueReadOnly);
                        }

                        IECProperty property = null;
                        try
                        {
                            IECLightweightType lightweightType = typeToAdapt as IECLightweightType;
                            if (null != lightweightType)
                            {
                                // The property carries its AdapterPropertyData, which is what the
                                // container walk in GetAdapterPropertyValue looks for.
                                property = new LightweightProperty(fieldInfo.Name, lightweightType, pd);
                            }
                            else
                            {
                                // A type that is not lightweight becomes a plain ECProperty, which
                                // is made read-only when no source property was found.
                                property = new ECProperty(fieldInfo.Name, typeToAdapt);

                                if (null == typedprop)
                                {
                                    property.IsReadOnly = true;
                                }
                            }

                            //copy in custom attributes from the original property
                            if (null != typedprop)
                                AddCustomAttributesFromPropertyToAdapterProperty(typedprop, property);

                            if (fieldInfo.CustomAttributes.ContainsKey("FieldCategory"))
                            {
                                IECInstance categoryInstance = fieldInfo.CustomAttributes["FieldCategory"] as IECInstance;
                                if (categoryInstance != null)
                                    ECPropertyPane.SetCategory(property, categoryInstance);
                            }

                            // For array sources, the occurrence limits are copied onto the adapter
                            // property's array type.
                            if (null != typedprop && typedprop.Type is ECArrayType)
                            {
                                ((ECArrayType)property.Type).MaxOccurs = ((ECArrayType)typedprop.Type).MaxOccurs;
                                ((ECArrayType)property.Type).MinOccurs = ((ECArrayType)typedprop.Type).MinOccurs;
                            }

                            // Earlier fields get higher priority: field 0 gets 300000 and field 5
                            // gets 299995.
                            IECInstance priorityAttribute = ECPropertyPane.CreatePriorityAttribute(300000 - index);
                            property.SetCustomAttribute(priorityAttribute);

                            property.DisplayLabel = fieldInfo.Label;

                            if (!fieldInfo.Visible)
                                ECPropertyPane.HideProperty(property);

                            // The field's ReadOnly flag can only make the property read-only; it
                            // never clears a read-only state set earlier.
                            if(!property.IsReadOnly)
                                property.IsReadOnly = fieldInfo.ReadOnly;

                            // Attributes are applied in this order: source property, generic
                            // field, then per-class field. The per-class set is applied only when
                            // it is a different info from the generic one.
                            if (pd.FieldDisplayInfo.CustomAttributes != null)
                            {
                                foreach (object o in pd.FieldDisplayInfo.CustomAttributes.Values)
                                {
                                    IECInstance nonDefaultCustomAttributeInstance = o as IECInstance;
                                    if (null != nonDefaultCustomAttributeInstance)
                                        property.SetCustomAttribute(nonDefaultCustomAttributeInstance);
                                }
                            }

                            if (pd.TypeSpecificFieldInfo != pd.FieldDisplayInfo && pd.TypeSpecificFieldInfo.CustomAttributes != null)
                            {
                                foreach (object o in pd.TypeSpecificFieldInfo.CustomAttributes.Values)
                                {
                                    IECInstance typeSpecificCustomAttributeInstance = o as IECInstance;
                                    if (null != typeSpecificCustomAttributeInstance)
                                        property.SetCustomAttribute(typeSpecificCustomAttributeInstance);
                                }
                            }

                            // A fresh visited list is used for each field, so each field's struct
                            // graph is walked once without cycling.
                            List<IECClass> visitedStructs = new List<IECClass>();
                            SetUnitsFrameworkStandardExtendedTypeIfNeeded(property,visitedStructs);

                            adapterClass.Add(property);
                        }
                        catch (ECObjectsException.InvalidECNameException)
                        {
                            string error = "The FieldDisplayInfo.Name '" + fieldInfo.Name + "' has invalid character(s).";
                            LoggerManager.LogErrorAndAssert(Logger.Instance, error);
                        }
                    }
            }

            return adapterClass;
        }

        //----------------------------------------------------------------------
        private static void AddCustomAttributesFromPropertyToAdapterProperty(IECProperty property, IECProperty adapterProperty)
        {
            // Copying over PropertyAccessString from the memberField CalculatedECPropertySpecification may have negative impact when we're copying
            // other intermediate calculated values from the schema onto the presentation Adapter object.

            IECInstance[] propertyCustomAttributes = property.GetCustomAttributes();
            // Copies every source attribute except the one whose class name matches
            // CalculatedECPropertySpecification. An attribute without a class definition is
            // copied.
            if (propertyCustomAttributes != null)
            {
                foreach (IECInstance instance in propertyCustomAttributes)
                {
                    if (null == instance.ClassDefinition || !instance.ClassDefinition.Name.Equals(typeof(CalculatedECPropertySpecification).Name))
                        adapterProperty.SetCustomAttribute(instance);
                }
            }

            // Copy "DontShowNullProperties" attributes from the original property to the adapter property.
            // DontShowNullPropertyies custom attributes may apply either to ECClass, struct (stand-alone or array), or ECProperty.
            // For now we're mainly looking to deal with struct or struct array case. 
            if (ECPropertyPane.GetDontShowNullProperties(property.ClassDefinition))
            {
                // If the class that declares the source property has DontShowNullProperties, the
                // adapter property gets a fresh instance of that attribute.
                adapterProperty.SetCustomAttribute(ECPropertyPane.CreateDontShowNullPropertiesAttribute());
            }
        }

        //----------------------------------------------------------------------
        static private bool IsUnitsFrameworkStandardExtendedTypeNeeded(IECProperty property)
        {
            // Returns true when the presentation units extended type should be applied. The answer
            // is yes when there is no extended type name, no converter, or only the plain units
            // converter. It is also yes, with a warning, when no heavyweight property with a
            // schema is found. Otherwise it is yes only when the extended type's reference unit
            // cannot convert to the property's unit.
            if (string.IsNullOrEmpty(ECPropertyPane.GetExtendedTypeName(property)))
                return true;
            
            Type converter = ECPropertyPane.GetTypeConverter(property,false);
            if(null == converter || typeof (UnitsFrameworkTypeConverter) == converter)
                return true;
            
            //Check the ECExtendedType versus the ECUnit
            IECProperty PropertyToValidate = LightweightHelper.GetHeavyweightProperty(property);
            
            if (PropertyToValidate == null || null == PropertyToValidate.ClassDefinition.Schema)
            {
                Logger.Instance.warning(String.Format(CultureInfo.InvariantCulture, "IsUnitsFrameworkStandardExtendedTypeNeeded: {0} ECProperty does not have a schema", property.Name));
                return true;
            }
                
            Unit propertyUnit = ECSchemaUnitsManager.GetPropertyUnit(PropertyToValidate);
            bool isConflicting = false;

            ECPropertyPane.PropertyExtendedType currentExtentedType = ECPropertyPane.GetExtendedType(property);
            // Extended types not named in the switch never conflict. Example: Distance on a
            // property whose unit is an angle fails METRE's conversion check, so a warning is
            // logged and true is returned.
            switch (currentExtentedType)
            {
                    case ECPropertyPane.PropertyExtendedType.Angle:
                        isConflicting = !StandardUnits.RADIAN.CanConvertBetween(propertyUnit);
                        break;
                    case ECPropertyPane.PropertyExtendedType.Area: //Square meter
                        isConflicting = !StandardUnits.METRE_SQUARED.CanConvertBetween(propertyUnit);
                        break;
                    case ECPropertyPane.PropertyExtendedType.Distance:
                        isConflicting = !StandardUnits.METRE.CanConvertBetween(propertyUnit);
                        break;
                    // (a Force case stood here: the EC objects library has no Force extended type)
                    case ECPropertyPane.PropertyExtendedType.Volume:
                        isConflicting = !StandardUnits.METRE_CUBED.CanConvertBetween(propertyUnit);
                        break;
            }
            
            if (isConflicting)
            {
                Logger.Instance.warning(String.Format(CultureInfo.InvariantCulture, "IsUnitsFrameworkStandardExtendedTypeNeeded: ECUnit dimention \"{0}\" is confilcting with ExtensionType \"{1}\". Please set correct ExtendedType.", propertyUnit.Dimension.Name, currentExtentedType.ToString()));
            }
            
            return isConflicting;
        }

        //----------------------------------------------------------------------
        static private void SetUnitsFrameworkStandardExtendedTypeIfNeeded(IECProperty property, List<IECClass> visitedStructs)
        {
            // Properties the units converter supports get the presentation units extended type: as
            // a member extended type for arrays, and directly otherwise. For other properties,
            // struct types and struct-array element classes have each member checked recursively.
            if (UnitsFrameworkTypeConverter.SupportsProperty(property))
            {
                if (IsUnitsFrameworkStandardExtendedTypeNeeded(property))
                {
                    var puf = ECPropertyPane.CreateExtendedType(PresentationUnitsFrameworkTypeConverter.ExtendedTypeName);
                    if (property.Type is IECArrayType)
                    {
                        ECPropertyPane.SetMemberExtendedType(property, puf);
                    }
                    else
                    {
                        ECPropertyPane.SetExtendedType(property, puf);
                    }
                }
            }
            else
            {
                var ec = property.Type as IECClass;
                if (null != ec)
                {
                    SetUnitsFrameworkStandardExtendedTypeOnClassesProperties(ec, visitedStructs);
                }
                else
                {
                    var arrayType = property.Type as IECArrayType;
                    if (null != arrayType)
                    {
                        ec = arrayType.ElementType as IECClass;
                        if (null != ec)
                        {
                            SetUnitsFrameworkStandardExtendedTypeOnClassesProperties(ec, visitedStructs);
                        }
                    }
                }
            }

        }

        static private void SetUnitsFrameworkStandardExtendedTypeOnClassesProperties(IECClass ecClass,List<IECClass> visitedStructs)
        {
            // visitedStructs stops the recursion when a struct is reached again, whether through
            // itself or through another struct.
            if (!visitedStructs.Contains(ecClass))
            {
                visitedStructs.Add(ecClass);
                {
                    foreach (var p in ecClass)
                    {
                        SetUnitsFrameworkStandardExtendedTypeIfNeeded(p,visitedStructs);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an existing ECClass for the ContentFieldExtension or calls CreateAdapterClass to create one if needed
        /// </summary>
        //----------------------------------------------------------------------
        private CachedAdapter GetAdapterClass(IECClass classToAdapt, IECInstance elementAsECInstance)
        {
            // Adapter classes are cached per source class. A null class skips the cache, and the
            // name stays plain "ContentServiceAdapter".
            CachedAdapter adapterClass = null;
            if (null != classToAdapt && m_adapterClasses.TryGetValue(classToAdapt, out adapterClass))
                return adapterClass;

            // Example: schema full name F and class C give "ContentServiceAdapter:F:C" before
            // EncodeToValidName rewrites any characters not allowed in EC names.
            string adapterClassName = "ContentServiceAdapter";
            if (null != classToAdapt)
            {
                if (null != classToAdapt.Schema)
                    adapterClassName = adapterClassName + ":" + classToAdapt.Schema.FullName;

                adapterClassName = adapterClassName + ":" + classToAdapt.Name;
            }

            // With no fields there is no adapter, and callers expose the backing instance
            // directly. This check comes after the cache lookup, so a cached class is returned
            // even if the field list is empty now.
            if (m_container.ContentGroup.FieldDisplayInfos == null || m_container.ContentGroup.FieldDisplayInfos.Count == 0)
                return null;

            string copyAdapterClassName = adapterClassName;
            ECNameValidation.EncodeToValidName(ref copyAdapterClassName);

            adapterClass = new CachedAdapter(CreateAdapterClass(copyAdapterClassName, classToAdapt, elementAsECInstance));
            if (null != classToAdapt)
                m_adapterClasses[classToAdapt] = adapterClass;

            return adapterClass;
        }

        /// <summary>
        /// Pairs an adapter class with at most one reusable flyweight instance, created on the
        /// first flyweight request.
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
        /// Returns an ECInstance as traditional (not lightweight) instance that represents the given element.
        /// </summary>
        //----------------------------------------------------------------------
        public IECInstance GetElementAsECInstance(ContentServiceElement element)
        {
            // Each call returns either a new adapter instance or, when no adapter class exists,
            // the backing instance itself.
            IECInstance elementAsECInstance = element.Element as IECInstance;

            //
            // STEP 1. 
            // Get the "adapter" class, which also might be null (mixed types for example).  

            bool hasThreeDData = false;
            IECClass elementClass = null;
            object elementReferenceObject = null;

            if (null != elementAsECInstance)
            {
                // Has3DData is read from the element's extended data as a bool and copied onto the
                // returned adapter instance.
                if (elementAsECInstance.ExtendedData.ContainsKey("Has3DData"))
                    hasThreeDData = (bool)elementAsECInstance.ExtendedData["Has3DData"];

                elementClass = elementAsECInstance.ClassDefinition;
                elementReferenceObject = elementAsECInstance.ReferenceObject;
            }

            var cachedAdapter = GetAdapterClass(elementClass, elementAsECInstance);

            //
            // STEP 2.
            // Get a lightweight instance.
            IECInstance instance;

            if (null == cachedAdapter)
            {
                //we will not have lightweight instances when we don't have RegisteredClasses.
                if (null == elementAsECInstance)
                    return null;

                // Without an adapter, the backing instance is handed out as-is and edits go
                // straight into it, so it joins the change set up front.
                m_container.AddToChangeSet(elementAsECInstance);

                instance = elementAsECInstance;
            }
            else
            {
                // The content-service element becomes the lightweight instance's data; the
                // property delegates cast it back from instanceData.
                instance = (LightweightInstance)((LightweightClass)cachedAdapter.AdapterClass).CreateInstance(element);

                if (hasThreeDData)
                    instance.ExtendedDataValueSetter.Add("Has3DData", hasThreeDData);

                // Records the source class in the instance's extended data under this key.
                if (null != elementAsECInstance)
                    instance.ExtendedDataValueSetter.Add("HeightweightClassDefinition", elementAsECInstance.ClassDefinition);
            }

            // Change events clear the lookup cache and notify the container. They are subscribed
            // for both adapter instances and plain backing instances.
            instance.ECPropertyValueChanged += PropertyValueChangedHandler;
            instance.ECArrayCountChanged += ArrayCountChangedHandler;

            // The element's reference object is carried over; it stays null for an element without
            // an EC instance.
            instance.ReferenceObject = elementReferenceObject;
            return instance;
        }

        /// <summary>
        /// Returns an ECInstance that is designed to be reused.  Since this will only be reused in select and set operations, 
        /// this instance cannot cannot be part of a change set.  All other methods are cool with this instance because 
        /// all the logic is encapsulated within the adapter class. 
        /// </summary>
        //----------------------------------------------------------------------
        public IECInstance GetElementAsFlyweightAdapterInstance(ContentServiceElement element)
        {
            // Reuses one instance per adapter class. On reuse, the extended data and InstanceData
            // are repointed at the new element, so any earlier reference to the returned instance
            // now reads the new element.
            IECInstance elementAsECInstance = element.Element as IECInstance;
            bool createdRegisteredClassThreeDData = false;
            IECClass registeredClass = null;
            object elementReferenceObject = null;

            if (null != elementAsECInstance)
            {
                if (elementAsECInstance.ExtendedData.ContainsKey("Has3DData"))
                    createdRegisteredClassThreeDData = (bool)elementAsECInstance.ExtendedData["Has3DData"];

                registeredClass = elementAsECInstance.ClassDefinition;
                elementReferenceObject = elementAsECInstance.ReferenceObject;
            }

            // The adapter class is looked up or created exactly as in GetElementAsECInstance.
            CachedAdapter cachedAdapter = GetAdapterClass(registeredClass, elementAsECInstance);
            if (null != cachedAdapter && null != cachedAdapter.FlyweightInstance)
            {
                //the ExtendedData for the "final" index item is really different content...  If we don't remove this data, bad things happen....
                cachedAdapter.FlyweightInstance.ExtendedData.Remove("Has3DData");

                // Has3DData is re-added only when the new element has it, so the flag never
                // carries over from the previous element.
                if (createdRegisteredClassThreeDData)
                    cachedAdapter.FlyweightInstance.ExtendedDataValueSetter.Add("Has3DData", createdRegisteredClassThreeDData);

                //..because we would want to use the new heavyweight, not the last heavyweight we put in the instance
                cachedAdapter.FlyweightInstance.InstanceData = element;
                cachedAdapter.FlyweightInstance.ReferenceObject = elementReferenceObject;

                // Only this reuse path skips event subscription; the handlers were attached when
                // the flyweight was created, so they are not added twice.
                return cachedAdapter.FlyweightInstance;
            }

            IECInstance instance;
            // Without an adapter class there is nothing to reuse, so the backing instance is
            // returned and joins the change set, as in GetElementAsECInstance.
            if (null == cachedAdapter)
            {
                //we will not have lightweight instances when we don't have RegisteredClasses.
                if (null == elementAsECInstance)
                    return null;

                m_container.AddToChangeSet(elementAsECInstance);

                instance = elementAsECInstance;
            }
            else
            {
                // The flyweight is created once here and stored, so later calls take the reuse
                // branch above.
                cachedAdapter.FlyweightInstance = (LightweightInstance)((LightweightClass)cachedAdapter.AdapterClass).CreateInstance(element);
                instance = cachedAdapter.FlyweightInstance;

                if (createdRegisteredClassThreeDData)
                    instance.ExtendedDataValueSetter.Add("Has3DData", createdRegisteredClassThreeDData);
            }

            instance.ECPropertyValueChanged += PropertyValueChangedHandler;
            instance.ECArrayCountChanged += ArrayCountChangedHandler;

            instance.ReferenceObject = elementReferenceObject;

            return instance;
        }

        private void PropertyValueChangedHandler(object sender, ECPropertyValueChangedEventArgs args)
        {
            if (null == args || null == args.PropertyValue)
                return;

            //the only way we'll raise a property value changed instance is via direct call on the lightweight instance
            //in that case, the the m_lastAccessedPropertyValueMember will already be populated with the correct value.
            //Therefore we need to reset our cache member, so that we don't get the wrong value.
            m_lastAccessedPropertyValueMember = new PropertyValueMember();

            // The changed value is passed on so the container can raise its modified notification.
            m_container.RaiseContainerModified(args.PropertyValue);
        }

        private void ArrayCountChangedHandler(object sender, ECArrayCountChangedEventArgs args)
        {
            // Array count changes only notify the container; the lookup cache is left as it is.
            if (null == args || null == args.Array)
                return;

            m_container.RaiseContainerModified(args.Array);
        }
    }
}
