/*
 * Taskbar pop-up that lists NotifyObject items and uses the progress template for SHOWPROGRESS
 * items and the regular item template for every other item. The template is chosen through a
 * routed template-request event from the list. The pop-up stays open for 10000 ms, the hide button
 * forces it hidden at once, and clicking an item raises NotifyItemClicked.
 */
using System;
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
    /// <summary>
    /// Interaction logic for TaskBarUpdateNotification.xaml
    /// </summary>
    public partial class TaskBarUpdateNotification : WPFTaskbarNotifier.TaskbarNotifier
    {        
        private ObservableCollectionEx<NotifyObject> m_notifyContent;
        public ObservableCollectionEx<NotifyObject> NotifyContent
        {
            get 
            {
                // Creates an empty collection on first read, through the setter, so the getter
                // never returns null unless null was assigned and read again.
                if (null == m_notifyContent)
                {
                    NotifyContent = new ObservableCollectionEx<NotifyObject>();
                }
                
                return m_notifyContent; 
            }

            set { m_notifyContent = value; }
            
        }

        public event EventHandler<NotificationEventArgs> NotifyItemClicked;

        private void OnTemplateRequested(object sender, WPF.JoshSmith.Controls.TemplateRequestedEventArgs e)
        {
            if (null != e.DataObject)
            {
                if (e.DataObject is NotifyObject)
                {
                    NotifyObject no = e.DataObject as NotifyObject;

                    if (no.Action == NotifyObject.NotifyObjectAction.SHOWPROGRESS)
                        e.TemplateToUse = FindResource("itProgress") as System.Windows.DataTemplate;
                    else
                        e.TemplateToUse = FindResource("ItemsTemplate") as System.Windows.DataTemplate;                    
                }                 
            }
            // Handled is set even when the data is not a NotifyObject, and in that case
            // TemplateToUse is left as it was.
            e.Handled = true;
        }

        public TaskBarUpdateNotification()
        {
            InitializeComponent();
            StayOpenMilliseconds = 10000;
            // Template selection for the list is connected through this routed event rather than
            // through a template selector property.
            m_svList.AddHandler(WPF.JoshSmith.Controls.RoutedDataTemplateSelector.TemplateRequestedEvent, new WPF.JoshSmith.Controls.TemplateRequestedEventHandler(OnTemplateRequested));
        }

        private void Item_Click(object sender, EventArgs e)
        {            
            // Both the sender and the carried NotifyObject are null, so a handler cannot tell
            // which item was clicked.
            NotifyItemClicked(null, new NotificationEventArgs(null));
        }

        private void HideButton_Click(object sender, EventArgs e)
        {
            ForceHidden();
        }
    }
}
