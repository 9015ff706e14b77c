using System;
using Renbevia.DotNetDSI;

namespace Renbevia.Net
{
	/// <summary>
	/// RenbeviaWarningListener implements the IWarningListener interface that the managed Renbevia library
	/// exposes for processing warnings.
	/// </summary>
	internal class RenbeviaWarningListener : IWarningListener, IDisposable
	{
		#region Attributes

		/// <summary>
		/// Cleared by Dispose; after that, a PostWarning call dereferences null and throws
		/// NullReferenceException.
		/// </summary>
		private RenbeviaConnection m_Connection;

		#endregion

		#region Life Cycle

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connection">A RenbeviaConnection object containing the connection to the database.</param>
		internal RenbeviaWarningListener(RenbeviaConnection connection)
		{
			// Rejects a null connection up front, so a missing connection fails at construction
			// and not when the first warning arrives.
			RenbeviaLog.LogFunctionEntrance(connection);
			Utilities.NullCheck(connection);
			m_Connection = connection;
		}

		/// <summary>
		/// Dispose - needed to implement IDisposable.
		/// </summary>
		public void Dispose()
		{
			m_Connection = null;
		}

		#endregion

		#region IWarningListener Methods

		/// <summary>
		/// Called when a warning should be posted.
		/// </summary>
		/// <param name="code">The warning code to post.</param>
		/// <param name="nativeErrorCode">The native error code to post.</param>
		/// <param name="message">The message associated with this warning.</param>
		public void PostWarning(WarningCode code, int nativeErrorCode, string message)
		{
			RenbeviaLog.LogFunctionEntrance(code, nativeErrorCode, message);
			// Each warning is logged with its native code in brackets, for example "[1234]
			// message", before it is raised on the connection. The WarningCode is only passed to
			// the entry log and is not forwarded to handlers.
			RenbeviaLog.LogWarning("[" + nativeErrorCode + "] " + message);
			m_Connection.OnWarning(new RenbeviaWarningEventArgs(nativeErrorCode, message));
		}

		/// <summary>
		/// Called when a warning for a specific row and column should be posted.
		/// </summary>
		/// <param name="code">The warning code to post.</param>
		/// <param name="nativeErrorCode">The native error code to post.</param>
		/// <param name="message">The message associated with this warning.</param>
		/// <param name="rowNumber">The row of data with the warning.</param>
		/// <param name="columnNumber">The column of data with the warning.</param>
		public void PostWarning(WarningCode code, int nativeErrorCode, string message, int rowNumber, int columnNumber)
		{
			RenbeviaLog.LogFunctionEntrance(code, nativeErrorCode, message, rowNumber, columnNumber);
			RenbeviaLog.LogWarning("[" + nativeErrorCode + "] " + message);
			// Same path as the overload above, but the event args also carry the row and column
			// the warning refers to.
			m_Connection.OnWarning(new RenbeviaWarningEventArgs(nativeErrorCode, message, rowNumber, columnNumber));
		}

		#endregion
	}
}
