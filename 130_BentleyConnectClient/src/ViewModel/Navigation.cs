// Written from their callers (ViewModelLocator, the view models that take them, NavigationBreadCrumbViewModel,
// CC_SearchControlViewModel) and after GettingStartedSeriesNavigation, the one navigation service the files hold:
// the page keys of the signed-in view, of the main window's outer frame and of on-boarding, each shown in a named
// frame of the main window. The signed-in view's and on-boarding's frame names are given by no file: chosen here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GalaSoft.MvvmLight.Views;

namespace Bentley.Connect.Client.ViewModel
{
    /// <summary>A page: its XAML and the view model it takes (none: its own).</summary>
    public class PageInfo
    {
        public PageInfo(Uri uri, Type viewModelType)
        {
            Uri = uri;
            ViewModelType = viewModelType;
        }

        public Uri Uri { get; }
        public Type ViewModelType { get; }
    }

    public interface IAuthenticatedViewNavigation : INavigationService
    {
        object Parameter { get; }
        event EventHandler PageChanged;
    }

    public interface IMainNavigation : INavigationService
    {
    }

    public interface IOnboardNavigation : INavigationService
    {
    }

    /// <summary>Shows a configured page in the main window's frame of the given name.</summary>
    public class FrameNavigationService : INavigationService, INotifyPropertyChanged
    {
        readonly string m_frameName;
        readonly Dictionary<string, Uri> m_pagesByKey = new Dictionary<string, Uri>();
        readonly List<string> m_historic = new List<string>();
        string m_currentPageKey;

        protected FrameNavigationService(string frameName)
        {
            m_frameName = frameName;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler PageChanged;

        public object Parameter { get; private set; }

        public string CurrentPageKey
        {
            get { return m_currentPageKey; }
            private set
            {
                if (m_currentPageKey == value)
                    return;
                m_currentPageKey = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentPageKey)));
            }
        }

        public void Configure(string key, PageInfo page)
        {
            Configure(key, page.Uri);
        }

        public void Configure(string key, Uri page)
        {
            lock (m_pagesByKey)
                m_pagesByKey[key] = page;
        }

        public void GoBack()
        {
            if (m_historic.Count > 1)
            {
                m_historic.RemoveAt(m_historic.Count - 1);
                var previousPageKey = m_historic.Last();
                // NavigateTo adds the key to the history again, so it is removed here first.
                m_historic.RemoveAt(m_historic.Count - 1);
                NavigateTo(previousPageKey, null);
            }
        }

        public void NavigateTo(string pageKey)
        {
            NavigateTo(pageKey, null);
        }

        public void NavigateTo(string pageKey, object parameter)
        {
            lock (m_pagesByKey)
            {
                if (!m_pagesByKey.ContainsKey(pageKey))
                    throw new ArgumentException(string.Format("No such page: {0} ", pageKey), nameof(pageKey));
                if (Application.Current?.MainWindow != null && FindFrame(Application.Current.MainWindow) is Frame frame)
                    frame.Source = m_pagesByKey[pageKey];
                Parameter = parameter;
                m_historic.Add(pageKey);
                CurrentPageKey = pageKey;
            }
            PageChanged?.Invoke(this, EventArgs.Empty);
        }

        FrameworkElement FindFrame(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                if (VisualTreeHelper.GetChild(parent, i) is FrameworkElement element)
                {
                    if (element.Name == m_frameName)
                        return element;
                    element = FindFrame(element);
                    if (element != null)
                        return element;
                }
            }
            return null;
        }
    }

    public class AuthenticatedViewNavigationService : FrameNavigationService, IAuthenticatedViewNavigation
    {
        public AuthenticatedViewNavigationService() : base("AuthenticatedViewFrame") { }
    }

    public class MainNavigationService : FrameNavigationService, IMainNavigation
    {
        public MainNavigationService() : base("OuterFrame") { }
    }

    public class OnboardNavigation : FrameNavigationService, IOnboardNavigation
    {
        public OnboardNavigation() : base("OnboardingFrame") { }
    }
}
