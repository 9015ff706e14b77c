using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Resources;

using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Schema.Localization
{
    /// <summary>
    /// Generates Supplemental ECSchema from resource file
    /// </summary>
    public sealed class ResourceSupplementalSchemaGenerator : IDisposable
    {
        /// <summary>
        /// The reader is enumerated several times, first by GetFilteredKeyValuePairs and then by
        /// GetSupplementalSchemasListFromResource.
        /// </summary>
        private ResXResourceReader rsxr;
        /// <summary>
        /// Initializes a new instance of the ResourceGenerator class reading from a stream.
        /// </summary>
        /// <param name="stream">Stream to read from</param>
        public ResourceSupplementalSchemaGenerator(Stream stream)
        {
            if (stream != null)
                rsxr = new ResXResourceReader(stream);
            else
                throw ThrowingPolicy.Apply(new ArgumentNullException("stream"));
        }

        /// <summary>
        /// Initializes a new instance of the ResourceGenerator class reading from a file.
        /// </summary>
        /// <param name="fileName">File to read from</param>
        public ResourceSupplementalSchemaGenerator(String fileName)
        {
            if (fileName != null)
                rsxr = new ResXResourceReader(fileName);
            else
                throw ThrowingPolicy.Apply(new ArgumentNullException("fileName"));
        }

        /// <summary>
        /// Initializes a new instance of the ResourceGenerator class reading from a text stream.
        /// </summary>
        /// <param name="textReader">TextReader to read from</param>
        public ResourceSupplementalSchemaGenerator(TextReader textReader)
        {
            if (textReader != null)
                rsxr = new ResXResourceReader(textReader);
            else
                throw ThrowingPolicy.Apply(new ArgumentNullException("textReader"));
        }

        /// <summary>
        /// Generates the localization supplemental schema
        /// </summary>
        /// <param name="primarySchemaName">The schema name containing the attribute that is being localized.</param>
        /// <param name="suppSchemaName">The localization supplemental schema name to create.</param>
        /// <param name="versionMajor">The version major of the supplemental schema created.</param>
        /// <param name="versionMinor">The version minor of the supplemental schema created.</param>
        /// <param name="namespacePrefix">The namespace prefix of the supplemental schema created.</param>
        /// <param name="locale">The locale setting for the localization</param>
        /// <param name="precedence">The precedence of the supplemental schema being created.</param>
        /// <returns>Localization supplemental schema</returns>
        public IECSchema GenerateSchema(string primarySchemaName, string suppSchemaName, int versionMajor, int versionMinor, string namespacePrefix, string locale, int precedence)
        {
            IECSchema localizationSupplementalSchema = new ECSchema(suppSchemaName, versionMajor, versionMinor, namespacePrefix);
            // Both classes come from the standard custom-attribute schema; if either is missing,
            // generation throws instead of building a partial schema.
            IECClass locSpecClass = Standards.StandardSchemas.Bentley_Standard_CustomAttributes["LocalizationSpecification"];
            IECClass locDataClass = Standards.StandardSchemas.Bentley_Standard_CustomAttributes["LocalizationData"];
            if (locSpecClass == null)
            {
                throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound(
                    "LocalizationSpecification",
                    StandardSchemas.Bentley_Standard_CustomAttributes.FullName));
            }
            if (locDataClass == null)
            {
                throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound(
                    "LocalizationData",
                    StandardSchemas.Bentley_Standard_CustomAttributes.FullName));
            }

            IECInstance locCAInstance = locSpecClass.CreateInstance();
            // Each resource entry becomes one LocalizationData struct in the Resource array of the
            // LocalizationSpecification instance.
            IECStructArrayValue locDataArray = locCAInstance["Resource"] as IECStructArrayValue;

            locCAInstance["Locale"].StringValue = locale;

            //Add the filtered list of Keys and Values that have been modified with entries into the localization CA instance
            foreach (var kvp in LocalizationHelper.GetFilteredKeyValuePairs(primarySchemaName, rsxr))
            {
                IECStructValue locDataStructInstance = locDataArray.Add(locDataClass);
                locDataStructInstance["Key"].StringValue = kvp.Key;
                var value = kvp.Value.ToString();
                // Guid values reference a shared "GUID:" entry; IsGUID lets
                // SupplementSchemaToResourceSet find the text again through that entry.
                var isGuid = kvp.Value is Guid;

                locDataStructInstance["Value"].StringValue = value;
                locDataStructInstance["IsGUID"].NativeValue = isGuid;
            }

            localizationSupplementalSchema.SetCustomAttribute(locCAInstance);

            // The supplemental metadata reuses the version numbers given for the new schema as the
            // primary schema's version and marks its purpose as Localization.
            SupplementalSchemaMetaData metaData = new SupplementalSchemaMetaData(primarySchemaName, versionMajor, versionMinor, precedence, SupplementalSchemaMetaData.StandardPurpose.Localization, false);
            localizationSupplementalSchema.SetCustomAttribute(metaData.CreateCustomAttribute());
            // The reader is closed after one generation, so each instance can produce only one
            // schema.
            rsxr.Close();

            return localizationSupplementalSchema;
        }

        /// <summary>
        /// Generates the localization supplemental schema
        /// </summary>
        /// <param name="primarySchemaName">Schema to localize</param>
        /// <param name="suppSchemaName">Supplemental schema the localization is for</param>
        /// <param name="versionMajor">Version Major</param>
        /// <param name="versionMinor">Version Minor</param>
        /// <param name="namespacePrefix">Name Space Prefix</param>
        /// <param name="locale">Locale for for this supplemental schema</param>
        /// <returns>Localization Supplemental schema for specified locale</returns>
        public IECSchema GenerateSchema(string primarySchemaName, string suppSchemaName, int versionMajor, int versionMinor, string namespacePrefix, string locale)
        {
            // 9900 is the precedence used when the caller does not give one.
            return GenerateSchema(primarySchemaName, suppSchemaName, versionMajor, versionMinor, namespacePrefix, locale, 9900);
        }

        /// <summary>
        /// Get the full list of supplementatal schemas from the resource file
        /// </summary>
        public Collection<String> GetSupplementalSchemasListFromResource
        {
            // Each read walks the whole resource file again and returns the schema names found in
            // "Standard:" keys.
            get { return LocalizationHelper.GetSupplementalSchemaList(rsxr); }
        }
        /// <summary>
        /// IDisposable implementation.  Here, we just close the underlying file.
        /// </summary>
        public void Dispose()
        {
            // Dispose closes the reader again even after GenerateSchema already closed it.
            rsxr.Close();
        }
    }
}
