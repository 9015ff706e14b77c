/*
 * Hosts one criterion-entry panel at a time for a query builder and lets the user pick which
 * renderer supplies it from a popup list. The Where button fills that list from Renderers, keeping
 * those whose CanDisplay accepts the builder's classes. Choosing an item sets Panel, which resizes
 * the control to the panel's height and leaves edit mode. Add, Clear, Accept and Cancel forward to
 * the current renderer and push any criterion it returns into AUIQueryBuilder. Through
 * EventHookManager the control also reacts to open and new query events for its own builder,
 * picking a default panel or dropping it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query;
using Bentley.Exceptions;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Controls.WinForms.Resources;
using Bentley.UI.Controls.Line_Styles;
using Bentley.UI.Controls.Line_Weights;
using Bentley.UI.Util;
using Bentley.EC.AbstractUI;

namespace Bentley.EC.Controls
{
    public class WhereControl : BorderControl, IEventHookHandler
        {
        /// <summary>
        /// Hook codes handled in EventCallback for the query application; any other code is left
        /// unhandled and reported as false.
        /// </summary>
        private const int QueryEventOpen = 6;
        private const int QueryEventNew = 4;

        /// <summary>
        /// Rows shown in the renderer dropdown before it scrolls; GetMaximumWidth adds scrollbar
        /// width once the item count passes this.
        /// </summary>
        private int m_maxRenders = 5;
        /// <summary>
        /// Upper bound in pixels on the dropdown width, however wide the labels measure.
        /// </summary>
        private int m_maxWidthDropdown = 450;
        /// <summary>
        /// Panel height that SetHeight uses when no panel is shown.
        /// </summary>
        private int m_initialHeight = 30;

        /// <summary>
        /// Set by callers through Modified; every assignment made inside this class resets it to
        /// false.
        /// </summary>
        private bool m_modified;
        private RendererCollection m_renderers;
        private AUIQueryBuilder m_queryBuilder;
        private bool m_editMode;
        private QueryForm m_owner;
        /// <summary>
        /// Kept in a field so the same delegate can be detached when it is replaced, when a
        /// renderer is removed, or on dispose.
        /// </summary>
        private EventHandler<SyntaxGuidanceMenuEventArgs> m_syntaxGuidanceMenuRequestHandler;

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonWhere;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonAccept;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonCancel;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonAdd;
        private Bentley.EC.Controls.WhereControl.ContainerPanel m_panelContainer;
        private Bentley.UI.Controls.WinForms.DetailsListBox m_listBoxPanels;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ToolStrip m_bottomToolStrip;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonClear;

        /// <summary>
        /// Registers with EventHookManager so EventCallback receives query events; Dispose
        /// unregisters.
        /// </summary>
        internal WhereControl()
            {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Register the event handler
            EventHookManager.RegisterEventHook(this);
            }

        /// <summary>
        /// The form is handed to renderers through QueryForm when OnClassChanged is called.
        /// </summary>
        public WhereControl(QueryForm form)
            : this()
            {
            m_owner = form;

            }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            // Unregistering and detaching here stops the hook manager and the renderers from
            // calling back into a disposed control.
            if (disposing)
                {
                // Unregister
                EventHookManager.UnregisterEventHook(this);

                this.RemoveSyntaxGuidanceMenuRequestHandler();

                if (components != null)
                    {
                    components.Dispose();
                    }
                }
            base.Dispose(disposing);
            }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Bentley.EC.Controls.WhereControl));
            this.m_panelContainer = new Bentley.EC.Controls.WhereControl.ContainerPanel();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_toolStripButtonWhere = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonCancel = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonAccept = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.m_listBoxPanels = new Bentley.UI.Controls.WinForms.DetailsListBox();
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
            this.m_listBoxPanels.DetailsFont = new System.Drawing.Font("Tahoma", 8F);
            resources.ApplyResources(this.m_listBoxPanels, "m_listBoxPanels");
            this.m_listBoxPanels.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_listBoxPanels.FormattingEnabled = true;
            this.m_listBoxPanels.HoverSelection = true;
            this.m_listBoxPanels.Name = "m_listBoxPanels";
            this.m_listBoxPanels.ShowDetails = false;
            this.m_listBoxPanels.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(45)))), ((int)(((byte)(80)))));
            this.m_listBoxPanels.TitleFont = new System.Drawing.Font("Tahoma", 8F);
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
            // $this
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

        #endregion

        /// <summary>
        /// SyntaxGuidanceMenuRequestHandler
        /// </summary>
        public EventHandler<SyntaxGuidanceMenuEventArgs> SyntaxGuidanceMenuRequestHandler
            {
            get
                {
                return m_syntaxGuidanceMenuRequestHandler;
                }

            set
                {
                // The old handler is detached from every hooked renderer before the swap, so none
                // keeps a stale subscription or gets subscribed twice; if Renderers has not been
                // built yet both calls do nothing and the Renderers getter attaches it later.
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
                // remove size changed handler from old panel
                if (m_panelContainer.Panel != null)
                    m_panelContainer.Panel.SizeChanged -= new EventHandler(Renderer_SizeChanged);

                // With no panel the control shrinks to m_initialHeight (30) plus the toolbars;
                // otherwise it takes the new panel's own height.
                int newHeight = m_initialHeight;
                // Any non-null value is cast to ICustomCriterionRenderer and called without a null
                // check, so every panel set here has to implement that interface.
                if (value != null)
                    {
                    // init to the new height
                    newHeight = value.Height;

                    // add size changed handler to new panel
                    value.SizeChanged += new EventHandler(Renderer_SizeChanged);

                    // may need to modify panel based on current type (i.e. property list or related item)
                    (value as ICustomCriterionRenderer).OnClassChanged(this.QueryForm);
                    }

                m_panelContainer.Panel = value; // blank panel
                // Both toolbars are disabled without a panel, since every button acts on the
                // current renderer.
                m_toolStrip.Enabled = (value != null);
                m_bottomToolStrip.Enabled = (value != null);
                // Switching panels always leaves edit mode, which shows Add and Clear instead of
                // Accept and Cancel.
                this.EditMode = false;
                SetHeight(newHeight);
                }
            }

        /// <summary>
        /// Reads and writes the inner container's padding, not this control's own; SetHeight counts
        /// its vertical part twice.
        /// </summary>
        public System.Windows.Forms.Padding Padding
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

        /// <summary>
        /// The text is stored on the container panel, whose OnPaint override draws nothing.
        /// </summary>
        public string PromptText
            {
            get
                {
                return this.m_panelContainer.Text;
                }

            set
                {
                this.m_panelContainer.Text = value;
                }
            }

        public AUIQueryBuilder AUIQueryBuilder
            {
            set
                {
                m_queryBuilder = value;
                }

            get
                {
                return m_queryBuilder;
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
                // Add and Clear belong to browsing, Accept and Cancel to editing; each pair is set
                // to the opposite visibility of the other.
                m_editMode = value;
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

        public QueryForm QueryForm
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
                // Built on first read from CustomCriterionRenderers.GetRenderers for the builder's
                // connection, so AUIQueryBuilder must already be set; a guidance handler assigned
                // earlier is attached at this point.
                if (m_renderers == null)
                    {
                    m_renderers = new RendererCollection(this);
                    m_renderers.AddRange(CustomCriterionRenderers.GetRenderers(AUIQueryBuilder.Connection));
                    this.AddSyntaxGuidanceMenuRequestHandler();
                    }

                return m_renderers;
                }
            }

        /// <summary>
        /// Call back from <see cref="RendererCollection.OnRemoveComplete"/>.
        /// Remove the SyntaxGuidanceMenuRequestHandler from the renderer.
        /// </summary>
        /// <param name="renderer"></param>
        public virtual void OnRemoveRenderer(ICustomCriterionRenderer renderer)
            {
            // Runs after the renderer has left the collection, so Renderers[0] below is the first
            // one still present; the shown panel is matched by runtime type, not by reference.
            if (renderer == null)
                throw new ArgumentNullException("renderers");

            // Remove the event handler, if it has been added
            if (this.m_syntaxGuidanceMenuRequestHandler != null)
                {
                // Only renderers that implement ISyntaxGuidanceMenuHook were ever subscribed, so
                // the rest need no detaching.
                ISyntaxGuidanceMenuHook hook = renderer as ISyntaxGuidanceMenuHook;
                if (hook != null)
                    hook.SyntaxGuidanceMenuRequested -= m_syntaxGuidanceMenuRequestHandler;
                }
            
            // If the name of the selected renderer is removed,
            // pick the first one from the list
            if (this.Panel != null
                && this.Panel.GetType() == renderer.GetType()
                && this.Renderers.Count > 0)
                this.Panel = this.Renderers[0] as UserControl;
            }

        private void m_toolStripButtonAdd_Click(object sender, EventArgs e)
            {
            // Asks the current renderer to build a criterion from its inputs; null means there is
            // nothing to add. Modified is reset even when nothing was added.
            ICustomCriterionRenderer renderer = this.Panel as ICustomCriterionRenderer;
            if (renderer != null)
                {
                ICustomCriterion criterion = renderer.OnAddCriterion();
                if (criterion != null)
                    m_queryBuilder.Add(criterion);
                }
            this.Modified = false;
            }

        private void m_toolStripButtonAccept_Click(object sender, EventArgs e)
            {
            ClickAccept();
        }

        private void m_toolStripButtonClear_Click(object sender, EventArgs e)
            {
            // Unlike Cancel, this resets the renderer's inputs but leaves EditMode as it is.
            ICustomCriterionRenderer renderer = this.Panel as ICustomCriterionRenderer;
            if (renderer != null)
                renderer.OnCancel();

            this.Modified = false;
        }

        public void ClickAccept()
            {
            // Public entry for Accept; it does nothing outside edit mode.
            if (!this.EditMode)
                return;

            ICustomCriterionRenderer renderer = this.Panel as ICustomCriterionRenderer;
            if (renderer != null)
                {
                // return before changing modes since we need to see if we're still there
                if (!renderer.OnAccept())
                    return;

                // force an update
                m_queryBuilder.UpdateSummaryDescription();
                }

            // Reached only when there is no renderer or the renderer accepted its input.
            this.EditMode = this.Modified = false;
            }

        private void m_toolStripButtonCancel_Click(object sender, EventArgs e)
            {            
            // Discards the renderer's edits and leaves edit mode without touching the query
            // builder.
            ICustomCriterionRenderer renderer = this.Panel as ICustomCriterionRenderer;
            if (renderer != null)
                renderer.OnCancel();
            
            this.EditMode = this.Modified = false;
            }

        /// <summary>
        /// Wired to the list box Click event: it first closes the Popup hosting the list, then
        /// shows the renderer stored in the clicked item's Tag by m_toolStripButtonWhere_Click.
        /// </summary>
        private void Panels_SelectedIndexChanged(object sender, EventArgs e)
            {  
                (((ListBox)sender).Parent as Popup).Close();
                DetailsListBoxItem item = m_listBoxPanels.SelectedItem as DetailsListBoxItem;
                if (item == null)
                    {
                    throw new Exception ("ListBox item was not selected?");
                    }

                ICustomCriterionRenderer renderer = item.Tag as ICustomCriterionRenderer;
                if (renderer == null)
                    {
                    throw new Exception ("Panel has not been set?");
                    }

                this.Panel = renderer as UserControl;
            }

        void Renderer_SizeChanged(object sender, EventArgs e)
            {
              // Only the displayed panel carries this handler, so its current height drives the
              // control's height.
              SetHeight(m_panelContainer.Panel.Height);
            }

        private void m_toolStripButtonWhere_Click(object sender, EventArgs e)
            {
            // The sender is the Where button; its bounds position the popup below.
            ToolStripItem item = (ToolStripItem)sender;

            // add renderers to dropdown
            m_listBoxPanels.Items.Clear();
            // The list is rebuilt on every click, so it reflects the builder's current classes and
            // connection mode.
            foreach (ICustomCriterionRenderer renderer in this.Renderers)
                {
                if (renderer.CanDisplay(m_queryBuilder.Classes))
                    {
                    // For the connectionless case, the "Where Related Instances" semantic does not make
                    // sense, so we do not allow that kind of criterion here.
                    if (m_queryBuilder.Connectionless
                        && (renderer.Label == "Related item is ..."))
                    {
                    continue;
                    }
                    // Each item shows the renderer's Label and carries the renderer in Tag. The
                    // size set next caps height at five rows: with ItemHeight 16 and 7 items it is
                    // min(80, 112) + 2 = 82; with 3 items it is 48 + 2 = 50.
                    m_listBoxPanels.Items.Add(new DetailsListBoxItem(renderer.Label, null, null, null, null, renderer));
                    }
                }

            // make sure they all fit the dropdown - up to a max
            m_listBoxPanels.Size = new Size(Math.Min(m_maxWidthDropdown, GetMaximumWidth()), Math.Min(m_listBoxPanels.ItemHeight * m_maxRenders, m_listBoxPanels.ItemHeight * m_listBoxPanels.Items.Count) + 2);

            // Placed one pixel below the button's bottom edge and converted to screen coordinates
            // for Popup.Show.
            Point point = this.m_toolStrip.PointToScreen(new Point(item.Bounds.Left, item.Bounds.Bottom + 1));
            new Popup(m_listBoxPanels).Show(point);
            }

        private void AddSyntaxGuidanceMenuRequestHandler()
            {
            // Does nothing until both the renderer collection and a handler exist; the Renderers
            // getter and the SyntaxGuidanceMenuRequestHandler setter each call it, so whichever
            // comes second does the attaching.
            if (this.m_renderers != null
                && this.m_syntaxGuidanceMenuRequestHandler != null)
                {
                // attach hook event handlers
                foreach (ICustomCriterionRenderer renderer in this.m_renderers)
                    {
                    // attach the event handler
                    ISyntaxGuidanceMenuHook relationshipHook = renderer as ISyntaxGuidanceMenuHook;
                    if (relationshipHook != null)
                        relationshipHook.SyntaxGuidanceMenuRequested += m_syntaxGuidanceMenuRequestHandler;
                    }
                }
            }

        private void RemoveSyntaxGuidanceMenuRequestHandler()
            {
            // Uses the same guard as the add path, so it only detaches what could have been
            // attached.
            if (this.m_renderers != null
                && this.m_syntaxGuidanceMenuRequestHandler != null)
                {
                // detach hook event handlers
                foreach (ICustomCriterionRenderer renderer in this.m_renderers)
                    {
                    // detach the event handler
                    ISyntaxGuidanceMenuHook relationshipHook = renderer as ISyntaxGuidanceMenuHook;
                    if (relationshipHook != null)
                        relationshipHook.SyntaxGuidanceMenuRequested -= m_syntaxGuidanceMenuRequestHandler;
                    }
                }
            }

        private void SetHeight(int panelHeight)
            {
            // Worked example: toolbar 25, panel 100, container padding 3 top and 3 bottom
            // (Vertical 6, counted twice as 12), bottom toolbar 25, plus 2 gives 164; Height is
            // assigned only when it differs.
            int newHeight = m_toolStrip.Height + panelHeight + 2 * m_panelContainer.Padding.Vertical + m_bottomToolStrip.Height + 2 ;
            if (newHeight != this.Height)
                this.Height = newHeight;
            }

        private int GetMaximumWidth()
            {
            // Measures with the list box's own handle and font; reading Handle creates the window
            // handle if it does not exist yet.
            Graphics g = Graphics.FromHwnd(m_listBoxPanels.Handle);
            int width = 0;
            foreach (DetailsListBoxItem item in m_listBoxPanels.Items)
                {
                // get the width of the title text and image
                int measuredWidth = (int)g.MeasureString(item.Title, m_listBoxPanels.Font).Width;
                int imageWidth = (item.SmallImage != null) ? item.SmallImage.Width : 0;
                width = Math.Max(width, measuredWidth + imageWidth);

                if (m_listBoxPanels.ShowDetails)
                    {
                    // get the width of the details text and image
                    measuredWidth = (int)g.MeasureString(item.Details, m_listBoxPanels.Font).Width;
                    imageWidth = (item.LargeImage != null) ? item.LargeImage.Width : 0;
                    width = Math.Max(width, measuredWidth + imageWidth);
                    }
                }
            
            // Three times the left margin is added as spacing, and the scrollbar width only when
            // items exceed m_maxRenders, which is when the five-row height cap makes the list
            // scroll.
            width += m_listBoxPanels.Margin.Left*3;

            // include scrollbar width if needed
            int scrollbarWidth = (m_listBoxPanels.Items.Count > m_maxRenders) ? SystemInformation.VerticalScrollBarWidth : 0;
            width += scrollbarWidth;

            g.Dispose();

            return width;
            }

        /// <summary>
        /// Turns input still pending in the current panel into a criterion. With promptUser the
        /// user confirms in a Yes/No box, and No discards it. Returns false only when building or
        /// adding the criterion throws; Modified is then left as it was.
        /// </summary>
        internal bool HandleModifiedData(bool promptUser)
            {
            ICustomCriterionRenderer renderer = this.Panel as ICustomCriterionRenderer;
            if (renderer != null)
                {
                try
                    {
                    ICustomCriterion criterion = renderer.OnAddCriterion();
                    if (criterion != null)
                        {
                        bool addCriterion = true;
                        if (promptUser)
                            {
                            // The warning ends with the criterion's natural-language form in
                            // brackets on a new line.
                            String message = LocalizedStrings.WhereControl_DirtyDataWarning + " \n [" + criterion.NaturalLanguage + "]";
                            DialogResult result = RightToLeftAwareMessageBox.Show (message, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            if (DialogResult.Yes != result)
                                addCriterion = false;
                            }

                        if (addCriterion)
                            m_queryBuilder.Add(criterion);
                        }
                    }
                catch (Exception err)
                    {
                    // The exception message is shown in an error box and false is returned, so the
                    // caller learns the pending input was not handled.
                    RightToLeftAwareMessageBox.Show(err.Message, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                    }
                }

            // Reached with no renderer, with nothing to add, after the user declined, or after the
            // criterion was added.
            this.Modified = false;
            return true;
            }

        #region IEventHookHandler Members

        /// <summary>
        /// ApplicationTypes
        /// </summary>
        public string[] ApplicationTypes
            {
            get
                {
                // Names the query application as the only one whose events this handler receives.
                return new string[] {QueryEvent.APPLICATION};
                }
            }
        /// <summary>
        /// Event callback from EventHookManager.
        /// </summary>
        /// <param name="application"></param>
        /// <param name="hookCode"></param>
        /// <param name="args"></param>
        /// <param name="returnCode"> not used</param>
        /// <returns></returns>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
            {
            // ignore other applications
            if (QueryEvent.APPLICATION == application)
                {
                QueryEvent ev = args as QueryEvent;

                // ignore if this is for a different control
                if (ev.QueryBuilder != m_queryBuilder)
                    return false;

                // Returning true marks the event as handled; returnCode is never written.
                switch (hookCode)
                    {
                    // On open, a missing panel is replaced by the first CustomPropertyPanel
                    // renderer, or else the first renderer; an existing panel is told the class
                    // may have changed. Reading Renderers here may build the collection, so
                    // AUIQueryBuilder must be set.
                    case QueryEventOpen:
                        {
                        // may have been reset before...
                        if (this.Panel == null)
                            {
                            // select first renderer that is a property selection panel
                            foreach (ICustomCriterionRenderer renderer in this.Renderers)
                                {
                                if (renderer is CustomPropertyPanel)
                                    {
                                    this.Panel = renderer as UserControl;
                                    break;
                                    }
                                }

                            if (this.Panel == null)
                                {
                                // Or take the first one as a final fallback.
                                if (this.Renderers.Count > 0)
                                    this.Panel = this.Renderers[0] as UserControl;
                                }
                            }
                        else
                            {
                            (this.Panel as ICustomCriterionRenderer).OnClassChanged(this.QueryForm);
                            }

                        // Setting Panel already leaves edit mode; these resets also cover the
                        // branch where the panel was kept.
                        this.EditMode = false;
                        this.Modified = false;
                        return true;
                        }

                    case QueryEventNew:
                        {
                        // A new query drops the panel, shrinking the control and disabling both
                        // toolbars until an open event picks one again.
                        this.Panel = null;
                        this.Modified = false;
                        return true;
                        }

                    }
                }

            return false;
            }

        /// <summary>
        /// Holds at most one child panel, docked to fill; the style flags turn on double-buffered
        /// user painting.
        /// </summary>
        private class ContainerPanel : UserControl
            {
            public ContainerPanel()
                {
                this.SetStyle(ControlStyles.ContainerControl | ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |ControlStyles.AllPaintingInWmPaint |
                  ControlStyles.DoubleBuffer, true);
                }

            public UserControl Panel
                {
                get
                    {
                    if (this.Controls.Count > 0)
                        return this.Controls[0] as UserControl;

                    return null;
                    }

                set
                    {
                    // Controls.Clear removes the previous panel without disposing it, so the same
                    // renderer instance can be shown again later.
                    this.Controls.Clear();

                    if (value != null)
                        this.Controls.Add(value);
                    }

                }

            protected override void OnControlAdded(ControlEventArgs e)
                {
                // Docking is applied to every added child, so whichever panel is set fills the
                // container.
                e.Control.Dock = DockStyle.Fill;
                base.OnControlAdded(e);
                }

            /// <summary>
            /// The empty override does not call the base method, so the Paint event is not raised
            /// and the container draws nothing of its own.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
                {
                }
            }

        #endregion
        }

    }
