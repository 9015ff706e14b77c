/*
 * Drives the search box shared across pages. It fills the dropdown of search targets from
 * configuration and a service call, and shows the control only when at least one target is
 * enabled. Search requests raised through the static SearchControlViewModel.SearchAction event are
 * turned into navigation. currentTextSearched remembers the last search so the PageChanged handler
 * can tell a navigation it caused itself, where the typed text is kept, from any other page
 * change, where the box is cleared. Dispose detaches the static event handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Input;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Advisor.UI.ViewModels;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight;
using Bentley.Connect.Client.Service.Interface;
using System.Windows.Controls;
using System.Windows;
using System.Threading.Tasks;
using System.Configuration;
using System.Reflection;
using Bentley.Connect.Advisor.Entity;
using System.Windows.Markup;

using static Bentley.Connect.Client.Service.Server.Services;

namespace Bentley.Connect.Client.ViewModel.Productivity
{
    /// <summary>
    /// ViewModel of the CC_SearchControlViewModel
    /// </summary>
    public class CC_SearchControlViewModel : ViewModelBase, INotifyPropertyChanged, IDisposable
    {
        #region Private Fields

        private static readonly global::Common.Logging.ILog s_logger = global::Common.Logging.LogManager.GetLogger(typeof(CC_SearchControlViewModel));

        private IAuthenticatedViewNavigation _service;

        string textTyped;
        
        /// <summary>
        /// Starts empty rather than null because PageChanged calls Equals on it before any search
        /// has run.
        /// </summary>
        string currentTextSearched = "";
        
        private Visibility searchControlVisibility = Visibility.Collapsed;

        private List<SearchItemSetting> searchDropdownList = new List<SearchItemSetting>();

        private bool disposed = false;
        #endregion

        #region  Constructor

        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        public CC_SearchControlViewModel(IAuthenticatedViewNavigation service)
        {
            _service = service;
            ((AuthenticatedViewNavigationService)_service).PageChanged += SearchContentViewModel_PageChanged;
            // Convert.ToString maps a null parameter to an empty string, so the box starts empty
            // instead of being skipped by the setter's null check.
            TextTyped = Convert.ToString(((AuthenticatedViewNavigationService)_service).Parameter);
            // The list is assigned before the visibility is computed because
            // GetSearchControlVisibility reads SearchDropdownList.
            SearchDropdownList = GetSearchDropdownList();
            SearchControlVisibility = GetSearchControlVisibility();
            // The event is static, so it holds this instance until Dispose removes the handler.
            SearchControlViewModel.SearchAction += SearchControlViewModel_SearchAction;
        }

        private void SearchControlViewModel_SearchAction(string contentType, object searchInfo)
        {
            NavigateToSearchPages(contentType,searchInfo);
        }

        #endregion 

        #region Properties

        /// <summary>
        /// TextTyped
        /// </summary>
        public string TextTyped
        {
            get
            {
                return textTyped;

            }
            set
            {
                if (value == null)
                    return;
                textTyped = value;
                RaisePropertyChanged("TextTyped");
            }
        }

        /// <summary>
        /// SearchControlVisibility
        /// </summary>
        public Visibility SearchControlVisibility
        {
            get
            {
                return searchControlVisibility;

            }
            set
            {
                searchControlVisibility = value;
                RaisePropertyChanged("SearchControlVisibility");
            }
        }

        /// <summary>
        /// SearchDropdownList
        /// </summary>
        public List<SearchItemSetting> SearchDropdownList
        {
            get
            {
                return searchDropdownList;
            }
            set
            {
                if (value == null)
                    return;
                searchDropdownList = value;
                RaisePropertyChanged("SearchDropdownList");
            }
        }

        /// <summary>
        /// SearchTextChangedCommand
        /// </summary>
        public ICommand SearchTextChangedCommand
        {
            get
            {
                // Each read returns a new RelayCommand; the command parameter is converted to
                // text, so a null parameter clears TextTyped.
                return new RelayCommand<object>(obj => HandleSearchTextChanged(obj));
            }
        }
      
        #endregion
        #region Private methods

        private void SearchContentViewModel_PageChanged(object sender, EventArgs e)
        {
            object parameterSent = ((AuthenticatedViewNavigationService)_service).Parameter;
            // Keeps the typed text only when the new page's parameter is the text of the last
            // search, either as a plain string or as CC_Info.TextSearched. E.g. after searching
            // "pump" the resulting navigation carries "pump" and returns here, while moving to a
            // page with a product parameter clears the box.
            if ((parameterSent is string && currentTextSearched.Equals(Convert.ToString(parameterSent))) ||
                (parameterSent is CC_Info && currentTextSearched.Equals(((CC_Info)parameterSent).TextSearched)))
            {
                return;
            }
            else
            {
                TextTyped = "";
            }
        }

        private void HandleSearchTextChanged(object searchedText)
        {
            TextTyped = System.Convert.ToString(searchedText);
        }

        /// <summary>
        /// To navigate to search page.
        /// </summary>
        private void NavigateToSearchPages(string contentType, object searchInfo)
        {
            try
            {
                if (searchInfo is string)
                {
                    // Recorded before navigating so the PageChanged raised by that navigation
                    // matches it; other searchInfo types leave the previous value in place.
                    currentTextSearched = (string)searchInfo;
                }
                else if (searchInfo is CC_Info)
                {
                    currentTextSearched = (((CC_Info)searchInfo).TextSearched);
                }
                // Navigation is queued as a task on the calling thread's synchronization context
                // rather than run inline. If the caller has no synchronization context,
                // FromCurrentSynchronizationContext throws and the exception is logged.
                TaskFactory uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());
                uiFactory.StartNew(() =>
                {
                    _service.NavigateTo(contentType, searchInfo);
                });
            }
            catch (Exception ex)
            {
                s_logger.Error("Exception occured in NavigateToSearchPages");                
            }


        }

        /// <summary>
        /// To Get Search Control Visibility
        /// </summary>
        private Visibility GetSearchControlVisibility()
        {
            Visibility visibility = Visibility.Collapsed;
            // Visible only when at least one dropdown entry is enabled; an empty list yields
            // Collapsed.
            bool result = SearchDropdownList.Any(x => x.IsEnabled == true);
            if (result)
            {
                return Visibility.Visible;
            }
            return visibility;
        }


        /// <summary>
        /// Get SearchDropdownList
        /// </summary>
        private List<Advisor.Entity.SearchItemSetting> GetSearchDropdownList()
        {
            // Copies the configured value into the session information before the dropdown list is
            // requested.
            setConfigurationSettingsfromConfig();
            return Service.Server.Services.SearchDropdownList();
        }

        /// <summary>
        /// setConfigurationSettings
        /// </summary>
        private void setConfigurationSettingsfromConfig()
        {
            try
            {
                // Reads the .config file that belongs to the executing assembly's location, not
                // the default application configuration.
                System.Configuration.Configuration ConfigurationManager
                            = ConfigurationManager = System.Configuration.ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
               
                // A missing or empty ProprietaryConfiguration setting leaves the session value as
                // it was; errors while opening the file are logged and ignored.
                if (ConfigurationManager.AppSettings.Settings["ProprietaryConfiguration"] != null
                    && !string.IsNullOrEmpty(ConfigurationManager.AppSettings.Settings["ProprietaryConfiguration"].Value))
                {
                    Advisor.Entity.Globals.CASessionInformation.ProprietaryConfiguration = Convert.ToString(ConfigurationManager.AppSettings.Settings["ProprietaryConfiguration"].Value);
                }

            }
            catch (Exception ex)
            {
                s_logger.Error("Exception occured in setConfigurationSettingsfromConfig");
            }
        }
        #endregion


        #region Disposable

        /// <summary>
        /// Dispose method of the class
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Method containing code that can dispose
        /// </summary>
        /// <param name="disposing">flag whether to dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Unsubscribing from the static event releases this instance and stops further
                    // navigation from it.
                    SearchControlViewModel.SearchAction -= SearchControlViewModel_SearchAction;

                }

                disposed = true;
            }
        }
        #endregion

    }
}
