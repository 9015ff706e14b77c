/*
 * Attached properties restrict a TextBox to integer or decimal input, with optional minimum and
 * maximum limits. Setting Mask to anything other than Any hooks the text-input, key-down and paste
 * handlers. Each change to Mask, a limit or IgnoreOutOfRangeValues re-runs ValidateTextBox on the
 * current text. Typed characters are screened by IsSymbolValid, then TextBox_PreviewTextInput
 * builds the new text itself, tracking the caret, parsing the result, checking it against the
 * limits and stripping leading zeros. Pasted or re-validated text goes through ValidateValue,
 * which clamps to the limits rather than rejecting.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Bentley.UI.Behaviors
    {
    public static class TextBoxMaskBehavior
        {
        #region minimum and maximum limit validation

        /// <summary>
        /// The default of NaN means no lower bound, because ValidateLimits skips a NaN limit.
        /// </summary>
        public static readonly DependencyProperty MinimumValueProperty =
            DependencyProperty.RegisterAttached ("MinimumValue", typeof (double), typeof (TextBoxMaskBehavior),
                new FrameworkPropertyMetadata (double.NaN, MinimumValueChangedCallback));

        public static double GetMinimumValue (DependencyObject obj)
            {
            return (double)obj.GetValue (MinimumValueProperty);
            }

        public static void SetMinimumValue (DependencyObject obj, double value)
            {
            obj.SetValue (MinimumValueProperty, value);
            }

        /// <summary>
        /// A new limit is applied at once: with an Integer or Decimal mask, text already in the box
        /// is clamped to it.
        /// </summary>
        private static void MinimumValueChangedCallback (DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            var _this = d as TextBox;
            ValidateTextBox (_this);
            }

        /// <summary>
        /// The default of NaN means no upper bound, the same way as for MinimumValue.
        /// </summary>
        public static readonly DependencyProperty MaximumValueProperty =
            DependencyProperty.RegisterAttached ("MaximumValue", typeof (double), typeof (TextBoxMaskBehavior),
                new FrameworkPropertyMetadata (double.NaN, MaximumValueChangedCallback));

        public static double GetMaximumValue (DependencyObject obj)
            {
            return (double)obj.GetValue (MaximumValueProperty);
            }

        public static void SetMaximumValue (DependencyObject obj, double value)
            {
            obj.SetValue (MaximumValueProperty, value);
            }

        private static void MaximumValueChangedCallback (DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            var _this = d as TextBox;
            ValidateTextBox (_this);
            }

        #endregion

        #region text mask

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.RegisterAttached ("Mask", typeof (MaskType), typeof (TextBoxMaskBehavior),
                new FrameworkPropertyMetadata (MaskChangedCallback));

        public static MaskType GetMask (DependencyObject obj)
            {
            return (MaskType)obj.GetValue (MaskProperty);
            }

        public static void SetMask (DependencyObject obj, MaskType value)
            {
            obj.SetValue (MaskProperty, value);
            }

        private static void MaskChangedCallback (DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            // Handlers are removed before they are added again, so setting Mask more than once
            // never subscribes them twice. Removing a handler that was never added does nothing.
            if (d is TextBox)
                {
                (d as TextBox).PreviewTextInput -= TextBox_PreviewTextInput;
                (d as TextBox).PreviewKeyDown -= TextBox_PreviewKeyDown;
                DataObject.RemovePastingHandler (d as TextBox, TextBoxPastingEventHandler);
                }

            var _this = d as TextBox;
            if (_this == null)
                {
                return;
                }

            // With MaskType.Any the handlers stay removed, so the box accepts input as normal.
            if ((MaskType)e.NewValue != MaskType.Any)
                {
                _this.PreviewTextInput += TextBox_PreviewTextInput;
                _this.PreviewKeyDown += TextBox_PreviewKeyDown;
                DataObject.AddPastingHandler (_this, TextBoxPastingEventHandler);
                }

            ValidateTextBox (_this);
            }

        #endregion

        #region ignore out of range values

        /// <summary>
        /// The default of true makes a keystroke that would go out of range revert the text instead
        /// of replacing it with the limit. This only affects typing; pasting and ValidateTextBox
        /// always clamp.
        /// </summary>
        public static readonly DependencyProperty IgnoreOutOfRangeValuesProperty =
            DependencyProperty.RegisterAttached ("IgnoreOutOfRangeValues", typeof (bool), typeof (TextBoxMaskBehavior),
                new FrameworkPropertyMetadata (true, IgnoreOutOfRangeValuesChangedCallback));

        public static bool GetIgnoreOutOfRangeValues (DependencyObject obj)
            {
            return (bool)obj.GetValue (IgnoreOutOfRangeValuesProperty);
            }

        public static void SetIgnoreOutOfRangeValues (DependencyObject obj, bool value)
            {
            obj.SetValue (IgnoreOutOfRangeValuesProperty, value);
            }

        private static void IgnoreOutOfRangeValuesChangedCallback (DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            var _this = d as TextBox;
            ValidateTextBox (_this);
            }

        #endregion

        #region private - validation

        /// <summary>
        /// Empty or unparsable text becomes empty. For example, with an Integer mask and a maximum
        /// of 10, the text "25" becomes "10".
        /// </summary>
        private static void ValidateTextBox (TextBox _this)
            {
            if (GetMask (_this) != MaskType.Any)
                {
                _this.Text = ValidateValue (GetMask (_this), _this.Text, GetMinimumValue (_this), GetMaximumValue (_this));
                }
            }

        /// <summary>
        /// The default paste is always cancelled, so a valid paste replaces the whole text instead
        /// of inserting at the caret. If the pasted data is missing or does not parse, the text
        /// stays as it was.
        /// </summary>
        private static void TextBoxPastingEventHandler (object sender, DataObjectPastingEventArgs e)
            {
            var _this = sender as TextBox;
            var str = e.DataObject.GetData (typeof (string)) as string;
            str = ValidateValue (GetMask (_this), str, GetMinimumValue (_this), GetMaximumValue (_this));
            if (!string.IsNullOrEmpty (str))
                {
                _this.Text = str;
                }
            e.CancelCommand ();
            e.Handled = true;
            }

        private static void TextBox_PreviewTextInput (object sender, TextCompositionEventArgs e)
            {
            var _this = sender as TextBox;
            var isValid = IsSymbolValid (_this, e.Text);
            // A rejected symbol is swallowed here. An accepted one is also marked handled at the
            // end, because the new text is written by this method.
            e.Handled = !isValid;
            if (isValid)
                {
                var currentIndex = _this.CaretIndex;
                var newText = _this.Text;
                // The text before the keystroke is kept so an out-of-range result can be reverted
                // to it.
                var prevText = _this.Text;
                var overrideCalculations = false;
                var selectionLength = 0;
                // A selection is deleted first and the caret moves to its start, the same as
                // typing over a selection.
                if (_this.SelectionLength > 0)
                    {
                    newText = newText.Substring (0, _this.SelectionStart) + newText.Substring (_this.SelectionStart + _this.SelectionLength);
                    currentIndex = _this.SelectionStart;
                    }
                // Every existing decimal separator is removed, with the caret shifted left for
                // each one before it. The inserted separator is then the only one in the text.
                if (e.Text == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                    {
                    while (true)
                        {
                        var index = newText.IndexOf (NumberFormatInfo.CurrentInfo.NumberDecimalSeparator,
                            StringComparison.CurrentCulture);
                        if (index == -1)
                            {
                            break;
                            }
                        newText = newText.Substring (0, index) + newText.Substring (index + 1);
                        if (currentIndex > index)
                            {
                            currentIndex--;
                            }
                        }
                    // A separator typed at the very start, or straight after a leading negative
                    // sign, gets a "0" before it so the number begins with a digit.
                    if (currentIndex == 0)
                        {
                        newText = "0" + newText;
                        currentIndex++;
                        }
                    else if (currentIndex == 1 && (string.Empty + newText[0]) == NumberFormatInfo.CurrentInfo.NegativeSign)
                        {
                        newText = NumberFormatInfo.CurrentInfo.NegativeSign + "0" + newText.Substring (1);
                        currentIndex++;
                        }
                    // A separator at the end appends a separator and "0", then selects that "0" so
                    // the next digit replaces it. For example, "12" becomes "12.0" with the caret
                    // at 3 and one character selected.
                    if (currentIndex == newText.Length)
                        {
                        selectionLength = 1;
                        overrideCalculations = true;
                        newText = newText + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "0";
                        ++currentIndex;
                        }
                    }
                else if (e.Text == NumberFormatInfo.CurrentInfo.NegativeSign)
                    {
                    // The negative sign toggles: if one is present it is removed and the caret
                    // moves back, otherwise it is put in front and the caret moves forward. For
                    // example, "5" becomes "-5".
                    overrideCalculations = true;
                    if (_this.Text.Contains (NumberFormatInfo.CurrentInfo.NegativeSign))
                        {
                        newText = newText.Replace (NumberFormatInfo.CurrentInfo.NegativeSign, string.Empty);
                        if (currentIndex != 0)
                            {
                            currentIndex--;
                            }
                        }
                    else
                        {
                        newText = NumberFormatInfo.CurrentInfo.NegativeSign + _this.Text;
                        currentIndex++;
                        }
                    }
                // For an ordinary character, it is inserted at the caret and the caret moves past
                // it.
                if (!overrideCalculations)
                    {
                    newText = newText.Substring (0, currentIndex) + e.Text +
                              (currentIndex < _this.Text.Length ? newText.Substring (currentIndex) : string.Empty);
                    ++currentIndex;
                    }
                double result;
                if (double.TryParse (newText, out result))
                    {
                    var limit = ValidateLimits (GetMinimumValue (_this), GetMaximumValue (_this), result);
                    // For an out-of-range value, the text either reverts or becomes the limit. For
                    // example, with a maximum of 100, typing "5" after "20" gives 205, which
                    // either reverts to "20" or becomes "100".
                    if (result != limit)
                        {
                        if (GetIgnoreOutOfRangeValues (_this))
                            {
                            newText = prevText;
                            }
                        else
                            {
                            newText = limit.ToString (CultureInfo.CurrentCulture);
                            }
                        }
                    else if (result == 0 && !newText.Contains (NumberFormatInfo.CurrentInfo.NumberDecimalSeparator))
                        {
                        // A zero value with no separator collapses to "0". For example, "-0" or
                        // "00" becomes "0".
                        newText = "0";
                        }
                    }
                else
                    {
                    // A lone negative sign cannot parse. It is cleared when the minimum is zero or
                    // more. Otherwise, including when there is no minimum (a NaN minimum fails the
                    // >= test), any unparsable result is replaced by the sign alone so the user
                    // can go on typing a negative number.
                    if (newText == NumberFormatInfo.CurrentInfo.NegativeSign && GetMinimumValue (_this) >= 0)
                        {
                        newText = string.Empty;
                        }
                    else
                        {
                        newText = NumberFormatInfo.CurrentInfo.NegativeSign;
                        }
                    }
                // Leading zeros are stripped unless the next character is the separator, and the
                // caret moves left with them. For example, "007" becomes "7", but "0.5" is kept.
                while (newText.Length > 1 && newText[0] == '0' && (string.Empty + newText[1]) != NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                    {
                    newText = newText.Substring (1);
                    if (currentIndex > 0)
                        {
                        --currentIndex;
                        }
                    }
                // The same stripping is applied after a negative sign. For example, "-05" becomes
                // "-5".
                while (newText.Length > 2 && (string.Empty + newText[0]) == NumberFormatInfo.CurrentInfo.NegativeSign && newText[1] == '0' &&
                       (string.Empty + newText[2]) != NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                    {
                    newText = NumberFormatInfo.CurrentInfo.NegativeSign + newText.Substring (2);
                    if (currentIndex > 1)
                        {
                        --currentIndex;
                        }
                    }
                // After a revert or a replacement by the limit, the caret can be past the end of
                // the shorter text, so it is clamped.
                if (currentIndex > newText.Length)
                    {
                    currentIndex = newText.Length;
                    }
                _this.Text = newText;
                _this.CaretIndex = currentIndex;
                _this.SelectionStart = currentIndex;
                _this.SelectionLength = selectionLength;
                e.Handled = true;
                }
            }

        private static void TextBox_PreviewKeyDown (object sender, KeyEventArgs e)
            {
            //ban spaces
            if (e.Key == Key.Space)
                {
                // A Space key press is blocked at key level, separately from the character filter
                // in IsSymbolValid.
                e.Handled = true;
                }
            }

        /// <summary>
        /// The text is trimmed and parsed for the mask, then clamped to the limits. For example,
        /// with an Integer mask and a minimum of 1, "  -3 " becomes "1". "12.5" fails int.TryParse
        /// under an Integer mask, so it becomes empty. Text for any other mask comes back trimmed.
        /// </summary>
        private static string ValidateValue (MaskType mask, string value, double min, double max)
            {
            if (string.IsNullOrEmpty (value))
                {
                return string.Empty;
                }
            value = value.Trim ();
            switch (mask)
                {
                case MaskType.Integer:
                    {
                    int result;
                    if (int.TryParse (value, out result))
                        {
                        result = (int)ValidateLimits (min, max, result);
                        return result.ToString (CultureInfo.CurrentCulture);
                        }
                    return string.Empty;
                    }
                case MaskType.Decimal:
                    {
                    double result;
                    if (double.TryParse (value, out result))
                        {
                        result = ValidateLimits (min, max, result);
                        return result.ToString (CultureInfo.CurrentCulture);
                        }
                    return string.Empty;
                    }
                }
            return value;
            }

        /// <summary>
        /// The minimum is checked first, so if it is greater than the maximum, values below the
        /// minimum return the minimum. For example, with limits 0 and 100: -5 gives 0, 150 gives
        /// 100 and 42 stays 42.
        /// </summary>
        private static double ValidateLimits (double min, double max, double value)
            {
            if (!min.Equals (double.NaN) && value < min)
                {
                return min;
                }
            if (!max.Equals (double.NaN) && value > max)
                {
                return max;
                }
            return value;
            }

        private static bool IsSymbolValid (TextBox textBox, string str)
            {
            var mask = GetMask (textBox);
            switch (mask)
                {
                case MaskType.Any:
                    return true;
                case MaskType.Integer:
                    {
                    // NaN compares false, so an Integer box with no MinimumValue never accepts the
                    // negative sign.
                    if (str == NumberFormatInfo.CurrentInfo.NegativeSign && GetMinimumValue (textBox) < 0)
                        {
                        return true;
                        }
                    break;
                    }
                case MaskType.Decimal:
                    {
                    // A Decimal box accepts the separator and the sign whatever its limits, and
                    // TextBox_PreviewTextInput handles where they go.
                    if (str == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator || str == NumberFormatInfo.CurrentInfo.NegativeSign)
                        {
                        return true;
                        }
                    break;
                    }
                }
            // Apart from those symbols, every character must pass char.IsDigit. An empty string
            // passes because the loop never runs.
            if (mask.Equals (MaskType.Integer) || mask.Equals (MaskType.Decimal))
                {
                foreach (var chr in str)
                    {
                    if (!char.IsDigit (chr))
                        {
                        return false;
                        }
                    }
                return true;
                }
            // A mask value not handled above accepts nothing.
            return false;
            }

        #endregion
        }
    }
