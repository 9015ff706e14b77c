using System;
using System.IO;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// This provides a helper method for generating <see cref="SchemaMap"/>s from two simple files.
    /// </summary>
    public static partial class SchemaMapHelper
    {
        /// <summary>
        /// Status codes returned by the methods below; 0 means success, and codes returned by
        /// SchemaMap calls are passed on unchanged.
        /// </summary>
        private const int StatusSuccess = 0;
        private const int StatusNullOrInvalidArgument = 1;
        private const int StatusFailedToCreatePath = 13;
        private const int StatusUnableToOverwriteFile = 20;
        private const int StatusInvalidInput = 21;

        /// <summary>
        /// Writes the passed in schemaMapObject into an XML string.
        /// </summary>
        public static int WriteSchemaMapToString(IECSchemaMap schemaMapObject, out string result)
        {
            // result is always set, so callers get an empty string on every failure path.
            result = String.Empty;
            if (schemaMapObject == null)
                return StatusNullOrInvalidArgument;

            IECInstance instanceToSerialize;
            // A non-zero code from the map is returned as is.
            int status = schemaMapObject.GetECInstanceValue(out instanceToSerialize);
            if (status != StatusSuccess)
                return status;

            if (instanceToSerialize == null)
                return StatusInvalidInput;

            // Serializes the instance into xml text
            ECInstanceXmlStringWriter instanceWriter = new ECInstanceXmlStringWriter();
            result = instanceWriter.Serialize(instanceToSerialize);

            return StatusSuccess;
        }
    }
}
