/*
 * Lets the user type a reply to a Yammer post and submit it, then refreshes the thread shown in
 * the video window. Callers set messageId (the post being answered) and threadId (the thread to
 * reload) before the user submits. The submit button is enabled only while the text box holds
 * non-blank text. Submitting sends the reply through the plugin host with retries and closes the
 * window. On an "ok" or "created" status, the handler reloads the thread, removes duplicate
 * messages, and hands the result to the video window's view model. Closing the window brings the
 * main window back to the front if it is visible.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.ViewModels;
using Common.Logging;
using PluginContract;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Bentley.Connect.Advisor.Entity;
namespace Bentley.Connect.Advisor.UI.Views
{
    /// <summary>
    /// YammerReplyWindow
    /// </summary>
    public partial class YammerReplyWindow : Window
    {
        /// <summary>
        /// Logger
        /// </summary>
        private ILog Logger = LogManager.GetLogger(typeof(YammerReplyWindow));

        /// <summary>
        /// messageId String
        /// </summary>
        public string messageId = string.Empty;
        /// <summary>
        /// threadId String
        /// </summary>
        public string threadId = string.Empty;

        /// <summary>
        /// YammerReplyWindow
        /// </summary>
        public YammerReplyWindow()
        {
            // Any failure while loading the layout or the icon is logged instead of thrown, so the
            // window object is still created.
            try
            {
                InitializeComponent();
                this.MinHeight = 167;
                this.MinWidth = 321;
                this.buttonYammer.ToolTip = "Submit";
                this.Icon = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisor)));
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in YammerReplyWindow constructor", ex);
            }
        }
        /// <summary>
        /// Event to handle Yammer reply submit click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonYammer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Sends the reply with the retry count taken from the global settings;
                // FailureHandling.HandleFailure is passed along for failed attempts.
                string updateStatus = Retry.Run<string>(() =>
                {
                    return PluginHostProviderCA.ReplyYammerPost(messageId, this.textBoxYammer.Text);
                }, Business.Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                // The window closes as soon as the send call returns, before the status is
                // checked, so it closes whether or not the reply was accepted.
                this.Close();
                // The status is compared case-insensitively, so "OK" and "Created" are accepted
                // too. A null status makes ToLower throw, and the catch below logs it.
                if (updateStatus.ToLower().Equals("ok") || updateStatus.ToLower().Equals("created"))
                {
                    List<CAProperties> lstun = PluginHostProviderCA.GetCompletePost(threadId);
                    List<YammerItem> lstTitles = new List<YammerItem>();

                    // Each post property is copied into a YammerItem. A later item whose MessageID
                    // has already been added is skipped. For example, IDs 5, 7, 5 produce a list
                    // holding 5 and 7, keeping the first copy of 5.
                    foreach (CAProperties item in lstun)
                    {
                        YammerItem filteredResultTitle = new YammerItem()
                        {
                            Author = item.Author,
                            NotifiedUsers = item.NotifiedUsers,
                            MugshotUrl = item.MugshotUrl,
                            LikedBy = item.LikedBy,
                            IsLiked = item.IsLiked,
                            RepliedToID = item.RepliedToID,
                            SenderID = item.SenderID,
                            GroupName = item.GroupName,
                            Description = item.Description,
                            Created = item.Created,
                            Url = item.Url,
                            MessageID = item.MessageID,
                            ThreadId = item.ThreadId
                        };
                        if (!lstTitles.Exists(x => x.MessageID == filteredResultTitle.MessageID))
                        {
                            lstTitles.Add(filteredResultTitle);
                        }
                    }
                    // If the video window's DataContext is not a VideoWindowViewModel, vwModel is
                    // null, and the exception from the next call is logged below.
                    VideoWindowViewModel vwModel = ScriptingHelper.videoWindow.DataContext as VideoWindowViewModel;
                    vwModel.ShowYammerPost(lstTitles, string.Empty);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in buttonYammer_Click method", ex);
            }
        }

        /// <summary>
        /// Event handle Text change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxYammer_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The text is trimmed before the check, so whitespace-only input such as "   " keeps
            // the submit button disabled.
            if (!string.IsNullOrEmpty(this.textBoxYammer.Text.Trim()))
            {
                this.buttonYammer.IsEnabled = true;
            }
            else
            {
                this.buttonYammer.IsEnabled = false;
            }
        }

        /// <summary>
        /// Window Closed event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">eventarg</param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Set to parent window
            if (UIController.ConnectAdvisorMainWindow != null && UIController.ConnectAdvisorMainWindow.IsVisible)
            {
                // Activate is called only while the main window is visible.
                UIController.ConnectAdvisorMainWindow.Activate();
            }
        }
    }
}
