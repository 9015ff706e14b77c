/*
 * Defines a dockable message panel that lists notification messages by their brief text. It has a
 * close button that raises the public Cancel delegate. When the panel's parent is a Popup, that
 * popup gets first chance at window messages for resizing. Also included is a toolstrip renderer
 * that draws no toolstrip border.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Bentley.DgnPlatformNET;
using Bentley.EC.Controls;
using System.Resources;
using System.Reflection;
using System.Drawing;

namespace Bentley.DgnNavigator
    {
    internal partial class MessageCenterControl : UserControl
        {
        /// <summary>
        /// Public delegate field, not an event; it is null when nothing is attached, and then
        /// clicking close does nothing.
        /// </summary>
        public EventHandler Cancel;

        public MessageCenterControl()
            {
            InitializeComponent();
            Assembly assem = Assembly.GetAssembly(typeof(DgnNavigatorControl));
            ResourceManager resManager = new ResourceManager("DgnNavigatorControl", assem);
            m_toolStripButtonClose.Image = (Image)resManager.GetObject("Cancel.Image");
            m_label.Text = resManager.GetString("Label_MessageCenter");
            m_toolStripButtonClose.ToolTipText = resManager.GetString("ToolTip_Close");
            }

        public void AddMessage(NotifyMessageDetails messageDetails)
            { m_listBox.Items.Add(new NotifyMessageDetailsItem(messageDetails)); }

        public void AddMessage(string message)
            {
            // Plain text is wrapped as a Warning with an empty detailed message, 0 as the fourth
            // argument, and no alert.
            NotifyMessageDetails messageDetails = new NotifyMessageDetails(OutputMessagePriority.Warning, message, string.Empty, 0, OutputMessageAlert.None);
            m_listBox.Items.Add(new NotifyMessageDetailsItem(messageDetails));
            }

        public void ClearMessages()
            { m_listBox.Items.Clear(); }

        private void m_toolStripButtonClose_Click(object sender, EventArgs e)
            {
            if ( null != Cancel )
                Cancel(this, e);
            }

        /// <summary>
        /// Reroute move messages to the Popup.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
            {
            // Unless this control is hosted directly in a Popup, popup is null here and
            // messages go straight to the base. Messages the popup handles for resizing are not passed on to the base.
            Popup popup = Parent as Popup;
            if ( null != popup && popup.ProcessResizing(ref m) )
                {
                return;
                }
            base.WndProc(ref m);
            }
        }

    /// <summary>
    /// Wraps the details so the ListBox, which displays each item's ToString, shows only the brief
    /// message.
    /// </summary>
    internal class NotifyMessageDetailsItem
        {
        private NotifyMessageDetails m_messageDetails = null;

        public NotifyMessageDetailsItem(NotifyMessageDetails messageDetails)
            {
            m_messageDetails = messageDetails;
            }

        public override string ToString()
            {
            return m_messageDetails.BriefMessage;
            }
        }

    /// <summary>
    /// The empty override skips border drawing; all other rendering is inherited unchanged.
    /// </summary>
    class BorderlessToolStripProfessionalRenderer : ToolStripProfessionalRenderer
        {
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
            }
        }
    }
