using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Bentley.RSS.Common.Support;

namespace Bentley.RSS.Common
{
    /// <summary>
    /// RSS settings form.
    /// </summary>
    public class RssSettingsForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The settings controls hosted by the form.
        /// </summary>
        private RssSettingsControls rssSettingsControls;

        #region Constructors

        /// <summary>
        /// Thif is the default constructor.
        /// </summary>
        public RssSettingsForm()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Event Handlers

        /// <summary>
        /// Subscribe the load event of the form.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void RssSettingsForm_Load(object sender, EventArgs e)
        {
            // The icon handle comes from a 16 by 16 bitmap named "RssSettings"; GetHicon returns
            // an unmanaged handle that Icon.FromHandle does not take ownership of.
            Icon = System.Drawing.Icon.FromHandle(BentleyRSSResourceManager.GetIconBitmapByName("RssSettings", new Size(16, 16)).GetHicon());
            // Initialize runs on Load rather than in the constructor, so the hosted controls are
            // filled only once the form is about to be shown.
            rssSettingsControls.Initialize ();
        }

        /// <summary>
        /// Subscribe the CloseButtonClicked event to close the form.
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void rssSettingsControls1_CloseButtonClicked(object sender, EventArgs e)
        {
            // Raised by the hosted controls when their close button is pressed; closing here ends
            // the dialog.
            Close();
        }
        #endregion Event Handlers

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only the container created by the designer is disposed here; the hosted controls are
            // released by the base form through its Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RssSettingsForm));
            this.rssSettingsControls = new Bentley.RSS.Common.RssSettingsControls();
            this.SuspendLayout();
            // 
            // rssSettingsControls
            // 
            this.rssSettingsControls.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.rssSettingsControls, "rssSettingsControls");
            this.rssSettingsControls.Name = "rssSettingsControls";
            this.rssSettingsControls.CloseButtonClicked += new System.EventHandler(this.rssSettingsControls1_CloseButtonClicked);
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rssSettingsControls);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RssSettingsForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.RssSettingsForm_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
