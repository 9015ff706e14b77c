/*
 * Lets XAML choose which caption buttons a WPF Window shows by editing the native window style
 * bits through user32 GetWindowLong/SetWindowLong. Setting the attached ControlBoxState property
 * runs ControlBoxStateChangedCallback. If the window is already loaded, the callback applies the
 * style at once. Otherwise it subscribes a one-shot Loaded handler that applies the value held by
 * the window at that time. Each change is also copied into a read-only ControlBoxStateCache
 * property, which GetIsHiddenCloseButton reads.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Bentley.Connect.Advisor.UI.Helpers.Behavior
{
    public class WindowBehavior
    {
        // Signatures for unmanaged calls
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// GWL_STYLE selects the window style word; the WS_ values are single bits in it that
        /// UpateControlBoxState sets or clears.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x00080000;
        private const int WS_MAXIMIZEBOX = 0x00010000;
        private const int WS_MINIMIZEBOX = 0x00020000;

        private static readonly Type OwnerType = typeof(WindowBehavior);

        /// <summary>
        /// Shared by every window: it holds the latest value passed through the change callback for
        /// any window.
        /// </summary>
        private static ControlBoxButtonToShow val = ControlBoxButtonToShow.All;
        /// <summary>
        /// The callback runs only when the effective value changes, so setting All on a window
        /// still at the All default applies no style change.
        /// </summary>
        public static readonly DependencyProperty ControlBoxStateProperty =
            DependencyProperty.RegisterAttached(
                "ControlBoxState",
                typeof(ControlBoxButtonToShow),
                OwnerType,
                new FrameworkPropertyMetadata(ControlBoxButtonToShow.All, new PropertyChangedCallback(ControlBoxStateChangedCallback)));

        /// <summary>
        /// Runs once per subscription and then detaches, so later Loaded events do not reapply it.
        /// It applies the window's own current ControlBoxState value.
        /// </summary>
        private static readonly RoutedEventHandler UpdateControlBoxWhenLoadedDelegate =
            new RoutedEventHandler((sender, args) =>
            {
                if (!(sender is Window))
                {
                    return;
                }
                UpateControlBoxState((Window)sender, GetControlBoxState((Window)sender));
                ((Window)sender).Loaded -= UpdateControlBoxWhenLoadedDelegate;
            });

        /// <summary>
        /// Registered read-only, so only code holding this key (SetControlBoxStateCache) can write
        /// it.
        /// </summary>
        private static readonly DependencyPropertyKey ControlBoxStateCacheKey =
            DependencyProperty.RegisterAttachedReadOnly(
                "ControlBoxStateCache",
                typeof(ControlBoxButtonToShow),
                OwnerType,
                new FrameworkPropertyMetadata(ControlBoxButtonToShow.All));

        public static readonly DependencyProperty ControlBoxStateCacheProperty = ControlBoxStateCacheKey.DependencyProperty;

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

        private static void ControlBoxStateChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Window window = d as Window;
            if (window == null) { return; }
            val = (ControlBoxButtonToShow)e.NewValue;
            // Before Loaded the native handle may not exist yet, so the style edit waits for the
            // Loaded event. Each change made before loading adds another subscription; each one
            // applies the then-current value and removes itself.
            if (!window.IsLoaded)
            {
                window.Loaded += UpdateControlBoxWhenLoadedDelegate;
            }
            else
            {
                UpateControlBoxState(window, val);
            }
            // The cache is updated in both branches, so it can reflect a value whose style change
            // is still waiting for Loaded.
            SetControlBoxStateCache(window, val);
        }

        private static void UpateControlBoxState(Window w, ControlBoxButtonToShow v)
        {
            // Each branch reads the current style and changes only the caption-button bits,
            // keeping every other style bit.
            IntPtr hwnd = new WindowInteropHelper(w).Handle;
            if (v == ControlBoxButtonToShow.NoButtons)
            {
                // Clearing WS_SYSMENU removes the system menu, which also hides the minimize,
                // maximize and close buttons; the min/max bits are left as they were.
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
            }
            else if (v == ControlBoxButtonToShow.CloseOnly)
            {
                // & binds tighter than |, so both boxes are cleared before WS_SYSMENU is set;
                // 0x00CF0000 becomes 0x00CC0000.
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_MINIMIZEBOX & ~WS_MAXIMIZEBOX | WS_SYSMENU);
            }
            else if (v == ControlBoxButtonToShow.MaximizeAndClose)
            {
                // The parentheses match the precedence: minimize is cleared first, then maximize
                // and the system menu are set.
                SetWindowLong(hwnd, GWL_STYLE, (GetWindowLong(hwnd, GWL_STYLE) & ~WS_MINIMIZEBOX) | WS_MAXIMIZEBOX | WS_SYSMENU);
            }
            else if (v == ControlBoxButtonToShow.All)
            {
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) | WS_MINIMIZEBOX | WS_MAXIMIZEBOX | WS_SYSMENU);
            }
        }

        /// <summary>
        /// Reads the cache property rather than ControlBoxState itself, so it returns the last
        /// value passed through the change callback.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(Window))]
        public static ControlBoxButtonToShow GetIsHiddenCloseButton(Window obj)
        {
            return (ControlBoxButtonToShow)obj.GetValue(ControlBoxStateCacheProperty);
        }

        private static void SetControlBoxStateCache(Window obj, ControlBoxButtonToShow value)
        {
            obj.SetValue(ControlBoxStateCacheKey, value);
        }

        public enum ControlBoxButtonToShow
        {
            /// <summary>
            /// First member, so it is 0 and matches both properties' default.
            /// </summary>
            All,
            CloseOnly,
            MaximizeAndClose,
            NoButtons
        }
    }
}
