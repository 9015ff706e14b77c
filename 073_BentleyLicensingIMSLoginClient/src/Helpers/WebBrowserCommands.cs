/*
 * Provides two WPF binding helpers: a command that wraps a delegate, and attached properties that
 * let a bound string drive a browser. DelegateCommand runs its action on Execute and asks an
 * optional predicate in CanExecute. Re-querying is left to the WPF CommandManager.
 * WebBrowserProperties registers Html for the WPF WebBrowser and Url for a WindowsFormsHost that
 * holds a Windows Forms browser. Each property's change callback pushes the new value into the
 * browser, so navigation happens whenever the bound value changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms.Integration;

namespace Bentley.Licensing.IMSLoginClient.Helpers
{
    /// <summary>
    /// Define command for inter-communication
    /// </summary>
    public class DelegateCommand : ICommand
    {
        #region Fields
        /// <summary>
        /// Action run by Execute. The constructor rejects null, so Execute never needs to check it.
        /// </summary>
        private readonly Action<object> _command;
        /// <summary>
        /// Optional predicate. Null means the command can always run.
        /// </summary>
        private readonly Func<bool> _canExecute;
        #endregion

        #region Constructors
        public DelegateCommand(Action<object> command, Func<bool> canExecute = null)
        {
            if (command == null)
            {
                throw new ArgumentNullException();
            }
            this._canExecute = canExecute;
            this._command = command;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Forwards subscriptions to CommandManager.RequerySuggested, so bound controls re-query
        /// CanExecute whenever WPF suggests it, not on an explicit raise from this class.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _command(parameter);
        }

        public bool CanExecute(object parameter)
        {
            // The parameter is ignored. With no predicate the result is true; otherwise the
            // predicate decides.
            return this._canExecute == null || this._canExecute();
        }
        #endregion
    }

    /// <summary>
    /// Help to create dependency objects which can be bound to MVVM ViewModel items.
    /// </summary>
    public static class WebBrowserProperties
    {
        /// <summary>
        /// Attached string property. Setting it on a WebBrowser loads the string as page content
        /// through OnHtmlChanged.
        /// </summary>
        public static readonly DependencyProperty HtmlProperty =
            DependencyProperty.RegisterAttached(
            "Html", 
            typeof(string), 
            typeof(WebBrowserProperties),
            new FrameworkPropertyMetadata(OnHtmlChanged));

        [System.Windows.AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static string GetHtml(WebBrowser d)
        {
            return (string)d.GetValue(HtmlProperty);
        }

        public static void SetHtml(WebBrowser d, string value)
        {
            d.SetValue(HtmlProperty, value);
        }

        private static void OnHtmlChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            WebBrowser webBrowser = dependencyObject as WebBrowser;
            // Only WebBrowser targets react. A null value is replaced by a non-breaking space, so
            // the browser shows a blank page instead of receiving null.
            if (webBrowser != null)
                webBrowser.NavigateToString(e.NewValue as string ?? "&nbsp;");
        }

        /// <summary>
        /// Attached Url property whose default is an empty string, which UrlPropertyChanged treats
        /// as no address.
        /// </summary>
        public static readonly DependencyProperty UrlProperty =
                            DependencyProperty.RegisterAttached("Url", typeof (string),
                            typeof (WebBrowserProperties),
                            new FrameworkPropertyMetadata(string.Empty,
                                                          FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(UrlPropertyChanged)));


        public static string GetUrl(DependencyObject dependencyObject)
        {
            return (string)dependencyObject.GetValue(UrlProperty);
        }

        public static void SetUrl(DependencyObject dependencyObject, string value)
        {
            dependencyObject.SetValue(UrlProperty, value);
        }

        public static void UrlPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is WindowsFormsHost)
            {
                var host = (WindowsFormsHost)dependencyObject;
                // An empty value, including the default, leaves the browser where it is. Otherwise
                // the host's child is taken as a Windows Forms WebBrowser and sent to the address.
                if (GetUrl((host)) != string.Empty)
                {
                    var myWebBrowser = host.Child as System.Windows.Forms.WebBrowser;
                    myWebBrowser.Navigate(GetUrl(host));
                    myWebBrowser.DocumentCompleted +=
                            new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(WebBrowserLoaded);
                }
            }
        }

        public static void WebBrowserLoaded(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
        }
    }
}
