/*
 * Builds and parses comma-separated usage log lines. GetHeaders gives the 21-column header row,
 * and EntryLine formats one row in the same column order, so the parsing helpers can read fields
 * by fixed index. Commas are stripped from most values, so splitting on ',' keeps each column at
 * its expected position.
 */
using System;
using System.Text;
using Bentley.Cloud.ThickClient.Util;
using Common.Logging;

public class ColdUsageLogItem
{
	private static readonly ILog Logger = LogManager.GetLogger<ColdUsageLogItem>();

	public static StringBuilder GetHeaders()
	{
		// NOTE: Make sure all column headers and entries correspond to the same indexes.
		// Otherwise the log will be corrupt in a way that's difficult to detect.
		StringBuilder log = new StringBuilder();
		log.AppendLine(string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},{14},{15},{16},{17},{18},{19},{20}",
			"UltimateId",
			"PrincipalId",
			"ProductId",
			"UsageCountryISO",
			"FeatureString",
			"IMSId",
			"MachineName",
			"ComputerSID",
			"Username",
			"UserSID",
			"PolicyId",
			"ProductVersion",
			"ProjectId",
			"CorrelationId",
			"LogVersion",
			"LogPostingSource",
			"UsageType",
			"StartTimeUTC",
			"EndTimeUTC",
			"EntryDate",
			"PartitionId"));

		return log;
	}

	public static string EntryLine(
		string ultimateId,
		string principalId,
		string productId,
		string usageCountryISO,
		string featureString,
		string imsUserId,
		string machineName,
		string hostSid,
		string username,
		string userSid,
		string policyId,
		string versionId,
		string projectId,
		string sessionId,
		string logVersion,
		string postingSource,
		string usageType,
		string startTime,
		string endTime,
		string postDate)
	{
		// Every argument except versionId and the three time values must be non-null, since
		// Replace is called on it. The unstripped values must contain no commas, or later columns
		// shift. The final PartitionId column is always "1".
		string entryLine = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},{14},{15},{16},{17},{18},{19},{20}",
			ultimateId.Replace(",", ""),
			principalId.Replace(",", ""),
			productId.Replace(",", ""),
			usageCountryISO.Replace(",", ""),
			featureString.Replace(",", ""),
			imsUserId.Replace(",", ""),
			machineName.Replace(",", ""),
			hostSid.Replace(",", ""),
			username.Replace(",", ""),
			userSid.Replace(",", ""),
			policyId.Replace(",", ""),
			versionId,
			projectId.Replace(",", ""),
			sessionId.Replace(",", ""),
			logVersion.Replace(",", ""),
			postingSource.Replace(",", ""),
			usageType.Replace(",", ""),
			startTime,
			endTime,
			postDate,
			"1"
		);

		Logger.Trace("Cold Usage EntryLine: {0}", entryLine);

		return entryLine;
	}

	/// <summary>
	/// The parsers rely on EntryLine's order: index 2 is ProductId, 4 FeatureString, 5 IMSId and 18
	/// EndTimeUTC.
	/// </summary>
	public static int ProductId(string line)
	{
		var splitLine = line.Split(',');
		// Throws if the column is not an integer, or if the line has too few fields.
		return int.Parse(splitLine[2]);
	}

	public static string FeatureString(string line)
	{
		var splitLine = line.Split(',');
		// Lower-cased to match Checkout.FeatureString, which normalizes values the same way.
		return splitLine[4].ToLowerInvariant();
	}

	public static Guid ImsId(string line)
	{
		var splitLine = line.Split(',');
		return Guid.Parse(splitLine[5]);
	}

	public static string EndTime(string line)
	{
		var splitLine = line.Split(',');
		// Returns the raw end-time text without parsing it.
		return splitLine[18];
	}

	/// <summary>
	/// Logs the first 20 columns with labels, leaving out PartitionId, so the line must have at
	/// least 20 fields.
	/// </summary>
	public static void SaveOfflineLogInfoToLocalLog(string line)
	{
		var splitLine = line.Split(',');

		Logger.Trace(
			"Offline log info: " + Environment.NewLine +
			"UltimateID = {0}, PrincipalId = {1}, ProductID = {2}, UsageCountryISO = {3}, FeatureString = {4}, IMSUserId = {5}, " + Environment.NewLine +
			"MachineName = {6}, HostSID = {7}, Username = {8}, UserSID = {9}, PolicyID = {10}, " + Environment.NewLine +
			"VersionID = {11}, ProjectID = {12}, SessionID = {13}, LogVersion = {14}, PostingSource = {15}, " + Environment.NewLine +
			"UsageType = {16}, StartTime = {17}, EndTime = {18}, PostDate = {19}",
			splitLine[0], splitLine[1], splitLine[2], splitLine[3], splitLine[4], splitLine[5], splitLine[6], splitLine[7],
			splitLine[8], splitLine[9], splitLine[10], splitLine[11], splitLine[12], splitLine[13], splitLine[14], splitLine[15],
			splitLine[16], splitLine[17], splitLine[18], splitLine[19]);
	}
}
