/*
 * Reads an EC schema XML file only far enough to collect the schema references it declares.
 * GetSchemaReferences streams the file with an XmlReader, skips the XML declaration and the root
 * ECSchema element, and turns the name, version and prefix attributes of each ECSchemaReference
 * element into a SchemaReferenceInfo. Reading stops at the first element of any other kind, so the
 * rest of the schema is never parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Bentley.ECObjects
{
    internal static class SchemaLoadHelper
    {
        #region Private Members
        private static string ECSchemaElement = "ECSchema";
        private static string ECSchemaReferenceElement = "ECSchemaReference";
        private static string ECSchemaReferenceNameAttribute = "name";
        private static string ECSchemaReferenceVersionAttribute = "version";
        private static string ECSchemaReferencePrefixAttribute = "prefix";
        #endregion Private Members

        #region Constant Definitions
        internal  const string ECSchemaExtension = "ecschema.xml";
        #endregion Constant Definitions

        internal static SchemaReferenceInfo[] GetSchemaReferences(string fileName)
        {
            List<SchemaReferenceInfo> schemaReferences = new List<SchemaReferenceInfo>();
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                XmlReaderSettings rs = new XmlReaderSettings();
                rs.IgnoreComments = true;
                rs.IgnoreWhitespace = true;
                rs.IgnoreProcessingInstructions = true;
                // With character checking off, the reader does not reject characters outside the
                // range XML allows.
                rs.CheckCharacters = false;

                XmlReader reader = XmlReader.Create(fs, rs);

                while (reader.Read())
                {
                    if (reader.NodeType == System.Xml.XmlNodeType.XmlDeclaration)
                        continue;
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;

                    // Skipping the root element, rather than breaking on it, lets the loop go on
                    // into its child elements.
                    if (reader.Name == ECSchemaElement)
                        continue;

                    if (reader.Name == ECSchemaReferenceElement)
                    {
                        // A reference element with no attributes at all adds no entry.
                        if (reader.MoveToFirstAttribute())
                        {
                            SchemaReferenceInfo schemaReference= new SchemaReferenceInfo();
                            do
                            {
                                // Attribute names match ignoring case, and other attributes are
                                // ignored. If an attribute appears twice, the later value
                                // overwrites the earlier one.
                                if (reader.Name.Equals(ECSchemaReferenceNameAttribute, StringComparison.OrdinalIgnoreCase))
                                {
                                    schemaReference.Name = reader.Value;
                                }
                                else if (reader.Name.Equals(ECSchemaReferenceVersionAttribute, StringComparison.OrdinalIgnoreCase))
                                {
                                    schemaReference.Version = reader.Value;
                                }
                                else if (reader.Name.Equals(ECSchemaReferencePrefixAttribute, StringComparison.OrdinalIgnoreCase))
                                {
                                    schemaReference.Prefix = reader.Value;
                                }

                            }
                            while (reader.MoveToNextAttribute());
                            schemaReferences.Add(schemaReference);
                        }
                        // Only references that come before the first element of another kind are
                        // collected. For example, a reference placed after an ECClass element is
                        // never reached.
                        continue;
                    }
                    else
                        break;
                }
            }
            // Returns an empty array when the file declares no references.
            return schemaReferences.ToArray();
        }
    }
}
