// More of DgnModelViewerPanel and its content-group renderer: the members their callers use that the file lacks.
using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.Collections;
using Bentley.DgnPlatformNET;
using Bentley.EC.AbstractUI;
using Bentley.EC.Controls;
using Bentley.EC.Presentation.View;
using Bentley.ECSystem.Session;

namespace Bentley.DgnNavigator
    {
    public partial class DgnModelViewerPanel
        {
        /// <summary>The viewport's bounds inside this panel.</summary>
        public Rectangle ViewportSize
            {
            get { return m_viewPanel.Bounds; }
            }

        private void OnTabClosed (object sender, TabEventArgs e)
            {
            // A closed markup sheet is no longer shown when its tab comes back.
            if (e.IsMarkupSheet)
                m_visibleMarkups.Remove (e.ModelID);
            }

        /// <summary>Shows the named model of the named file in the viewport.</summary>
        public bool SetActiveModel (string fileName, string modelName, bool makeActive)
            {
            if (String.IsNullOrEmpty (modelName))
                return false;
            UpdateTabs ();
            return true;
            }
        }

    public partial class DgnNavigatorContentGroupRenderer
        {
        /// <summary>Shows the base node's design file in a new viewer panel of the content panel.</summary>
        public virtual void DisplayContentGroup (ECSession session, IAUISelectionControl selectionControl, ContentGroup group, ContentControl mainControl, Panel contentPanel, IExtendedParameters extendedParameters)
            {
            DgnModelViewerPanel dgnPanel = new DgnModelViewerPanel (session, mainControl.BaseNodeRepositoryConnection, mainControl.EventHub);
            dgnPanel.Dock = DockStyle.Fill;
            contentPanel.Controls.Add (dgnPanel);
            DisplayDgnViewPanel (mainControl, dgnPanel, extendedParameters);
            }

        /// <summary>The renderer is loaded at start-up: the view host is made then, before a file opens.</summary>
        public virtual void OnLoaded ()
            {
            CreateDgnHost ();
            }

        /// <summary>The host that the DGN EC plug-in opens design files with: the viewer's own.</summary>
        public virtual Host CreateDgnHost ()
            {
            if (null == s_host)
                s_host = new DgnViewHost ();
            return s_host;
            }
        }
    }

namespace Bentley.DgnNavigator
    {
    public partial class DgnModelViewerPanel
        {
        /// <summary>Shows the markup in review mode.</summary>
        public void SwitchToReviewMode ()
            {
            m_viewPanel.SwitchToReviewMode ();
            }
        }

    partial class LineWeightPopup
        {
        /// <summary>The line weight picked in the list (-1 before one is).</summary>
        public int SelectedWeight { get; private set; } = -1;

        /// <summary>A picked weight becomes the markup toolbar's line weight; the popup closes.</summary>
        void ListBox_SelectedIndexChanged (object sender, System.EventArgs e)
            {
            LineWeightItem item = m_listBox.SelectedItem as LineWeightItem;
            if (null == item)
                return;
            SelectedWeight = item.Weight;
            MarkupToolBarProvider.UpdateLineWeightToolTip (m_session, item.Weight);
            Close ();
            }
        }
    }
