using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.DesignSync.Support
    {
    /// <summary>
    /// Property value helpers and the DesignSync schema, whose class RejectAlwaysChangeStatus records the changes a user
    /// always rejects (per application and sync key, the whole instance or some of its properties).
    /// </summary>
    public static partial class Utility
        {
        private const string DesignSyncSchemaXml =
            "<ECSchema schemaName=\"DesignSync\" nameSpacePrefix=\"ds\" version=\"01.01\" xmlns=\"http://www.bentley.com/schemas/Bentley.ECXML.2.0\">" +
            "<ECClass typeName=\"RejectAlwaysChangeStatus\" isDomainClass=\"True\">" +
            "<ECProperty propertyName=\"ApplicationName\" typeName=\"string\" />" +
            "<ECProperty propertyName=\"SyncKey\" typeName=\"string\" />" +
            "<ECProperty propertyName=\"AlwaysRejected\" typeName=\"boolean\" />" +
            "<ECArrayProperty propertyName=\"AlwaysRejectedPropertyAccessors\" typeName=\"string\" minOccurs=\"0\" maxOccurs=\"unbounded\" />" +
            "</ECClass>" +
            "<ECClass typeName=\"TransactionLog\" isDomainClass=\"True\">" +
            "<ECProperty propertyName=\"RevisionNumber\" typeName=\"string\" />" +
            "<ECProperty propertyName=\"InternalRevisionNumber\" typeName=\"int\" />" +
            "<ECProperty propertyName=\"UserName\" typeName=\"string\" />" +
            "<ECProperty propertyName=\"DateTime\" typeName=\"dateTime\" />" +
            "<ECProperty propertyName=\"Activity\" typeName=\"string\" />" +
            "<ECProperty propertyName=\"Description\" typeName=\"string\" />" +
            "<ECProperty propertyName=\"ChangeSet\" typeName=\"string\" />" +
            "</ECClass>" +
            "</ECSchema>";

        private static IECSchema s_designSyncSchema;

        /// <summary>The DesignSync schema (read once).</summary>
        public static IECSchema GetDesignSyncSchema ()
            {
            if (s_designSyncSchema == null)
                s_designSyncSchema = new ECSchemaXmlStringReader (DesignSyncSchemaXml).Deserialize ();
            return s_designSyncSchema;
            }

        /// <summary>The property's string value, or the default when the property is missing or null.</summary>
        public static string GetECPropertyValueAsString (IECInstance instance, string propertyName, string defaultValue)
            {
            IECPropertyValue value = instance.GetPropertyValue (propertyName);
            return value == null || value.IsNull ? defaultValue : value.StringValue;
            }

        /// <summary>The property's boolean value, or the default when the property is missing or null.</summary>
        public static bool GetECPropertyValueAsBool (IECInstance instance, string propertyName, bool defaultValue)
            {
            IECPropertyValue value = instance.GetPropertyValue (propertyName);
            return value == null || value.IsNull ? defaultValue : (bool) value.NativeValue;
            }

        public static void SetECPropertyValueAsString (IECInstance instance, string propertyName, string value)
            {
            instance[propertyName].StringValue = value;
            }

        public static void SetECPropertyValueAsBool (IECInstance instance, string propertyName, bool value)
            {
            instance[propertyName].NativeValue = value;
            }
        }
    }
