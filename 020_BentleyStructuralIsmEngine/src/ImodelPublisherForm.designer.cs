using System.Windows.Forms;

namespace Bentley.Structural.Ism.Engine
{
    partial class ImodelPublisherForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox textBoxPackage;
        private System.Windows.Forms.Label package;
        private System.Windows.Forms.GroupBox groupBoxidgn;
        private System.Windows.Forms.Label rights;
        private System.Windows.Forms.Button exitBtn;
        private System.Windows.Forms.DateTimePicker dateTimePicker;
        private System.Windows.Forms.CheckBox checkBoxExpires;
        private System.Windows.Forms.CheckBox checkBoxPrint;
        private System.Windows.Forms.CheckBox checkBoxExport;
        private System.Windows.Forms.Button publishBtn;
        private System.Windows.Forms.CheckBox checkBoxShowPassw;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Button buttonFolder;
        private System.Windows.Forms.CheckBox checkBoxPassword;

        private System.Windows.Forms.CheckBox checkBoxIDgn;

        private System.Windows.Forms.GroupBox mobileImodelGroupBox;
        private System.Windows.Forms.CheckBox checkBoxMobileImodel;
        private System.Windows.Forms.Button buttonEmbedDocuments;
        private System.Windows.Forms.Label attachedFilesCountLabel;
        private System.Windows.Forms.CheckBox checkBoxPublishConnect;
        private System.Windows.Forms.CheckBox checkBoxEdit;
        private System.Windows.Forms.CheckBox checkBoxView;
        private Label label1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImodelPublisherForm));
            this.textBoxPackage = new System.Windows.Forms.TextBox();
            this.package = new System.Windows.Forms.Label();
            this.groupBoxidgn = new System.Windows.Forms.GroupBox();
            this.checkBoxEdit = new System.Windows.Forms.CheckBox();
            this.checkBoxView = new System.Windows.Forms.CheckBox();
            this.checkBoxShowPassw = new System.Windows.Forms.CheckBox();
            this.checkBoxPassword = new System.Windows.Forms.CheckBox();
            this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.checkBoxExpires = new System.Windows.Forms.CheckBox();
            this.checkBoxPrint = new System.Windows.Forms.CheckBox();
            this.checkBoxExport = new System.Windows.Forms.CheckBox();
            this.rights = new System.Windows.Forms.Label();
            this.checkBoxIDgn = new System.Windows.Forms.CheckBox();
            this.exitBtn = new System.Windows.Forms.Button();
            this.publishBtn = new System.Windows.Forms.Button();
            this.buttonFolder = new System.Windows.Forms.Button();
            this.mobileImodelGroupBox = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxPublishConnect = new System.Windows.Forms.CheckBox();
            this.attachedFilesCountLabel = new System.Windows.Forms.Label();
            this.buttonEmbedDocuments = new System.Windows.Forms.Button();
            this.checkBoxMobileImodel = new System.Windows.Forms.CheckBox();
            this.groupBoxidgn.SuspendLayout();
            this.mobileImodelGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxPackage
            // 
            this.textBoxPackage.Location = new System.Drawing.Point(77, 20);
            this.textBoxPackage.Name = "textBoxPackage";
            this.textBoxPackage.Size = new System.Drawing.Size(210, 20);
            this.textBoxPackage.TabIndex = 0;
            this.textBoxPackage.TextChanged += new System.EventHandler(this.textBoxPackage_TextChanged);
            // 
            // package
            // 
            this.package.AutoSize = true;
            this.package.Location = new System.Drawing.Point(18, 23);
            this.package.Name = "package";
            this.package.Size = new System.Drawing.Size(53, 13);
            this.package.TabIndex = 2;
            this.package.Text = "Package:";
            // 
            // groupBoxidgn
            // 
            this.groupBoxidgn.Controls.Add(this.checkBoxEdit);
            this.groupBoxidgn.Controls.Add(this.checkBoxView);
            this.groupBoxidgn.Controls.Add(this.checkBoxShowPassw);
            this.groupBoxidgn.Controls.Add(this.checkBoxPassword);
            this.groupBoxidgn.Controls.Add(this.dateTimePicker);
            this.groupBoxidgn.Controls.Add(this.textBoxPassword);
            this.groupBoxidgn.Controls.Add(this.checkBoxExpires);
            this.groupBoxidgn.Controls.Add(this.checkBoxPrint);
            this.groupBoxidgn.Controls.Add(this.checkBoxExport);
            this.groupBoxidgn.Controls.Add(this.rights);
            this.groupBoxidgn.Location = new System.Drawing.Point(15, 56);
            this.groupBoxidgn.Name = "groupBoxidgn";
            this.groupBoxidgn.Size = new System.Drawing.Size(311, 150);
            this.groupBoxidgn.TabIndex = 3;
            this.groupBoxidgn.TabStop = false;
            //
            // checkBoxEdit
            //
            this.checkBoxEdit.AutoSize = true;
            this.checkBoxEdit.Enabled = false;
            this.checkBoxEdit.Location = new System.Drawing.Point(84, 50);
            this.checkBoxEdit.Name = "checkBoxEdit";
            this.checkBoxEdit.Size = new System.Drawing.Size(44, 17);
            this.checkBoxEdit.TabIndex = 12;
            this.checkBoxEdit.Text = "Edit";
            this.checkBoxEdit.UseVisualStyleBackColor = true;
            // 
            // checkBoxView
            // 
            this.checkBoxView.AutoSize = true;
            this.checkBoxView.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxView.Checked = true;
            this.checkBoxView.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxView.Enabled = false;
            this.checkBoxView.Location = new System.Drawing.Point(84, 27);
            this.checkBoxView.Name = "checkBoxView";
            this.checkBoxView.Size = new System.Drawing.Size(49, 17);
            this.checkBoxView.TabIndex = 11;
            this.checkBoxView.Text = "View";
            this.checkBoxView.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowPassw
            // 
            this.checkBoxShowPassw.AutoSize = true;
            this.checkBoxShowPassw.Enabled = false;
            this.checkBoxShowPassw.Location = new System.Drawing.Point(204, 125);
            this.checkBoxShowPassw.Name = "checkBoxShowPassw";
            this.checkBoxShowPassw.Size = new System.Drawing.Size(101, 17);
            this.checkBoxShowPassw.TabIndex = 9;
            this.checkBoxShowPassw.Text = "Show password";
            this.checkBoxShowPassw.UseVisualStyleBackColor = true;
            this.checkBoxShowPassw.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // checkBoxPassword
            // 
            this.checkBoxPassword.AutoSize = true;
            this.checkBoxPassword.Location = new System.Drawing.Point(7, 101);
            this.checkBoxPassword.Name = "checkBoxPassword";
            this.checkBoxPassword.Size = new System.Drawing.Size(75, 17);
            this.checkBoxPassword.TabIndex = 10;
            this.checkBoxPassword.Text = "Password:";
            this.checkBoxPassword.UseVisualStyleBackColor = true;
            this.checkBoxPassword.CheckedChanged += new System.EventHandler(this.passwordCheckBox_CheckedChanged);
            // 
            // dateTimePicker
            // 
            this.dateTimePicker.Enabled = false;
            this.dateTimePicker.Location = new System.Drawing.Point(84, 72);
            this.dateTimePicker.MinDate = new System.DateTime(2015, 3, 17, 15, 20, 44, 403);
            this.dateTimePicker.Name = "dateTimePicker";
            this.dateTimePicker.Size = new System.Drawing.Size(188, 20);
            this.dateTimePicker.TabIndex = 6;
            this.dateTimePicker.Value = new System.DateTime(2015, 3, 17, 15, 20, 44, 403);
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Enabled = false;
            this.textBoxPassword.Location = new System.Drawing.Point(84, 99);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(220, 20);
            this.textBoxPassword.TabIndex = 8;
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.TextChanged += new System.EventHandler(this.textBoxPassword_TextChanged);
            // 
            // checkBoxExpires
            // 
            this.checkBoxExpires.AutoSize = true;
            this.checkBoxExpires.Location = new System.Drawing.Point(8, 74);
            this.checkBoxExpires.Name = "checkBoxExpires";
            this.checkBoxExpires.Size = new System.Drawing.Size(63, 17);
            this.checkBoxExpires.TabIndex = 5;
            this.checkBoxExpires.Text = "Expires:";
            this.checkBoxExpires.UseVisualStyleBackColor = true;
            this.checkBoxExpires.CheckedChanged += new System.EventHandler(this.Expires_CheckedChanged);
            // 
            // checkBoxPrint
            // 
            this.checkBoxPrint.AutoSize = true;
            this.checkBoxPrint.Checked = true;
            this.checkBoxPrint.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPrint.Location = new System.Drawing.Point(143, 50);
            this.checkBoxPrint.Name = "checkBoxPrint";
            this.checkBoxPrint.Size = new System.Drawing.Size(47, 17);
            this.checkBoxPrint.TabIndex = 4;
            this.checkBoxPrint.Text = "Print";
            this.checkBoxPrint.UseVisualStyleBackColor = true;
            // 
            // checkBoxExport
            // 
            this.checkBoxExport.AutoSize = true;
            this.checkBoxExport.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxExport.Checked = true;
            this.checkBoxExport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxExport.Location = new System.Drawing.Point(143, 27);
            this.checkBoxExport.Name = "checkBoxExport";
            this.checkBoxExport.Size = new System.Drawing.Size(56, 17);
            this.checkBoxExport.TabIndex = 3;
            this.checkBoxExport.Text = "Export";
            this.checkBoxExport.UseVisualStyleBackColor = true;
            // 
            // rights
            // 
            this.rights.AutoSize = true;
            this.rights.Location = new System.Drawing.Point(4, 28);
            this.rights.Name = "rights";
            this.rights.Size = new System.Drawing.Size(40, 13);
            this.rights.TabIndex = 1;
            this.rights.Text = "Rights:";
            // 
            // checkBoxIDgn
            // 
            this.checkBoxIDgn.AutoSize = true;
            this.checkBoxIDgn.Checked = true;
            this.checkBoxIDgn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIDgn.Location = new System.Drawing.Point(25, 54);
            this.checkBoxIDgn.Name = "checkBoxIDgn";
            this.checkBoxIDgn.Size = new System.Drawing.Size(94, 17);
            this.checkBoxIDgn.TabIndex = 7;
            this.checkBoxIDgn.Text = "i-model (.i.dgn)";
            this.checkBoxIDgn.UseVisualStyleBackColor = true;
            this.checkBoxIDgn.CheckedChanged += new System.EventHandler(this.checkBoxIdgn_CheckedChanged);
            // 
            // exitBtn
            // 
            this.exitBtn.Location = new System.Drawing.Point(240, 332);
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.Size = new System.Drawing.Size(86, 23);
            this.exitBtn.TabIndex = 4;
            this.exitBtn.Text = "Close";
            this.exitBtn.UseVisualStyleBackColor = true;
            this.exitBtn.Click += new System.EventHandler(this.Exit_Click);
            // 
            // publishBtn
            //
            this.publishBtn.Location = new System.Drawing.Point(148, 332);
            this.publishBtn.Name = "publishBtn";
            this.publishBtn.Size = new System.Drawing.Size(86, 23);
            this.publishBtn.TabIndex = 5;
            this.publishBtn.Text = "Publish";
            this.publishBtn.UseVisualStyleBackColor = true;
            this.publishBtn.Click += new System.EventHandler(this.publishBtn_Click);
            // 
            // buttonFolder
            // 
            this.buttonFolder.Image = ((System.Drawing.Image)(resources.GetObject("buttonFolder.Image")));
            this.buttonFolder.Location = new System.Drawing.Point(293, 17);
            this.buttonFolder.Name = "buttonFolder";
            this.buttonFolder.Size = new System.Drawing.Size(26, 25);
            this.buttonFolder.TabIndex = 6;
            this.buttonFolder.UseVisualStyleBackColor = true;
            this.buttonFolder.Click += new System.EventHandler(this.locationBtn_Click);
            //
            // mobileImodelGroupBox
            // 
            this.mobileImodelGroupBox.Controls.Add(this.label1);
            this.mobileImodelGroupBox.Controls.Add(this.checkBoxPublishConnect);
            this.mobileImodelGroupBox.Controls.Add(this.attachedFilesCountLabel);
            this.mobileImodelGroupBox.Controls.Add(this.buttonEmbedDocuments);
            this.mobileImodelGroupBox.Location = new System.Drawing.Point(15, 220);
            this.mobileImodelGroupBox.Name = "mobileImodelGroupBox";
            this.mobileImodelGroupBox.Size = new System.Drawing.Size(311, 96);
            this.mobileImodelGroupBox.TabIndex = 8;
            this.mobileImodelGroupBox.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Embed Documents:";
            //
            // checkBoxPublishConnect
            //
            this.checkBoxPublishConnect.AutoSize = true;
            this.checkBoxPublishConnect.Enabled = false;
            this.checkBoxPublishConnect.Location = new System.Drawing.Point(8, 67);
            this.checkBoxPublishConnect.Name = "checkBoxPublishConnect";
            this.checkBoxPublishConnect.Size = new System.Drawing.Size(249, 17);
            this.checkBoxPublishConnect.TabIndex = 2;
            this.checkBoxPublishConnect.Text = "Publish to My Shared Files (Bentley CONNECT)";
            this.checkBoxPublishConnect.UseVisualStyleBackColor = true;
            this.checkBoxPublishConnect.CheckedChanged += new System.EventHandler(this.checkBoxPublishConnect_CheckedChanged);
            //
            // attachedFilesCountLabel
            //
            this.attachedFilesCountLabel.AutoSize = true;
            this.attachedFilesCountLabel.Location = new System.Drawing.Point(145, 32);
            this.attachedFilesCountLabel.Name = "attachedFilesCountLabel";
            this.attachedFilesCountLabel.Size = new System.Drawing.Size(83, 13);
            this.attachedFilesCountLabel.TabIndex = 1;
            this.attachedFilesCountLabel.Text = "0 file(s) selected";
            // 
            // buttonEmbedDocuments
            // 
            this.buttonEmbedDocuments.Location = new System.Drawing.Point(114, 27);
            this.buttonEmbedDocuments.Name = "buttonEmbedDocuments";
            this.buttonEmbedDocuments.Size = new System.Drawing.Size(25, 23);
            this.buttonEmbedDocuments.TabIndex = 0;
            this.buttonEmbedDocuments.Text = "...";
            this.buttonEmbedDocuments.UseVisualStyleBackColor = true;
            this.buttonEmbedDocuments.Click += new System.EventHandler(this.attachFilesButton_Click);
            // 
            // checkBoxMobileImodel
            // 
            this.checkBoxMobileImodel.AutoSize = true;
            this.checkBoxMobileImodel.Checked = true;
            this.checkBoxMobileImodel.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMobileImodel.Location = new System.Drawing.Point(23, 218);
            this.checkBoxMobileImodel.Name = "checkBoxMobileImodel";
            this.checkBoxMobileImodel.Size = new System.Drawing.Size(135, 17);
            this.checkBoxMobileImodel.TabIndex = 9;
            this.checkBoxMobileImodel.Text = "Mobile i-model (.imodel)";
            this.checkBoxMobileImodel.UseVisualStyleBackColor = true;
            this.checkBoxMobileImodel.CheckedChanged += new System.EventHandler(this.mobileImodelCheckBox_CheckedChanged);
            // 
            // ImodelPublisherForm
            // 
            this.AcceptButton = this.publishBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.exitBtn;
            this.ClientSize = new System.Drawing.Size(340, 362);
            this.Controls.Add(this.checkBoxIDgn);
            this.Controls.Add(this.checkBoxMobileImodel);
            this.Controls.Add(this.mobileImodelGroupBox);
            this.Controls.Add(this.buttonFolder);
            this.Controls.Add(this.publishBtn);
            this.Controls.Add(this.exitBtn);
            this.Controls.Add(this.groupBoxidgn);
            this.Controls.Add(this.package);
            this.Controls.Add(this.textBoxPackage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ImodelPublisherForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Publish i-model(s)";
            this.Load += new System.EventHandler(this.OnLoad);
            this.groupBoxidgn.ResumeLayout(false);
            this.groupBoxidgn.PerformLayout();
            this.mobileImodelGroupBox.ResumeLayout(false);
            this.mobileImodelGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
