namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Nesting mode for reference attachments: None 0, Copy 1, Display 2.
    /// </summary>
    public enum RefAttachNestMode
    {
        None = 0,
        Display = 2,
        Copy = 1,
    }
}
