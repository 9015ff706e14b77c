/*
 * Adds an attached property to WPF windows that chooses which title-bar buttons appear: minimize,
 * maximize and close with the system menu. It does this by editing the native window style bits
 * through the user32 functions GetWindowLong and SetWindowLong. Setting ControlBoxState runs a
 * change callback. That callback applies the style at once if the window is loaded. Otherwise it
 * hooks Loaded and applies the style then, reading the value back from a read-only cache property.
 * The cache property is written on every change and can be read through GetIsHiddenCloseButton.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Bentley.Connect.Project.UI.Helpers.Behavior
{
    public class WindowBehavior
    {
        #region ControlBoxState Attached Dependency Property

        /// <summary>
        /// GWL_STYLE is the index that GetWindowLong and SetWindowLong use to read and write the
        /// window's basic style word, and the three WS_ values are single bits within that word.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x00080000;
        private const int WS_MAXIMIZEBOX = 0x00010000;
        private const int WS_MINIMIZEBOX = 0x00020000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public enum ControlBoxButtonToShow
        {
            All,
            CloseOnly,
            MaximizeAndClose,
            NoButtons
        }

        static readonly Type OwnerType = typeof(WindowBehavior);

        //
        // Summary:
        //     Identifies the WindowBehavior.ControlBoxState attached
        //     property. This field is read-only.
        public static readonly DependencyProperty ControlBoxStateProperty =
            DependencyProperty.RegisterAttached("ControlBoxState", typeof(ControlBoxButtonToShow),
            OwnerType, new FrameworkPropertyMetadata(ControlBoxButtonToShow.All, ControlBoxStateChangedCallback));
        /// <summary>
        /// Holds the value from the most recent change callback on any window, because it is static
        /// and shared by all windows.
        /// </summary>
        private static ControlBoxButtonToShow val = ControlBoxButtonToShow.All;
        /// <summary>
        /// Reads the cached state rather than the static field, applies it, then removes itself
        /// from Loaded so that a later Loaded on the same window does not apply it again.
        /// </summary>
        private static readonly RoutedEventHandler UpdateControlBoxWhenLoadedDelegate = (sender, args) =>
        {
            if (!(sender is Window))
                return;
            var w = (Window)sender;
            var val = (ControlBoxButtonToShow)w.GetValue(ControlBoxStateCacheKey.DependencyProperty);
            UpateContorlBoxState(w, val);
            w.Loaded -= UpdateControlBoxWhenLoadedDelegate;

        };
        /// <summary>
        /// Registered with a private key, so only this class can write it (through
        /// SetControlBoxStateCache) while any caller can read it through
        /// ControlBoxStateCacheProperty.
        /// </summary>
        private static readonly DependencyPropertyKey ControlBoxStateCacheKey =
            DependencyProperty.RegisterAttachedReadOnly("ControlBoxStateCache", typeof(ControlBoxButtonToShow),
            OwnerType, new FrameworkPropertyMetadata(ControlBoxButtonToShow.All));

        public static readonly DependencyProperty ControlBoxStateCacheProperty =
            ControlBoxStateCacheKey.DependencyProperty;



        [AttachedPropertyBrowsableForType(typeof(Window))]
        public static ControlBoxButtonToShow GetControlBoxState(Window obj)
        {

            return (ControlBoxButtonToShow)obj.GetValue(ControlBoxStateProperty);
        }

        [AttachedPropertyBrowsableForType(typeof(Window))]
        public static void SetControlBoxState(Window obj, ControlBoxButtonToShow value)
        {
            obj.SetValue(ControlBoxStateProperty, value);
        }

        /// <summary>
        /// This function decides whether or not Close button should be shown or not
        /// </summary>
        private static void ControlBoxStateChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var w = d as Window;
            // Attaching the property to anything other than a Window is ignored.
            if (w == null)
                return;

            val = (ControlBoxButtonToShow)e.NewValue;
            // Before the window is loaded its native handle may not exist yet, so the style change
            // is deferred to the Loaded handler.
            if (!w.IsLoaded)
            {
                w.Loaded += UpdateControlBoxWhenLoadedDelegate;
            }
            else
            {
                UpateContorlBoxState(w, val);
            }
            // The cache is written after the handler is attached but before Loaded can fire, so
            // the deferred handler reads this value.
            SetControlBoxStateCache(w, val);

        }

        private static void UpateContorlBoxState(Window w, ControlBoxButtonToShow v)
        {
            // Each branch reads the current style, changes only the three button bits and writes
            // the result back, leaving the other style bits as they were.
            var hwnd = new WindowInteropHelper(w).Handle;
            if (v == ControlBoxButtonToShow.NoButtons)
            {
                // Without WS_SYSMENU the title bar shows no control box at all, including close,
                // whatever the minimize and maximize bits say.
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
            }
            else if (v == ControlBoxButtonToShow.CloseOnly)
            {
                // Example: a style holding all three bits loses 0x00020000 and 0x00010000 and
                // keeps 0x00080000, so only close remains.
                SetWindowLong(hwnd, GWL_STYLE, (GetWindowLong(hwnd, GWL_STYLE) & (~WS_MINIMIZEBOX) & ~WS_MAXIMIZEBOX) | WS_SYSMENU);
            }
            else if (v == ControlBoxButtonToShow.MaximizeAndClose)
            {
                SetWindowLong(hwnd, GWL_STYLE, (GetWindowLong(hwnd, GWL_STYLE) & (~WS_MINIMIZEBOX)) | WS_MAXIMIZEBOX | WS_SYSMENU);
            }
            else if (v == ControlBoxButtonToShow.All)
            {
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) | WS_MINIMIZEBOX | WS_MAXIMIZEBOX | WS_SYSMENU);
            }

        }
        #endregion

        #region IsHiddenCloseButtonCache Informational Read-Only Attached Dependency Property

        [AttachedPropertyBrowsableForType(typeof(Window))]
        public static ControlBoxButtonToShow GetIsHiddenCloseButton(Window obj)
        {
            return (ControlBoxButtonToShow)obj.GetValue(ControlBoxStateCacheProperty);
        }
        private static void SetControlBoxStateCache(Window obj, ControlBoxButtonToShow value)
        {
            obj.SetValue(ControlBoxStateCacheKey, value);
        }
        #endregion
    }
}
