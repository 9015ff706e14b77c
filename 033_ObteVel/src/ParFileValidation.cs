/*
 * Checks an XML file against an XSD schema file, both given by path at construction. IsValid loads
 * the file with DTD parsing on and no XML resolver, then validates it against the schema
 * registered for the empty target namespace. It prints each validation message to the console and
 * returns false if any message arrived. Load or schema failures are thrown from IsValid rather
 * than returned as false.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace ObteVel
{
    class ParFileValidation
    {
        private readonly string _schemaFile;
        private readonly string _xmlFileToValidate;

        public ParFileValidation(string schemaFile, string xmlFileToValidate)
        {
            _schemaFile = schemaFile;
            _xmlFileToValidate = xmlFileToValidate;
        }

        public bool IsValid()
        {
            bool bIsValid = true;

            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null, IgnoreWhitespace = true };
            XDocument xdoc;
            using (XmlReader reader = XmlReader.Create(_xmlFileToValidate, readerSettings))
            {
                xdoc = XDocument.Load(reader);
            }

            var schemas = new XmlSchemaSet();
            schemas.Add("", _schemaFile);

            xdoc.Validate(schemas, (o, e) =>
            {

                Console.WriteLine("{0}", e.Message);
                // Captured by the handler, so one message of any severity makes the whole result
                // false, while validation still continues and reports the rest.
                bIsValid = false;

            });

            return bIsValid;
        }
    }
}
