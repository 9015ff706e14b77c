using System;
using System.Resources;
using System.IO;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema.Localization
    {
    /// <summary>   This class is used to generate a Supplemental Schema from a .rsx resource that was previously generated from an ECSchema. </summary>
    public sealed class ResourceSupplementalSchemaGenerator : IDisposable
        {
        System.Resources.ResXResourceReader rsxr;

        public ResourceSupplementalSchemaGenerator(Stream stream)
            {
            if (stream != null)
                rsxr = new System.Resources.ResXResourceReader(stream);
            else
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("stream"));
            }

        public ResourceSupplementalSchemaGenerator(string fileName)
            {
            if (fileName != null)
                rsxr = new System.Resources.ResXResourceReader(fileName);
            else
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("fileName"));
            }

        public ResourceSupplementalSchemaGenerator(TextReader textReader)
            {
            if (textReader != null)
                rsxr = new System.Resources.ResXResourceReader(textReader);
            else
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("textReader"));
            }

        /// <summary>   This function will generate a Supplemental Schema from a .rsx resource that was previously generated from an ECSchema. </summary>
        /// <param name="primarySchemaName">Name of the ECSchema this Supplemental schema will localize</param>
        /// <param name="suppSchemaName">Name of the newly created supplemental schema.</param>
        /// <param name="versionMajor">Major Version number of this supplemental schema.</param>
        /// <param name="versionMinor">Minor Version number of this supplemental schema.</param>
        /// <param name="namespacePrefix">Namespace Prefix for this supplemental schema.</param>
        /// <param name="locale">Language / Culture for Supplemental schema</param>
        /// <param name="precedence">Supplemental Schema Precedence (ie: 9900, 8550, etc...)</param>
        /// <returns>New Supplemental ECSchema.</returns>
        public IECSchema GenerateSchema(string primarySchemaName, string suppSchemaName, int versionMajor, int versionMinor, string namespacePrefix, string locale, int precedence)
            {
            IECSchema ecSuppSchema = new ECSchema(suppSchemaName, versionMajor, versionMinor, namespacePrefix);
            IECClass localizationSpecification = StandardSchemas.Bentley_Standard_CustomAttributes["LocalizationSpecification"];
            IECClass localizationData = StandardSchemas.Bentley_Standard_CustomAttributes["LocalizationData"];

            // Both classes are needed before any instance is built, so failure comes before the
            // reader is used.
            if (localizationSpecification == null)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound("LocalizationSpecification", StandardSchemas.Bentley_Standard_CustomAttributes.FullName));
                }
            if (localizationData == null)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound("LocalizationData", StandardSchemas.Bentley_Standard_CustomAttributes.FullName));
                }

            IECInstance caInstance = localizationSpecification.CreateInstance();
            IECStructArrayValue resourceArray = caInstance["Resource"] as IECStructArrayValue;

            caInstance["Locale"].StringValue = locale;
            
            // Only the entries belonging to primarySchemaName are copied.
            var keyValPairs = LocalizationHelper.GetFilteredKeyValuePairs(primarySchemaName, rsxr);
            foreach (var kvPair in keyValPairs)
                {
                // Each resource within the Suppelemental schema will be a "LocalizationData" CA inside an "Resource" Array.
                IECStructValue localData = resourceArray.Add(localizationData);
                localData["Key"].StringValue = kvPair.Key;
                string résultatString = kvPair.Value.ToString();
                // The IsGUID flag keeps track of which values were Guid objects, since every value
                // is stored as text.
                bool isGuid = kvPair.Value is Guid;
                localData["Value"].StringValue = résultatString;
                localData["IsGUID"].NativeValue = isGuid;
                }
            
            ecSuppSchema.SetCustomAttribute(caInstance);

            var sspMetaDataCA = new SupplementalSchemaMetaData(primarySchemaName, versionMajor, versionMinor, precedence,
                                                               SupplementalSchemaMetaData.StandardPurpose.Localization, false);
            ecSuppSchema.SetCustomAttribute(sspMetaDataCA.CreateCustomAttribute());
            // The reader is closed after one run, so a second GenerateSchema call on the same
            // instance cannot reuse it.
            rsxr.Close();

            return ecSuppSchema;
            }

        /// <summary>   This function will generate a Supplemental Schema from a .rsx resource that was previously generated from an ECSchema. </summary>
        /// <param name="primarySchemaName">Name of the ECSchema this Supplemental schema will localize</param>
        /// <param name="suppSchemaName">Name of the newly created supplemental schema.</param>
        /// <param name="versionMajor">Major Version number of this supplemental schema.</param>
        /// <param name="versionMinor">Minor Version number of this supplemental schema.</param>
        /// <param name="namespacePrefix">Namespace Prefix for this supplemental schema.</param>
        /// <param name="locale">Language / Culture for Supplemental schema</param>
        /// <returns>New Supplemental ECSchema.</returns>
        public IECSchema GenerateSchema(string primarySchemaName, string suppSchemaName, int versionMajor, int versionMinor, string namespacePrefix, string locale)
            {
            // Uses the default localization precedence of 9900.
            return GenerateSchema(primarySchemaName, suppSchemaName, versionMajor, versionMinor, namespacePrefix, locale, 9900);
            }

        /// <summary>
        /// Property that lists the names of the supplemental schemas within the resource.
        /// </summary>
        public System.Collections.ObjectModel.Collection<string> GetSupplementalSchemasListFromResource
            {
            // Reads from the same reader that GenerateSchema closes, so call this before
            // generating.
            get{   return LocalizationHelper.GetSupplementalSchemaList(rsxr);}
            }

        public void Dispose()
            {
            rsxr.Close();
            }
        }
    }
