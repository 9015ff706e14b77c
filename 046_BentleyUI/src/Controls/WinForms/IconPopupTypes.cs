using System;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// Which halves of an IconPopup are shown toggled on: none, the left (icon) half, the right (drop-down)
    /// half, or both.
    /// </summary>
    [Flags]
    public enum PopupToggleState
        {
        Neither = 0,
        Left = 1,
        Right = 2,
        Both = Left | Right
        }

    /// <summary>
    /// How an IconPopup shows its popup: as a popup over the icon, or dropped down below the control.
    /// </summary>
    public enum PresentationMode
        {
        IconPopup,
        DropDown,
        ColorTransTab
        }

    /// <summary>
    /// Handles the request of an IconToggle for its context popup menu.
    /// </summary>
    public delegate void PopupMenuRequested(object sender, PopupMenuRequestedEventArgs args);

    /// <summary>
    /// Direction in which a StretchingStackPanel stacks its children.
    /// </summary>
    public enum StackDirection
        {
        LeftToRight,
        TopToBottom
        }
    }
