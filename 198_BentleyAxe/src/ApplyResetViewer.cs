/*
 * Adds Apply and Reset buttons to an XPath form viewer and uses the Apply button's enabled state
 * as the record of pending edits. The edit handlers enable both buttons on the first change from
 * each control and pass that change to the base class. Apply wraps the base's ApplyAllChanges in
 * one undo group, Reset calls ResetAppearances, and each disables the buttons when it succeeds.
 * View disables them after loading a new node and returns early if the node is already shown.
 * HandleSelecting asks whether to apply pending edits before the editor moves to another node.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml;

namespace Bentley.Axe
{
    [ConfigurationTemplate("<Extension  menu=' ' view-mask=' ' view-name=' ' /> ")]
    [BriefDescription("A basic node viewer that edits elements with apply/reset functionality.")]
    public class ApplyResetViewer : XPathFormViewer
    {
        /// <summary>
        /// Title and prompt for the unapplied-changes dialog, and the undo group name used by
        /// Apply; Init fills all three from configuration.
        /// </summary>
        private string m_title, m_prompt, m_applyGroup;

        protected System.Windows.Forms.Button resetButton;
        protected System.Windows.Forms.Button applyButton;
        protected System.Windows.Forms.Panel applyResetPanel;
        protected System.Windows.Forms.Panel detailsPanel;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Delegates to the bool constructor with true, so a default-constructed viewer builds its
        /// controls at once.
        /// </summary>
        public ApplyResetViewer() : this (true)
        {
        }

        public ApplyResetViewer(bool init)
        :base (init)
        {
            if (init)
            {
                Initialize();
            }
        }

        /// <summary>
        /// View calls this on every display, so once the flag is set, the Initialized check is what
        /// keeps InitializeComponent from creating the buttons and panels a second time.
        /// </summary>
        protected override void Initialize()
        {
            if (!this.Initialized)
            {
                base.Initialize();

                // This call is required by the Windows.Forms Designer.
                InitializeComponent();
            }
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ApplyResetViewer));
            this.resetButton = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.applyResetPanel = new System.Windows.Forms.Panel();
            this.detailsPanel = new System.Windows.Forms.Panel();
            this.applyResetPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // resetButton
            // 
            this.resetButton.AccessibleDescription = resources.GetString("resetButton.AccessibleDescription");
            this.resetButton.AccessibleName = resources.GetString("resetButton.AccessibleName");
            this.resetButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("resetButton.Anchor")));
            this.resetButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("resetButton.BackgroundImage")));
            this.resetButton.CausesValidation = false;
            this.resetButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("resetButton.Dock")));
            this.resetButton.Enabled = ((bool)(resources.GetObject("resetButton.Enabled")));
            this.resetButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("resetButton.FlatStyle")));
            this.resetButton.Font = ((System.Drawing.Font)(resources.GetObject("resetButton.Font")));
            this.resetButton.Image = ((System.Drawing.Image)(resources.GetObject("resetButton.Image")));
            this.resetButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("resetButton.ImageAlign")));
            this.resetButton.ImageIndex = ((int)(resources.GetObject("resetButton.ImageIndex")));
            this.resetButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("resetButton.ImeMode")));
            this.resetButton.Location = ((System.Drawing.Point)(resources.GetObject("resetButton.Location")));
            this.resetButton.Name = "resetButton";
            this.resetButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("resetButton.RightToLeft")));
            this.resetButton.Size = ((System.Drawing.Size)(resources.GetObject("resetButton.Size")));
            this.resetButton.TabIndex = ((int)(resources.GetObject("resetButton.TabIndex")));
            this.resetButton.Text = resources.GetString("resetButton.Text");
            this.resetButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("resetButton.TextAlign")));
            this.resetButton.Visible = ((bool)(resources.GetObject("resetButton.Visible")));
            this.resetButton.Click += new System.EventHandler(this.HandleReset);
            // 
            // applyButton
            // 
            this.applyButton.AccessibleDescription = resources.GetString("applyButton.AccessibleDescription");
            this.applyButton.AccessibleName = resources.GetString("applyButton.AccessibleName");
            this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("applyButton.Anchor")));
            this.applyButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("applyButton.BackgroundImage")));
            this.applyButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("applyButton.Dock")));
            this.applyButton.Enabled = ((bool)(resources.GetObject("applyButton.Enabled")));
            this.applyButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("applyButton.FlatStyle")));
            this.applyButton.Font = ((System.Drawing.Font)(resources.GetObject("applyButton.Font")));
            this.applyButton.Image = ((System.Drawing.Image)(resources.GetObject("applyButton.Image")));
            this.applyButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("applyButton.ImageAlign")));
            this.applyButton.ImageIndex = ((int)(resources.GetObject("applyButton.ImageIndex")));
            this.applyButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("applyButton.ImeMode")));
            this.applyButton.Location = ((System.Drawing.Point)(resources.GetObject("applyButton.Location")));
            this.applyButton.Name = "applyButton";
            this.applyButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("applyButton.RightToLeft")));
            this.applyButton.Size = ((System.Drawing.Size)(resources.GetObject("applyButton.Size")));
            this.applyButton.TabIndex = ((int)(resources.GetObject("applyButton.TabIndex")));
            this.applyButton.Text = resources.GetString("applyButton.Text");
            this.applyButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("applyButton.TextAlign")));
            this.applyButton.Visible = ((bool)(resources.GetObject("applyButton.Visible")));
            this.applyButton.Click += new System.EventHandler(this.HandleApply);
            // 
            // applyResetPanel
            // 
            this.applyResetPanel.AccessibleDescription = resources.GetString("applyResetPanel.AccessibleDescription");
            this.applyResetPanel.AccessibleName = resources.GetString("applyResetPanel.AccessibleName");
            this.applyResetPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("applyResetPanel.Anchor")));
            this.applyResetPanel.AutoScroll = ((bool)(resources.GetObject("applyResetPanel.AutoScroll")));
            this.applyResetPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("applyResetPanel.AutoScrollMargin")));
            this.applyResetPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("applyResetPanel.AutoScrollMinSize")));
            this.applyResetPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("applyResetPanel.BackgroundImage")));
            this.applyResetPanel.Controls.Add(this.resetButton);
            this.applyResetPanel.Controls.Add(this.applyButton);
            this.applyResetPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("applyResetPanel.Dock")));
            this.applyResetPanel.Enabled = ((bool)(resources.GetObject("applyResetPanel.Enabled")));
            this.applyResetPanel.Font = ((System.Drawing.Font)(resources.GetObject("applyResetPanel.Font")));
            this.applyResetPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("applyResetPanel.ImeMode")));
            this.applyResetPanel.Location = ((System.Drawing.Point)(resources.GetObject("applyResetPanel.Location")));
            this.applyResetPanel.Name = "applyResetPanel";
            this.applyResetPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("applyResetPanel.RightToLeft")));
            this.applyResetPanel.Size = ((System.Drawing.Size)(resources.GetObject("applyResetPanel.Size")));
            this.applyResetPanel.TabIndex = ((int)(resources.GetObject("applyResetPanel.TabIndex")));
            this.applyResetPanel.Text = resources.GetString("applyResetPanel.Text");
            this.applyResetPanel.Visible = ((bool)(resources.GetObject("applyResetPanel.Visible")));
            // 
            // detailsPanel
            // 
            this.detailsPanel.AccessibleDescription = resources.GetString("detailsPanel.AccessibleDescription");
            this.detailsPanel.AccessibleName = resources.GetString("detailsPanel.AccessibleName");
            this.detailsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("detailsPanel.Anchor")));
            this.detailsPanel.AutoScroll = ((bool)(resources.GetObject("detailsPanel.AutoScroll")));
            this.detailsPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("detailsPanel.AutoScrollMargin")));
            this.detailsPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("detailsPanel.AutoScrollMinSize")));
            this.detailsPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("detailsPanel.BackgroundImage")));
            this.detailsPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("detailsPanel.Dock")));
            this.detailsPanel.Enabled = ((bool)(resources.GetObject("detailsPanel.Enabled")));
            this.detailsPanel.Font = ((System.Drawing.Font)(resources.GetObject("detailsPanel.Font")));
            this.detailsPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("detailsPanel.ImeMode")));
            this.detailsPanel.Location = ((System.Drawing.Point)(resources.GetObject("detailsPanel.Location")));
            this.detailsPanel.Name = "detailsPanel";
            this.detailsPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("detailsPanel.RightToLeft")));
            this.detailsPanel.Size = ((System.Drawing.Size)(resources.GetObject("detailsPanel.Size")));
            this.detailsPanel.TabIndex = ((int)(resources.GetObject("detailsPanel.TabIndex")));
            this.detailsPanel.Text = resources.GetString("detailsPanel.Text");
            this.detailsPanel.Visible = ((bool)(resources.GetObject("detailsPanel.Visible")));
            // 
            // ApplyResetViewer
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.detailsPanel);
            this.Controls.Add(this.applyResetPanel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ApplyResetViewer";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.applyResetPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public override void Init(IEditor editor, XmlElement configurationData)
        {
            base.Init(editor, configurationData);
            // Each setting falls back to the given default when the attribute is absent. Each is
            // passed through GetExpandedString, so configured values may use the editor's string
            // expansion.
            m_title = editor.GetExpandedString(Utility.GetAttribute(configurationData, "title","Unapplied Changes"));
            m_prompt = editor.GetExpandedString(Utility.GetAttribute(configurationData, "prompt","You have unapplied changes.  Do you want to apply them first?"));
            m_applyGroup = editor.GetExpandedString(Utility.GetAttribute(configurationData, "apply-group","Apply"));

            Utility.SetText(applyButton, configurationData, "apply-text");
            Utility.SetText(resetButton, configurationData, "reset-text");
        }

        public override Control View(ISelection navNode)
        {
            Initialize();

            // Viewing the node already being edited again returns without reloading, so pending
            // edits and the button states are kept.
            if (navNode.XmlNode == OriginalNode) return this;

            // The base loads the node's values into the controls; nothing is pending at that
            // point, so both buttons are disabled afterward.
            base.View(navNode);
               
            // overridden An apply shouldn't be necessary to view
            this.applyButton.Enabled = false;
            this.resetButton.Enabled = false;

            return this;
        }

        //  A derived class can use this to put additional controls
        //  on the form besides the editing panel.
        public Panel DetailsPanel
        {
            get
            {
                return this.detailsPanel;
            }
        }

        protected virtual string UndoGroupName
        {
            get { return m_applyGroup; }
            set { m_applyGroup = value; }
        }

        /// <summary>
        /// Does nothing without a node. When an undo manager exists, the whole apply runs inside
        /// one undo group, and EndGroup sits in finally so the group is closed even when
        /// ApplyAllChanges throws. On failure the error is reported and the buttons stay enabled,
        /// because the disabling lines are skipped, so the user can retry.
        /// </summary>
        protected virtual void HandleApply(object sender, System.EventArgs e)
        {
            if (OriginalNode == null)
                return;
            
            if (Editor.UndoManager != null)
            {
                Editor.UndoManager.StartGroup(this.UndoGroupName);
            }
            try
            {
                this.ApplyAllChanges();
                resetButton.Enabled = false;
                applyButton.Enabled = false;
            }
            catch (Exception ex)
            {
                Editor.ReportException(new Exception("Apply Failed", ex));
            }
            finally
            {
                if (Editor.UndoManager != null)
                {
                    Editor.UndoManager.EndGroup();
                }
            }
        }

        /// <summary>
        /// Like HandleApply but with no undo group; the buttons are cleared only if
        /// ResetAppearances completes.
        /// </summary>
        protected virtual void HandleReset(object sender, System.EventArgs e)
        {
            if (OriginalNode == null)
                return;

            try
            {
                this.ResetAppearances();
                resetButton.Enabled = false;
                applyButton.Enabled = false;
            }
            catch (Exception ex)
            {
                Editor.ReportException(new Exception("Reset Failed", ex));
            }
        }
        
        /// <summary>
        /// Prompts only when this viewer's node is the current selection, the candidate is a
        /// different node, and the Apply button is enabled, meaning edits are pending. Every other
        /// case returns without touching cancel.
        /// </summary>
        protected override void HandleSelecting(IEditor editor, ref ISelection candidate, ref bool cancel)
        {
            if (editor.Selection == null) return;
            if (editor.Selection.XmlNode == null) return;
            if (OriginalNode == null) return;
            
            if (OriginalNode != editor.Selection.XmlNode) return;

            if (candidate != null)
                if (candidate.XmlNode == OriginalNode) return;
                    
            if (!this.applyButton.Enabled) return;

            // We have unapplied changes, and the user wants to select something else.

            DialogResult rc = MessageBox.Show(this.m_prompt, this.m_title, MessageBoxButtons.YesNo);
            
            // Answering Yes defers to the base handling; answering No skips it and leaves the
            // edits unapplied.
            if (DialogResult.Yes == rc)
            {
                base.HandleSelecting(editor, ref candidate, ref cancel);
            }
            
            // Unless cancel ends up set, OriginalNode is cleared, so the next View call fails the
            // same-node check and reloads from the document.
            if (!cancel)
            {
                this.OriginalNode = null;
            }
        }
        
        protected override void HandleItemChanged(object source, System.EventArgs args)
        {
            if (ChangedControls.Contains(source))
            {
                // If this control had changed, then the viewer is already
                // keeping track of it.  We don't want to double-handle this.
                // (Changes need to be applied inverse to the change order).
                return;
            }

            // The Apply button's enabled state is the pending-changes flag that HandleSelecting
            // reads.
            applyButton.Enabled = true;
            resetButton.Enabled = true;

            base.HandleItemChanged(source, args);
        }

        protected override void HandleLabelEdit(System.Object source, System.Windows.Forms.LabelEditEventArgs args)
        {
            if (ChangedControls.Contains(source))
            {
                // If this control had changed, then the viewer is already
                // keeping track of it.  We don't want to double-handle this.
                // (Changes need to be applied inverse to the change order).
                return;
            }

            applyButton.Enabled = true;
            resetButton.Enabled = true;
            base.HandleLabelEdit(source, args);
        }

        protected override void HandleNodeLabelEdit(System.Object source, System.Windows.Forms.NodeLabelEditEventArgs args)
        {
            if (ChangedControls.Contains(source))
            {
                // If this control had changed, then the viewer is already
                // keeping track of it.  We don't want to double-handle this.
                // (Changes need to be applied inverse to the change order).
                return;
            }

            applyButton.Enabled = true;
            resetButton.Enabled = true;
            base.HandleNodeLabelEdit(source, args);       
        }
    }
}
