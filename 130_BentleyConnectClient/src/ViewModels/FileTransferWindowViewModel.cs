/*
 * Keeps a bindable list of file transfers in step with the shared active-transfer collection. The
 * constructor fills the list once and then subscribes to the shared collection's CollectionChanged
 * event. Every change triggers a full reload on the UI dispatcher, not an update of the single
 * changed item. Each reload clears and refills the same ObservableCollection instance, so bound
 * views receive item notifications and no property change.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

using Bentley.Connect.Client.CloudLib.Cloud;

namespace Bentley.Connect.Client.ViewModels
{
    /// <summary>
    /// View model for file transfer window
    /// </summary>
    public class FileTransferWindowViewModel: BaseViewModel
    {

        /// <summary>
        /// Stays null until the first load. After that the same instance is reused, so existing
        /// bindings stay attached to it.
        /// </summary>
        protected ObservableCollection<AsyncFileTransfer> m_fileTransferCollection = null;
        /// <summary>
        /// List of file transfers
        /// </summary>
        public ObservableCollection<AsyncFileTransfer> FileTransferCollection
        {
            get
            {
                return m_fileTransferCollection;
            }
            set
            {
                if (m_fileTransferCollection != value)
                {
                    m_fileTransferCollection = value;
                    RaisePropertyChanged(() => FileTransferCollection);
                }
            }
        }

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public FileTransferWindowViewModel()
        {
            LoadFileTransferOperations();
            ActiveFileTransferCollection.GetCollection().CollectionChanged += ActiveFileTransferCollectionChanged;
        }
        #endregion // constructors

        #region internals
        /// <summary>
        /// Load active file transfers
        /// </summary>
        private void LoadFileTransferOperations()
        {
            try
            {
                if (m_fileTransferCollection == null)
                    m_fileTransferCollection = new ObservableCollection<AsyncFileTransfer>();
                else
                    m_fileTransferCollection.Clear();

                LoggerManager.GetLogger().Debug("Active File Transfer Count = {0}", ActiveFileTransferCollection.GetCollection().GetCurrentFileTransferCount());
                // Each current transfer is cast to AsyncFileTransfer. An item of another type
                // throws InvalidCastException, which the catch below logs, and the list is left
                // partly filled.
                ActiveFileTransferCollection.GetCollection().GetCurrentTransfers().ForEach((t) =>
                    {
                        FileTransferCollection.Add((AsyncFileTransfer)t);
                    });
            }
            catch(Exception ex)
            {
                LoggerManager.GetLogger().Error(ex.Message);
            }
        }

        /// <summary>
        /// Active file transfer changed event
        /// </summary>
        /// <param name="sender">object invoking the event</param>
        /// <param name="args">event args</param>
        private void ActiveFileTransferCollectionChanged(object sender, EventArgs args)
        {
            // Invoke runs the reload synchronously on the application's UI dispatcher, so the
            // bound collection is cleared and refilled only on that thread, whichever thread
            // raised the event.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                LoadFileTransferOperations();
            });
        }
        #endregion // internals
    }
}
