/*
 * Shows a comment's markup name, reviewer, date and text in read-only text boxes, with a Close
 * button that is also the form's accept button for the Enter key. m_comment keeps the comment
 * string passed to the constructor, since the text box cannot be edited. Help for the form is set
 * from two MicroStation configuration variables.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Bentley.MicroStation.WinForms;
using Bentley.Internal.MicroStation.Interop;

namespace Bentley.MarkupManager
{
	public class CommentEditForm : Adapter
	{
		public String m_comment;

		//----------------------------------
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label commentLabel;
        private System.Windows.Forms.TextBox commentTextBox;
        private System.Windows.Forms.TextBox dateTextBox;
        private System.Windows.Forms.Label dateLabel;
        private System.Windows.Forms.TextBox reviewerTextBox;
        private System.Windows.Forms.Label reviewerLabel;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Label markupLabel;
		private System.Windows.Forms.TextBox markupTextBox;

		public CommentEditForm (String strName, String strReviewer, String strDate, String strComment)
		{
			// Must run first because it creates the text boxes assigned below; assigning before it
			// would dereference null fields.
			InitializeComponent();

            this.markupTextBox.Text = strName;
			this.reviewerTextBox.Text = strReviewer;
			this.dateTextBox.Text = strDate;
			this.commentTextBox.Text = strComment;
			m_comment = strComment;
			this.SetHelpInfo (MdlConfigVar.GetExpandedConfigVar("_USTN_HELPNAMESPACE"), 
							  MdlConfigVar.GetExpandedConfigVar("_USTN_HELPTAG_MARKUP_COMMENT"));
		}

        /// <summary>
        /// Closes the form without collecting any values.
        /// </summary>
        private void closeButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose, not from the finalizer
			// path.
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommentEditForm));
            this.commentLabel = new System.Windows.Forms.Label();
            this.commentTextBox = new System.Windows.Forms.TextBox();
            this.dateTextBox = new System.Windows.Forms.TextBox();
            this.dateLabel = new System.Windows.Forms.Label();
            this.reviewerTextBox = new System.Windows.Forms.TextBox();
            this.reviewerLabel = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.markupLabel = new System.Windows.Forms.Label();
            this.markupTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // commentLabel
            // 
            resources.ApplyResources(this.commentLabel, "commentLabel");
            this.commentLabel.Name = "commentLabel";
            // 
            // commentTextBox
            // 
            this.commentTextBox.CausesValidation = false;
            resources.ApplyResources(this.commentTextBox, "commentTextBox");
            this.commentTextBox.Name = "commentTextBox";
            this.commentTextBox.ReadOnly = true;
            // 
            // dateTextBox
            // 
            resources.ApplyResources(this.dateTextBox, "dateTextBox");
            this.dateTextBox.Name = "dateTextBox";
            this.dateTextBox.ReadOnly = true;
            this.dateTextBox.TabStop = false;
            // 
            // dateLabel
            // 
            resources.ApplyResources(this.dateLabel, "dateLabel");
            this.dateLabel.Name = "dateLabel";
            // 
            // reviewerTextBox
            // 
            resources.ApplyResources(this.reviewerTextBox, "reviewerTextBox");
            this.reviewerTextBox.Name = "reviewerTextBox";
            this.reviewerTextBox.ReadOnly = true;
            this.reviewerTextBox.TabStop = false;
            // 
            // reviewerLabel
            // 
            resources.ApplyResources(this.reviewerLabel, "reviewerLabel");
            this.reviewerLabel.Name = "reviewerLabel";
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // markupLabel
            // 
            resources.ApplyResources(this.markupLabel, "markupLabel");
            this.markupLabel.Name = "markupLabel";
            // 
            // markupTextBox
            // 
            resources.ApplyResources(this.markupTextBox, "markupTextBox");
            this.markupTextBox.Name = "markupTextBox";
            this.markupTextBox.ReadOnly = true;
            this.markupTextBox.TabStop = false;
            // 
            // CommentEditForm
            // 
            this.AcceptButton = this.closeButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.markupTextBox);
            this.Controls.Add(this.markupLabel);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.dateTextBox);
            this.Controls.Add(this.dateLabel);
            this.Controls.Add(this.reviewerTextBox);
            this.Controls.Add(this.reviewerLabel);
            this.Controls.Add(this.commentTextBox);
            this.Controls.Add(this.commentLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CommentEditForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
