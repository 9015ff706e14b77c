using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;



using Bentley.EC.Persistence.Query;
using Bentley.DgnPlatform.Elements;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    #pragma warning disable 1591
    /// <summary>
    /// Bridges native EC change notifications to managed listeners kept in priority order; the
    /// plugin listener outlives this adapter's disposal.
    /// </summary>
    public partial class DgnECChangeAdapter : IDisposable
        {
        unsafe NativeECChangeListener* m_monitor;
        UInt64 m_numInstancesToProcess;
        List<IDgnECNetChangeListener> m_mngListeners;
        DgnECPluginListener m_dgnECPluginListener;

        /// <summary>
        /// Any transaction type other than Add, Delete or Modify falls through to Addition.
        /// </summary>
        ChangeClassification convertToManaged(Bentley.DgnPlatform.TransactionType transactionType)
            {
            ChangeClassification chngClassification = ChangeClassification.Addition;
            switch (transactionType)
                {
                case Bentley.DgnPlatform.TransactionType.Add:
                    chngClassification = ChangeClassification.Addition;
                    break;
                case Bentley.DgnPlatform.TransactionType.Delete:
                    chngClassification = ChangeClassification.Deletion;
                    break;
                case Bentley.DgnPlatform.TransactionType.Modify:
                    chngClassification = ChangeClassification.Change;
                    break;
                }

            return chngClassification;
            }

        /// <summary>
        /// Clears IsHandled on every listener so a flag set while handling one event does not carry
        /// into the next. Tolerates a null or empty list.
        /// </summary>
        void ResetListeners()
            {
            if (null != m_mngListeners && m_mngListeners.Count > 0)
                {
                foreach(IDgnECNetChangeListener listener in m_mngListeners)
                    {
                    listener.IsHandled = false;
                    }
                }
            }

        /// <summary>
        /// *** General purpose function that determines whether the DgnEC change adapter is currently processing any change records. Currently this is 
        /// accomplished by keeping track of the number of instance change records that need processing.***
        /// </summary>
        /// <returns>true if there are still instances to process, otherwise false</returns>
        public Boolean IsProcessing()
            {
            // True for any nonzero count of pending instance change records.
            return (m_numInstancesToProcess == 0) ? false : true;
            }

        /// <summary>
        /// *** Determines whether the given managed NetListener object is registered to receive events ***
        /// </summary>
        /// <param name="listener"> The managed listener object</param>
        /// <returns>true if the listener is registered otherwise false</returns> 
        public Boolean IsRegistered(IDgnECNetChangeListener listener)
            {
            // Matches by the listener's Equals; m_mngListeners must already exist.
            return m_mngListeners.Contains(listener);            
            }

        /// <summary>
        /// Registers a managed listener to be notified of DgnEC events. Listeners are kept sorted by priority.
        /// </summary>
        /// <param name="listener"></param>        
        public void RegisterListener(IDgnECNetChangeListener listener)
            {
            // There might be a case where a user might register a listener multiple times, so its best to remove
            // this listener if it exists. That way when we process the events we don't have to worry about invoking this
            // listener multiple times
            if (m_mngListeners.Contains(listener))
                m_mngListeners.Remove(listener);

            // The listener was removed above if present, so each listener appears once and is
            // invoked once per event.
            m_mngListeners.Add(listener);

            // sorting by priority makes it easy to process the listeners as expected
            m_mngListeners.Sort(new ListenerComparer());
            }

        /// <summary>
        /// If a specific ec listener is not to be notified of DgnEC events, then this method can be used to UnRegister
        /// the listsner.
        /// </summary>
        /// <param name="listener"></param>
        public void UnRegisterListener(IDgnECNetChangeListener listener)
            {
            // Unregistering a listener that is not registered does nothing.
            if (m_mngListeners.Contains(listener))
                m_mngListeners.Remove(listener);

            // List.Sort is not stable, so listeners of equal priority may change relative order on
            // each register or unregister.
            m_mngListeners.Sort(new ListenerComparer());
            }

        internal void SetInstanceChangeEventContext(Bentley.EC.Persistence.InstanceChangeEventContext context)
            {
            // m_dgnECPluginListener must be set before this is called.
            m_dgnECPluginListener.SetInstanceChangeEventContext(context);
            }

        #region IDisposable members

        unsafe void FreeResources()
            {
             /* Clean up unmanaged memory, but don't dispose of the m_dgnECPluginListener: the plugin associated with it
                     may still be enabled and notified of events. The calling code must disable and stop using this
                     dgnec event system before calling dispose*/

            // managed
            m_mngListeners.Clear();

            // unmanaged
            NativeECChangeListenerNative.VirtualMethods.Dispose(NativeECChangeListenerNative.GetListener()); 
            
            // cleanup
            System.GC.Collect();

            // Keeps the adapter reachable until the native dispose and collection above have
            // completed.
            GC.KeepAlive(this);
            }

        /// <summary>
        /// Implements the Disposable Pattern to clean up unmanaged resources held by this object and frees up memory.
        /// </summary>
        protected virtual void Dispose(bool disposing)
            {
            // Only explicit disposal frees anything; the finalizer path leaves the listener list
            // and native listener untouched.
            if (disposing)
                {
                FreeResources();                
                }
            }

        /// <summary>
        /// Destroys the current instance of the DgnECChangeAdapter.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            }

        #endregion
        }
    #pragma warning restore 1591
    } //namespace Bentley.DgnPlatformNET.DgnEC END
