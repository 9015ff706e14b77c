using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Bentley.ECSystem;
using System.ServiceModel.Channels;

namespace Bentley.ECSystem.ServiceModel
    {
    /// <summary>
    /// Encapsulates functionality related to storing and using client callback connections in 
    /// the WCF server.
    /// </summary>
    internal class ClientCallbackStorage : IExtension<ServiceHostBase>
        {
        /// <summary>
        /// Contains the list of listener objects managed by this publish/subscribe object
        /// </summary>
        private List<IECServiceContractCallback> m_callbackList = new List<IECServiceContractCallback> ();

        /// <summary>
        /// Locks the state
        /// </summary>
        private Object lockObject = new Object ();

        /// <summary>
        /// Indicates whether the server is shutting down.
        /// </summary>
        private bool m_isShuttingDown;

        /// <summary>
        /// Gets and sets whether the server is shutting down.
        /// </summary>
        public bool ServerIsShuttingDown { get { return m_isShuttingDown; } set { m_isShuttingDown = value; } }

        /// <summary>
        /// Adds a client callback object to the list of callbacks.
        /// </summary>
        /// <param name="callback"></param>
        public void AddClientCallback (IECServiceContractCallback callback)
            {
            // The Contains check runs outside the lock, so two threads adding the same callback at
            // once can both add it.
            if (!m_callbackList.Contains (callback))
                {

                lock (lockObject)
                    {
                    m_callbackList.Add (callback);
                    }
                }
            return;
            }

        /// <summary>
        /// Removes the provided client's callback object from the list
        /// </summary>
        /// <param name="callback"></param>
        public void RemoveClientCallback (IECServiceContractCallback callback)
            {
            lock (lockObject)
                {
                m_callbackList.Remove (callback);
                }
            }

        /// <summary>
        /// Invokes the client callbacks that have their state set to Opened.
        /// </summary>
        public void InvokeCallbacks ()
            {
            Action<IECServiceContractCallback> action =
                new Action<IECServiceContractCallback> (
                    delegate (IECServiceContractCallback callback)
                    {
                    // A callback channel that is closed or faulted is skipped, so disconnected
                    // clients get no shutdown notice.
                    if (((IServiceChannel)callback).State == CommunicationState.Opened)
                        {
                        callback.ServiceHostHasClosed ();
                        }
                    });
            // Walks the list without taking the lock, so an add or remove during this loop can
            // break the enumeration.
            m_callbackList.ForEach (action);
            }
        
        /// <summary>
        /// Attaches an extension to an extensible object.
        /// </summary>
        /// <param name="owner"></param>
        public void Attach (ServiceHostBase owner)
            {

            }

        /// <summary>
        /// Detaches an extension to an extensible object.
        /// </summary>
        /// <param name="owner"></param>
        public void Detach (ServiceHostBase owner)
            {

            }
        }
    }
