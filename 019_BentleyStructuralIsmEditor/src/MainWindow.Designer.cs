namespace Bentley.Structural.Ism.Editor
{
    partial class MainWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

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
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.m_statusStrip = new System.Windows.Forms.StatusStrip();
            this.m_toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_mainMenu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_newMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_saveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_updateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_updateOtherMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_openFsrMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_saveToFsrMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_exportIfcMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.m_exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_addObjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_deleteObjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_addSpecialMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.m_addCustomPropertyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nodesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_fixNodesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_addMissingNodesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_removeBadNodesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_removeAllNodesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_simplifyNodePlanesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_alignNodesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.m_alignMemberNodesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.unitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_siUnitsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_metricUnitsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_imperialUnitsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_viewOpenRepositoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_designHistoryOpenRepositoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_checkStandardsOpenRepositoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.m_viewRepositoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_designHistoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_checkStandardsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_customDataMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_manualMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_addObjectButton = new System.Windows.Forms.ToolStripButton();
            this.m_deleteObjectButton = new System.Windows.Forms.ToolStripButton();
            this.m_topSplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_topContentsList = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.m_topPropertyTable = new System.Windows.Forms.DataGridView();
            this.m_horizontalSplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_bottomSplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_bottomContentsList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.m_bottomPropertyTable = new System.Windows.Forms.DataGridView();
            this.m_statusStrip.SuspendLayout();
            this.m_mainMenu.SuspendLayout();
            this.m_toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_topSplitContainer)).BeginInit();
            this.m_topSplitContainer.Panel1.SuspendLayout();
            this.m_topSplitContainer.Panel2.SuspendLayout();
            this.m_topSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_topPropertyTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_horizontalSplitContainer)).BeginInit();
            this.m_horizontalSplitContainer.Panel1.SuspendLayout();
            this.m_horizontalSplitContainer.Panel2.SuspendLayout();
            this.m_horizontalSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_bottomSplitContainer)).BeginInit();
            this.m_bottomSplitContainer.Panel1.SuspendLayout();
            this.m_bottomSplitContainer.Panel2.SuspendLayout();
            this.m_bottomSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_bottomPropertyTable)).BeginInit();
            this.SuspendLayout();
            // 
            // m_statusStrip
            // 
            this.m_statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripStatusLabel});
            resources.ApplyResources(this.m_statusStrip, "m_statusStrip");
            this.m_statusStrip.Name = "m_statusStrip";
            // 
            // m_toolStripStatusLabel
            // 
            this.m_toolStripStatusLabel.Name = "m_toolStripStatusLabel";
            resources.ApplyResources(this.m_toolStripStatusLabel, "m_toolStripStatusLabel");
            // 
            // m_mainMenu
            // 
            this.m_mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.nodesToolStripMenuItem,
            this.unitsToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.m_mainMenu, "m_mainMenu");
            this.m_mainMenu.Name = "m_mainMenu";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_newMenuItem,
            this.m_openMenuItem,
            this.m_saveMenuItem,
            this.m_saveAsMenuItem,
            this.toolStripSeparator3,
            this.m_updateMenuItem,
            this.m_updateOtherMenuItem,
            this.toolStripSeparator4,
            this.m_openFsrMenuItem,
            this.m_saveToFsrMenuItem,
            this.toolStripSeparator1,
            this.m_exportIfcMenuItem,
            this.toolStripSeparator9,
            this.m_exitMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // m_newMenuItem
            // 
            this.m_newMenuItem.Name = "m_newMenuItem";
            resources.ApplyResources(this.m_newMenuItem, "m_newMenuItem");
            this.m_newMenuItem.Click += new System.EventHandler(this.NewMenuItem_Click);
            // 
            // m_openMenuItem
            // 
            this.m_openMenuItem.Name = "m_openMenuItem";
            resources.ApplyResources(this.m_openMenuItem, "m_openMenuItem");
            this.m_openMenuItem.Click += new System.EventHandler(this.OpenMenuItem_Click);
            // 
            // m_saveMenuItem
            // 
            this.m_saveMenuItem.Name = "m_saveMenuItem";
            resources.ApplyResources(this.m_saveMenuItem, "m_saveMenuItem");
            this.m_saveMenuItem.Click += new System.EventHandler(this.SaveMenuItem_Click);
            // 
            // m_saveAsMenuItem
            // 
            this.m_saveAsMenuItem.Name = "m_saveAsMenuItem";
            resources.ApplyResources(this.m_saveAsMenuItem, "m_saveAsMenuItem");
            this.m_saveAsMenuItem.Click += new System.EventHandler(this.SaveAsMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // m_updateMenuItem
            // 
            this.m_updateMenuItem.Name = "m_updateMenuItem";
            resources.ApplyResources(this.m_updateMenuItem, "m_updateMenuItem");
            this.m_updateMenuItem.Click += new System.EventHandler(this.UpdateMenuItem_Click);
            // 
            // m_updateOtherMenuItem
            // 
            this.m_updateOtherMenuItem.Name = "m_updateOtherMenuItem";
            resources.ApplyResources(this.m_updateOtherMenuItem, "m_updateOtherMenuItem");
            this.m_updateOtherMenuItem.Click += new System.EventHandler(this.UpdateOtherMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // m_openFsrMenuItem
            // 
            this.m_openFsrMenuItem.Name = "m_openFsrMenuItem";
            resources.ApplyResources(this.m_openFsrMenuItem, "m_openFsrMenuItem");
            this.m_openFsrMenuItem.Click += new System.EventHandler(this.OpenFrsMenuItem_Click);
            // 
            // m_saveToFsrMenuItem
            // 
            this.m_saveToFsrMenuItem.Name = "m_saveToFsrMenuItem";
            resources.ApplyResources(this.m_saveToFsrMenuItem, "m_saveToFsrMenuItem");
            this.m_saveToFsrMenuItem.Click += new System.EventHandler(this.SaveFsrMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // m_exportIfcMenuItem
            // 
            this.m_exportIfcMenuItem.Name = "m_exportIfcMenuItem";
            resources.ApplyResources(this.m_exportIfcMenuItem, "m_exportIfcMenuItem");
            this.m_exportIfcMenuItem.Click += new System.EventHandler(this.ExportIfcMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // m_exitMenuItem
            // 
            this.m_exitMenuItem.Name = "m_exitMenuItem";
            resources.ApplyResources(this.m_exitMenuItem, "m_exitMenuItem");
            this.m_exitMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_addObjectMenuItem,
            this.m_deleteObjectMenuItem,
            this.toolStripSeparator2,
            this.m_addSpecialMenuItem,
            this.toolStripSeparator6,
            this.m_addCustomPropertyMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            // 
            // m_addObjectMenuItem
            // 
            this.m_addObjectMenuItem.Image = global::Bentley.Structural.Ism.Editor.Properties.Resources.added;
            this.m_addObjectMenuItem.Name = "m_addObjectMenuItem";
            resources.ApplyResources(this.m_addObjectMenuItem, "m_addObjectMenuItem");
            this.m_addObjectMenuItem.Click += new System.EventHandler(this.AddObject_Click);
            // 
            // m_deleteObjectMenuItem
            // 
            this.m_deleteObjectMenuItem.Image = global::Bentley.Structural.Ism.Editor.Properties.Resources.deleted;
            this.m_deleteObjectMenuItem.Name = "m_deleteObjectMenuItem";
            resources.ApplyResources(this.m_deleteObjectMenuItem, "m_deleteObjectMenuItem");
            this.m_deleteObjectMenuItem.Click += new System.EventHandler(this.DeleteObject_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // m_addSpecialMenuItem
            // 
            this.m_addSpecialMenuItem.Name = "m_addSpecialMenuItem";
            resources.ApplyResources(this.m_addSpecialMenuItem, "m_addSpecialMenuItem");
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // m_addCustomPropertyMenuItem
            // 
            this.m_addCustomPropertyMenuItem.Name = "m_addCustomPropertyMenuItem";
            resources.ApplyResources(this.m_addCustomPropertyMenuItem, "m_addCustomPropertyMenuItem");
            this.m_addCustomPropertyMenuItem.Click += new System.EventHandler(this.AddCustomProperty_Click);
            // 
            // nodesToolStripMenuItem
            // 
            this.nodesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_fixNodesMenuItem,
            this.m_addMissingNodesMenuItem,
            this.m_removeBadNodesMenuItem,
            this.m_removeAllNodesMenuItem,
            this.m_simplifyNodePlanesMenuItem,
            this.m_alignNodesMenuItem,
            this.toolStripSeparator8,
            this.m_alignMemberNodesMenuItem,
            this.toolStripSeparator7});
            this.nodesToolStripMenuItem.Name = "nodesToolStripMenuItem";
            resources.ApplyResources(this.nodesToolStripMenuItem, "nodesToolStripMenuItem");
            // 
            // m_fixNodesMenuItem
            // 
            this.m_fixNodesMenuItem.Name = "m_fixNodesMenuItem";
            resources.ApplyResources(this.m_fixNodesMenuItem, "m_fixNodesMenuItem");
            this.m_fixNodesMenuItem.Click += new System.EventHandler(this.FixNodesMenuItem_Click);
            // 
            // m_addMissingNodesMenuItem
            // 
            this.m_addMissingNodesMenuItem.Name = "m_addMissingNodesMenuItem";
            resources.ApplyResources(this.m_addMissingNodesMenuItem, "m_addMissingNodesMenuItem");
            this.m_addMissingNodesMenuItem.Click += new System.EventHandler(this.AddMissingNodesMenuItem_Click);
            // 
            // m_removeBadNodesMenuItem
            // 
            this.m_removeBadNodesMenuItem.Name = "m_removeBadNodesMenuItem";
            resources.ApplyResources(this.m_removeBadNodesMenuItem, "m_removeBadNodesMenuItem");
            this.m_removeBadNodesMenuItem.Click += new System.EventHandler(this.RemoveBadNodesMenuItem_Click);
            // 
            // m_removeAllNodesMenuItem
            // 
            this.m_removeAllNodesMenuItem.Name = "m_removeAllNodesMenuItem";
            resources.ApplyResources(this.m_removeAllNodesMenuItem, "m_removeAllNodesMenuItem");
            this.m_removeAllNodesMenuItem.Click += new System.EventHandler(this.RemoveAllNodesMenuItem_Click);
            // 
            // m_simplifyNodePlanesMenuItem
            // 
            this.m_simplifyNodePlanesMenuItem.Name = "m_simplifyNodePlanesMenuItem";
            resources.ApplyResources(this.m_simplifyNodePlanesMenuItem, "m_simplifyNodePlanesMenuItem");
            this.m_simplifyNodePlanesMenuItem.Click += new System.EventHandler(this.SimplifyNodePlanesMenuItem_Click);
            // 
            // m_alignNodesMenuItem
            // 
            this.m_alignNodesMenuItem.Name = "m_alignNodesMenuItem";
            resources.ApplyResources(this.m_alignNodesMenuItem, "m_alignNodesMenuItem");
            this.m_alignNodesMenuItem.Click += new System.EventHandler(this.AlignNodesMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // m_alignMemberNodesMenuItem
            // 
            this.m_alignMemberNodesMenuItem.Name = "m_alignMemberNodesMenuItem";
            resources.ApplyResources(this.m_alignMemberNodesMenuItem, "m_alignMemberNodesMenuItem");
            this.m_alignMemberNodesMenuItem.Click += new System.EventHandler(this.AlignMemberNodesMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // unitsToolStripMenuItem
            // 
            this.unitsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_siUnitsMenuItem,
            this.m_metricUnitsMenuItem,
            this.m_imperialUnitsMenuItem});
            this.unitsToolStripMenuItem.Name = "unitsToolStripMenuItem";
            resources.ApplyResources(this.unitsToolStripMenuItem, "unitsToolStripMenuItem");
            // 
            // m_siUnitsMenuItem
            // 
            this.m_siUnitsMenuItem.Name = "m_siUnitsMenuItem";
            resources.ApplyResources(this.m_siUnitsMenuItem, "m_siUnitsMenuItem");
            this.m_siUnitsMenuItem.Click += new System.EventHandler(this.SiUnitsMenuItem_Click);
            // 
            // m_metricUnitsMenuItem
            // 
            this.m_metricUnitsMenuItem.Name = "m_metricUnitsMenuItem";
            resources.ApplyResources(this.m_metricUnitsMenuItem, "m_metricUnitsMenuItem");
            this.m_metricUnitsMenuItem.Click += new System.EventHandler(this.MetricUnitsMenuItem_Click);
            // 
            // m_imperialUnitsMenuItem
            // 
            this.m_imperialUnitsMenuItem.Name = "m_imperialUnitsMenuItem";
            resources.ApplyResources(this.m_imperialUnitsMenuItem, "m_imperialUnitsMenuItem");
            this.m_imperialUnitsMenuItem.Click += new System.EventHandler(this.ImperialUnitsMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_viewOpenRepositoryMenuItem,
            this.m_designHistoryOpenRepositoryMenuItem,
            this.m_checkStandardsOpenRepositoryMenuItem,
            this.toolStripSeparator5,
            this.m_viewRepositoryMenuItem,
            this.m_designHistoryMenuItem,
            this.m_checkStandardsMenuItem,
            this.m_customDataMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
            // 
            // m_viewOpenRepositoryMenuItem
            // 
            this.m_viewOpenRepositoryMenuItem.Name = "m_viewOpenRepositoryMenuItem";
            resources.ApplyResources(this.m_viewOpenRepositoryMenuItem, "m_viewOpenRepositoryMenuItem");
            this.m_viewOpenRepositoryMenuItem.Click += new System.EventHandler(this.ViewOpenRepositoryMenuItem_Click);
            // 
            // m_designHistoryOpenRepositoryMenuItem
            // 
            this.m_designHistoryOpenRepositoryMenuItem.Name = "m_designHistoryOpenRepositoryMenuItem";
            resources.ApplyResources(this.m_designHistoryOpenRepositoryMenuItem, "m_designHistoryOpenRepositoryMenuItem");
            this.m_designHistoryOpenRepositoryMenuItem.Click += new System.EventHandler(this.DesignHistoryOpenRepositoryMenuItem_Click);
            // 
            // m_checkStandardsOpenRepositoryMenuItem
            // 
            this.m_checkStandardsOpenRepositoryMenuItem.Name = "m_checkStandardsOpenRepositoryMenuItem";
            resources.ApplyResources(this.m_checkStandardsOpenRepositoryMenuItem, "m_checkStandardsOpenRepositoryMenuItem");
            this.m_checkStandardsOpenRepositoryMenuItem.Click += new System.EventHandler(this.CheckStandardsOpenRepositoryMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // m_viewRepositoryMenuItem
            // 
            this.m_viewRepositoryMenuItem.Name = "m_viewRepositoryMenuItem";
            resources.ApplyResources(this.m_viewRepositoryMenuItem, "m_viewRepositoryMenuItem");
            this.m_viewRepositoryMenuItem.Click += new System.EventHandler(this.ViewRepositoryMenuItem_Click);
            // 
            // m_designHistoryMenuItem
            // 
            this.m_designHistoryMenuItem.Name = "m_designHistoryMenuItem";
            resources.ApplyResources(this.m_designHistoryMenuItem, "m_designHistoryMenuItem");
            this.m_designHistoryMenuItem.Click += new System.EventHandler(this.DesignHistoryMenuItem_Click);
            // 
            // m_checkStandardsMenuItem
            // 
            this.m_checkStandardsMenuItem.Name = "m_checkStandardsMenuItem";
            resources.ApplyResources(this.m_checkStandardsMenuItem, "m_checkStandardsMenuItem");
            this.m_checkStandardsMenuItem.Click += new System.EventHandler(this.CheckStandardsMenuItem_Click);
            // 
            // m_customDataMenuItem
            // 
            this.m_customDataMenuItem.Name = "m_customDataMenuItem";
            resources.ApplyResources(this.m_customDataMenuItem, "m_customDataMenuItem");
            this.m_customDataMenuItem.Click += new System.EventHandler(this.CustomDataMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_manualMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // m_manualMenuItem
            // 
            this.m_manualMenuItem.Name = "m_manualMenuItem";
            resources.ApplyResources(this.m_manualMenuItem, "m_manualMenuItem");
            this.m_manualMenuItem.Click += new System.EventHandler(this.ManualMenuItem_Click);
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_addObjectButton,
            this.m_deleteObjectButton});
            resources.ApplyResources(this.m_toolStrip, "m_toolStrip");
            this.m_toolStrip.Name = "m_toolStrip";
            // 
            // m_addObjectButton
            // 
            this.m_addObjectButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_addObjectButton.Image = global::Bentley.Structural.Ism.Editor.Properties.Resources.added;
            resources.ApplyResources(this.m_addObjectButton, "m_addObjectButton");
            this.m_addObjectButton.Name = "m_addObjectButton";
            this.m_addObjectButton.Click += new System.EventHandler(this.AddObject_Click);
            // 
            // m_deleteObjectButton
            // 
            this.m_deleteObjectButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_deleteObjectButton.Image = global::Bentley.Structural.Ism.Editor.Properties.Resources.deleted;
            resources.ApplyResources(this.m_deleteObjectButton, "m_deleteObjectButton");
            this.m_deleteObjectButton.Name = "m_deleteObjectButton";
            this.m_deleteObjectButton.Click += new System.EventHandler(this.DeleteObject_Click);
            // 
            // m_topSplitContainer
            // 
            resources.ApplyResources(this.m_topSplitContainer, "m_topSplitContainer");
            this.m_topSplitContainer.Name = "m_topSplitContainer";
            // 
            // m_topSplitContainer.Panel1
            // 
            this.m_topSplitContainer.Panel1.Controls.Add(this.m_topContentsList);
            // 
            // m_topSplitContainer.Panel2
            // 
            this.m_topSplitContainer.Panel2.Controls.Add(this.m_topPropertyTable);
            // 
            // m_topContentsList
            // 
            this.m_topContentsList.AutoArrange = false;
            this.m_topContentsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            resources.ApplyResources(this.m_topContentsList, "m_topContentsList");
            this.m_topContentsList.HideSelection = false;
            this.m_topContentsList.MultiSelect = false;
            this.m_topContentsList.Name = "m_topContentsList";
            this.m_topContentsList.UseCompatibleStateImageBehavior = false;
            this.m_topContentsList.View = System.Windows.Forms.View.Details;
            this.m_topContentsList.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.TopContentsItem_Select);
            this.m_topContentsList.SizeChanged += new System.EventHandler(this.TopContentsItem_SizeChanged);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // m_topPropertyTable
            // 
            this.m_topPropertyTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.m_topPropertyTable, "m_topPropertyTable");
            this.m_topPropertyTable.Name = "m_topPropertyTable";
            this.m_topPropertyTable.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.TopPropertyTable_CellDoubleClick);
            this.m_topPropertyTable.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.TopPropertyTable_CellMouseDown);
            this.m_topPropertyTable.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.TopPropertyTable_CellMouseMove);
            this.m_topPropertyTable.DragDrop += new System.Windows.Forms.DragEventHandler(this.TopPropertyTable_DragDrop);
            this.m_topPropertyTable.DragOver += new System.Windows.Forms.DragEventHandler(this.TopPropertyTable_DragOver);
            // 
            // m_horizontalSplitContainer
            // 
            resources.ApplyResources(this.m_horizontalSplitContainer, "m_horizontalSplitContainer");
            this.m_horizontalSplitContainer.Name = "m_horizontalSplitContainer";
            // 
            // m_horizontalSplitContainer.Panel1
            // 
            this.m_horizontalSplitContainer.Panel1.Controls.Add(this.m_topSplitContainer);
            // 
            // m_horizontalSplitContainer.Panel2
            // 
            this.m_horizontalSplitContainer.Panel2.Controls.Add(this.m_bottomSplitContainer);
            // 
            // m_bottomSplitContainer
            // 
            resources.ApplyResources(this.m_bottomSplitContainer, "m_bottomSplitContainer");
            this.m_bottomSplitContainer.Name = "m_bottomSplitContainer";
            // 
            // m_bottomSplitContainer.Panel1
            // 
            this.m_bottomSplitContainer.Panel1.Controls.Add(this.m_bottomContentsList);
            // 
            // m_bottomSplitContainer.Panel2
            // 
            this.m_bottomSplitContainer.Panel2.Controls.Add(this.m_bottomPropertyTable);
            // 
            // m_bottomContentsList
            // 
            this.m_bottomContentsList.AutoArrange = false;
            this.m_bottomContentsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            resources.ApplyResources(this.m_bottomContentsList, "m_bottomContentsList");
            this.m_bottomContentsList.HideSelection = false;
            this.m_bottomContentsList.MultiSelect = false;
            this.m_bottomContentsList.Name = "m_bottomContentsList";
            this.m_bottomContentsList.UseCompatibleStateImageBehavior = false;
            this.m_bottomContentsList.View = System.Windows.Forms.View.Details;
            this.m_bottomContentsList.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.BottomContentsItem_Select);
            this.m_bottomContentsList.SizeChanged += new System.EventHandler(this.BottomContentsItem_SizeChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // m_bottomPropertyTable
            // 
            this.m_bottomPropertyTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.m_bottomPropertyTable, "m_bottomPropertyTable");
            this.m_bottomPropertyTable.Name = "m_bottomPropertyTable";
            this.m_bottomPropertyTable.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.BottomPropertyTable_CellDoubleClick);
            this.m_bottomPropertyTable.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.BottomPropertyTable_CellMouseDown);
            this.m_bottomPropertyTable.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.BottomPropertyTable_CellMouseMove);
            this.m_bottomPropertyTable.DragDrop += new System.Windows.Forms.DragEventHandler(this.BottomPropertyTable_DragDrop);
            this.m_bottomPropertyTable.DragOver += new System.Windows.Forms.DragEventHandler(this.BottomPropertyTable_DragOver);
            // 
            // MainWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_horizontalSplitContainer);
            this.Controls.Add(this.m_toolStrip);
            this.Controls.Add(this.m_statusStrip);
            this.Controls.Add(this.m_mainMenu);
            this.MainMenuStrip = this.m_mainMenu;
            this.Name = "MainWindow";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.m_statusStrip.ResumeLayout(false);
            this.m_statusStrip.PerformLayout();
            this.m_mainMenu.ResumeLayout(false);
            this.m_mainMenu.PerformLayout();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.m_topSplitContainer.Panel1.ResumeLayout(false);
            this.m_topSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_topSplitContainer)).EndInit();
            this.m_topSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_topPropertyTable)).EndInit();
            this.m_horizontalSplitContainer.Panel1.ResumeLayout(false);
            this.m_horizontalSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_horizontalSplitContainer)).EndInit();
            this.m_horizontalSplitContainer.ResumeLayout(false);
            this.m_bottomSplitContainer.Panel1.ResumeLayout(false);
            this.m_bottomSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_bottomSplitContainer)).EndInit();
            this.m_bottomSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_bottomPropertyTable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.StatusStrip m_statusStrip;
        private System.Windows.Forms.MenuStrip m_mainMenu;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_exitMenuItem;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripStatusLabel m_toolStripStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem m_newMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.SplitContainer m_topSplitContainer;
        private System.Windows.Forms.ListView m_topContentsList;
        private System.Windows.Forms.DataGridView m_topPropertyTable;
        private System.Windows.Forms.ToolStripMenuItem m_openMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_saveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_saveAsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_updateMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.SplitContainer m_horizontalSplitContainer;
        private System.Windows.Forms.SplitContainer m_bottomSplitContainer;
        private System.Windows.Forms.ListView m_bottomContentsList;
        private System.Windows.Forms.DataGridView m_bottomPropertyTable;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_viewRepositoryMenuItem;
        private System.Windows.Forms.ToolStripButton m_addObjectButton;
        private System.Windows.Forms.ToolStripButton m_deleteObjectButton;
        private System.Windows.Forms.ToolStripMenuItem m_addObjectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_deleteObjectMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem m_addSpecialMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_designHistoryMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_updateOtherMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unitsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_siUnitsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_metricUnitsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_imperialUnitsMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem m_openFsrMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_saveToFsrMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_viewOpenRepositoryMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_designHistoryOpenRepositoryMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_manualMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem nodesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_addMissingNodesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_removeAllNodesMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem m_checkStandardsOpenRepositoryMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_checkStandardsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_customDataMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_removeBadNodesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_fixNodesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_alignMemberNodesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_simplifyNodePlanesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_alignNodesMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem m_addCustomPropertyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_exportIfcMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
    }
}
