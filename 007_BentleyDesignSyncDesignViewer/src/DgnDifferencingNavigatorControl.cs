/*
 * Splits a user control into a left panel for a differencing control and a right panel for a DGN
 * navigator, with a splitter between them. Initialize creates both child controls, the
 * differencing one through DesignViewerHelper, which builds the registered type or falls back to
 * DifferencingControl2. Neither child is placed on screen until its visibility property is set to
 * true. The two visibility setters add or remove the inner control, its outer panel and the shared
 * splitter, and change panel1's docking so the remaining pane fills the space. Setting either
 * visibility while its child field is null throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Bentley.DesignSync.DesignViewer.Support;
using Bentley.DesignSync.Controls;
using Bentley.DgnNavigator;

namespace Bentley.DesignSync.DesignViewer
{
    /// <summary>
    /// Hosting control for a DifferencingControl and an DgnNavigatorControl.
    /// </summary>
    public class DgnDifferencingNavigatorControl : UserControl
    {
        private DgnNavigatorControl m_dgnNavigatorControl;
        private IDifferencingControlBase m_differencingControl;
        /// <summary>
        /// These flags record only the last value assigned through the visibility properties. They
        /// start false even though the designer layout shows all three containers, and they stay
        /// unchanged when a setter throws.
        /// </summary>
        private bool m_isNavigatorControlVisible;
        private bool m_isDifferencingControlVisible;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Both panes share this splitter. Showing either pane adds it, and hiding either pane
        /// removes it.
        /// </summary>
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel2;

        /// <summary>
        /// Constructor
        /// </summary>
        public DgnDifferencingNavigatorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Intialize
        /// </summary>
        public void Initialize()
        {
            // Initialize must run before either visibility property is set to true; otherwise
            // those setters find a null field and throw.
            m_differencingControl = DesignViewerHelper.CreateDifferencingControl(true);

            m_dgnNavigatorControl = new DgnNavigatorControl(false, true);
        }

        private void DgnDifferencingNavigatorControl_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The DifferencingNavigatorControlSplitter property is used to get the Splitter separating DifferencingControl and NavigatorControl.
        /// </summary>
        public Splitter DifferencingNavigatorControlSplitter
        {
            get
            {
                return this.splitter1;
            }
        }

        /// <summary>
        /// The NavigatorControl property is used to set/get the NavigatorControl object.
        /// </summary>
        public DgnNavigatorControl NavigatorControl
        {
            get { return m_dgnNavigatorControl; }
            // The visibility setters use whatever object this field holds when they run, so assign
            // a replacement before showing the pane. This setter does not remove a previously
            // hosted navigator from panel2.
            set { m_dgnNavigatorControl = value; }
        }

        /// <summary>
        /// The DiffControl Property is used to set/get the DifferencingControl object.
        /// </summary>
        public IDifferencingControlBase DiffControl
        {
            get { return m_differencingControl; }
            set { m_differencingControl = value; }
        }

        /// <summary>
        /// The VisibleNavigatorControl property is used to toggle the NavigatorControl visibility.
        /// </summary>
        public bool VisibleNavigatorControl
        {
            get { return this.m_isNavigatorControlVisible; }
            set
            {
                if (false == value)
                {
                    if (null == this.m_dgnNavigatorControl)
                        throw Bentley.Exceptions.ThrowingPolicy.Apply (new System.InvalidOperationException ("DgnNavigatorControl object is null"));

                    // Hiding takes the navigator out of panel2, then removes panel2 and the
                    // splitter from this control, and lets panel1 fill the whole area.
                    if (this.panel2.Controls.Contains (this.m_dgnNavigatorControl))
                        this.panel2.Controls.Remove (this.m_dgnNavigatorControl);

                    if (this.Controls.Contains (this.panel2))
                    {
                        this.Controls.Remove (splitter1);
                        this.Controls.Remove (this.panel2);
                    }

                    if (this.Controls.Contains (panel1))
                    {
                        this.panel1.Dock = DockStyle.Fill;
                    }
                }
                else
                {
                    if (null == this.m_dgnNavigatorControl)
                        throw Bentley.Exceptions.ThrowingPolicy.Apply (new System.InvalidOperationException ("DgnNavigatorControl object is null"));

                    if (false == this.Controls.Contains (this.panel2))
                    {
                        this.Controls.Add (splitter1);
                        this.Controls.Add (this.panel2);
                        // Bringing the splitter and then panel2 to the front puts them ahead of
                        // panel1 in z-order. WinForms docks from the back, so panel1 takes the
                        // left edge, the splitter sits beside it, and panel2 fills the rest.
                        this.splitter1.BringToFront ();
                        this.panel2.BringToFront ();
                        this.panel1.Dock = DockStyle.Left;
                    }

                    if (false == this.panel2.Controls.Contains (this.m_dgnNavigatorControl))
                    {
                        this.panel2.Controls.Add (this.m_dgnNavigatorControl);
                        // Markup is switched off each time the navigator is added to panel2.
                        this.m_dgnNavigatorControl.MarkupEnabled = false;
                        this.m_dgnNavigatorControl.Dock = DockStyle.Fill;
                    }
                }

                this.m_isNavigatorControlVisible = value;
            }
        }

        /// <summary>
        /// The VisibleDifferencingControl is used to toggle the DifferencingControl visibility.
        /// </summary>
        public bool VisibleDifferencingControl
        {
            get { return this.m_isDifferencingControlVisible; }
            set
            {
                if (true == value)
                {
                    if (null == this.m_differencingControl)
                        throw Bentley.Exceptions.ThrowingPolicy.Apply (new System.InvalidOperationException ("DifferencingControl object is null"));

                    // This re-adds panel1 and the splitter but leaves panel1's Dock unchanged, so
                    // if the navigator was hidden earlier, panel1 is still set to Fill.
                    if (false == this.Controls.Contains (this.panel1))
                    {
                        this.Controls.Add (panel1);
                        this.Controls.Add (splitter1);
                    }

                    // The cast requires the differencing implementation to derive from Control;
                    // otherwise it raises an InvalidCastException here.
                    if (false == this.panel1.Controls.Contains ((Control)this.m_differencingControl))
                    {
                        this.panel1.Controls.Add ((Control)this.m_differencingControl);
                        ((Control)this.m_differencingControl).Dock = DockStyle.Fill;
                    }
                }
                else
                {
                    if (null == this.m_differencingControl)
                        throw Bentley.Exceptions.ThrowingPolicy.Apply (new System.InvalidOperationException ("DifferencingControl object is null"));

                    if (this.panel1.Controls.Contains ((Control)this.m_differencingControl))
                        this.panel1.Controls.Remove ((Control)this.m_differencingControl);

                    // Unlike hiding the navigator, this path does not change panel2's dock, which
                    // stays Fill and takes over the freed space.
                    if (this.Controls.Contains (this.panel1))
                    {
                        this.Controls.Remove (this.panel1);
                        this.Controls.Remove (this.splitter1);
                    }
                }

                this.m_isDifferencingControlVisible = value;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call runs even when components is null, and it disposes the child controls
            // that are currently in Controls.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel2 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 599);
            this.panel1.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(200, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 599);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(203, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(653, 599);
            this.panel2.TabIndex = 2;
            // 
            // DgnDifferencingNavigatorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel1);
            this.Name = "DgnDifferencingNavigatorControl";
            this.Size = new System.Drawing.Size(856, 599);
            this.Load += new System.EventHandler(this.DgnDifferencingNavigatorControl_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
