/*
 * Renders a suggestion title as a WPF TextBlock in which the part that matches the typed keywords
 * is set apart by font weight. Convert reads the keyword and title from a multi-binding, finds the
 * first case-insensitive match and splits the title around it. AddTextToTextBlockPart then appends
 * the pieces as Runs in order: text before the match and text after it in bold, the match itself
 * in normal weight.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace Bentley.Connect.Advisor.UI.Converters
{
    /// <summary>
    /// Apply different color to the matched suggestion results
    /// </summary>
    public class SuggestionTextStyleConverter : IMultiValueConverter
    {
        /// <summary>
        /// Convert method
        /// Converts suggestion title into a textblock
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values are read by position: index 0 must be the keyword binding and index 1 the
            // title binding; a value that is not a string becomes null through the `as` cast.
            string keywords = values[0] as string;
            string suggestionTitle = values[1] as string;

            TextBlock textBlock = new TextBlock();            
            textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            textBlock.Height = 17;
            textBlock.Padding = new System.Windows.Thickness(0);
            textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            textBlock.Margin = new System.Windows.Thickness(6, 0, 0, 0);
            // When either string is empty or null, or the title does not contain the keywords
            // ignoring case, the TextBlock is returned with no inlines.
            if (!string.IsNullOrEmpty(keywords) && !string.IsNullOrEmpty(suggestionTitle) && suggestionTitle.ToLower().Contains(keywords.ToLower()))
            {
                // Example: keywords "pla" and title "Place Line" give startIndex 0, so the pieces
                // are "", "Pla" and "ce Line"; the substrings come from the original title, so its
                // casing is kept.
                int startIndex = suggestionTitle.ToLower().IndexOf(keywords.ToLower());
                string textBeforeMatchedText = suggestionTitle.Substring(0, startIndex);
                string matchedText = suggestionTitle.Substring(startIndex, keywords.Length);
                string textAfterMatchedText = suggestionTitle.Substring(startIndex + keywords.Length);

                AddTextToTextBlockPart(textBlock, textBeforeMatchedText, true);
                // Order matters because Inlines are shown in the order added; an empty piece still
                // adds an empty Run.
                AddTextToTextBlockPart(textBlock, matchedText, false);
                AddTextToTextBlockPart(textBlock, textAfterMatchedText, true);
            }
            return textBlock;
        }

        /// <summary>
        /// Convert back method
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion is one-way only; any binding that writes back raises
            // NotSupportedException.
            throw new NotSupportedException();
        }

        private void AddTextToTextBlockPart(TextBlock textBlock, string text, bool isBold)
        {
            Run partialTextRun = new Run();
            partialTextRun.FontWeight = isBold ? FontWeights.Bold : FontWeights.Normal;
            partialTextRun.Text = text;
            // A null textBlock is skipped silently through the null-conditional operator.
            textBlock?.Inlines.Add(partialTextRun);
        }
    }
}
