namespace Bentley.ECObjects.UI {
    partial class ExpressionEditorForm {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (ExpressionEditorForm));
			this.buttonPanel = new System.Windows.Forms.Panel ();
			this.cancelButton = new System.Windows.Forms.Button ();
			this.okButton = new System.Windows.Forms.Button ();
			this.expressionPanel = new System.Windows.Forms.Panel ();
			this.expressionBuilderControl = new ExpressionBuilder ();
			this.buttonPanel.SuspendLayout ();
			this.expressionPanel.SuspendLayout ();
			this.SuspendLayout ();
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add (this.cancelButton);
			this.buttonPanel.Controls.Add (this.okButton);
			resources.ApplyResources (this.buttonPanel, "buttonPanel");
			this.buttonPanel.Name = "buttonPanel";
			// 
			// cancelButton
			// 
			resources.ApplyResources (this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler (this.okCancelButtonClick);
			// 
			// okButton
			// 
			resources.ApplyResources (this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler (this.okCancelButtonClick);
			// 
			// expressionPanel
			// 
			this.expressionPanel.Controls.Add (this.expressionBuilderControl);
			resources.ApplyResources (this.expressionPanel, "expressionPanel");
			this.expressionPanel.Name = "expressionPanel";
			// 
			// expressionBuilderControl
			// 
			this.expressionBuilderControl.ContextObject = null;
			this.expressionBuilderControl.DataIsReadOnly = false;
			resources.ApplyResources (this.expressionBuilderControl, "expressionBuilderControl");
			this.expressionBuilderControl.EvaluationFailedString = "Can not evaluate expression.";
			this.expressionBuilderControl.Expression = "";
			this.expressionBuilderControl.Name = "expressionBuilderControl";
			this.expressionBuilderControl.SymbolManager = null;
			this.expressionBuilderControl.ExpressionDataChanged += new System.EventHandler<System.EventArgs> (this.ExpressionBuilderExpressionDataChanged);
			// 
			// ExpressionEditorForm
			// 
			resources.ApplyResources (this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add (this.expressionPanel);
			this.Controls.Add (this.buttonPanel);
			this.Name = "ExpressionEditorForm";
			this.buttonPanel.ResumeLayout (false);
			this.expressionPanel.ResumeLayout (false);
			this.ResumeLayout (false);

		}

        #endregion

		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Panel expressionPanel;
		private ExpressionBuilder expressionBuilderControl;
		private System.Windows.Forms.Button cancelButton;
	}
}
