namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Xml and All share the value 2, and Text and Tagged share 1, so those names are aliases and
    /// ToString may return either one.
    /// </summary>
    public enum TagExport
    {
        None = 0,
        Xml = 2,
        Text = 1,
        All = 2,
        Tagged = 1,
    }
}
