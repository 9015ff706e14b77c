using System.ComponentModel.DataAnnotations;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Return status for <see cref="CreateSchemaFromXml"/>.
    /// </summary>
    public enum SchemaImportStatus: int
       {
        /// <summary>
        /// Import was successfull.
        /// </summary>
        Success,
        /// <summary>
        /// A schema with the same name already exists in the file.
        /// </summary>
        SchemaAlreadyStoredInFile,
        /// <summary>
        /// The XML string did not contain valid ECSchema XML.
        /// </summary>
        NotValidECSchemaXml,
        /// <summary>
        /// There was a problem creating the schema element to store the schema within.
        /// </summary>
        FailedToWriteElement,
        /// <summary>
        /// There was a problem serializing the schema to an element.
        /// </summary>
        FailedToSerializeAsXml,
        /// <summary>
        /// No provider with FlagCreateSchema flag set found for the override provider.
        /// </summary>
        ProviderDoesNotSupportImport,
        /// <summary>
        /// An override provider has been specified that cannot be found.
        /// </summary>
        ProviderNotFound,
        /// <summary>
        /// The XML file could not be deserialized.
        /// </summary>
         FailedToDeserializeXmlFile
        };
}
