/*
 * Metadata contract that exposes a logger's Type as a string.
 */
namespace Bentley.Select.Shareable.Logging.V1
{
	public interface ILoggerMetaData
	{
		string Type { get; }
	}
}
