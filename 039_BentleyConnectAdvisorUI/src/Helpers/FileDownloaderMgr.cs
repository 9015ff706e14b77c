/*
 * Lets the user save a file from a URL. The manager hands each non-empty URL to a new downloader,
 * which takes a file name from the URL path, asks for a save location in a save dialog, and starts
 * an asynchronous WebClient download to that location. Progress is only logged, while the start,
 * finish and failure are shown as toast notifications through a manager that is also given the
 * chosen path. Exceptions thrown while setting up a download are caught and logged by the manager.
 */
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.UI.ToastPopupNotifier;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Forms;
using Common.Logging;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    public class FileDownloaderMgr
    {
        /// <summary>
        /// Holds a reference to each downloader created here; nothing in this class removes
        /// entries, so they remain for the life of the process.
        /// </summary>
        static List<FileDownloader> downloaders= new List<FileDownloader>();
        static readonly ILog Logger = LogManager.GetLogger(typeof(FileDownloaderMgr));

        public static void DownloadFileFromUrl(string url)
        {
            try
            {
                if (!string.IsNullOrEmpty(url))
                {
                    FileDownloader fileDownloader = new FileDownloader(url);
                    // The downloader is added before StartDownload, so it stays in the list even
                    // when starting throws or the save dialog is cancelled.
                    downloaders.Add(fileDownloader);
                    fileDownloader.StartDownload();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("DownloadFileFromUrl", ex);
            }
        }
    }

    class FileDownloader
    {
        string m_url;
        string m_downloadFilePath;
        /// <summary>
        /// Each downloader gets its own notification manager, sized from the primary screen's work
        /// area when the downloader is constructed.
        /// </summary>
        NotifyMessageManager notifyMessageManager = new NotifyMessageManager(SystemParameters.WorkArea.Width, SystemParameters.WorkArea.Height, 350, 100);
        static readonly ILog Logger = LogManager.GetLogger(typeof(FileDownloader));

        public FileDownloader(string url)
        {
            m_url = url;
        }

        public void StartDownload()
        {
            if (string.IsNullOrEmpty(m_url))
                return;
            string fileName;
            Uri uri;
            if (Uri.TryCreate(m_url, UriKind.Absolute, out uri))
            {
                fileName = Path.GetFileName(uri.LocalPath);
            }
            else
            {
                uri = new Uri(m_url);
                fileName = uri.LocalPath;
            }            
            Logger.Debug("Filename to download is : " + fileName);
            if (!string.IsNullOrEmpty(fileName))
            {              
                SaveFileDialog Sfd = new SaveFileDialog();

                Sfd.FileName = fileName;
                // For setup.zip the last dot is at index 5, which gives the filter "*.zip|"; a
                // name with no dot leaves the dialog's default filter.
                int extensionIndex = fileName.LastIndexOf('.');
                if (extensionIndex >= 0)
                    Sfd.Filter = "*" + fileName.Substring(extensionIndex) + "|";

                DialogResult DR = Sfd.ShowDialog();
                // Any other dialog result ends the call here, with nothing downloaded and no
                // notification shown.
                if (DR == System.Windows.Forms.DialogResult.OK)
                {
                    m_downloadFilePath = Sfd.FileName;

                    WebClient wClient = WebClients.GetWebClient();

                    // Both handlers are attached before DownloadFileAsync starts, so no event from
                    // this transfer is raised before they are in place.
                    wClient.DownloadFileCompleted += wClient_DownloadFileCompleted;
                    wClient.DownloadProgressChanged += wClient_DownloadProgressChanged;

                    Logger.Debug("Started downloading file from uri : " + uri.AbsoluteUri);
                    Logger.Debug("Download location : " + Sfd.FileName);

                    ShowNotification(Path.GetFileName(m_downloadFilePath) + " " + Resources.DownloadStartedText);

                    wClient.DownloadFileAsync(uri, Sfd.FileName);
                }
            }
            else
            {
                // Reached when the URL path has no final segment, such as one ending in '/';
                // m_downloadFilePath has not been set at this point, and the exception goes on to
                // DownloadFileFromUrl.
                ShowNotification(Path.GetFileName(m_downloadFilePath) + " Error during download");
                throw new Exception("Error during finding the download zip file name for url : " + m_url);
            }
        }

        void wClient_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // This also fires for a failed or cancelled download, so e.Error and e.Cancelled are
            // checked before the "completed" notice is shown.
            if (e.Cancelled || e.Error != null)
            {
                Logger.Error("FileDownloaderMgr : Download failed for file : " + m_downloadFilePath, e.Error);
                ShowNotification(Path.GetFileName(m_downloadFilePath) + " Error during download");
                return;
            }
            Logger.Debug("FileDownloaderMgr : Download completed successfully for file : " + m_downloadFilePath);

            ShowNotification(Path.GetFileName(m_downloadFilePath) + " " + Resources.DownloadCompletedText);
        }

        void wClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            Logger.Debug("FileDownloaderMgr : File Name : " + Path.GetFileName(m_downloadFilePath) + " Progress in Percentage (%) : " + e.ProgressPercentage.ToString());
        }

        private void ShowNotification(string message)
        {
            // The path is set on the manager before Notify is called, so that call sees the path
            // of this download.
            notifyMessageManager.m_downloadFilePath = m_downloadFilePath;
            notifyMessageManager.Notify(message);
        }
    }
}
