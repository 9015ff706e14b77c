/*
 * Attaches database-mapping custom attributes to an EC custom-attribute container and adds the
 * attribute classes they need to the schema. SetCustomAttributesFromDbMappingInfo first calls
 * AddDbMappingCustomAttributeClass to get or create the mapping class, fills an instance from
 * ECDbMappingInfo and sets it on the container. When IsObjectKey is true it also gets or creates a
 * key class and attaches an instance of it. The schema is changed as a side effect, and classes
 * are found by name so repeated calls reuse them.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

namespace Bentley.OgrECMapping
{
    /// <summary>
    /// Carries the values copied into the mapping attribute; IsObjectKey adds a second, separate
    /// attribute.
    /// </summary>
    public class ECDbMappingInfo
    {
        private String m_tableName;
        public String TableName
        {
            get { return m_tableName; }
            set { m_tableName = value; }
        }

        private String m_columnName;
        public String ColumnName
        {
            get { return m_columnName; }
            set { m_columnName = value; }
        }

        private bool m_isObjectKey;
        public bool IsObjectKey
        {
            get { return m_isObjectKey; }
            set { m_isObjectKey = value; }
        }
    }

    public class ECDbMappedClass
    {
        /// <summary>
        /// Add a custom attribute to indicate how the ECClass' properties will map to
        /// an underlying relational database when this ECClass is deployed.
        /// </summary>
        public static void SetCustomAttributesFromDbMappingInfo(IECCustomAttributeContainer container, ECDbMappingInfo dbMappingInfo, IECSchema schema)
        {
            IECClass customAttribClass = AddDbMappingCustomAttributeClass(schema);

            IECInstance attribute = customAttribClass.CreateInstance();
            // A null or empty name leaves that property unset instead of storing an empty string.
            if (dbMappingInfo.TableName != null && dbMappingInfo.TableName.Length > 0)
                attribute[DBCUSTATTRPROPNAME_TableName].StringValue = dbMappingInfo.TableName;

            if (dbMappingInfo.ColumnName != null && dbMappingInfo.ColumnName.Length > 0)
                attribute[DBCUSTATTRPROPNAME_ColumnName].StringValue = dbMappingInfo.ColumnName;

            // The mapping attribute is attached even when both names were skipped.
            container.SetCustomAttribute(attribute);

            if (dbMappingInfo.IsObjectKey)
            {
                // Found by name so repeated calls share one key class; when created it has no
                // properties, so its instance works only as a marker.
                customAttribClass = schema[DBCUSTATTRNAME_IsInstanceKey];
                if (null == customAttribClass)
                {
                    customAttribClass = new ECClass(DBCUSTATTRNAME_IsInstanceKey);
                    customAttribClass.IsCustomAttribute = true;
                    customAttribClass.IsDomainClass = false;
                    schema.AddClass(customAttribClass);
                }

                attribute = customAttribClass.CreateInstance();
                container.SetCustomAttribute(attribute);
            }



        }

        /// <summary>
        /// If not already defined, Add a CustomAttribute class for specifying the ECRelationalDbMapping.
        /// </summary>
        public static IECClass AddDbMappingCustomAttributeClass(IECSchema schema)
        {
            // The lookup by name makes this repeatable: the first call adds the class with
            // TableName and ColumnName string properties, and later calls return that class
            // unchanged.
            IECClass customAttribClass = schema[DBCUSTATTRNAME_ECDbMapping];
            if (null == customAttribClass)
            {
                customAttribClass = new ECClass(DBCUSTATTRNAME_ECDbMapping);
                customAttribClass.IsCustomAttribute = true;
                customAttribClass.IsDomainClass = false;

                customAttribClass.Add(new ECProperty(DBCUSTATTRPROPNAME_TableName, ECObjects.ECObjects.StringType));
                customAttribClass.Add(new ECProperty(DBCUSTATTRPROPNAME_ColumnName, ECObjects.ECObjects.StringType));

                schema.AddClass(customAttribClass);
            }
             return customAttribClass;
        }
        /// <summary>
        /// Lookup and creation use the same strings, so these names must stay consistent with
        /// classes already in a schema.
        /// </summary>
        static String DBCUSTATTRNAME_ECDbMapping = "ECRelationalDbMapping";
        static String DBCUSTATTRNAME_IsInstanceKey = "GISObjectId";
        static String DBCUSTATTRPROPNAME_TableName = "TableName";
        static String DBCUSTATTRPROPNAME_ColumnName = "ColumnName";

    }
}
