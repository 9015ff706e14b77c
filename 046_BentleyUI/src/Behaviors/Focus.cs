/*
 * Moves keyboard focus to an element whenever it becomes visible, driven by an attached bool
 * property. Switching the property to true focuses the element at once if it is already visible
 * and subscribes to IsVisibleChanged. Switching it to false unsubscribes. Both the change callback
 * and the visibility handler go through UpdateFocus, which does nothing while the element is
 * hidden.
 */
using System.Windows;
using System.Windows.Input;

namespace Bentley.UI.Behaviors
    {
    public static class Focus
        {
        /// <summary>
        /// Defaults to false. WPF runs the callback only when the value actually changes, so each
        /// false-to-true switch adds the handler once and each true-to-false switch removes it.
        /// </summary>
        public static readonly DependencyProperty FocusWhenVisibleProperty =
            DependencyProperty.RegisterAttached ("FocusWhenVisible", typeof(bool), typeof (Focus),
                new PropertyMetadata (false, FocusWhenVisibleChanged));

        /// <summary>
        /// Only UIElements are handled, because IsVisibleChanged and keyboard focus both need one.
        /// </summary>
        private static void FocusWhenVisibleChanged (DependencyObject sender, DependencyPropertyChangedEventArgs e)
            {
            var uiElement = sender as UIElement;
            if (uiElement == null)
                {
                return;
                }

            var shouldFocus = GetFocusWhenVisible (uiElement);
            if (shouldFocus)
                {
                UpdateFocus (uiElement);
                // Subscribing keeps the behaviour alive after the first focus, so every later
                // hide-then-show cycle takes focus again.
                uiElement.IsVisibleChanged += UiElementOnIsVisibleChanged;
                }
            else
                {
                uiElement.IsVisibleChanged -= UiElementOnIsVisibleChanged;
                }
            }

        private static void UiElementOnIsVisibleChanged (object sender, DependencyPropertyChangedEventArgs e)
            {
            var uiElement = sender as UIElement;
            if (uiElement == null)
                {
                return;
                }
            // This runs on both show and hide transitions; UpdateFocus filters out the hidden
            // case.
            UpdateFocus (uiElement);
            }

        private static void UpdateFocus (UIElement uiElement)
            {
            if (!uiElement.IsVisible)
                {
                return;
                }
            // Uses the primary keyboard device, so the element gets real keyboard focus rather
            // than only logical focus within its focus scope.
            Keyboard.PrimaryDevice.Focus (uiElement);
            }

        public static void SetFocusWhenVisible (UIElement uiElement, bool value)
            {
            uiElement.SetValue (FocusWhenVisibleProperty, value);
            }

        public static bool GetFocusWhenVisible (UIElement uiElement)
            {
            return (bool)uiElement.GetValue (FocusWhenVisibleProperty);
            }
        }
    }
