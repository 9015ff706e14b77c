/*
 * Exposes methods to script running in the video player page through COM and turns most of them
 * into static events that the WPF views subscribe to. Each method that raises a void event queues
 * it on the application's dispatcher with BeginInvoke, so the script gets control back at once and
 * the handler runs on the UI thread. onLoadedMetadata works differently: it raises its event
 * synchronously and returns the handler's value to the script. The Yammer methods first record a
 * feature-tracking mark, then either call the plugin host with retries or open a modal reply
 * window, and they return a string to the script.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Windows;
using System.Runtime.InteropServices;
using Common.Logging;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    /// <summary>
    /// Calling client side functions from learn video player
    /// </summary>
    [ComVisible(true)]
    public class VideoScriptingHelper
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(VideoScriptingHelper));

        /// <summary>
        /// The events are static, so every subscriber hears calls made on any instance of this
        /// class.
        /// </summary>
        public static event EventHandler<string> OnPlayLearnVideoChanged;
        public static event EventHandler<string> OnPlaySharePointVideoChanged;
        public static event EventHandler ToggleModulesPlaylistChanged;
        /// <summary>
        /// Unlike the other events, this one returns a value, a double that onLoadedMetadata passes
        /// back to the script.
        /// </summary>
        public delegate double LoadedMetadataEventHandler(object sender, string e);
        public static event LoadedMetadataEventHandler OnLoadedMetadata;
        public static event EventHandler<string> OnSharepointVideoCurrentTimeChanged;
        public static event EventHandler<string> OnDurationChanged;

        public delegate void SharePointTreeViewItemLoadedEventHandler(object sender, string e, string title);
        public static event SharePointTreeViewItemLoadedEventHandler OnPlaySharePointVideoTreeView;

        public void PlayLearnVideo(string courseID)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The null check runs inside the queued action, so it reflects the subscribers
                // present when the dispatcher runs it, not those present when the script called.
                if (OnPlayLearnVideoChanged != null)
                {
                    OnPlayLearnVideoChanged(this, courseID);
                }
            }), null);
        }

        public void PlaySharePointVideo(string uniqueId)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (OnPlaySharePointVideoChanged != null)
                {
                    OnPlaySharePointVideoChanged(this, uniqueId);
                }
            }), null);
        }

        public void ExpandCollapseModulesPlaylist()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ToggleModulesPlaylistChanged != null)
                {
                    // Raised with a null sender and null args, so handlers cannot rely on either.
                    ToggleModulesPlaylistChanged(null, null);
                }
            }), null);
        }

        public string LikeYammerPost(string messageId)
        {
            string Result = string.Empty;
            try
            {
                Logger.Info("[CA-PC]: In LikeYammerPost method");
                // The tracking mark is recorded before the call, so a like is tracked even if the
                // plugin call fails. Retry.Run is given the configured MaxRetries and
                // FailureHandling.HandleFailure; any exception that still escapes is logged, and
                // the script then receives an empty string.
                FeatureTrackingAPIWrapper.MarkFeature(Constants.YammerLike, messageId, FeatureTrackingAPIWrapper.YammerLikeClicked);
                Result = Retry.Run(()  => PluginHostProviderCA.LikeYammerPost(messageId), Business.Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
            }
            catch (Exception e)
            {
                Logger.Error("[CA-PC]: Exception in LikeYammerPost method of VideoScriptingHelper", e);
            }
            return Result;
        }

        public string UnlikeYammerPost(string messageId)
        {
            string Result = string.Empty;
            try
            {
                Logger.Info("[CA-PC]: in UnlikeYammerPost method");
                // Follows the same flow as LikeYammerPost, using the unlike tracking constants and
                // the unlike plugin call.
                FeatureTrackingAPIWrapper.MarkFeature(Constants.YammerUnlike, messageId, FeatureTrackingAPIWrapper.YammerUnlikeClicked);
                Result = Retry.Run(() => PluginHostProviderCA.UnlikeYammerPost(messageId), Business.Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
            }
            catch (Exception e)
            {
                Logger.Error("[CA-PC]: Exception in UnlikeYammerPost method of VideoScriptingHelper", e);
            }
            return Result;
        }

        public string ReplyYammerPost(string messageId, string threadId)
        {
            string Result = string.Empty;
            try
            {
                Logger.Info("[CA-PC]: In ReplyYammerPost method");
                FeatureTrackingAPIWrapper.MarkFeature(Constants.YammerReply, messageId, FeatureTrackingAPIWrapper.YammerReplyClicked);
                Result = string.Empty;
                // ShowDialog blocks this call until the reply window closes, and setting the video
                // window as owner keeps the reply window above it. The script always receives an
                // empty string from this method.
                var replyWindow = new YammerReplyWindow();
                replyWindow.Owner = ScriptingHelper.videoWindow;
                replyWindow.messageId = messageId;
                replyWindow.threadId = threadId;
                replyWindow.ShowDialog();
            }
            catch (Exception e)
            {
                Logger.Error("[CA-PC]: Exception in ReplyYammerPost method of VideoScriptingHelper", e);
            }
            return Result;
        }

        public void onSharepointVideoCurrentTimeChanged(string currentTime)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (OnSharepointVideoCurrentTimeChanged != null)
                {
                    OnSharepointVideoCurrentTimeChanged(this, currentTime);
                }
            }), null);
        }

        public double onLoadedMetadata(string duration)
        {
            double currentPosition = 0;
            // Runs synchronously because the script needs the value back. It returns 0 when there
            // is no subscriber, and with several subscribers the multicast call returns the last
            // handler's result.
            if (OnLoadedMetadata != null)
            {
                currentPosition = OnLoadedMetadata(this, duration);
            }
            return currentPosition;
        }

        public void onDurationChanged(string duration)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (OnDurationChanged != null)
                {
                    OnDurationChanged(this, duration);
                }
            }), null);
        }

        public void OpenSharePointItem(string uniqueid, string title)
        {
            Logger.Info("[CA-PC]: In OpenSharePintItem method");
            // A null or empty id returns before anything is queued; the title is passed on as
            // given, without a check.
            if (string.IsNullOrEmpty(uniqueid))
                return;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (OnPlaySharePointVideoTreeView != null)
                {
                    OnPlaySharePointVideoTreeView(this, uniqueid, title);
                }
            }), null);
        }
    }
}
