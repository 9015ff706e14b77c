using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Bentley.STS.Entity;

namespace Bentley.STS.Client.Helpers
{
    /// <summary>The STS REST bodies as data contracts, in JSON or XML.</summary>
    internal static class Serializer
    {
        private static XmlObjectSerializer For<T>(RequestResponseFormat format) =>
            format == RequestResponseFormat.Json ? (XmlObjectSerializer)new DataContractJsonSerializer(typeof(T)) : new DataContractSerializer(typeof(T));

        public static void SerializeContent<T>(T data, Stream stream, RequestResponseFormat format) => For<T>(format).WriteObject(stream, data);

        public static object DeserializeContent<T>(Stream stream, RequestResponseFormat format) => For<T>(format).ReadObject(stream);
    }

    internal static class StringExtensions
    {
        /// <summary>The text with one trailing slash.</summary>
        public static string AppendSlash(this string text) => text.EndsWith("/") ? text : text + "/";

        /// <summary>The text's UTF-8 bytes in Base64.</summary>
        public static string ToBase64String(this string text, Base64FormattingOptions options = Base64FormattingOptions.None) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(text), options);
    }
}
