/// <summary>
/// ActualRevision adds two constants, BaseRevision and RevisionDifference: 81744 + 30403 = 112147.
/// </summary>
internal class TfsRevisionInfo {

    public static int ActualRevision
    {
        get { return BaseRevision + RevisionDifference; }
    }

    public static int BaseRevision
    {
        get { return 81744; }
    }

    public static int RevisionDifference
    {
        get { return 30403; }
    }
}
