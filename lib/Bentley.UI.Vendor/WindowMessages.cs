namespace Bentley.UI.Controls.WinForms.Enums
{
    /// <summary>The Win32 window messages that controls built on this library handle in WndProc.</summary>
    public enum WindowMessages
    {
        Paint = 0x000F,
        MouseMove = 0x0200,
    }
}
