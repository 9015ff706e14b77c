/*
 * Bindable notification item holding a title, message, opaque tag, action and progress value. Each
 * setter raises PropertyChanged only when the new value differs from the stored one. The
 * constructors assign the fields directly and raise no events. TaskBarUpdateNotification uses
 * Action to pick the template that displays the item.
 */
using System;
using System.ComponentModel;

namespace Bentley.Connect.Client.Views
{
    public class NotifyObject : INotifyPropertyChanged
    {
        /// <summary>
        /// DOWNLOAD is 0, so the two constructors that take no action leave Action as DOWNLOAD, not
        /// NONE.
        /// </summary>
        public enum NotifyObjectAction
        {
            DOWNLOAD = 0,
            SHOWPROGRESS = 1,
            INSTALL = 2,
            NONE = 3
        }

        private string m_message;
        private string m_title;
        private object m_tag;
        private NotifyObjectAction m_action;
        /// <summary>
        /// Starts at 0 and is not range-checked; the setter accepts any int.
        /// </summary>
        private int m_progress = 0;

        public NotifyObject(string message, string title)
        {
            m_message = message;
            m_title = title;
        }

        public NotifyObject(string message, string title, object tag)
        {
            m_message = message;
            m_title = title;
            m_tag = tag;
        }

        public NotifyObject(string message, string title, object tag, NotifyObjectAction action)
        {
            m_message = message;
            m_title = title;
            m_tag = tag;
            m_action = action;            
        }

        public string Title
        {
            get { return m_title; }
            set 
            {
                // String != compares by value, so assigning an equal string raises no event.
                if (value != m_title)
                {
                    m_title = value;
                    NotifyPropertyChanged("Title");
                }                
            }
        }

        public string Message
        {
            get { return m_message; }
            set 
            {
                if (value != m_message)
                {
                    m_message = value;
                    NotifyPropertyChanged("Message");
                }                
            }
        }

        public object Tag
        {
            get { return m_tag; }
            set 
            {
                // Object != compares references, so an equal but separate object, such as a second
                // boxed 5, still counts as a change and raises Tag.
                if (value != m_tag)
                {
                    m_tag = value;
                    NotifyPropertyChanged("Tag");
                }                
            }
        }

        public NotifyObjectAction Action
        {
            get { return m_action; }
            set
            {
                if (value != m_action)
                {
                    m_action = value;
                    NotifyPropertyChanged("Action");
                }
            }
        }

        public int Progress
        {
            get { return m_progress; }
            set
            {
                if (value != m_progress)
                {
                    m_progress = value;
                    NotifyPropertyChanged("Progress");
                }
            }

        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// event to notify the UI that a property has changed
        /// </summary>
        /// <param name="info">the property name</param>
        private void NotifyPropertyChanged(String info)
        {
            // The event is null when nothing has subscribed, and this check keeps the raise from
            // throwing in that case.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
