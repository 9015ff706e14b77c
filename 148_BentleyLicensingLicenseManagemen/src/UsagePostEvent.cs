/*
 * Mutable record of one usage: ids, product, feature, version, project and usage type.
 */
using System;

public class UsagePostEvent
{
	public Guid UsageId;

	public Guid ImsId;

	public int ProductId;

	public string FeatureString;

	public string ProductVersion;

	public Guid ProjectId;

	public string UsageType;
}
