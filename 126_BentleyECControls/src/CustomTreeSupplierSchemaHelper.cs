/*
 * Supplies the ECSchema under which custom tree definitions are saved, along with the class and
 * property names used to write and read those saved instances. LocalSchema is built on first
 * access by reading an XML schema embedded in this assembly into a new ECSchema. It is then cached
 * in s_localSchema, so later calls return the same object. The constants name the properties of
 * the CustomTreeDefinition class that the save and load code reads and writes.
 */
using System.Reflection;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
namespace Bentley.EC.Controls {
    internal class CustomTreeSupplierSchemaHelper : TreeDefinitionHelper {
        public static IECSchema LocalSchema {
            get {
                if (s_localSchema == null) {
                    s_localSchema = new ECSchema("CustomTreeSupplier", 1, 0, "CTTS");
                    // The name must match the embedded resource's manifest name exactly;
                    // GetManifestResourceStream returns null when no such resource exists.
                    System.IO.Stream embeddedStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CustomTreeSupplier.01.00.ecschema.xml");
                    ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader(embeddedStream);
                    reader.Deserialize(s_localSchema);
                    reader.Dispose();
                    embeddedStream.Dispose();
                }
                return s_localSchema;
            }
        }
        public const string CONFIGURATION_INSTANCE_TREEID = "TreeID";
        public const string CONFIGURATION_INSTANCE_NAME = "Name";
        public const string CONFIGURATION_INSTANCE_ISDEFAULT = "IsDefault";
        public const string CONFIGURATION_INSTANCE_LOCATION = "RepositoryIdentifier_Location";
        public const string CONFIGURATION_INSTANCE_DESCRIPTION = "RepositoryIdentifier_Description";
        public const string CONFIGURATION_INSTANCE_DISPLAYLABEL = "RepositoryIdentifier_DisplayLabel";
        public const string CONFIGURATION_INSTANCE_ECPLUGINID = "RepositoryIdentifier_ECPluginID";
        public const string CONFIGURATION_INSTANCE_IMAGEMONIKER = "RepositoryIdentifier_ImageMoniker";
        public const string TREE_DEFINITION_ECCLASS_NAME = "CustomTreeDefinition";

        static IECSchema s_localSchema;
    }
}
