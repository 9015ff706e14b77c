/// <summary>
/// Exposes a revision number computed as the sum of two fixed constants.
/// </summary>
class TfsRevisionInfo
{
	public static int ActualRevision => BaseRevision + RevisionDifference;
	public static int BaseRevision => 81744;
	public static int RevisionDifference => 30403;
}
