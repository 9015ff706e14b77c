/*
 * Shows, side by side, the EC properties of the elements on the A and B sides of the selected
 * interference results. The constructor builds two property panes, puts each in a group box in one
 * of two equal-width columns, and subscribes to the viewer state's A and B colors so each group
 * box's text color follows its side's setting. InitializeResults collects instances from each
 * result's A and B display paths into two separate instance list sets and hands each set to its
 * pane. Clear does the same with empty sets. On resize, both panes reload their properties while
 * the group boxes' layout is suspended.
 */
namespace Bentley.ClashDetection
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using Bentley.ECObjects.Instance;


    using Bentley.Properties;
    using Bentley.UI.Controls.WinForms;
    using Bentley.UI.Controls.WinForms.GroupPanel;
    using Bentley.ECObjects.UI;
    using ElementRefP = System.IntPtr;
    using MdlModelRefP = System.IntPtr;


    /// <summary>
    /// The Element Info panel for the Clash Detection Viewer window.
    /// </summary>
    internal class ElementInfoPanel : TableLayoutPanel
    {
        /// <summary>
        /// Passed as the final argument of the ECPropertyPane constructor in CreatePropertyPane, so
        /// both panes get the same value.
        /// </summary>
        private const int REFRESH_TIMEOUT_MILLISECONDS = 200;

        /// <summary>
        /// Kept so the color-change handlers can re-read the current A and B colors.
        /// </summary>
        private ViewerState m_viewerState;

        // ECPropertyPane contains a ECGridControl and a ECInstanceFilterControl, which is the control for the Filter command.
        // There's no need to worry about the threshold because the number of items to display in this grid is just 1 or 2.
        private ECObjects.UI.ECPropertyPane m_propertyPaneA;
        private ECObjects.UI.ECPropertyPane m_propertyPaneB;
        /// <summary>
        /// Each group box's ForeColor is set from, and then kept in step with, the viewer state's
        /// color for its side.
        /// </summary>
        private GroupBox m_groupBoxA;
        private GroupBox m_groupBoxB;

        /// <summary>
        /// Each delegate goes into its own pane's context menu, so the add-to-grid command on side
        /// A calls the A delegate and side B calls the B delegate.
        /// </summary>
        internal ElementInfoPanel(
            AddPropertyToGridDelegate addPropertyAToGridDelegate,
            AddPropertyToGridDelegate addPropertyBToGridDelegate,
            ViewerState viewerState)
        {
            // Must run first, because the ForeColor assignments below read m_viewerState, which
            // SetupState assigns.
            SetupState(viewerState);

            // Change the orientation so that they will be side-by-side as default.
            this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));

            ////
            //// elementAGroupBox
            ////
            m_propertyPaneA = CreatePropertyPane(addPropertyAToGridDelegate, "ElemInfoA");
            // The name suffix makes each pane's final constructor string distinct, giving
            // "InterferenceManagerElemInfoA" and "InterferenceManagerElemInfoB".
            m_groupBoxA = CreateGroupBox(m_propertyPaneA, "GroupHeader_ElementInfoA");
            m_groupBoxA.ForeColor = (Color)m_viewerState.CurrentColorA.GetValue();
            // Side A goes in column 0 and side B in column 1, both in row 0.
            this.Controls.Add(m_groupBoxA, 0, 0);

            ////
            //// elementBGroupBox
            ////
            m_propertyPaneB = CreatePropertyPane(addPropertyBToGridDelegate, "ElemInfoB");
            m_groupBoxB = CreateGroupBox(m_propertyPaneB, "GroupHeader_ElementInfoB");
            m_groupBoxB.ForeColor = (Color)m_viewerState.CurrentColorB.GetValue();
            this.Controls.Add(m_groupBoxB, 1, 0);
        }

        private GroupBox CreateGroupBox(Control control, string header)
        {
            GroupBox groupBox = new GroupBox();
            // Layout is suspended while the text, docking and child are set, then resumed once
            // before the box is returned.
            groupBox.SuspendLayout();
            // The header argument is a resource key, not display text.
            groupBox.Text = Utility.GetLocalizedString(header);
            groupBox.Dock = DockStyle.Fill;
            groupBox.Controls.Add(control);
            groupBox.ResumeLayout();
            return groupBox;
        }

        private ECObjects.UI.ECPropertyPane CreatePropertyPane(
            AddPropertyToGridDelegate addPropertyAToGridDelegate,
            string name)
        {
            ECMenuProviderList contextMenus = new ECMenuProviderList();
            // Starts from the property manager's shared menu providers and then appends one that
            // carries this side's delegate.
            contextMenus.AddRange(Bentley.Properties.PropertyManager.Instance.MenuProviders);

            // Add the Add item to grid menu provider.
            contextMenus.Add(new ClashElementInfoMenuProvider(addPropertyAToGridDelegate));

            ECObjects.UI.ECPropertyPane pane = new ECObjects.UI.ECPropertyPane(
                null, 
                null, 
                Bentley.Properties.PropertyManager.Instance.PropertyFilters, 
                contextMenus, 
                "InterferenceManager", 
                false, 
                false, 
                false, 
                true, 
                false, 
                "InterferenceManager" + name,
                REFRESH_TIMEOUT_MILLISECONDS);
            pane.Dock = DockStyle.Fill;

            return pane;
        }

        /// <summary>
        /// An empty set hides the pane but is still passed in, so instances shown earlier are
        /// replaced rather than left in the grid. For a non-empty set, any exception from
        /// SetInstanceListSet is caught and reported with a localized message, and the pane stays
        /// visible.
        /// </summary>
        private void InitializePropertyPane(ECObjects.UI.ECPropertyPane pane, ECInstanceListSet instances)
        {
            // If there is currently nothing in the pane, don't show it
            if (instances.Count == 0)
            {
                pane.Visible = false;
                pane.SetInstanceListSet(instances);
                return;
            }

            pane.Visible = true;

            try
            {
                pane.SetInstanceListSet(instances);
            }
            catch
            {
                Utility.ShowErrorMessage("Message_ErrorShowingElementInfo", null, false);
            }
        }

        private static void AddToInstanceList(DisplayPathPtr path, ECInstanceListSet set)
        {
            // A result with an invalid path adds no list, so a set can hold fewer lists than there
            // are results, or none.
            if (!path.IsValid)
                return;

            // we probably want to just grab everything, since we should show all properties and derived classes
            ECInstanceList list = new ECInstanceList();
            // Each list is flagged as holding 3D data only.
            list.Has2DData = false;
            list.Has3DData = true;

            ElementRefP element;
            MdlModelRefP model;

            path.GetElement(out element, out model);
            // Adds the instances found on the element and model that the path resolves to, so each
            // valid path yields one list.
            list.AddRange(QueryHelper.GetInstancesOnElement(element, model, false, 0));

            set.Add(list);
        }

        /// <summary>
        /// Builds the A set from each result's A path and the B set from each result's B path. For
        /// example, three results with valid paths give three lists in each set. Each path is
        /// disposed as soon as its instances have been collected. If memory runs out during
        /// collection, both panes are hidden and their instance sets are left unchanged.
        /// </summary>
        internal void InitializeResults(InterferenceResult[] selectedResults)
        {
            ECInstanceListSet instancesA = new ECInstanceListSet();
            ECInstanceListSet instancesB = new ECInstanceListSet();

            // Could potentially throw an OutOfMemoryException first in waitCursor.DisplayArray(selectedResults.Length, true) in the InterferenceViewControl.
            // Or on very poor memory machines, also the next call.
            try 
            {
                foreach (InterferenceResult result in selectedResults)
                {
                    using (DisplayPathPtr path = result.GetDisposablePathA())
                    {
                        AddToInstanceList(path, instancesA);
                    }
                    using (DisplayPathPtr path = result.GetDisposablePathB())
                    {
                        AddToInstanceList(path, instancesB);
                    }
                }
            }
            catch (System.OutOfMemoryException)
            {
                instancesA = null;
                instancesB = null;

                m_propertyPaneA.Visible = false;
                m_propertyPaneB.Visible = false;

                return;
            }

            // If OutOfMemoryException occurs, let it fly to this function's caller so that it can be handled there.
            InitializePropertyPane(m_propertyPaneA, instancesA);
            InitializePropertyPane(m_propertyPaneB, instancesB);

            if (null != selectedResults && selectedResults.Length > 0)
            {
                InterferenceType type = selectedResults[0].Type;
            }
        }

        /// <summary>
        /// Passing empty sets takes the empty branch of InitializePropertyPane, which hides both
        /// panes and empties them.
        /// </summary>
        internal void Clear()
        {
            InitializePropertyPane(m_propertyPaneA, new ECInstanceListSet());
            InitializePropertyPane(m_propertyPaneB, new ECInstanceListSet());
        }

        /// <summary>
        /// Both group boxes' layout is held from before the base resize until after the property
        /// reload, and is then resumed.
        /// </summary>
        protected override void OnResize(EventArgs eventargs)
        {
            m_groupBoxA.SuspendLayout();
            m_groupBoxB.SuspendLayout();

            base.OnResize(eventargs);

            m_propertyPaneA.ReloadProperties();
            m_propertyPaneB.ReloadProperties();

            m_groupBoxA.ResumeLayout();
            m_groupBoxB.ResumeLayout();
        }

        #region IViewerState Methods
        private void SetupState(ViewerState viewerState)
        {
            m_viewerState = viewerState;
            m_viewerState.CurrentColorA.OnChanged += new ViewerSettingChangedEventHandler(CurrentColorA_OnChanged);
            m_viewerState.CurrentColorB.OnChanged += new ViewerSettingChangedEventHandler(CurrentColorB_OnChanged);
        }

        /// <summary>
        /// Ignores its arguments and re-reads the color from the viewer state, so the latest value
        /// is always applied.
        /// </summary>
        void CurrentColorA_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
        {
            m_groupBoxA.ForeColor = (Color)m_viewerState.CurrentColorA.GetValue();
        }

        void CurrentColorB_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
        {
            m_groupBoxB.ForeColor = (Color)m_viewerState.CurrentColorB.GetValue();
        }
        #endregion
    }
}
