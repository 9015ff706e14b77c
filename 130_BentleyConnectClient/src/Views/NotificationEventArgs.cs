/*
 * Event data that carries a NotifyObject; it is set in the constructor and can only be read
 * afterwards.
 */
using System;

namespace Bentley.Connect.Client.Views
{
    public class NotificationEventArgs : EventArgs
    {
        public NotificationEventArgs(NotifyObject notifyObject)
        {
            m_notifyObject = notifyObject;
        }

        private NotifyObject m_notifyObject;
        public NotifyObject EventNotifyObject
        {
            get { return m_notifyObject; }
        }        
    }
}
