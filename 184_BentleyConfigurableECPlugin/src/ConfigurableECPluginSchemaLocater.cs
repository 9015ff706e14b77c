/*
 * Answers schema lookups for the ConfigurableECPlugin schema only, handing out the single instance
 * built by ConfigurableSchema. Unknown names return null.
 */
using Bentley.ECSystem.Extensibility;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.ConfigurableECPlugin
{
    [ECExtension]
    public class ConfigurableECPluginSchemaLocater : IECSchemaLocater
    {
        public ConfigurableECPluginSchemaLocater()
			: base ()
		{
		}

        public IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
        {
            if (ConfigurableSchema.SCHEMA_SHORT_NAME != schemaName)
                return null;
    
            if ( SchemaMatchType.Exact == matchType)
            {
                string requestedFullName = ECObjects.ECObjects.FormatFullSchemaName( schemaName, versionMajor, versionMinor );
                // Exact match compares the full formatted name, so any version difference returns
                // null.
                if (ConfigurableSchema.Schema.FullName != requestedFullName)
                    return null;
            }
            else if ( SchemaMatchType.LatestCompatible == matchType)
            {
                // Major must be equal and the loaded minor at least the requested one: a request
                // for 1.0 accepts a loaded 1.2 but not 2.0. Any other match type is checked by
                // name alone.
                if ((ConfigurableSchema.Schema.Name    != schemaName)        ||
                    (ConfigurableSchema.Schema.VersionMajor != versionMajor)  ||
                    (ConfigurableSchema.Schema.VersionMinor < versionMinor ))
                    return null;
            }
    
            return ConfigurableSchema.Schema;
        }

        public virtual int GetPriority(object context)
        {
            return 1000;
        }
    }
}
