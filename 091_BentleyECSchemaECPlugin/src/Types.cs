/*
 * Presentation Manager names for the schema browser. GetView requires TYPESYSTEM on a navigation
 * node's key and gives every content group CONTENTGROUP_NAME; the class-name strings match node
 * class names that GetView and getDisplayECClass compare against.
 */
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;

namespace Bentley.ECSchema.ECPlugin
    {
    internal class Types
        {
        //These are Presentation Manager type names
        internal const string TYPESYSTEM = @"BENTLEY.SCHEMABROWSER";
        internal const string CONTENTGROUP_NAME = @"BENTLEY.SCHEMABROWSER.CONTENTGROUP1";
        internal const string TYPE_EC_CLASS = "EC_CLASS";
        internal const string TYPE_EC_PROPERTY = "EC_PROPERTY";
        internal const string TYPE_EC_SCHEMA_ROOT = @"ECOMSchemaRoot";
        internal const string TYPE_EC_SCHEMABROWSER_ROOT = @"ECOMSchemaBrowser";
        internal const string TYPE_EC_DOMAINCLASS_ROOT = "EC_DOMAINCLASS_ROOT";
        internal const string TYPE_EC_RELATIONSHIPCLASS_ROOT = "EC_RELATIONSHIPCLASS_ROOT";
        internal const string TYPE_EC_CUSTONATTRIBUTECLASS_ROOT = "EC_CUSTOMATTRIBUTECLASS_ROOT";
        internal const string TYPE_EC_STRUCT_ROOT = "EC_STRUCT_ROOT";
        }
    }
