namespace Bentley.Structural.Ism.Editor
    {
    partial class SimplifyNodePlanesForm
        {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent ()
            {
            this.m_prompt = new System.Windows.Forms.Label();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_unitsLabel1 = new System.Windows.Forms.Label();
            this.m_planeToleranceTextBox = new System.Windows.Forms.TextBox();
            this.m_planeTolerancePrompt = new System.Windows.Forms.Label();
            this.m_cancelButon = new System.Windows.Forms.Button();
            this.m_unitsLabel2 = new System.Windows.Forms.Label();
            this.m_nodeMergingToleranceTextBox = new System.Windows.Forms.TextBox();
            this.m_nodeMergingTolerancePrompt = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_prompt
            // 
            this.m_prompt.AutoSize = true;
            this.m_prompt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_prompt.Location = new System.Drawing.Point(20, 21);
            this.m_prompt.Name = "m_prompt";
            this.m_prompt.Size = new System.Drawing.Size(32, 13);
            this.m_prompt.TabIndex = 0;
            this.m_prompt.Text = "xxxxx";
            // 
            // m_okButton
            // 
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_okButton.Location = new System.Drawing.Point(23, 127);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(116, 30);
            this.m_okButton.TabIndex = 7;
            this.m_okButton.Text = "Simplify";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // m_unitsLabel1
            // 
            this.m_unitsLabel1.AutoSize = true;
            this.m_unitsLabel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_unitsLabel1.Location = new System.Drawing.Point(248, 59);
            this.m_unitsLabel1.Name = "m_unitsLabel1";
            this.m_unitsLabel1.Size = new System.Drawing.Size(29, 13);
            this.m_unitsLabel1.TabIndex = 3;
            this.m_unitsLabel1.Text = "units";
            // 
            // m_planeToleranceTextBox
            // 
            this.m_planeToleranceTextBox.Location = new System.Drawing.Point(141, 56);
            this.m_planeToleranceTextBox.Name = "m_planeToleranceTextBox";
            this.m_planeToleranceTextBox.Size = new System.Drawing.Size(101, 20);
            this.m_planeToleranceTextBox.TabIndex = 2;
            // 
            // m_planeTolerancePrompt
            // 
            this.m_planeTolerancePrompt.AutoSize = true;
            this.m_planeTolerancePrompt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_planeTolerancePrompt.Location = new System.Drawing.Point(51, 56);
            this.m_planeTolerancePrompt.Name = "m_planeTolerancePrompt";
            this.m_planeTolerancePrompt.Size = new System.Drawing.Size(88, 13);
            this.m_planeTolerancePrompt.TabIndex = 1;
            this.m_planeTolerancePrompt.Text = "Plane Tolerance:";
            // 
            // m_cancelButon
            // 
            this.m_cancelButon.CausesValidation = false;
            this.m_cancelButon.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButon.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_cancelButon.Location = new System.Drawing.Point(194, 127);
            this.m_cancelButon.Name = "m_cancelButon";
            this.m_cancelButon.Size = new System.Drawing.Size(88, 30);
            this.m_cancelButon.TabIndex = 8;
            this.m_cancelButon.Text = "Cancel";
            this.m_cancelButon.UseVisualStyleBackColor = true;
            // 
            // m_unitsLabel2
            // 
            this.m_unitsLabel2.AutoSize = true;
            this.m_unitsLabel2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_unitsLabel2.Location = new System.Drawing.Point(248, 90);
            this.m_unitsLabel2.Name = "m_unitsLabel2";
            this.m_unitsLabel2.Size = new System.Drawing.Size(29, 13);
            this.m_unitsLabel2.TabIndex = 6;
            this.m_unitsLabel2.Text = "units";
            // 
            // m_nodeMergingToleranceTextBox
            // 
            this.m_nodeMergingToleranceTextBox.Location = new System.Drawing.Point(141, 87);
            this.m_nodeMergingToleranceTextBox.Name = "m_nodeMergingToleranceTextBox";
            this.m_nodeMergingToleranceTextBox.Size = new System.Drawing.Size(101, 20);
            this.m_nodeMergingToleranceTextBox.TabIndex = 5;
            // 
            // m_nodeMergingTolerancePrompt
            // 
            this.m_nodeMergingTolerancePrompt.AutoSize = true;
            this.m_nodeMergingTolerancePrompt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_nodeMergingTolerancePrompt.Location = new System.Drawing.Point(14, 87);
            this.m_nodeMergingTolerancePrompt.Name = "m_nodeMergingTolerancePrompt";
            this.m_nodeMergingTolerancePrompt.Size = new System.Drawing.Size(128, 13);
            this.m_nodeMergingTolerancePrompt.TabIndex = 4;
            this.m_nodeMergingTolerancePrompt.Text = "Node Merging Tolerance:";
            // 
            // SimplifyNodePlanesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(305, 178);
            this.Controls.Add(this.m_unitsLabel2);
            this.Controls.Add(this.m_nodeMergingToleranceTextBox);
            this.Controls.Add(this.m_nodeMergingTolerancePrompt);
            this.Controls.Add(this.m_prompt);
            this.Controls.Add(this.m_cancelButon);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_unitsLabel1);
            this.Controls.Add(this.m_planeToleranceTextBox);
            this.Controls.Add(this.m_planeTolerancePrompt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SimplifyNodePlanesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Simplify Node Planes?";
            this.ResumeLayout(false);
            this.PerformLayout();
            }

        #endregion

        private System.Windows.Forms.Label m_prompt;
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.Label m_unitsLabel1;
        private System.Windows.Forms.TextBox m_planeToleranceTextBox;
        private System.Windows.Forms.Label m_planeTolerancePrompt;
        private System.Windows.Forms.Button m_cancelButon;
        private System.Windows.Forms.Label m_unitsLabel2;
        private System.Windows.Forms.TextBox m_nodeMergingToleranceTextBox;
        private System.Windows.Forms.Label m_nodeMergingTolerancePrompt;
        }
    }
