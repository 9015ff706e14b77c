/*
 * Contract for producing a V1 logger from a name.
 */
namespace Bentley.Select.Shareable.Logging.V1
{
	public interface ILoggerFactory
	{
		ILogger CreateLogger(string name);
	}
}
