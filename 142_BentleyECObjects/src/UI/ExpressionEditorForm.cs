/*
 * Hosts an ExpressionBuilder control with OK and Cancel buttons, for use as a drop-down editor.
 * The constructor splits a spec string of the form "[set1,set2]expression" into required symbol
 * sets and an expression. ExpressionSpecification rebuilds that same form from the builder's
 * current state. The buttons record whether the user canceled and close the drop-down.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.ECObjects.Expressions;

namespace Bentley.ECObjects.UI {
	public partial class ExpressionEditorForm : UserControl {
		private System.Windows.Forms.Design.IWindowsFormsEditorService	m_edSvc;
		private ECSymbolProviderManager									m_symbolManager;
		private bool													m_formCanceled;

		public ExpressionEditorForm (System.Windows.Forms.Design.IWindowsFormsEditorService edSvc, ECSymbolProviderManager symbolManager, string expressionSpec)
			: base() {
			m_edSvc		 = edSvc;
			m_symbolManager = symbolManager;
			this.BackColor = SystemColors.Control;

			// This must run before the builder control is touched, because it creates
			// expressionBuilderControl.
			InitializeComponent();

			// set up the expression builder control
			expressionBuilderControl.SymbolManager = m_symbolManager;
			InitializeExpressionData(expressionSpec);

            expressionBuilderControl.SynchButtons ();
		}

		// We need to provide the requiredSymbolSets along with the expression, so create a new string that does that
		public string ExpressionSpecification {
			get {
				string retValue = string.Empty;

				// For example, sets A and B with expression "x+1" yield "[A,B]x+1". With no sets,
				// only the expression is returned.
				if (expressionBuilderControl.RequiredSymbolSets.Count > 0) {
					bool bFirst = true;
					retValue = "[";
					foreach (string set in expressionBuilderControl.RequiredSymbolSets) {
						if (bFirst)
							bFirst = false;
						else
							retValue += ",";
						retValue += set;
					}
					retValue += "]";
				}
				retValue += expressionBuilderControl.Expression;

				return retValue;
			}
		}

		private void InitializeExpressionData (string expressionSpec) {
			if (string.IsNullOrEmpty (expressionSpec)) return;

			string expression = expressionSpec.Trim ();
			// Adding 1 makes this 1 exactly when '[' is the first character, and 0 when there is
			// no '['.
			int firstOpenBracket = expression.IndexOf ('[', 0) + 1;
			int firstCloseBracket = expression.IndexOf (']', 0);	// current location is 0-based

			// if we have a bracket -- illegal -- [ must be the first character -- then strip out the 
			// symbol sets
			if (firstOpenBracket == 1 && firstCloseBracket > firstOpenBracket) {
				// For example, "[A,,B]sum" gives the symbols "A,,B", which split to A and B, and
				// the expression "sum". Without a later ']', the whole trimmed text is kept as the
				// expression.
				string symbols = expression.Substring (firstOpenBracket, firstCloseBracket - firstOpenBracket);
				expression = expression.Substring (firstCloseBracket + 1);
				char[] seperator = { ',' };
				string[] setsArray = symbols.Split (seperator, StringSplitOptions.RemoveEmptyEntries);
				expressionBuilderControl.SetRequiredSymbolSets (setsArray);
			}

			expressionBuilderControl.Expression = expression;
		}

		public bool UserCanceled {
			get { return m_formCanceled; }
		}

		public bool DataIsReadOnly {
			get { return expressionBuilderControl.DataIsReadOnly; }
			set {
				expressionBuilderControl.DataIsReadOnly = value;
                expressionBuilderControl.SynchButtons ();
			}
		}

		private void ExpressionBuilderExpressionDataChanged (object sender, EventArgs e) {
			// OK is enabled only while the expression is non-empty.
			okButton.Enabled = !string.IsNullOrEmpty (expressionBuilderControl.Expression);
		}

		private void okCancelButtonClick (object sender, EventArgs e) {
			// OK leaves m_formCanceled false. Without an editor service, neither button closes
			// anything.
			if (sender == cancelButton) {
				m_formCanceled = true;
			}
			if (null != m_edSvc) {
				m_edSvc.CloseDropDown ();
			}
		}
	}
}
