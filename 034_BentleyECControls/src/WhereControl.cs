/*
 * Hosts one swappable criterion-editing renderer between a top and a bottom tool strip, and passes
 * the criteria that renderer produces into a shared AUIQueryBuilder. The Where button fills a
 * popup list with the renderers that can display the builder's current classes. Picking one
 * installs it as Panel, which hooks its size, tells it the class and resets edit mode and height.
 * Add, Accept, Cancel and Clear delegate to the ICustomCriterionRenderer in the panel, and
 * EditMode decides which pair of buttons is visible. The control registers with EventHookManager
 * when built and unregisters on dispose; query events for its own builder either choose a default
 * renderer or empty the panel.
 */
namespace Bentley.EC.Controls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;

    using Bentley.UI.Controls.WinForms;
    using Bentley.EC.AbstractUI;
    using Bentley.ECSystem;
    using Bentley.ECSystem.Extensibility;
    using Bentley.EC.Persistence.Query ;

    public class WhereControl : BorderControl, IEventHookHandler
    {
        /// <summary>
        /// Hook codes compared against hookCode in EventCallback: 6 makes the control choose or
        /// refresh a renderer, 4 empties the panel.
        /// </summary>
        private const int HookClassChanged = 6;
        private const int HookClear = 4;

        /// <summary>
        /// Cleared after every button action and by a successful HandleModifiedData; otherwise only
        /// changed through the public property.
        /// </summary>
        private bool m_modified;
        /// <summary>
        /// Created lazily by Renderers with this control passed in, so it stays null until the
        /// getter is first read.
        /// </summary>
        private RendererCollection m_renderers;
        private AUIQueryBuilder m_queryBuilder;

        /// <summary>
        /// Row limit for the dropdown: its height stops growing past this many items, and
        /// GetMaximumWidth reserves scrollbar width once the count exceeds it.
        /// </summary>
        private int m_maxRenders = 5;
        /// <summary>
        /// Upper bound in pixels on the dropdown width, whatever GetMaximumWidth measures.
        /// </summary>
        private int m_maxWidthDropdown = 450;
        /// <summary>
        /// Unscaled panel height; the Panel setter scales it through ScalingHelper before calling
        /// SetHeight.
        /// </summary>
        private int m_initialHeight = 24;
        private bool m_editMode;

        /// <summary>
        /// Passed to each renderer's OnClassChanged, so renderers see the owning QueryControl
        /// rather than this control.
        /// </summary>
        private QueryControl m_owner;
        /// <summary>
        /// Kept in a field so the same delegate can be detached when it is replaced, when a
        /// renderer is removed, or when the control is disposed.
        /// </summary>
        private EventHandler<SyntaxGuidanceMenuEventArgs> m_syntaxGuidanceMenuRequestHandler;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonWhere;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonAccept;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonCancel;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonAdd;
        private WhereControl.ContainerPanel m_panelContainer;
        private DetailsListBox m_listBoxPanels;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ToolStrip m_bottomToolStrip;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonClear;

        internal WhereControl()
        {
            InitializeComponent();
            // Registering here means the public constructor also registers, because it chains to
            // this one; Dispose undoes it.
            EventHookManager.RegisterEventHook(this);
        }

        public WhereControl(QueryControl parent) : this()
        {
            m_owner = parent;
        }

        public EventHandler<SyntaxGuidanceMenuEventArgs> SyntaxGuidanceMenuRequestHandler
        {
            get
            {
                return m_syntaxGuidanceMenuRequestHandler;
            }
            set
            {
                // The old delegate is detached from every current renderer before the new one is
                // stored and attached, so no renderer ends up holding both. Before Renderers has
                // been read, both calls do nothing and the Renderers getter attaches the handler
                // later.
                RemoveSyntaxGuidanceMenuRequestHandler();
                m_syntaxGuidanceMenuRequestHandler = value;
                AddSyntaxGuidanceMenuRequestHandler();
            }
        }

        public UserControl Panel
        {
            get
            {
                return m_panelContainer.Panel;
            }
            set
            {
                // The old panel is unhooked first so that it no longer resizes this control after
                // it has been replaced.
                if (null != m_panelContainer.Panel)
                    m_panelContainer.Panel.SizeChanged -= new EventHandler(Renderer_SizeChanged);

                if (null != value)
                {
                    // A non-null value must implement ICustomCriterionRenderer, because its
                    // OnClassChanged is called directly through the cast.
                    value.SizeChanged += new EventHandler(Renderer_SizeChanged);
                    (value as ICustomCriterionRenderer).OnClassChanged(this.QueryControl);
                }

                m_panelContainer.Panel = value;
                // With no panel both tool strips are disabled, so no button can act on a missing
                // renderer.
                m_toolStrip.Enabled = (value != null);
                m_bottomToolStrip.Enabled = (value != null);
                // Any panel change leaves edit mode and shrinks to the scaled initial height; the
                // renderer's own SizeChanged can then grow the control through
                // Renderer_SizeChanged.
                EditMode = false;
                SetHeight(ScalingHelper.GetScaledInt(m_initialHeight));
            }
        }

        public Padding Padding
        {
            get
            {
                return m_panelContainer.Padding;
            }
            set
            {
                m_panelContainer.Padding = value;
            }
        }

        public string PromptText
        {
            get
            {
                return m_panelContainer.Text;
            }
            set
            {
                m_panelContainer.Text = value;
            }
        }

        public AUIQueryBuilder AUIQueryBuilder
        {
            get
            {
                return m_queryBuilder;
            }

            set
            {
                m_queryBuilder = value;
            }
        }

        public bool EditMode
        {
            get
            {
                return m_editMode;
            }
            set
            {
                m_editMode = value;
                // Outside edit mode Add and Clear are shown; inside it only Accept and Cancel are
                // shown.
                m_toolStripButtonAdd.Visible = !m_editMode;
                m_toolStripButtonClear.Visible = !m_editMode;
                m_toolStripButtonAccept.Visible = m_editMode;
                m_toolStripButtonCancel.Visible = m_editMode;
            }
        }

        public bool Modified
        {
            get
            {
                return m_modified;
            }
            set
            {
                m_modified = value;
            }
        }

        public QueryControl QueryControl
        {
            get
            {
                return m_owner;
            }
            internal set
            {
                m_owner = value;
            }
        }

        public RendererCollection Renderers
        {
            get
            {
                // AUIQueryBuilder must be set before the first read, since its Connection supplies
                // the renderer list. The syntax handler is attached right after, so renderers
                // created late still receive it.
                if (m_renderers == null)
                {
                    m_renderers = new RendererCollection(this);
                    m_renderers.AddRange(CustomCriterionRenderers.GetRenderers(AUIQueryBuilder.Connection));
                    
                    AddSyntaxGuidanceMenuRequestHandler();
                }

                return m_renderers;
            }
        }

        public virtual void OnRemoveRenderer(ICustomCriterionRenderer renderer)
        {
            if (null == renderer)
                throw new ArgumentNullException("renderers");

            // Detaches the syntax handler only from this renderer; the others keep it.
            if (null != m_syntaxGuidanceMenuRequestHandler)
            {
                ISyntaxGuidanceMenuHook panel = renderer as ISyntaxGuidanceMenuHook;
                if (null != panel)
                    panel.SyntaxGuidanceMenuRequested -= m_syntaxGuidanceMenuRequestHandler;
            }

            // Panels are matched by type, not by reference. If the current panel's type matches,
            // the control switches to the first remaining renderer; if none remain, the current
            // panel stays.
            if (null != Panel && Panel.GetType() == renderer.GetType())
            {
                if (Renderers.Count > 0)
                    Panel = Renderers[0] as UserControl;
            }
        }

        private void m_toolStripButtonAdd_Click(object sender, EventArgs e)
        {
            ICustomCriterionRenderer pcustomPanel = Panel as ICustomCriterionRenderer;
            if (null != pcustomPanel)
            {
                // A null criterion means the renderer had nothing to add, and the builder is left
                // unchanged. Modified is cleared either way and EditMode is not touched.
                ICustomCriterion pcrit = pcustomPanel.OnAddCriterion();
                if (null != pcrit)
                    m_queryBuilder.Add(pcrit);
            }

            Modified = false;
        }

        private void m_toolStripButtonAccept_Click(object sender, EventArgs e)
        {
            ClickAccept();
        }

        private void m_toolStripButtonClear_Click(object sender, EventArgs e)
        {
            // Cancels the renderer's input just as Cancel does, but leaves EditMode unchanged
            // because this button is only visible outside edit mode.
            ICustomCriterionRenderer pcustomPanel = Panel as ICustomCriterionRenderer;
            if (null != pcustomPanel)
                pcustomPanel.OnCancel();

            Modified = false;
        }

        public void ClickAccept()
        {
            // Outside edit mode there is nothing to accept, so the call does nothing.
            if (EditMode == false)
                return;

            ICustomCriterionRenderer pcustomPanel = Panel as ICustomCriterionRenderer;
            if (null != pcustomPanel)
            {
                // When the renderer rejects its input, the control stays in edit mode with
                // Modified unchanged so the user can correct it. Only an accepted edit refreshes
                // the builder's summary description.
                if (pcustomPanel.OnAccept() == false)
                    return;

                m_queryBuilder.UpdateSummaryDescription();
            }

            EditMode = Modified = false;
        }

        private void m_toolStripButtonCancel_Click(object sender, EventArgs e)
        {
            ICustomCriterionRenderer pcustomPanel = Panel as ICustomCriterionRenderer;
            if (null != pcustomPanel)
                pcustomPanel.OnCancel();

            EditMode = Modified = false;
        }

        private void Panels_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Wired to the list box Click event. The list box's parent is the Popup created by the
            // Where click, so it is closed before the choice is applied.
            ListBox panels = (ListBox)sender;
            (panels.Parent as Popup).Close();

            DetailsListBoxItem panelItem = m_listBoxPanels.SelectedItem as DetailsListBoxItem;
            // Both checks throw rather than quietly keeping the current panel.
            if (null == panelItem)
                throw new Exception("ListBox item was not selected?");

            ICustomCriterionRenderer renderer = panelItem.Tag as ICustomCriterionRenderer;
            if (null == renderer)
                throw new Exception("Panel has not been set?");

            Panel = renderer as UserControl;
        }

        private void Renderer_SizeChanged(object sender, EventArgs e)
        {
            // Height follows the renderer: for example, a renderer growing to 60 with the figures
            // in SetHeight's example gives 25 + 60 + 8 + 25 + 2 = 120.
            SetHeight(((Control)sender).Height);
        }

        private void m_toolStripButtonWhere_Click(object sender, EventArgs e)
        {
            ToolStripItem where = (ToolStripItem)sender;

            // The list is rebuilt on every click, so it reflects the builder's current classes and
            // connection mode.
            m_listBoxPanels.Items.Clear();

            foreach (ICustomCriterionRenderer renderer in Renderers)
            {
                if (renderer.CanDisplay(m_queryBuilder.Classes))
                {
                    // In connectionless mode, a renderer whose label is exactly the literal
                    // "Related item is ..." is left out of the list.
                    if (!m_queryBuilder.Connectionless || renderer.Label != "Related item is ...")
                    {
                        m_listBoxPanels.Items.Add(new DetailsListBoxItem(renderer.Label, null, null, null, null, renderer));
                    }
                }
            }

            // 1px for border on each side (left, right, top, bottom)
            m_listBoxPanels.Size = new System.Drawing.Size(Math.Min(m_maxWidthDropdown, GetMaximumWidth()), (Math.Min(m_listBoxPanels.ItemHeight * m_maxRenders, m_listBoxPanels.ItemHeight * m_listBoxPanels.Items.Count) + 2));

            // The popup opens one pixel below the Where button's bottom-left corner, converted
            // from tool strip coordinates to screen coordinates. The list must be filled and sized
            // first, because GetMaximumWidth measures its items.
            Point ptScreen = m_toolStrip.PointToScreen(new Point(where.Bounds.Left, (where.Bounds.Bottom + 1)));
            new Popup(m_listBoxPanels).Show(ptScreen);
        }

        private void AddSyntaxGuidanceMenuRequestHandler()
        {
            // Both this method and its counterpart do nothing until the renderers exist and a
            // handler has been set.
            if (null != m_renderers && null != m_syntaxGuidanceMenuRequestHandler)
            {
                foreach (ICustomCriterionRenderer renderer in m_renderers)
                {
                    ISyntaxGuidanceMenuHook panel = renderer as ISyntaxGuidanceMenuHook;
                    if (null != panel)
                        panel.SyntaxGuidanceMenuRequested += m_syntaxGuidanceMenuRequestHandler;
                }
            }
        }

        private void RemoveSyntaxGuidanceMenuRequestHandler()
        {
            if (null != m_renderers && null != m_syntaxGuidanceMenuRequestHandler)
            {
                foreach (ICustomCriterionRenderer renderer in m_renderers)
                {
                    ISyntaxGuidanceMenuHook panel = renderer as ISyntaxGuidanceMenuHook;
                    if (null != panel)
                        panel.SyntaxGuidanceMenuRequested -= m_syntaxGuidanceMenuRequestHandler;
                }
            }
        }

        private void SetHeight(int panelHeight)
        {
            // Example: top strip 25, panel 24, padding of 2 above and 2 below counted twice as 8,
            // bottom strip 25 and 2 for the border give 84. Callers pass either the scaled
            // m_initialHeight or the renderer's own height.
            int newHeight = m_toolStrip.Height + panelHeight + (m_panelContainer.Padding.Vertical * 2) + m_bottomToolStrip.Height + 2;

            // only kick off the "SizeChanged" event when the height really changes
            if (newHeight != Height)
                Height = newHeight;
        }
        
        private int GetMaximumWidth()
        {
            // Reading Handle gives a Graphics tied to the list box, so text is measured with its
            // device settings; the using block disposes the Graphics.
            using (Graphics gfx = Graphics.FromHwnd(m_listBoxPanels.Handle))
            {
                int maxWidth = 0;

                foreach (DetailsListBoxItem item in m_listBoxPanels.Items)
                {
                    // Measurement truncates to whole pixels: a title measuring 120.7 wide with a
                    // 16-pixel small image counts as 136.
                    int width = (int)gfx.MeasureString(item.Title, m_listBoxPanels.Font).Width;
                    int imgWidth = null != item.SmallImage ? item.SmallImage.Width : 0;
                    maxWidth = Math.Max(maxWidth, width + imgWidth);

                    // Details text and large images only count when the list shows details, which
                    // InitializeComponent turns off.
                    if (m_listBoxPanels.ShowDetails)
                    {
                        width = ((int)gfx.MeasureString(item.Details, m_listBoxPanels.Font).Width);
                        imgWidth = (null != item.LargeImage ? item.LargeImage.Width : 0);
                        maxWidth = Math.Max(maxWidth, width + imgWidth);
                    }
                }

                // Example: a widest entry of 136 with a left margin of 3 gives 145; with more than
                // five items and a 17-pixel scrollbar the result is 162, which the caller then
                // caps at 450.
                maxWidth += (m_listBoxPanels.Margin.Left * 3);

                int scrollerWidth = ((m_listBoxPanels.Items.Count > m_maxRenders) ? SystemInformation.VerticalScrollBarWidth : 0);
                maxWidth += scrollerWidth;

                return maxWidth;
            }
        }

        internal bool HandleModifiedData(bool promptUser)
        {
            // Without a renderer there is nothing pending, so the method reports success.
            ICustomCriterionRenderer pcustomPanel = Panel as ICustomCriterionRenderer;
            if (null != pcustomPanel)
            {
                try
                {
                    // The pending input is turned into a criterion. If promptUser is set, the user
                    // confirms with Yes, and No discards it without failing.
                    ICustomCriterion pcrit = pcustomPanel.OnAddCriterion();
                    if (null != pcrit)
                    {
                        bool addCriterion = true;
                        if (promptUser)
                        {
                            string msg = LocalizedStrings.WhereControl_DirtyDataWarning + " \n [" + pcrit.NaturalLanguage + "]";
                            if (DialogResult.Yes != RightToLeftAwareMessageBox.Show(msg, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                                addCriterion = false;
                        }

                        if (addCriterion)
                            m_queryBuilder.Add(pcrit);
                    }
                }
                catch (Exception ex)
                {
                    RightToLeftAwareMessageBox.Show(ex.Message, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
            }

            Modified = false;
            return true;
        }

        #region IEventHookHandler Members

        public string[] ApplicationTypes
        {
            // Only query events are routed to this control.
            get { return new string[] { QueryEvent.APPLICATION }; }
        }

        /// <summary>
        /// Returns true only for the two hook codes it handles for its own builder; anything else
        /// returns false so other handlers can act.
        /// </summary>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
        {
            if (application == QueryEvent.APPLICATION)
            {
                QueryEvent evt = args as QueryEvent;
                // Events raised for other query builders are ignored, so several WhereControls can
                // share the hook manager.
                if (evt.QueryBuilder != m_queryBuilder)
                    return false;

                if (hookCode == HookClassChanged)
                {
                    // With no panel, the first CustomPropertyPanel renderer is preferred, then the
                    // first renderer of any kind; the Panel setter itself calls OnClassChanged on
                    // whichever is chosen.
                    if (Panel == null)
                    {
                        foreach (ICustomCriterionRenderer renderer in this.Renderers)
                        {
                            if (renderer is CustomPropertyPanel)
                            {
                                Panel = renderer as UserControl;
                                break;
                            }
                        }

                        if (Panel == null && Renderers.Count > 0)
                            this.Panel = Renderers[0] as UserControl;
                    }
                    else
                    {
                        (Panel as ICustomCriterionRenderer).OnClassChanged(QueryControl);
                    }

                    this.EditMode = false;
                    this.Modified = false;

                    return true;
                }
                else if (hookCode == HookClear)
                {
                    // Clearing the panel also disables both tool strips through the Panel setter.
                    this.Panel = null;
                    this.Modified = false;

                    return true;
                }
            }

            return false;
        }

        #endregion
        
        #region Dispose and Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unregistering stops the manager from calling back into a disposed control;
                // detaching the syntax handler removes this control's delegate from each renderer.
                EventHookManager.UnregisterEventHook(this);
                RemoveSyntaxGuidanceMenuRequestHandler();
                
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WhereControl));
            this.m_panelContainer = new Bentley.EC.Controls.WhereControl.ContainerPanel();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_toolStripButtonWhere = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonCancel = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonAccept = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.m_listBoxPanels = new DetailsListBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_bottomToolStrip = new System.Windows.Forms.ToolStrip();
            this.m_toolStripButtonClear = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_bottomToolStrip.SuspendLayout();
            this.m_toolStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // m_panelContainer
            //
            resources.ApplyResources(this.m_panelContainer, "m_panelContainer");
            this.m_panelContainer.BackColor = System.Drawing.SystemColors.Window;
            this.m_panelContainer.Name = "m_panelContainer";
            this.m_panelContainer.Panel = null;
            //
            // m_toolStrip
            //
            resources.ApplyResources(this.m_toolStrip, "m_toolStrip");
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripButtonWhere});
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            //
            // m_toolStripButtonWhere
            //
            resources.ApplyResources(this.m_toolStripButtonWhere, "m_toolStripButtonWhere");
            this.m_toolStripButtonWhere.Name = "m_toolStripButtonWhere";
            this.m_toolStripButtonWhere.Click += new System.EventHandler(this.m_toolStripButtonWhere_Click);
            //
            // m_toolStripButtonCancel
            //
            this.m_toolStripButtonCancel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_toolStripButtonCancel.BackColor = System.Drawing.Color.Transparent;
            this.m_toolStripButtonCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.m_toolStripButtonCancel, "m_toolStripButtonCancel");
            this.m_toolStripButtonCancel.Name = "m_toolStripButtonCancel";
            this.m_toolStripButtonCancel.Click += new System.EventHandler(this.m_toolStripButtonCancel_Click);
            //
            // m_toolStripButtonAccept
            //
            this.m_toolStripButtonAccept.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_toolStripButtonAccept.BackColor = System.Drawing.Color.Transparent;
            this.m_toolStripButtonAccept.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.m_toolStripButtonAccept, "m_toolStripButtonAccept");
            this.m_toolStripButtonAccept.Name = "m_toolStripButtonAccept";
            this.m_toolStripButtonAccept.Click += new System.EventHandler(this.m_toolStripButtonAccept_Click);
            //
            // m_toolStripButtonAdd
            //
            this.m_toolStripButtonAdd.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_toolStripButtonAdd.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_toolStripButtonAdd, "m_toolStripButtonAdd");
            this.m_toolStripButtonAdd.Name = "m_toolStripButtonAdd";
            this.m_toolStripButtonAdd.Click += new System.EventHandler(this.m_toolStripButtonAdd_Click);
            //
            // m_listBoxPanels
            //
            this.m_listBoxPanels.BackColor = System.Drawing.SystemColors.Window;
            this.m_listBoxPanels.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_listBoxPanels.DetailsColor = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(93)))), ((int)(((byte)(131)))));
            this.m_listBoxPanels.DetailsFont = new System.Drawing.Font(ControlDefaults.Font.FontFamily, 8F);
            resources.ApplyResources(this.m_listBoxPanels, "m_listBoxPanels");
            this.m_listBoxPanels.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_listBoxPanels.FormattingEnabled = true;
            this.m_listBoxPanels.HoverSelection = true;
            this.m_listBoxPanels.Name = "m_listBoxPanels";
            this.m_listBoxPanels.ShowDetails = false;
            this.m_listBoxPanels.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(45)))), ((int)(((byte)(80)))));
            this.m_listBoxPanels.TitleFont = new System.Drawing.Font(ControlDefaults.Font.FontFamily, 8F);
            this.m_listBoxPanels.ToolTipAlwaysShown = false;
            this.m_listBoxPanels.ToolTipEnabled = true;
            this.m_listBoxPanels.Click += new System.EventHandler(this.Panels_SelectedIndexChanged);
            //
            // m_toolStripButtonClear
            //
            this.m_toolStripButtonClear.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_toolStripButtonClear.BackColor = System.Drawing.Color.Transparent;
            this.m_toolStripButtonClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.m_toolStripButtonClear, "m_toolStripButtonClear");
            this.m_toolStripButtonClear.Name = "m_toolStripButtonClear";
            this.m_toolStripButtonClear.Click += new System.EventHandler(this.m_toolStripButtonClear_Click);
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_panelContainer);
            this.tableLayoutPanel1.Controls.Add(this.m_bottomToolStrip);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // m_bottomToolStrip
            //
            resources.ApplyResources(this.m_bottomToolStrip, "m_bottomToolStrip");
            this.m_bottomToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_bottomToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripButtonCancel,
            this.m_toolStripButtonClear,
            this.m_toolStripButtonAccept,
            this.m_toolStripButtonAdd});
            this.m_bottomToolStrip.Name = "m_bottomToolStrip";
            this.m_bottomToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            //
            // WhereControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.m_toolStrip);
            this.Name = "WhereControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.m_bottomToolStrip.ResumeLayout(false);
            this.m_bottomToolStrip.PerformLayout();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region UserControl which hosts the field renderer

        /// <summary>
        /// Holds at most one child, since its Panel setter clears Controls before adding the new
        /// value.
        /// </summary>
        private class ContainerPanel : UserControl
        {
            public ContainerPanel()
            {
                // Painting is user-drawn and double-buffered, which together with the empty
                // OnPaint keeps the container from drawing anything itself.
                this.SetStyle(ControlStyles.ContainerControl |
                              ControlStyles.UserPaint |
                              ControlStyles.ResizeRedraw |
                              ControlStyles.AllPaintingInWmPaint |
                              ControlStyles.DoubleBuffer, true);
            }
            public UserControl Panel
            {
                get
                {
                    // Returns null when the first child is not a UserControl.
                    if (Controls.Count > 0)
                        return Controls[0] as UserControl;

                    return null;
                }
                set
                {
                    Controls.Clear();
                    if (null != value)
                        Controls.Add(value);
                }
            }

            // stretch the Panel (canvas design) to occupy the whole client area
            protected override void OnControlAdded(ControlEventArgs e)
            {
                e.Control.Dock = DockStyle.Fill;

                base.OnControlAdded(e);
            }

            /// <summary>
            /// The base method is not called, so no Paint handlers are raised for the container.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
            }
        }
        #endregion
    }
}
