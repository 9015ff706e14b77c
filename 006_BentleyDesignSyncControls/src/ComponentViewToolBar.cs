/*
 * Hosts a small toolbar of check buttons (highlight, zoom, isolate, selection sync, status
 * colours) and uses them to drive an external IComponentViewHandler, while keeping the set of
 * components shown in that view. The Add and Remove methods change the stored component set and
 * then call UpdateView. UpdateView copies the button states to the handler, syncs selection and
 * asks the handler to redraw the components. Each button's CheckedChanged handler also pushes its
 * state to the handler and calls UpdateView, so setting a property or clicking a button redraws at
 * once. Until SetComponentViewHandler supplies a handler, the calls to it do nothing, but the
 * component set is still kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Bentley.DesignSync.Controls.Differencing;
using Bentley.DesignSync.Controls.Resources;
using Bentley.DesignSync.Interfaces;
using Bentley.ECObjects.Instance;
using Bentley.Geometry;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// ComponentView ToolBar
    /// </summary>
    public class ComponentViewToolBar : UserControl
        {
        #region ViewComponent

        /// <summary>
        /// Components currently shown, keyed by InstanceId with the IECInstance as value. When an
        /// id is added twice, the first instance stays and later ones are ignored.
        /// </summary>
        private Hashtable m_ComponentList = new Hashtable();

        #endregion
        #region Private Members

        private IComponentViewHandler m_ComponentViewHandler;
        /// <summary>
        /// Set by the zoom, highlight, isolate and status-colour button handlers and cleared at the
        /// end of UpdateView. It makes the next UpdateView redraw even when all three view toggles
        /// are off, so turning the last toggle off still refreshes the drawing.
        /// </summary>
        private bool m_viewHandlerSettingsChanged;

        private IContainer components;
        private ToolStrip tools_ComponentView;
        private ToolStripButton btn_Zoom;
        private ToolStripButton btn_Isolate;
        private ToolStripButton btn_Hilite;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btn_Select;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btn_DisplayStatusColor;
        private ToolStripSeparator toolStripSeparator3;

        /// <summary>
        /// A null handler is accepted and turns every later handler call into a no-op. A non-null
        /// handler has its ZoomFactor forced to 2 each time it is attached, overwriting any value
        /// set before.
        /// </summary>
        public void SetComponentViewHandler(IComponentViewHandler componentViewHandler)
            {
            m_ComponentViewHandler = componentViewHandler;
            if (m_ComponentViewHandler != null)
                {
                m_ComponentViewHandler.ZoomFactor = 2;
                }
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public ComponentViewToolBar()
            {
            InitializeComponent();
            SetLocalizableStrings();
            // The Select button and its separator start hidden, so selection sync is off until
            // ShowSelect is set to true.
            btn_Select.Visible = toolStripSeparator1.Visible = false;
            btn_Zoom.Image = Icons.ECFit.ToBitmap();
            btn_Isolate.Image = Icons.ECIsolate.ToBitmap();
            btn_Hilite.Image = Icons.ECHighlight.ToBitmap();
            btn_Select.Image = Icons.DisplaySet.ToBitmap();
            btn_DisplayStatusColor.Image = Icons.PreviewChanges.ToBitmap();
            // This is a starting width only; ComponentView_Load replaces it from the tool strip
            // size, and ShowSelect or ShowPreviewChanges replace it through CalculateWidth.
            if (!btn_Select.Visible)
                Width = 85;
            else
                Width = 125;
            }

        private void SetLocalizableStrings()
            {
            btn_Zoom.Text = DiffResources.ZOOM_STRING;
            btn_Zoom.ToolTipText = DiffResources.ZOOM_STRING;
            btn_Isolate.Text = DiffResources.ISOLATE_STRING;
            btn_Isolate.ToolTipText = DiffResources.ISOLATE_STRING;
            btn_Hilite.Text = DiffResources.HIGHLIGHT_STRING;
            btn_Hilite.ToolTipText = DiffResources.HIGHLIGHT_STRING;
            btn_Select.Text = DiffResources.SELECT_STRING;
            btn_Select.ToolTipText = DiffResources.SELECT_STRING;
            btn_DisplayStatusColor.Text = DiffResources.DISPLAY_STATUS_COLORS_STRING;
            btn_DisplayStatusColor.ToolTipText = DiffResources.DISPLAY_STATUS_COLORS_STRING;
            }

        private void ComponentView_Load(object sender, EventArgs e)
            {
            // Sizes the control to the laid-out tool strip plus a 5-pixel margin, then turns on
            // AutoSize so later button visibility changes grow or shrink the control.
            Width = tools_ComponentView.Width + 5;
            Height = tools_ComponentView.Height;
            AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            }

        /// <summary>
        /// UpdateView
        /// </summary>
        public void UpdateView()
            {
            try
                {
                if (m_ComponentViewHandler != null)
                    {
                    // Pushes the current toggle states before drawing, so the handler matches the
                    // buttons even if they were set while no handler was attached.
                    m_ComponentViewHandler.Zoom = Zoom;
                    m_ComponentViewHandler.Highlight = Highlight;
                    m_ComponentViewHandler.Isolate = Isolate;
                    m_ComponentViewHandler.SynchronizeSelection = SynchronizeSelection;
                    }

                // The list is built in Hashtable key order, which need not match the order in
                // which components were added.
                var iter = (IEnumerator) m_ComponentList.Keys.GetEnumerator();
                if (iter == null)
                    {
                    if (m_ComponentViewHandler != null)
                        {
                        m_ComponentViewHandler.ClearSelection();
                        }
                    return;
                    }

                // Each key is an InstanceId string, and the matching value is cast back to
                // IECInstance.
                var ecInstanceList = new List<IECInstance>(m_ComponentList.Keys.Count);
                while (iter.MoveNext())
                    {
                    var instanceId = iter.Current as string;
                    ecInstanceList.Add(m_ComponentList[instanceId] as IECInstance);
                    }

                    // Select the components if sync selection is true
                if (SynchronizeSelection)
                    SelectComponents(ecInstanceList);

                    // We need to handle the case there m_ComponentViewHandler settings involving hilighting and zooming affect the view
                if (m_viewHandlerSettingsChanged || Zoom || Highlight || Isolate)
                    ViewComponents(ecInstanceList.ToArray(), Highlight, Zoom, Isolate);
                // Cleared only after a successful pass, so if a handler call throws, the next
                // UpdateView still redraws.
                m_viewHandlerSettingsChanged = false;
                }
            catch (Exception)
                {
                throw;
                }
            }

        #endregion

            #region ComponentViewHandler Wrapper Methods
            #region Private

        private void ZoomAtPoint(DPoint3d point)
            {
            try
                {
                if (m_ComponentViewHandler != null)
                    m_ComponentViewHandler.ZoomAtPoint(point);
                }
            catch (Exception)
                {
                throw;
                }
            }

        /// <summary>
        /// Selects the given components in the handler. A null or empty sequence clears the
        /// selection instead, so an earlier selection does not remain.
        /// </summary>
        private void SelectComponents(IEnumerable<IECInstance> components)
            {
            if (m_ComponentViewHandler != null)
                {
                if (components != null)
                    {
                    var compsToSelect = components.ToArray();
                    if (compsToSelect.Length > 0)
                        {
                        m_ComponentViewHandler.SelectComponents(compsToSelect);
                        return;
                        }
                    }

                    // Otherwise ensure we don't have any stale selections hanging around
                m_ComponentViewHandler.ClearSelection();
                }
            }

        private void ViewComponents(IECInstance[] components, bool hilite, bool zoom, bool isolate)
            {
            try
                {
                // Display the specified components.
                if (m_ComponentViewHandler != null)
                    m_ComponentViewHandler.ViewComponents(components, hilite, zoom, isolate);
                }
            catch (Exception)
                {
                throw;
                }
            }

        #endregion
            #region Public

        /// <summary>
        /// Get/Set ZoomFactor
        /// </summary>
        public double ZoomFactor
            {
            // Reports 1 when no handler is attached. The setter then ignores the value, so a
            // factor set before SetComponentViewHandler is not kept.
            get { return null != m_ComponentViewHandler ? m_ComponentViewHandler.ZoomFactor : 1; }
            set
                {
                if (m_ComponentViewHandler != null)
                    m_ComponentViewHandler.ZoomFactor = value;
                }
            }

        /// <summary>
        /// Clear view
        /// </summary>
        public void ClearView(bool clearDrawing = true)
            {
            try
                {
                // When clearDrawing is false, only the stored component set is emptied and the
                // handler's drawing and selection are left as they are.
                if (clearDrawing)
                    {
                    if (null != m_ComponentViewHandler)
                        m_ComponentViewHandler.ClearSelection();
                    // Passes a null array with all flags off. The handler receives that null as
                    // its request to show nothing.
                    ViewComponents(null, false, false, false);
                    }
                m_ComponentList.Clear();
                }
            catch (Exception)
                {
                throw;
                }
            }

        /// <summary>
        /// Reset toolstrip components to their initial state and clears the view
        /// </summary>
        public void ClearViewAndResetToolBar()
            {
            try
                {
                // Each button that actually changes raises CheckedChanged, and each of those calls
                // UpdateView with the component set that is still full. ClearView empties the set
                // only afterwards.
                btn_Hilite.Checked = btn_Zoom.Checked = btn_Isolate.Checked = false;
                ClearView();
                }
            catch (Exception)
                {
                throw;
                }
            }

        /// <summary>
        /// Attach the featured view widget to component view panel and add a collection of Components to it
        /// </summary>
        /// <param name="components"></param>
        public void AddComponentsToFeaturedView(IECInstance[] components)
            {
            try
                {
                // A null or empty array returns without calling UpdateView. Every element must be
                // non-null, because its InstanceId is read.
                if (components == null || components.Length == 0)
                    {
                    return;
                    }

                for (int i = 0; i < components.Length; i++)
                    {
                    var instance = components[i];
                    if (!m_ComponentList.ContainsKey(instance.InstanceId))
                        {
                        m_ComponentList.Add(instance.InstanceId, instance);
                        }
                    }

                // One redraw after the whole batch, rather than one per component.
                UpdateView();
                }
            catch (Exception)
                {
                throw;
                }
            }

        /// <summary>
        /// Attach the featured view widget to component view panel and add a collection of Components to it and zoom at a point
        /// </summary>
        /// <param name="components"></param>
        /// <param name="zoomInPoint">The point where the view needs to zoomed into on loading the selected components</param>
        public void AddComponentsToFeaturedView(IECInstance[] components, DPoint3d zoomInPoint)
            {
            try
                {
                if (components == null || components.Length == 0)
                    {
                    return;
                    }
                for (int i = 0; i < components.Length; i++)
                    {
                    var instance = components[i];
                    if (!m_ComponentList.ContainsKey(instance.InstanceId))
                        {
                        m_ComponentList.Add(instance.InstanceId, instance);
                        }
                    }

                // The point zoom runs after UpdateView, so it is applied after the handler has
                // drawn and zoomed to the components.
                UpdateView();
                // Zooms to the point only when zoom mode is on and at least one coordinate is
                // non-zero. The origin is treated as no point and is ignored.
                if (btn_Zoom.Checked)
                    {
                    if (zoomInPoint.x != 0 || zoomInPoint.y != 0 || zoomInPoint.z != 0)
                        ZoomAtPoint(zoomInPoint);
                    }
                }
            catch (Exception)
                {
                throw;
                }
            }

        /// <summary>
        /// Add a list of Components to the featured view widget and render them.
        /// </summary>
        /// <param name="components"></param>
        public void AddComponentsToFeaturedView(ECInstanceList components)
            {
            // Unlike the array overloads there is no guard for an empty list here: an empty list
            // still calls UpdateView, and a null list throws.
            for (int i = 0; i < components.Count; i++)
                {
                if (!m_ComponentList.ContainsKey(components[i].InstanceId))
                    {
                    m_ComponentList.Add(components[i].InstanceId, components[i]);
                    }
                }
            UpdateView();
            }

        /// <summary>
        /// Remove a Component from the featured view widget and render.
        /// </summary>
        /// <param name="component"></param>
        public void RemoveComponentFromFeaturedView(IECInstance component)
            {
            try
                {
                // A component whose id is not stored returns without a redraw. Removal goes by
                // InstanceId, so a different instance with the same id removes the stored one.
                if (!m_ComponentList.ContainsKey(component.InstanceId))
                    {
                    return;
                    }

                m_ComponentList.Remove(component.InstanceId);
                UpdateView();
                }
            catch (Exception)
                {
                throw;
                }
            }

        /// <summary>
        /// Retrieves the underlying toolstrip
        /// </summary>
        /// <returns></returns>
        public ToolStrip GetToolStrip()
            {
            // Returns the live tool strip, so any changes the caller makes to it appear in this
            // control.
            return tools_ComponentView;
            }

        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// Zoom
        /// </summary>
        public bool Zoom
            {
            get
                {
                return btn_Zoom.Checked;
                }
            set
                {
                // Setting a new value raises CheckedChanged, which updates the handler and redraws
                // when a handler is attached. Setting the current value again raises nothing.
                btn_Zoom.Checked = value;
                }
            }

        /// <summary>
        /// Highlight
        /// </summary>
        public bool Highlight
            {
            get
                {
                return btn_Hilite.Checked;
                }
            set
                {
                btn_Hilite.Checked = value;
                }
            }

        /// <summary>
        /// Isolate
        /// </summary>
        public bool Isolate
            {
            get
                {
                return btn_Isolate.Checked;
                }
            set
                {
                btn_Isolate.Checked = value;
                }
            }

        /// <summary>
        /// Wether the selection should be synchronized between the model and the components shown in the view
        /// </summary>
        public bool SynchronizeSelection
            {
            get
                {
                return btn_Select.Checked;
                }
            set
                {
                btn_Select.Checked = value;
                }
            }

        public bool DisplayStatusColors
            {
            get { return btn_DisplayStatusColor.Checked; }
            set { btn_DisplayStatusColor.Checked = value; }
            }

        /// <summary>
        /// Controls the visibility of the SelectableView button
        /// </summary>
        public bool ShowSelect
            {
            get
                {
                return btn_Select.Visible;
                }
            set
                {
                // The separator is shown or hidden with the Select button, so no separator is left
                // dangling.
                btn_Select.Visible = toolStripSeparator1.Visible = value;
                Width = CalculateWidth();
                }
            }

        /// <summary>
        /// Controls the visibility of the Differencing Highlighting button
        /// </summary>
        public bool ShowPreviewChanges
            {
            get
                {
                return btn_DisplayStatusColor.Visible;
                }
            set
                {
                btn_DisplayStatusColor.Visible = toolStripSeparator2.Visible = value;
                Width = CalculateWidth();
                }
            }
        #endregion

        private int CalculateWidth()
            {
            // Full width is 154, and each hidden optional button removes 34. For example, Select
            // hidden and status colours shown gives 154 − 34 = 120, and both hidden gives 86.
            return 154 - ((!ShowSelect ? 34 : 0) + (!ShowPreviewChanges ? 34 : 0));
            }

        private void btn_Zoom_CheckedChanged(object sender, EventArgs e)
            {
            if (m_ComponentViewHandler != null)
                {
                m_ComponentViewHandler.Zoom = btn_Zoom.Checked;
                // Flagging the change lets UpdateView redraw even when this click turned zoom off
                // and no other toggle is on.
                m_viewHandlerSettingsChanged = true;
                UpdateView();
                }
            }

        private void btn_Hilite_CheckedChanged(object sender, EventArgs e)
            {
            if (m_ComponentViewHandler != null)
                {
                m_ComponentViewHandler.Highlight = btn_Hilite.Checked;
                m_viewHandlerSettingsChanged = true;
                UpdateView();
                }
            }

        private void btn_Isolate_CheckedChanged(object sender, EventArgs e)
            {
            if (m_ComponentViewHandler != null)
                {
                m_ComponentViewHandler.Isolate = btn_Isolate.Checked;
                m_viewHandlerSettingsChanged = true;
                UpdateView();
                }
            }

        private void btn_Select_CheckedChanged(object sender, EventArgs e)
            {
            if (m_ComponentViewHandler != null)
                {
                m_ComponentViewHandler.SynchronizeSelection = btn_Select.Checked;
                // Turning sync off clears the selection here, because UpdateView then skips
                // SelectComponents. This handler does not set the settings flag, so it causes no
                // redraw unless a view toggle is already on.
                if (!btn_Select.Checked)
                    m_ComponentViewHandler.ClearSelection();
                UpdateView();
                }
            }

        private void btn_DisplayStatusColor_CheckedChanged(object sender, EventArgs e)
            {
            if (m_ComponentViewHandler != null)
                {
                // Status colours reach the handler only through this handler and are not re-sent
                // by UpdateView. Setting the flag forces a redraw so the new colouring appears.
                m_ComponentViewHandler.DisplayStatusColors = btn_DisplayStatusColor.Checked;
                m_viewHandlerSettingsChanged = true;
                UpdateView();
                }
            }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            // Disposes the designer container, then the base control and its child tool strip.
            if (disposing && components != null)
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        /// <summary>
        /// Creates the tool strip items, in display order: separator3, Hilite, Zoom, Isolate,
        /// separator1, Select, separator2, DisplayStatusColor. It applies the localized layout
        /// resources and wires each button's CheckedChanged handler and the Load handler. Every
        /// button uses CheckOnClick, so a click flips Checked and raises CheckedChanged. Layout is
        /// suspended while items are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
            {
            var resources = new ComponentResourceManager(typeof(ComponentViewToolBar));
            tools_ComponentView = new ToolStrip();
            toolStripSeparator3 = new ToolStripSeparator();
            btn_Hilite = new ToolStripButton();
            btn_Zoom = new ToolStripButton();
            btn_Isolate = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            btn_Select = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            btn_DisplayStatusColor = new ToolStripButton();
            tools_ComponentView.SuspendLayout();
            SuspendLayout();
            //
            // tools_ComponentView
            //
            resources.ApplyResources(tools_ComponentView, "tools_ComponentView");
            tools_ComponentView.GripStyle = ToolStripGripStyle.Hidden;
            tools_ComponentView.ImageScalingSize = new Size(24, 24);
            tools_ComponentView.Items.AddRange(new ToolStripItem[]
                {
                toolStripSeparator3,
                btn_Hilite,
                btn_Zoom,
                btn_Isolate,
                toolStripSeparator1,
                btn_Select,
                toolStripSeparator2,
                btn_DisplayStatusColor
                });
            tools_ComponentView.Name = "tools_ComponentView";
            //
            // toolStripSeparator3
            //
            toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(toolStripSeparator3, "toolStripSeparator3");
            //
            // btn_Hilite
            //
            btn_Hilite.CheckOnClick = true;
            btn_Hilite.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btn_Hilite, "btn_Hilite");
            btn_Hilite.Name = "btn_Hilite";
            btn_Hilite.CheckedChanged += btn_Hilite_CheckedChanged;
            //
            // btn_Zoom
            //
            btn_Zoom.CheckOnClick = true;
            btn_Zoom.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btn_Zoom, "btn_Zoom");
            btn_Zoom.Name = "btn_Zoom";
            btn_Zoom.CheckedChanged += btn_Zoom_CheckedChanged;
            //
            // btn_Isolate
            //
            btn_Isolate.CheckOnClick = true;
            btn_Isolate.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btn_Isolate, "btn_Isolate");
            btn_Isolate.Name = "btn_Isolate";
            btn_Isolate.CheckedChanged += btn_Isolate_CheckedChanged;
            //
            // toolStripSeparator1
            //
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            //
            // btn_Select
            //
            btn_Select.CheckOnClick = true;
            btn_Select.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btn_Select, "btn_Select");
            btn_Select.Name = "btn_Select";
            btn_Select.CheckedChanged += btn_Select_CheckedChanged;
            //
            // toolStripSeparator2
            //
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            //
            // btn_DisplayStatusColor
            //
            btn_DisplayStatusColor.CheckOnClick = true;
            btn_DisplayStatusColor.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btn_DisplayStatusColor, "btn_DisplayStatusColor");
            btn_DisplayStatusColor.Name = "btn_DisplayStatusColor";
            btn_DisplayStatusColor.CheckedChanged += btn_DisplayStatusColor_CheckedChanged;
            //
            // ComponentViewToolBar
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tools_ComponentView);
            Name = "ComponentViewToolBar";
            Load += ComponentView_Load;
            tools_ComponentView.ResumeLayout(false);
            tools_ComponentView.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
            }
        }
    }
