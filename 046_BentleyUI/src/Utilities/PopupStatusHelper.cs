namespace Bentley.UI.Utilities
{
  /// <summary>
  /// Provides static properties for objects to query the status
  /// of any popups that might have focus.
  /// </summary>
  public static class PopupStatusHelper
  {
    /// <summary>
    /// This is a count rather than a flag, so overlapping popups keep IsPopupOpen true until each
    /// one has reported closed.
    /// </summary>
    private static int s_popupOpen;

    /// <summary>
    /// Gets or sets a value indicating whether the popup has the
    /// potential to steal focus.
    /// </summary>
    /// <value><c>true</c> if the popup is open; <c>false</c> otherwise.</value>
    public static bool IsPopupOpen
    {
      get
      {
        // Any positive count means at least one popup is open.
        return s_popupOpen > 0;
      }
      set
      {
        if (value)
        {
          s_popupOpen++;
        }
        else
        {
          s_popupOpen--;
          // Extra "closed" reports are clamped at zero. Otherwise an unmatched close would hide
          // the next popup that opens.
          if (s_popupOpen < 0)
            s_popupOpen = 0;
        }
      }
    }
  }
}
