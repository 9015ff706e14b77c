/*
 * Shows a repository's custom data entries in a list and lets the user add, view or edit, and
 * remove them. The constructor builds the controls, then RebuildAll loads the entries for the
 * repository path into m_customData, fills the list view with one row per entry (the entry object
 * kept in the row's Tag) and sets which buttons are enabled. The button handlers open
 * EditCustomDataForm or call the API, and after a change they run RebuildAll again so the list and
 * buttons match the stored data. SelectedData reads the entry back from the selected row's Tag,
 * both for the handlers and for UpdateButtons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.Editor;

namespace Bentley.Structural.Ism.Editor
{
	/// <summary>
	/// Windows form to manage custom data.
	/// </summary>
	public class CustomDataForm : Form
	{
		/// <summary>
		/// Repository path given to every API call and to EditCustomDataForm; it is set once in the
		/// constructor.
		/// </summary>
		private string m_repositoryPath;
		/// <summary>
		/// Entries as last fetched from the API. Rows in the list view are built from this list, so
		/// it must be refreshed before the list is rebuilt.
		/// </summary>
		private IList<IIsmCustomData> m_customData;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="repositoryPath">Full pathname to the archive</param>
		public CustomDataForm (string repositoryPath)
		{
			// Must run first: RebuildAll uses the list view and buttons, and they are only created
			// here.
			InitializeComponent ();

			m_repositoryPath = repositoryPath;

			RebuildAll ();

			string format = LocalizedStrings.CustomDataFormCaption;
			@Text = String.Format (format, repositoryPath);
		}

		/// <summary>
		/// Order matters: the list is built from m_customData, and UpdateButtons must run after the
		/// list is rebuilt because clearing the items also drops the selection.
		/// </summary>
		private void RebuildAll ()
		{
			RebuildData ();
			RebuildDataList ();
			UpdateButtons ();
		}

		private void RebuildData ()
		{
			m_customData = DataManagement.IsmApi.GetCustomDataIds (m_repositoryPath);
		}

		private void RebuildDataList ()
		{
			// Clearing first keeps a rebuild from adding the same entries twice. It also removes
			// any selection, which leaves the selection-based buttons disabled until the user
			// picks a row again.
			m_customDataListView.Items.Clear ();

			// An empty result leaves the list view with no rows.
			for (int i = 0, iEnd = m_customData.Count; i != iEnd; ++i)
			{
				IIsmCustomData item = m_customData [i];

				// The strings go into sub-items by position, so their order must match the column
				// order set up in InitializeComponent: ApplicationId, ApplicationName, DataId,
				// DataName.
				string[] itemStrings =
				{
					item.ApplicationId.ToString ("D"), // dashes and all
					item.ApplicationName,
					item.DataId,
					item.DataName,
				};
				ListViewItem listViewItem = new ListViewItem (itemStrings);
				// SelectedData later casts this Tag back to IIsmCustomData, so every row must
				// carry its entry here.
				listViewItem.Tag = item;

				m_customDataListView.Items.Add (listViewItem);
			}
		}

		private void UpdateButtons ()
		{
			// Remove and View/Edit act on one selected entry, so they are enabled only when a row
			// is selected. New and Close do not depend on the selection.
			bool hasSelection = (null != SelectedData ());

			m_newButtom.Enabled      = true;
			m_removeButton.Enabled   = hasSelection;
			m_viewEditButton.Enabled = hasSelection;
			m_closeButton.Enabled    = true;
		}

		private void ViewEditButton_Clicked (object sender, EventArgs e)
		{
			// Get the selected item (should be enabled in this situation)
			IIsmCustomData item = SelectedData ();
			// Returns early when nothing is selected, for example if the handler fires while the
			// buttons are out of step with the selection.
			if (null == item)
				return;

			// Re-get that data via the API. This is to make sure the most
			// recent version of the data is being modified.
			IIsmCustomData latest = DataManagement.IsmApi.GetCustomData (m_repositoryPath, item.ApplicationId, item.DataId);

			EditCustomDataForm editForm = new EditCustomDataForm (m_repositoryPath, latest);
			// The list is only reloaded when the dialog returns OK. Any other result leaves the
			// list and the current selection as they are.
			if (editForm.ShowDialog () == DialogResult.OK)
				RebuildAll ();
		}

		private void NewButton_Clicked (object sender, EventArgs e)
		{
			// Passes null in place of an existing entry, unlike the View/Edit path, which passes a
			// freshly fetched one.
			EditCustomDataForm editForm = new EditCustomDataForm (m_repositoryPath, null);

			if (editForm.ShowDialog () == DialogResult.OK)
				RebuildAll ();
		}

		private void RemoveButton_Clicked (object sender, EventArgs e)
		{
			// Get the selected item (should be enabled in this situation and non-null)
			IIsmCustomData item = SelectedData ();
			if (null == item)
				return;

			// Confirmation of deletion
			string caption = LocalizedStrings.DeleteCustomDataCaption;
			string message = LocalizedStrings.DeleteCustomDataMessage;

			// Only Cancel aborts, and closing the box without choosing also returns Cancel. OK
			// goes on to the API call.
			if (MessageBox.Show (message, caption, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
				return;

			DataManagement.IsmApi.SetCustomData (m_repositoryPath, item);

			// Reloads from the API so the list shows the repository's state after the call.
			RebuildAll ();
		}

		private void CloseButton_Clicked (object sender, EventArgs e)
		{
			Close ();
		}

		private void CustomDataListView_SelectionChanged (object sender, ListViewItemSelectionChangedEventArgs e)
		{
			UpdateButtons ();
		}

		private IIsmCustomData SelectedData ()
		{
			// There can only be 0 or 1 selected items since MultiSelect == false
			System.Windows.Forms.ListView.SelectedIndexCollection indices = m_customDataListView.SelectedIndices;
			int                                                   iEnd    = indices.Count;

			// MultiSelect is set to false, so the count is either 0 or 1. An empty selection
			// yields null, which callers treat as "no entry selected".
			if (iEnd < 1)
				return null;

			// indices[0] is a position in Items, not in m_customData. The entry itself is taken
			// from the row's Tag, so this does not depend on the two lists staying in the same
			// order.
			ListViewItem item = m_customDataListView.Items [indices [0]];

			IIsmCustomData ret = (IIsmCustomData) item.Tag;
			return ret;
		}

		#region Dispose and InitializeComponent

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// Only components owned by the container are disposed here; the base call then
			// disposes the child controls.
			if (disposing && (null != components))
			{
				components.Dispose ();
			}

			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (CustomDataForm));

			splitContainer1     = new SplitContainer ();
			m_customDataListView = new ListView    ();

			ApplicationId   = new ColumnHeader ();
			ApplicationName = new ColumnHeader ();
			DataId          = new ColumnHeader ();
			DataName        = new ColumnHeader ();

			label3 = new Label ();
			label2 = new Label ();
			label1 = new Label ();

			m_closeButton   = new Button ();
			m_removeButton  = new Button ();
			m_newButtom     = new Button ();
			m_viewEditButton = new Button ();

			// Layout is suspended while properties are applied and resumed at the end, so the
			// controls are arranged once instead of after every change.
			this.splitContainer1.Panel1.SuspendLayout ();
			this.splitContainer1.Panel2.SuspendLayout ();
			this.splitContainer1.SuspendLayout ();
			this.SuspendLayout ();

			//
			// splitContainer1
			//
			resources.ApplyResources (this.splitContainer1, "splitContainer1");
			// When the form is resized, Panel2 with the labels and buttons keeps its size and the
			// list view panel takes up the change.
			this.splitContainer1.FixedPanel   = FixedPanel.Panel2;
			this.splitContainer1.Name         = "splitContainer1";

			this.splitContainer1.Panel1.Controls.Add (this.m_customDataListView);

			this.splitContainer1.Panel2.Controls.Add (this.label3);
			this.splitContainer1.Panel2.Controls.Add (this.label2);
			this.splitContainer1.Panel2.Controls.Add (this.label1);
			this.splitContainer1.Panel2.Controls.Add (this.m_closeButton);
			this.splitContainer1.Panel2.Controls.Add (this.m_removeButton);
			this.splitContainer1.Panel2.Controls.Add (this.m_newButtom);
			this.splitContainer1.Panel2.Controls.Add (this.m_viewEditButton);

			//
			// m_customDataListView
			//
			this.m_customDataListView.Columns.AddRange (new ColumnHeader [] { this.ApplicationId, this.ApplicationName, this.DataId, this.DataName });
			resources.ApplyResources (this.m_customDataListView, "m_customDataListView");
			// SelectedData relies on this setting to read only the first selected index.
			this.m_customDataListView.MultiSelect          = false;
			this.m_customDataListView.Name                 = "m_customDataListView";
			this.m_customDataListView.UseCompatibleStateImageBehavior = false;
			this.m_customDataListView.View                 = View.Details;
			// Each selection or deselection re-evaluates the button states.
			this.m_customDataListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler (this.CustomDataListView_SelectionChanged);

			resources.ApplyResources (this.ApplicationId, "ApplicationId");

			resources.ApplyResources (this.ApplicationName, "ApplicationName");

			resources.ApplyResources (this.DataId, "DataId");

			resources.ApplyResources (this.DataName, "DataName");

			//
			// label3
			//
			resources.ApplyResources (this.label3, "label3");
			this.label3.Name         = "label3";

			//
			// label2
			//
			resources.ApplyResources (this.label2, "label2");
			this.label2.Name         = "label2";

			//
			// label1
			//
			resources.ApplyResources (this.label1, "label1");
			this.label1.Name         = "label1";

			//
			// m_closeButton
			//
			this.m_closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources (this.m_closeButton, "m_closeButton");
			this.m_closeButton.Name         = "m_closeButton";
			this.m_closeButton.UseVisualStyleBackColor = true;
			this.m_closeButton.Click       += new System.EventHandler (this.CloseButton_Clicked);

			//
			// m_removeButton
			//
			resources.ApplyResources (this.m_removeButton, "m_removeButton");
			this.m_removeButton.Name         = "m_removeButton";
			this.m_removeButton.UseVisualStyleBackColor = true;
			this.m_removeButton.Click       += new EventHandler (this.RemoveButton_Clicked);

			//
			// m_newButtom
			//
			resources.ApplyResources (this.m_newButtom, "m_newButtom");
			this.m_newButtom.Name           = "m_newButtom";
			this.m_newButtom.UseVisualStyleBackColor = true;
			this.m_newButtom.Click         += new System.EventHandler (this.NewButton_Clicked);

			//
			// m_viewEditButton
			//
			resources.ApplyResources (this.m_viewEditButton, "m_viewEditButton");
			this.m_viewEditButton.Name       = "m_viewEditButton";
			this.m_viewEditButton.UseVisualStyleBackColor = true;
			this.m_viewEditButton.Click     += new System.EventHandler (this.ViewEditButton_Clicked);

			// The Close button serves as both the accept and cancel button, so Enter and Escape
			// both close the form.
			this.AcceptButton   = this.m_closeButton;

			//
			// CustomDataForm
			//
			resources.ApplyResources (this, "$this");
			this.AutoScaleMode  = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton   = this.m_closeButton;
			this.Controls.Add (this.splitContainer1);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Name           = "CustomDataForm";

			this.splitContainer1.Panel1.ResumeLayout (false);
			this.splitContainer1.Panel2.ResumeLayout (false);
			this.splitContainer1.Panel2.PerformLayout ();
			this.splitContainer1.ResumeLayout (false);
			this.ResumeLayout (false);
		}

		private System.ComponentModel.IContainer components;

		private SplitContainer splitContainer1;
		private ListView m_customDataListView;
		private ColumnHeader ApplicationId;
		private ColumnHeader ApplicationName;
		private ColumnHeader DataId;
		private ColumnHeader DataName;

		private Button m_newButtom;
		private Button m_viewEditButton;
		private Button m_removeButton;
		private Button m_closeButton;

		private Label label3;
		private Label label2;
		private Label label1;
		#endregion
	}
}
