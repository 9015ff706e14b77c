using System;
using System.IO;
using System.Reflection;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.ScheduleLinker
{
    /// <summary>
    /// An ECN Schema Locater that provides the embedded ScheduleLinker schema
    /// when it is asked for.
    /// </summary>
    class ScheduleLinkerSchemaLocater : IECSchemaLocater
    {
        internal static String SCHEMA_NAME = "ScheduleLinker";
        internal static int SCHEMA_MAJOR_VERSION = 1;
        internal static int SCHEMA_MINOR_VERSION = 0;
        internal static string SETTINGS_ECCLASS_NAME = "ScheduleLinkerSettings";
        internal static string SETTINGS_NAME_PROPERTY = "Name";
        internal static string SETTINGS_RULESET_PROPERTY = "RuleSet";

        static IECSchema s_schema = null;

        internal static IECSchema Schema
        {
            get
            {
                // Built on first use and then cached; later calls return the same instance.
                if (null == s_schema)
                {
                    s_schema = new Bentley.ECObjects.Schema.ECSchema(SCHEMA_NAME, SCHEMA_MAJOR_VERSION, SCHEMA_MINOR_VERSION, "SL");
                    // Example: ScheduleLinker version 1.0 gives the resource name
                    // "ScheduleLinker.01.00.ecschema.xml", so the embedded file must follow this
                    // pattern.
                    string resourceName = String.Format("{0}.{1:00}.{2:00}.ecschema.xml", SCHEMA_NAME, SCHEMA_MAJOR_VERSION, SCHEMA_MINOR_VERSION);
                    
                    using (Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                    using (ECSchemaXmlStreamReader xmlSchemaReader = new ECSchemaXmlStreamReader(resourceStream))
                    {
                        xmlSchemaReader.Deserialize(s_schema);
                    }
                }

                return s_schema;
            }
        }
        
        /// <summary>
        /// Locates the schema.
        /// </summary>
        /// <param name="schemaName">Name of the schema.</param>
        /// <param name="versionMajor">Major version in which the schema is searched.</param>
        /// <param name="versionMinor">Minor version in which the schema is searched.</param>
        /// <param name="matchType">Schema search criteria</param>
        /// <param name="parentSchema">An ECSchema that is looking for a refernce schema.</param>
        /// <param name="context">The arbitrary object that can be sent with a locater call to pass context.</param>
        /// <returns>The embedded ECSchema, or null if it does not match.</returns>
        public virtual IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, Object context)
        {
            // Ordinal string comparison, so a name that differs only in case is not matched.
            if (SCHEMA_NAME != schemaName)
            {
                return null;
            }

            if (SchemaMatchType.Latest == matchType)
            {
                return Schema;
            }
            else if (SchemaMatchType.LatestCompatible == matchType)
            {
                // A LatestCompatible match needs only the major version to agree; the minor
                // version is ignored.
                if (SCHEMA_MAJOR_VERSION == versionMajor)
                {
                    return Schema;
                }
            }
            else if (SchemaMatchType.Exact == matchType)
            {
                if ((SCHEMA_MAJOR_VERSION == versionMajor) &&
                    (SCHEMA_MINOR_VERSION == versionMinor))
                {
                    return Schema;
                }
            }

            // This is also returned for a mismatched version or any other match type.
            return null;
        } // LocateSchema
        
        /// <summary>
        /// Gets the Priority.
        /// </summary>
        /// <param name="context">context</param>
        /// <returns>the priority of the locater (always set to 0)</returns>
        public virtual int GetPriority(object context)
        {
            return 0;
        } // GetPriority
    }
} // End namespace
