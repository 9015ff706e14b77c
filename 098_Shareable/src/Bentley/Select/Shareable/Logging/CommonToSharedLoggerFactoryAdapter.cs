/*
 * Bridges Common.Logging to the shared V1 logging layer. The caching base adapter asks
 * CreateLogger for a logger by name, and each one it builds is a SharedLogger that carries this
 * adapter's level threshold.
 */
using Bentley.Select.Shareable.Logging.V1;
using Common.Logging;
using Common.Logging.Factory;
using Common.Logging.Simple;

namespace Bentley.Select.Shareable.Logging
{
	public class CommonToSharedLoggerFactoryAdapter : AbstractCachingLoggerFactoryAdapter
	{
		private readonly LogLevel _useLogLevel;
		/// <summary>
		/// Defaults to LogLevel.All, which lies below Trace, so every enabled check passes.
		/// </summary>
		public CommonToSharedLoggerFactoryAdapter() : base(false)
		{
			_useLogLevel = LogLevel.All;
		}

		public CommonToSharedLoggerFactoryAdapter(LogLevel useLogLevel) : base(false)
		{
			_useLogLevel = useLogLevel;
		}

		protected override ILog CreateLogger(string name)
		{
			return new SharedLogger(name, _useLogLevel);
		}
	}
}
