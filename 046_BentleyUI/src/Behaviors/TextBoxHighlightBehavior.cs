/*
 * Rebuilds a TextBlock's Inlines so that every case-insensitive occurrence of HighlightText
 * becomes its own Run. That Run carries the chosen font weight and, where set, the foreground and
 * background brushes. All five attached properties share one change callback, so changing any of
 * them reruns the split with the current values of the others. The split uses TextBlock.Text as it
 * stands at that moment; changes to Text alone do not trigger a rebuild. Only TextBlock targets
 * are processed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Bentley.UI.Behaviors
    {
    public static class TextBoxHighlightBehavior
        {
        #region is highlighting enabled

        /// <summary>
        /// On by default. Setting it to false stops further rebuilds but leaves whatever Inlines
        /// the last rebuild produced.
        /// </summary>
        public static readonly DependencyProperty IsHighlightingEnabledProperty =
            DependencyProperty.RegisterAttached ("IsHighlightingEnabled", typeof (bool), typeof (TextBoxHighlightBehavior),
                new FrameworkPropertyMetadata (true, HighlightChangedCallback));

        public static bool GetIsHighlightingEnabled (DependencyObject obj)
            {
            return (bool)obj.GetValue (IsHighlightingEnabledProperty);
            }

        public static void SetIsHighlightingEnabled (DependencyObject obj, bool value)
            {
            obj.SetValue (IsHighlightingEnabledProperty, value);
            }

        #endregion

        #region highlight text

        /// <summary>
        /// Empty by default, which makes the callback write the plain text back as a single inline.
        /// </summary>
        public static readonly DependencyProperty HighlightTextProperty =
            DependencyProperty.RegisterAttached ("HighlightText", typeof (string), typeof (TextBoxHighlightBehavior),
                new FrameworkPropertyMetadata (string.Empty, HighlightChangedCallback));

        public static string GetHighlightText (DependencyObject obj)
            {
            return (string)obj.GetValue (HighlightTextProperty);
            }

        public static void SetHighlightText (DependencyObject obj, string value)
            {
            obj.SetValue (HighlightTextProperty, value);
            }

        #endregion

        #region highlight foreground

        /// <summary>
        /// When null, the highlighted Run keeps the foreground inherited from the TextBlock.
        /// </summary>
        public static readonly DependencyProperty HighlightForegroundProperty =
            DependencyProperty.RegisterAttached ("HighlightForeground", typeof (Brush), typeof (TextBoxHighlightBehavior),
                new FrameworkPropertyMetadata (null, HighlightChangedCallback));

        public static Brush GetHighlightForeground (DependencyObject obj)
            {
            return (Brush)obj.GetValue (HighlightForegroundProperty);
            }

        public static void SetHighlightForeground (DependencyObject obj, Brush value)
            {
            obj.SetValue (HighlightForegroundProperty, value);
            }

        #endregion

        #region highlight background

        /// <summary>
        /// When null, the highlighted Run gets no background of its own.
        /// </summary>
        public static readonly DependencyProperty HighlightBackgroundProperty =
            DependencyProperty.RegisterAttached ("HighlightBackground", typeof (Brush), typeof (TextBoxHighlightBehavior),
                new FrameworkPropertyMetadata (null, HighlightChangedCallback));

        public static Brush GetHighlightBackground (DependencyObject obj)
            {
            return (Brush)obj.GetValue (HighlightBackgroundProperty);
            }

        public static void SetHighlightBackground (DependencyObject obj, Brush value)
            {
            obj.SetValue (HighlightBackgroundProperty, value);
            }

        #endregion

        #region highlight font weight

        /// <summary>
        /// Normal by default, so matches look like the surrounding text unless a brush or another
        /// weight is set.
        /// </summary>
        public static readonly DependencyProperty HighlightFontWeightProperty =
            DependencyProperty.RegisterAttached ("HighlightFontWeight", typeof (FontWeight), typeof (TextBoxHighlightBehavior),
                new FrameworkPropertyMetadata (FontWeights.Normal, HighlightChangedCallback));

        public static FontWeight GetHighlightFontWeight (DependencyObject obj)
            {
            return (FontWeight)obj.GetValue (HighlightFontWeightProperty);
            }

        public static void SetHighlightFontWeight (DependencyObject obj, FontWeight value)
            {
            obj.SetValue (HighlightFontWeightProperty, value);
            }

        #endregion 

        /// <summary>
        /// Every highlight property routes here and triggers a full rebuild from the current Text.
        /// </summary>
        private static void HighlightChangedCallback (DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            var text = d as TextBlock;
            if (text == null)
                {
                return;
                }
            if (!GetIsHighlightingEnabled (text))
                {
                return;
                }
            var fullText = text.Text;
            var highlightText = GetHighlightText (text);
            // The text is read first; the Inlines are then cleared and rebuilt from that string.
            text.Inlines.Clear ();
            if (string.IsNullOrEmpty (fullText) || string.IsNullOrEmpty (highlightText))
                {
                // With nothing to match, the whole text goes back as one implicit Run; adding a
                // null string here is possible when Text is empty.
                text.Inlines.Add (fullText);
                return;
                }
            // Example: with "abcABC" and "bc", the first match is at 1, giving plain "a" and
            // highlighted "bc", and the search resumes at 3. The next match is at 4, giving plain
            // "A" and highlighted "BC" and resuming at 6. No further match is found, so an empty
            // tail Run is added.
            var posMove = highlightText.Length;
            var posStart = 0;
            var indexOf = fullText.IndexOf (highlightText, 0, StringComparison.CurrentCultureIgnoreCase);
            while (indexOf >= 0)
                {
                // This is the plain text between the previous match's end and this match; it is
                // empty when two matches are adjacent.
                text.Inlines.Add (new Run { Text = fullText.Substring (posStart, indexOf - posStart) });
                // The Run takes its text from fullText, so the original casing is kept even though
                // matching ignores case.
                var highlighted = new Run (fullText.Substring (indexOf, posMove))
                    {
                    FontWeight = GetHighlightFontWeight (text)
                    };
                var nextBrush = GetHighlightForeground (text);
                if (nextBrush != null)
                    {
                    highlighted.Foreground = nextBrush;
                    }
                nextBrush = GetHighlightBackground (text);
                if (nextBrush != null)
                    {
                    highlighted.Background = nextBrush;
                    }
                text.Inlines.Add (highlighted);
                // The search resumes after the match, so matches never overlap; "aaa" with "aa"
                // gives one highlight followed by a plain "a".
                posStart = indexOf + posMove;
                indexOf = fullText.IndexOf (highlightText, posStart, StringComparison.CurrentCultureIgnoreCase);
                }
            // The remainder after the last match, which may be empty.
            text.Inlines.Add (new Run { Text = fullText.Substring (posStart) });
            }
        }
    }
