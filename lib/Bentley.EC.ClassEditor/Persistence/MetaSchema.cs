/*
 * Loads the MetaSchema schema from this assembly's embedded resource, named after its full name,
 * the first time it is used. Classes and relationship classes are then looked up in it by name.
 */
using System;
using System.IO;
using System.Reflection;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.EC.ClassEditor.Persistence
    {
    /// <summary>
    /// The MetaSchema.01.00 schema that the class editor serves, read once from this assembly's resources.
    /// </summary>
    internal static class MetaSchema
        {
        internal const string FullName = "MetaSchema.01.00";
        /// <summary>
        /// With thread safety on, Load runs at most once even under concurrent first use; an
        /// exception it throws is cached and thrown again on later access.
        /// </summary>
        private static readonly Lazy<IECSchema> s_schema = new Lazy<IECSchema> (Load, true);

        internal static IECSchema Schema { get { return s_schema.Value; } }

        internal static IECClass Class (string className) { return Schema[className]; }

        /// <summary>
        /// The cast throws if the name is not a relationship class.
        /// </summary>
        internal static IECRelationshipClass Relationship (string className) { return (IECRelationshipClass) Schema[className]; }

        private static IECSchema Load ()
            {
            using (Stream stream = Assembly.GetExecutingAssembly ().GetManifestResourceStream (FullName + ".ecschema.xml"))
            using (ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader (stream))
                return reader.Deserialize ();
            }
        }
    }
