/*
 * Navigates a named content frame in the main window between pages registered by string key, and
 * keeps a back history of those keys. Configure fills a key-to-Uri map, and NavigateTo and GoBack
 * read it under a lock on that map. NavigateTo looks up the frame by name in the visual tree, sets
 * its Source and records the key. Around each change it raises PageChanging and PageChanged and
 * updates CurrentPageKey and Parameter. Frame navigation events are only written to the log.
 */
using GalaSoft.MvvmLight.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common.Logging;

namespace Bentley.Connect.Client.ViewModel.Productivity.GettingStarted
{
    internal class GettingStartedSeriesNavigation : GettingStarted.IGettingStartedSeriesNavigation, INotifyPropertyChanged
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(GettingStarted.IGettingStartedSeriesNavigation));

        /// <summary>
        /// Page keys mapped to the Uri loaded into the frame; this object is also the lock shared
        /// by Configure and NavigateTo.
        /// </summary>
        private readonly Dictionary<string, Uri> _pagesByKey;
        /// <summary>
        /// Keys in the order they were shown; the last entry is the current page.
        /// </summary>
        private readonly List<string> _historic;
        private string _currentPageKey;

        public GettingStartedSeriesNavigation()
        {
            _pagesByKey = new Dictionary<string, Uri>();
            _historic = new List<string>();
        }

        public void GoBack()
        {
            // Needs at least two entries, so a single page has nothing to go back to. For example,
            // [A,B,C] becomes [A] before NavigateTo("B") makes it [A,B].
            if (_historic.Count > 1)
            {
                _historic.RemoveAt(_historic.Count - 1);
                var previousPageKey = _historic.Last();
                // NavigateTo adds the key to the history again, so it is removed here first.
                _historic.RemoveAt(_historic.Count - 1);
                // The earlier page's parameter is not kept, so it is shown again with a null
                // Parameter.
                NavigateTo(previousPageKey, null);
            }
        }

        public void Configure(string key, Uri pageType)
        {
            lock (_pagesByKey)
            {
                // Registering a key a second time replaces its Uri instead of throwing.
                if (_pagesByKey.ContainsKey(key))
                {
                    _pagesByKey[key] = pageType;
                }
                else
                {
                    _pagesByKey.Add(key, pageType);
                }
            }
        }

        public void NavigateTo(string pageKey)
        {
            NavigateTo(pageKey, null);
        }

        public void NavigateTo(string pageKey, object parameter)
        {
            lock (_pagesByKey)
            {
                // An unknown key throws before any event is raised or any state changes.
                if (!_pagesByKey.ContainsKey(pageKey))
                {
                    throw new ArgumentException(string.Format("No such page: {0} ", pageKey), "pageKey");
                }

                // Handlers of both events run while the lock is held.
                if (PageChanging!=null) PageChanging(this, new EventArgs());

                var control = GetDescendantFromName(Application.Current.MainWindow, "GettingStartedContentFrame") as Frame;
                // When no frame is found, the key is still added to the history, CurrentPageKey is
                // updated and PageChanged is raised.
                if (control != null)
                {
                    s_logger.Trace($"GettingStartedContentFrame change: '{control.Source}' => '{_pagesByKey[pageKey]}'");
                    // Attached on each navigation because the frame is found again each time,
                    // which may give another NavigationService.
                    AttachToNavigationEvents(control.NavigationService);
                    control.Source = _pagesByKey[pageKey];
                }
                Parameter = parameter;
                _historic.Add(pageKey);
                CurrentPageKey = pageKey;

                if (PageChanged!=null) PageChanged(this, new EventArgs());
            }
        }

        private void AttachToNavigationEvents(System.Windows.Navigation.NavigationService navigationService)
        {
            // Removing each handler before adding it keeps exactly one subscription however often
            // this runs.
            navigationService.Navigating -= NavigationService_Navigating;
            navigationService.Navigating += NavigationService_Navigating;

            navigationService.Navigated -= NavigationService_Navigated;
            navigationService.Navigated += NavigationService_Navigated;

            navigationService.NavigationFailed -= Frame_NavigationFailed;
            navigationService.NavigationFailed += Frame_NavigationFailed;

            navigationService.NavigationStopped -= NavigationService_NavigationStopped;
            navigationService.NavigationStopped += NavigationService_NavigationStopped;

            navigationService.LoadCompleted -= NavigationService_LoadCompleted;
            navigationService.LoadCompleted += NavigationService_LoadCompleted;

        }


        private void NavigationService_NavigationStopped(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            s_logger.Trace("NavigationService Navigation Stopped ");
        }

        private void NavigationService_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            s_logger.Trace("NavigationService Navigated ");
        }

        private void NavigationService_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            s_logger.Trace($"NavigationService Navigating (NavigationMode = {e.NavigationMode})");
        }

        private void NavigationService_NavigationProgress(object sender, System.Windows.Navigation.NavigationProgressEventArgs e)
        {
            s_logger.Trace($"NavigationService NavigationProgress: {Math.Round((Decimal)e.BytesRead / (Decimal)e.MaxBytes * 100)}");
        }

        private void Frame_NavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e)
        {
            s_logger.Trace("NavigationService NavigationFailed ", e.Exception);
        }

        private void NavigationService_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            s_logger.Trace("NavigationService LoadCompleted");
        }

        public string CurrentPageKey
        {
            get
            {
                return _currentPageKey;
            }

            private set
            {
                // Navigating to the page already shown raises no PropertyChanged, though the key
                // is still appended to the history.
                if (_currentPageKey == value)
                {
                    return;
                }

                _currentPageKey = value;
                OnPropertyChanged("CurrentPageKey");
            }
        }

        public object Parameter { get; private set; }

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Depth-first search that checks each child's Name before looking inside it and returns
        /// the first match. Children that are not FrameworkElements are skipped together with
        /// everything below them.
        /// </summary>
        private static FrameworkElement GetDescendantFromName(DependencyObject parent, string name)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);

            // Leaf elements end the recursion here.
            if (count < 1)
            {
                return null;
            }

            for (int i = 0; i < count; i++)
            {
                if (VisualTreeHelper.GetChild(parent, i) is FrameworkElement frameworkElement)
                {
                    if (frameworkElement.Name == name)
                    {
                        return frameworkElement;
                    }
                        
                    frameworkElement = GetDescendantFromName(frameworkElement, name);
                    if (frameworkElement != null)
                    {
                        return frameworkElement;
                    }
                }
            }
            return null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised after the frame Source, Parameter, history and CurrentPageKey have been updated.
        /// </summary>
        public event EventHandler PageChanged;
        /// <summary>
        /// Raised after the key has been validated but before the frame is changed.
        /// </summary>
        public event EventHandler PageChanging;
    }

    /// <summary>
    /// Adds property change notification to the MVVM navigation service contract, so bindings can
    /// follow CurrentPageKey.
    /// </summary>
    public interface IGettingStartedSeriesNavigation : INavigationService, INotifyPropertyChanged
    {
    }
}
