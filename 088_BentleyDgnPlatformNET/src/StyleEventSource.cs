namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// What triggered a style event: Action 0, Undo 1, Redo 2, Invalid -1.
    /// </summary>
    public enum StyleEventSource
    {
        Action = 0,
        Redo = 2,
        Undo = 1,
        Invalid = -1,
    }
}
