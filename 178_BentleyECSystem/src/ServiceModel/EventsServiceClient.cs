/*
 * Connects to a duplex service for event notifications. All EventsServiceClient instances share
 * one static EventsServiceProxy, created lazily with the client as its callback object, so service
 * callbacks to EventHookTrigger are relayed to EventHookManager. Disposing any client disposes and
 * clears that shared proxy. The nested ShutdownHandler closes the shared proxy's channel on hook
 * code 1 of ExtensionDirectoryEvent.APPLICATION, and CloseChannel closes gracefully unless the
 * channel is faulted or closing fails, in which case it aborts.
 */
using System;

using Bentley.ECSystem.Extensibility;

namespace Bentley.ECSystem.ServiceModel
    {
    [CallbackBaseAddressBehavior(CallbackPort=0)]
    internal class EventsServiceClient : IEventsServiceContract, IEventHookTriggerCallback, IDisposable
        {
        /// <summary>
        /// Static, so shared by every instance; its InstanceContext wraps whichever instance
        /// created it, and that instance receives all callbacks.
        /// </summary>
        private static EventsServiceProxy   m_proxy;

        public EventsServiceClient   ()
            {
            // Only the first construction, or the first after a Dispose cleared the field, builds
            // a proxy; later instances reuse it.
            if (null == m_proxy)
                m_proxy = new EventsServiceProxy (new System.ServiceModel.InstanceContext (this));
            }

        #region IEventsServiceContract Members
        public void    Subscribe ()
            {
            // Rebuilds the proxy when a Dispose has set it to null since construction.
            if (null == m_proxy)
                m_proxy = new EventsServiceProxy (new System.ServiceModel.InstanceContext (this));
            m_proxy.Subscribe ();
            }

        public void    Unsubscribe ()
            {
            // With no proxy, Unsubscribe does nothing instead of throwing.
            if (null != m_proxy)
                m_proxy.Unsubscribe ();
            }

        #endregion

        #region IEventHookTriggerCallback Members

        public void EventHookTrigger(string appType, int eventCode, object args)
            {
            // Reached when the service calls back through the proxy's InstanceContext; arguments
            // pass through unchanged.
            EventHookManager.TriggerEvent(appType, eventCode, args, false);
            }

        #endregion
        #region IDisposable Support
        public void    Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        /// <summary>
        /// Disposing any instance disposes the shared static proxy and clears m_proxy, so the next
        /// client built, or the next Subscribe, opens a new channel.
        /// </summary>
        protected virtual void Dispose(bool disposing)
            {
            if (disposing && null != m_proxy)
                {
                ((IDisposable)m_proxy).Dispose();
                m_proxy = null;
                }
            }

        #endregion
        [ECExtensionAttribute]
        class ShutdownHandler : IEventHookHandler
            {
            private static string[]        s_applicationTypes = new string[] {ExtensionDirectoryEvent.APPLICATION};

            public bool    EventCallback (string application, int hookCode, object args, ref int returnCode)
                {
                // Any other application or hook code returns false and leaves returnCode
                // untouched.
                if (application == ExtensionDirectoryEvent.APPLICATION &&
                    1 == hookCode)
                    {
                    // The proxy may already have been disposed and cleared, so the check avoids a
                    // null dereference.
                    if (null != m_proxy)
                        m_proxy.CloseChannel ();
                    return true;
                    }

                return false;
                }

            public string[]    ApplicationTypes
                {
                get
                    {
                    return s_applicationTypes;
                    }
                }
            }
        }

    internal class EventsServiceProxy : System.ServiceModel.DuplexClientBase<IEventsServiceContract>, IEventsServiceContract
        {
        /// <summary>
        /// This is the only constructor used in this file, so the endpoint comes from the default
        /// client configuration for the contract.
        /// </summary>
        public EventsServiceProxy (System.ServiceModel.InstanceContext callbackInstance) : base (callbackInstance)
            {
            }

        public EventsServiceProxy (System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : base (callbackInstance, endpointConfigurationName)
            {
            }

        public EventsServiceProxy (System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : base (callbackInstance, endpointConfigurationName, remoteAddress)
            {
            }

        public EventsServiceProxy (System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : base (callbackInstance, endpointConfigurationName, remoteAddress)
            {
            }

        public EventsServiceProxy (System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : base (callbackInstance, binding, remoteAddress)
            {
            }

        #region IEventsServiceContract Members
        public void    Subscribe ()
            {
            // Channel is the typed channel supplied by DuplexClientBase.
            Channel.Subscribe ();
            }

        public void    Unsubscribe ()
            {
            Channel.Unsubscribe ();
            }

        #endregion
        #region DuplexClientBase<IECServiceContract> Members
        internal void    CloseChannel ()
            {
            // Close cannot complete on a faulted channel, so that case goes straight to Abort.
            if (State != System.ServiceModel.CommunicationState.Faulted)
                {
                try
                    {
                    // Close may throw a CommunicationException or TimeoutException; Abort then
                    // releases the channel without waiting for the service.
                    Close ();
                    }
                catch (System.ServiceModel.CommunicationException)
                    {
                    Abort ();
                    }
                catch (TimeoutException)
                    {
                    Abort ();
                    }
                }
            else
                {
                Abort ();
                }
            }
        #endregion
        }
    }
