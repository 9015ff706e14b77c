/*
 * Shows a multi-line tooltip panel with a bold title, an indented body, a bevel separator and an
 * optional footer with an icon, stacked in a one-column auto-sizing table. When the table's size
 * changes, the control resizes to one pixel larger. The background comes from the visual-style
 * tooltip renderer when one is available; otherwise it is an Info-coloured fill with a window
 * frame. UpdatePadding runs whenever a label's text or a section's visibility changes. It hides
 * empty sections and adjusts the indents.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
namespace Bentley.EC.Controls
{
    /// <summary>
    /// You can use the InfoTooltip to shows additional information for a tooltip in a multi-line display window.
    /// </summary>
    internal class InfoToolTip : UserControl
    {
        private const int DEFAULT_MAX_POPUP_WIDTH = 265;
        private const int DEFAULT_LEFT_INDENT = 8;

        /// <summary>
        /// Stays null when visual styles are off or the tooltip element is undefined. Background
        /// painting and clipping then use the plain fallback.
        /// </summary>
        private VisualStyleRenderer m_renderer;

        #region Controls
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel m_tableLayoutPanel;
        private Label m_labelTitle;
        private Label m_labelBody;
        private TableLayoutPanel m_tableLayoutPanelFooter;
        private PictureBox m_pictureBox;
        private Label m_labelFooter;
        private BevelControl m_labelSeparator;
        #endregion

        #region Constructors
        public InfoToolTip()
        {
            InitializeComponent();
            if (Application.RenderWithVisualStyles && VisualStyleRenderer.IsElementDefined(VisualStyleElement.ToolTip.Standard.Normal))
            {
                m_renderer = new VisualStyleRenderer(VisualStyleElement.ToolTip.Standard.Normal);
                ForeColor = m_renderer.GetColor(ColorProperty.TextColor);
            }
            else
            {
                ForeColor = SystemColors.InfoText;
            }

            // Derived from the control's current font so the title matches the body in face and
            // size but is bold.
            m_labelTitle.Font = new Font(Font, FontStyle.Bold);

            // The labels start empty, so this call hides the title, body, separator and footer
            // until text is set.
            UpdatePadding();

            ToolTipWidth = DEFAULT_MAX_POPUP_WIDTH;
        }

        public InfoToolTip(string title, string toolTipText)
            : this()
        {
            Title = title;
            ToolTipText = toolTipText;
        }
        #endregion

        #region Properties
        public int ToolTipWidth
        {
            get { return m_tableLayoutPanel.MaximumSize.Width; }
            set
            {
                // Minimum and maximum widths are set to the same value, so the table's width is
                // fixed. A height of 0 leaves the height unconstrained, so with the default width
                // of 265 the text wraps and the height grows.
                m_tableLayoutPanel.MaximumSize =
                    m_tableLayoutPanel.MinimumSize = new Size(value, 0);
            }
        }

        public string Title
        {
            get { return m_labelTitle.Text; }
            set { m_labelTitle.Text = value; }
        }

        public string ToolTipText
        {
            get { return m_labelBody.Text; }
            set { m_labelBody.Text = value; }
        }

        public string Footer
        {
            get { return m_labelFooter.Text; }
            set { m_labelFooter.Text = value; }
        }

        public Image FooterImage
        {
            get { return m_pictureBox.Image; }
            set
            {
                m_pictureBox.Image = value;
                // A null image hides the icon. The visibility change reaches UpdatePadding through
                // the VisibleChanged handler, so the footer indent is recalculated.
                m_pictureBox.Visible = value != null;
            }
        }
        #endregion

        #region Function Override
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            if (m_renderer != null)
            {
                m_renderer.DrawBackground(e.Graphics, ClientRectangle);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Info, ClientRectangle);
                // The frame is one pixel smaller than the control so its right and bottom edges
                // land on the last visible pixel row and column.
                e.Graphics.DrawRectangle(SystemPens.WindowFrame,
                        new Rectangle(Point.Empty, new Size(Width - 1, Height - 1)));
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            SetClipRegion();
        }
        #endregion

        #region Helper Functions
        private void SetClipRegion()
        {
            // Without a renderer the control keeps its rectangular region.
            if (m_renderer == null)
                return;

            using (Graphics target = CreateGraphics())
            {
                // Shapes the window to the visual style's background outline, so any area the
                // theme treats as transparent is clipped away.
                Region = m_renderer.GetBackgroundRegion(target, ClientRectangle);
            }
        }
        #endregion

        #region Event Handler
        private void Label_TextChanged(object sender, EventArgs e)
        {
            UpdatePadding();
        }

        private void TableLayoutPanel_SizeChanged(object sender, EventArgs e)
        {
            // The extra pixel gives room for the fallback frame. For a table 265 wide, the control
            // is 266 wide and the frame's right edge sits at x 265, just outside the table.
            Size = new Size(m_tableLayoutPanel.Width + 1, m_tableLayoutPanel.Height + 1);
        }
        #endregion

        #region Private Helper Functions
        private void UpdatePadding()
        {
            // Trimming means text made only of whitespace counts as empty and hides its section.
            m_labelTitle.Visible = m_labelTitle.Text.Trim().Length != 0;
            m_labelBody.Visible = m_labelBody.Text.Trim().Length != 0;
            // The separator and footer are shown or hidden together, based only on whether the
            // footer text is empty.
            m_tableLayoutPanelFooter.Visible = m_labelSeparator.Visible = m_labelFooter.Text.Trim().Length != 0;

            // The body is indented by 8 on the left only under a visible title, and always gets 8
            // on the right.
            m_labelBody.Padding = new Padding(
                m_labelTitle.Visible ? DEFAULT_LEFT_INDENT : 0,
                m_labelBody.Padding.Top,
                DEFAULT_LEFT_INDENT,
                m_labelBody.Padding.Bottom);

            // The footer text is indented under a title only when no icon is present. An icon
            // already fills the first footer column.
            m_labelFooter.Padding = new Padding(
                m_labelTitle.Visible && (FooterImage == null) ? DEFAULT_LEFT_INDENT : 0,
                m_labelFooter.Padding.Top,
                m_labelFooter.Padding.Right,
                m_labelFooter.Padding.Bottom);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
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
            m_tableLayoutPanel = new TableLayoutPanel();
            m_labelTitle = new Label();
            m_labelBody = new Label();
            m_labelSeparator = new BevelControl();
            m_tableLayoutPanelFooter = new TableLayoutPanel();
            m_pictureBox = new PictureBox();
            m_labelFooter = new Label();
            m_tableLayoutPanel.SuspendLayout();
            m_tableLayoutPanelFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(m_pictureBox)).BeginInit();
            SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            m_tableLayoutPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            m_tableLayoutPanel.AutoSize = true;
            m_tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_tableLayoutPanel.BackColor = Color.Transparent;
            m_tableLayoutPanel.ColumnCount = 1;
            m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            m_tableLayoutPanel.Controls.Add(m_labelTitle, 0, 0);
            m_tableLayoutPanel.Controls.Add(m_labelBody, 0, 1);
            m_tableLayoutPanel.Controls.Add(m_labelSeparator, 0, 2);
            m_tableLayoutPanel.Controls.Add(m_tableLayoutPanelFooter, 0, 3);
            m_tableLayoutPanel.Location = new Point(0, 0);
            m_tableLayoutPanel.Margin = new Padding(0);
            m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            m_tableLayoutPanel.Padding = new Padding(3);
            m_tableLayoutPanel.RowCount = 4;
            m_tableLayoutPanel.RowStyles.Add(new RowStyle());
            m_tableLayoutPanel.RowStyles.Add(new RowStyle());
            m_tableLayoutPanel.RowStyles.Add(new RowStyle());
            m_tableLayoutPanel.RowStyles.Add(new RowStyle());
            m_tableLayoutPanel.Size = new Size(394, 78);
            m_tableLayoutPanel.TabIndex = 0;
            m_tableLayoutPanel.SizeChanged += new EventHandler(TableLayoutPanel_SizeChanged);
            // 
            // m_labelTitle
            // 
            m_labelTitle.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            m_labelTitle.AutoSize = true;
            m_labelTitle.Location = new Point(3, 3);
            m_labelTitle.Margin = new Padding(0);
            m_labelTitle.Name = "m_labelTitle";
            m_labelTitle.Padding = new Padding(0, 4, 0, 8);
            m_labelTitle.Size = new Size(388, 28);
            m_labelTitle.TabIndex = 0;
            m_labelTitle.Text = "";
            m_labelTitle.Visible = false;
            m_labelTitle.TextChanged += new EventHandler(Label_TextChanged);
            m_labelTitle.VisibleChanged += new EventHandler(Label_TextChanged);
            // 
            // m_labelBody
            // 
            m_labelBody.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            m_labelBody.AutoSize = true;
            m_labelBody.Location = new Point(3, 31);
            m_labelBody.Margin = new Padding(0);
            m_labelBody.Name = "m_labelBody";
            m_labelBody.Size = new Size(388, 15);
            m_labelBody.TabIndex = 1;
            m_labelBody.Text = "";
            m_labelBody.TextChanged += new EventHandler(Label_TextChanged);
            // 
            // m_labelSeparator
            // 
            m_labelSeparator.BackColor = Color.Transparent;
            m_labelSeparator.BevelStyle = BevelStyle.Lowered;
            m_labelSeparator.BevelType = BevelType.Box;
            m_labelSeparator.Dock = DockStyle.Fill;
            m_labelSeparator.HighlightColor = SystemColors.ButtonHighlight;
            m_labelSeparator.Location = new Point(3, 51);
            m_labelSeparator.Margin = new Padding(0, 5, 0, 0);
            m_labelSeparator.Name = "m_labelSeparator";
            m_labelSeparator.Padding = new Padding(3, 0, 3, 0);
            m_labelSeparator.ShadowColor = SystemColors.ButtonShadow;
            m_labelSeparator.Size = new Size(388, 2);
            m_labelSeparator.TabIndex = 3;
            m_labelSeparator.Visible = false;
            m_labelSeparator.VisibleChanged += new EventHandler(Label_TextChanged);
            // 
            // m_tableLayoutPanelFooter
            // 
            m_tableLayoutPanelFooter.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right));
            m_tableLayoutPanelFooter.AutoSize = true;
            m_tableLayoutPanelFooter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_tableLayoutPanelFooter.ColumnCount = 2;
            m_tableLayoutPanelFooter.ColumnStyles.Add(new ColumnStyle());
            m_tableLayoutPanelFooter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            m_tableLayoutPanelFooter.Controls.Add(m_pictureBox, 0, 0);
            m_tableLayoutPanelFooter.Controls.Add(m_labelFooter, 1, 0);
            m_tableLayoutPanelFooter.Location = new Point(3, 53);
            m_tableLayoutPanelFooter.Margin = new Padding(0);
            m_tableLayoutPanelFooter.Name = "m_tableLayoutPanelFooter";
            m_tableLayoutPanelFooter.RowCount = 1;
            m_tableLayoutPanelFooter.RowStyles.Add(new RowStyle());
            m_tableLayoutPanelFooter.Size = new Size(388, 22);
            m_tableLayoutPanelFooter.TabIndex = 3;
            m_tableLayoutPanelFooter.Visible = false;
            m_tableLayoutPanelFooter.VisibleChanged += new EventHandler(Label_TextChanged);
            // 
            // m_pictureBox
            // 
            m_pictureBox.Location = new Point(3, 3);
            m_pictureBox.Margin = new Padding(3, 6, 4, 0);
            m_pictureBox.Name = "m_pictureBox";
            m_pictureBox.Size = new Size(16, 16);
            m_pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            m_pictureBox.TabIndex = 0;
            m_pictureBox.TabStop = false;
            m_pictureBox.Visible = false;
            m_pictureBox.VisibleChanged += new EventHandler(Label_TextChanged);
            // 
            // m_labelFooter
            //
            m_labelFooter.AutoSize = true;
            m_labelFooter.Location = new Point(22, 0);
            m_labelFooter.Margin = new Padding(0);
            m_labelFooter.Name = "m_labelFooter";
            m_labelFooter.Padding = new Padding(0, 5, 0, 2);
            m_labelFooter.Size = new Size(0, 22);
            m_labelFooter.TabIndex = 1;
            m_labelFooter.TextChanged += new EventHandler(Label_TextChanged);
            // 
            // InfoToolTip
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(m_tableLayoutPanel);
            Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            Margin = new Padding(0);
            Name = "InfoToolTip";
            Size = new Size(394, 172);
            m_tableLayoutPanel.ResumeLayout(false);
            m_tableLayoutPanel.PerformLayout();
            m_tableLayoutPanelFooter.ResumeLayout(false);
            m_tableLayoutPanelFooter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(m_pictureBox)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
