/*
 * Plays course material from several sources in one window: learning-catalog modules, SharePoint
 * files and folder trees, Yammer posts, YouTube videos and PDF files. Each item is turned into an
 * HTML document or a URL that the view renders through bound properties. The public Load methods
 * mostly run on the thread pool, fetch module lists or posts there, and post each property change
 * back to the WPF dispatcher. Static events from VideoScriptingHelper report clicks and playback
 * times from page script. Their handlers choose the next item and keep the time and duration
 * fields that are saved to the SharePoint transcript database when the item changes or the window
 * closes.
 */
using Bentley.Connect.Advisor.UI.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.DataProviders;
using Bentley.Connect.Advisor.UI.DataProviders;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.PersonalLearn;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Advisor.UI.Controls;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using PluginContract;
using Common.Logging;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    /// <summary>
    /// Most state belongs to one window. The event subscriptions target static events, and
    /// UserDetails and both launch locks are static, so every open window shares them.
    /// </summary>
    public class VideoWindowViewModel : ViewModelBase, IDisposable
    {
        private string _title = string.Empty;
        /// <summary>
        /// Modules of the course loaded by LoadLearnVideo. The learn-video click handler searches
        /// this list by CourseID, so a click can only resolve to a module of the most recently
        /// loaded course.
        /// </summary>
        private List<LearnItem> _courseModules;
        /// <summary>
        /// Modules of the SharePoint item loaded by LoadSharePointVideo. The SharePoint click
        /// handler matches them by UniqueId.
        /// </summary>
        private List<SharepointItem> _sharepointCourseModules;
        /// <summary>
        /// Folder tree passed to LoadSharePointTreeStructure. FindNodeInSharepointTreeItems
        /// searches it when a tree node is clicked in the page.
        /// </summary>
        private List<TreeItem> _sharepointTreeItems;
        public WebBrowserCustom webbrowserCustom;
        private bool _DoRefresh;
        private Visibility _visibility = Visibility.Collapsed;
        private Visibility _InformationWebBrowserVisibility = Visibility.Collapsed;
        private string _spinnerText;
        private string _textToRenderVideo;
        private string _PDFToRender;
        private string _textToRenderInformation;
        private object _scriptingObject;
        /// <summary>
        /// Latest playback position and length reported by page script for the current SharePoint
        /// video. They are written as time spent and duration when the user moves to another item
        /// or closes the window.
        /// </summary>
        private double _currentModuleTimeSpent;
        private double _currentModuleDuration;
        /// <summary>
        /// The SharePoint item whose progress the handlers record. It is replaced whenever a new
        /// item or tree node is shown.
        /// </summary>
        private SharepointItem _currentSharepointItem;
        /// <summary>
        /// Static, so the guard spans all windows. It is taken with a zero timeout, so a second
        /// assessment click that arrives while another thread holds the lock is dropped rather than
        /// queued.
        /// </summary>
        private static object assessmentUrlLock_obj = new object();
        /// <summary>
        /// Separate from the assessment lock, so a pending assessment launch does not block a
        /// hands-on download, and the reverse.
        /// </summary>
        private static object HandsOnUrlLock_obj = new object();


        /// <summary>
        /// Wires page-script callbacks to this view model and makes sure the shared user details
        /// are loaded before any transcript is written.
        /// </summary>
        public VideoWindowViewModel()
        {
            // The helper instance is exposed for binding through ScriptingObject, but its events
            // are static on the class. The subscriptions below are therefore not tied to this
            // particular helper object.
            var scriptObject = new VideoScriptingHelper();
            VideoScriptingHelper.OnPlayLearnVideoChanged += videoScriptingHelper_OnPlayLearnVideoChanged;
            VideoScriptingHelper.OnPlaySharePointVideoChanged += videoScriptingHelper_OnPlaySharePointVideoChanged;
            VideoScriptingHelper.OnPlaySharePointVideoTreeView += videoScriptingHelper_OnPlaySharePointVideoTreeView;
            VideoScriptingHelper.OnSharepointVideoCurrentTimeChanged += VideoScriptingHelper_OnSharepointVideoCurrentTimeChanged;
            VideoScriptingHelper.OnLoadedMetadata += VideoScriptingHelper_OnLoadedMetadata;
            VideoScriptingHelper.OnDurationChanged += VideoScriptingHelper_OnDurationChanged;
            ScriptingObject = scriptObject;
            // Loaded only once. The first window fixes the user for every later window, because
            // UserDetails is static.
            if (UserDetails == null)
            {
                UserDetails = Manager.GetManager().UserManager.UserInfo;
            }
        }

        /// <summary>
        /// Each read builds a new RelayCommand. It ignores its parameter and raises the static
        /// ToggleModulesPlaylistChanged event with this view model as sender.
        /// </summary>
        public ICommand ToggleModulesPlaylistCommand
        {
            get
            {
                return new RelayCommand<object>(obj =>
                {
                    ToggleModulesPlaylistChanged(this, new EventArgs());
                });
            }
        }

        /// <summary>
        /// Must be called when the window goes away. The static events keep references to these
        /// handlers, so without this call the instance stays alive and keeps reacting to
        /// page-script callbacks.
        /// </summary>
        public void UnsubscribeEvents()
        {
            VideoScriptingHelper.OnPlayLearnVideoChanged -= videoScriptingHelper_OnPlayLearnVideoChanged;
            VideoScriptingHelper.OnPlaySharePointVideoChanged -= videoScriptingHelper_OnPlaySharePointVideoChanged;
            VideoScriptingHelper.OnPlaySharePointVideoTreeView -= videoScriptingHelper_OnPlaySharePointVideoTreeView;
            VideoScriptingHelper.OnSharepointVideoCurrentTimeChanged -= VideoScriptingHelper_OnSharepointVideoCurrentTimeChanged;
            VideoScriptingHelper.OnLoadedMetadata -= VideoScriptingHelper_OnLoadedMetadata;
            VideoScriptingHelper.OnDurationChanged -= VideoScriptingHelper_OnDurationChanged;
        }

        /// <summary>
        /// Shared by all instances. Its UserId becomes the user key for every SharePoint transcript
        /// read or write in this class.
        /// </summary>
        private static UserInfo UserDetails { get; set; }
        /// <summary>
        /// These events are static, so each subscriber hears every window's requests. The view
        /// model passes itself as sender so listeners can tell which window raised the event.
        /// </summary>
        public static event EventHandler<EventArgs> ToggleModulesPlaylistChanged;
        public static event EventHandler<EventArgs> CollapseModulesPlaylist;
        public static event EventHandler<KeyValuePair<string, object[]>> InvokeScriptInformationBrowser;

        public List<LearnItem> CourseModules
        {
            get { return _courseModules; }
        }

        public List<SharepointItem> SharepointCourseModules
        {
            get { return _sharepointCourseModules; }
        }
        public List<TreeItem> SharepointTreeItems
        {
            get { return _sharepointTreeItems; }
        }
        /// <summary>
        /// Setters with an equality guard raise PropertyChanged only on a real change.
        /// TextToRenderVideo and PDFToRender have no guard, so assigning the same document again
        /// still raises the event and lets the view reload it.
        /// </summary>
        public string SpinnerText
        {
            get { return _spinnerText; }
            set
            {
                if (_spinnerText == value)
                {
                    return;
                }
                _spinnerText = value;
                RaisePropertyChanged("SpinnerText");
            }
        }

        public Visibility LoadingBarVisibility
        {
            get { return _visibility; }
            set
            {
                if (_visibility == value)
                {
                    return;
                }
                _visibility = value;
                RaisePropertyChanged("LoadingBarVisibility");
            }
        }
        public Visibility InformationWebBrowserVisibility
        {
            get { return _InformationWebBrowserVisibility; }
            set
            {
                if (_InformationWebBrowserVisibility == value)
                {
                    return;
                }
                _InformationWebBrowserVisibility = value;
                RaisePropertyChanged("InformationWebBrowserVisibility");
            }
        }
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title == value)
                {
                    return;
                }
                _title = value;
                RaisePropertyChanged("Title");
            }
        }
        public object ScriptingObject
        {
            get { return _scriptingObject; }
            set
            {
                if (_scriptingObject == value)
                {
                    return;
                }
                _scriptingObject = value;
                RaisePropertyChanged("ScriptingObject");
            }
        }
        public string TextToRenderVideo
        {
            get { return _textToRenderVideo; }
            set
            {
                _textToRenderVideo = value;
                RaisePropertyChanged("TextToRenderVideo");
            }
        }
        public string PDFToRender
        {
            get { return _PDFToRender; }
            set
            {
                _PDFToRender = value;
                RaisePropertyChanged("PDFToRender");
            }
        }
        /// <summary>
        /// Raises PropertyChanged only when set to true. Assigning false resets the flag silently,
        /// so the next assignment of true notifies the view again.
        /// </summary>
        public bool DoRefresh
        {
            get { return _DoRefresh; }
            set
            {
                _DoRefresh = value;
                if (_DoRefresh)
                    RaisePropertyChanged("DoRefresh");
            }
        }
        public string TextToRenderInformation
        {
            get { return _textToRenderInformation; }
            set
            {
                if (_textToRenderInformation == value)
                {
                    return;
                }

                _textToRenderInformation = value;
                RaisePropertyChanged("TextToRenderInformation");
            }
        }

        /// <summary>
        /// A plain property with no change notification. Transcript-saving code running on pool
        /// threads reads it to know which item to record.
        /// </summary>
        public SharepointItem CurrentSharepointItem
        {
            get { return _currentSharepointItem; }
            set { _currentSharepointItem = value; }
        }
        /// <summary>
        /// The Task.Run only hands the work straight back to the dispatcher, so the lookup, title
        /// change and launches all run on the UI thread. Lectures play in the embedded player,
        /// assessments open their URL externally, and hands-on items download a file. Only the last
        /// two create a transcript record here.
        /// </summary>
        private void videoScriptingHelper_OnPlayLearnVideoChanged(object sender, string courseID)
        {
            try
            {
                Task.Run(() =>
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.AppStarting;
                        // CourseModules is null until a course has been loaded, and then no item
                        // matches and nothing happens.
                        LearnItem learnItem = CourseModules == null ? null : CourseModules.Find(item => item.CourseID.Equals(courseID));
                        if (learnItem != null && !string.IsNullOrEmpty(learnItem.Title))
                        {
                            // Keeps only the text before the first " > " and appends the module
                            // title. For example, "Course A > Old module" becomes "Course A >
                            // Intro". A title without the separator is kept whole as the prefix.
                            string[] titleParts = Title.Split(new string[] { " > " }, StringSplitOptions.None);
                            this.Title = titleParts[0] + " > " + learnItem.Title;
                        }
                        if (learnItem != null)
                        {
                            if (learnItem.CourseType.Equals("Lecture", StringComparison.InvariantCultureIgnoreCase))
                            {
                               ShowLearnVideo(learnItem);
                            }

                            else if (learnItem.CourseType.Equals("Assessment", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // A zero timeout means the call never waits. If the lock is held
                                // by another thread, this click does nothing.
                                if (Monitor.TryEnter(assessmentUrlLock_obj, 0))
                                {
                                    try
                                    {
                                        if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                                        {
                                            Logger.Info("Assessment Url : " + learnItem.CourseURL);
                                        }

                                        // The click is tracked with the raw course URL before the
                                        // final assessment URL is built.
                                        FeatureTrackingAPIWrapper.MarkFeature(Constants.LearnAssessmentClicked, learnItem.CourseURL, FeatureTrackingAPIWrapper.LearnAssessmentClicked);
                                        string assessmentUrl = LearnDataProvider.Instance.GetAssessmentUrl(learnItem);
                                        if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                                        {
                                            Logger.Info("Final Assessment Url : " + assessmentUrl);
                                        }

                                        if (!string.IsNullOrEmpty(assessmentUrl))
                                        {
                                            // Process.Start hands the URL to the shell, which
                                            // opens it in the user's default handler for that
                                            // scheme.
                                            System.Diagnostics.Process.Start(assessmentUrl);
                                            // A transcript record is created only the first time,
                                            // when the user's transcripts do not yet contain this
                                            // CourseID. The write runs on the pool so the UI
                                            // thread is not held. int.Parse requires a numeric
                                            // CourseID.
                                            if (!UserBasedSuggestion.UserTranscripts.Exists(c => c.CourseID == learnItem.CourseID))
                                            {
                                                Task.Run(() => { LearnService.UpdateTranscriptRecord(int.Parse(learnItem.CourseID)); }
                                               );
                                            }
                                        }
                                        else
                                        {
                                            Logger.Debug("Assessment Url is null");
                                        }

                                    }
                                    catch (Exception)
                                    {
                                        // Any failure while building or opening the URL ends in
                                        // the same support message. The finally block still
                                        // releases the lock.
                                        System.Windows.MessageBox.Show(Resources.ContactBentleySupportTeam);
                                    }
                                    finally
                                    {
                                        Monitor.Exit(assessmentUrlLock_obj);
                                    }
                                }
                            }

                            else if (learnItem.CourseType.Equals("Hands-On", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Follows the same pattern as assessments: track the click,
                                // resolve the URL, act on it, then record the transcript once,
                                // with its own non-waiting lock.
                                if (Monitor.TryEnter(HandsOnUrlLock_obj, 0))
                                {
                                    try
                                    {
                                        if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                                        {
                                            Logger.Info("Hands-On Url : " + learnItem.CourseURL);
                                        }
                                        FeatureTrackingAPIWrapper.MarkFeature(Constants.LearnHandsOnClicked, learnItem.CourseURL, FeatureTrackingAPIWrapper.LearnHandsOnClicked);
                                        string handsOnUrl = LearnDataProvider.Instance.GetHandsOnUrl(learnItem);
                                        // Unlike assessments, the resolved URL is not checked for
                                        // emptiness before the download is attempted.
                                        FileDownloaderMgr.DownloadFileFromUrl(handsOnUrl);
                                        if (!UserBasedSuggestion.UserTranscripts.Exists(c => c.CourseID == learnItem.CourseID))
                                        {
                                            Task.Run(() => { LearnService.UpdateTranscriptRecord(int.Parse(learnItem.CourseID)); }
                                             );
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Logger.Error("Error downloading Hands-on", e);
                                        System.Windows.MessageBox.Show(Resources.ContactBentleySupportTeam);
                                    }
                                    finally
                                    {
                                        Monitor.Exit(HandsOnUrlLock_obj);
                                    }
                                }
                            }

                        }
                    }));
                });
            }
            catch (Exception exception)
            {
                Logger.Error("videoWindow VideoScriptingHelper PlayLearnVideo", exception);
            }
        }
        /// <summary>
        /// Handles a click on a module in the SharePoint playlist. It first stores progress for the
        /// current item on the pool, then selects and shows the clicked item on the UI thread.
        /// </summary>
        private void videoScriptingHelper_OnPlaySharePointVideoChanged(object sender, string uniqueId)
        {
            try
            {
                Task.Run(() =>
                {
                    if (CurrentSharepointItem != null)
                    {
                        // Document types and folders are skipped because they have no playback
                        // time to save. FileType is lowercased for the supported-document check
                        // but compared as-is with "folder".
                        if (!Entity.Globals.CASessionInformation.SharePointSupportedDoc.Any(i => i.Equals(CurrentSharepointItem.FileType.ToLower())) && CurrentSharepointItem.FileType != "folder")
                        {
                            string userGuid = UserDetails.UserId.ToString();
                            SharepointTranscriptDatabase.UpdateSharepointUserTranscript(userGuid, CurrentSharepointItem, this._currentModuleTimeSpent, this._currentModuleDuration, PluginHostProviderCA.PluginName);
                        }
                    }
                });
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    // Looks the clicked module up in the list from LoadSharePointVideo. An id not
                    // in that list, or no list loaded, leaves the window unchanged.
                    SharepointItem sharepointItem = SharepointCourseModules == null ? null : SharepointCourseModules.Find(item => item.UniqueId.Equals(uniqueId));
                    if (sharepointItem != null && !string.IsNullOrEmpty(sharepointItem.Title))
                    {
                        string[] titleParts = Title.Split(new string[] { " > " }, StringSplitOptions.None);
                        this.Title = titleParts[0] + " > " + sharepointItem.Title;
                    }
                    if (sharepointItem != null)
                    {
                        ShowSharepointVideo(sharepointItem);
                    }
                }));
            }
            catch (Exception exception)
            {
                Logger.Error("videoWindow VideoScriptingHelper PlaySharePointVideo", exception);
            }
        }
        /// <summary>
        /// Handles a click on a node of the SharePoint folder tree. The page script supplies both
        /// the id and the display title, so the title does not come from a list lookup.
        /// </summary>
        private void videoScriptingHelper_OnPlaySharePointVideoTreeView(object sender, string uniqueid, string title)
        {
            try
            {
                Task.Run(() =>
                {
                    if (CurrentSharepointItem != null)
                    {
                        // Here the exclusion is the literal type "pdf" plus folders, not the
                        // configured list of supported document types.
                        if (CurrentSharepointItem.FileType != "pdf" && CurrentSharepointItem.FileType != "folder")
                        {
                            string userGuid = UserDetails.UserId.ToString();
                            SharepointTranscriptDatabase.UpdateSharepointUserTranscript(userGuid, CurrentSharepointItem, this._currentModuleTimeSpent, this._currentModuleDuration, PluginHostProviderCA.PluginName);
                        }
                    }
                });
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // An empty title from the page leaves the window title as it is.
                    if (!string.IsNullOrEmpty(title))
                    {
                        string[] titleParts = Title.Split(new string[] { " > " }, StringSplitOptions.None);
                        this.Title = titleParts[0] + " > " + title;
                    }
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    ShowSharepointVideo(uniqueid);
                }));
            }
            catch (Exception exception)
            {
                Logger.Error("Failed in OnPlaySharePointVideoTreeView", exception);
            }
        }

        /// <summary>
        /// Shows a PDF at a given page by clearing both HTML panes, collapsing the playlist and
        /// handing the view a URL with PDF open parameters.
        /// </summary>
        internal void ShowPDFFile(string filePath, int pageNumber, bool doRefresh)
        {
            Title = Path.GetFileName(filePath);
            // For example, filePath "C:\docs\guide.pdf" with pageNumber 3 gives
            // "C:\docs\guide.pdf#page=3&navpanes=0&toolbar=1&scrollbar=1&zoom=100". That URL opens
            // page 3 at 100% zoom with the navigation pane hidden and the toolbar and scrollbar
            // shown.
            var url = filePath + "#page=" + pageNumber + "&navpanes=0&toolbar=1&scrollbar=1&zoom=100";
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.AppStarting;
                // Both browsers get an empty document, so video or module content from the
                // previous item does not stay visible beside the PDF.
                var message = "<div> </div>";
                TextToRenderInformation = BaseHtmlProvider.GetHTMLDocument("", message, string.Empty);
                TextToRenderVideo = BaseHtmlProvider.GetHTMLDocument("", message, string.Empty);
                if (CollapseModulesPlaylist != null)
                {
                    CollapseModulesPlaylist(this, new EventArgs());
                }
                PDFToRender = url;
                // The refresh is delayed by 3000 ms on a pool thread, then DoRefresh is set on the
                // dispatcher. The flag only notifies on true, so each such call triggers one
                // refresh.
                if (doRefresh)
                {
                    Task.Run(() =>
                    {
                        Thread.Sleep(3000);
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            DoRefresh = true;
                        }));
                    });
                }
            }));
        }

        /// <summary>
        /// Loads a learning course on the pool. Course containers are expanded into their modules,
        /// a single lecture plays at once, and anything else shows the module list with a prompt to
        /// pick a video.
        /// </summary>
        public void LoadLearnVideo(LearnItem learnItem)
        {
            Task.Run(() =>
           {
               try
               {
                   if (learnItem == null)
                   {
                       return;
                   }
                   if (!string.IsNullOrEmpty(learnItem.Title))
                   {
                       this.Title = learnItem.Title;
                   }

                   // An item without its own CourseURL is treated as a course container, and its
                   // modules are fetched by CourseID. An item with a URL is used as its own
                   // one-module list.
                   if (string.IsNullOrEmpty(learnItem.CourseURL))
                   {
                       FeatureTrackingAPIWrapper.MarkFeature(Constants.GetModulesCourseId, learnItem.CourseID, FeatureTrackingAPIWrapper.GetModules);
                       this._courseModules = GetCourseModules(learnItem);
                   }
                   else
                   {
                       this._courseModules = new List<LearnItem> { learnItem };
                   }
                   // With zero modules a placeholder is shown. With exactly one lecture the list
                   // is shown in its single-item form and the lecture starts. With one non-lecture
                   // item or several modules, the list and a selection page are shown.
                   if (this._courseModules.Count == 0)
                   {
                       System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                       {
                           TextToRenderVideo = Bentley.Connect.Advisor.UI.HtmlProviders.LearnHtmlProvider.Instance.GetNoLearnModulesInCourseDocument();
                       }));
                   }
                   else if (this._courseModules.Count == 1 && this._courseModules[0].CourseType == "Lecture")
                   {
                       System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                       {
                           TextToRenderInformation = LearnHtmlProvider.Instance.GetCourseModulesDocument(this._courseModules, true);
                           if (ToggleModulesPlaylistChanged != null)
                           {
                               ToggleModulesPlaylistChanged(this, new EventArgs());
                           }
                       }));
                       // Called from the pool thread right after the UI update is queued.
                       // ShowLearnVideo starts its own task and posts the player document later,
                       // after the network check.
                       ShowLearnVideo(this._courseModules[0]);
                   }
                   else
                   {
                       System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                       {
                           TextToRenderInformation = LearnHtmlProvider.Instance.GetCourseModulesDocument(this._courseModules, false);
                           TextToRenderVideo = LearnHtmlProvider.Instance.GetSelectVideoDocument(this._courseModules);
                           if (ToggleModulesPlaylistChanged != null)
                           {
                               ToggleModulesPlaylistChanged(this, new EventArgs());
                           }
                       }));
                   }
               }
               catch (Exception exception)
               {
                   Logger.Error("videoWindow LoadLearnVideo", exception);
               }
           });
        }

        /// <summary>
        /// Loads a SharePoint folder tree. The items are stored first so later tree-node clicks can
        /// resolve against them, then one of three documents is chosen by the tree's size and its
        /// first item's type.
        /// </summary>
        public void LoadSharePointTreeStructure(List<TreeItem> treeItems, string title)
        {
            Task.Run(() =>
           {
               _sharepointTreeItems = treeItems;
               if (!string.IsNullOrEmpty(title))
               {
                   this.Title = title;
               }
               // An empty or null tree shows a placeholder. A tree with one item that is a
               // supported video, a "url" or a supported document is opened directly. Anything
               // else shows the tree beside a selection page.
               if (treeItems == null || treeItems.Count == 0)
               {
                   System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                   {
                       TextToRenderVideo = Bentley.Connect.Advisor.UI.HtmlProviders.SharepointHtmlProvider.Instance.GetNoLearnModulesInCourseDocument();
                   }));
               }
               else if (treeItems.Count == 1 && (Entity.Globals.CASessionInformation.SharePointSupportedVideo.Any(i => i.Equals(treeItems[0].Type.ToLower())) || treeItems[0].Type == "url" || Entity.Globals.CASessionInformation.SharePointSupportedDoc.Any(i => i.Equals(treeItems[0].Type.ToLower()))))
               {
                   System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                   {
                       TextToRenderInformation = SharepointHtmlProvider.Instance.GetTreeStructureDocument(treeItems);
                       if (treeItems[0].Type.Equals("url"))
                       {
                           TextToRenderVideo = SharepointHtmlProvider.Instance.GetSelectVideoDocument();
                       }
                       // When the session opens content in the browser, a supported document gets
                       // the selection page in the video pane. The document itself is shown by
                       // ShowSharepointVideo below.
                       if (Entity.Globals.CASessionInformation.SessionComData.OpenInBrowser)
                       {
                           if (Entity.Globals.CASessionInformation.SharePointSupportedDoc.Any(i => i.Equals(treeItems[0].Type)))
                           {
                               TextToRenderVideo = SharepointHtmlProvider.Instance.GetSelectVideoDocument();
                           }
                       }
                       if (ToggleModulesPlaylistChanged != null)
                       {
                           ToggleModulesPlaylistChanged(this, new EventArgs());
                       }
                   }));
                   // Opens the only item through the tree lookup overload. That overload also sets
                   // CurrentSharepointItem from the node.
                   ShowSharepointVideo(treeItems[0].UniqueId);
               }
               else
               {
                   System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                   {
                       TextToRenderInformation = SharepointHtmlProvider.Instance.GetTreeStructureDocument(treeItems);
                       TextToRenderVideo = SharepointHtmlProvider.Instance.GetSelectVideoDocument();
                       if (ToggleModulesPlaylistChanged != null)
                       {
                           ToggleModulesPlaylistChanged(this, new EventArgs());
                       }
                   }));
               }
           });
        }
        /// <summary>
        /// Runs synchronously on the calling thread, including the network fetch. Only the final
        /// document assignment is posted to the dispatcher.
        /// </summary>
        public void LoadYammerPost(YammerItem yammerItem)
        {
            try
            {
                Title = Resources.TextYammerPost;
                // Without a stored access token, the authentication-failed document is shown and
                // no fetch is tried.
                if (!PluginHostProviderCA.IsYammerAccessTokenPresent())
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TextToRenderVideo = YammerHtmlProvider.Instance.GetYammerAuthenticationFailedDocument();
                    }));
                }
                else
                {
                    // Retry.Run repeats the fetch up to ConnectAdvisorSettings.MaxRetries times
                    // and hands failures to FailureHandling.HandleFailure.
                    List<CAProperties> posts = Retry.Run(() => PluginHostProviderCA.GetCompletePost(yammerItem.MessageID), ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                    List<YammerItem> yammerItems = new List<YammerItem>();
                    foreach (CAProperties post in posts)
                    {
                        var item = new YammerItem()
                        {
                            Author = post.Author,
                            NotifiedUsers = post.NotifiedUsers,
                            MugshotUrl = post.MugshotUrl,
                            LikedBy = post.LikedBy,
                            IsLiked = post.IsLiked,
                            RepliedToID = post.RepliedToID,
                            SenderID = post.SenderID,
                            GroupName = post.GroupName,
                            Description = post.Description,
                            Created = post.Created,
                            Url = post.Url,
                            MessageID = post.MessageID,
                            ThreadId = post.ThreadId,
                        };
                        // Duplicates are dropped by MessageID, keeping the first occurrence. For
                        // example, posts with ids 5, 7, 5 become 5, 7.
                        if (!yammerItems.Exists(x => x.MessageID == item.MessageID))
                            yammerItems.Add(item);

                    }
                    ShowYammerPost(yammerItems, yammerItem.GroupName);
                }
            }
            catch (Exception exception)
            {
                Logger.Error("Error in LoadYammerPost", exception);
            }
        }
        /// <summary>
        /// The caller may be on any thread, so rendering of the post list is posted to the
        /// dispatcher.
        /// </summary>
        public void ShowYammerPost(List<YammerItem> yammerItems, string yammerGroupName)
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    TextToRenderVideo = YammerHtmlProvider.Instance.GetYammerPostDocument(yammerItems, yammerGroupName);
                }));
            }
            catch (Exception exception)
            {
                Logger.Error("Failed in ShowYammerPost method of VideoWindowViewModel", exception);
            }
        }
        /// <summary>
        /// Loads a SharePoint item on the pool. It follows the same three-way branching as
        /// LoadLearnVideo, but a single item of any type is opened directly.
        /// </summary>
        public void LoadSharePointVideo(SharepointItem sharepointItem)
        {
            Task.Run(() =>
          {
              try
              {
                  if (sharepointItem == null)
                  {
                      return;
                  }
                  if (!string.IsNullOrEmpty(sharepointItem.Title))
                  {
                      this.Title = sharepointItem.Title;
                  }

                  // A non-empty Link makes the item a container whose modules are fetched. An item
                  // without a Link becomes a one-item list.
                  if (!string.IsNullOrEmpty(sharepointItem.Link))
                  {
                      Logger.Info("[CA-PC]: Calling GetSharePointCourseModules from LoadSharePointVideo");
                      this._sharepointCourseModules = GetSharePointCourseModules(sharepointItem);
                  }
                  else
                  {
                      this._sharepointCourseModules = new List<SharepointItem> { sharepointItem };
                  }
                  if (this._sharepointCourseModules.Count == 0)
                  {
                      System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                      {
                          TextToRenderVideo = Bentley.Connect.Advisor.UI.HtmlProviders.SharepointHtmlProvider.Instance.GetNoLearnModulesInCourseDocument();
                      }));
                  }
                  else if (this._sharepointCourseModules.Count == 1)
                  {
                      System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                      {
                          TextToRenderInformation = SharepointHtmlProvider.Instance.GetCourseModulesDocument(this._sharepointCourseModules, true);
                          // Links and supported documents get the selection page in the video
                          // pane. Videos are rendered into that pane by ShowSharepointVideo. The
                          // type checks are case-insensitive.
                          if (!string.IsNullOrEmpty(this._sharepointCourseModules[0].FileType) && this._sharepointCourseModules[0].FileType.ToLower().Equals("url"))
                          {
                              this.TextToRenderVideo = SharepointHtmlProvider.Instance.GetSelectVideoDocument(this._sharepointCourseModules);
                          }
                          if (!string.IsNullOrEmpty(this._sharepointCourseModules[0].FileType))
                          {
                              if (Entity.Globals.CASessionInformation.SharePointSupportedDoc.Any(i => i.Equals(this._sharepointCourseModules[0].FileType.ToLower())))
                              {
                                  this.TextToRenderVideo = SharepointHtmlProvider.Instance.GetSelectVideoDocument(this._sharepointCourseModules);
                              }
                          }
                          if (ToggleModulesPlaylistChanged != null)
                          {
                              ToggleModulesPlaylistChanged(this, new EventArgs());
                          }
                      }));
                      // Passes the item itself, so CurrentSharepointItem is set before the
                      // background display work starts.
                      ShowSharepointVideo(this._sharepointCourseModules[0]);
                  }
                  else
                  {
                      System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                      {
                          TextToRenderInformation = SharepointHtmlProvider.Instance.GetCourseModulesDocument(this._sharepointCourseModules, false);
                          TextToRenderVideo = SharepointHtmlProvider.Instance.GetSelectVideoDocument(this._sharepointCourseModules);
                          if (ToggleModulesPlaylistChanged != null)
                          {
                              ToggleModulesPlaylistChanged(this, new EventArgs());
                          }
                      }));
                  }
              }
              catch (Exception exception)
              {
                  Logger.Error("[CA-PC]: videoWindow LoadSharepointVideo", exception);
              }
          });
        }
        /// <summary>
        /// Checks run in order: the network first, then a usable VideoId, and only then are the
        /// title and player set. A null item or empty id shows the contact-support document instead
        /// of a player.
        /// </summary>
        public void LoadYouTubeVideo(YouTubeItem youTubeItem)
        {
            try
            {
                if (!Utilities.IsNetworkAvailable(false))
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TextToRenderVideo = BaseHtmlProvider.GetNoNetworkDocument();
                    }));
                    return;
                }

                if (youTubeItem == null || string.IsNullOrEmpty(youTubeItem.VideoId))
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TextToRenderVideo = BaseHtmlProvider.GetContactSupportDocument();
                    }));
                    return;
                }
                if (!string.IsNullOrEmpty(youTubeItem.Title))
                {
                    this.Title = youTubeItem.Title;
                }
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    TextToRenderVideo = YouTubeHtmlProvider.Instance.GetYouTubeVideoDocument(youTubeItem.VideoId);
                }));
            }
            catch (Exception exception)
            {
                Logger.Error("videoWindow LoadYouTubeVideo", exception);
            }
        }

        /// <summary>
        /// Forwards a script request to the information browser on the UI thread. If no one is
        /// subscribed when this is called, nothing is queued.
        /// </summary>
        public void CallInvokeScriptInformationBrowser(KeyValuePair<string, object[]> pair)
        {
            if (InvokeScriptInformationBrowser != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    InvokeScriptInformationBrowser(this, pair);
                }));
            }
        }

        /// <summary>
        /// Builds and shows the embedded player for one learning module on the pool. It checks the
        /// network first, then requires both a CourseID and a configured embed base URL.
        /// </summary>
        private void ShowLearnVideo(LearnItem learnItem)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                if (!Utilities.IsNetworkAvailable(true))
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TextToRenderVideo = Bentley.Connect.Advisor.UI.HtmlProviders.BaseHtmlProvider.GetNoNetworkDocument();
                    }));
                    return;
                }
                if (!string.IsNullOrEmpty(learnItem.CourseID) && !string.IsNullOrEmpty(Utilities.learnEmbeddedVideoUrl))
                {
                    // The CourseID is appended directly, with no separator, so the base URL must
                    // already end where the id belongs.
                    string url = Utilities.learnEmbeddedVideoUrl + learnItem.CourseID;
                    FeatureTrackingAPIWrapper.MarkFeature(Constants.ModuleItem, learnItem.CourseID, FeatureTrackingAPIWrapper.LearnModuleItemClicked);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The second argument tells the document builder whether the information
                        // browser is currently collapsed.
                        TextToRenderVideo = Bentley.Connect.Advisor.UI.HtmlProviders.LearnHtmlProvider.Instance.GetLearnVideoDocument(url, InformationWebBrowserVisibility == Visibility.Collapsed);
                    }));
                    return;
                }
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    TextToRenderVideo = LearnHtmlProvider.Instance.GetNoCourseIDInModuleDocument();
                }));
            });
        }

        private void SetCompletionPercentage()
        {
            var usertranscripts = UserBasedSuggestion.UserTranscripts;
            foreach (LearnItem item in this._courseModules)
            {
                var userTranscript = usertranscripts.FirstOrDefault(i => i.CourseID.Equals(item.CourseID) || i.CourseID.Equals(item.ParentCourseID));
                if (userTranscript != null)
                {
                    var duration = Convert.ToDouble(userTranscript.Duration);
                    var timeSpent = Convert.ToDouble(userTranscript.TimeSpent);
                    var status = userTranscript.Status;
                    if (status.Equals("In Progress") && timeSpent.Equals(0))
                    {
                        item.CompletionPercentage = 0;
                    }
                    else if (duration > timeSpent && !timeSpent.Equals(0))
                    {
                        double per = 100 * timeSpent / duration;
                        if (per < 10)
                        {
                            item.CompletionPercentage = 10;
                        }
                        else if (per > 90)
                        {
                            item.CompletionPercentage = 90;
                        }
                        else
                        {
                            item.CompletionPercentage = per;
                        }
                    }
                    else
                    {
                        item.CompletionPercentage = 100;
                    }
                }
            }
        }
        
        /// <summary>
        /// Shows a SharePoint item from a module list. Videos play in the embedded player,
        /// supported documents go to the PDF pane, and "url" items open externally. The three type
        /// checks are independent, not else-if.
        /// </summary>
        private void ShowSharepointVideo(SharepointItem sharepointItem)
        {
            // Set synchronously, before the task starts, so later transcript handlers already see
            // the new item.
            CurrentSharepointItem = sharepointItem;
            Task.Run(() =>
            {
                Logger.Info("[CA-PC]: In ShowSharepointVideo of sharepointitem");
                if (!Utilities.IsNetworkAvailable(false))
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TextToRenderVideo = Bentley.Connect.Advisor.UI.HtmlProviders.BaseHtmlProvider.GetNoNetworkDocument();
                    }));
                    return;
                }

                // An item with no Link shows nothing new.
                if (!string.IsNullOrEmpty(sharepointItem.Link))
                {
                    string url = sharepointItem.Link;
                    FeatureTrackingAPIWrapper.MarkFeature(Constants.ModuleItem, url, FeatureTrackingAPIWrapper.SharePointModuleItemClicked);
                    // The type is matched case-insensitively against the configured video types.
                    // The cookie container is prepared on the UI thread right before the player
                    // document is built. If that fails, the view shows the cookie-expired
                    // document.
                    if (Entity.Globals.CASessionInformation.SharePointSupportedVideo.Any(i => i.Equals(sharepointItem.FileType.ToLower())))
                    {
                        Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Account_ContentVideoclicked);
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                bool resultOfGetCookiesFromGEDS = PluginHostProviderCA.SetCookieContainer();
                                if (resultOfGetCookiesFromGEDS)
                                {
                                    Logger.Info("[CA-PC]: Playing sharepoint video and url is " + url);
                                    TextToRenderVideo = SharepointHtmlProvider.Instance.GetSharepointVideoDocument(url, InformationWebBrowserVisibility == Visibility.Collapsed);
                                }
                                else
                                {
                                    TextToRenderVideo = SharepointHtmlProvider.Instance.GetCookieExpireDocument();
                                }

                            }
                            catch(Exception e)
                            {
                                Logger.Error("Error in showing video", e);
                            }
                        }));
                    }
                    // Documents have no playback progress, so a transcript row with zero time and
                    // zero duration is written once the cookies are set.
                    if (Entity.Globals.CASessionInformation.SharePointSupportedDoc.Any(i => i.Equals(sharepointItem.FileType.ToLower())))
                    {
                        Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Account_ContentFileClick);
                        bool resultOfGetCookiesFromGEDS = PluginHostProviderCA.SetCookieContainer();
                        if (resultOfGetCookiesFromGEDS)
                        {
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Logger.Info("[CA-PC]: Opening sharepoint pdf and url is " + url);
                                PDFToRender = url;
                            }));
                            Task.Run(() =>
                            {
                                string userGuid = UserDetails.UserId.ToString();
                                SharepointTranscriptDatabase.UpdateSharepointUserTranscript(userGuid, CurrentSharepointItem, 0, 0, PluginHostProviderCA.PluginName);
                            });
                        }
                        else
                        {
                            TextToRenderVideo = SharepointHtmlProvider.Instance.GetCookieExpireDocument();
                        }
                    }
                    if (sharepointItem.FileType.ToLower() == "url")
                    {
                        Manager.GetManager().MarkFeature(Bentley.Connect.Client.Framework.ClientFeatureTracking.ID_Account_ContentLinkClick);
                        Logger.Info("[CA-PC]: Starting Internet explorer for link from Video Window:" + url);
                        // Only absolute http or https links reach Process.Start. Any other scheme
                        // or a relative link is logged and the task ends.
                        if (!IsWebUrl(url))
                        {
                            Logger.Error("[CA-PC]: Link from Video Window is not an http or https url: " + url);
                            return;
                        }
                        Process.Start(url);
                        Logger.Info("[CA-PC]: Started Internet explorer from Video Window");
                        Task.Run(() =>
                        {
                            string userGuid = UserDetails.UserId.ToString();
                            SharepointTranscriptDatabase.UpdateSharepointUserTranscript(userGuid, CurrentSharepointItem, 0, 0, PluginHostProviderCA.PluginName);
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Shows a node of the SharePoint tree by id. It takes the node's own data URL, unlike the
        /// list overload, which uses the item Link.
        /// </summary>
        private void ShowSharepointVideo(string uniqueId)
        {
            try
            {
                Logger.Info("[CA-PC]: In ShowSharepointVideo of uniqueId");
                // Returns null when the id is not in the tree or no tree is loaded.
                var currentTreeItem = FindNodeInSharepointTreeItems(uniqueId);
                // Only a found node that is not a folder replaces CurrentSharepointItem. Otherwise
                // the previous item stays current for transcript writes.
                if (currentTreeItem != null && currentTreeItem.Type != "folder")
                {

                    CurrentSharepointItem = new SharepointItem
                    {
                        UniqueId = currentTreeItem.UniqueId,
                        Title = currentTreeItem.Title,
                        ParentLink = currentTreeItem.ParentLink,
                        FileType = currentTreeItem.Type,
                        LibraryName = currentTreeItem.LibraryName
                    };
                }
                System.Threading.Tasks.Task.Run(() =>
                {
                    if (!Utilities.IsNetworkAvailable(false))
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            TextToRenderVideo = Bentley.Connect.Advisor.UI.HtmlProviders.BaseHtmlProvider.GetNoNetworkDocument();
                        }));
                        return;
                    }

                    // A node with an empty data URL shows nothing new.
                    if (!string.IsNullOrEmpty(currentTreeItem.data.Url))
                    {
                        FeatureTrackingAPIWrapper.MarkFeature(Constants.ModuleItem, currentTreeItem.data.Url, FeatureTrackingAPIWrapper.SharePointModuleItemClicked);
                        // Video is detected by the URL containing ".mp4" or ".wmv", not by the
                        // node type.
                        if (currentTreeItem.data.Url.Contains(".mp4") || currentTreeItem.data.Url.Contains(".wmv"))
                        {
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                bool resultOfGetCookiesFromGEDS = PluginHostProviderCA.SetCookieContainer();
                                if (resultOfGetCookiesFromGEDS)
                                {
                                    Logger.Info("[CA-PC]: Playing sharepoint video and url is " + currentTreeItem.data.Url);
                                    TextToRenderVideo = SharepointHtmlProvider.Instance.GetSharepointVideoDocument(currentTreeItem.data.Url,InformationWebBrowserVisibility == Visibility.Collapsed);
                                }
                                else
                                {
                                    TextToRenderVideo = SharepointHtmlProvider.Instance.GetCookieExpireDocument();
                                }
                            }));
                        }
                        // Documents are detected by the node type, lowercased and matched against
                        // the configured document types. Successful cookie setup sends the URL to
                        // the PDF pane and records a zero-time transcript row.
                        if (Entity.Globals.CASessionInformation.SharePointSupportedDoc.Any(i => i.Equals(currentTreeItem.Type.ToLower())))
                        {
                            bool resultOfGetCookiesFromGEDS = PluginHostProviderCA.SetCookieContainer();
                            if (resultOfGetCookiesFromGEDS)
                            {
                                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Logger.Info("[CA-PC]: Opening sharepoint pdf and url is " + currentTreeItem.data.Url);
                                    PDFToRender = currentTreeItem.data.Url;
                                }));
                                Task.Run(() =>
                                {
                                    string userGuid = UserDetails.UserId.ToString();
                                    SharepointTranscriptDatabase.UpdateSharepointUserTranscript(userGuid, CurrentSharepointItem, 0, 0, PluginHostProviderCA.PluginName);
                                });
                            }
                            else
                            {
                                TextToRenderVideo = SharepointHtmlProvider.Instance.GetCookieExpireDocument();
                            }
                        }
                        // Link nodes open externally only after passing the same http or https
                        // check as the list overload.
                        if (currentTreeItem.Type.ToLower() == "url")
                        {
                            Logger.Info("[CA-PC]: Starting Internet explorer for link from Video Window:" + currentTreeItem.data.Url);
                            if (!IsWebUrl(currentTreeItem.data.Url))
                            {
                                Logger.Error("[CA-PC]: Link from Video Window is not an http or https url: " + currentTreeItem.data.Url);
                                return;
                            }
                            Process.Start(currentTreeItem.data.Url);
                            Logger.Info("[CA-PC]: Started Internet explorer from Video Window");
                            Task.Run(() =>
                            {
                                string userGuid = UserDetails.UserId.ToString();
                                SharepointTranscriptDatabase.UpdateSharepointUserTranscript(userGuid, CurrentSharepointItem, 0, 0, PluginHostProviderCA.PluginName);
                            });
                        }
                    }
                });
            }
            catch (Exception exception)
            {
                Logger.Error("[CA-PC]: Failed in ShowSharepointVideo", exception);
            }
        }

        private static bool IsWebUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Fetches the modules under a SharePoint item and maps each property set to a
        /// SharepointItem. It returns an empty list, never null, when the fetch fails.
        /// </summary>
        private List<SharepointItem> GetSharePointCourseModules(SharepointItem sharepointItem)
        {
            Logger.Info("[CA-PC]: In GetSharePointCourseModules method of VideoWindowViewModel");
            List<SharepointItem> courseModules = new List<SharepointItem>();
            try
            {
                Logger.Info("[CA-PC]: Calling GetModuleList method from GetSharePointCourseModules method of VideoWindowViewModel");
                List<CAProperties> modules = PluginHostProviderCA.GetModulesList(sharepointItem.LibraryName, sharepointItem.Link, sharepointItem.UniqueId);

                foreach (CAProperties cAProperty in modules)
                {
                    // SortOrder is copied from the module's CourseLevel, and CourseLevel is
                    // inherited from the parent item. DateTime.Parse throws on an unparsable
                    // Created value. That exception is caught below, and the items mapped before
                    // it are still returned.
                    var item = new SharepointItem()
                    {
                        Title = cAProperty.Title,
                        Description = cAProperty.Description,
                        Author = cAProperty.Author,
                        Date = DateTime.Parse(cAProperty.Created),
                        Link = cAProperty.Url,
                        UniqueId = cAProperty.UniqueId,
                        SortOrder = cAProperty.CourseLevel,
                        MediaLength = cAProperty.MediaLength,
                        CourseLevel = sharepointItem.CourseLevel,
                        FileType = cAProperty.FileType,
                        FileSize = cAProperty.FileSize,
                        LibraryName = cAProperty.LibraryName,
                        ParentLink = cAProperty.ParentLink
                    };
                    courseModules.Add(item);
                }
            }
            catch (Exception exception)
            {
                Logger.Error("[CA-PC]: GetSharePointCourseModules", exception);
            }
            return courseModules;
        }

        /// <summary>
        /// Fetches the modules of a learning course from the RSS proxy service. It returns an empty
        /// list, never null, when the result is empty or any step throws.
        /// </summary>
        private List<LearnItem> GetCourseModules(LearnItem learnItem)
        {
            List<LearnItem> courseModules = new List<LearnItem>();
            try
            {
                // For example, CourseID "1234" gives the proxy base URL followed by
                // "getcoursemodules?request.courseid=1234".
                string url = Business.Common.Utilities.rssProxyServiceUrl + "getcoursemodules?request.courseid=" + learnItem.CourseID;
                // The service token for the proxy's relying party is sent with a "SAML " prefix.
                string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Business.Common.Utilities.rssProxyServiceRelyingPartyUrl);
                List<CommonItem> xmlDeserializedModel = Retry.Run(() => (CARssProxyService.DeserializeFromUrl(url, securityToken, ContentType.Lecture.ToString())), ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                if (xmlDeserializedModel != null && xmlDeserializedModel.Count > 0)
                {
                    // courseModules is assigned only after the whole cast succeeds. An element
                    // that is not a LearnItem throws, and the method then returns the empty list.
                    courseModules = xmlDeserializedModel.Cast<LearnItem>().ToList();
                }
            }
            catch (Exception exception)
            {
                Logger.Error("GetCourseModules", exception);
            }
            return courseModules;
        }

        /// <summary>
        /// Depth-first search below one node. It returns the first match in pre-order and stops as
        /// soon as a deeper branch reports one.
        /// </summary>
        private TreeItem TraverseSharepointTree(string uniqueId, TreeItem treeItem)
        {
            TreeItem returnTreeItem = null;
            foreach (var nodeItem in treeItem.children)
            {
                if (nodeItem.UniqueId == uniqueId)
                {
                    return nodeItem;
                }
                else if (nodeItem.children.Count != 0)
                {
                    returnTreeItem = TraverseSharepointTree(uniqueId, nodeItem);
                    if (returnTreeItem != null)
                    {
                        break;
                    }
                }
            }
            return returnTreeItem;
        }

        /// <summary>
        /// Finds a tree node by UniqueId. Top-level nodes are checked first, then each root's
        /// subtree in order. It returns null when nothing matches, or when no tree is loaded, in
        /// which case the exception is logged.
        /// </summary>
        private TreeItem FindNodeInSharepointTreeItems(string uniqueId)
        {
            TreeItem returnTreeItem = null;
            try
            {
                returnTreeItem = _sharepointTreeItems.Where(t => t.UniqueId == uniqueId).FirstOrDefault();
                if (returnTreeItem != null)
                {
                    return returnTreeItem;
                }
                else
                {
                    // Roots with a null or empty children list are skipped, so only roots that
                    // have children are descended into.
                    foreach (var nodeItem in _sharepointTreeItems)
                    {
                        if (nodeItem.children != null && nodeItem.children.Count > 0)
                        {
                            returnTreeItem = TraverseSharepointTree(uniqueId, nodeItem);
                            if (returnTreeItem != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Error("FindNodeInSharepointTreeItems ", exception);
            }
            return returnTreeItem;
        }
        /// <summary>
        /// Runs on the pool when page script reports a new duration. It stores the duration and
        /// creates a zero-progress transcript row if this user has none for the current item yet.
        /// </summary>
        private void VideoScriptingHelper_OnDurationChanged(object sender, string duration)
        {
            string userguid = string.Empty;
            try
            {
                Task.Run(() =>
                {
                    userguid = UserDetails.UserId.ToString();
                    _currentModuleDuration = Convert.ToDouble(duration);

                    SharepointUserTranscript usertranscript = SharepointTranscriptDatabase.GetSharepointTranscriptRecord(userguid, CurrentSharepointItem.UniqueId);
                    if (usertranscript == null)
                        SharepointTranscriptDatabase.UpdateSharepointUserTranscript(userguid, CurrentSharepointItem, 0, _currentModuleDuration, PluginHostProviderCA.PluginName);
                });
            }
            catch (Exception exception)
            {
                Logger.Error("VideoScriptingHelper_OnDurationChanged ", exception);
            }
        }

        /// <summary>
        /// Returns the position at which page script should resume playback. It also records the
        /// duration and creates a transcript row on the first view.
        /// </summary>
        private double VideoScriptingHelper_OnLoadedMetadata(object sender, string duration)
        {
            double lastTimeSpent = 0;
            string userguid = string.Empty;
            try
            {
                _currentModuleDuration = Convert.ToDouble(duration);
                userguid = UserDetails.UserId.ToString();
                SharepointUserTranscript usertranscript = SharepointTranscriptDatabase.GetSharepointTranscriptRecord(userguid, CurrentSharepointItem.UniqueId);
                // A missing record is created on the pool with zero time spent. The resume
                // position then stays 0 before the offset below is subtracted.
                if (usertranscript == null)
                    Task.Run(() =>
                      SharepointTranscriptDatabase.UpdateSharepointUserTranscript(userguid, CurrentSharepointItem, 0, _currentModuleDuration, PluginHostProviderCA.PluginName));

                if (usertranscript != null)
                {
                    lastTimeSpent = usertranscript.LastTimeSpent;
                    // A record whose last position equals the full duration counts as finished, so
                    // playback restarts from the beginning instead of the end.
                    if (lastTimeSpent == _currentModuleDuration)
                    {
                        lastTimeSpent = 0;
                    }
                }
                // Backs up by 3 so the user sees a little of what they last watched. For example,
                // a saved position of 120 with duration 300 gives 117.
                return lastTimeSpent - 3;
            }
            catch(Exception exception)
            {
                Logger.Error("VideoScriptingHelper_OnLoadedMetadata ", exception);
                // Any failure, such as an unparsable duration or a missing current item, makes the
                // player start from 0.
                return 0;
            }
        }
        /// <summary>
        /// Only stores the reported position. It is written to the database later, when the item
        /// changes or the window closes.
        /// </summary>
        private void VideoScriptingHelper_OnSharepointVideoCurrentTimeChanged(object sender, string currentTime)
        {
            try
            {
                _currentModuleTimeSpent = Convert.ToDouble(currentTime);
            }
            catch (Exception exception)
            {
                Logger.Error("SetSharepointVideoCurrentTime ", exception);
            }
        }

        /// <summary>
        /// Saves the final playback time and duration for the current item on the pool. Document
        /// types and folders are skipped, as in the click handlers.
        /// </summary>
        public void OnVideoWindowClosing()
        {
            try
            {
                Task.Run(() =>
                {
                    if (CurrentSharepointItem != null && !Entity.Globals.CASessionInformation.SharePointSupportedDoc.Any(i => i.Equals(CurrentSharepointItem.FileType.ToLower())) && CurrentSharepointItem.FileType != "folder")
                    {
                        string userGuid = UserDetails.UserId.ToString();
                        SharepointTranscriptDatabase.UpdateSharepointUserTranscript(userGuid, CurrentSharepointItem, this._currentModuleTimeSpent, this._currentModuleDuration, PluginHostProviderCA.PluginName);
                    }
                });
            }
            catch (Exception exception)
            {
                Logger.Error("Exception OnVideoWindowClosing method of VideoWindowViewModel.", exception);
            }
        }
    }
}
