using Bentley.Connect.Cloud.Interface;
using Bentley.Cloud.ThickClient.Util;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    /// <summary>
    /// This class is used to track all the file transfers taking place at any given time.  It is capable of notifying anyone hooked into an event via the AssignCollectionChanged method, that there are file transfers completed.
    /// <example>
    /// using System;
    /// using Bentley.Cloud.ThickClient;
    /// using Bentley.Cloud.ThickClient.Util;
    /// using Bentley.Connect.Cloud.Interface;
    /// 
    ///  IActiveFileTransferCollection m_currentTransfers = ActiveFileTransferCollection.GetCollection();
    ///  m_currentTransfers.AssignCollectionChanged(handleTransferCollectionChanged);
    /// 
    ///  void handleTransferCollectionChanged(object sender, EventArgs e)
    ///  {
    ///      var activeTansfers = m_currentTransfers.GetCurrentTransfers();
    ///      if ((m_lastTransferCount > 0) && (activeTansfers.Count == 0))
    ///      {
    ///          //Since the active transfers was greater than 0, but the current active transfers is now 0, it can be assumed that all transfers have been completed
    ///          MessageBoxResult result = CustomMessageBox.Show(
    ///              "All current file transfers have been completed, would you like to refresh the files so you can see your changes on the cloud?",
    ///              "File transfers complete", MessageBoxButton.YesNo);
    ///          if (result == MessageBoxResult.Yes)
    ///          { }        
    ///      }
    ///      m_lastTransferCount = activeTansfers.Count;
    ///  }
    /// </example>
    /// </summary>
    public class ActiveFileTransferCollection : IActiveFileTransferCollection
    {
        /// <summary>
        /// Keyed by FullFilePath, so two transfers of the same local file map to one key.
        /// </summary>
        private ObjectRegistry<String, IAsyncFileTransfer> m_currentFileTransfers = null;
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ActiveFileTransferCollection));

        #region CollectionChanged Event

        public event EventHandler<EventArgs> CollectionChanged;

        /// <summary>
        /// The args parameter is ignored. Handlers always receive a null sender and a new
        /// EventArgs, so they must not rely on either.
        /// </summary>
        private void FireCollectionChanged(EventArgs args)
        {
            if (this.CollectionChanged != null)
                CollectionChanged(null, new EventArgs());
        }
        #endregion



        /// <summary>
        /// Created on first request and then reused. The static completion handler reaches the
        /// registry only through this field.
        /// </summary>
        private static ActiveFileTransferCollection s_instance = null;
        private ActiveFileTransferCollection()
        {
            // If creating the registry throws, the error is only logged and the instance is still
            // created.
            try
            {
                m_currentFileTransfers = new ObjectRegistry<String, IAsyncFileTransfer>();
            }
            catch (Exception ex)
            {
                s_logger.DebugFormat(String.Format("Exception caught in {0}() - {1}", MethodBase.GetCurrentMethod().Name, ex.Message));
            }

            s_logger.DebugFormat("ActiveFileTransferCollection created.");
        }

        /// <summary>
        /// Method to retrieve all of the currently active transfers.
        /// </summary>
        /// <returns>a list of all of the active transfers.</returns>
        public static IActiveFileTransferCollection GetCollection()
        {
            if (s_instance == null)
                s_instance = new ActiveFileTransferCollection();

            return s_instance;
        }

        /// <summary>
        /// Static, so the same delegate can be added here and removed on completion. It always
        /// works on s_instance.
        /// </summary>
        private static void asyncFileTransfer_FileTransferComplete(object sender, EventArgs e)
        {
            // The sender must be an AsyncFileTransfer. Any other IAsyncFileTransfer raising this
            // event would cause an InvalidCastException here.
            AsyncFileTransfer transfer = (AsyncFileTransfer)sender;
            s_logger.DebugFormat(String.Format("ActiveFileTransferCollection[{0}]: transfer_completed event received", transfer.FullFilePath));

            //This handler was registered in AddFileTransfer(...) at the time this event was subscribed to.
            transfer.FileTransferComplete -= new EventHandler<EventArgs>(asyncFileTransfer_FileTransferComplete);

            //Remove the completed transfer by it's path, it should not be null otherwise something is messed up in the engine.
            s_instance.m_currentFileTransfers.Remove(transfer.FullFilePath);
            
            //Fire the collection changed event to notify any observers
            s_instance.FireCollectionChanged(new EventArgs());
        }

        /// <summary>
        /// Method to add an asynchronous file transfer object to the active file transfers collection.  
        /// THIS METHOD IS USED INTERNALLY WITHIN THE API, SEE ICloudConnectionManger.FileUploadAsync(...) METHOD FOR ADDING A TRANSFER.  
        /// An object can only be added to the collection once, duplicate objects will not be added and no error will be thrown.
        /// </summary>
        /// <param name="asyncFileTransfer">an async file transfer object.</param>
        public void AddFileTransfer(IAsyncFileTransfer asyncFileTransfer)
        {
            // The handler is attached before the registry Add runs, so it stays attached even if
            // Add fails. Any exception is logged at debug level and not rethrown.
            try
            {
                //Hook up to the FileTransferComplete event, so that we know when to remove the FileTransfer from our collection and notify any observers.
                asyncFileTransfer.FileTransferComplete += asyncFileTransfer_FileTransferComplete;

                // Completion removes the entry by the same path, so FullFilePath must not change
                // while the transfer is registered.
                m_currentFileTransfers.Add(asyncFileTransfer.FullFilePath, asyncFileTransfer);

                //Fire the collection changed event to notify any observers.
                this.FireCollectionChanged(new EventArgs());
            }
            catch (Exception ex)
            {
                s_logger.DebugFormat(String.Format("Exception caught in {0}() - {1}", MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }

        /// <summary>
        /// Method to retrieve all of the currently active transfers.
        /// </summary>
        /// <returns>a list of all of the active transfers.</returns>
        public List<IAsyncFileTransfer> GetCurrentTransfers()
        {
            return m_currentFileTransfers.ToList();
        }

        /// <summary>
        /// Method to return the current number of active file transfers.
        /// </summary>
        /// <returns>the number of transfers active.</returns>
        public int GetCurrentFileTransferCount()
        {
            return m_currentFileTransfers.Count();
        }

        public void AssignCollectionChanged(EventHandler<EventArgs> collectionChanged)
        {
            // Subscribes on s_instance rather than this. The constructor is private and
            // GetCollection returns only s_instance, so both are the same object.
            s_instance.CollectionChanged += collectionChanged;
        }


    }
}
