namespace Bentley.EC.Controls
{
	partial class SelectRepositoryConnectionForm
	{
		/// <summary>
        /// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        #region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

        #endregion

        #region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectRepositoryConnectionForm));
            this.m_buttonOk = new System.Windows.Forms.Button();
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.m_linkLabel = new System.Windows.Forms.LinkLabel();
            this.m_treeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // m_buttonOk
            // 
            resources.ApplyResources(this.m_buttonOk, "m_buttonOk");
            this.m_buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_buttonOk.Name = "m_buttonOk";
            this.m_buttonOk.UseVisualStyleBackColor = true;
            // 
            // m_buttonCancel
            // 
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            // 
            // m_linkLabel
            // 
            resources.ApplyResources(this.m_linkLabel, "m_linkLabel");
            this.m_linkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.m_linkLabel.Name = "m_linkLabel";
            this.m_linkLabel.TabStop = true;
            this.m_linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // m_treeView
            // 
            resources.ApplyResources(this.m_treeView, "m_treeView");
            this.m_treeView.FullRowSelect = true;
            this.m_treeView.HideSelection = false;
            this.m_treeView.ItemHeight = 16;
            this.m_treeView.Name = "m_treeView";
            this.m_treeView.ShowLines = false;
            this.m_treeView.ShowRootLines = false;
            this.m_treeView.Sorted = true;
            this.m_treeView.DoubleClick += new System.EventHandler(this.list_DoubleClick);
            this.m_treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.list_AfterSelect);
            // 
            // SelectRepositoryConnectionForm
            // 
            this.AcceptButton = this.m_buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_buttonCancel;
            this.Controls.Add(this.m_buttonOk);
            this.Controls.Add(this.m_buttonCancel);
            this.Controls.Add(this.m_linkLabel);
            this.Controls.Add(this.m_treeView);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectRepositoryConnectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.Form_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
		}

        #endregion

        private System.Windows.Forms.Button m_buttonOk;
        private System.Windows.Forms.Button m_buttonCancel;
		private System.Windows.Forms.TreeView m_treeView;
		private System.Windows.Forms.LinkLabel m_linkLabel;
	}
}
