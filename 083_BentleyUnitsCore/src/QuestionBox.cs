/*
 * Windows Forms yes/no dialog with an optional check box. The constructor builds the controls
 * through InitializeComponent and then replaces the resource texts with the caller's caption,
 * message and button texts. Any check box or button whose text is null or empty is hidden. After
 * the dialog closes, callers read YesSelected and CheckBoxChecked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Units.Core
{
    public class QuestionBox : Form
    {
        public QuestionBox(string caption, string dialogMessage, string checkBoxMessage, string yesButtonText, string noButtonText)
        {
            // Must run first, because it creates the controls that the following lines configure.
            InitializeComponent();

            CenterToParent();
            m_dialogMessage.Text = dialogMessage;
            Text = caption;

            if(!string.IsNullOrEmpty(checkBoxMessage))
            {
                m_checkBox.Text = checkBoxMessage;
            }
            else
            {
                m_checkBox.Visible = false;
            }

            if (!string.IsNullOrEmpty(yesButtonText))
            {
                m_yesButton.Text = yesButtonText;
            }
            else
            {
                m_yesButton.Visible = false;
            }

            if (!string.IsNullOrEmpty(noButtonText))
            {
                m_noButton.Text = noButtonText;
            }
            else
            {
                m_noButton.Visible = false;
            }
        }

        public bool CheckBoxChecked
        {
            get { return m_checkBox.Checked; }
        }

        public bool YesSelected
        {
            get { return m_yesSelected; }
        }

        /// <summary>
        /// Each button records the choice and then closes the form. Closing by any other route
        /// leaves YesSelected at its default of false.
        /// </summary>
        private void m_yesButton_Click(object sender, EventArgs e)
        {
            m_yesSelected = true;
            Close();
        }

        private void m_noButton_Click(object sender, EventArgs e)
        {
            m_yesSelected = false;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The outer table holds the message in row 0 and the inner table in row 1. The inner table
        /// places the check box, Yes and No in columns 0, 1 and 2. Through AcceptButton and
        /// CancelButton, Enter maps to Yes and Escape to No.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuestionBox));
            m_noButton = new Button();
            m_yesButton = new Button();
            tableLayoutPanel1 = new TableLayoutPanel();
            m_checkBox = new CheckBox();
            tableLayoutPanel2 = new TableLayoutPanel();
            m_dialogMessage = new Label();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(m_noButton, "m_noButton");
            m_noButton.DialogResult = DialogResult.No;
            m_noButton.MinimumSize = new Size(80, 23);
            m_noButton.Name = "m_noButton";
            m_noButton.UseVisualStyleBackColor = true;
            m_noButton.Click += new EventHandler(m_noButton_Click);

            resources.ApplyResources(m_yesButton, "m_yesButton");
            m_yesButton.DialogResult = DialogResult.Yes;
            m_yesButton.MinimumSize = new Size(80, 23);
            m_yesButton.Name = "m_yesButton";
            m_yesButton.UseVisualStyleBackColor = true;
            m_yesButton.Click += new EventHandler(m_yesButton_Click);

            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(m_noButton, 2, 0);
            tableLayoutPanel1.Controls.Add(m_checkBox, 0, 0);
            tableLayoutPanel1.Controls.Add(m_yesButton, 1, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";

            resources.ApplyResources(m_checkBox, "m_checkBox");
            m_checkBox.Name = "m_checkBox";
            m_checkBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(m_dialogMessage, 0, 0);
            tableLayoutPanel2.Controls.Add(tableLayoutPanel1, 0, 1);
            tableLayoutPanel2.Name = "tableLayoutPanel2";

            resources.ApplyResources(m_dialogMessage, "m_dialogMessage");
            m_dialogMessage.Name = "m_dialogMessage";

            AcceptButton = m_yesButton;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = m_noButton;
            Controls.Add(tableLayoutPanel2);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "QuestionBox";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private bool m_yesSelected;
        private IContainer components;
        private Button m_noButton;
        private Button m_yesButton;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private Label m_dialogMessage;
        private CheckBox m_checkBox;
    }
}
