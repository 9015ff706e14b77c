/*
 * Defines an attached bool property, Close. Setting it to true, for example through a binding,
 * closes the Window it is set on, or the Window that hosts the element.
 */
using System.Windows;

namespace Bentley.Connect.Client
{
    public static class CloseWindowBehavior
    {
        public static readonly DependencyProperty CloseProperty =
           DependencyProperty.RegisterAttached("Close", typeof(bool), typeof(CloseWindowBehavior),
              new UIPropertyMetadata(false, OnClose));

        public static void SetClose(DependencyObject target, bool value)
        {
            target.SetValue(CloseProperty, value);
        }
        public static bool GetClose(DependencyObject target)
        {
            return (bool)target.GetValue(CloseProperty);
        }

        static void OnClose(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // WPF calls this only when the value changes, so a value that is already true must go
            // back to false before it can close a window again; elements not hosted in any window
            // are ignored.
            if (e.NewValue is bool && (bool)e.NewValue == true)
            {
                Window win = GetWindow(sender);
                if (win != null)
                    win.Close();
            }
        }

        static Window GetWindow(DependencyObject sender)
        {
            Window window = null;
            if (sender is Window)
                window = (Window)sender;
            if (window == null)
                window = Window.GetWindow(sender);
            return window;
        }
    }
}
