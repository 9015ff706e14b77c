/*
 * Serves as a COM-visible bridge whose public methods are invoked by an external caller, typically
 * script, to raise navigation and knowledge-map events or to open course videos. GoBack and
 * GetKnowledgeMap only forward their arguments to subscribed handlers. The two video methods share
 * the static videoWindow field: each checks the network, closes the previous video window and any
 * owned window tagged as a video window, then builds a new window sized from the screen's work
 * area. The video is then loaded either from a Learn course or from a SharePoint library entry.
 */
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Bentley.Connect.Advisor.UI.ViewModels;
using Bentley.Connect.Advisor.UI.Views;
using Common.Logging;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    /// <summary>
    /// ComVisible exposes the public methods and events of this class to COM clients, so script can
    /// call them by name.
    /// </summary>
    [ComVisible(true)]
    public class KMapScriptingHelper
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(KMapScriptingHelper));

        /// <summary>
        /// Scripting caller for all tutorials
        /// </summary>
        public event EventHandler<KnowledgeMapEventArgs> EventDateChanged;

        /// <summary>
        /// GoBack navigation event
        /// </summary>
        public event EventHandler GoBackEvent;

        /// <summary>
        /// Go back navigation
        /// </summary>
        public void GoBack()
        {
            if (GoBackEvent != null)
            {
                // The event is raised with a null sender and null arguments, so handlers cannot
                // rely on either.
                GoBackEvent(null, null);
            }
        }

        /// <summary>
        /// Get Knowledge map details based on tutorial id
        /// </summary>
        /// <param name="Id">tutorial id</param>
        /// <param name="title">tutorial title</param>
        /// <param name="feature">feature type</param>
        public void GetKnowledgeMap(string Id, string title, string feature)
        {
            if (EventDateChanged != null)
            {
                // The tutorial id string is passed as the sender as well as inside the event
                // arguments.
                EventDateChanged(Id, new KnowledgeMapEventArgs { Id = Id, Title = title, Feature = feature });
            }
        }

        /// <summary>
        /// Static, so every instance and both video methods share one tracked window; a new request
        /// closes whatever it holds.
        /// </summary>
        public static Bentley.Connect.Advisor.UI.Views.VideoWindow videoWindow = null;
        public void GetKnowledgeMapVideo(string courseID)
        {
            try
            {
                //not getting athourize then still might eed to have internet to login
                if (!Utilities.IsNetworkAvailable(true))
                {
                    // When the network is unavailable the user is told and nothing else changes,
                    // so any open video window stays open.
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                //Close the current Video Window
                if (videoWindow != null)
                {
                    //Closes if already any item is open
                    videoWindow.Close();
                    // Cleared right away so the field never refers to a closed window if a later
                    // step throws.
                    videoWindow = null;
                }
                //Close all the open video Window
                foreach (Window windowtoClose in UIController.ConnectAdvisorMainWindow.OwnedWindows.Cast<Window>())
                {
                    // Windows are recognised only by this exact Tag string; owned windows with any
                    // other Tag are left open.
                    if (windowtoClose != null && windowtoClose.Tag != null && windowtoClose.Tag.ToString().Equals("ConnectAdvisor-VideoWindow"))
                    {
                        windowtoClose.Close();
                    }
                }
                videoWindow = new Bentley.Connect.Advisor.UI.Views.VideoWindow();
                Utilities.InteropKeyboardFix(videoWindow);
                videoWindow.ShowInTaskbar = true;
                videoWindow.Owner = UIController.ConnectAdvisorMainWindow;
                videoWindow.Height = SystemParameters.WorkArea.Height * 0.7;
                // The size comes from the work area, not the full screen: a 1000-pixel-high work
                // area gives a window 700 high and 910 wide.
                videoWindow.Width = videoWindow.Height * 1.30;
                VideoWindowViewModel viewModel = videoWindow.DataContext as VideoWindowViewModel;
                CommonItem courseItem = KnowledgeMapService.GetCourseByCourseId(courseID);
                // If no course matches the id, the window is created and stored but never shown,
                // and no feature use is recorded.
                if (courseItem != null)
                {
                    // The course is loaded before the window is shown here, and the cast requires
                    // the found course to be a LearnItem.
                    viewModel.LoadLearnVideo((LearnItem)courseItem);
                    videoWindow.Show();
                    // Feature usage is recorded only after the window has been shown.
                    FeatureTrackingAPIWrapper.StartFeature(string.Empty, string.Empty, FeatureTrackingAPIWrapper.ShowVideoDialog);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the user gets no message.
                Logger.Error("rssReader ScriptingHelper GetVideo", ex);

            }
        }

        /// <summary>
        /// relativeUrl and title are used only when a SharePoint library name is supplied.
        /// </summary>
        public void GetKnowledgeMapVideos(string title, string courseID, string libraryName, string relativeUrl)
        {
            Logger.Info("In GetKnowledgeMapVideos of KMapScriptingHelper");

            try
            {
                //not getting athourize then still might eed to have internet to login
                if (!Utilities.IsNetworkAvailable(true))
                {
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                //Close the current Video Window
                if (videoWindow != null)
                {
                    //Closes if already any item is open
                    videoWindow.Close();
                    videoWindow = null;
                }
                //Close all the open video Window
                foreach (Window windowtoClose in UIController.ConnectAdvisorMainWindow.OwnedWindows.Cast<Window>())
                {
                    if (windowtoClose != null && windowtoClose.Tag != null && windowtoClose.Tag.ToString().Equals("ConnectAdvisor-VideoWindow"))
                    {
                        windowtoClose.Close();
                    }
                }
                videoWindow = new Bentley.Connect.Advisor.UI.Views.VideoWindow();
                Utilities.InteropKeyboardFix(videoWindow);
                videoWindow.ShowInTaskbar = true;
                videoWindow.Owner = UIController.ConnectAdvisorMainWindow;
                videoWindow.Height = SystemParameters.WorkArea.Height * 0.7;
                videoWindow.Width = videoWindow.Height * 1.30;
                VideoWindowViewModel viewModel = videoWindow.DataContext as VideoWindowViewModel;
                if (libraryName.Equals("null"))
                {
                    // The script side can send the text "null" instead of a real null, so it is
                    // converted before the emptiness test below.
                    libraryName = null; //Code From Connect advisor currently, we need to authenticate with null will suppress error
                }

                // A null or empty library name selects a Learn course; any other value selects a
                // SharePoint video.
                if (string.IsNullOrEmpty(libraryName))//no shorepoint library name , means it is learn
                {
                    Logger.Info("Getting Learn courses by courseID: "+ courseID);

                    CommonItem courseItem = KnowledgeMapService.GetCourseByCourseId(courseID);

                    Logger.Info("Done with getting Learn courses by courseID: " + courseID);

                    Logger.Info("Load and show Learn video...");                    

                    if (courseItem != null)
                    {
                        // On this path the window is shown before the video loads, and no feature
                        // usage is recorded.
                        videoWindow.Show();
                        viewModel.LoadLearnVideo((LearnItem)courseItem);
                    }
                }
                else
                {
                    Logger.Info("Load and show SharePoint video...");

                    // The SharePoint item is built entirely from the caller's arguments, with
                    // relativeUrl stored as its Link.
                    SharepointItem targetItem = new SharepointItem();
                    targetItem.CourseID = courseID;
                    targetItem.Link = relativeUrl;
                    targetItem.Title = title;
                    targetItem.LibraryName = libraryName;
                    //Show Widow
                    videoWindow.Show();
                    viewModel.LoadSharePointVideo(targetItem);
                }

            }
            catch (Exception ex)
            {
                // Any failure, including an unknown course or a failed load, ends here and is only
                // logged.
                Logger.Error("rssReader ScriptingHelper GetKnowledgeMapVideos", ex);
            }
        }
    }
}
