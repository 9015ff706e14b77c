/*
 * An attached string property named Text, defaulting to null and with no change callback. It only
 * stores a value on any DependencyObject for bindings, triggers or styles to read.
 */
using System.Windows;

namespace Bentley.UI.Behaviors
    {
    public class TextBehavior
        {
        public static DependencyProperty TextProperty = DependencyProperty.RegisterAttached ("Text", typeof (string), typeof (TextBehavior), new PropertyMetadata (null));

        public static string GetText (DependencyObject target)
            {
            return (string)target.GetValue (TextProperty);
            }

        public static void SetText (DependencyObject target, string value)
            {
            target.SetValue (TextProperty, value);
            }
        }
    }
