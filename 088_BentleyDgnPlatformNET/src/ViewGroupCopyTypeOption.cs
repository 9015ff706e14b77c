namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// View group copy type; -1 keeps the source's type, 0 makes it transient, 1 permanent.
    /// </summary>
    public enum ViewGroupCopyTypeOption
    {
        SourceType = -1,
        MakeTransient = 0,
        MakePermanent = 1
    }
}
