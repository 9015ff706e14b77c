/*
 * Logging helpers that flatten an exception chain into text and add a format-style Debug overload
 * for Common.Logging loggers.
 */
using System;
using System.Text;
using Common.Logging;

namespace Bentley.Entitlement.Gateway.Client
{
	internal static class Extensions
	{
		internal static string PrintAllExceptions(this Exception e)
		{
			var sb = new StringBuilder();
			PrintAllExceptions(e, sb);
			return sb.ToString();
		}

		/// <summary>
		/// Appends the ToString of each exception on its own line, then recurses into
		/// InnerException until it is null.
		/// </summary>
		internal static void PrintAllExceptions(this Exception e, StringBuilder sb)
		{
			if (sb == null)
			{
				sb = new StringBuilder();
			}
			sb.Append(e.ToString() + "\n");
			if (e.InnerException == null)
				return;
			else
				PrintAllExceptions(e.InnerException, sb);
		}

		internal static void Debug(this ILog logger, string format, params object[] args)
		{
			logger.Debug(string.Format(format, args));
		}
	}
}
