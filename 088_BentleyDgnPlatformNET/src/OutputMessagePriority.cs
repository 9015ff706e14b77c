namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Message priorities; None is 0, and the rest run without gaps from 10 (Error) to 17 (Fatal).
    /// </summary>
    public enum OutputMessagePriority : int
    {
        None = 0,
        Error = 10,
        Warning = 11,
        Information = 12,
        Debug = 13,
        OldStyle = 14,
        TemporaryRight = 15,
        TemporaryLeft = 16,
        Fatal = 17
    }
}
