using System;
using System.Collections.Generic;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// A list of ECSchemas.
    /// </summary>
    public class ECSchemaList : List<IECSchema>
        {
        }

    /// <summary>
    /// Provides the set of ECSchemas a client works with, and tells when that set changes.
    /// </summary>
    public interface IECSchemaListProvider
        {
        /// <summary>The current schemas, or null when there are none.</summary>
        ECSchemaList SchemaList { get; }

        /// <summary>Raised when the schema list has changed.</summary>
        event EventHandler SchemaListChanged;
        }
    }
