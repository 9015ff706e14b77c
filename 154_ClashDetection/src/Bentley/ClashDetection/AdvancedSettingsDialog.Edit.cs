using System;
using System.Windows.Forms;

namespace Bentley.ClashDetection
    {
    internal sealed partial class AdvancedSettingsDialog
        {
        /// <summary>
        /// Shows the active job's advanced settings; OK sends them as the key-ins that set them (so they are journalled
        /// like the dialog's other edits).
        /// </summary>
        internal unsafe void Edit()
            {
            InterferenceJob job = m_parentDialog.GetActiveJob();
            if (null == job)
                return;
            m_suppressTouching.Checked = job.SuppressTouching;
            m_toleranceTextBox.CoordinateValue = job.GetTouchingTolerance(Module1.fw());
            m_discoveryLimit.Text = job.DiscoveryLimit.ToString();
            m_useElementClearance.Checked = job.UseElementClearance;
            m_clearanceProperty.Text = job.ElementClearanceProperty ?? string.Empty;
            m_clearancePropertyLabel.Enabled = m_clearanceProperty.Enabled = m_useElementClearance.Checked;
            if (DialogResult.OK != ShowDialog(m_parentDialog))
                return;
            job.SetTouchingTolerance(m_toleranceTextBox.CoordinateValue, Module1.fw());
            m_parentDialog.NotifyActiveJobPropertySet(InterferenceJobProperty.TouchingTolerance);
            Utility.SendSynchronizedKeyin("CLASHDETECTION SUPPRESSTOUCHING " + (m_suppressTouching.Checked ? "ON" : "OFF"));
            Utility.SendSynchronizedKeyin("CLASHDETECTION ELEMENTCLEARANCE " + (m_useElementClearance.Checked ? "ON" : "OFF"));
            if (m_useElementClearance.Checked)
                Utility.SendSynchronizedKeyin(String.Format("CLASHDETECTION ELEMENTCLEARANCE PROPERTY \"{0}\"", m_clearanceProperty.Text));
            Utility.SendSynchronizedKeyin("CLASHDETECTION DISCOVERYLIMIT " + m_discoveryLimit.Text.Trim());
            }
        }
    }
