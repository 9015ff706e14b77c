/*
 * Handles the advanced settings dialog's clearance controls, its job-property notifications and
 * its cleanup. The element-clearance checkbox handler enables or disables the clearance-property
 * label and text box together. The validating handler rejects a blank clearance property.
 * Job-property changes are forwarded to the tolerance label when it exists, and disposal releases
 * the tooltip after the base class.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Bentley.Windowing;
using ECO = Bentley.ECObjects;
using Bentley.MicroStation.AddIn;
using Bentley.MicroStation.Collections;
using Bentley.MicroStation.InteropServices;
using Bentley.MicroStation.WinForms;
using Bentley.UI.Controls.WinForms;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Type of dialog that holds the advanced settings. 
    /// Used to hide or make visible all the advanced settings.
    /// </summary>
    internal sealed partial class AdvancedSettingsDialog : Adapter
    {
        InterferenceManagerDialog   m_parentDialog;
        CheckBox                    m_suppressTouching;
        ToleranceTextBox           m_toleranceTextBox;
        ToleranceLabel             m_toleranceLabel;
        TextBox                     m_discoveryLimit;
        TextBox                     m_pointDiscoveryLimit;
        ToleranceTextBox           m_clusteringTolerance;
        Label                       m_clearancePropertyLabel;
        ValidatedTextBox            m_clearanceProperty;
        CheckBox                    m_useElementClearance;

        /// <summary>
        /// Owned by this dialog and released only on the disposing path of Dispose.
        /// </summary>
        readonly ToolTip m_toolTip;

        /// <summary>
        /// Signalled when click use element clearance.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event</param>
        void UseElementClearanceClickHandler(object sender, EventArgs e)
        {
            // Both controls follow the checkbox, so the property name can only be edited while
            // element clearance is in use.
            this.m_clearancePropertyLabel.Enabled = this.m_useElementClearance.Checked;
            this.m_clearanceProperty.Enabled = this.m_useElementClearance.Checked;
        }
 
        void ClearancePropertyValidatingHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Skips the check when an earlier handler has already cancelled validation.
            if (!e.Cancel)
            {
                string property = m_clearanceProperty.Text;
                // A whitespace-only entry such as "  " trims to empty and is rejected like null;
                // setting Cancel keeps focus on the text box.
                if (null == property || string.Empty.Equals(property.Trim()))
                {
                    e.Cancel = true;

                    Utility.ShowErrorMessage("Message_InvalidClearanceProperty", "Message_InvalidClearanceProperty", false);
                }
            }
        }

        internal void NotifyActiveJobPropertyChanged(InterferenceJobProperty props)
        {
            ToleranceLabel label = m_toleranceLabel;
            // The label may not have been created yet, so the notification is dropped when it is
            // null.
            if (null != label)
            {
                label.NotifyActiveJobPropertyChanged(props);
            }
        }

        protected override sealed void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The finally block disposes the tooltip even if the base disposal throws.
                try
                {
                    base.Dispose(true);
                }
                finally
                {
                    m_toolTip.Dispose();
                }
            }
            else
            {
                // On the finalizer path the managed tooltip is left alone.
                base.Dispose(false);
            }
        }
    }
}
