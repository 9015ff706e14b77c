using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Media;
using System.Drawing;
using System.Collections;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.IfcIO
{
	/// <summary>
	/// Ifc import/export progress Form
	/// </summary>
	internal partial class FormProgress : Form
	{
		// private data
		private ProgressIndicator m_indicator = null;
		private List<LogMessage> m_logMessages = new List<LogMessage>();

		/// <summary>
		/// Constructor
		/// </summary>
		public FormProgress(ProgressIndicator indicator)
		{
			m_indicator = indicator;

			InitializeComponent();
			Icon = SynchronizerUiUtils.GetIsmIcon();
			IsmHelpManager.RegisterForm(this, IsmHelpManager.Topic.ImportIfcProgressForm);
		}

		/// <summary>
		/// Occurs when form is constructed
		/// </summary>
		private void ProgressForm_Load(object sender, EventArgs e)
		{
			m_pictLogo.Image = Resources.LogoIFC;
			m_listLog.SmallImageList = m_imagesLevel;

			LoadSettings();
		}

		/// <summary>
		/// Load to and apply settings to the form
		/// </summary>
		private void LoadSettings()
		{
			m_checkBoxShowOnlyFirst.Checked = Settings.Default.LogListShowOnlyFirst;

			Rectangle pos = Settings.Default.FormProgressPosition;
			// An empty stored rectangle means nothing was saved yet. The designer size and column
			// widths are kept.
			if ((pos.Width <= 0) || (pos.Height <= 0))
				return;

			// check if form is inside any screen and set its position
			if (Screen.AllScreens.Any(screen => screen.Bounds.Contains(pos)))
			{
				this.DesktopBounds = pos;
			}
			// otherwise set only its size to default position
			else
			{
				this.Size = new Size(pos.Width, pos.Height);
			}

			// set columns width
			ArrayList columnWidth = Settings.Default.LogListColumnWidth;
			if (columnWidth == null)
				return;

			// The stored list may hold fewer or more widths than there are columns. Only the
			// common part is applied.
			int columnCount = Math.Min(columnWidth.Count, m_listLog.Columns.Count);
			for (int i = 0; i < columnCount; i++)
			{
			    int width = (int) columnWidth[i];
				m_listLog.Columns[i].Width = width;
			}
		}

		/// <summary>
		/// Save settings from the form
		/// </summary>
		private void SaveSettings()
		{
			// form posiotion
			Rectangle position = this.DesktopBounds;
			Settings.Default.FormProgressPosition = position;

			// columns width
			ArrayList columnWidth = new ArrayList();
			for (int i = 0; i < m_listLog.Columns.Count; i++)
			{
				int width = m_listLog.Columns[i].Width;
				columnWidth.Add(width);
			}
			Settings.Default.LogListColumnWidth = columnWidth;

			// log list show only first occurence
			Settings.Default.LogListShowOnlyFirst = m_checkBoxShowOnlyFirst.Checked;

			// save settings
			Settings.Default.Save();
		}

		/// <summary>
		/// Occurs when form is shown
		/// </summary>
		private void OnFormShown(object sender, EventArgs e)
		{
			UpdateState();
			// The state is shown at once rather than after the first 500 ms timer tick.
			m_updateTimer.Start();
		}

		/// <summary>
		/// Update state of progress
		/// </summary>
		private void UpdateState()
		{
			if (m_indicator.Finished)
			{
				// The finished state is entered once, because it hides the progress bar it checks.
				// Later timer ticks still collect log messages.
				SwicthToFinishedState();
			}

			// After a cancel, the label keeps the canceling text set by CancelOperation.
			if (!m_indicator.Canceled)
			{
				// update current phase
				string phaseName = m_indicator.PhaseName;
				if (phaseName != null)
				{
					m_labelPahse.Text = phaseName;
				}
			}

			if (m_progressBar.Visible)
			{
				// update progress bar
			    int currPercent = m_indicator.CurrPercent;
				// A percent of zero or less shows the marquee, since no real progress is known
				// yet.
				if (currPercent > 0)
				{
					m_progressBar.Style = ProgressBarStyle.Continuous;
					m_progressBar.Value = currPercent;
				}
				else
				{
					m_progressBar.Style = ProgressBarStyle.Marquee;
				}
			}

			// receive and add available messages
			IEnumerable<LogMessage> lstLog = m_indicator.GetLogMessages();
			AddLogMessages(lstLog);
		}

		/// <summary>
		/// Add multiple log messages to list of messages
		/// </summary>
		private void AddLogMessages(IEnumerable<LogMessage> lstLog)
		{
			if (lstLog != null)
			{
				foreach (LogMessage log in lstLog)
				{
					AddLogMessage(log);
				}
			}
		}

		/// <summary>
		/// Add specified log message to list of messages
		/// </summary>
		private void AddLogMessage(LogMessage msg)
		{
			// The check must run before the message is stored. Otherwise it would match its own
			// category and never be shown.
			bool toShow = IsLogMessageToShow(msg);
			// Every message is kept, shown or not, so toggling the filter or saving the log still
			// covers the full set.
			m_logMessages.Add(msg);
			if (!toShow)
				return;

			// item
			string strTime = msg.MsgTime;
			ListViewItem item = m_listLog.Items.Add(strTime);
			item.SubItems.Add(msg.Message);
			item.SubItems.Add(msg.Element);
			// The level's numeric value picks the image, so the level order must match the image
			// list order.
			item.ImageIndex = (int)msg.Level;
			item.Tag = msg;
			item.ToolTipText = msg.Message;
			item.EnsureVisible();
		}

		/// <summary>
		/// Determine if given message is to show in its list control
		/// </summary>
		private bool IsLogMessageToShow(LogMessage msg)
		{
			// when all messages to show
			if (!m_checkBoxShowOnlyFirst.Checked)
				return true;

			// when only first with specific message category
			foreach (LogMessage log in m_logMessages)
			{
				// Only messages already stored are compared, so the earliest message of each
				// category is the one listed.
				if (log.Category.Equals(msg.Category))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Switch to state when import/export operation is finished
		/// </summary>
		private void SwicthToFinishedState()
		{
			// call only once, when progress bar is visible
			if (m_progressBar.Visible)
			{
				m_btnClose.Visible = true;
				m_btnCancel.Visible = false;
				m_progressBar.Hide();
				m_labelPahse.Hide();
				m_labelComplete.Show();
				Activate();
				BringToFront();
				UseWaitCursor = false;

				SystemSounds.Asterisk.Play();
			}
		}

		/// <summary>
		/// Update timer tick event handler
		/// </summary>
		private void OnUpdateTimer(object sender, EventArgs e)
		{
			UpdateState();
		}

		/// <summary>
		/// Handle click event of cancel button
		/// </summary>
		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			CancelOperation();
		}

		/// <summary>
		/// Occurs when form is closing, ask user about canceling
		/// </summary>
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// when close by user while operation in progress
			if ((e.CloseReason == CloseReason.UserClosing) && (!m_indicator.Finished))
			{
				if (DialogResult.Yes == MessageBox.Show(Resources.Msg_CancelOperation, Resources.AppIdName,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				{
					CancelOperation();
				}

				// The form stays open even when the user confirms. It can be closed once the
				// operation reports finished.
				e.Cancel = true;
			}
			else
			{
				// Settings are saved only on a close that actually goes ahead.
				SaveSettings();
			}
		}

		/// <summary>
		/// Cancel import/export operation
		/// </summary>
		private void CancelOperation()
		{
			m_btnCancel.Visible = false;
			m_labelPahse.Text = Resources.Progress_Canceling;
			m_indicator.Canceled = true;
		}

		/// <summary>
		/// Close button click event handler
		/// </summary>
		private void ButtonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Check button show only firsts
		/// </summary>
		private void CheckShowOnlyFirst_CheckedChanged(object sender, EventArgs e)
		{
		    // The stored list is swapped for an empty one and replayed in its original order. This
		    // lets the filter judge each message against only those re-added before it.
		    List<LogMessage> bckLog = m_logMessages;
			m_logMessages = new List<LogMessage>();

			m_listLog.Items.Clear();
			AddLogMessages(bckLog);
		}

		/// <summary>
		/// Context menu copy list selection click event handler
		/// </summary>
		private void ListLogContextCopy(object sender, EventArgs e)
		{
		    string strText = "";
			foreach (ListViewItem item in m_listLog.SelectedItems)
			{
			    string strRow = "";
				foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
				{
					// Tabs go only between columns and newlines only between rows, with nothing
					// trailing.
					if (strRow.Count() != 0)
						strRow += "\t";	// column delimiter

					strRow += subItem.Text;
				}

				if (strText.Count() != 0)
					strText += "\n";	// row delimiter

				strText += strRow;
			}

			m_indicator.ToClipboard = strText;
		}

		/// <summary>
		/// Context menu copy list event handler
		/// </summary>
		private void ListLogCopy(object sender, EventArgs e)
		{
		    string strText = "";
			// All stored messages are copied, including those hidden by the filter.
			foreach (LogMessage msg in m_logMessages)
			{
				strText += msg.MsgTime + "\t" + msg.Message + "\t" + msg.Element + "\n";	// with row delimiter
			}

			m_indicator.ToClipboard = strText;
		}

		/// <summary>
		/// Save log button click event handler
		/// </summary>
		private void ButtonSaveLog_Click(object sender, EventArgs e)
		{
			try
			{
			    string filePath = GetLogFile();
				if (filePath == null)
					return;	// canceled by user

				// An existing file is overwritten; replacing it was confirmed in GetLogFile.
				using (StreamWriter stream = new StreamWriter(filePath))
				{
					SaveLog(stream);
				}

				string strMsg = string.Format(Resources.Msg_LogSaved, filePath);
				MessageBox.Show(strMsg, Resources.AppIdName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Resources.AppIdName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Get path to a log file
		/// </summary>
		private string GetLogFile()
		{
		    string baseFile = Settings.Default.ImportToDgnFile;
			// For example, "model.dgn" becomes "model.log.txt". A null setting yields null, which
			// the caller treats like a cancel.
			string filePath = Path.ChangeExtension(baseFile, "log.txt");
			if (File.Exists(filePath))
			{
			    string strMsg = string.Format(Resources.Msg_FileExistReplace, filePath);
				if (DialogResult.Yes != MessageBox.Show(strMsg, Resources.AppIdName,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				{
					return null;	// user does not want to replace file - cancel save operation
				}
			}

			return filePath;
		}

		/// <summary>
		/// Save log to specified stream
		/// </summary>
		private void SaveLog(StreamWriter stream)
		{
			foreach (LogMessage msg in m_logMessages)
			{
				// Each line holds level, time, message and element, each followed by a tab.
				stream.Write(msg.Level.ToString()); stream.Write('\t');
				stream.Write(msg.MsgTime); stream.Write('\t');
				stream.Write(msg.Message); stream.Write('\t');
				stream.Write(msg.Element); stream.Write('\t');
				stream.WriteLine();
			}
		}
	}
}
