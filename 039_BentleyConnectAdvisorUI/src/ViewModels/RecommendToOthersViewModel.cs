/*
 * Sends one feed item to other users, picked either by name through an autocomplete search or by
 * typing semicolon-separated email addresses. Callers set the static ItemType and ItemID to
 * identify the item. The Recommend command then checks the input, turns it into RecipientData
 * entries and hands them to AddToRecommendList. That method finds the item in the current
 * feature's feed, clones and stamps it with the sender's details, and serializes it to JSON.
 * InsertItemToRecommendList writes one database row per recipient on a background task, marking
 * each recipient with a success or failure image through the dispatcher, while RecipientItemSource
 * exposes the list for display.
 */
namespace Bentley.Connect.Advisor.UI.ViewModels
{
    using Bentley.Connect.Advisor.UI.Common;
    using System;
    using global::Common.Logging;
    using Bentley.Connect.Advisor.Entity.LearnModel;
    using Bentley.Connect.Advisor.Entity.YouTubeModel;
    using Bentley.Connect.Advisor.Entity.RecommendToOthersModel;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Bentley.Connect.Advisor.Entity;
    using Bentley.Connect.Client.Framework;
    using Bentley.Connect.Advisor.Entity.Enums;
    using Newtonsoft.Json;
    using System.Windows.Input;
    using System.Windows;
    using Bentley.Connect.Advisor.UI.Views;
    using Bentley.Connect.Advisor.Business.FeatureTracking;
    using System.Threading.Tasks;
    using Bentley.Connect.SmartAdvisor.UI.Properties;
    using Bentley.Connect.Advisor.UI.Helpers;
    using Bentley.Connect.Advisor.UI.Models;
    using Bentley.Connect.Advisor.Business;
    using Bentley.Connect.Advisor.Business.Database;

    /// <summary>
    /// Class [RecommendToOthers View Model].
    /// </summary>
    public class RecommendToOthersViewModel : ViewModelBase
    {
        /// <summary>
        /// Stores the user details
        /// </summary>
        private static UserInfo userDetails;

        /// <summary>
        /// Initializes a new instance of the <see cref="RecommendToOthersViewModel" /> class.
        /// </summary>
        public RecommendToOthersViewModel()
        {
            // The logger is assigned inside the try so the catch can use it, and the organization
            // id is requested from the autocomplete manager when the view model is built; a
            // failure there is logged rather than rethrown.
            try
            {
                Logger = LogManager.GetLogger(GetType());
                AutoCompleteManagerForRecommend.GetOrganizationId();
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in RecommendToOthersViewModel constructor", ex);
            }
        }

        /// <summary>
        /// Gets the user details
        /// </summary>
        private static UserInfo UserDetails
        {
            get
            {
                // Read from the manager on first access and cached in a static field, so all
                // instances of this view model share the same user for the life of the process; a
                // null result is fetched again on the next access.
                if (userDetails == null)
                {
                    userDetails = Manager.GetManager().UserManager.UserInfo;
                }

                return userDetails;
            }
        }

        /// <summary>
        /// Gets or sets the Item type
        /// </summary>
        public static string ItemType { get; set; }

        /// <summary>
        /// Gets or sets the Item Id
        /// </summary>
        public static string ItemID { get; set; }

        /// <summary>
        /// Backs SpinnerText; nothing in this class assigns it.
        /// </summary>
        private string m_spinnerText;

        private string m_ErrorMessage;

        /// <summary>
        /// Starts empty, but SearchText, ComboSelected and the search handler replace it, sometimes
        /// with null, so bindings must cope with a null list.
        /// </summary>
        private ObservableCollection<Doc> m_autoCompleteList = new ObservableCollection<Doc>();

        /// <summary>
        /// Gets or sets the AutoComplete list
        /// </summary>
        public ObservableCollection<Doc> AutoCompleteList
        {
            get
            {
                return m_autoCompleteList;
            }

            set
            {
                // Reference comparison only: assigning a different collection with the same
                // contents still raises PropertyChanged.
                if (m_autoCompleteList == value)
                {
                    return;
                }

                m_autoCompleteList = value;
                RaisePropertyChanged("AutoCompleteList");
            }
        }

        private string m_searchText = string.Empty;

        /// <summary>
        /// Gets or sets the value of search text.
        /// </summary>
        public string SearchText
        {
            get
            {
                return m_searchText;
            }
            set
            {
                // Equal text returns early, so no search starts and no notification is raised; the
                // backing field starts as string.Empty so this Equals call has a target on the
                // first set.
                if (m_searchText.Equals(value))
                {
                    return;
                }

                m_searchText = value;
                // The search decision runs on a thread-pool task and reads m_searchText when the
                // task runs, which may already hold a later keystroke; results come back through
                // the SearchCompleted event, not from this call.
                Task.Run(() =>
                {
                    // Only name mode queries the autocomplete manager; in email mode the text is
                    // left as typed for RecommendButton_Click to split.
                    if (ComboSelected.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Name))
                    {
                        // Under three characters, e.g. "ab", the suggestion list is cleared
                        // instead of searching.
                        if (m_searchText.Length < 3)
                        {
                            AutoCompleteList = null;
                        }

                        // At three or more characters, e.g. "abc", a search is started; the
                        // IsNullOrEmpty test is redundant with the length test but harmless.
                        if (!string.IsNullOrEmpty(m_searchText) && m_searchText.Length >= 3)
                        {
                            // Detaching before attaching keeps this instance subscribed once,
                            // however many keystrokes trigger a search, so each completed search
                            // updates the list a single time.
                            AutoCompleteManagerForRecommend.SearchCompleted -= AutoCompleteManagerForRecommend_SearchCompleted;
                            AutoCompleteManagerForRecommend.SearchCompleted += AutoCompleteManagerForRecommend_SearchCompleted;
                            // The text is trimmed before being sent, so "abc " and "abc" search
                            // the same string, and the manager is passed the value 3 alongside it.
                            AutoCompleteManagerForRecommend.HandleIncomingString(m_searchText.Trim(), 3);
                        }
                    }
                });

                // Raised on the caller's thread right after the task is queued, before any search
                // result arrives.
                RaisePropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// The two mode choices come from localized resources; ComboSelected and
        /// RecommendButton_Click compare against these same resource strings, so the lists must
        /// stay in step.
        /// </summary>
        private List<string> comboItemSource = new List<string> { Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Name, Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Email };

        /// <summary>
        /// Gets or sets the ComboBox Item Sourece
        /// </summary>
        public List<string> ComboItemSource
        {
            get
            {
                return comboItemSource;
            }

            set
            {
                comboItemSource = value;
            }
        }

        private ObservableCollection<RecipientData> m_RecipientItemSource = new ObservableCollection<RecipientData>();

        /// <summary>
        /// Gets or sets the combo item source for Recommend To Others lookup Combobox.
        /// </summary>
        public ObservableCollection<RecipientData> RecipientItemSource
        {
            get
            {
                return m_RecipientItemSource;
            }

            set
            {
                if (m_RecipientItemSource == value)
                {
                    return;
                }

                m_RecipientItemSource = value;
                RaisePropertyChanged("RecipientItemSource");
            }
        }

        /// <summary>
        /// Name mode is the default.
        /// </summary>
        private string comboSelected = Resources.Name;

        /// <summary>
        /// Gets and sets combo selected value.
        /// </summary>
        public string ComboSelected
        {
            get
            {
                return comboSelected;
            }

            set
            {
                comboSelected = value;

                // Every change of mode sends focus back to the autocomplete box through the
                // scripting helper.
                ScriptingHelper.recommendToOthers.SetAutoCompleteBoxFocus();

                // Email mode shows the example label; any other value hides it.
                if (comboSelected == Resources.Email)
                {
                    ExampleVisibility = Visibility.Visible;
                }
                else
                {
                    ExampleVisibility = Visibility.Collapsed;
                }

                // Switching modes clears typed text, chosen names and suggestions so entries from
                // one mode are not sent in the other; if SearchText is already empty its setter
                // returns early, which is why AutoCompleteList is cleared explicitly below.
                SearchText = string.Empty;
                SelectedItem.Clear();

                AutoCompleteList = null;
                RaisePropertyChanged("ComboSelected");
            }
        }

        /// <summary>
        /// Collapsed until email mode is chosen.
        /// </summary>
        private Visibility m_exampleVisibility = Visibility.Collapsed;

        /// <summary>
        /// Gets and sets the Visibility of Label.
        /// </summary>
        public Visibility ExampleVisibility
        {
            get
            {
                return m_exampleVisibility;
            }
            set
            {
                m_exampleVisibility = value;
                RaisePropertyChanged("ExampleVisibility");
            }
        }

        /// <summary>
        /// Holds the Doc entries chosen in name mode, which RecommendByName reads; the setter
        /// raises a notification even when the same collection is assigned.
        /// </summary>
        private ObservableCollection<Doc> selectedItems = new ObservableCollection<Doc>();

        /// <summary>
        /// Gets or sets the Selected Item
        /// </summary>
        public ObservableCollection<Doc> SelectedItem
        {
            get
            {
                return selectedItems;
            }
            set
            {
                selectedItems = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Gets or sets the spinner text
        /// </summary>
        public string SpinnerText
        {
            get
            {
                return m_spinnerText;
            }

            set
            {
                if (m_spinnerText == value)
                {
                    return;
                }

                m_spinnerText = value;
                RaisePropertyChanged("SpinnerText");
            }
        }

        /// <summary>
        /// Handles the SearchCompleted event of the AutoCompleteManagerForRecommend control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SearchCompletedEventArgs"/> insance containing the event data.</param>
        private void AutoCompleteManagerForRecommend_SearchCompleted(object sender, Business.EventArguments.SearchCompletedEventArgs e)
        {
            // The event may be raised off the UI thread, so the list is rebuilt through the
            // dispatcher; a fresh collection replaces the bound one on each result rather than
            // updating it in place.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.Info("Executed Event Handler AutoCompleteManagerForRecommend_SearchCompleted");
                var collection = new ObservableCollection<Doc>(e.SearchItemsForRecommend);
                AutoCompleteList = collection;
            }));
        }

        /// <summary>
        /// Starts Hidden, which keeps the bar's space in layout, unlike Collapsed; nothing in this
        /// class changes it.
        /// </summary>
        private Visibility m_visibility = Visibility.Hidden;

        /// <summary>
        /// Gets and Set Loading Bar Visibility feature.
        /// </summary>
        public Visibility LoadingBarVisibility
        {
            get
            {
                return m_visibility;
            }

            set
            {
                if (m_visibility == value)
                {
                    return;
                }

                m_visibility = value;
                RaisePropertyChanged("LoadingBarVisibility");
            }
        }

        /// <summary>
        /// Gets and Set error message text.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return m_ErrorMessage;
            }
            set
            {
                if (m_ErrorMessage == value)
                {
                    return;
                }

                m_ErrorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Gets the Recommend button command.
        /// </summary>
        public ICommand RecommendButtonClickedCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand, which passes the command
                // parameter straight to RecommendButton_Click.
                return new RelayCommand<object>((obj) =>
                {
                    RecommendButton_Click(obj);
                });
            }
        }

        /// <summary>
        /// Recommend To Others clicked
        /// </summary>
        /// <param name="sender">Recommend Button</param>
        private void RecommendButton_Click(object sender)
        {
            // Created before the try so the catch block can close it if anything below throws.
            RecommendToOthersProgress progressWindow = new RecommendToOthersProgress();
            try
            {
                // The selected feature comes from the main window's view model and is the key
                // AddToRecommendList uses to find the feed reader instance.
                string feature = ((ConnectAdvisorViewModel)UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext).GetSelectedFeature;

                // Feature tracking runs before any validation, so a click that then fails
                // validation is still recorded with the item's type and id.
                List<KeyValuePair<string, string>> customDimension = new List<KeyValuePair<string, string>>();
                customDimension.Add(new KeyValuePair<string, string>("ItemType", ItemType));
                customDimension.Add(new KeyValuePair<string, string>("ItemId", ItemID));
                FeatureTrackingAPIWrapper.MarkFeature(customDimension, FeatureTrackingAPIWrapper.RecommendButtonClicked);

                // Name mode needs at least one chosen person and email mode needs non-empty text;
                // each warning returns before the progress window is opened.
                if (ComboSelected.Equals(Resources.Name))
                {
                    if (SelectedItem.Count <= 0)
                    {
                        MessageBox.Show(Resources.ItemNotSelectedForRecommendName, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                    RecommendByName(feature);
                }
                else if (ComboSelected.Equals(Resources.Email))
                {
                    if (string.IsNullOrEmpty(SearchText))
                    {
                        MessageBox.Show(Resources.ItemNotSelectedForRecommendEmail, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                    IEnumerable<string> emailInputList = Array.ConvertAll(SearchText.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries), str => str.Trim()).ToList().Distinct();

                    bool isInvalidEmail = false;

                    // Check for validity of email addresses
                    Parallel.ForEach(emailInputList, currentEmail =>
                    {
                        if (!(currentEmail.Contains(".") && currentEmail.Contains("@")))
                        {
                            isInvalidEmail = true;
                        }
                    });

                    if (isInvalidEmail)
                    {
                        MessageBox.Show(Resources.InvalidEmail, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                    // Runs synchronously on the UI thread up to the point where the database
                    // inserts are handed to a background task.
                    RecommendByEmail(feature, emailInputList);
                }

                // The progress dialog is posted to the dispatcher from a task, so this handler
                // returns before the dialog appears; it also opens when ComboSelected matches
                // neither mode, and ShowDialog blocks inside that dispatcher callback until the
                // window is closed.
                Task.Run(() =>
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        progressWindow.ShowInTaskbar = true;
                        progressWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        progressWindow.Owner = UIController.ConnectAdvisorMainWindow;
                        progressWindow.ShowDialog();
                    }));
                });
            }
            catch (Exception ex)
            {
                // Errors raised inside RecommendByName and RecommendByEmail are caught there, so
                // this block sees only failures from tracking, validation or the calls themselves.
                Logger.Error("Failed in ShareButtonClicked method for Recommend To Others", ex);
                progressWindow.Close();
            }
        }

        /// <summary>
        /// Recommends item to others
        /// </summary>
        /// <param name="emailInputList">The email input list</param>
        /// <param name="feature">The feature ID</param>
        private void RecommendByEmail(string feature, IEnumerable<string> emailInputList)
        {
            try
            {
                // One RecipientData per distinct address, with UserId left null until the lookup
                // below finds a matching user.
                ObservableCollection<RecipientData> recipientList = new ObservableCollection<RecipientData>();

                foreach (var emailId in emailInputList)
                {
                    RecipientData recipientData = new RecipientData();
                    recipientData.UserId = null;
                    recipientData.Recipient = emailId.Trim();

                    recipientList.Add(recipientData);
                }

                // Each address is looked up; a null or empty result keeps UserId null and sets the
                // failure image, so InsertItemToRecommendList skips that recipient. Otherwise the
                // element at index 1 of the result becomes the UserId.
                foreach (string emailId in emailInputList)
                {
                    var emailExists = AutoCompleteManagerForRecommend.CheckForEmailsExist(emailId);
                    if (emailExists == null || emailExists.Count < 1)
                    {
                        // Matches on the exact recipient text; addresses were trimmed and
                        // deduplicated earlier, so each address has one entry.
                        recipientList.Where(r => r.Recipient == emailId).First().ImageData = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameFailed)));
                    }
                    else
                    {
                        recipientList.Where(r => r.Recipient == emailId).First().UserId = emailExists[1];
                    }
                }

                AddToRecommendList(feature, recipientList);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in RecommendByEmail method", ex);
            }
        }

        /// <summary>
        /// Recommends item by name
        /// </summary>
        /// <param name="feature">Id of the feature</param>
        private void RecommendByName(string feature)
        {
            try
            {
                var tempRecipients = SelectedItem;
                ObservableCollection<RecipientData> recipientList = new ObservableCollection<RecipientData>();

                // People already in the list are skipped by comparing the chosen Doc's trimmed
                // UserId with stored ones, while the untrimmed UserId is what gets stored;
                // Recipient holds the trimmed first name.
                foreach (var item in tempRecipients)
                {
                    if (recipientList.Where(r => r.UserId.Equals(item.UserId.Trim())).Count() == 0)
                    {
                        var recipientData = new RecipientData();
                        recipientData.Recipient = item.FirstName.Trim();
                        recipientData.UserId = item.UserId;
                        recipientList.Add(recipientData);
                    }
                }

                AddToRecommendList(feature, recipientList);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in RecommendByName method", ex);
            }
        }

        /// <summary>
        /// Adds the item to Recommended list.
        /// </summary>
        /// <param name="feature">The feature id</param>
        /// <param name="recipientList">The recipient list</param>
        private void AddToRecommendList(string feature, ObservableCollection<RecipientData> recipientList)
        {
            // The static ItemID is saved here and restored in finally because the event branch
            // overwrites it with only the link part; callers see the original composite value
            // afterwards.
            CommonItem commonItem = null;
            string recommendedDataID = string.Empty;
            string originalItemID = ItemID;

            try
            {
                // Each branch finds the item in the current feature's feed by type plus a
                // type-specific key and works on the copy returned by its Clone method. The copy
                // gets the sender's name, id and the current time, an empty Id and status "not
                // viewed", then is serialized to JSON and inserted under a type name. If no item
                // matches, calling Clone on null throws and the catch marks every recipient as
                // failed.
                if (ItemType == ContentType.LearnFeed.ToString())
                {
                    commonItem = ConnectAdvisorReader.CAFeedReaderInstances.Instances[feature].CommonItemList.Where(item => item.Type.ToString().Equals(ItemType) && !string.IsNullOrEmpty((item as LearnItem).CourseID) && (item as LearnItem).CourseID.Equals(ItemID)).FirstOrDefault();
                    var clonedLearnItem = (LearnItem)(commonItem as LearnItem).Clone();
                    clonedLearnItem.RecommendedBy = UserDetails.UserFullName;
                    clonedLearnItem.RecommendedDate = DateTime.Now;
                    clonedLearnItem.RecommendedByUserID = UserDetails.UserId.ToString();
                    clonedLearnItem.Id = string.Empty;
                    clonedLearnItem.StatusForRecommend = "not viewed";
                    string strLearnItem = JsonConvert.SerializeObject(clonedLearnItem); // as LearnItem
                    recommendedDataID = InsertItemToRecommendList(recipientList, strLearnItem, "LearnItem");
                }
                else if (ItemType == ContentType.ContentFeed.ToString() || ItemType == ContentType.CuratedFeed.ToString() || ItemType == ContentType.CommunityFeed.ToString())
                {
                    // RSS-style feeds match on the link with everything from the first '#'
                    // removed, so an ItemID of "page" matches a stored link "page#section".
                    commonItem = ConnectAdvisorReader.CAFeedReaderInstances.Instances[feature].CommonItemList.Where(item => item.Type.ToString().Equals(ItemType) && !string.IsNullOrEmpty((item as RSSItem).Link) && (item as RSSItem).Link.Split('#').FirstOrDefault().Equals(ItemID)).FirstOrDefault();
                    var clonedRSSItem = (RSSItem)(commonItem as RSSItem).Clone();
                    clonedRSSItem.RecommendedBy = UserDetails.UserFullName;
                    clonedRSSItem.RecommendedDate = DateTime.Now;
                    clonedRSSItem.RecommendedByUserID = UserDetails.UserId.ToString();
                    clonedRSSItem.Id = string.Empty;
                    clonedRSSItem.StatusForRecommend = "not viewed";
                    string strRSSItem = JsonConvert.SerializeObject(clonedRSSItem); // as RSSItem
                    recommendedDataID = InsertItemToRecommendList(recipientList, strRSSItem, "RSSItem");
                }
                else if (ItemType == ContentType.YouTube.ToString())
                {
                    commonItem = ConnectAdvisorReader.CAFeedReaderInstances.Instances[feature].CommonItemList.Where(item => item.Type.ToString().Equals(ItemType) && !string.IsNullOrEmpty((item as YouTubeItem).VideoId) && (item as YouTubeItem).VideoId.Equals(ItemID)).FirstOrDefault();
                    var clonedYouTubeItem = (YouTubeItem)(commonItem as YouTubeItem).Clone();
                    clonedYouTubeItem.RecommendedBy = UserDetails.UserFullName;
                    clonedYouTubeItem.RecommendedDate = DateTime.Now;
                    clonedYouTubeItem.RecommendedByUserID = UserDetails.UserId.ToString();
                    clonedYouTubeItem.Id = string.Empty;
                    clonedYouTubeItem.StatusForRecommend = "not viewed";
                    string strYouTubeItem = JsonConvert.SerializeObject(clonedYouTubeItem); // as YouTubeItem
                    recommendedDataID = InsertItemToRecommendList(recipientList, strYouTubeItem, "YouTubeItem");
                }
                else if (ItemType == ContentType.EventFeed.ToString())
                {
                    // For events ItemID holds a link and a date joined by '|'; the date text is
                    // parsed with DateTime.Parse under the current culture and must equal the
                    // item's Date exactly. A value without '|' makes eventList[1] throw, which the
                    // catch below handles.
                    List<string> eventList = ItemID.Split('|').ToList();
                    ItemID = eventList[0];
                    DateTime date = DateTime.Parse(eventList[1]);
                    commonItem = ConnectAdvisorReader.CAFeedReaderInstances.Instances[feature].CommonItemList.OfType<EventItem>().Where(item => item.Type.ToString().Equals(ItemType) && !string.IsNullOrEmpty((item as EventItem).EventLink) && (item as EventItem).EventLink.Equals(ItemID) && DateTime.Equals((item as CommonItem).Date, date)).FirstOrDefault();

                    // Event items are searched first; when none matches, the same link and date
                    // are tried against live course items in the same feed type.
                    if (commonItem != null)
                    {
                        var clonedEventItem = (EventItem)(commonItem as EventItem).Clone();
                        clonedEventItem.RecommendedBy = UserDetails.UserFullName;
                        clonedEventItem.RecommendedDate = DateTime.Now;
                        clonedEventItem.RecommendedByUserID = UserDetails.UserId.ToString();
                        clonedEventItem.Id = string.Empty;
                        clonedEventItem.StatusForRecommend = "not viewed";
                        string strEventItem = JsonConvert.SerializeObject(clonedEventItem); // as EventItem
                        recommendedDataID = InsertItemToRecommendList(recipientList, strEventItem, "EventItem");
                    }
                    else
                    {
                        commonItem = ConnectAdvisorReader.CAFeedReaderInstances.Instances[feature].CommonItemList.OfType<LiveCoursesItem>().Where(item => item.Type.ToString().Equals(ItemType) && !string.IsNullOrEmpty((item as LiveCoursesItem).EventLink) && (item as LiveCoursesItem).EventLink.Equals(ItemID) && DateTime.Equals((item as CommonItem).Date, date)).FirstOrDefault();
                        var clonedLiveCouresItem = (LiveCoursesItem)(commonItem as LiveCoursesItem).Clone();
                        clonedLiveCouresItem.RecommendedBy = UserDetails.UserFullName;
                        clonedLiveCouresItem.RecommendedDate = DateTime.Now;
                        clonedLiveCouresItem.RecommendedByUserID = UserDetails.UserId.ToString();
                        clonedLiveCouresItem.Id = string.Empty;
                        clonedLiveCouresItem.StatusForRecommend = "not viewed";
                        string strLiveCourseItem = JsonConvert.SerializeObject(clonedLiveCouresItem); // as LiveCoursesItem
                        recommendedDataID = InsertItemToRecommendList(recipientList, strLiveCourseItem, "LiveCoursesItem");
                    }
                }
                else if (ItemType == ContentType.SharepointFeed.ToString())
                {
                    commonItem = ConnectAdvisorReader.CAFeedReaderInstances.Instances[feature].CommonItemList.Where(item => item.Type.ToString().Equals(ItemType) && !string.IsNullOrEmpty((item as SharepointItem).UniqueId) && (item as SharepointItem).UniqueId.Equals(ItemID)).FirstOrDefault();
                    var clonedSharepointItem = (SharepointItem)(commonItem as SharepointItem).Clone();
                    clonedSharepointItem.RecommendedBy = UserDetails.UserFullName;
                    clonedSharepointItem.RecommendedDate = DateTime.Now;
                    clonedSharepointItem.RecommendedByUserID = UserDetails.UserId.ToString();
                    clonedSharepointItem.Id = string.Empty;
                    clonedSharepointItem.StatusForRecommend = "not viewed";
                    string strSharePointItem = JsonConvert.SerializeObject(clonedSharepointItem); // as SharepointItem
                    recommendedDataID = InsertItemToRecommendList(recipientList, strSharePointItem, "SharepointItem");
                }
                else if (ItemType == ContentType.YammerFeed.ToString())
                {
                    commonItem = ConnectAdvisorReader.CAFeedReaderInstances.Instances[feature].CommonItemList.Where(item => item.Type.ToString().Equals(ItemType) && !string.IsNullOrEmpty((item as YammerItem).Link) && (item as YammerItem).Link.Equals(ItemID)).FirstOrDefault();
                    var clonedYammerItem = (YammerItem)(commonItem as YammerItem).Clone();
                    clonedYammerItem.RecommendedBy = UserDetails.UserFullName;
                    clonedYammerItem.RecommendedDate = DateTime.Now;
                    clonedYammerItem.RecommendedByUserID = UserDetails.UserId.ToString();
                    clonedYammerItem.Id = string.Empty;
                    clonedYammerItem.StatusForRecommend = "not viewed";
                    string strYammerItem = JsonConvert.SerializeObject(clonedYammerItem); // as YammerItem
                    recommendedDataID = InsertItemToRecommendList(recipientList, strYammerItem, "YammerItem");
                }
                else if (ItemType == ContentType.ProjectAdvisorFeed.ToString())
                {
                    commonItem = ConnectAdvisorReader.CAFeedReaderInstances.Instances[feature].CommonItemList.Where(item => item.Type.ToString().Equals(ItemType) && !string.IsNullOrEmpty((item as ProjectItem).ProjectID) && (item as ProjectItem).ProjectID.Equals(ItemID)).FirstOrDefault();
                    var clonedProjectItem = (ProjectItem)(commonItem as ProjectItem).Clone();
                    clonedProjectItem.RecommendedBy = UserDetails.UserFullName;
                    clonedProjectItem.RecommendedDate = DateTime.Now;
                    clonedProjectItem.RecommendedByUserID = UserDetails.UserId.ToString();
                    clonedProjectItem.Id = string.Empty;
                    clonedProjectItem.StatusForRecommend = "not viewed";
                    string strProjectItem = JsonConvert.SerializeObject(clonedProjectItem); // as ProjectItem
                    recommendedDataID = InsertItemToRecommendList(recipientList, strProjectItem, "ProjectItem");
                }
                else if (ItemType == ContentType.AssetAdvisorFeed.ToString())
                {
                    commonItem = ConnectAdvisorReader.CAFeedReaderInstances.Instances[feature].CommonItemList.Where(item => item.Type.ToString().Equals(ItemType) && !string.IsNullOrEmpty((item as AssetItem).AssetID) && (item as AssetItem).AssetID.Equals(ItemID)).FirstOrDefault();
                    var clonedAssetItem = (AssetItem)(commonItem as AssetItem).Clone();
                    clonedAssetItem.RecommendedBy = UserDetails.UserFullName;
                    clonedAssetItem.RecommendedDate = DateTime.Now;
                    clonedAssetItem.RecommendedByUserID = UserDetails.UserId.ToString();
                    clonedAssetItem.Id = string.Empty;
                    clonedAssetItem.StatusForRecommend = "not viewed";
                    string strAssetItem = JsonConvert.SerializeObject(clonedAssetItem); // as AssetItem
                    recommendedDataID = InsertItemToRecommendList(recipientList, strAssetItem, "AssetItem");
                }
                else
                {
                    // An unrecognized type is only logged; recipients get no status image and
                    // RecipientItemSource is not updated.
                    Logger.Error("AddToRecommend: Unknown Content Type");
                }
            }
            catch (Exception ex)
            {
                // On failure every recipient gets the failure image through the dispatcher, and
                // the list is published so the outcome is visible.
                Application.Current.Dispatcher.InvokeAsync(new Action(() =>
                {
                    recipientList.ToList().ForEach(item => item.ImageData = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameFailed))));
                }));

                RecipientItemSource = recipientList;
                Logger.Error("Failed in AddToRecommendList method", ex);
            }
            finally
            {
                ItemID = originalItemID;
            }
        }

        /// <summary>
        /// Inserts the item to recommend list.
        /// </summary>
        /// <param name="recipientList">The recipient list</param>
        /// <param name="itemToBeInserted">The item to be inserted</param>
        private string InsertItemToRecommendList(ObservableCollection<RecipientData> recipientList, string itemToBeInserted, string itemType)
        {
            // The current ItemID is captured because the background task may run after
            // AddToRecommendList's finally has restored the static value; for events this is the
            // link part. ItemType, by contrast, is read inside the task when it runs.
            string recommendedDataID = string.Empty;
            string itemId = ItemID;
            try
            {
                // Inserts run on a thread-pool task, so exceptions thrown inside it do not reach
                // the catch below and this method continues before any insert completes.
                Task.Run(() =>
                {
                    foreach (var recipient in recipientList)
                    {
                        // Recipients with a null UserId, such as email addresses with no matching
                        // user, are skipped and keep whatever image they already have.
                        if (recipient.UserId != null)
                        {
                            // The product id goes through ToString and int.Parse; a non-numeric
                            // value throws inside the task.
                            recommendedDataID = RecommendToOthersDatabase.InsertIntoRecommend(ItemType, itemId, recipient.UserId, int.Parse(Globals.CASessionInformation.ProductId.ToString()), itemToBeInserted, itemType);
                            // A non-empty returned id counts as success and gets the success
                            // image, otherwise the failure image; both updates go through the
                            // dispatcher because this loop runs off the UI thread, and each picks
                            // the first recipient with the same UserId.
                            if (!string.IsNullOrEmpty(recommendedDataID))
                            {
                                Application.Current.Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    recipientList.Where(r => r.UserId == recipient.UserId).First().ImageData = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameSuccess)));
                                }));

                            }
                            else
                            {
                                Application.Current.Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    recipientList.Where(r => r.UserId == recipient.UserId).First().ImageData = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameFailed)));
                                }));
                            }
                        }
                    }
                });

                // Published right away, before the inserts finish; the status images are filled in
                // later as each insert returns.
                RecipientItemSource = recipientList;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in InsertItemToRecommendList method", ex);
            }

            // Returns whatever recommendedDataID holds at this moment; the task assigns it only as
            // each insert completes.
            return recommendedDataID;
        }
    }
}
