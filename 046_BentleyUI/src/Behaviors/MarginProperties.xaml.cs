/*
 * Four attached string properties, Left, Right, Top and Bottom, each set one side of a
 * FrameworkElement's Margin from markup. Every change callback parses the new string as an
 * integer. On success it copies the current Margin, replaces that one side and assigns the struct
 * back, so the other three sides keep their values. A value that does not parse, such as "8.5" or
 * null, leaves the margin as it was. Targets that are not FrameworkElements are ignored. The sides
 * are independent, so any subset may be set, in any order.
 */
using System.Windows;

namespace Bentley.UI.Behaviors
    {
    public static class MarginProperties
        {
        #region Right

        /// <summary>
        /// Typed as string, so parsing happens in the callback. No default value is given, so the
        /// default is null and the callback first fires when a non-null string is assigned.
        /// </summary>
        public static readonly DependencyProperty RightProperty =
            DependencyProperty.RegisterAttached ("Right", typeof (string), typeof (MarginProperties),
                new UIPropertyMetadata (OnRightPropertyChanged));

        /// <summary>
        /// Gets the Right.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The right</returns>
        public static string GetRight (DependencyObject element)
            {
            return (string)element.GetValue (RightProperty);
            }

        /// <summary>
        /// Sets the Right.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetRight (DependencyObject element, string value)
            {
            element.SetValue (RightProperty, value);
            }

        /// <summary>
        /// Works from args.NewValue directly rather than reading the attached value back.
        /// </summary>
        private static void OnRightPropertyChanged (DependencyObject obj, DependencyPropertyChangedEventArgs args)
            {
            var frameworkElement = obj as FrameworkElement;
            if (frameworkElement != null)
                {
                int value;
                // int.TryParse uses the current culture and accepts a leading sign, so "-4" gives
                // a negative side and "8.5" is rejected outright rather than rounded.
                if (int.TryParse ((string)args.NewValue, out value))
                    {
                    // Thickness is a struct, so this is a copy; changing it alone would not touch
                    // the element, which is why it is assigned back below.
                    var margin = frameworkElement.Margin;
                    margin.Right = value;
                    // For example, Margin 1,2,3,4 with Right set to "10" becomes 1,2,10,4.
                    frameworkElement.Margin = margin;
                    }
                }
            }

        #endregion

        #region Left

        /// <summary>
        /// Same pattern as Right, but changes only Margin.Left.
        /// </summary>
        public static readonly DependencyProperty LeftProperty =
            DependencyProperty.RegisterAttached ("Left", typeof (string), typeof (MarginProperties),
                new UIPropertyMetadata (OnLeftPropertyChanged));

        /// <summary>
        /// Gets the Left.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The Left</returns>
        public static string GetLeft (DependencyObject element)
            {
            return (string)element.GetValue (LeftProperty);
            }

        /// <summary>
        /// Sets the Left.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetLeft (DependencyObject element, string value)
            {
            element.SetValue (LeftProperty, value);
            }

        /// <summary>
        /// Clearing the property passes null, which fails the parse, so the last applied left
        /// margin stays in place.
        /// </summary>
        private static void OnLeftPropertyChanged (DependencyObject obj, DependencyPropertyChangedEventArgs args)
            {
            var frameworkElement = obj as FrameworkElement;
            if (frameworkElement != null)
                {
                int value;
                if (int.TryParse ((string)args.NewValue, out value))
                    {
                    var margin = frameworkElement.Margin;
                    margin.Left = value;
                    frameworkElement.Margin = margin;
                    }
                }
            }

        #endregion

        #region Top

        /// <summary>
        /// Same pattern as Right, but changes only Margin.Top.
        /// </summary>
        public static readonly DependencyProperty TopProperty =
            DependencyProperty.RegisterAttached ("Top", typeof (string), typeof (MarginProperties),
                new UIPropertyMetadata (OnTopPropertyChanged));

        /// <summary>
        /// Gets the Top.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The Top</returns>
        public static string GetTop (DependencyObject element)
            {
            return (string)element.GetValue (TopProperty);
            }

        /// <summary>
        /// Sets the Top.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetTop (DependencyObject element, string value)
            {
            element.SetValue (TopProperty, value);
            }

        /// <summary>
        /// Only Top is replaced; Left, Right and Bottom come from the copied Thickness.
        /// </summary>
        private static void OnTopPropertyChanged (DependencyObject obj, DependencyPropertyChangedEventArgs args)
            {
            var frameworkElement = obj as FrameworkElement;
            if (frameworkElement != null)
                {
                int value;
                if (int.TryParse ((string)args.NewValue, out value))
                    {
                    var margin = frameworkElement.Margin;
                    margin.Top = value;
                    frameworkElement.Margin = margin;
                    }
                }
            }

        #endregion

        #region Bottom

        /// <summary>
        /// Same pattern as Right, but changes only Margin.Bottom.
        /// </summary>
        public static readonly DependencyProperty BottomProperty =
            DependencyProperty.RegisterAttached ("Bottom", typeof (string), typeof (MarginProperties),
                new UIPropertyMetadata (OnBottomPropertyChanged));

        /// <summary>
        /// Gets the Bottom.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The Bottom</returns>
        public static string GetBottom (DependencyObject element)
            {
            return (string)element.GetValue (BottomProperty);
            }

        /// <summary>
        /// Sets the Bottom.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetBottom (DependencyObject element, string value)
            {
            element.SetValue (BottomProperty, value);
            }

        /// <summary>
        /// Only Bottom is replaced; for example, Margin 1,2,3,4 with Bottom set to "0" becomes
        /// 1,2,3,0.
        /// </summary>
        private static void OnBottomPropertyChanged (DependencyObject obj, DependencyPropertyChangedEventArgs args)
            {
            var frameworkElement = obj as FrameworkElement;
            if (frameworkElement != null)
                {
                int value;
                if (int.TryParse ((string)args.NewValue, out value))
                    {
                    var margin = frameworkElement.Margin;
                    margin.Bottom = value;
                    frameworkElement.Margin = margin;
                    }
                }
            }

        #endregion
        }
    }
