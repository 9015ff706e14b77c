using System.IO;
using System.Reflection;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.FsrECPlugin
    {
    /// <summary>
    /// The content-management schema that FSRClientHelper works with by default, embedded in this assembly.
    /// </summary>
    internal static class FSRSchema
        {
        private static IECSchema s_bentleyEcmSchema;

        /// <summary>
        /// The schema, read once from the embedded Bentley_ECM.01.00.ecschema.xml.
        /// </summary>
        internal static IECSchema GetBentleyEcmSchema ()
            {
            if (null == s_bentleyEcmSchema)
                {
                using (Stream stream = Assembly.GetExecutingAssembly ().GetManifestResourceStream ("Bentley_ECM.01.00.ecschema.xml"))
                using (ECSchemaXmlStreamReader schemaReader = new ECSchemaXmlStreamReader (stream))
                    s_bentleyEcmSchema = schemaReader.Deserialize ();
                }
            return s_bentleyEcmSchema;
            }
        }
    }
