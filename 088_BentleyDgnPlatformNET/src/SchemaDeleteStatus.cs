using System.ComponentModel.DataAnnotations;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Return status for <see cref="ECSchema.DeleteFromFile"/>.
    /// </summary>
    public enum SchemaDeleteStatus: int
        {
        /// <summary>
        /// Successfully scheduled deletion for the process result.
        /// </summary>
        Success,
        /// <summary>
        /// Cannot find schema to delete.
        /// </summary>
        SchemaNotFound,
        /// <summary>
        /// No provider with FlagDeleteSchema flag set found for the provider.
        /// </summary>
        ProviderNotFound, 
         /// <summary>
        /// The provider identified in the ECSchema does not support delete.
        /// </summary>
        ProviderDoesNotSupportDelete,
        /// <summary>
        /// Instances of this schema are still stored in the database.
        /// </summary>
        SchemaHasStoredInstances,
        /// <summary>
        /// Cannot delete schemas if they are referenced by another schema.
        /// </summary>
        SchemaIsReferenced,
        /// <summary>
        /// There was a problem deleting the schema element.
        /// </summary>
        FailedToDeleteSchemaElement
        };
}
