/*
 * Event arguments carrying a list of UsageDeferredEvent entries, stored exactly as passed.
 */
using Bentley.Licensing.Common;
using System;
using System.Collections.Generic;

public class DeferredUsageEventArgs : EventArgs
{
	public List<UsageDeferredEvent> ActiveUsages;

	public DeferredUsageEventArgs(List<UsageDeferredEvent> activeUsages)
	{
		ActiveUsages = activeUsages;
	}
}
