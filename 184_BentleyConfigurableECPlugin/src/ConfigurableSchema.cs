/*
 * Builds the plugin's schema once, by reading an XML resource embedded in this assembly into a
 * static instance that the schema locater returns.
 */
using System.IO;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.ConfigurableECPlugin
{
    internal class ConfigurableSchema : Bentley.ECObjects.Schema.ECSchema
    {
        /// <summary>
        /// Created on first use of the type; if loading throws, the failure surfaces as a
        /// TypeInitializationException.
        /// </summary>
        private static ConfigurableSchema s_Schema = new ConfigurableSchema();
        public static ConfigurableSchema Schema
        {
            get { return s_Schema; }
        }

        private const string s_schemaName = "ConfigurableECPlugin";
        private const int    s_versionMajor = 1;
        private const int    s_versionMinor = 0;
        private const string s_namespacePrefix = null;
        internal const string SCHEMA_SHORT_NAME = s_schemaName;
        public const string SCHEMA_FULL_NAME = s_schemaName + ".01.00";

        private ConfigurableSchema() : base(s_schemaName, s_versionMajor, s_versionMinor, s_namespacePrefix)
        {
            Stream stream = GetType().Assembly.GetManifestResourceStream("Bentley.ConfigurableECPlugin.Configurable.01.00.ecschema.xml");

            using (ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader (stream))
            {
                // Fills this instance in place, after the base constructor has set its name and
                // version.
                reader.Deserialize(this);
            }
            stream.Dispose();
        }
    }
}
