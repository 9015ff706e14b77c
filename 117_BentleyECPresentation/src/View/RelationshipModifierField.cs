/*
 * Attaches query-backed standard-value attributes to a FieldDisplayInfo, so that a property editor
 * can offer a drop-down built from repository instances. Each of the two static classes lazily
 * builds one shared lightweight class under a lock. That class's count, DisplayString and Value
 * callbacks read from a per-attribute data object passed to CreateInstance. The data object runs
 * its query the first time a count or entry is requested and keeps the results in an ArrayList.
 * For relationship modifiers, an optional leading "NoValue" entry shifts every instance index by
 * one. For value lists, each Value read also stores the converted related value in a "ValueMap"
 * list in the attribute's extended data.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Globalization;

using Bentley.ECSystem.Repository;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Lightweight;
using Bentley.ECObjects.UI;

using Bentley.EC.AbstractUI;

using Bentley.Exceptions;

using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

using Bentley.ECSystem;

namespace Bentley.EC.Presentation.View
{
    /// <summary>
    /// class that contains the information for a target instance
    /// </summary>
    public abstract class RelationshipModifierField
    {
        public static readonly string STANDARDVALUEDATA_ATTRIBUTE_NAME = StandardValuesClassHelper.STANDARDVALUEDATA_ATTRIBUTE_NAME;
	    public static readonly string VALUEMAP_CLASS_NAME = StandardValuesClassHelper.VALUEMAP_CLASS_NAME;

        /// <summary>
        /// parameterless constructor we have for serialization
        /// </summary>
        protected RelationshipModifierField()
        {
        }

		/////////////////////////////////////////////////////////////////////////////////
		/// 
		/// Proxied relationship modifier attribute
		///
		/// 
		///

		private const string LSID_NOVALUE   = "NoValue";

        /// <summary>
        /// Count callback for the shared array class. It returns 0 when instanceData is not a
        /// QueryBackedStandardValueData, and otherwise returns the number of loaded instances plus
        /// one slot for "NoValue" when the field is not required. For example, 3 instances with
        /// bRequired false gives 4.
        /// </summary>
        private static int GetStandardValueCount (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
			QueryBackedStandardValueData data = instanceData as QueryBackedStandardValueData;
			if (null == data)
				return 0;

			// There is one static member that is always displayed to indicate that the standard value should be cleared.
			int nNoValueSize = 0;
			if (false == data.IsRequired)
				nNoValueSize = 1;


			if (data.IsLoaded)
				return data.Instances.Count + nNoValueSize;
            else
            {
                // Loading happens here on the first count request, so the query runs only once per
                // data object.
                data.Load();
                return data.Instances.Count + nNoValueSize;
			}
		}

		/// <summary>
		/// DisplayString callback. When the field is not required, index 0 is the localized
		/// "NoValue" text and later indices map to Instances[arrayIndex - 1]. For example,
		/// arrayIndex 2 reads Instances[1]. When the field is required, indices map directly.
		/// </summary>
		private static string StandardValueGetDisplayString (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			QueryBackedStandardValueData data = instanceData as QueryBackedStandardValueData;
			if (null == data)
				return "";

			int nNoValueSize = 0;
			if (false == data.IsRequired)
				nNoValueSize = 1;

			int nDataCount;
			// If nothing is loaded yet, GetStandardValueCount loads the instances as a side effect
			// and returns the same total as the else branch, including the NoValue slot.
			if (!data.IsLoaded)
				nDataCount = GetStandardValueCount (instanceData, propertyData, 0, null);
			else
				nDataCount = data.Instances.Count + nNoValueSize;

			// The upper bound is the total slot count. With 4 slots, arrayIndex 4 throws.
			if (arrayIndex > nDataCount-1)
				throw new IndexOutOfRangeException();

			if (0 == arrayIndex && false == data.IsRequired)
				return Resources.LocalizedStrings.GetString (LSID_NOVALUE);
			
			IECInstance instance = data.Instances[arrayIndex - nNoValueSize] as IECInstance;
			// Entries that are not IECInstance show as an empty string rather than failing.
			if (null == instance)
				return "";

			// The display property is resolved through ECRelationshipUtility, using the schema
			// context of the data object's own connection.
			object context = PersistenceServiceFactory.GetService().GetSchemaContext (data.Connection);

			return ECRelationshipUtility.GetRelatedPropertyValue (instance, data.DisplayStringPropertyName, context).StringValue;
		}

		/// <summary>
		/// The Value of each entry is its position in the list, including the NoValue slot at 0
		/// when present. It is not a property of the instance, so consumers must map the position
		/// back through Instances.
		/// </summary>
		private static int StandardValueGetValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			return arrayIndex;
		}

		/// <summary>
		/// Uses double-checked locking. The first caller builds the single class that all
		/// relationship-modifier attributes share, and later callers skip the lock once
		/// s_standardValuesClass is set. Per-field state lives only in the data object, which is
		/// passed to CreateInstance and also stored under the "InstanceData" extended-data key.
		/// </summary>
		private static IECInstance CreateQueryBackedStandardValueAttribute (RepositoryConnection connection, ECQuery relatableInstancesQuery, string displayStringPropertyName, bool bRequired)
		{
			if (s_standardValuesClass == null)
			{
				lock (s_syncRoot)
				{
					if (s_standardValuesClass == null)
					{
						// The proxy editor schema is created once and reused as the owner of the
						// shared class.
						if (null == s_proxyEditorSchema)
						{
							s_proxyEditorSchema = StandardValuesClassHelper.CreateProxyEditorSchema();
						}

						LightweightClass targetClass = new LightweightClass(VALUEMAP_CLASS_NAME, true);
						targetClass.Add (new LightweightProperty ("DisplayString", new LightweightStringType (StandardValueGetDisplayString,  null), null));
						targetClass.Add (new LightweightProperty ("Value", new LightweightInt32Type (StandardValueGetValue, null), null));

						s_standardValuesClass = StandardValuesClassHelper.CreateStandardValuesClass (s_proxyEditorSchema, targetClass,  new LightweightArrayType.CountDelegate (GetStandardValueCount));
					}
				}
			}

			QueryBackedStandardValueData instanceData = new QueryBackedStandardValueData (connection, relatableInstancesQuery, displayStringPropertyName, bRequired);

			IECInstance attribute = s_standardValuesClass.CreateInstance (instanceData);
			attribute.ExtendedDataValueSetter["InstanceData"] = instanceData;

			return attribute;
		}


		/// <summary>
		/// Defaults bRequired to true, so the drop-down gets no NoValue entry.
		/// </summary>
		public static void SetRelationshipModifierField (RepositoryConnection connection, FieldDisplayInfo fieldInfo, ECQuery relatableInstancesQuery)
		{
			SetRelationshipModifierField (connection, fieldInfo, relatableInstancesQuery, true);
		}

		/// <param name="bRequired"> Is a value always required to be set? </param>
		public static void SetRelationshipModifierField (RepositoryConnection connection, FieldDisplayInfo fieldInfo, ECQuery relatableInstancesQuery, bool bRequired)
		{
			// The accessor must be a non-empty ECExpression, because the display property name is
			// taken from its text.
			if (fieldInfo.PropertyAccessor == null || fieldInfo.PropertyAccessor.Length == 0)
				throw (new ArgumentException("fieldInfo must contain a property accessor"));
			if (fieldInfo.PropertyAccessorSyntax != PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION)
				throw (new ArgumentException("fieldInfo must contain a property accessor of syntax type 'ECExpression'"));

			// The display property is the segment after the last dot. For example,
			// "Rel.Target.Name" gives "Name", and an accessor without a dot is used whole.
			int relationshipEndIndex = fieldInfo.PropertyAccessor.LastIndexOf(".", StringComparison.Ordinal);
			string propName;
			if (relationshipEndIndex == -1)
			{
				propName = fieldInfo.PropertyAccessor;
			}
			else
			{
				propName = fieldInfo.PropertyAccessor.Substring (relationshipEndIndex + 1);
			}

			fieldInfo.RelationshipModifier = true;

            IECInstance attribute = CreateQueryBackedStandardValueAttribute(connection, relatableInstancesQuery, propName, bRequired);

			// Stored under the shared class name, so calling this again on the same fieldInfo
			// replaces the previous attribute.
			fieldInfo.CustomAttributes[attribute.ClassDefinition.Name] = attribute;
		}

		///unfortunately there's a race condition in EC.PropertyDisplayPane.SelectClassDefinition that makes this necessary
		private static object s_syncRoot = new object(); 
		/// Proxied relationship modifier attribute
		/// 
		/////////////////////////////////////////////////////////////////////////////////

		private static LightweightClass s_standardValuesClass;
		/// <summary>
		/// Both static fields stay null until the first attribute is created and are then never
		/// reassigned.
		/// </summary>
		private static ECSchema   s_proxyEditorSchema;
	}

        
    /// <summary>
    /// Builds its own shared class, separate from RelationshipModifierField's, with the same
    /// VALUEMAP_CLASS_NAME but value-list callbacks. Entries here have no NoValue slot, and the
    /// Value callback also fills a ValueMap.
    /// </summary>
    public abstract class ValueListsModifier
    {
		///unfortunately there's a race condition in EC.PropertyDisplayPane.SelectClassDefinition that makes this necessary
		private static object s_syncRoot = new object();

        private static LightweightClass s_standardValuesClass;
        private static ECSchema s_proxyEditorSchema;
      
		/// <summary>
		/// Count callback. It loads the instances on first use and returns exactly the instance
		/// count, or 0 when instanceData is not a QueryBackedValueListData.
		/// </summary>
		static private int GetValueListCount (object instanceData, object propertyData, int unused, IECPropertyValue propVal)
		{
			QueryBackedValueListData data = instanceData as QueryBackedValueListData;
			if (null == data)
				return 0;

			if (data.IsLoaded)
				return data.Instances.Count;
			else
			{
				data.Load();
				return data.Instances.Count;
			}
		}

		/// <summary>
		/// Shared lookup for both value-list callbacks. It ensures loading, rejects indices at or
		/// past the count, and resolves fieldName on the instance at arrayIndex. It returns null
		/// when that entry is not an IECInstance.
		/// </summary>
		static private IECPropertyValue ValueListGetFieldValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, QueryBackedValueListData valueData, string fieldName)
		{
			int count = 0;
			if (!valueData.IsLoaded)
				count = GetValueListCount (instanceData, propertyData, 0, null);
			else
				count = valueData.Instances.Count;

			if (arrayIndex >= count)
				throw new IndexOutOfRangeException();

			IECInstance instance = valueData.Instances[arrayIndex] as IECInstance;
			if (null == instance)
				return null;

			object context = PersistenceServiceFactory.GetService().GetSchemaContext (valueData.Connection);

			return ECRelationshipUtility.GetRelatedPropertyValue (instance, fieldName, context);
		}

		static private string ValueListGetDisplayString (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			QueryBackedValueListData data = instanceData as QueryBackedValueListData;
			if (null == data)
				return "";

			return ValueListGetFieldValue(instanceData, propertyData, arrayIndex, propVal, data, data.DisplayStringPropertyName).StringValue;
		}

		/// <summary>
		/// Value callback. It reads the target type name that CreateQueryBackedValueListAttribute
		/// stored under "Type" in the attribute instance's extended data. It then records the
		/// converted value of ValuePropertyName into ValueMap at the same index and returns the
		/// index itself as the Int32 value.
		/// </summary>
		static private int ValueListGetInt32Value (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
		{
			QueryBackedValueListData data = instanceData as QueryBackedValueListData;
			if (null == data)
				return 0;

			string dataType = typeof(int).FullName;
			IECInstance attributeInstance = propVal.Instance;
			attributeInstance.ExtendedData.TryGetValueAs<string>("Type", out dataType);
			IECPropertyValue relatedValue = ValueListGetFieldValue(instanceData, propertyData, arrayIndex, propVal, data, data.ValuePropertyName);

			AddValueListToValueMapper (relatedValue, propVal, arrayIndex, Type.GetType( dataType ));

			return arrayIndex;
		}

		/// <summary>
		/// Keeps an ArrayList under the "ValueMap" extended-data key of the attribute instance,
		/// creating it on first use, so that position i holds the typed value behind the entry with
		/// Value i.
		/// </summary>
		private static void AddValueListToValueMapper (IECPropertyValue relatedPropertyValue, IECPropertyValue propVal, int arrayIndex, Type targetType)
		{
			ArrayList valueList = null;
            IECInstance attributeInstance = propVal.Instance;
            if (attributeInstance.ExtendedData.ContainsKey("ValueMap"))
            {
                valueList = attributeInstance.ExtendedData["ValueMap"] as ArrayList;
            }
            else
            {
                valueList = new ArrayList();
                attributeInstance.ExtendedDataValueSetter.Add("ValueMap", valueList);
            }

			// The conversion uses the invariant culture, so string values parse the same way
			// regardless of the UI locale. A value that cannot be converted makes
			// Convert.ChangeType throw.
			object newValue = Convert.ChangeType (relatedPropertyValue.NativeValue, targetType, CultureInfo.InvariantCulture);
			// Positions not yet read are filled with null, so a position can be read before
			// the earlier ones.
			while (valueList.Count < arrayIndex)
				valueList.Add (null);
			// After padding, arrayIndex equals Count for a new position, so Insert appends.
			// Otherwise the existing slot is overwritten. For example, an empty list with index 2
			// gets null and null, then the value at 2. A later read of index 0 replaces the first
			// null.
			if (arrayIndex >= valueList.Count)
				valueList.Insert (arrayIndex, newValue);
			else
				valueList[arrayIndex] = newValue;
		}

		/// <summary>
		/// Same lazy, locked creation as the relationship variant. The field's type name is stored
		/// under "Type" so that ValueListGetInt32Value can convert values. The data object is
		/// passed only to CreateInstance and is not stored in extended data.
		/// </summary>
		private static IECInstance CreateQueryBackedValueListAttribute (RepositoryConnection connection, ECQuery valueListQuery, string valuePropertyName, string displayStringPropertyName, Type type)
		{
			if (s_standardValuesClass == null)
			{
				lock (s_syncRoot)
				{
					if (s_standardValuesClass == null)
					{
						if (null == s_proxyEditorSchema)
						{
							s_proxyEditorSchema = StandardValuesClassHelper.CreateProxyEditorSchema();
						}

						LightweightClass targetClass = new LightweightClass(StandardValuesClassHelper.VALUEMAP_CLASS_NAME, true);
						targetClass.Add (new LightweightProperty ("DisplayString", new LightweightStringType (ValueListGetDisplayString,  null), null));
						targetClass.Add (new LightweightProperty ("Value", new LightweightInt32Type (ValueListGetInt32Value, null), null));

						s_standardValuesClass = StandardValuesClassHelper.CreateStandardValuesClass (s_proxyEditorSchema, targetClass, new LightweightArrayType.CountDelegate (GetValueListCount));
					}
				}
			}

			IECInstance attribute = s_standardValuesClass.CreateInstance (new QueryBackedValueListData (connection, valueListQuery, valuePropertyName, displayStringPropertyName));
			attribute.ExtendedDataValueSetter["Type"] = type.FullName;

			return attribute;
		}

        /// <summary>
        /// Validates its inputs and derives the value and display property names from the query's
        /// select clause before attaching the attribute.
        /// </summary>
        public static void SetValueList(RepositoryConnection connection, FieldDisplayInfo fieldInfo, ECQuery instancesQuery)
        {
            if (null == fieldInfo)
                throw ThrowingPolicy.Apply(new ArgumentNullException("fieldInfo"));

			if (null == instancesQuery)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instancesQuery"));

			string valuePropertyName = null;
			string displayStringPropertyName = null;

			// With one selected property, it serves as both value and display string. With two or
			// more, the first is the value and the second the display string. With none, both
			// names stay null.
			if (instancesQuery.SelectClause.SelectedProperties.Count == 1)
			{
				valuePropertyName = displayStringPropertyName = instancesQuery.SelectClause.SelectedProperties[0].Name;
			}
			else if (instancesQuery.SelectClause.SelectedProperties.Count >= 2)
			{
				valuePropertyName		= instancesQuery.SelectClause.SelectedProperties[0].Name;
				displayStringPropertyName = instancesQuery.SelectClause.SelectedProperties[1].Name;
			}

			// fieldInfo.Type becomes the conversion target for ValueMap entries.
			IECInstance attribute = CreateQueryBackedValueListAttribute (connection, instancesQuery, valuePropertyName, displayStringPropertyName, fieldInfo.Type);
			fieldInfo.CustomAttributes[attribute.ClassDefinition.Name] = attribute;
		}
    }

    /// <summary>
    /// Only the fields marked DataMember are serialized: the instances, the display property name
    /// and the two flags. The query and connection are not, so a deserialized object has no way to
    /// run Load again.
    /// </summary>
    [DataContract]
    internal class QueryBackedStandardValueData
    {
        public QueryBackedStandardValueData(RepositoryConnection connection, ECQuery query, string displayStringPropertyName, bool bRequired)
		{
			m_connection = connection;
			m_query = query;
			m_displayStringPropertyName = displayStringPropertyName;
			m_isRequired = bRequired;
		}

		[DataMember] ArrayList m_instances = new ArrayList();
		ECQuery					m_query;
		RepositoryConnection      m_connection;
		[DataMember] string                    m_displayStringPropertyName;
		[DataMember] bool                      m_isLoaded;
		[DataMember] bool                      m_isRequired = true;

		public ECQuery					Query					{ get { return m_query;					} }
		public ArrayList				Instances				{ get { return m_instances;				} }
		public RepositoryConnection       Connection              { get { return m_connection;              } }
		public string					DisplayStringPropertyName { get { return m_displayStringPropertyName; } }
		public bool						IsLoaded				{ get { return m_isLoaded;				} set { m_isLoaded = value; } }

		/// <summary>
		/// Fetches every page of results, at 1000 per page, and appends each instance to Instances
		/// before disposing the results. Load does not clear Instances, so callers check IsLoaded
		/// first. If the query throws, IsLoaded stays false.
		/// </summary>
		public void Load()
		{
			ECQuerySettings querySettings = new ECQuerySettings();
            querySettings.PageSize = 1000;
			var results = PersistenceServiceFactory.GetService().ExecuteQuery(Connection, Query, querySettings);
            using (QueryResults queryResults = results)
            {
				foreach (IECInstance instance in  queryResults.ElementsInAllPages)
					Instances.Add (instance);
			}

			IsLoaded = true;
		}

		public bool IsRequired { get { return m_isRequired; } }
	}

    /// <summary>
    /// Holds the same lazily loaded query results as QueryBackedStandardValueData, plus the value
    /// property name. It is not marked for serialization and has no required flag.
    /// </summary>
    internal class QueryBackedValueListData
    {
        public QueryBackedValueListData(RepositoryConnection connection, ECQuery query, string valuePropertyName, string displayStringPropertyName)
		{
			m_connection = connection;
			m_query = query;
			m_valuePropertyName = valuePropertyName;
			m_displayStringPropertyName = displayStringPropertyName;
		}

		ArrayList				m_instances = new ArrayList();
		ECQuery					m_query;
		RepositoryConnection      m_connection;
		string                  m_valuePropertyName;
		string					m_displayStringPropertyName;
		bool					m_isLoaded;

		public ECQuery					Query					{ get { return m_query;					} }
		public ArrayList				Instances				{ get { return m_instances;				} }
		public RepositoryConnection       Connection              { get { return m_connection;              } }
		public string					DisplayStringPropertyName { get { return m_displayStringPropertyName; } }
		public string                   ValuePropertyName       { get { return m_valuePropertyName;       } }
		public bool						IsLoaded				{ get { return m_isLoaded;				} set { m_isLoaded = value; } }

		/// <summary>
		/// Same loading as QueryBackedStandardValueData.Load. Results are appended without
		/// clearing, so the IsLoaded checks in the callbacks keep the query from running twice.
		/// </summary>
		public void Load()
		{
			ECQuerySettings querySettings = new ECQuerySettings();
            querySettings.PageSize = 1000;
			var results = PersistenceServiceFactory.GetService().ExecuteQuery(Connection, Query, querySettings);
            using (QueryResults queryResults = results)
            {
				foreach (IECInstance instance in  queryResults.ElementsInAllPages)
					Instances.Add (instance);
			}

			IsLoaded = true;
		}
	}
}
