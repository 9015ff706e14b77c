using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// TabView is a control that contains one or more controls.  Each control gets added as a
	/// seperate TabPage on the TabControl.  If there is one control only, it is added to TabView
	/// without a TabControl.
    /// </summary>
    /// <remarks>This can be used to combine controls with a specialized display for different
    /// types of data within one superset.  For example, one could use this to combine the map,
    /// chart and tabular views for query results into a single viewer.</remarks>
    public class TabView : UserControl
    {
        #region Private Fields
        /// <summary>
        /// Keyed by control name, so two controls with the same Name cannot both be tracked; the
        /// second one added is ignored.
        /// </summary>
        Dictionary<string, ControlInfo> m_controls;
        /// <summary>
        /// Set while this class adds a control to itself, so OnControlAdded does not register the
        /// tab control or a re-added view as a new entry.
        /// </summary>
        bool m_internalAdd;
        /// <summary>
        /// Set while Dispose tears down child controls, so Control_Disposed does not remove entries
        /// from m_controls during the enumeration over it.
        /// </summary>
        bool m_internalDispose;
        Control m_activeControl;
        private System.ComponentModel.IContainer components = null;
        private TabControl m_tabControl;
        #endregion

        /// <summary>
        /// Initializes a new instance of the TabView class.
        /// </summary>
        /// <remarks>
        /// This constructor initializes an empty TabView.
        /// </remarks>
        public TabView()
        {
            InitializeComponent();

            m_controls = new Dictionary<string, ControlInfo>();
        }

        /// <summary>
        /// Get the control with a specific name.
        /// </summary>
        /// <param name="name">The control's name.</param>
        /// <returns>A reference to the control.</returns>
        public Control GetControl(string name)
        {
            if (null != name)
            {
                ControlInfo controlInfo;
                // TryGetValue leaves controlInfo null when the name is absent, so an unknown name
                // returns null.
                m_controls.TryGetValue(name, out controlInfo);
                if (null != controlInfo)
                    return controlInfo.Control;
            }

            return null;
        }

        /// <summary>
        /// Set the label of a control.
        /// </summary>
        /// <param name="name">The control's name.</param>
        public void SetControlLabel(string name, string label)
        {
            ControlInfo controlInfo;
            // An unknown name is ignored; the label of an existing tab page is not refreshed here,
            // only the stored label used for tabs created later.
            m_controls.TryGetValue(name, out controlInfo);
            if (null != controlInfo)
                controlInfo.Label = label;
        }

        /// <summary>
        /// Gets or Sets the current control shown in the TabView.
        /// </summary>
        public Control SelectedControl
        {
            get { return m_activeControl; }

            set
            {
                if (null == value)
                    return;

                // Tab pages are keyed by control name, so this only selects a tab when two or more
                // controls are visible; with a single visible control there are no pages and
                // nothing changes.
                int index = m_tabControl.TabPages.IndexOfKey(value.Name);
                if (-1 != index)
                    m_tabControl.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Gets or Sets the name of the current control shown in the TabView.
        /// </summary>
        public string SelectedControlName
        {
            get
            {
                if (null == m_activeControl)
                    return string.Empty;

                return m_activeControl.Name;
            }

            set
            {
                // An unknown or null name yields null from GetControl, which the SelectedControl
                // setter ignores.
                this.SelectedControl = this.GetControl(value);
            }
        }

        /// <summary>
        /// Get the label for a given control.  Labels are displayed in the TabControl.
        /// </summary>
        /// <param name="control">The control.</param>
        public string GetControlLabel(Control control)
        {
            ControlInfo controlInfo;
            // Throws if control is null, because control.Name is read before the lookup.
            m_controls.TryGetValue(control.Name, out controlInfo);
            if (null != controlInfo)
                return controlInfo.Label;

            return string.Empty;
        }

        /// <summary>
        /// Show or hide a control.
        /// </summary>
        /// <param name="name">The name of the control to show or update in the view.</param>
        /// <param name="visible">If true, control with name will be shown.</param>
        /// <remarks>When the control is visible, its tab becomes the selected tab.</remarks>
        public void Show(string name, bool visible)
        {
            if (visible)
                Show(name);
            else
                Hide(name);

            if (visible)
            {
                // Selection happens after UpdateControls, because the tab page only exists once
                // the layout has been rebuilt.
                int index = m_tabControl.TabPages.IndexOfKey(name);
                if (-1 != index)
                    m_tabControl.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Get the visible state of a control.
        /// </summary>
        /// <param name="name">The name of the control.</param>
        public bool IsShown(string name)
        {
            ControlInfo ctl;
            m_controls.TryGetValue(name, out ctl);
            // Both the TabView itself and the entry must be visible; a hidden TabView reports
            // every control as not shown.
            return (null != ctl) && (Visible && ctl.Visible);
        }

        /// <summary>
        /// Get the visible state of a control.
        /// </summary>
        /// <param name="control">The control.</param>
        public bool IsShown(Control control)
        {
            return IsShown(control.Name);
        }

        /// <summary>
        /// Show a control.
        /// </summary>
        /// <param name="name">The name of the control to show in the view.</param>
        public void Show(string name)
        {
            ControlInfo controlInfo;
            m_controls.TryGetValue(name, out controlInfo);
            if (null == controlInfo)
                return;

            controlInfo.Visible = true;
            UpdateControls();
        }

        /// <summary>
        /// Hide a control.
        /// </summary>
        /// <param name="name">The name of the control to hide in the view.</param>
        public void Hide(string name)
        {
            ControlInfo controlInfo;
            m_controls.TryGetValue(name, out controlInfo);
            if (null != controlInfo)
                controlInfo.Visible = false;

            // The layout is rebuilt even when the name is unknown.
            UpdateControls();
        }

        /// <summary>
        /// Check to see if a control with a specific name has been added to the TabView.
        /// </summary>
        /// <param name="name">The name of the control.</param>
        /// <returns>true if the control has been added.</returns>
        public bool Contains(string name)
        {
            return m_controls.ContainsKey(name);
        }

        /// <summary>
        /// Count the controls with visible set to true.
        /// </summary>
        public int VisibleCount
        {
            get
            {
                int count = 0;
                foreach (KeyValuePair<string, ControlInfo> item in m_controls)
                    if (item.Value.Visible)
                        count++;

                return count;
            }
        }

        #region Overrides
        /// <summary>
        /// Called when a control has been added to the TabView.
        /// </summary>
        /// <param name="e">An EventArgs object that contains event arguments.</param>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            // Only external additions are registered; internal re-adds during layout and names
            // already present are skipped.
            if (!m_internalAdd && !Contains(e.Control.Name))
            {
                e.Control.Disposed += new EventHandler(this.Control_Disposed);
                // The control's own Visible value at the time of adding becomes the initial shown
                // state of its entry.
                m_controls.Add(e.Control.Name, new ControlInfo(e.Control, e.Control.Visible));

                // The real Visible flag is forced on because showing and hiding is then done by
                // the TabView's layout, not by the control.
                e.Control.Visible = true;
                UpdateControls();
            }
        }

        /// <summary>
        /// Cornerstone of the Disposing operation.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != this.components)
                    this.components.Dispose();

                // Guards Control_Disposed so the dictionary is not changed while it is being
                // enumerated below.
                m_internalDispose = true;
                foreach (KeyValuePair<string, ControlInfo> item in m_controls)
                {
                    if (!item.Value.Control.IsDisposed)
                        item.Value.Control.Dispose();
                }
                m_internalDispose = false;
            }

            base.Dispose(disposing);
        }
        #endregion
        /// <summary>
        /// Initializes tab configuration.
        /// </summary>
        public void UpdateControls()
        {
            TabPage tabPage;
            // With no visible entries the whole TabView hides itself, and the previous layout is
            // left as it is.
            if (VisibleCount == 0)
            {
                this.Visible = false;
            }
            else if (VisibleCount == 1)
            {
                Control visibleControl = null;
                foreach (KeyValuePair<string, ControlInfo> item in m_controls)
                {
                    if (item.Value.Visible)
                    {
                        visibleControl = item.Value.Control;
                        break;
                    }
                }

                this.Visible = true;
                m_tabControl.Visible = false;
                // Removes the tab control and any previous single view before the one visible
                // control is added directly, without tabs.
                this.Controls.Clear();
                // Clearing the pages detaches their controls so the visible control can be
                // reparented onto the TabView.
                m_tabControl.TabPages.Clear();
                // Keeps OnControlAdded from treating this reparenting as a new registration.
                m_internalAdd = true;
                this.Controls.Add(visibleControl);
                m_internalAdd = false;
                m_activeControl = visibleControl;
            }
            else if (m_controls.Count > 1)
            {
                this.Visible = true;
                foreach (KeyValuePair<string, ControlInfo> item in m_controls)
                {
                    if (!item.Value.Visible)
                    {
                        // Hidden controls lose their tab page; the page key is the control name
                        // set below.
                        m_tabControl.TabPages.RemoveByKey(item.Key);
                        continue;
                    }

                    if (!m_tabControl.TabPages.ContainsKey(item.Key))
                    {
                        tabPage = new TabPage();
                        tabPage.Location = new System.Drawing.Point(4, 22);
                        // The page name must equal the dictionary key, since SelectedTab.Name is
                        // used to look up the entry.
                        tabPage.Name = item.Value.Control.Name;
                        tabPage.Dock = System.Windows.Forms.DockStyle.Fill;
                        tabPage.Padding = new Padding(3);
                        tabPage.Text = item.Value.Label;
                        tabPage.UseVisualStyleBackColor = true;
                        tabPage.Controls.Add(item.Value.Control);
                        m_tabControl.TabPages.Add(tabPage);
                    }
                }

                if (!Controls.Contains(m_tabControl))
                {
                    m_internalAdd = true;
                    this.Controls.Add(m_tabControl);
                    m_internalAdd = false;
                }

                m_tabControl.Visible = true;
                ControlInfo controlInfo;
                if (null != m_tabControl.SelectedTab && m_controls.TryGetValue(m_tabControl.SelectedTab.Name, out controlInfo))
                    m_activeControl = controlInfo.Control;
            }
            if (LayoutComplete != null)
                LayoutComplete(this, EventArgs.Empty);
        }

        private void TabControl_SelectedTabChanged(object sender, EventArgs e)
        {
            ControlInfo controlInfo;
            if (m_tabControl.SelectedTab != null && m_controls.TryGetValue(m_tabControl.SelectedTab.Name, out controlInfo))
                m_activeControl = controlInfo.Control;

            if (null != SelectedTabChanged)
                SelectedTabChanged(this, EventArgs.Empty);
        }

        private void Control_Disposed(object sender, EventArgs e)
        {
            if (m_internalDispose)
                return;

            Control control = sender as Control;
            // A control disposed from outside is removed from tracking, but its tab page stays
            // until the next UpdateControls.
            if (null != control)
                m_controls.Remove(control.Name);
        }

        private void InitializeComponent()
        {
            this.m_tabControl = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            //
            // m_tabControl
            //
            this.m_tabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.m_tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tabControl.Location = new System.Drawing.Point(0, 0);
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            this.m_tabControl.Size = new System.Drawing.Size(245, 183);
            this.m_tabControl.TabIndex = 0;
            this.m_tabControl.SelectedIndexChanged += new System.EventHandler(this.TabControl_SelectedTabChanged);
            //
            // TabView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Name = "TabView";
            this.Size = new System.Drawing.Size(245, 183);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Fired when the layout of the TabView is complete (usually after an Update is called).
        /// </summary>
        public event EventHandler LayoutComplete;

        /// <summary>
        /// Fired when the selected tab is changed.
        /// </summary>
        public event EventHandler SelectedTabChanged;
    }

    /// <summary>
    /// Per-control state for TabView: the shown flag and the label used as tab text.
    /// </summary>
    internal class ControlInfo
    {
        #region Public Fields
        public bool          Visible;
        public Control       Control;
        public string        Label;
        #endregion

        public ControlInfo(Control control, bool visible)
        {
            this.Visible = visible;
            this.Control = control;
            // Controls implementing ILabeled supply their own label; otherwise the control name is
            // used as the label.
            ILabeled labeled = control as ILabeled;
            if (null != labeled)
                Label = labeled.Label;
            else
                Label = control.Name;
        }
    }
}
