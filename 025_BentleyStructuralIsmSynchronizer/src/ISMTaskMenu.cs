/*
 * Shows a small fixed tool window whose toolbar starts the synchronizer tasks. Each click handler
 * passes one SynchronizerUITask value to ExecuteAndReportFailures. That method gets a task object
 * from the factory returned by GetInstance, runs it, and shows any exception in a message box. The
 * constructor builds the controls first and then sets the icon, the caption and the help
 * registration.
 */
using System;
using System.Windows.Forms;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.SynchronizerUI
{
	/// <summary>
	/// Class that provides menu functionality for the ISM tasks.
	/// </summary>
	internal class IsmTaskMenu : Form
	{
		/// <summary>
		/// Constructor for the Task Menu.
		/// </summary>
		public IsmTaskMenu()
		{
			// Runs first because it applies the form's own resources, which may set a caption or
			// icon; the two assignments that follow then take precedence over those values.
			InitializeComponent();
			Icon = SynchronizerUiUtils.GetIsmIcon();

            // set the form's window caption
            Text = SynchronizerUiUtils.GetProductName ();

			// Links the form to the synchronizer help topic; the title-bar help button is turned
			// on in InitializeComponent.
			IsmHelpManager.RegisterForm(this, IsmHelpManager.Topic.SynchronizerForm);
		}

		/// <summary>
		/// Called when user executes the 'View' task by clicking on the 
		/// 'View' tool button.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void ViewTask_Click(Object sender,
		    EventArgs e)
		{
            ExecuteAndReportFailures(SynchronizerUITask.View);
		}

		/// <summary>
		/// Called when user executes the 'History' task by clicking on the 
		/// 'History' tool button.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void HistoryTask_Click(Object sender,
		    EventArgs e)
		{
            ExecuteAndReportFailures(SynchronizerUITask.History);
		}

        #region Publish
        /// <summary>
        /// Called when user executes the 'Publish' task by clicking on the 
        /// 'Publish' tool drop down button, and then clicking on the 'iModel' 
        /// drop down menu.
        /// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
        private void PublishIModelTask_Click(Object sender,
            EventArgs e)
        {
            ExecuteAndReportFailures(SynchronizerUITask.PublishIModel);
        }

		#endregion // Publish

		#region Import
		/// <summary>
		/// Called when user executes the 'Import' task by clicking on the 
		/// 'import' tool split button, and then clicking on the 'Ifc' 
		/// drop down menu.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void ImportIfcTask_Click(Object sender, 
			EventArgs e)
		{
            ExecuteAndReportFailures(SynchronizerUITask.ImportIfc);
		}
		#endregion // Import

		#region Export
		/// <summary>
		/// Called when user executes the 'Export' task by clicking on the 
		/// 'Export' tool split button, and then clicking on the 'Ifc' 
		/// drop down menu.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void ExportIfcTask_Click(Object sender,
			EventArgs e)
		{
            ExecuteAndReportFailures(SynchronizerUITask.ExportIfc);
		}
		#endregion // Export
       
        #region Edit
        /// <summary>
        /// Runs the Edit task when the Edit tool button is clicked, in the same way as the other
        /// handlers.
        /// </summary>
        private void EditTask_Click(Object sender,
            EventArgs e)
        {
            ExecuteAndReportFailures(SynchronizerUITask.Edit);
        }
        #endregion

		/// <summary>
		/// Helper function to execute a task and report exceptions.
		/// </summary>
		/// <param name="task">The task to be executed.</param>
		private void ExecuteAndReportFailures(SynchronizerUITask task)
		{
			// The try covers both the factory lookup and Execute, so a failure in either is shown
			// to the user and never leaves the click handler.
			try
			{
			    SynchronizerUITaskFactory factory = 
                    SynchronizerUITaskFactory.GetInstance();
                // The enum value chooses the task object. Execute is called synchronously, so this
                // handler does not return until the task finishes.
                factory.GetTask(task).Execute();
			}
			catch (Exception exc)
			{
                SynchronizerUiUtils.ShowExceptionMessageBox(exc);
            }
		}

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			// Components are released only on explicit disposal, not on the finalizer path.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates every item and suspends layout while resources and properties are applied. It
		/// then adds the items in toolbar order (View, History, Edit, separator, Publish, Import,
		/// Export) and resumes layout once.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IsmTaskMenu));
			this.m_tasksToolStrip = new System.Windows.Forms.ToolStrip();
			this.m_viewToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.m_historyToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_editToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_publishToolStripButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.imodelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_importToolStripButton = new System.Windows.Forms.ToolStripSplitButton();
            this.m_ifcImportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_exportToolStripButton = new System.Windows.Forms.ToolStripSplitButton();
			this.m_ifcExportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_tasksToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tasksToolStrip
			// 
            resources.ApplyResources(this.m_tasksToolStrip, "m_tasksToolStrip");
			this.m_tasksToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_viewToolStripButton,
            this.m_historyToolStripButton,
            this.m_editToolStripButton,
            this.toolStripSeparator1,
            this.m_publishToolStripButton,
            this.m_importToolStripButton,
            this.m_exportToolStripButton});
			this.m_tasksToolStrip.Name = "m_tasksToolStrip";
			// 
			// m_viewToolStripButton
			// 
			this.m_viewToolStripButton.Image = global::Bentley.Structural.Ism.SynchronizerUI.Resources.View;
            resources.ApplyResources(this.m_viewToolStripButton, "m_viewToolStripButton");
            this.m_viewToolStripButton.Margin = new System.Windows.Forms.Padding(2);
			this.m_viewToolStripButton.Name = "m_viewToolStripButton";
			this.m_viewToolStripButton.Click += new System.EventHandler(this.ViewTask_Click);
			// 
			// m_historyToolStripButton
			// 
			this.m_historyToolStripButton.Image = global::Bentley.Structural.Ism.SynchronizerUI.Resources.History;
            resources.ApplyResources(this.m_historyToolStripButton, "m_historyToolStripButton");
            this.m_historyToolStripButton.Margin = new System.Windows.Forms.Padding(2);
			this.m_historyToolStripButton.Name = "m_historyToolStripButton";
			this.m_historyToolStripButton.Click += new System.EventHandler(this.HistoryTask_Click);
			// 
            // m_editToolStripButton
			// 
            this.m_editToolStripButton.Image = global::Bentley.Structural.Ism.SynchronizerUI.Resources.Edit;
            resources.ApplyResources(this.m_editToolStripButton, "m_editToolStripButton");
            this.m_editToolStripButton.Margin = new System.Windows.Forms.Padding(2);
            this.m_editToolStripButton.Name = "m_editToolStripButton";
            this.m_editToolStripButton.Click += new System.EventHandler(this.EditTask_Click);
			// 
            // toolStripSeparator1
			// 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
            // m_publishToolStripButton
			// 
            this.m_publishToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.imodelToolStripMenuItem});
            this.m_publishToolStripButton.Image = global::Bentley.Structural.Ism.SynchronizerUI.Resources.Publish;
            resources.ApplyResources(this.m_publishToolStripButton, "m_publishToolStripButton");
            this.m_publishToolStripButton.Margin = new System.Windows.Forms.Padding(2);
            this.m_publishToolStripButton.Name = "m_publishToolStripButton";
			// 
            // imodelToolStripMenuItem
			// 
            this.imodelToolStripMenuItem.Name = "imodelToolStripMenuItem";
            resources.ApplyResources(this.imodelToolStripMenuItem, "imodelToolStripMenuItem");
            this.imodelToolStripMenuItem.Click += new System.EventHandler(this.PublishIModelTask_Click);
			// 
			// m_importToolStripButton
			// 
			this.m_importToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ifcImportToolStripMenuItem});
			this.m_importToolStripButton.Image = global::Bentley.Structural.Ism.SynchronizerUI.Resources.Import;
			resources.ApplyResources(this.m_importToolStripButton, "m_importToolStripButton");
            this.m_importToolStripButton.Margin = new System.Windows.Forms.Padding(2);
			this.m_importToolStripButton.Name = "m_importToolStripButton";
			// 
            // m_ifcImportToolStripMenuItem
			// 
            this.m_ifcImportToolStripMenuItem.Name = "m_ifcImportToolStripMenuItem";
            resources.ApplyResources(this.m_ifcImportToolStripMenuItem, "m_ifcImportToolStripMenuItem");
            this.m_ifcImportToolStripMenuItem.Click += new System.EventHandler(this.ImportIfcTask_Click);
			// 
			// m_exportToolStripButton
			// 
			this.m_exportToolStripButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ifcExportToolStripMenuItem});
			this.m_exportToolStripButton.Image = global::Bentley.Structural.Ism.SynchronizerUI.Resources.Export;
			resources.ApplyResources(this.m_exportToolStripButton, "m_exportToolStripButton");
            this.m_exportToolStripButton.Margin = new System.Windows.Forms.Padding(2);
			this.m_exportToolStripButton.Name = "m_exportToolStripButton";
			// 
			// m_ifcExportToolStripMenuItem
			// 
			this.m_ifcExportToolStripMenuItem.Name = "m_ifcExportToolStripMenuItem";
			resources.ApplyResources(this.m_ifcExportToolStripMenuItem, "m_ifcExportToolStripMenuItem");
			this.m_ifcExportToolStripMenuItem.Click += new System.EventHandler(this.ExportIfcTask_Click);
			// 
			// IsmTaskMenu
			// 
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tasksToolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IsmTaskMenu";
			this.m_tasksToolStrip.ResumeLayout(false);
			this.m_tasksToolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip m_tasksToolStrip;
        private System.Windows.Forms.ToolStripButton m_viewToolStripButton;
        private System.Windows.Forms.ToolStripButton m_historyToolStripButton;
        /// <summary>
        /// A split button with no Click handler of its own, so only its Ifc menu item starts an
        /// import; the export button below works the same way.
        /// </summary>
        private System.Windows.Forms.ToolStripSplitButton m_importToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem m_ifcImportToolStripMenuItem;
        private System.Windows.Forms.ToolStripSplitButton m_exportToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem m_ifcExportToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton m_editToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		/// <summary>
		/// A drop-down button: clicking it only opens its menu, and the iModel item starts the
		/// publish task.
		/// </summary>
		private System.Windows.Forms.ToolStripDropDownButton m_publishToolStripButton;
		private System.Windows.Forms.ToolStripMenuItem imodelToolStripMenuItem;
	}
}
