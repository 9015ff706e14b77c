using System.ComponentModel.DataAnnotations;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Return status for <see cref="UpdateSchemaFromXml"/>.
    /// </summary>
    public enum SchemaUpdateStatus: int
       {
        /// <summary>
        /// Update was successfull.
        /// </summary>
        Success,
        /// <summary>
        /// A schema with the same name does not exist in the file.
        /// </summary>
        SchemaNotFound,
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
        /// No provider with FlagUpdateSchema flag set found for the override provider.
        /// </summary>
        ProviderDoesNotSupportUpdate,
        /// <summary>
        /// An override provider has been specified that cannot be found.
        /// </summary>
        ProviderNotFound,
        /// <summary>
        /// The XML file could not be deserialized.
        /// </summary>
        FailedToDeserializeXmlFile,
        /// <summary>
        /// An attempt was made to import a older version over a newer version of a schema.
        /// </summary>
        SchemaVersionMismatch,
        /// <summary>
        /// No provider with FlagUpdateInstances flag set found for the override provider.
        /// </summary>
        ProviderDoesNotSupportInstanceUpdate,
        /// <summary>
        /// Schema updated, however instances could not be updated to use the new schema definition.
        /// </summary>
        FailedToUpdateInstances,
        /// <summary>
        /// Schema updated, however other schemas that reference it could not be updated.
        /// </summary>
        FailedToUpdateReferencingSchemas
        };
}
