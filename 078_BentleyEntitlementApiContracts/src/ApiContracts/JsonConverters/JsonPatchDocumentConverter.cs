/*
 * Reads a JSON array of patch operations into a PatchPayload, and writes a PatchPayload back out
 * as the bare array of its operations. Reading loads the whole array first, then fills a list
 * through the serializer.
 */
using Bentley.Entitlement.ApiContracts.PolicyService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ApiContracts.JsonConverters
{
    public class JsonPatchDocumentConverter : JsonConverter
    {
        /// <summary>
        /// Returns true for every type; ReadJson then rejects any target other than PatchPayload.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override object ReadJson(
        JsonReader reader,
        Type objectType,
        object existingValue,
        JsonSerializer serializer)
        {
            // This check sits outside the try block, so it surfaces as an ArgumentException, not a
            // JsonSerializationException.
            if (objectType != typeof(PatchPayload))
            {
                throw new ArgumentException("Cannot convert to PatchPayload");
            }

            try
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;

                var array = JArray.Load(reader);
                var operations = new List<Operation>();

                var innerReader = array.CreateReader();
                // Copies the parse settings so dates and numbers in the array are read as the
                // outer reader would read them.
                innerReader.Culture = reader.Culture;
                innerReader.DateParseHandling = reader.DateParseHandling;
                innerReader.DateTimeZoneHandling = reader.DateTimeZoneHandling;
                innerReader.FloatParseHandling = reader.FloatParseHandling;

                serializer.Populate(innerReader, operations);

                return new PatchPayload(operations);
            }
            catch (Exception)
            {
                // Any failure above, such as a token that is not an array, becomes this one
                // exception and the inner cause is dropped.
                throw new JsonSerializationException("Invalid PatchPayload model.");
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is PatchPayload)
            {
                var operations = ((PatchPayload)value).Operations;

                // Only the Operations list is written, as a plain array; any other value writes
                // nothing.
                serializer.Serialize(writer, operations);
            }
        }

    }
} 
