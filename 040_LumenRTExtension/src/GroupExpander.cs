/*
 * Defines a content control whose visible parts come from a style keyed to its own type; the class
 * itself holds only string settings for that template. Thirteen string dependency properties, each
 * defaulting to an empty string, carry several kinds of setting. These are the header texts, the
 * More and Less labels, two helper texts with their visibilities, and the text, tooltip, enabled
 * state, cursor and visibility of a configure element. No property has change callbacks or
 * coercion, so all behaviour lives in the template and its bindings.
 */
using System.Windows;
using System.Windows.Controls;

namespace LumenRTExtension
{
    public class GroupExpander : ContentControl
    {
        #region Public properties

        /// <summary>
        /// Registered under the name "Header" with this class as owner; XAML and bindings address
        /// the property by this registered name, so it must match the CLR wrapper below.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
           "Header",
           typeof(string),
           typeof(GroupExpander),
           new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty SubHeaderProperty = DependencyProperty.Register(
           "SubHeader",
           typeof(string),
           typeof(GroupExpander),
           new PropertyMetadata(string.Empty));

        /// <summary>
        /// Text for the expand and collapse affordances. The class keeps no expanded state itself,
        /// so choosing between More and Less is up to the template.
        /// </summary>
        public static readonly DependencyProperty MoreProperty = DependencyProperty.Register(
            "More",
            typeof(string),
            typeof(GroupExpander),
            new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty LessProperty = DependencyProperty.Register(
            "Less",
            typeof(string),
            typeof(GroupExpander),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// Helper1 and Helper2 are independent text slots, each with its own visibility string.
        /// </summary>
        public static readonly DependencyProperty Helper1Property = DependencyProperty.Register(
            "Helper1",
            typeof(string),
            typeof(GroupExpander),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// Typed as string rather than Visibility, so values arrive as text such as "Collapsed";
        /// this class never converts them.
        /// </summary>
        public static readonly DependencyProperty Helper1VisibilityProperty = DependencyProperty.Register(
            "Helper1Visibility",
            typeof(string),
            typeof(GroupExpander),
            new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty Helper2Property = DependencyProperty.Register(
            "Helper2",
            typeof(string),
            typeof(GroupExpander),
            new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty Helper2VisibilityProperty = DependencyProperty.Register(
            "Helper2Visibility",
            typeof(string),
            typeof(GroupExpander),
            new PropertyMetadata(string.Empty));
        
        /// <summary>
        /// The five Configure* properties describe one configure element in the template. They are
        /// registered in a compact form but behave like the ones above.
        /// </summary>
        public static readonly DependencyProperty ConfigureContentProperty =
            DependencyProperty.Register("ConfigureContent", typeof(string), typeof(GroupExpander),
            new PropertyMetadata(string.Empty));
                           
        public static readonly DependencyProperty ConfigureToolTipProperty =
            DependencyProperty.Register("ConfigureToolTip", typeof(string), typeof(GroupExpander),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// Also a string, not a bool, and ConfigureCursor below is a string rather than a Cursor;
        /// the empty-string default is what the template sees when nothing is set.
        /// </summary>
        public static readonly DependencyProperty ConfigureIsEnabledProperty =
            DependencyProperty.Register("ConfigureIsEnabled", typeof(string), typeof(GroupExpander),
            new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ConfigureCursorProperty =
            DependencyProperty.Register("ConfigureCursor", typeof(string), typeof(GroupExpander),
            new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ConfigureVisibilityProperty =
            DependencyProperty.Register("ConfigureVisibility", typeof(string), typeof(GroupExpander),
            new PropertyMetadata(string.Empty));

        public string Header
        {
            // WPF bindings, styles and XAML set dependency properties through SetValue directly
            // and bypass these wrappers. Logic added to a getter or setter here would therefore
            // not run for bound values; property metadata callbacks are where such logic takes
            // effect.
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public string SubHeader
        {
            get => (string)GetValue(SubHeaderProperty);
            set => SetValue(SubHeaderProperty, value);
        }

        public string More
        {
            get => (string)GetValue(MoreProperty);
            set => SetValue(MoreProperty, value);
        }

        public string Less
        {
            get => (string)GetValue(LessProperty);
            set => SetValue(LessProperty, value);
        }

        public string Helper1
        {
            get => (string)GetValue(Helper1Property);
            set => SetValue(Helper1Property, value);
        }

        public string Helper1Visibility
        {
            get => (string)GetValue(Helper1VisibilityProperty);
            set => SetValue(Helper1VisibilityProperty, value);
        }

        public string Helper2
        {
            get => (string)GetValue(Helper2Property);
            set => SetValue(Helper2Property, value);
        }

        public string Helper2Visibility
        {
            get => (string)GetValue(Helper2VisibilityProperty);
            set => SetValue(Helper2VisibilityProperty, value);
        }

        public string ConfigureContent
        {
            get => (string)GetValue(ConfigureContentProperty);
            set => SetValue(ConfigureContentProperty, value);
        }

        public string ConfigureToolTip
        {
            get => (string)GetValue(ConfigureToolTipProperty);
            set => SetValue(ConfigureToolTipProperty, value);
        }

        public string ConfigureIsEnabled
        {
            get => (string)GetValue(ConfigureIsEnabledProperty);
            set => SetValue(ConfigureIsEnabledProperty, value);
        }

        public string ConfigureCursor
        {
            get => (string)GetValue(ConfigureCursorProperty);
            set => SetValue(ConfigureCursorProperty, value);
        }

        public string ConfigureVisibility
        {
            get => (string)GetValue(ConfigureVisibilityProperty);
            set => SetValue(ConfigureVisibilityProperty, value);
        }
        #endregion

        #region Life time

        /// <summary>
        /// Runs once before the first instance is built. OverrideMetadata on
        /// DefaultStyleKeyProperty makes WPF look for a style keyed by typeof(GroupExpander)
        /// instead of the ContentControl one, and that style is where the header, More/Less and
        /// configure elements are laid out.
        /// </summary>
        static GroupExpander()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupExpander),
                new FrameworkPropertyMetadata(typeof(GroupExpander)));
        }

        #endregion
    }
}
