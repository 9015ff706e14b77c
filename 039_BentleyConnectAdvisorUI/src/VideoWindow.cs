using Bentley.Connect.Advisor.Entity.YouTubeModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.DataProviders;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using Bentley.Connect.Advisor.UI.Model.LearnModel;
using Bentley.Connect.Advisor.UI.Properties;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Interaction logic for VideoWindow.xaml
    /// </summary>
    public partial class VideoWindow
    {
        //Disable the system menu opened by a right click on the title bar.
        private const uint WM_SYSTEMMENU = 0x0A4;
        private const uint WP_SYSTEMMENU = 0x0002;

        /// <summary>
        /// Stays null until LoadLearnVideo assigns it, and is replaced on each load. PlayLearnVideo
        /// looks modules up here by CourseID.
        /// </summary>
        public List<LearnItem> CourseModules
        {
            get
            {
                return m_courseModules;
            }
        }
        List<LearnItem> m_courseModules;

        #region PlayList Related
        /// <summary>
        /// Width restored when the playlist column is shown again. Until a width has been saved, 1*
        /// splits the window evenly with the video column.
        /// </summary>
        GridLength m_playListWidth = new GridLength(1, GridUnitType.Star);
        #endregion PlayList Related

        #region Constructor
        public VideoWindow()
        {
            InitializeComponent();
            Icon = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameSmartAdvisor)));

            // Add object for scripting to allow javascript and c# communication.
            VideoScriptingHelper scriptingHelper = new VideoScriptingHelper(this);
            // One helper serves both browsers, so script in either page calls back into this same
            // window.
            webBrowser_Video.ObjectForScripting = scriptingHelper;
            webBrowser_Information.ObjectForScripting = scriptingHelper;

            // Cookies are allowed for this domain on the video browser only.
            webBrowser_Video.AllowCookie(Constants.IMS_Domain);
        }
        #endregion Constructor

        #region Load Learn Videos
        /// <summary>
        /// Loads learn course video.
        /// Loads list of modules under a course if its type CourseType is "Multi-Module" else loads the single module (course).
        /// </summary>
        /// <param name="learnItem">Learn info</param>
        public void LoadLearnVideo(LearnItem learnItem)
        {
            try
            {
                // A null item leaves the window as it is. No error page is shown.
                if (learnItem == null) return;

                if (!string.IsNullOrEmpty(learnItem.Title)) Title = learnItem.Title;//showing title of learn item on video window

                // An empty CourseURL marks a multi-module course whose modules must be fetched. A
                // single-module course plays its own item.
                if (string.IsNullOrEmpty(learnItem.CourseURL))
                {
                    // Mark that the multi-module course type was selected
                    Utilities.MarkFeature(Constants.GetModulesCourseId, learnItem.CourseID, FeatureTracking.GetModules);
                    // This is a multi-module course (eg:Modeling and Visualization) The courseType will be multi-module
                    m_courseModules = GetCourseModules(learnItem);
                }
                else
                {
                    // This is a single-module course (eg: Solar Mobile Add-On Feature Highlights) The courseType will be single-module
                    // Load this course video directly.
                    m_courseModules = new List<LearnItem>() { learnItem };
                }

                // GetCourseModules never returns null, so Count is safe here. A single-module
                // course always has a count of 1.
                if (m_courseModules.Count == 0)
                {
                    // Nothing to play. Course doesn't have any modules. Shouldn't happen really!
                    webBrowser_Video.NavigateToString(LearnHtmlProvider.Instance.GetNoLearnModulesInCourseDocument());
                }
                else if (m_courseModules.Count == 1 && m_courseModules[0].CourseType == "Lecture")
                {
                    // If the course has only one module and the "CourseType" is "Lecture", Play it instead of showing the list.
                    webBrowser_Information.NavigateToString(LearnHtmlProvider.Instance.GetCourseModulesDocument(m_courseModules, isVideoWindowCollapsed : true));
                    // The playlist document is still loaded, flagged as collapsed, so the panel
                    // has content if it is expanded later.
                    ShowLearnVideo(m_courseModules[0]);        
                }
                else
                {
                    webBrowser_Information.NavigateToString(LearnHtmlProvider.Instance.GetCourseModulesDocument(m_courseModules,false));
                    // This flips the panel from whatever state it is in now, resizing the window
                    // and the column to match.
                    ToggleModulesPlaylist();
                    webBrowser_Video.NavigateToString(LearnHtmlProvider.Instance.GetSelectVideoDocument(m_courseModules));
                }
            }
            catch (Exception ex)
            {
                // Errors here, including a module that is not a LearnItem, are logged and the
                // window keeps its current content.
                CALogger.Instance.Error("videoWindow LoadLearnVideo", ex);
            }
        }

        /// <summary>
        /// Gets the course modules for a course.
        /// </summary>
        /// <param name="learnItem">Learn info</param>
        /// <returns>List of modules for the course</returns>
        private List<LearnItem> GetCourseModules(LearnItem learnItem)
        {
            // The token is sent with a "SAML " prefix. The same token is reused for the fallback
            // request.
            string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.learnUrl);
            // Asks for up to 100 child modules of this course, sorted by ModuleNumber so the
            // playlist follows course order.
            string URL = Utilities.learnUrl + "/api/v1/Learn/Course/select?q=ParentCourseID:\"" + learnItem.CourseID + "\"&rows=100&wt=json&indent=true&sort=ModuleNumber asc";
            List<LearnItem> learnList = new List<LearnItem>();

            // Create collection of courseitems only.
            List<CommonItem> commonItemList = Retry.Run(() =>
            {
                return Utilities.DeserializeFromUrl(URL, securityToken);
            }, RssItemListManager.MAX_RETRIES);

            // Both a null and an empty result trigger the older API path, so a course with no
            // modules is requested twice.
            if (commonItemList == null || commonItemList.Count == 0)
            {
                // Don't have data. Try old url (as a safe guard)
                string oldURL = Utilities.learnUrl + "/api/Learn/Course/select?q=ParentCourseID:\"" + learnItem.CourseID + "\"&rows=100&wt=json&indent=true&sort=ModuleNumber asc";

                if (SmartAdvisorInformation.IsDeveloperMode)
                {
                    CALogger.Instance.Error("Failed url:" + URL);
                    CALogger.Instance.Info("Trying old api url :" + oldURL);
                }

                commonItemList = Retry.Run(() =>
                {
                    return Utilities.DeserializeFromUrl(oldURL, securityToken);
                }, RssItemListManager.MAX_RETRIES);
            }

            if (commonItemList != null)
            {
                foreach (CommonItem courseItem in commonItemList)
                {
                    // A cast failure throws InvalidCastException, which is caught by
                    // LoadLearnVideo.
                    learnList.Add((LearnItem)courseItem);
                }
            }
            // Never null; empty when both requests return nothing.
            return learnList;
        }

        #endregion Load Learn Videos

        #region Load YouTube Videos
        /// <summary>
        /// Loads the YouTube Videos
        /// </summary>
        /// <param name="youTubeItem"></param>
        public void LoadYouTubeVideo(YouTubeItem youTubeItem)
        {
            try
            {
                // The network check comes before the item check, so when offline the no-network
                // page wins even for an invalid item.
                if (!Utilities.IsNetworkAvailable(false))
                {
                    webBrowser_Video.NavigateToString(BaseHtmlProvider.GetNoNetworkDocument());
                    return;
                }

                if (youTubeItem == null || string.IsNullOrEmpty(youTubeItem.VideoId))
                {
                    webBrowser_Video.NavigateToString(BaseHtmlProvider.GetContactSupportDocument());
                    return;
                }

                // The title is only replaced when non-empty; otherwise the previous title stays.
                if (!string.IsNullOrEmpty(youTubeItem.Title)) Title = youTubeItem.Title;//showing title of youtube video on video window

                // Note: embedded videos can only be opened securely using https.
                webBrowser_Video.NavigateToString(YouTubeHtmlProvider.Instance.GetYouTubeVideoDocument(youTubeItem.VideoId));
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("videoWindow LoadYouTubeVideo", ex);
            }
        }
        #endregion Load YouTube Videos

        #region Modules Playlist

        /// <summary>
        /// Toggles the Modules Playlist
        /// </summary>
        public void ToggleModulesPlaylist()
        {
            if (webBrowser_Information.Visibility == Visibility.Visible)
            {
                // Collapsing shrinks the window by a quarter and expanding divides by the same
                // factor, so the two undo each other: 1000 becomes 750, then 1000 again.
                Width *= 0.75;
                webBrowser_Information.Visibility = Visibility.Collapsed;
            }
            else
            {
                Width /= 0.75;
                webBrowser_Information.Visibility = Visibility.Visible;
            }
            // Must run after Visibility changes, because UpdatePlayListGrid decides from the new
            // visibility.
            UpdatePlayListGrid();
        }

        /// <summary>
        /// Shows the Learn video with active2passive url
        /// </summary>
        public void ShowLearnVideo(LearnItem learnItem)
        {
            // learnItem must not be null; it is read after this check. All navigation is queued on
            // the dispatcher, so this may be called from any thread.
            if (!Utilities.IsNetworkAvailable(false))
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    webBrowser_Video.NavigateToString(BaseHtmlProvider.GetNoNetworkDocument());
                }));
                return;
            }
            if (!string.IsNullOrEmpty(learnItem.CourseID) && !string.IsNullOrEmpty(Utilities.learnEmbeddedVideoUrl))
            {
                // Note: embedded videos can only be opened securely using https. Learn API converts ACTIVE content to PASSIVE
                string url = ConnectAPI.getActive2Passive(Utilities.learnEmbeddedVideoUrl + learnItem.CourseID);
                // Mark that a Learn Module in a multi-module course is played
                Utilities.MarkFeature(Constants.ModuleItem, learnItem.CourseID, FeatureTracking.LearnModuleItemClicked);

                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Passes whether the playlist is collapsed so the video page can lay itself
                    // out for the current width.
                    webBrowser_Video.NavigateToString(LearnHtmlProvider.Instance.GetLearnVideoDocument(url, webBrowser_Information.Visibility == Visibility.Collapsed));
                }));
            }
            else
            {
                // If the url or courseId is empty then it doesnt have learn videos.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    webBrowser_Video.NavigateToString(LearnHtmlProvider.Instance.GetNoCourseIDInModuleDocument());
                }));
            }
        }

        /// <summary>
        /// Updates the PlayList Grid.
        /// </summary>
        void UpdatePlayListGrid()
        {
            // Saves the column width before zeroing it, but only while it is non-zero, so a second
            // collapse cannot overwrite the saved width with 0.
            if (infoColumnDefinition.Width.Value != 0 && webBrowser_Information.Visibility != Visibility.Visible)
            {
                m_playListWidth = infoColumnDefinition.Width;
                infoColumnDefinition.Width = new GridLength(0);
            }
            else
            {
                // Runs both when showing and when the column is already 0, so the saved width is
                // restored.
                infoColumnDefinition.Width = m_playListWidth;
            }
        }

        #endregion Modules Playlist

        #region Window events

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closes the feature tracking for the video dialog.
            Utilities.EndFeature(FeatureTracking.ShowVideoDialog);
            // Dispose the WebBrowser explicitly (eg:Date stopped being play even after closing the application for learn video )
            webBrowser_Video.Dispose();
            // Both browsers are disposed, so the window cannot be shown again after closing.
            webBrowser_Information.Dispose();
        }

        /// <summary>
        /// disable the system menu opened from the title bar
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            try
            {
                // The handle exists only once the source is initialized, so the hook cannot be
                // added earlier.
                IntPtr WindowHandle = new WindowInteropHelper(this).Handle;
                HwndSource sourceWindow = HwndSource.FromHwnd(WindowHandle);
                sourceWindow.AddHook(new HwndSourceHook(WndProc));
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Error in video window for hooking the window handle", ex);
            }
            
        }
        /// <summary>
        /// function to handle the WndProc
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                // On a 64-bit process ToInt32 throws OverflowException for values outside the int
                // range. The catch logs it and the message passes through unhandled.
                if ((uint) msg == WM_SYSTEMMENU && wParam.ToInt32() == WP_SYSTEMMENU)
                {
                    // Marking the message handled stops default processing, so the title-bar menu
                    // does not open.
                    handled = true;
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Error in video window for WndProc", ex);
            }
            // Zero is returned in every case. Only the handled flag decides whether WPF keeps
            // processing the message.
            return IntPtr.Zero;
        }
        #endregion Window events

        #region Scripting
        /// <summary>
        /// Must be COM-visible to be used as a WebBrowser ObjectForScripting.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public class VideoScriptingHelper
        {
            VideoWindow m_videoWindow;

            /// <summary>
            /// Constructor for ScriptingHelper
            /// </summary>
            /// <param name="videoWindow">VideoWindow instance</param>
            public VideoScriptingHelper(VideoWindow videoWindow)
            {
                m_videoWindow = videoWindow;
            }

            /// <summary>
            /// Loads the learn video based on the selected courseID
            /// </summary>
            /// <param name="courseID"></param>
            public void PlayLearnVideo(string courseID)
            {
                //Reference for delegate Action: https://docs.microsoft.com/en-us/dotnet/api/system.action?view=netframework-4.7
                Action runClick = null;
                try
                {
                    runClick = delegate () 
                    {
                        // Run this dispatcher async. Its ok to play one video at a time. Not interested in context.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(delegate ()
                        {
                            System.Windows.Forms.Cursor.Current = Cursors.AppStarting;
                            // A courseID that matches no module does nothing.
                            LearnItem learnItem = m_videoWindow.CourseModules.Find((item) =>
                            {
                                return string.Equals(item.CourseID, courseID);
                            });
                            if (learnItem != null)
                            {
                                // Types are compared ignoring case. Any type other than Lecture,
                                // Assessment or Hands-On is ignored.
                                if (string.Equals(learnItem.CourseType, "Lecture", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    m_videoWindow.ShowLearnVideo(learnItem);
                                }
                                else if (string.Equals(learnItem.CourseType, "Assessment", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Reference for Monitor: https://docs.microsoft.com/en-us/dotnet/api/system.threading.monitor?view=netframework-4.7
                                    if (Monitor.TryEnter(m_assessmentUrlLock_obj, 0)) // 0 indicates we try only once.
                                    {
                                        try
                                        {
                                            #region UserAction: ShowAssessment
                                            try // Do not exit the method with exception
                                            {
                                                if (SmartAdvisorInformation.IsDeveloperMode) { CALogger.Instance.Info("Assessment Url : " + learnItem.CourseURL); }
                                                string assessmentUrl = LearnDataProvider.Instance.GetAssessmentUrl(learnItem);
                                                if (SmartAdvisorInformation.IsDeveloperMode) { CALogger.Instance.Info("Final Assessment Url : " + assessmentUrl); }
                                                if (!string.IsNullOrEmpty(assessmentUrl))
                                                {
                                                    // Opens the assessment in the default browser rather
                                                    // than in this window.
                                                    System.Diagnostics.Process.Start(assessmentUrl);
                                                }
                                                else
                                                {
                                                    // An empty assessment URL is only logged; the user
                                                    // sees nothing.
                                                    CALogger.Instance.Debug("Assessment Url is null");
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                System.Windows.MessageBox.Show(Resources.ContactBentleySupportTeam);
                                            }
                                            #endregion UserAction: ShowAssessment
                                        }
                                        finally
                                        {
                                            Monitor.Exit(m_assessmentUrlLock_obj);
                                        }
                                    }
                                }
                                else if (string.Equals(learnItem.CourseType, "Hands-On", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (Monitor.TryEnter(m_HandsOnUrlLock_obj, 0))
                                    {
                                        try
                                        {
                                            #region UserAction: HandsOn
                                            try // Do not exit the method with exception
                                            {
                                                if (SmartAdvisorInformation.IsDeveloperMode) { CALogger.Instance.Info("Hands-On Url : " + learnItem.CourseURL); }
                                                string HandsOnUrl = LearnDataProvider.Instance.GetHandsOnUrl(learnItem);
                                                FileDownloaderMgr.DownloadFileFromUrl(HandsOnUrl);
                                            }
                                            catch (Exception ex)
                                            {
                                                // log it
                                                CALogger.Instance.Error("Error downloading Hands-on", ex);
                                                System.Windows.MessageBox.Show(Resources.ContactBentleySupportTeam);
                                            }
                                            #endregion UserAction: HandsOn
                                        }
                                        finally
                                        {
                                            Monitor.Exit(m_HandsOnUrlLock_obj);
                                        }

                                    }
                                }
                            }
                        }));
                    };
                    // The task only queues the work back onto the UI thread, so the script call
                    // returns at once. The catch below covers scheduling only; exceptions thrown
                    // inside the dispatcher callback do not reach it.
                    System.Threading.Tasks.Task.Run(runClick);
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("videoWindow VideoScriptingHelper PlayLearnVideo", ex);
                }
            }
            private static object m_assessmentUrlLock_obj = new object();
            private static object m_HandsOnUrlLock_obj = new object();

            /// <summary>
            /// Expands/Collapses the Modules Playlist
            /// </summary>
            public void ExpandCollapseModulesPlaylist()
            {
                m_videoWindow.ToggleModulesPlaylist();
                // Runs after the toggle, so the recorded value is the panel's new visibility.
                Utilities.MarkFeature("Expander", m_videoWindow.webBrowser_Information.Visibility.ToString(), FeatureTracking.LearnExpanderClicked);
            }
            
        }
        #endregion Scripting
        // This method is called by other classes to use the webbrowser for navigating to url
        internal void LaunchUrl(string finalTokanizesUrl)
        {
            // When offline this does nothing and shows no message.
            if (Utilities.IsNetworkAvailable(false))
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    System.Windows.Forms.Cursor.Current = Cursors.AppStarting;
                    webBrowser_Video.NavigateToUrl(finalTokanizesUrl);
                }));
            }
        }
    }
}
