/*
 * Lets script code open course videos and report knowledge-map and learning-path clicks to the
 * rest of the UI. Both video methods follow the same path: check the network, close any open video
 * window, build a new one sized to the work area, find the course, and load it into the window's
 * view model before showing it. GetKnowledgeMapVideo first picks a top-level knowledge-map item by
 * Id from the feed reader's list. It then searches that item's tree for a matching CourseID, using
 * the instance fields foundItem and found as the result and stop flag. The static events are
 * raised with a null sender and no null check, so a handler must be attached before the matching
 * method is called.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.Advisor.UI.ViewModels;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    public class KnowledgeMapScriptingHelper
    {
        public static event EventHandler<KnowledgeMapEventArgs> KnowledgeMapClicked;

        public static event EventHandler<KnowledgeMapEventArgs> LearningPathClicked;

        public static event EventHandler ToggleModulesPlaylistChanged;

        /// <summary>
        /// Static, so one window is tracked across all helper instances; each video call closes it
        /// before creating the next.
        /// </summary>
        public static VideoWindow videoWindow = null;

        /// <summary>
        /// Set by GetCourse on a match and read back by GetKnowledgeMapVideo, which clears it and
        /// found after a hit so the next search starts fresh.
        /// </summary>
        private KnowledgeMapItem foundItem = null;

        private bool found = false;

        /// <summary>
        /// Depth-first preorder search that checks the item itself before its children, with a
        /// case-sensitive match. The first match wins: with root A (no course) and children B and C
        /// both holding "x", B is stored and C is never visited.
        /// </summary>
        private void GetCourse(KnowledgeMapItem item, string videoUrlOrId)
        {
            if (item.CourseID != null && item.CourseID.Equals(videoUrlOrId))
            {
                foundItem = item;
                found = true;
                return;
            }

            foreach (KnowledgeMapItem knMation in item.children)
            {
                // After a deeper call sets found, the next pass of this loop stops, so the
                // remaining siblings at every level are skipped.
                if (found) break;

                GetCourse(knMation, videoUrlOrId);
            }
        }

        public void ExpandCollapseModulesPlaylist()
        {
            // This call has no try block, so an exception from it, or from having no handler
            // attached, reaches the caller.
            ToggleModulesPlaylistChanged(null, null);
        }

        /// <summary>
        /// Id selects the top-level map item and videoUrlOrId is matched against CourseIDs in its
        /// tree; type is not read.
        /// </summary>
        public void GetKnowledgeMapVideo(string Id, string videoUrlOrId, string type)
        {
            try
            {
                if (!Utilities.IsNetworkAvailable(true))
                {
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle,
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                // Closes the tracked window and any other owned window tagged as a video window,
                // so at most one stays open.
                if (videoWindow != null)
                {
                    videoWindow.Close();
                    videoWindow = null;
                }
                foreach (var win in UIController.ConnectAdvisorMainWindow.OwnedWindows.Cast<Window>())
                {
                    if (win != null && win.Tag != null && win.Tag.ToString().Equals("ConnectAdvisor-VideoWindow"))
                    {
                        win.Close();
                    }
                }
                videoWindow = new VideoWindow();
                Utilities.InteropKeyboardFix(videoWindow);
                videoWindow.ShowInTaskbar = true;
                videoWindow.Owner = UIController.ConnectAdvisorMainWindow;
                // For a work area 1000 px high, the window is 700 high and 910 wide.
                videoWindow.Height = System.Windows.SystemParameters.WorkArea.Height * 0.7;
                videoWindow.Width = videoWindow.Height * 1.3;
                VideoWindowViewModel objVideoWindowViewModel = videoWindow.DataContext as VideoWindowViewModel;
                var data = ConnectAdvisorReader.CAFeedReaderInstances.Instances[Constants.Feature_KnowledgeMap].CommonItemList;
                // Each list item is cast to KnowledgeMapItem. If no Id matches, CommonItem is
                // null, GetCourse throws, and the catch below logs the error.
                CommonItem CommonItem = data.Where(item => ((KnowledgeMapItem)item).Id.Equals(Id)).FirstOrDefault();
                GetCourse((KnowledgeMapItem)CommonItem, videoUrlOrId);
                if (foundItem != null)
                {
                    CommonItem LearnItem = KnowledgeMapService.GetCourseByCourseId(foundItem.CourseID == null ? "" : foundItem.CourseID);
                    foundItem = null;
                    found = false;
                    if (LearnItem != null)
                    {
                        // The window is shown only if the course resolves. Otherwise it stays
                        // hidden in videoWindow until the next call closes it.
                        objVideoWindowViewModel.LoadLearnVideo(LearnItem as LearnItem);
                        videoWindow.Show();
                    }
                }

            }
            catch (Exception ex)
            {
                // Failures are logged only; the user sees nothing.
                Logger.OperationError("rssReader ScriptingHelper GetVideo", ex);
            }
        }

        public void GetLearningPathCourseVideo(string videoUrlOrId)
        {
            try
            {
                if (!Utilities.IsNetworkAvailable(true))
                {
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle,
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                if (videoWindow != null)
                {
                    videoWindow.Close();
                    videoWindow = null;
                }
                foreach (var win in UIController.ConnectAdvisorMainWindow.OwnedWindows.Cast<Window>())
                {
                    if (win != null && win.Tag != null && win.Tag.ToString().Equals("ConnectAdvisor-VideoWindow"))
                    {
                        win.Close();
                    }
                }
                videoWindow = new VideoWindow();
                Utilities.InteropKeyboardFix(videoWindow);
                videoWindow.ShowInTaskbar = true;
                videoWindow.Owner = UIController.ConnectAdvisorMainWindow;
                videoWindow.Height = System.Windows.SystemParameters.WorkArea.Height * 0.7;
                videoWindow.Width = videoWindow.Height * 1.3;
                VideoWindowViewModel objVideoWindowViewModel = videoWindow.DataContext as VideoWindowViewModel;
                // Unlike GetKnowledgeMapVideo, there is no tree search: videoUrlOrId is used
                // directly as the course id.
                CommonItem LearnItem = KnowledgeMapService.GetCourseByCourseId(videoUrlOrId);
                if (LearnItem != null)
                {
                    objVideoWindowViewModel.LoadLearnVideo(LearnItem as LearnItem);
                    videoWindow.Show();
                }

            }
            catch (Exception ex)
            {
                Logger.OperationError("rssReader ScriptingHelper GetLearningPathCourseVideo", ex);
            }
        }

        public void GetKnowledgeMap(string Id, string title)
        {
            try
            {
                // An exception from a handler, or from having no handler attached, is caught and
                // logged.
                KnowledgeMapClicked(null, new KnowledgeMapEventArgs { Id = Id, Title = title });
            }
            catch (Exception ex)
            {
                Logger.OperationError("rssReader ScriptingHelper GetKnowledgeMap", ex);
            }
        }

        public void GetLearningPath(string Id, string title)
        {
            try
            {
                LearningPathClicked(null, new KnowledgeMapEventArgs { Id = Id, Title = title });
            }
            catch (Exception ex)
            {
                Logger.OperationError("rssReader ScriptingHelper GetLearningPath", ex);
            }
        }
    }
}
