/*
 * Lets the user build a list of values for one EC property. An editor control bound to the
 * property's type produces each value, Add validates it and appends it to the list box, and Remove
 * or Remove All take entries out. After every change to the list or its selection, EnableButtons
 * is rerun so OK, Remove and Remove All match the list's state. List items are shown through the
 * editor's own string conversion, which DisplayString also uses to join them. Callers can seed the
 * list through Values before showing the dialog and read it back afterwards.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.UI;
using Bentley.UI.Attributes;
using Bentley.UI.Controls.WinForms;


namespace Bentley.EC.Controls
{
	/// <summary>
	/// Dialog for building a list of values for a property.
	/// </summary>
	[DialogInformationAttribute(OpenKeyin="NEEDSWORK_OPENKEYIN",CloseKeyin="",EnglishTitle="EC Query Value List",FeatureTrackingId="b947937d-3aa8-11e4-949a-6894231a2840",SourceFile="$Source: ecservices/controls/query/ValueListForm.cs $")]
    public class ValueListForm : System.Windows.Forms.Form 
	{
	    private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_buttonCancel;
        private System.Windows.Forms.Button m_buttonOk;
        private HeaderPanel m_headerPanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button m_buttonRemoveAll;
		private System.Windows.Forms.Button m_buttonRemove;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button m_buttonAdd;
		private System.Windows.Forms.ListBox m_listBoxValues;
		private System.Windows.Forms.Label m_label;
	    /// <summary>
	    /// Editor whose Value is what Add appends and whose ConvertToString formats every list
	    /// entry, so it must be initialised in the constructor before any of that runs.
	    /// </summary>
	    private ECPropertyValueEditorControl m_propertyControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Constructor to add values to list.
        /// </summary>
        public ValueListForm(IECProperty property)
		{
            if (property == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("property"));
            }

			this.InitializeComponent();

            // Lightweight properties initialise the editor from the CLR type of their primitive
            // type, while every other property is passed in whole.
            if (property is Bentley.ECObjects.Lightweight.LightweightProperty)
            {
                IECPrimitiveType propertyType = property.Type as IECPrimitiveType;
                m_propertyControl.InitializeControl(propertyType.NativeCLRType, null);
            }
            else
            {
                m_propertyControl.InitializeControl(property);
            }
	        DialogInformation.FeatureTrackOpen(this);
		}

		public object[] Values
		{
			get
			{
				// Copies the items into a new array, so later edits to the list do not change an
				// array that was already returned.
				return new ArrayList(m_listBoxValues.Items).ToArray();
			}
			set
			{
				//Populate selected values.
				if (value != null)
				    m_listBoxValues.Items.AddRange(value);
			}
		}

		public string DisplayString
		{
			get
			{
				// build the display string representation of the selected items
				StringBuilder builder = new StringBuilder();
				foreach (object obj in m_listBoxValues.Items)
				{
					// A comma goes only between entries: items A and B give "A,B", and an empty
					// list gives an empty string. GetItemText goes through the Format handler.
					builder.Append((builder.Length > 0 ? "," : "") + m_listBoxValues.GetItemText(obj));
				}

				return builder.ToString();
			}
		}

        private void ListBox_Format(object sender, ListControlConvertEventArgs e)
        {
            // Runs for each displayed item, so entries appear as the editor would render them
            // rather than as their ToString output.
            e.Value = m_propertyControl.ConvertToString(e.Value);
        }

        private void m_buttonAdd_Click(object sender, System.EventArgs e)
		{
            string errorMsg = string.Empty;
			// Blank or whitespace-only editor text is refused before the duplicate check, and
			// duplicates are found by item equality on the stored value.
			if(string.IsNullOrEmpty(m_propertyControl.Text.Trim()))
				errorMsg = LocalizedStrings.ValueListForm_NoValue;
			else if(m_listBoxValues.Items.Contains(m_propertyControl.Value))
                errorMsg = string.Format(CultureInfo.CurrentCulture, LocalizedStrings.ValueListForm_DuplicateValue, m_propertyControl.ConvertToString(m_propertyControl.Value));

			if (!string.IsNullOrEmpty(errorMsg))
			{
			    string title = LocalizedStrings.ValueListForm_Title;
			    RightToLeftAwareMessageBox.Show(this, errorMsg, title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			// The stored item is the editor's typed value, not its text. Clearing the editor
			// afterwards readies it for the next entry.
			m_listBoxValues.Items.Add(m_propertyControl.Value);
			m_propertyControl.Clear();
			
			EnableButtons();
		}
		
		private void m_buttonRemove_Click(object sender, System.EventArgs e)
		{
			int index = m_listBoxValues.SelectedIndex;
			// With no selection, SelectedIndex is -1 and nothing is removed.
			if (index != -1)
			    m_listBoxValues.Items.RemoveAt(index);
			EnableButtons();
		}

		private void m_buttonRemoveAll_Click(object sender, System.EventArgs e)
		{
			m_listBoxValues.Items.Clear();
			EnableButtons();
		}

		private void m_listBoxValues_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EnableButtons();
		}

		private void ValueListForm_Load(object sender, System.EventArgs e)
		{
			EnableButtons();
		}

	    /// <summary>
	    /// Enter in the editor acts like pressing Add, including its validation messages.
	    /// </summary>
	    private void m_propertyControl_KeyDown(object sender, KeyEventArgs e)
	    {
            //enter key pressed
            if (e.KeyCode == Keys.Return)
                m_buttonAdd.PerformClick();
        }

		private void EnableButtons()
		{
			// OK stays disabled while the list is empty, so the dialog cannot be accepted with no
			// values.
			m_buttonRemove.Enabled = !(m_listBoxValues.SelectedIndex == -1);
			m_buttonRemoveAll.Enabled = m_listBoxValues.Items.Count > 0;
            m_buttonOk.Enabled = m_listBoxValues.Items.Count > 0;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValueListForm));
			this.m_buttonCancel = new System.Windows.Forms.Button();
			this.m_buttonOk = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.m_buttonRemoveAll = new System.Windows.Forms.Button();
			this.m_buttonRemove = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.m_buttonAdd = new System.Windows.Forms.Button();
			this.m_listBoxValues = new System.Windows.Forms.ListBox();
			this.m_label = new System.Windows.Forms.Label();
			this.m_propertyControl = new Bentley.EC.Controls.ECPropertyValueEditorControl();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.m_headerPanel = new Bentley.EC.Controls.HeaderPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_buttonCancel
			// 
			resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
			this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_buttonCancel.Name = "m_buttonCancel";
			this.m_buttonCancel.UseVisualStyleBackColor = true;
			// 
			// m_buttonOk
			// 
			resources.ApplyResources(this.m_buttonOk, "m_buttonOk");
            this.m_buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_buttonOk.Name = "m_buttonOk";
			this.m_buttonOk.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label2.Name = "label2";
			// 
			// m_buttonRemoveAll
			// 
			resources.ApplyResources(this.m_buttonRemoveAll, "m_buttonRemoveAll");
			this.m_buttonRemoveAll.Name = "m_buttonRemoveAll";
			this.m_buttonRemoveAll.UseVisualStyleBackColor = true;
			this.m_buttonRemoveAll.Click += new System.EventHandler(this.m_buttonRemoveAll_Click);
			// 
			// m_buttonRemove
			// 
			resources.ApplyResources(this.m_buttonRemove, "m_buttonRemove");
			this.m_buttonRemove.Name = "m_buttonRemove";
			this.m_buttonRemove.UseVisualStyleBackColor = true;
			this.m_buttonRemove.Click += new System.EventHandler(this.m_buttonRemove_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Name = "label1";
			// 
			// m_buttonAdd
			// 
			resources.ApplyResources(this.m_buttonAdd, "m_buttonAdd");
			this.m_buttonAdd.Name = "m_buttonAdd";
			this.m_buttonAdd.UseVisualStyleBackColor = true;
			this.m_buttonAdd.Click += new System.EventHandler(this.m_buttonAdd_Click);
			// 
			// m_listBoxValues
			// 
			resources.ApplyResources(this.m_listBoxValues, "m_listBoxValues");
			this.m_listBoxValues.FormattingEnabled = true;
			this.m_listBoxValues.Name = "m_listBoxValues";
			this.m_listBoxValues.SelectedIndexChanged += new System.EventHandler(this.m_listBoxValues_SelectedIndexChanged);
			this.m_listBoxValues.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.ListBox_Format);
			// 
			// m_label
			// 
			resources.ApplyResources(this.m_label, "m_label");
			this.m_label.BackColor = System.Drawing.Color.Transparent;
			this.m_label.Name = "m_label";
			// 
			// m_propertyControl
			// 
			resources.ApplyResources(this.m_propertyControl, "m_propertyControl");
			this.m_propertyControl.Editor = null;
			this.m_propertyControl.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_propertyControl.Name = "m_propertyControl";
			this.m_propertyControl.StringValue = "";
			this.m_propertyControl.TabStop = true;
			this.m_propertyControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_propertyControl_KeyDown);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.m_headerPanel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// m_headerPanel
			// 
			this.m_headerPanel.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.m_headerPanel, "m_headerPanel");
			this.m_headerPanel.Image = ((System.Drawing.Image)(resources.GetObject("m_headerPanel.Image")));
			// 
			// 
			// 
			this.m_headerPanel.LinkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_headerPanel.LinkLabel.Anchor")));
			this.m_headerPanel.LinkLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_headerPanel.LinkLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_headerPanel.LinkLabel.ImeMode")));
			this.m_headerPanel.LinkLabel.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("m_headerPanel.LinkLabel.LinkArea")));
			this.m_headerPanel.LinkLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_headerPanel.LinkLabel.Location")));
			this.m_headerPanel.LinkLabel.MinimumSize = new System.Drawing.Size(0, 31);
			this.m_headerPanel.LinkLabel.Name = "m_label";
			this.m_headerPanel.LinkLabel.Padding = ((System.Windows.Forms.Padding)(resources.GetObject("m_headerPanel.LinkLabel.Padding")));
			this.m_headerPanel.LinkLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_headerPanel.LinkLabel.Size")));
			this.m_headerPanel.LinkLabel.TabIndex = ((int)(resources.GetObject("m_headerPanel.LinkLabel.TabIndex")));
			this.m_headerPanel.LinkLabel.Text = resources.GetString("m_headerPanel.LinkLabel.Text");
			this.m_headerPanel.Name = "m_headerPanel";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.m_listBoxValues);
			this.panel1.Controls.Add(this.m_buttonRemoveAll);
			this.panel1.Controls.Add(this.m_buttonCancel);
			this.panel1.Controls.Add(this.m_buttonRemove);
			this.panel1.Controls.Add(this.m_buttonOk);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.m_buttonAdd);
			this.panel1.Controls.Add(this.m_propertyControl);
			this.panel1.Controls.Add(this.m_label);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// ValueListForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_buttonCancel;
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ValueListForm";
			this.ShowIcon = false;
			this.Load += new System.EventHandler(this.ValueListForm_Load);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
