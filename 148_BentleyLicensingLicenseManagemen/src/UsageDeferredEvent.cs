/*
 * Mutable record identifying a usage by id, product, feature string and version.
 */
using System;

public class UsageDeferredEvent
{
	public Guid UsageId;

	public int ProductId;

	public string FeatureString;

	public Bentley.Cloud.ThickClient.Version ProductVersion;
}
