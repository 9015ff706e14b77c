using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.ECObjects;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>This class builds an event dispatcher, so that a native "INativeECEventListener_DgnEC"
    /// can work with the EC event framework. 
    /// This is a lightweight class that can be instantiated and disposed of. However, it will work only
    /// if there is a single instance of it present AND the client code calls SetInstanceChangeEventContext.
    /// </summary>
    public unsafe partial class DgnECNativeEventAdapter : IDisposable
        {
        private void SendRelationshipOnInstanceChanged
            (
            Bentley.ECN.IECInstance*                    instance,
            Bentley.EC.Persistence.ChangeSetElementState state,
            Bentley.DgnPlatform.DgnFile*                dgnFile,
            Bentley.DgnPlatform.TransactionType         transactionType
            )
            {
            // Only relationship instances wrapped as DgnECDRelationshipInstance are reported;
            // anything else is dropped without an event.
            DgnECDRelationshipInstance relationship = ECObjectsNativeManaged.ECInteropHelper.GetManagedRelationshipInstance (instance) as DgnECDRelationshipInstance;
            if (null == relationship)
                return;
            
            // Read once into a local so that a context replaced during the call is not used
            // halfway through.
            InstanceChangeEventContext context = m_instanceEventContext;
            if (null != context)
                {
                if (context.HaveAtLeastOneChangedListener)
                    {
                    Bentley.EC.Persistence.ChangeClassification changeClassification = Bentley.EC.Persistence.ChangeClassification.Do;
                    // Dynamics and any unlisted transaction type both leave the classification
                    // Undefined.
                    switch (transactionType)
                        {
                        case Bentley.DgnPlatform.TransactionType.Dynamics:
                            changeClassification = Bentley.EC.Persistence.ChangeClassification.Do;
                            break;
                        case Bentley.DgnPlatform.TransactionType.Undo:
                            changeClassification = Bentley.EC.Persistence.ChangeClassification.Undo;
                            break;
                        case Bentley.DgnPlatform.TransactionType.Redo:
                            changeClassification = Bentley.EC.Persistence.ChangeClassification.Redo;
                            break;
                        }
                    // Reads the field again, not the local copy; if the context was replaced in
                    // between, the other context gets the event.
                    m_instanceEventContext.ChangeEventManager.OnRelationshipChanged (relationship, state, changeClassification);

                    }
                }
            
                // See if we have any registered connections that might want to know about this
            IList<RepositoryConnection> connectionsList = GetConnections (dgnFile);
            // A copy is made so that connections added or removed by event handlers do not disturb
            // the loop.
            List<RepositoryConnection> connections = null != connectionsList ? 
                new List<RepositoryConnection> (connectionsList) : null;
            if (null != connections)
                {
                List<IECRelationshipInstance> instanceList = new List<IECRelationshipInstance> ();
                instanceList.Add (relationship);

                foreach (RepositoryConnection managedConnection in connections)
                    {
                    // The connection that caused the change is skipped, so its own edit is not
                    // reported back to it.
                    if (null != context && managedConnection == context.Connection)
                        continue; // Don't send change events for events triggered from this connection
                    Bentley.EC.Persistence.ChangeClassification classifyChanges = Bentley.EC.Persistence.ChangeClassification.Do;
                    // Repeats the mapping above, since that one runs only when there is a context
                    // with listeners.
                    switch(transactionType)
                        {
                        case Bentley.DgnPlatform.TransactionType.Dynamics:
                            classifyChanges = Bentley.EC.Persistence.ChangeClassification.Do;
                            break;
                        case Bentley.DgnPlatform.TransactionType.Undo:
                            classifyChanges = Bentley.EC.Persistence.ChangeClassification.Undo;
                            break;
                        case Bentley.DgnPlatform.TransactionType.Redo:
                            classifyChanges = Bentley.EC.Persistence.ChangeClassification.Redo;
                            break;
                        }
                    InstanceChangedEventArguments eventArgs = new InstanceChangedEventArguments (managedConnection, classifyChanges, null, instanceList, state);
                    InstanceChangedEvent changeEvent = new InstanceChangedEvent (eventArgs, null);
                    // Triggered once per connection, with each event naming its own connection.
                    changeEvent.Trigger (false);
                    }
                }
            }   // SendRelationshipOnInstanceChanged

        /// <summary> Gets the repository connections registered on the file.</summary>
        /// <returns> Returns a read/write list of connections. Returns null if the file
        /// doesn't have a read/write list of connections.</returns>
        public static unsafe IList<RepositoryConnection> GetConnections (Bentley.DgnPlatform.DgnFile* dgnFile)
            {
            DgnFile dgnFileManaged =  Convert.DgnFileToManaged (dgnFile);
            
            // Returns null both when no data is stored under the key and when the stored object is
            // not a list of connections.
            object conObj = dgnFileManaged.FindApplicationData (DgnECManager.RepositoryConnectionKey);
            return conObj as IList<RepositoryConnection>;
            }

        /// <summary> Indicates that an instance of a relationship class has been added. Native code shouldn't call this method as
        /// it is triggered automatically within the native management sections by a call to OnDgnECRelationshipAdded.
        /// This method is publically accessible because of the new C++ binding which directly calls
        /// the native class instead of the C++ abstract class.
        /// </summary>
        public void OnDgnECRelationshipAdded (Bentley.ECN.IECInstance* instance, Bentley.DgnPlatform.DgnFile* dgnFile, Bentley.DgnPlatform.TransactionType transactionType)
            {
            SendRelationshipOnInstanceChanged (instance, Bentley.EC.Persistence.ChangeSetElementState.New, dgnFile, transactionType);
            }
    
        /// <summary> Indicates that an instance of a relationship class has been deleted. Native code shouldn't call this method as
        /// it is triggered automatically within the native management sections by a call to OnDgnECRelationshipDeleted.
        /// This method is publically accessible because of the new C++ binding which directly calls
        /// the native class instead of the C++ abstract class.
        /// </summary>
        public void OnDgnECRelationshipDeleted (Bentley.ECN.IECInstance* instance, Bentley.DgnPlatform.DgnFile* dgnFile, Bentley.DgnPlatform.TransactionType transactionType)
            {
            SendRelationshipOnInstanceChanged (instance, Bentley.EC.Persistence.ChangeSetElementState.Deleted, dgnFile, transactionType);
            }

        /// <summary> Indicates that an instance of a relationship class has been changed. Native code shouldn't call this method as
        /// it is triggered automatically within the native management sections by a call to OnECRelationshipChanged.
        /// This method is publically accessible because of the new C++ binding which directly calls
        /// the native class instance instead of the C++ abstract class.
        /// </summary>
        public void OnDgnECRelationshipChanged (Bentley.ECN.IECInstance* oldInstance, Bentley.ECN.IECInstance* newInstance, Bentley.DgnPlatform.DgnFile* dgnFile, Bentley.DgnPlatform.TransactionType transactionType)
            {
            // Only the new instance is reported; the old one is not used.
            SendRelationshipOnInstanceChanged (newInstance, Bentley.EC.Persistence.ChangeSetElementState.Modified, dgnFile, transactionType);
            }

        /// <summary> Indicates that the relationship instances have changed.
        /// If a non-null m_instanceEventContext with changed listeners exists, then this method will not send the event.
        /// Native code shouldn't call this method as
        /// it is triggered automatically within the native management sections.
        /// </summary>
        public void DgnECRelationshipInstancesChanged
            (
            Bentley.DgnPlatform.DgnECRelationshipChangeRecords*   changes,          /* Relationship quantities */
            Bentley.DgnPlatform.TransactionType                   transactionType   /* In transaction transaction type */
            )
            {
            // This would occur if we are the originator of the change, or if the adapter was
            // constructed without a valid InstanceChangeEventContext. In most cases there will not
            // be such a context, and we ignore it
            InstanceChangeEventContext context = m_instanceEventContext;
            // The context's listeners have already been told, so the per-connection events are
            // skipped to avoid reporting twice.
            if (null != context && context.HaveAtLeastOneChangedListener)
                return;         

            IList<RepositoryConnection> connections = GetConnections (changes->File);
            if (null != connections)
                {
                // Deleted
                TriggerRelationshipEvents (connections, true, changes, transactionType);
                // Inserted
                TriggerRelationshipEvents (connections, false, changes, transactionType);
                }
            }   // DgnECRelationshipInstancesChanged

        /// <summary>Sets the InstanceChangeEventContext associated with this user ConnectionManager.</summary>
        /// <param name="context">InstanceChangeEventContext to associate with this ConnectionManager.</param>
        /// <note>There MUST be only one instance of this class instantiated for this to work.</note>
        public void SetInstanceChangeEventContext (InstanceChangeEventContext context)
            {
            // The context is a single field, so with more than one adapter each sees only the
            // context set on it.
            m_instanceEventContext = context;
            }

        private unsafe DgnECNativeEventMonitor* m_monitor;
        private InstanceChangeEventContext m_instanceEventContext;

        [System.Security.SecuritySafeCritical] [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        ~DgnECNativeEventAdapter()
            {
            Dispose(false);
            }

        /// <inheritDoc/>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
            {
            // Native cleanup runs whether the call comes from Dispose or the finalizer.
            NativeCleanup();
            }

        /// <summary>
        /// Dispose of the native resources used by this DgnECNativeEventAdapter.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            // Native resources are already freed, so the finalizer must not free them again.
            GC.SuppressFinalize(this);
            }   // Dispose
        }   // DgnECNativeEventAdapter class
    }   // Bentley.DgnPlatformNET.DgnEC
