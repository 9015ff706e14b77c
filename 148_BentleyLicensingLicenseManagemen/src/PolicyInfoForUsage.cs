/*
 * Mutable holder of identifiers, a country code, a retry count and extra string key-value pairs.
 */
using System;
using System.Collections.Generic;

public class PolicyInfoForUsage
{
	public long UltimateId;
	public int MasterId;
	public int RetryAttempts;
	public string CountryIso;
	public Guid SecurableId;
	public Guid PrincipalId;
	public Guid PolicyId;
	public Dictionary<string, string> AdditionalUlasInfo;
}
