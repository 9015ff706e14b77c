namespace Bentley.Structural.Ism.Engine
{
	partial class LevelDisplayForm
	{
		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LevelDisplayForm));
			this.m_allLevelsOnButton = new System.Windows.Forms.Button();
			this.m_allLevelsOffButton = new System.Windows.Forms.Button();
			this.m_closeButton = new System.Windows.Forms.Button();
			this.m_applyButton = new System.Windows.Forms.Button();
			this.m_levelsTreeViewContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_expandAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_collapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_levelsTreeView = new CustomTreeView();
			this.m_levelsTreeViewContextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_allLevelsOnButton
			// 
			resources.ApplyResources(this.m_allLevelsOnButton, "m_allLevelsOnButton");
			this.m_allLevelsOnButton.Name = "m_allLevelsOnButton";
			this.m_allLevelsOnButton.UseVisualStyleBackColor = true;
			this.m_allLevelsOnButton.Click += new System.EventHandler(this.m_allLevelsOnButton_Click);
			// 
			// m_allLevelsOffButton
			// 
			resources.ApplyResources(this.m_allLevelsOffButton, "m_allLevelsOffButton");
			this.m_allLevelsOffButton.Name = "m_allLevelsOffButton";
			this.m_allLevelsOffButton.UseVisualStyleBackColor = true;
			this.m_allLevelsOffButton.Click += new System.EventHandler(this.m_allLevelsOffButton_Click);
			// 
			// m_closeButton
			// 
			resources.ApplyResources(this.m_closeButton, "m_closeButton");
			this.m_closeButton.Name = "m_closeButton";
			this.m_closeButton.UseVisualStyleBackColor = true;
			this.m_closeButton.Click += new System.EventHandler(this.m_closeButton_Click);
			// 
			// m_applyButton
			// 
			resources.ApplyResources(this.m_applyButton, "m_applyButton");
			this.m_applyButton.Name = "m_applyButton";
			this.m_applyButton.UseVisualStyleBackColor = true;
			this.m_applyButton.Click += new System.EventHandler(this.m_applyButton_Click);
			// 
			// m_levelsTreeViewContextMenu
			// 
			this.m_levelsTreeViewContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.m_expandAllToolStripMenuItem,
			this.m_collapseAllToolStripMenuItem});
			this.m_levelsTreeViewContextMenu.Name = "m_levelsTreeViewContextMenu";
			resources.ApplyResources(this.m_levelsTreeViewContextMenu, "m_levelsTreeViewContextMenu");
			// 
			// m_expandAllToolStripMenuItem
			// 
			this.m_expandAllToolStripMenuItem.Name = "m_expandAllToolStripMenuItem";
			resources.ApplyResources(this.m_expandAllToolStripMenuItem, "m_expandAllToolStripMenuItem");
			this.m_expandAllToolStripMenuItem.Click += new System.EventHandler(this.m_expandAllToolStripMenuItem_Click);
			// 
			// m_collapseAllToolStripMenuItem
			// 
			this.m_collapseAllToolStripMenuItem.Name = "m_collapseAllToolStripMenuItem";
			resources.ApplyResources(this.m_collapseAllToolStripMenuItem, "m_collapseAllToolStripMenuItem");
			this.m_collapseAllToolStripMenuItem.Click += new System.EventHandler(this.m_collapseAllToolStripMenuItem_Click);
			// 
			// m_levelsTreeView
			// 
			resources.ApplyResources(this.m_levelsTreeView, "m_levelsTreeView");
			this.m_levelsTreeView.CheckBoxes = true;
			this.m_levelsTreeView.ContextMenuStrip = this.m_levelsTreeViewContextMenu;
			this.m_levelsTreeView.Name = "m_levelsTreeView";
			this.m_levelsTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_levelsTreeView_AfterCheck);
			// 
			// LevelDisplayForm
			// 
			this.AcceptButton = this.m_closeButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_levelsTreeView);
			this.Controls.Add(this.m_applyButton);
			this.Controls.Add(this.m_closeButton);
			this.Controls.Add(this.m_allLevelsOffButton);
			this.Controls.Add(this.m_allLevelsOnButton);
			this.Name = "LevelDisplayForm";
			this.Load += new System.EventHandler(this.LevelDisplayForm_Load);
			this.m_levelsTreeViewContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button m_allLevelsOnButton;
		private System.Windows.Forms.Button m_allLevelsOffButton;
		private System.Windows.Forms.Button m_closeButton;
		private System.Windows.Forms.Button m_applyButton;
		private CustomTreeView m_levelsTreeView;
		private System.Windows.Forms.ContextMenuStrip m_levelsTreeViewContextMenu;
		private System.Windows.Forms.ToolStripMenuItem m_expandAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem m_collapseAllToolStripMenuItem;
	}
}
