namespace Bentley.Structural.Ism.IfcIO
{
    partial class FormProgress
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProgress));
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_labelPahse = new System.Windows.Forms.Label();
            this.m_progressBar = new System.Windows.Forms.ProgressBar();
            this.m_updateTimer = new System.Windows.Forms.Timer(this.components);
            this.m_pictLogo = new System.Windows.Forms.PictureBox();
            this.m_listLog = new System.Windows.Forms.ListView();
            this.m_colTime = new System.Windows.Forms.ColumnHeader();
            this.m_colMsg = new System.Windows.Forms.ColumnHeader();
            this.m_colElem = new System.Windows.Forms.ColumnHeader();
            this.m_labelComplete = new System.Windows.Forms.Label();
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_imagesLevel = new System.Windows.Forms.ImageList(this.components);
            this.m_checkBoxShowOnlyFirst = new System.Windows.Forms.CheckBox();
            this.m_menuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemCopyAll = new System.Windows.Forms.ToolStripMenuItem();
            this.m_contextMenuListLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_btnSaveLog = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictLogo)).BeginInit();
            this.m_contextMenuListLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // m_labelPahse
            // 
            resources.ApplyResources(this.m_labelPahse, "m_labelPahse");
            this.m_labelPahse.Name = "m_labelPahse";
            // 
            // m_progressBar
            // 
            resources.ApplyResources(this.m_progressBar, "m_progressBar");
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // m_updateTimer
            // 
            this.m_updateTimer.Interval = 500;
            this.m_updateTimer.Tick += new System.EventHandler(this.OnUpdateTimer);
            // 
            // m_pictLogo
            // 
            resources.ApplyResources(this.m_pictLogo, "m_pictLogo");
            this.m_pictLogo.Name = "m_pictLogo";
            this.m_pictLogo.TabStop = false;
            // 
            // m_listLog
            // 
            resources.ApplyResources(this.m_listLog, "m_listLog");
            this.m_listLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_colTime,
            this.m_colMsg,
            this.m_colElem});
            this.m_listLog.FullRowSelect = true;
            this.m_listLog.Name = "m_listLog";
            this.m_listLog.ShowItemToolTips = true;
            this.m_listLog.UseCompatibleStateImageBehavior = false;
            this.m_listLog.View = System.Windows.Forms.View.Details;
            // 
            // m_colTime
            // 
            resources.ApplyResources(this.m_colTime, "m_colTime");
            // 
            // m_colMsg
            // 
            resources.ApplyResources(this.m_colMsg, "m_colMsg");
            // 
            // m_colElem
            // 
            resources.ApplyResources(this.m_colElem, "m_colElem");
            // 
            // m_labelComplete
            // 
            resources.ApplyResources(this.m_labelComplete, "m_labelComplete");
            this.m_labelComplete.Name = "m_labelComplete";
            // 
            // m_btnClose
            // 
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_btnClose, "m_btnClose");
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new System.EventHandler(this.ButtonClose_Click);
            // 
            // m_imagesLevel
            // 
            this.m_imagesLevel.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imagesLevel.ImageStream")));
            this.m_imagesLevel.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imagesLevel.Images.SetKeyName(0, "I.png");
            this.m_imagesLevel.Images.SetKeyName(1, "W.png");
            this.m_imagesLevel.Images.SetKeyName(2, "E.png");
            // 
            // m_checkBoxShowOnlyFirst
            // 
            resources.ApplyResources(this.m_checkBoxShowOnlyFirst, "m_checkBoxShowOnlyFirst");
            this.m_checkBoxShowOnlyFirst.Name = "m_checkBoxShowOnlyFirst";
            this.m_checkBoxShowOnlyFirst.UseVisualStyleBackColor = true;
            this.m_checkBoxShowOnlyFirst.CheckedChanged += new System.EventHandler(this.CheckShowOnlyFirst_CheckedChanged);
            // 
            // m_menuItemCopy
            // 
            this.m_menuItemCopy.Name = "m_menuItemCopy";
            resources.ApplyResources(this.m_menuItemCopy, "m_menuItemCopy");
            this.m_menuItemCopy.Click += new System.EventHandler(this.ListLogContextCopy);
            // 
            // m_menuItemCopyAll
            // 
            this.m_menuItemCopyAll.Name = "m_menuItemCopyAll";
            resources.ApplyResources(this.m_menuItemCopyAll, "m_menuItemCopyAll");
            this.m_menuItemCopyAll.Click += new System.EventHandler(this.ListLogCopy);
            // 
            // m_contextMenuListLog
            // 
            this.m_contextMenuListLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuItemCopy,
            this.m_menuItemCopyAll});
            this.m_contextMenuListLog.Name = "m_contextMenuListLog";
            resources.ApplyResources(this.m_contextMenuListLog, "m_contextMenuListLog");
            // 
            // m_btnSaveLog
            // 
            resources.ApplyResources(this.m_btnSaveLog, "m_btnSaveLog");
            this.m_btnSaveLog.Name = "m_btnSaveLog";
            this.m_btnSaveLog.UseVisualStyleBackColor = true;
            this.m_btnSaveLog.Click += new System.EventHandler(this.ButtonSaveLog_Click);
            // 
            // FormProgress
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnClose;
            this.Controls.Add(this.m_btnSaveLog);
            this.Controls.Add(this.m_checkBoxShowOnlyFirst);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_labelComplete);
            this.Controls.Add(this.m_listLog);
            this.Controls.Add(this.m_pictLogo);
            this.Controls.Add(this.m_progressBar);
            this.Controls.Add(this.m_labelPahse);
            this.Controls.Add(this.m_btnCancel);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormProgress";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.ProgressForm_Load);
            this.Shown += new System.EventHandler(this.OnFormShown);
            ((System.ComponentModel.ISupportInitialize)(this.m_pictLogo)).EndInit();
            this.m_contextMenuListLog.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Label m_labelPahse;
        private System.Windows.Forms.ProgressBar m_progressBar;
        private System.Windows.Forms.Timer m_updateTimer;
        private System.Windows.Forms.PictureBox m_pictLogo;
        private System.Windows.Forms.ListView m_listLog;
        private System.Windows.Forms.ColumnHeader m_colTime;
        private System.Windows.Forms.ColumnHeader m_colMsg;
        private System.Windows.Forms.ColumnHeader m_colElem;
        private System.Windows.Forms.Label m_labelComplete;
        private System.Windows.Forms.Button m_btnClose;
        private System.Windows.Forms.ImageList m_imagesLevel;
        private System.Windows.Forms.CheckBox m_checkBoxShowOnlyFirst;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemCopyAll;
        private System.Windows.Forms.ContextMenuStrip m_contextMenuListLog;
        private System.Windows.Forms.Button m_btnSaveLog;
    }
}
