/*
 * Identifiers for the schema browser plugin; PLUGINID and LSID_PLUGINLABEL hold the same values
 * the GetECPluginIdentifier methods pass as the plugin id and localized-label resource key.
 */
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem;
using Bentley.ECObjects;
using System.Resources;
using Bentley.ECObjects.Schema;

namespace Bentley.ECSchema.ECPlugin
    {
    internal class ECSchemaBrowserProvidersConstants
        {
        public const string PLUGINID             = @"Bentley.ECSchema.ECPlugin";
        public const string LSID_PLUGINLABEL     = "SchemaBrowserPluginDisplayLabel";
        
        public const string CONTEXT_SUPPRESSROOTNODES       = "SuppressRootNodes";
        public const string CONTEXT_GETALLSELECTABLECLASSES = "GetAllSelectableClasses";
        }
    }
