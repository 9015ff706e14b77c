using Bentley.Collections;


namespace Bentley.ECObjects.XML
{
	/// <summary>
	/// Provides file locations of ECSchemas. (See Proxy-Pattern)
	/// " a proxy is a class functioning as an interface to something else.
	/// </summary>
	public class SchemaFileLocationAccessor : NamedValueAccessor<SchemaFileLocationAccessor, string>
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaFileLocationAccessor"/> class.
        /// </summary>
        public SchemaFileLocationAccessor()
        {
        }
	}
}
