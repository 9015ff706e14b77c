/*
 * Event arguments for a usage-posting error: a required error code plus an optional message, the
 * affected event data and an exception, all settable only within the assembly.
 */
using System;
using Bentley.Licensing.LicenseManagement;

public class UsagePostErrorEventArgs : EventArgs
{
	public UsagePostingErrorCode Code { get; internal set; }
	public string Message { get; internal set; }
	public UsagePostEvent Data { get; internal set; }
	public Exception Exception { get; internal set; }

	public UsagePostErrorEventArgs(UsagePostingErrorCode code, string message = null, UsagePostEvent data = null, Exception exception = null)
	{
		Code = code;
		Data = data;
		Message = message;
		Exception = exception;
	}
}
