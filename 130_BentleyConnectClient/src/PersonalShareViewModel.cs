/*
 * Shows the signed-in user's published files as a sorted, bindable list and opens their
 * shared-files page in a browser. The constructor fills the list once. It reloads the list when
 * the file list service reports an update or a user logs in, and empties it on logout. Each load
 * clears the collection, copies name, size and date from each returned file into
 * PublishedFileViewModel items, and builds a new name-sorted CollectionViewSource over that same
 * collection. Errors while loading or clearing are logged and swallowed.
 */
using Bentley.Connect.Client.CloudLib.Model;
using Bentley.Connect.Client.Framework;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Data;
using System.Windows.Forms;
using Bentley.Connect.Client.Properties;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Bentley.Connect.Client
{
    public class PersonalShareViewModel : ViewModelBase
    {
        /// <summary>
        /// This one collection is cleared and refilled in place, never replaced, so bindings to
        /// PersonalPublishedFiles stay attached across reloads.
        /// </summary>
        private ObservableCollection<PublishedFileViewModel> _personalPublishedFiles = new ObservableCollection<PublishedFileViewModel>();
        private IPublishedFileListService _publishedFilesListService;
        private CollectionViewSource _fileSharesView;


        public PersonalShareViewModel(IPublishedFileListService publishedFilesListService)
        {
            _publishedFilesListService = publishedFilesListService;
            // Load runs before the subscriptions. If no user is logged in yet, the list stays
            // empty until the login event calls Load.
            this.Load();
            _publishedFilesListService.FileListUpdated += _publishedFilesListService_FileListUpdated;

            // Register for the logged in/out event
            Bentley.Connect.Client.Framework.Manager.UserHasLoggedIn += OnUserLoggedIn;
            Bentley.Connect.Client.Framework.Manager.UserHasLoggedOut += OnUserLoggedOut;

            // The can-execute delegate returns true, so the command is always enabled. A missing
            // link is handled inside the handler.
            NavigateToFileShareCommand = new RelayCommand(this.OnNavigateToFileShare, () => true);
        }

        void _publishedFilesListService_FileListUpdated(object sender, EventArgs e)
        {
            this.Load();
        }


        public RelayCommand NavigateToFileShareCommand { get; private set; }


        private void OnNavigateToFileShare()
        {
            string uriString = Discovery.Buddi.Client.URLManager.GetMySharedFilesUrl();
            // The shared-files URL is wrapped for the current user. A null result shows a warning
            // and ends the command without opening anything.
            string wrappedUrl = Manager.GetManager().UserManager.GetBentleyWrappedUrl(Discovery.Buddi.Client.URLManager.GetMySharedFilesRP(), uriString);
            if (null == wrappedUrl)
            {
                MessageBox.Show(Bentley.Connect.Client.Properties.Resources.Message_LinkAccess, Bentley.Connect.Client.Properties.Resources.Message_LinkAccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
        }
            // Feature use is recorded only when a manager instance exists, and before the URL is
            // launched.
            if (null != Manager.GetManager())
                Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Personal_Share);
            Process.Start(wrappedUrl);
        }


        public string BreadCrumbLabel
        {
            get { return Bentley.Connect.Client.Properties.Resources.PersonalShare; }
        }

        public ObservableCollection<PublishedFileViewModel> PersonalPublishedFiles
        {
            get
            {
                return this._personalPublishedFiles;
            }
        }

        public CollectionViewSource FileSharesView
        {
            get
            {
                return _fileSharesView;
            }
        }


        private void OnUserLoggedIn(object sender, EventArgs e)
        {
            this.Load();
        }

        private void OnUserLoggedOut(object sender, EventArgs e)
        {
            this.Unload();
        }

        private void Load()
        {
            try
            {
                // Without a successful login this returns before clearing, so the items already in
                // the list stay there.
                if (!Manager.GetManager().UserLoginSucceeded)
                {
                    return;
                }

                LoggerManager.GetLogger().Debug("Loading published files...");

                // Clearing first stops repeated loads from duplicating entries. If the service
                // throws partway through, the list stays partly filled and the previous view
                // source is kept.
                this.PersonalPublishedFiles.Clear();

                LoadPublishedFiles();
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Error("An error occurred loading data -{0}", ex.Message);
                LoggerManager.GetLogger().Trace(ExceptionHelper.PrintAllExceptions(ex));
            }
        }

        private void Unload()
        {
            try
            {
                this.PersonalPublishedFiles.Clear();
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Error("An error occurred clearing data -{0}", ex.Message);
                LoggerManager.GetLogger().Trace(ExceptionHelper.PrintAllExceptions(ex));
            }
        }


        private void LoadPublishedFiles()
        {
            foreach (PersonalPublishingFileInfo fileInfo in _publishedFilesListService.GetPublishedFiles())
            {
                _personalPublishedFiles.Add(new PublishedFileViewModel()
                {
                    DateLastModified = fileInfo.DateLastModified,
                    Name = fileInfo.Name,
                    Size = fileInfo.Size
                });
            }

            // A new view source is built on every load and announced through a property change;
            // it stays null until the first successful load.
            _fileSharesView = new CollectionViewSource();

            // "Name" refers to the PublishedFileViewModel property. The sort applies only to the
            // view, and the collection keeps the service's order.
            _fileSharesView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            _fileSharesView.Source = _personalPublishedFiles;
            RaisePropertyChanged("FileSharesView");
        }
    }


    public class PublishedFileViewModel
    {
        public string Name { get; set; }

        public long Size { get; set; }

        public DateTime DateLastModified { get; set; }

        public override string ToString()
        {
            // Fills the resource format with the name and the date in the current culture's short
            // date pattern ("d"). Size is not shown.
            return string.Format(Resources.Automation_PublishedFile, Name, DateLastModified.ToString("d"));
        }
    }


    /// <summary>
    /// Declares registration fields as get/set properties only. Nothing in this file uses it.
    /// </summary>
    public interface IIMSUserRegistrationData
    {
        string FirstName { get; set; }
        string LastName { get; set; }
        string EmailAddress { get; set; }
        string UltimateSiteId { get; set; }
    }
}
