/*
 * Holds process-wide font defaults in static fields that callers can set. Until a value is set,
 * the FontFamily and FontSize getters read the matching value from a newly created Button. Nothing
 * is cached on that fallback path, so every read of an unset default builds a new Button. Because
 * Button is a WPF control, those reads must run on an STA thread. The fields are shared by all
 * callers, with no locking.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Bentley.UI.Controls.Wpf
    {
    /// <summary>
    /// A helper class for handling default values on controls
    /// </summary>
    public static class ControlDefaults
        {
        /// <summary>
        /// Null means unset, so assigning null through FontFamily brings back the Button fallback.
        /// </summary>
        static FontFamily s_defaultFontFamily;
        /// <summary>
        /// Zero marks the size as unset, so 0.0 can never be stored as a real default; setting 0
        /// makes the getter return the Button's size again.
        /// </summary>
        static double s_defaultFontSize;
        static FontStretch s_defaultFontStretch;
        static FontStyle s_defaultFontStyle;
        static FontWeight s_defaultFontWeight;

        /// <summary>
        /// Gets or sets the default font family.
        /// </summary>
        public static FontFamily FontFamily
            {
            get
                {
                if (null != s_defaultFontFamily)
                    return s_defaultFontFamily;

                // The Button is created only to read its FontFamily and is not kept, so the value
                // it reports at the time of the call is returned.
                Button btn = new Button();
                return btn.FontFamily;
                }

            set
                {
                // The inequality test only skips writes that change nothing, so the effect is the
                // same as a plain assignment.
                if (s_defaultFontFamily != value)
                    s_defaultFontFamily = value;
                }
            }

        /// <summary>
        /// Gets or sets the default font size.
        /// </summary>
        public static double FontSize
            {
            get
                {
                if (0.0 != s_defaultFontSize)
                    return s_defaultFontSize;
                // As with FontFamily, a new Button is built on each read while no size has been
                // set.
                Button btn = new Button();
                return btn.FontSize;
                }

            set
                {
                if (s_defaultFontSize != value)
                    s_defaultFontSize = value;
                }
            }

        /// <summary>
        /// Gets or sets the default font stretch.
        /// </summary>
        public static FontStretch FontStretch
            {
            get
                {
                if (null != s_defaultFontStretch)
                    return s_defaultFontStretch;
                Button btn = new Button();
                return btn.FontStretch;
                }

            set
                {
                if (s_defaultFontStretch != value)
                    s_defaultFontStretch = value;
                }
            }

        /// <summary>
        /// Gets or sets the default font style.
        /// </summary>
        public static FontStyle FontStyle
            {
            get
                {
                if (null != s_defaultFontStyle)
                    return s_defaultFontStyle;
                Button btn = new Button();
                return btn.FontStyle;
                }

            set
                {
                if (s_defaultFontStyle != value)
                    s_defaultFontStyle = value;
                }
            }

        /// <summary>
        /// Gets or sets the default font weight.
        /// </summary>
        public static FontWeight FontWeight
            {
            get
                {
                if (null != s_defaultFontWeight)
                    return s_defaultFontWeight;
                Button btn = new Button();
                return btn.FontWeight;
                }

            set
                {
                if (s_defaultFontWeight != value)
                    s_defaultFontWeight = value;
                }
            }
        }
    }
