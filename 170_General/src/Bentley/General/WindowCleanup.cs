namespace Bentley.General {
  using System;
  using System.Security;
  using System.Drawing.Printing;
  using System.Runtime.InteropServices;
  using System.Security.Permissions;
  using System.Windows.Forms;

  /// <summary>
  /// Exportable typed for exceptions during WindowCleanup
  /// </summary>
  [Serializable()]
  public class WindowCleanupException : Exception {
    #region Constructors
    /// <summary>
    /// Constructor for runtime serialization
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    protected WindowCleanupException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context) { }

    /// <summary>
    /// Constructor with message and inner exception
    /// </summary>
    /// <param name="message">Message to be carried with exception</param>
    /// <param name="inner">Exception to be wrapped</param>
    public WindowCleanupException(string message, Exception inner) : base(message, inner) { }

    /// <summary>
    /// Creates an WindowCleanupException with the specified message.	
    /// </summary>
    public WindowCleanupException(string message) : base(message) { }

    /// <summary>
    /// Constructor
    /// </summary>
    public WindowCleanupException() { }
    #endregion
  }

  /// <summary>
  /// Utility to close all WinForms in an AppDomain
  /// </summary>
  public partial class WindowCleanup {
    #region Win32 Helpers
    // callback used to enumerate windows 
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe private delegate bool EnumWindowCallback(HWND__* hwnd, IntPtr lParam);

    // Import the `EnumChildWindows' function from the `User32' library.
    [DllImport("user32.dll", ExactSpelling = true)]
    unsafe static extern bool EnumChildWindows(HWND__* hwndParent, EnumWindowCallback lpEnumFunc, IntPtr lParam);

    // Import the `EnumWindows' function from the `User32' library.
    [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true)]
    static extern bool EnumWindows(EnumWindowCallback callback, IntPtr extraData);
    #endregion

    /// <summary>
    /// Defaults that match CloseFormsInCurrentDomain: only managed windows, on any thread.
    /// </summary>
    private static bool closeOnlyManaged = true;
    private static bool closeOnlyThisThread = false;

    /// <summary>
    /// Close Forms created in this (managed) domain
    /// </summary>
    public static void CloseFormsInCurrentDomain() { CloseWindows(true, false); }

    /// <summary>
    /// Handle of the first window that would not close, kept so the same window is not retried
    /// endlessly.
    /// </summary>
    unsafe private static HWND__* firstFailed2CloseHandle = null;
  } // class WindowCleanup
} // namespace
