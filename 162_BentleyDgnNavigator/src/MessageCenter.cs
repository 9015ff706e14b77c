/*
 * A resizable popup that wraps a MessageCenterControl, takes focus when opened, and closes when
 * that control raises Cancel from its close button.
 */
using System;
using System.Windows.Forms;

using Bentley.EC.Controls;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnNavigator
    {
    internal class MessageCenter : Popup
        {
        public MessageCenter() : base(new MessageCenterControl())
            {
            MessageControl.Cancel += new EventHandler(MessageCenter_Close);

            Resizable = true;
            FocusOnOpen = true;
            AcceptAlt = false;
            }

        /// <summary>
        /// Null if Content is not a MessageCenterControl; the constructor passes one.
        /// </summary>
        public MessageCenterControl MessageControl { get { return Content as MessageCenterControl; } }

        private void MessageCenter_Close(object sender, EventArgs e) { Close(); }
        }
    }
