/*
 * User control made of a gradient panel that holds a link label and a picture box, plus two plain
 * labels, with most of their layout and text applied from resources. Callers set the caption
 * through Text or the exposed LinkLabel, and the icon through Image, which turns white pixels
 * transparent. Whenever the caption text changes after construction, the label and the whole
 * control grow by however much taller the wrapped text measures than the label; neither ever
 * shrinks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    internal class HeaderPanel : System.Windows.Forms.UserControl
        {
        private System.ComponentModel.IContainer components;
        private GradientPanel m_gradientPanel;
        private System.Windows.Forms.LinkLabel m_label;
        private System.Windows.Forms.PictureBox m_pictureBox;
        private System.Windows.Forms.Label m_label1;
        private System.Windows.Forms.Label m_label2;

        public HeaderPanel ()
            {
            InitializeComponent ();
            }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose (bool disposing)
            {
            // Child controls in Controls are disposed by the base call; components is disposed
            // only when it was created.
            if (disposing && (components != null))
                {
                components.Dispose ();
                }

            base.Dispose (disposing);
            }

        #region Component Designer generated code

        private void InitializeComponent ()
            {
            // Sizes, positions and texts are not set in code here but applied by ApplyResources
            // from the entries named after each field.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (HeaderPanel));
            this.m_gradientPanel = new GradientPanel ();
            this.m_label = new System.Windows.Forms.LinkLabel ();
            this.m_pictureBox = new System.Windows.Forms.PictureBox ();
            this.m_label1 = new System.Windows.Forms.Label ();
            this.m_label2 = new System.Windows.Forms.Label ();
            // Layout is suspended on both containers while the children are configured, then
            // resumed at the end without forcing a layout pass.
            this.m_gradientPanel.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).BeginInit ();
            this.SuspendLayout ();
            //
            // m_gradientPanel
            //
            this.m_gradientPanel.Controls.Add (this.m_label);
            this.m_gradientPanel.Controls.Add (this.m_pictureBox);
            resources.ApplyResources (this.m_gradientPanel, "m_gradientPanel");
            this.m_gradientPanel.GradientAngle = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.m_gradientPanel.GradientEndColor = System.Drawing.SystemColors.Control;
            this.m_gradientPanel.GradientStartColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_gradientPanel.HorizontalFillPercent = 100F;
            this.m_gradientPanel.Name = "m_gradientPanel";
            this.m_gradientPanel.VerticalFillPercent = 100F;
            //
            // m_label
            //
            resources.ApplyResources (this.m_label, "m_label");
            this.m_label.BackColor = System.Drawing.Color.Transparent;
            // Keeps the label at least 31 pixels tall; the TextChanged handler can only raise its
            // height above that.
            this.m_label.MinimumSize = new System.Drawing.Size (0, 31);
            this.m_label.Name = "m_label";
            // The handler is attached after ApplyResources, so the text loaded from resources does
            // not trigger a resize; only later changes do.
            this.m_label.TextChanged += new System.EventHandler (this.m_label_TextChanged);
            //
            // m_pictureBox
            //
            resources.ApplyResources (this.m_pictureBox, "m_pictureBox");
            this.m_pictureBox.BackColor = System.Drawing.Color.Transparent;
            this.m_pictureBox.Name = "m_pictureBox";
            this.m_pictureBox.TabStop = false;
            //
            // m_label1
            //
            this.m_label1.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources (this.m_label1, "m_label1");
            this.m_label1.Name = "m_label1";
            //
            // m_label2
            //
            this.m_label2.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources (this.m_label2, "m_label2");
            this.m_label2.Name = "m_label2";
            //
            // HeaderPanel
            //
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add (this.m_gradientPanel);
            this.Controls.Add (this.m_label1);
            this.Controls.Add (this.m_label2);
            this.Name = "HeaderPanel";
            this.m_gradientPanel.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).EndInit ();
            this.ResumeLayout (false);
            }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the inner label itself, and Content serialization makes the designer save that
        /// label's own properties.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Content),
    System.ComponentModel.Localizable (true),
    System.ComponentModel.Browsable (true)]
        public LinkLabel LinkLabel
            {
            get { return this.m_label; }
            }

        public Image Image
            {
            get { return this.m_pictureBox.Image; }
            set
                {
                // Set the image & make its background transparent
                this.m_pictureBox.Image = value;
                // The value must be a Bitmap, since it is cast to one; MakeTransparent changes
                // that bitmap object itself, not a copy.
                if (this.m_pictureBox.Image != null)
                    ((Bitmap)this.m_pictureBox.Image).MakeTransparent (Color.White);
                }
            }

        /// <summary>
        /// Has the same name as the inherited Text, so it hides rather than overrides it: code
        /// holding a Control reference reads the user control's own text, not the label's.
        /// </summary>
        [System.ComponentModel.Browsable (true),
    System.ComponentModel.Localizable (true)]
        public string Text
            {
            get { return this.m_label.Text; }
            set { this.m_label.Text = value; }
            }

        #endregion

        #region Event handlers

        private void m_label_TextChanged (object sender, System.EventArgs e)
            {
            // resize the size of the label whenever its text is modified
            using (System.Drawing.Graphics g = this.CreateGraphics ())
                {
                // The text is measured wrapped at the label's current width, so only the height
                // can grow.
                SizeF size = g.MeasureString (m_label.Text, m_label.Font, m_label.Width);
                // Example: a 31-pixel label whose text measures 44.2 gives w = 45 and diff = 14,
                // so the label becomes 45 and the control grows by 14.
                int w = (int)Math.Ceiling (size.Height);

                // Text that needs no more height than the label already has leaves both sizes
                // unchanged, so shortening the text never shrinks the control.
                if (w > m_label.Height)
                    {
                    int diff = w - m_label.Height;

                    m_label.Height = w;
                    this.Height += diff;
                    }
                }
            }
        #endregion
        }
    }
