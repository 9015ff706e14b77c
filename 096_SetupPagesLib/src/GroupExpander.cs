/*
 * Defines a content control that only carries header, helper and configure-related text values for
 * a template to display. It holds no logic of its own: every property is a dependency property
 * registered as a string with an empty-string default. The static constructor points the control
 * at a style keyed to its own type, so layout comes from that style.
 */
using System.Windows;
using System.Windows.Controls;

namespace SetupPagesLib
{
    public class GroupExpander : ContentControl
    {
        /// <summary>
        /// Overriding the default style key makes WPF look up a style keyed by GroupExpander
        /// itself; without it the control would fall back to ContentControl's style and none of
        /// these properties would be shown.
        /// </summary>
        static GroupExpander()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupExpander), new FrameworkPropertyMetadata(typeof(GroupExpander)));
        }

        /// <summary>
        /// The registered name must match the wrapper property name so XAML and bindings resolve
        /// it; the empty-string default means an unset header reads as empty rather than null.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(GroupExpander), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Bindings and styles set the value through SetValue directly, bypassing this wrapper, so
        /// logic added to the setter would not run for them; the same holds for every wrapper
        /// below.
        /// </summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public static readonly DependencyProperty SubHeaderProperty = DependencyProperty.Register("SubHeader", typeof(string), typeof(GroupExpander), new PropertyMetadata(string.Empty));
        public string SubHeader
        {
            get { return (string)GetValue(SubHeaderProperty); }
            set { SetValue(SubHeaderProperty, value); }
        }

        /// <summary>
        /// More and Less are two separate text values; this class never switches between them.
        /// </summary>
        public static readonly DependencyProperty MoreProperty = DependencyProperty.Register("More", typeof(string), typeof(GroupExpander), new PropertyMetadata(string.Empty));
        public string More
        {
            get { return (string)GetValue(MoreProperty); }
            set { SetValue(MoreProperty, value); }
        }

        public static readonly DependencyProperty LessProperty = DependencyProperty.Register("Less", typeof(string), typeof(GroupExpander), new PropertyMetadata(string.Empty));
        public string Less
        {
            get { return (string)GetValue(LessProperty); }
            set { SetValue(LessProperty, value); }
        }

        public static readonly DependencyProperty Helper1Property = DependencyProperty.Register("Helper1", typeof(string), typeof(GroupExpander), new PropertyMetadata(string.Empty));
        public string Helper1
        {
            get { return (string)GetValue(Helper1Property); }
            set { SetValue(Helper1Property, value); }
        }

        /// <summary>
        /// Typed as string rather than Visibility, so a caller passes the visibility as text;
        /// Helper2Visibility below works the same way.
        /// </summary>
        public static readonly DependencyProperty Helper1VisibilityProperty = DependencyProperty.Register("Helper1Visibility", typeof(string), typeof(GroupExpander), new PropertyMetadata(string.Empty));
        public string Helper1Visibility
        {
            get { return (string)GetValue(Helper1VisibilityProperty); }
            set { SetValue(Helper1VisibilityProperty, value); }
        }

        public static readonly DependencyProperty Helper2Property = DependencyProperty.Register("Helper2", typeof(string), typeof(GroupExpander), new PropertyMetadata(string.Empty));
        public string Helper2
        {
            get { return (string)GetValue(Helper2Property); }
            set { SetValue(Helper2Property, value); }
        }

        public static readonly DependencyProperty Helper2VisibilityProperty = DependencyProperty.Register("Helper2Visibility", typeof(string), typeof(GroupExpander), new PropertyMetadata(string.Empty));
        public string Helper2Visibility
        {
            get { return (string)GetValue(Helper2VisibilityProperty); }
            set { SetValue(Helper2VisibilityProperty, value); }
        }

        /// <summary>
        /// The Configure properties together describe one configure element, its content, tooltip,
        /// enabled state, cursor and visibility, each held as text.
        /// </summary>
        public static readonly DependencyProperty ConfigureContentProperty = DependencyProperty.Register("ConfigureContent", typeof(string), typeof(GroupExpander), new PropertyMetadata(string.Empty));
        public string ConfigureContent
        {
            get { return (string)GetValue(ConfigureContentProperty); }
            set { SetValue(ConfigureContentProperty, value); }
        }

        public static readonly DependencyProperty ConfigureToolTipProperty = DependencyProperty.Register("ConfigureToolTip", typeof(string), typeof(GroupExpander), new PropertyMetadata(string.Empty));
        public string ConfigureToolTip
        {
            get { return (string)GetValue(ConfigureToolTipProperty); }
            set { SetValue(ConfigureToolTipProperty, value); }
        }

        /// <summary>
        /// Also a string, not a bool, as is ConfigureVisibility below; an unset value is empty.
        /// </summary>
        public static readonly DependencyProperty ConfigureIsEnabledProperty = DependencyProperty.Register("ConfigureIsEnabled", typeof(string), typeof(GroupExpander), new PropertyMetadata(string.Empty));
        public string ConfigureIsEnabled
        {
            get { return (string)GetValue(ConfigureIsEnabledProperty); }
            set { SetValue(ConfigureIsEnabledProperty, value); }
        }

        /// <summary>
        /// Likewise holds text; nothing here checks it as a cursor name.
        /// </summary>
        public static readonly DependencyProperty ConfigureCursorProperty = DependencyProperty.Register("ConfigureCursor", typeof(string), typeof(GroupExpander), new PropertyMetadata(string.Empty));
        public string ConfigureCursor
        {
            get { return (string)GetValue(ConfigureCursorProperty); }
            set { SetValue(ConfigureCursorProperty, value); }
        }

        public static readonly DependencyProperty ConfigureVisibilityProperty = DependencyProperty.Register("ConfigureVisibility", typeof(string), typeof(GroupExpander), new PropertyMetadata(string.Empty));
        public string ConfigureVisibility
        {
            get { return (string)GetValue(ConfigureVisibilityProperty); }
            set { SetValue(ConfigureVisibilityProperty, value); }
        }
    }
}
