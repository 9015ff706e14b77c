/*
 * Supplies the state and commands that the advisor view's toolbar, filter and sort controls bind
 * to, as one part of the partial ConnectAdvisorViewModel class. Contextual recommendations arrive
 * through an event handler that queues their display on the WPF dispatcher. Two network-change
 * handlers re-probe connectivity into m_isOnline. Each ICommand getter wraps one of the class's
 * click handlers in a newly built RelayCommand. Most properties store a backing field and call
 * RaisePropertyChanged only when the value changes; the collection properties create empty
 * collections on first read, and CategoryFilterItemsBind rebuilds a filtered view of the category
 * items for the selected feature on every read.
 */
using Bentley.Connect.Advisor.UI.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.SmartAdvisor.UI.Properties;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        #region Event Handles

        /// <summary>
        /// Contextual Recommendation event hanlde
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="recommendations"></param>
        private void ContextualRecommender_OnDisplayRecommendation(object sender, List<CommonItem> recommendations)
        {
            // BeginInvoke queues the lambda on the application dispatcher and returns at once, so
            // this handler never waits for the display to finish. The two session flags are read
            // when the queued work runs, not when the event fired, so a flag switched off in
            // between suppresses the display.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Both conditions must hold: contextual recommendations enabled for the session
                // and the contextual channel requested by the session data. Otherwise the received
                // list is dropped; nothing here keeps it for a later display.
                if (Globals.CASessionInformation.IsEnabledContextual && Globals.CASessionInformation.SessionComData.ShowContextualChannel)
                {
                    // The recommendation list from the event is passed on unchanged.
                    DisplayLiveRecommendations(recommendations);
                }
            }));
        }

        /// <summary>
        /// Network change event for availability
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            // Thread.Sleep blocks whichever thread raised the event for DELAY_TIME before probing,
            // so the probe reflects the network state after that pause rather than at the instant
            // of the change.
            Thread.Sleep(DELAY_TIME);
            // IsNetworkAvailable is called with true and its result overwrites m_isOnline. Unlike
            // the address-change handler, this path does not reset
            // Utilities.s_isInternetConnection first.
            m_isOnline = Utilities.IsNetworkAvailable(true);
        }

        /// <summary>
        /// Network change event for network address
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            // The reset comes before the wait and the query, so any read of s_isInternetConnection
            // during the query sees null instead of the value from before the address change.
            Utilities.s_isInternetConnection = null; // clear static variable
            Thread.Sleep(DELAY_TIME);
            // Same wait-then-probe order as the availability handler; the last handler to finish
            // decides the stored m_isOnline value.
            m_isOnline = Utilities.IsNetworkAvailable(true); // retry whether internet is connected
        }

        #endregion

        #region ICommands

        /// <summary>
        /// Each read of this property builds a new RelayCommand, so a binding that reads it twice
        /// gets two different instances. The command parameter is ignored and RefreshCA is always
        /// called with true.
        /// </summary>
        public ICommand RefreshButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    RefreshCA(true);
                });
            }
        }

        /// <summary>
        /// As with every command getter here, a fresh RelayCommand is returned on each read; the
        /// parameter is ignored because ShowWhatsNew takes no arguments.
        /// </summary>
        public ICommand WhatsNewButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    ShowWhatsNew();
                });
            }
        }

        /// <summary>
        /// The command parameter is forwarded unchanged to UserControl_Unloaded, so whatever the
        /// view supplies as CommandParameter, including null, reaches that handler.
        /// </summary>
        public ICommand UnloadedCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    UserControl_Unloaded(obj);
                });
            }
        }

        /// <summary>
        /// Forwards the command parameter as is to ClearFiltersButton_Click.
        /// </summary>
        public ICommand ClearFiltersButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    ClearFiltersButton_Click(obj);
                });
            }
        }

        /// <summary>
        /// The title, author, date, sort-order and course-level sort commands each pass the command
        /// parameter straight to their click handler.
        /// </summary>
        public ICommand SortByTitleButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    SortByTitle_Click(obj);
                });
            }
        }

        /// <summary>
        /// Forwards the parameter to SortByAuthor_Click, like the title command.
        /// </summary>
        public ICommand SortByAuthorButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    SortByAuthor_Click(obj);
                });
            }
        }

        /// <summary>
        /// Forwards the parameter to SortByDate_Click, like the title command.
        /// </summary>
        public ICommand SortByDateButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    SortByDate_Click(obj);
                });
            }
        }

        /// <summary>
        /// The relevance command is the one sort command that discards its parameter.
        /// </summary>
        public ICommand SortByRelevanceButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    // A new object is passed instead of the parameter, so SortByRelevance_Click
                    // always receives a non-null argument that carries no data from the view.
                    SortByRelevance_Click(new object());
                });
            }
        }

        public ICommand SortBySortOrderButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    // Forwards the parameter to SortBySortOrder_Click.
                    SortBySortOrder_Click(obj);
                });
            }
        }

        public ICommand SortByCourseLevelButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    // Forwards the parameter to SortByCourseLevel_Click.
                    SortByCourseLevel_Click(obj);
                });
            }
        }


        /// <summary>
        /// The Filter Split Button Command
        /// </summary>
        public ICommand FilterSplitButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    // The filter, content-type and sort split-button commands forward their
                    // parameter unchanged to the matching click handler.
                    FilterSplitButton_Click(obj);
                });
            }
        }

        /// <summary>
        ///  The Content Type Split Button Command
        /// </summary>
        public ICommand ContentTypeSplitButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    ContentTypeSplitButton_Click(obj);
                });
            }
        }

        /// <summary>
        /// The Sort Split Button Command
        /// </summary>
        public ICommand SortSplitButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    SortSplitButton_Click(obj);
                });
            }
        }

        /// <summary>
        /// The Search Button Click Command
        /// </summary>
        public ICommand SearchButtonClickCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    // The search command forwards the parameter unchanged, so the click handler
                    // receives whatever the view binds, possibly null.
                    SearchButton_Click(obj);
                });
            }
        }

        /// <summary>
        /// Filter Section SelectionChanged Command
        /// </summary>
        public ICommand FilterSelectionChangedCommand
        {
            get
            {
                return new RelayCommand<object>(args =>
                {
                    // The as cast turns any argument that is not a FilterChangedEventArgs,
                    // including null, into null. FilterSelectionChanged then receives null, and no
                    // cast exception is raised here.
                    FilterSelectionChanged(args as FilterChangedEventArgs);
                });
            }
        }

        /// <summary>
        /// The Knowledge Map Split Button Command
        /// </summary>
        public ICommand LP_KnowledgeMapSplitButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    // Forwards the parameter to the Learning Path knowledge-map split-button
                    // handler.
                    LP_KnowledgeMapSplitButton_Click(obj);
                });
            }
        }

        /// <summary>
        /// The Help About Split Button Command
        /// </summary>
        public ICommand HelpAboutSplitButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    // Forwards the parameter to the Help/About split-button handler.
                    HelpAboutSplitButton_Click(obj);
                });
            }
        }

        /// <summary>
        /// The Knowledge Map Command
        /// </summary>
        public ICommand KnowledgeMapButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    // Forwards the parameter to KnowledgeMapButton_Click.
                    KnowledgeMapButton_Click(obj);
                });
            }
        }

        /// <summary>
        /// The LearningPath Knowledge Map Command
        /// </summary>
        public ICommand LearningPathKMapButtonCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    // Forwards the parameter to LearningPathKMapButton_Click.
                    LearningPathKMapButton_Click(obj);
                });
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets to display whether the Whats New button notification will show or not
        /// </summary>
        public Visibility ShowWhatsNewDot
        {
            get
            {
                return m_showWhatsNewDot;

            }
            set
            {
                // The setter compares before assigning, so assigning the current value raises no
                // notification. Most setters in this region use the same guard.
                if (m_showWhatsNewDot != value)
                {
                    m_showWhatsNewDot = value;
                    RaisePropertyChanged("ShowWhatsNewDot");
                }
            }
        }
        /// <summary>
        /// The name is kept as spelled, and the literal passed to RaisePropertyChanged must match
        /// it exactly or bindings will not see the change.
        /// </summary>
        public Visibility IsVisibleKnowlegeMap
        {
            get { return m_IsVisibleKnowlegeMap; }
            set
            {
                if (m_IsVisibleKnowlegeMap != value)
                {
                    m_IsVisibleKnowlegeMap = value;
                    // The string literal repeats the property name, so renaming the property
                    // requires changing this literal too.
                    RaisePropertyChanged("IsVisibleKnowlegeMap");
                }
            }
        }
        /// <summary>
        /// No range check is made, so any int, including negative values, is stored and announced.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return m_SelectedTabIndex; }
            set
            {
                if (m_SelectedTabIndex != value)
                {
                    m_SelectedTabIndex = value;
                    RaisePropertyChanged("SelectedTabIndex");
                }
            }
        }
        public string KnowledgeMapToolTip
        {
            get { return m_KnowledgeMapToolTip; }
            set
            {
                // String != compares content, so assigning an equal string held in a different
                // instance raises nothing.
                if (m_KnowledgeMapToolTip != value)
                {
                    m_KnowledgeMapToolTip = value;
                    RaisePropertyChanged("KnowledgeMapToolTip");
                }
            }
        }
        public string LearningPathKMapToolTip
        {
            get { return m_LearningPathKMapToolTip; }
            set
            {
                // Same content comparison as KnowledgeMapToolTip; the two tooltips are stored
                // independently.
                if (m_LearningPathKMapToolTip != value)
                {
                    m_LearningPathKMapToolTip = value;
                    RaisePropertyChanged("LearningPathKMapToolTip");
                }
            }
        }
        public bool IsEnabledKnowleadgeMapButton
        {
            get { return m_IsEnabledKnowleadgeMapButton; }
            set
            {
                // The enable flags for the knowledge-map and learning-path buttons are separate;
                // setting one leaves the other unchanged.
                if (m_IsEnabledKnowleadgeMapButton != value)
                {
                    m_IsEnabledKnowleadgeMapButton = value;
                    RaisePropertyChanged("IsEnabledKnowleadgeMapButton");
                }
            }
        }
        public bool IsEnabledLearningPathKMapButton
        {
            get { return m_IsEnabledLearningPathKMapButton; }
            set
            {
                if (m_IsEnabledLearningPathKMapButton != value)
                {
                    m_IsEnabledLearningPathKMapButton = value;
                    RaisePropertyChanged("IsEnabledLearningPathKMapButton");
                }
            }
        }
        public bool IsEnabledButtonLP_KnowledgeMap
        {
            get { return m_IsEnabledButtonLP_KnowledgeMap; }
            set
            {
                if (m_IsEnabledButtonLP_KnowledgeMap != value)
                {
                    m_IsEnabledButtonLP_KnowledgeMap = value;
                    RaisePropertyChanged("IsEnabledButtonLP_KnowledgeMap");
                }
            }
        }
        /// <summary>
        /// Only this flag is stored. Nothing in the setter closes the Help/About drop-down, so
        /// keeping the two open flags apart is up to the callers.
        /// </summary>
        public bool ButtonLP_KnowledgeMapIsOpen
        {
            get { return m_ButtonLP_KnowledgeMapIsOpen; }
            set
            {
                if (m_ButtonLP_KnowledgeMapIsOpen != value)
                {
                    m_ButtonLP_KnowledgeMapIsOpen = value;
                    RaisePropertyChanged("ButtonLP_KnowledgeMapIsOpen");
                }
            }
        }
        public bool ButtonHelpAboutIsOpen
        {
            get { return m_ButtonHelpAboutIsOpen; }
            set
            {
                // Same guarded pattern as ButtonLP_KnowledgeMapIsOpen; assigning true while
                // already true raises nothing.
                if (m_ButtonHelpAboutIsOpen != value)
                {
                    m_ButtonHelpAboutIsOpen = value;
                    RaisePropertyChanged("ButtonHelpAboutIsOpen");
                }
            }
        }
        public bool IsEnabledRefreshButton
        {
            get { return m_IsEnabledRefreshButton; }
            set
            {
                // Stores the flag only; the refresh command itself stays executable regardless of
                // this value, because its RelayCommand is built without a can-execute check.
                if (m_IsEnabledRefreshButton != value)
                {
                    m_IsEnabledRefreshButton = value;
                    RaisePropertyChanged("IsEnabledRefreshButton");
                }
            }
        }
        public Visibility IsVisibleWhatsNewButton
        {
            get { return m_IsVisibleWhatsNewButton; }
            set
            {
                // Unlike its neighbours, this setter has no equality check, so every assignment,
                // even of the current value, raises IsVisibleWhatsNewButton.
                m_IsVisibleWhatsNewButton = value;
                RaisePropertyChanged("IsVisibleWhatsNewButton");
            }
        }
        public bool IsEnabledFavoriteButton
        {
            get { return m_IsEnabledFavoriteButton; }
            set
            {
                if (m_IsEnabledFavoriteButton != value)
                {
                    m_IsEnabledFavoriteButton = value;
                    RaisePropertyChanged("IsEnabledFavoriteButton");
                }
            }
        }
        public bool IsEnabledButtonSearch
        {
            get { return m_IsEnabledButtonSearch; }
            set
            {
                if (m_IsEnabledButtonSearch != value)
                {
                    m_IsEnabledButtonSearch = value;
                    RaisePropertyChanged("IsEnabledButtonSearch");
                }
            }
        }
        public bool IsEnabledButtonRelevanceManager
        {
            get { return m_IsEnabledButtonRelevanceManager; }
            set
            {
                if (m_IsEnabledButtonRelevanceManager != value)
                {
                    m_IsEnabledButtonRelevanceManager = value;
                    RaisePropertyChanged("IsEnabledButtonRelevanceManager");
                }
            }
        }
        public bool IsEnabledButtonFilter
        {
            // The filter, content-type and sort enable flags use _m-prefixed fields but follow the
            // same guarded-setter pattern.
            get { return _mIsEnabledButtonFilter; }
            set
            {
                if (_mIsEnabledButtonFilter != value)
                {
                    _mIsEnabledButtonFilter = value;
                    RaisePropertyChanged("IsEnabledButtonFilter");
                }
            }
        }
        public bool IsEnabledContentType
        {
            get { return _mIsEnabledContentType; }
            set
            {
                if (_mIsEnabledContentType != value)
                {
                    _mIsEnabledContentType = value;
                    RaisePropertyChanged("IsEnabledContentType");
                }
            }
        }
        public bool IsEnabledButtonSort
        {
            get { return _mIsEnabledButtonSort; }
            set
            {
                if (_mIsEnabledButtonSort != value)
                {
                    _mIsEnabledButtonSort = value;
                    RaisePropertyChanged("IsEnabledButtonSort");
                }
            }
        }

        /// <summary>
        /// The search text box and the search button have separate enable flags, so disabling one
        /// does not disable the other.
        /// </summary>
        public bool IsEnabledSearchTextBox
        {
            get { return m_IsEnabledSearchTextBox; }
            set
            {
                if (m_IsEnabledSearchTextBox != value)
                {
                    m_IsEnabledSearchTextBox = value;
                    RaisePropertyChanged("IsEnabledSearchTextBox");
                }
            }
        }

        public ObservableCollection<FilterItem> ContentFilterItems
        {
            get
            {
                // The collection is created on first read, so the getter never returns null even
                // before the setter is used.
                if (m_contentFilterItems == null)
                {
                    m_contentFilterItems = new ObservableCollection<FilterItem>();
                }

                return m_contentFilterItems;
            }

            set
            {
                // The setter replaces the whole collection without an equality check and always
                // raises. Assigning null is accepted; the next read then creates a new empty
                // collection without raising a notification.
                m_contentFilterItems = value;
                RaisePropertyChanged("ContentFilterItems");
            }
        }

        /// <summary>
        /// All and None are two independent booleans; neither setter changes the other, so both can
        /// be true or both false unless callers keep them in step.
        /// </summary>
        public bool ContentFilterIsAllSelected
        {
            get { return m_contentFilterIsAllSelected; }
            set
            {
                if (m_contentFilterIsAllSelected != value)
                {
                    m_contentFilterIsAllSelected = value;
                    RaisePropertyChanged("ContentFilterIsAllSelected");
                }
            }
        }

        public bool ContentFilterIsNoneSelected
        {
            get { return m_contentFilterIsNoneSelected; }
            set
            {
                if (m_contentFilterIsNoneSelected != value)
                {
                    m_contentFilterIsNoneSelected = value;
                    RaisePropertyChanged("ContentFilterIsNoneSelected");
                }
            }
        }

        /// <summary>
        /// The category collection is the source that CategoryFilterItemsBind filters; items must
        /// be added here to appear there.
        /// </summary>
        public ObservableCollection<FilterItem> CategoryFilterItems
        {
            get
            {
                if (m_categoryFilterItems == null)
                {
                    m_categoryFilterItems = new ObservableCollection<FilterItem>();
                }

                return m_categoryFilterItems;
            }

            set
            {
                m_categoryFilterItems = value;
                RaisePropertyChanged("CategoryFilterItems");
            }
        }

        /// <summary>
        /// The getter computes its result on every read from the selected feature and the category
        /// items.
        /// </summary>
        public ObservableCollection<FilterItem> CategoryFilterItemsBind
        {
            get
            {
                this.m_categoryFilterItemsBind = new ObservableCollection<FilterItem>();
                FilterItem defaultItem = new FilterItem();
                // Null means no content type was chosen for the selected feature.
                ContentType? selectedItemType = null;
                // Recent and Quick Starts both use the content type stored as expanded for Recent.
                if (GetSelectedFeature == Constants.Feature_Recent
                    || GetSelectedFeature == Constants.Feature_QuickStarts)
                {
                    selectedItemType = Globals.CASessionInformation.ExpandContentType_Recent;
                }

                // This test stands apart from the if/else chain below. When the feature constants
                // differ, at most one branch in all of these tests sets selectedItemType.
                if (GetSelectedFeature == Constants.Feature_Events)
                {
                    selectedItemType = ContentType.Events;
                }

                // Events and News and Announcements map to fixed ContentType values; Favorite,
                // Search Results, Ongoing Training and Recommended By Others take the content type
                // currently stored as expanded for that feature in the session.
                if (GetSelectedFeature == Constants.Feature_NewsAndAnnouncements)
                {
                    selectedItemType = ContentType.NewsAndAnnouncements;
                }
                else if (GetSelectedFeature == Constants.Feature_Favorite)
                {
                    selectedItemType = Globals.CASessionInformation.ExpandContentType_Favorite;
                }
                else if (GetSelectedFeature == Constants.Feature_SearchResults)
                {
                    selectedItemType = Globals.CASessionInformation.ExpandContentType_Search;
                }
                else if (GetSelectedFeature == Constants.Feature_OngoingTraining)
                {
                    selectedItemType = Globals.CASessionInformation.ExpandContentType_OngoingTraining;
                }
                else if (GetSelectedFeature == Constants.Feature_RecommendedByOthers)
                {
                    selectedItemType = Globals.CASessionInformation.ExpandContentType_RecommendedByOthers;
                }
                // Reads the field rather than CategoryFilterItems, so the lazy creation in that
                // getter does not apply here. Items kept are those whose ItemType equals the
                // chosen type plus every item whose Content equals Resources.NoTag. For example,
                // with Events selected and items typed Events and NewsAndAnnouncements plus a
                // NoTag item, the result holds the Events item and the NoTag item. When no feature
                // matched, the comparison is made against null.
                ObservableCollection<FilterItem> categoryFilterItemsBind = new ObservableCollection<FilterItem>(m_categoryFilterItems.Where(item => item.ItemType.Equals(selectedItemType) || item.Content.Equals(Resources.NoTag)));

                // A new collection is returned on each read, so edits to the returned collection
                // are lost at the next read; change CategoryFilterItems instead.
                return categoryFilterItemsBind;

            }

            set
            {
                // The getter never returns this stored value because it always recomputes; the
                // useful effect of the setter is the notification, which makes bindings read the
                // getter again.
                this.m_categoryFilterItemsBind = value;
                RaisePropertyChanged("CategoryFilterItemsBind");
            }
        }
        /// <summary>
        /// Same independent All/None pair as the content filter.
        /// </summary>
        public bool CategoryFilterIsAllSelected
        {
            get { return m_categoryFilterIsAllSelected; }
            set
            {
                if (m_categoryFilterIsAllSelected != value)
                {
                    m_categoryFilterIsAllSelected = value;
                    RaisePropertyChanged("CategoryFilterIsAllSelected");
                }
            }
        }

        public bool CategoryFilterIsNoneSelected
        {
            get { return m_categoryFilterIsNoneSelected; }
            set
            {
                if (m_categoryFilterIsNoneSelected != value)
                {
                    m_categoryFilterIsNoneSelected = value;
                    RaisePropertyChanged("CategoryFilterIsNoneSelected");
                }
            }
        }

        public string CategoryFilterHeader
        {
            get
            {
                // Null and empty both fall back to Resources.FilterByCategory, and the fallback is
                // stored in the field. Setting an empty string still raises a notification, yet
                // the next read returns the resource text rather than the empty string.
                if (string.IsNullOrEmpty(m_categoryFilterHeader))
                {
                    m_categoryFilterHeader = Resources.FilterByCategory;
                }

                return m_categoryFilterHeader;
            }

            set
            {
                if (m_categoryFilterHeader != value)
                {
                    m_categoryFilterHeader = value;
                    RaisePropertyChanged("CategoryFilterHeader");
                }
            }
        }

        public ObservableCollection<FilterItem> BrandFilterItems
        {
            get
            {
                // Same lazy creation as ContentFilterItems; the setter below likewise accepts null
                // and always raises.
                if (m_brandFilterItems == null)
                {
                    m_brandFilterItems = new ObservableCollection<FilterItem>();
                }

                return m_brandFilterItems;
            }

            set
            {
                m_brandFilterItems = value;
                RaisePropertyChanged("BrandFilterItems");
            }
        }

        public ObservableCollection<FilterItem> RegionFilterItems
        {
            get
            {
                // Region items follow the same pattern: created empty on first read, replaced
                // wholesale by the setter.
                if (m_regionFilterItems == null)
                {
                    m_regionFilterItems = new ObservableCollection<FilterItem>();
                }

                return m_regionFilterItems;
            }

            set
            {
                m_regionFilterItems = value;
                RaisePropertyChanged("RegionFilterItems");
            }
        }

        /// <summary>
        /// Region All/None flags are independent booleans like those of the other filter groups.
        /// </summary>
        public bool RegionFilterIsAllSelected
        {
            get { return m_regionFilterIsAllSelected; }
            set
            {
                if (m_regionFilterIsAllSelected != value)
                {
                    m_regionFilterIsAllSelected = value;
                    RaisePropertyChanged("RegionFilterIsAllSelected");
                }
            }
        }

        public bool RegionFilterIsNoneSelected
        {
            get { return m_regionFilterIsNoneSelected; }
            set
            {
                if (m_regionFilterIsNoneSelected != value)
                {
                    m_regionFilterIsNoneSelected = value;
                    RaisePropertyChanged("RegionFilterIsNoneSelected");
                }
            }
        }

        public ObservableCollection<FilterItem> LanguageFilterItems
        {
            get
            {
                // Language items follow the same lazy-creation pattern as the other filter
                // collections.
                if (m_languageFilterItems == null)
                {
                    m_languageFilterItems = new ObservableCollection<FilterItem>();
                }

                return m_languageFilterItems;
            }

            set
            {
                m_languageFilterItems = value;
                RaisePropertyChanged("LanguageFilterItems");
            }
        }

        /// <summary>
        /// The brand None and All flags behave like the other groups' pairs; setting one does not
        /// change the other.
        /// </summary>
        public bool BrandFilterIsNoneSelected
        {
            get { return m_brandFilterIsNoneSelected; }
            set
            {
                if (m_brandFilterIsNoneSelected != value)
                {
                    m_brandFilterIsNoneSelected = value;
                    RaisePropertyChanged("BrandFilterIsNoneSelected");
                }
            }
        }

        public bool BrandFilterIsAllSelected
        {
            get { return m_brandFilterIsAllSelected; }
            set
            {
                if (m_brandFilterIsAllSelected != value)
                {
                    m_brandFilterIsAllSelected = value;
                    RaisePropertyChanged("BrandFilterIsAllSelected");
                }
            }
        }

        public bool LanguageFilterIsAllSelected
        {
            get { return m_languageFilterIsAllSelected; }
            set
            {
                if (m_languageFilterIsAllSelected != value)
                {
                    m_languageFilterIsAllSelected = value;
                    RaisePropertyChanged("LanguageFilterIsAllSelected");
                }
            }
        }

        public bool LanguageFilterIsNoneSelected
        {
            get { return m_languageFilterIsNoneSelected; }
            set
            {
                if (m_languageFilterIsNoneSelected != value)
                {
                    m_languageFilterIsNoneSelected = value;
                    RaisePropertyChanged("LanguageFilterIsNoneSelected");
                }
            }
        }

        /// <summary>
        /// Each filter group has its own Visibility flag; collapsing a group does not clear its
        /// items or its All/None flags.
        /// </summary>
        public Visibility LanguageFilterVisibility
        {
            get { return m_languageFilterVisibility; }
            set
            { 
                if (m_languageFilterVisibility != value)
                {
                    m_languageFilterVisibility = value;
                    RaisePropertyChanged("LanguageFilterVisibility");
                }
            }
        }

        public Visibility RegionFilterVisibility
        {
            get { return m_regionFilterVisibility; }
            set
            {

                // Same guarded setter as LanguageFilterVisibility; Visibility is an enum, so !=
                // compares values.
                if (m_regionFilterVisibility != value)
                {
                    m_regionFilterVisibility = value;
                    RaisePropertyChanged("RegionFilterVisibility");
                }
            }
        }

        public Visibility BrandFilterVisibility
        {
            get { return m_brandFilterVisibility; }
            set
            {
                if (m_brandFilterVisibility != value)
                {
                    m_brandFilterVisibility = value;
                    RaisePropertyChanged("BrandFilterVisibility");
                }
            }
        }

        /// <summary>
        /// Hiding the category group leaves CategoryFilterItems and the derived
        /// CategoryFilterItemsBind untouched.
        /// </summary>
        public Visibility CategoryFilterVisibility
        {
            get { return m_CategoryFilterVisibility; }
            set
            {
                if (m_CategoryFilterVisibility != value)
                {
                    m_CategoryFilterVisibility = value;
                    RaisePropertyChanged("CategoryFilterVisibility");
                }
            }
        }

        /// <summary>
        /// The course-level group follows the same visibility pattern as the other filter groups.
        /// </summary>
        public Visibility CourseLevelFilterVisibility
        {
            get { return m_courseLevelFilterVisibility; }
            set
            {
                if (m_courseLevelFilterVisibility != value)
                {
                    m_courseLevelFilterVisibility = value;
                    RaisePropertyChanged("CourseLevelFilterVisibility");
                }
            }
        }

        /// <summary>
        /// Course-level None and All flags are independent, as for the other groups.
        /// </summary>
        public bool CourseLevelFilterIsNoneSelected
        {
            get { return m_courseLevelFilterIsNoneSelected; }
            set
            {
                if (m_courseLevelFilterIsNoneSelected != value)
                {
                    m_courseLevelFilterIsNoneSelected = value;
                    RaisePropertyChanged("CourseLevelFilterIsNoneSelected");
                }
            }
        }

        public bool CourseLevelFilterIsAllSelected
        {
            get { return m_courseLevelFilterIsAllSelected; }
            set
            {
                if (m_courseLevelFilterIsAllSelected != value)
                {
                    m_courseLevelFilterIsAllSelected = value;
                    RaisePropertyChanged("CourseLevelFilterIsAllSelected");
                }
            }
        }

        public ObservableCollection<FilterItem> CourseLevelFilterItems
        {
            get
            {
                // The ?? with an assignment creates and stores the empty collection on first read,
                // giving the same result as the if-based getters above.
                return m_courseLevelFilterItems ?? (m_courseLevelFilterItems = new ObservableCollection<FilterItem>());
            }

            set
            {
                m_courseLevelFilterItems = value;
                RaisePropertyChanged("CourseLevelFilterItems");
            }
        }

        /// <summary>
        /// A guarded Visibility flag like the others; it has no link to the filter or sort flags in
        /// this class.
        /// </summary>
        public Visibility GeneralWebBrowserVisibility
        {
            get { return m_GeneralWebBrowserVisibility; }
            set
            {
                if (m_GeneralWebBrowserVisibility != value)
                {
                    m_GeneralWebBrowserVisibility = value;
                    RaisePropertyChanged("GeneralWebBrowserVisibility");
                }
            }
        }

        /// <summary>
        /// The sort-option visibility flags are independent; hiding an option here neither resets
        /// its icon nor changes the current sort.
        /// </summary>
        public Visibility SortByAuthorVisibility
        {
            get { return m_sortByAuthorVisibility; }
            set
            {
                if (m_sortByAuthorVisibility != value)
                {
                    m_sortByAuthorVisibility = value;
                    RaisePropertyChanged("SortByAuthorVisibility");
                }
            }
        }

        public Visibility SortByDateVisibility
        {
            get { return m_sortByDateVisibility; }
            set
            {
                if (m_sortByDateVisibility != value)
                {
                    m_sortByDateVisibility = value;
                    RaisePropertyChanged("SortByDateVisibility");
                }
            }
        }

        public Visibility SortByTitleVisibility
        {
            get { return m_sortByTitleVisibility; }
            set
            {
                if (m_sortByTitleVisibility != value)
                {
                    m_sortByTitleVisibility = value;
                    RaisePropertyChanged("SortByTitleVisibility");
                }
            }
        }
        public Visibility SortByRelevanceVisibility
        {
            get { return m_sortByRelevanceVisibility; }
            set
            {
                // Relevance visibility is stored separately from the relevance icon, so a hidden
                // option keeps its icon value.
                if (m_sortByRelevanceVisibility != value)
                {
                    m_sortByRelevanceVisibility = value;
                    RaisePropertyChanged("SortByRelevanceVisibility");
                }
            }
        }

        public Visibility SortBySortOrderVisibility
        {
            get { return m_sortBySortOrderVisibility; }
            set
            {
                // Sort-order visibility follows the same guarded pattern.
                if (m_sortBySortOrderVisibility != value)
                {
                    m_sortBySortOrderVisibility = value;
                    RaisePropertyChanged("SortBySortOrderVisibility");
                }
            }
        }

        public Visibility SortByCourseLevelVisibility
        {
            get { return m_sortByCourseLevelVisibility; }
            set
            {
                // Course-level sort visibility is separate from CourseLevelFilterVisibility, so
                // the sort option and the filter group can be shown or hidden independently.
                if (m_sortByCourseLevelVisibility != value)
                {
                    m_sortByCourseLevelVisibility = value;
                    RaisePropertyChanged("SortByCourseLevelVisibility");
                }
            }
        }
        public Visibility ContextualVisibility
        {
            get { return m_ContextualVisibility; }
            set
            {
                // Only the flag is stored; ContextualVisibility is not consulted when
                // recommendations arrive, since that handler checks session flags instead.
                if (m_ContextualVisibility != value)
                {
                    m_ContextualVisibility = value;
                    RaisePropertyChanged("ContextualVisibility");
                }
            }
        }
        /// <summary>
        /// SortIsOpen, ContentTypeIsOpen and FilterIsOpen are separate flags; setting one to true
        /// here does not close the others.
        /// </summary>
        public bool SortIsOpen
        {
            get { return m_sortIsOpen; }
            set
            {
                if (m_sortIsOpen != value)
                {
                    m_sortIsOpen = value;
                    RaisePropertyChanged("SortIsOpen");
                }
            }
        }

        public bool ContentTypeIsOpen
        {
            get { return m_contentTypeIsOpen; }
            set
            {
                if (m_contentTypeIsOpen != value)
                {
                    m_contentTypeIsOpen = value;
                    RaisePropertyChanged("ContentTypeIsOpen");
                }
            }
        }

        public bool FilterIsOpen
        {
            get { return m_filterIsOpen; }
            set
            {
                if (m_filterIsOpen != value)
                {
                    m_filterIsOpen = value;
                    RaisePropertyChanged("FilterIsOpen");
                }
            }
        }
        public int DisplayingCurrentCount
        {
            get
            {
                return m_displayingCurrentCount;
            }
            set
            {
                // No link to DisplayingTotalCount is enforced, so the current count can be set
                // above the total or below zero.
                if (m_displayingCurrentCount != value)
                {
                    m_displayingCurrentCount = value;
                    RaisePropertyChanged("DisplayingCurrentCount");
                }
            }
        }
        public string SearchingTextBlock
        {
            get
            {
                return _searchingTextBlock;
            }
            set
            {
                // String content comparison: setting null after text raises a notification, while
                // setting null again does not.
                if (_searchingTextBlock != value)
                {
                    _searchingTextBlock = value;
                    RaisePropertyChanged("SearchingTextBlock");
                }
            }
        }

        public int DisplayingTotalCount
        {
            get
            {
                return m_displayingTotalCount;
            }
            set
            {
                // The total count is stored as given; no check ties it to the current count or to
                // any collection's size.
                if (m_displayingTotalCount != value)
                {
                    m_displayingTotalCount = value;
                    RaisePropertyChanged("DisplayingTotalCount");
                }
            }
        }

        public object SortByAuthorIcon
        {
            get { return m_sortByAuthorIcon; }
            set
            {
                // Icons are typed object, so != compares references: assigning a different but
                // equal icon instance still raises, while reassigning the same instance does not.
                if (m_sortByAuthorIcon != value)
                {
                    m_sortByAuthorIcon = value;
                    RaisePropertyChanged("SortByAuthorIcon");
                }
            }
        }

        public object SortByDateIcon
        {
            get { return m_sortByDateIcon; }
            set
            {
                // Same reference comparison as SortByAuthorIcon.
                if (m_sortByDateIcon != value)
                {
                    m_sortByDateIcon = value;
                    RaisePropertyChanged("SortByDateIcon");
                }
            }
        }

        public object SortByRelevanceIcon
        {
            get { return m_sortByRelevanceIcon; }
            set
            {
                // Same reference comparison as SortByAuthorIcon.
                if (m_sortByRelevanceIcon != value)
                {
                    m_sortByRelevanceIcon = value;
                    RaisePropertyChanged("SortByRelevanceIcon");
                }
            }
        }

        public object SortByTitleIcon
        {
            get { return m_sortByTitleIcon; }
            set
            {
                // Same reference comparison as SortByAuthorIcon; each sort option's icon is set
                // independently.
                if (m_sortByTitleIcon != value)
                {
                    m_sortByTitleIcon = value;
                    RaisePropertyChanged("SortByTitleIcon");
                }
            }
        }

        public object SortBySortOrderIcon
        {
            get { return m_sortBySortOrderIcon; }
            set
            {
                // Same reference comparison as SortByAuthorIcon.
                if (m_sortBySortOrderIcon != value)
                {
                    m_sortBySortOrderIcon = value;
                    RaisePropertyChanged("SortBySortOrderIcon");
                }
            }
        }

        public object SortByCourseLevelIcon
        {
            get { return m_sortByCourseLevelIcon; }
            set
            {
                // Same reference comparison as SortByAuthorIcon.
                if (m_sortByCourseLevelIcon != value)
                {
                    m_sortByCourseLevelIcon = value;
                    RaisePropertyChanged("SortByCourseLevelIcon");
                }
            }
        }

        public string GeneralTextToRender
        {
            get { return m_generalTextToRender; }
            set
            {
                // String content comparison; assigning identical text raises nothing.
                if (m_generalTextToRender != value)
                {
                    m_generalTextToRender = value;
                    RaisePropertyChanged("GeneralTextToRender"); 
                }
            }
        }

        public string ContextualTextToRender
        {
            get { return m_contextualTextToRender; }
            set
            {
                // Kept apart from GeneralTextToRender, so updating one leaves the other's text
                // unchanged.
                if (m_contextualTextToRender != value)
                {
                    m_contextualTextToRender = value;
                    RaisePropertyChanged("ContextualTextToRender");
                }
            }
        }
        #endregion

    }
}
