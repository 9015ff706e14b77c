namespace Bentley.ECObjects.Units
    {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// This class creates a modal dialog with a message the user must respond to, yes or no (with optional
    /// remember the answer feature as well.
    /// </summary>
    public class QuestionBox : Form
        {
        /// <summary>
        /// Stays false unless Yes is clicked. Closing the dialog another way therefore reads as No.
        /// </summary>
        private bool m_yesSelected;
        
        /// <summary>
        /// The designer code never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components =null;
        private System.Windows.Forms.Button m_noButton;
        private System.Windows.Forms.Button m_yesButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label m_dialogMessage;
        private System.Windows.Forms.CheckBox m_checkBox;

        /// <summary>
        /// Constructs a new instance of this class.
        /// </summary>
        /// <param name="caption">Sets the caption of the dialog box.</param>
        /// <param name="dialogMessage">Sets the message to display to the user.</param>
        /// <param name="checkBoxMessage">Sets the text to display next to the dialogs checkbox.</param>
        /// <param name="yesButtonText">Sets the text to display next to the Yes button.</param>
        /// <param name="noButtonText">Sets the text to display next to the No button.</param>
        public QuestionBox(string caption, string dialogMessage, string checkBoxMessage, string yesButtonText, string noButtonText)
            {
            // Must run first: the controls referenced below are created here.
            InitializeComponent();

            this.CenterToParent();

            m_dialogMessage.Text = dialogMessage;
            this.Text = caption;

            // An empty check box message hides the check box. Its Checked state then stays at its
            // default.
            if(!String.IsNullOrEmpty(checkBoxMessage))
                {
                m_checkBox.Text = checkBoxMessage;
                }
            else
                {
                m_checkBox.Visible = false;
                }

            // An empty button text hides that button instead of showing a blank one.
            if(!String.IsNullOrEmpty(yesButtonText))
                {
                m_yesButton.Text = yesButtonText;
                }
           else
                {
                m_yesButton.Visible = false;
                }
            if (!String.IsNullOrEmpty(noButtonText))
                {
                m_noButton.Text = noButtonText;
                }
           else
                {
                m_noButton.Visible = false;
                }
            }

        /// <summary>
        /// Gets the current state of the check box.
        /// </summary>
        public bool CheckBoxChecked
            {
            // Still readable after the dialog closes, for callers that honour the remember-answer
            // choice.
            get{return m_checkBox.Checked;}
            }

        /// <summary>
        /// Gets whether the user clicked Yes or No.
        /// </summary>
        public bool YesSelected
            {
            get { return m_yesSelected; }
            }

        private void m_yesButton_Click(object sender, EventArgs e)
            {
            m_yesSelected = true;
            // The button's DialogResult is also Yes, so ShowDialog returns DialogResult.Yes as
            // well as setting YesSelected.
            this.Close(); // so this doesn't get hung up when disposed.
            }

        private void m_noButton_Click(object sender, EventArgs e)
            {
            m_yesSelected = false;
            // Escape triggers this button too, because it is the form's CancelButton.
            this.Close(); // so this doesn't get hung up when disposed.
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
            base.Dispose(disposing);
            }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuestionBox));
            this.m_noButton = new System.Windows.Forms.Button();
            this.m_yesButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_checkBox = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_dialogMessage = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_noButton
            // 
            resources.ApplyResources(this.m_noButton, "m_noButton");
            this.m_noButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.m_noButton.MinimumSize = new System.Drawing.Size(80, 23);
            this.m_noButton.Name = "m_noButton";
            this.m_noButton.UseVisualStyleBackColor = true;
            this.m_noButton.Click += new System.EventHandler(this.m_noButton_Click);
            // 
            // m_yesButton
            // 
            resources.ApplyResources(this.m_yesButton, "m_yesButton");
            this.m_yesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.m_yesButton.MinimumSize = new System.Drawing.Size(80, 23);
            this.m_yesButton.Name = "m_yesButton";
            this.m_yesButton.UseVisualStyleBackColor = true;
            this.m_yesButton.Click += new System.EventHandler(this.m_yesButton_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_noButton, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_checkBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_yesButton, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // m_checkBox
            // 
            resources.ApplyResources(this.m_checkBox, "m_checkBox");
            this.m_checkBox.Name = "m_checkBox";
            this.m_checkBox.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.m_dialogMessage, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // m_dialogMessage
            // 
            resources.ApplyResources(this.m_dialogMessage, "m_dialogMessage");
            this.m_dialogMessage.Name = "m_dialogMessage";
            // 
            // QuestionBox
            // 
            this.AcceptButton = this.m_yesButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_noButton;
            this.Controls.Add(this.tableLayoutPanel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuestionBox";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

            }
        #endregion
        }
    }
