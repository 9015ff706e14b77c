using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.SchemaMapping.SQLBuilder {
    /// <summary>
    /// A dictionary-type container of ColumnName/Value pairs 
    /// </summary>
    [Serializable]
    public class ColumnValues : Dictionary<String, Object> {

        /// <summary>
        /// Constructs a new instance of <see cref="ColumnValues"/>.
        /// </summary>
        public ColumnValues() : base() { }

        /// <summary>
        /// Constructs a new instance of <see cref="ColumnValues"/> with serializatin data.
        /// </summary>
        protected ColumnValues(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

    }

}
