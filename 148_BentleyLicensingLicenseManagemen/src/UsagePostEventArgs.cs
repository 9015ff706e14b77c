/*
 * Event arguments pairing a ReportPathType with an untyped data object, with setters internal to
 * the assembly.
 */
using System;
using Bentley.Licensing.Common;

public class UsagePostEventArgs : EventArgs
{
	public ReportPathType Type { get; internal set; }
	public object Data { get; internal set; }

	public UsagePostEventArgs(ReportPathType type, object data)
	{
		Type = type;
		Data = data;
	}
}
