using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;


using Bentley.ECSystem.Extensibility;
using Bentley.Logging;

using Bentley.ECSystem.Session;

using System.ServiceModel.Channels;


namespace Bentley.ECSystem.ServiceModel
{
    /// <summary>
    /// Implements the IEventsService contract.
    /// </summary>
    [ECExtension]
    public class EventsService : IEventsServiceContract, IEventHookHandler
    {

        /// <summary>
        /// Shared by all subscribers. Add, Remove and iteration are done while holding a lock
        /// on the list itself.
        /// </summary>
        private List<IEventHookTriggerCallback> m_callbackList = new List<IEventHookTriggerCallback>();

        #region IEventsServiceContract Members

        /// <summary>
        /// Subscribe for notification of events from other services.
        /// </summary>
        public void Subscribe()
        {
            // Identity comes from the callback channel of the current operation, so a client that
            // subscribes twice on the same channel is stored only once.
            IEventHookTriggerCallback callback = OperationContext.Current.GetCallbackChannel<IEventHookTriggerCallback>();

            lock (m_callbackList)
            {
            if (!m_callbackList.Contains(callback))
            {
                // The Closing handler is attached only on the first subscription for a channel,
                // which keeps it from being registered twice.
                m_callbackList.Add(callback);

                //  We add this because it didn't seem as though IExtensibilityObject.Closing event was
                // getting fired when the service channel was closing (meaning we can't unsubscribe).
                OperationContext.Current.Channel.Closing += new EventHandler(ClientChannelClosing);
            }
            }
        }

        /// <summary>
        /// Unsubscribe for notification of events from other services.
        /// </summary>
        public void Unsubscribe()
        {
            IEventHookTriggerCallback callback = OperationContext.Current.GetCallbackChannel<IEventHookTriggerCallback>();

            // Removing a callback that isn't in the list does nothing. The Closing handler stays
            // attached, but when it fires it only removes again.
            lock (m_callbackList)
            {
                m_callbackList.Remove(callback);
            }
        }

        #endregion IEventsServiceContract Members

        #region IEventHookHandler Members

        /// <summary>
        /// Query all of the event subscribers to give them an opportunity to handle the event.
        /// </summary>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
        {

            // Only hook code 2 is forwarded to subscribers. Every hook code returns true, and
            // returnCode is never set.
            switch (hookCode)
            {
                case 2:
                    {
                        // Callbacks run one after another on the caller's thread. A subscriber
                        // whose channel fails is dropped from the list and delivery continues
                        // with the rest.
                        List<IEventHookTriggerCallback> callbacks;
                        lock (m_callbackList)
                        {
                            callbacks = new List<IEventHookTriggerCallback>(m_callbackList);
                        }
                        callbacks.ForEach(
                                                callback =>
                                                    {
                                                        try
                                                        {
                                                            callback.EventHookTrigger(application, hookCode, args);
                                                        }
                                                        catch (CommunicationException)
                                                        {
                                                            lock (m_callbackList)
                                                            {
                                                                m_callbackList.Remove(callback);
                                                            }
                                                        }
                                                        catch (TimeoutException)
                                                        {
                                                            lock (m_callbackList)
                                                            {
                                                                m_callbackList.Remove(callback);
                                                            }
                                                        }
                                                    }
                                                );

                        return true;
                    }
                default:
                    {
                        return true;
                    }
            }
        }

        #endregion

        #region IEventHookHandler Properties

        /// <summary>
        /// Array of application identifiers for events we are handling.
        /// </summary>
        public string[] ApplicationTypes
        {
            // Events are received only for the session application.
            get { return new string[] { SessionEvent.APPLICATION }; }
        }

        #endregion IEventHookHandler Properties



        //  Deal with an unplanned close of the client channel.
        private void ClientChannelClosing(object sender, EventArgs e)
        {
            // This assumes the sender is the same object that GetCallbackChannel returned.
            // Otherwise the cast fails or nothing is removed.
            lock (m_callbackList)
            {
                m_callbackList.Remove((IEventHookTriggerCallback)sender);
            }
        }
    }
}
