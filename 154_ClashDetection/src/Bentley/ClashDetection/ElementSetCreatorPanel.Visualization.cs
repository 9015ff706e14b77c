using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.DgnPlatform.Store;

namespace Bentley.ClashDetection
    {
    internal sealed partial class ElementSetCreatorPanel
        {
        // The elements of sets A and B the visualization shows (the host's component view context draws them in the
        // set colours; the stand-in host draws nothing), and whether it is on.
        private readonly List<ElementData> m_visualizedA = new List<ElementData>();
        private readonly List<ElementData> m_visualizedB = new List<ElementData>();
        private readonly List<ElementData> m_pendingA = new List<ElementData>();
        private readonly List<ElementData> m_pendingB = new List<ElementData>();
        private bool m_visualizationEnabled;
        private ElementSetTraverseDelegate m_traverseDelegate;

        /// <summary>The walk's callback, kept in a field so it lives as long as the panel.</summary>
        private unsafe ElementSetTraverseDelegate m_elementSetTraverseDelegate
            {
            get { return m_traverseDelegate ?? (m_traverseDelegate = new ElementSetTraverseDelegate(CollectElement)); }
            }

        private unsafe int CollectElement(Bentley.DisplayPath* path, bool inA, bool inB, void* arg)
            {
            if (inA) m_pendingA.Add(path->Element);
            if (inB) m_pendingB.Add(path->Element);
            return 0;
            }

        /// <summary>Turns the visualization on; while updating is true the shown elements are being replaced.</summary>
        private void EnableVisualization(bool updating)
            {
            m_visualizationEnabled = true;
            }

        private void DisableVisualization()
            {
            m_visualizationEnabled = false;
            }

        private void ClearFromVisualizationContext()
            {
            m_visualizedA.Clear();
            m_visualizedB.Clear();
            m_pendingA.Clear();
            m_pendingB.Clear();
            }

        private void AddToVisualizationContext()
            {
            m_visualizedA.AddRange(m_pendingA);
            m_visualizedB.AddRange(m_pendingB);
            m_pendingA.Clear();
            m_pendingB.Clear();
            }

        /// <summary>An element changed (its ids): the sets are walked again.</summary>
        internal void UpdateVisualization(uint firstValue, uint secondValue)
            {
            UpdateVisualization(false);
            }

        private void ReleaseManagedResources()
            {
            ClearFromVisualizationContext();
            m_traverseDelegate = null;
            }

        private unsafe void ReleaseUnmanagedResources()
            {
            m_VisualizationContext = null;
            }
        }

    /// <summary>A small window that says what is being waited for while a long pass runs.</summary>
    internal sealed class BusyForm : Form
        {
        public BusyForm(string titleKey, string labelKey)
            {
            Text = Utility.GetLocalizedString(titleKey);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            AutoSize = true;
            Controls.Add(new Label { Text = Utility.GetLocalizedString(labelKey), AutoSize = true, Padding = new Padding(12) });
            Cursor = Cursors.WaitCursor;
            Show();
            Update();
            }
        }
    }
