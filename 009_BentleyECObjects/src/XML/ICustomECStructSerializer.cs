/*
 * Defines a pluggable serializer that turns an IECStructValue into an XML string or bytes, then
 * reads either form back into a supplied struct value.
 */
namespace Bentley.ECObjects.XML
	{
	using Instance;

	public interface ICustomECStructSerializer
		{
		string SerializerName { get; }
		/// <summary>
		/// These two flags report which serialization path an implementation handles.
		/// </summary>
		bool SupportsBinarySerialization { get; }
		bool SupportsXmlSerialization { get; }

		string SerializeXml(IECStructValue structPropertyValue);
		void DeserializeXml(IECStructValue structPropertyValue, string value);
		byte[] SerializeBytes (IECStructValue structPropertyValue, Bentley.Collections.IExtendedParameters serializationContext);
		void DeserializeBytes (IECStructValue structPropertyValue, byte[] data, Bentley.Collections.IExtendedParameters serializationContext);
		}
	}
