/*
 * A Windows Forms window that lists distributed-processing jobs and shows the workers, details and
 * log of the selected job. Events from the shared JobListener may arrive on other threads. Each
 * handler waits while updates are suspended, then calls an Add or Update method that re-enters
 * itself on the UI thread through Invoke and edits the matching row under a lock on its list view.
 * Selecting a job clears the lower tabs and fills only the visible one; two static flags keep the
 * processors and details tabs from being rebuilt on every tab switch. Refresh, group changes and
 * deletes reload the whole list and restore the selection by job id.
 */
#region Using directives

using Bentley.UI.Controls.WinForms;
using Bentley.DistributedProcessing.JobManagement;
using Bentley.DistributedProcessing.UI;
using Bentley.DistributedProcessing.Localization;

using System;
using System.Collections;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;

#endregion Using directives

namespace Bentley.DistributedProcessing
	{
	/// <summary>
	/// Each job row's Tag holds its Job and each processor row's Tag holds its Worker; most methods
	/// find rows by casting Tag back and comparing ids.
	/// </summary>
	public class JobMonitor : System.Windows.Forms.Form
		{
		/// <summary>
		/// Each delegate matches one Add or Update method, so that method can pass itself to Invoke
		/// when it is called off the UI thread.
		/// </summary>
		private delegate void AddJobToJobListDelegate(Job job);
		private delegate void AddWorkerToWorkerListDelegate(Worker worker);
		private delegate void AddMachineMessagesToLogListDelegate(Machine machine);
		private delegate void AddWorkerMessagesToLogListDelegate(Worker worker);
		private delegate void UpdateJobStatusDelegate(string jobId, JobStatus status);
		private delegate void UpdateWorkerStatusDelegate(Worker worker);
		private delegate void UpdateJobInfoDelegate(string jobId, DateTime startTime, DateTime endTime);
		private delegate void UpdateJobProgressDelegate(string jobId, int percentComplete, string message);
		/// <summary>
		/// Static, so it is shared by every JobMonitor instance; while true, listener handlers
		/// block in WaitForSuspendUpdates and jobListView_SelectedIndexChanged returns at once.
		/// </summary>
		private static bool s_suspendUpdates = false;
        /// <summary>
        /// Being static, this flag and the next are shared across all open JobMonitor windows;
        /// PopulateJobData reads them to skip a tab that is already filled.
        /// </summary>
        private static bool s_jobDetailsPopulated = false; //set and clear in PopulateJobDetails and ClearJobData
        private static bool s_jobProcessorsPopulated = false; //set and clear in PopulateJobProcessors and ClearJobData
        private JobListener m_listener = null;
        /// <summary>
        /// The General grid built by PopulateJobDetails; ClearJobData sets it back to null, and
        /// UpdateJobStatus and UpdateJobInfo edit it only while it is non-null.
        /// </summary>
        private CustomizablePropertyGrid m_generalCustomizablePropertyGrid = null;

		public JobMonitor()
			{
            // JobListener.Instance is shared. The handlers attached below are detached in
            // Dispose.
            m_listener = JobListener.Instance;
			// The list views and combo box exist only after this call, so it must come before
			// PopulateJobList and the sorter setup.
			InitializeComponent();

			// Runs before the group combo box has a selection, so the filter in PopulateJobList
			// sees SelectedIndex -1 here.
			PopulateJobList();
			m_listener.Created       += new JobCreatedEventHandler(m_listener_Created);        //callback when a job is created
            m_listener.StatusUpdated += new JobStatusUpdateEventHandler(m_listener_StatusUpdated);      //callback when job status changes
			m_listener.ProgressUpdated += new JobProgressUpdateEventHandler(m_listener_ProgressUpdated); //callback when job progress changes
			m_listener.WorkerAdded   += new WorkerAddedEventHandler(m_listener_WorkerAdded);  //callback when a worker is added to the job
			m_listener.InfoUpdated   += new JobInfoUpdateEventHandler(m_listener_InfoUpdated); //callback when information about the job such as
																							   //start time, end time, etc changes
            m_listener.WorkerUpdated += new WorkerUpdatedEventHandler(m_listener_WorkerUpdated); //callback when something about the worker changes

			// listView_ColumnClick casts each ListViewItemSorter to ListViewColumnSorter, so all
			// three lists need one assigned here.
			this.jobListView.ListViewItemSorter = new ListViewColumnSorter(new int[]{5}, 0, new JobPriorityComparer());
			this.processorListView.ListViewItemSorter = new ListViewColumnSorter(new int[]{4});
			this.logListView.ListViewItemSorter = new ListViewColumnSorter(new int[]{4});

			// The designer already adds one resource item at index 0, so AllGroup lands after it;
			// PopulateJobList treats both index 0 and AllGroup as matching every job.
			groupsComboBox.Items.Add(Constants.AllGroup);
			if(Groups.AvailableGroups!=null)
				groupsComboBox.Items.AddRange(Groups.AvailableGroups);
			// Moving the selection from none to index 0 raises
			// groupsComboBox_SelectedIndexChanged, which calls RefreshAll and reloads the list
			// with every job.
			groupsComboBox.SelectedIndex = 0;
			}

		/// <summary>
		/// Blocks the calling thread, polling every 100 ms, until s_suspendUpdates is false; each
		/// listener handler calls it before touching the lists.
		/// </summary>
		private void WaitForSuspendUpdates()
			{
			while(s_suspendUpdates)
				{
				Thread.Sleep(100);
				}
			}

		private void m_listener_WorkerUpdated(object sender, WorkerUpdatedEventArgs eventArgs)
			{
			WaitForSuspendUpdates();
			UpdateWorkerStatus(eventArgs.UpdatedWorker);
			}

		private void m_listener_InfoUpdated(object sender, JobInfoUpdateEventArgs eventArgs)
			{
			WaitForSuspendUpdates();
			UpdateJobInfo(eventArgs.JobId, eventArgs.StartTime, eventArgs.EndTime);
			}

		private void m_listener_WorkerAdded(object sender,WorkerAddedEventArgs eventArgs)
			{
			WaitForSuspendUpdates();
			AddWorkerToWorkerList(eventArgs.AddedWorker);
			}

		private void m_listener_ProgressUpdated(object sender, JobProgressUpdateEventArgs eventArgs)
			{
			WaitForSuspendUpdates();
			UpdateJobProgress(eventArgs.JobId, eventArgs.PercentComplete, eventArgs.Message);
			}

		private void m_listener_StatusUpdated(object sender, JobStatusUpdateEventArgs eventArgs)
			{
			WaitForSuspendUpdates();
			UpdateJobStatus(eventArgs.JobId, eventArgs.Status);
			}

		/// <summary>
		/// The event carries only the id, so a new Job is built from it and its title, status and
		/// progress are read when the row is made.
		/// </summary>
		private void m_listener_Created(object sender, JobCreatedEventArgs eventArgs)
			{
			WaitForSuspendUpdates();
			AddJobToJobList(new Job(eventArgs.JobId));
			}

		#region Methods for populating and updating list items
		/// <summary>
		/// Builds a seven-cell row: priority, title, status, progress, user, submitted time, group.
		/// A complete job shows "100%"; otherwise PercentComplete 40 with message "copying" gives
		/// "40% copying". Any exception while reading the job drops the row without notice.
		/// </summary>
		private void AddJobToJobList(Job job)
			{
			// Invoke is synchronous, so a listener thread waits here until the UI thread has added
			// the row.
			if(this.jobListView.InvokeRequired)
				this.Invoke(new AddJobToJobListDelegate(this.AddJobToJobList), new object[]{job});
			else
				{
				lock(this.jobListView)
					{
					try
						{
                        JobProgress progress = job.Progress;
                        string progressString = job.Status == JobStatus.Complete ? "100%" : (progress.PercentComplete + "% " + progress.Message);
                        // The int stored in SubItems[3].Tag is what UpdateJobProgress compares new
                        // values against; for a complete job it still holds the raw
                        // PercentComplete, not 100.
                        ListViewItem lvi = new ListViewItem(new string[]{job.Priority.ToString(), job.Title, job.Status.ToString(), progressString, job.WindowsUser, job.SubmittedTime.ToString(), job.Group});
						
						//percentComplete is used for sorting when column[3] is clicked. Must store value
						//as int in tag since column contains a string not a number.
						lvi.SubItems[3].Tag = (int)progress.PercentComplete;
						lvi.ToolTipText = job.Title;
						// Later status, progress, selection and toolbar code all cast this Tag
						// back to Job.
						lvi.Tag = job;
						this.jobListView.Items.Add(lvi);
						}
					catch(Exception) { }
					}
				}
			}

		/// <summary>
		/// Matches on the pair of process id and computer name, the same key UpdateWorkerStatus
		/// uses; callers hold the processorListView lock.
		/// </summary>
		private bool WorkerAlreadyAdded(Worker worker)
			{
			foreach(ListViewItem listViewItem in processorListView.Items)
				{
				Worker w = (Worker)listViewItem.Tag;
				if(worker.Pid==w.Pid && worker.ComputerName==w.ComputerName)
					return true;
				}
			
			return false;
			}	

		/// <summary>
		/// The processor list shows workers of the first selected job only, so a worker whose JobId
		/// differs from that job, or any worker when nothing is selected, is dropped.
		/// </summary>
		private void AddWorkerToWorkerList(Worker worker)
			{
			if(this.processorListView.InvokeRequired)
				this.Invoke(new AddWorkerToWorkerListDelegate(AddWorkerToWorkerList), new object[]{worker});
			else
				{
				lock(this.jobListView)
					{
					if(jobListView.SelectedItems.Count==0)
						return;
					
					Job job = (Job)jobListView.SelectedItems[0].Tag;
					if(job==null || job.Id!=worker.JobId)
						return;
					}

				// The job-list lock is released before this one is taken, so the two locks are
				// never held together here.
				lock(this.processorListView)
					{
					try
						{
						// Prevents a second row when both PopulateJobProcessors and a WorkerAdded
						// event report the same worker.
						if(WorkerAlreadyAdded(worker))
							return;

						DateTime lastUpdate = worker.LastUpdate;
						// A LastUpdate of DateTime.MinValue shows as an empty cell;
						// UpdateWorkerStatus and the detail grids apply the same rule to their
						// times.
						ListViewItem lvi = new ListViewItem(new string[]{worker.ComputerName, worker.Pid.ToString(), worker.Status.ToString(), worker.StatusMessage, lastUpdate==DateTime.MinValue ? string.Empty : lastUpdate.ToString()});
						lvi.Tag = worker;
						this.processorListView.Items.Add(lvi);
						}
					catch(Exception) { }
					}
				}
	    	}

		/// <summary>
		/// Appends one row per log message with computer, pid, severity, text and time; a message
		/// that throws is skipped and the loop goes on.
		/// </summary>
		private void AddWorkerMessagesToLogList(Worker worker)
			{
			if(this.logListView.InvokeRequired)
				this.Invoke(new AddWorkerMessagesToLogListDelegate(this.AddWorkerMessagesToLogList), new object[]{worker});
			else
				{
				lock(this.logListView)
					{
					foreach(LogMessage message in worker.LogMessages)
						{
						try
							{
							ListViewItem lvi = new ListViewItem(new string[]{worker.ComputerName, worker.Pid.ToString(), message.Severity.ToString(), message.Message, message.Time.ToString()});
							lvi.ToolTipText = message.Message; 
							this.logListView.Items.Add(lvi);
							}
						catch(Exception) { }
						}
					}
				}
			
			}

		/// <summary>
		/// Same five-cell layout as worker messages, but the pid cell holds the literal "all"
		/// because a machine message has no single process.
		/// </summary>
		private void AddMachineMessagesToLogList(Machine machine)
			{
			if(this.logListView.InvokeRequired)
				this.Invoke(new AddMachineMessagesToLogListDelegate(this.AddMachineMessagesToLogList), new object[]{machine});
			else
				{
				lock(this.logListView)
					{
					foreach(LogMessage message in machine.LogMessages)
						{
						try
							{
							ListViewItem lvi = new ListViewItem(new string[]{machine.ComputerName, "all", message.Severity.ToString(), message.Message, message.Time.ToString()});
							lvi.ToolTipText = message.Message;
							this.logListView.Items.Add(lvi);
							}
						catch(Exception) { }
						}
					}
				}
			}

		/// <summary>
		/// Sets the status cell of every row with this id. Complete also sets the progress text to
		/// "100%" but leaves SubItems[3].Tag as it was.
		/// </summary>
		private void UpdateJobStatus(string jobId, JobStatus status)
			{
			if(this.jobListView.InvokeRequired)
				this.Invoke(new UpdateJobStatusDelegate(this.UpdateJobStatus), new object[]{jobId, status});
			else
				{
				lock(this.jobListView)
					{
					try
						{
						foreach(ListViewItem lvi in jobListView.Items) 
							{
							if(((Job)lvi.Tag).Id.Equals(jobId))
								{
                                if(status==JobStatus.Complete)
                                    lvi.SubItems[3].Text = "100%";
								lvi.SubItems[2].Text = status.ToString();
								}
							}

						// The General grid's Status field follows the change only when exactly one
						// job is selected and it is this job.
						if(m_generalCustomizablePropertyGrid!=null && jobListView.SelectedIndices.Count==1)
							{
							Job job = (Job)jobListView.SelectedItems[0].Tag;
							if(job!=null && job.Id==jobId)
								m_generalCustomizablePropertyGrid.EditProperty("Status", status.ToString());
							}
						}
					catch(Exception) { }
					}
				}
			}

		/// <summary>
		/// InvokeRequired is checked on jobListView while processorListView is edited; both are
		/// created on the same thread in InitializeComponent, so either answers the thread
		/// question.
		/// </summary>
		private void UpdateWorkerStatus(Worker worker)
			{
			if(this.jobListView.InvokeRequired)
				this.Invoke(new UpdateWorkerStatusDelegate(this.UpdateWorkerStatus), new object[]{worker});
			else
				{
				lock(this.jobListView)
					{
					try
						{
						// Rows belong to the selected job only, so updates for workers of other
						// jobs are ignored.
						if(jobListView.SelectedIndices.Count==1)
							{
							Job job = (Job)jobListView.SelectedItems[0].Tag;
							if(job!=null && job.Id==worker.JobId)
								{
								foreach(ListViewItem lvi in processorListView.Items)
									{
									Worker w = (Worker)lvi.Tag;
									if(w.Pid==worker.Pid && w.ComputerName.Equals(worker.ComputerName))
										{
										lvi.SubItems[2].Text = worker.Status.ToString();
										lvi.SubItems[3].Text = worker.StatusMessage;
										DateTime lastUpdate = worker.LastUpdate;
										lvi.SubItems[4].Text = lastUpdate==DateTime.MinValue ? string.Empty : lastUpdate.ToString();
										}
									}
								}
							}
						}
					catch(Exception) { }
					}
				}
			}

		/// <summary>
		/// Start and end times reach the screen only through the General grid on the details tab;
		/// DateTime.MinValue shows as an empty field.
		/// </summary>
		private void UpdateJobInfo(string jobId, DateTime startTime, DateTime endTime)
			{
			if(this.jobListView.InvokeRequired)
				this.Invoke(new UpdateJobInfoDelegate(this.UpdateJobInfo), new object[]{jobId, startTime, endTime});
			else
                {
                lock(this.jobListView)
                    {
                    try
                        {
                        if(m_generalCustomizablePropertyGrid != null && jobListView.SelectedIndices.Count==1)
                            {
                            Job job = (Job)jobListView.SelectedItems[0].Tag;
                            if(job!=null && job.Id==jobId)
                                {
                                m_generalCustomizablePropertyGrid.EditProperty("Start Time", startTime==DateTime.MinValue ? string.Empty : startTime.ToString());
                                m_generalCustomizablePropertyGrid.EditProperty("End Time", endTime==DateTime.MinValue ? string.Empty : endTime.ToString());
                                }
                            }
                        }
                    catch(Exception) { }
                    }
                }
			}

		/// <summary>
		/// Accepts only a percentage strictly above the one stored in the row's Tag, so repeated or
		/// late events cannot move progress back: with 40 stored, 35 is ignored, while 60 with
		/// "merging" shows "60% merging" and stores 60.
		/// </summary>
		private void UpdateJobProgress(string jobId, int percentComplete, string message)
			{
			if(this.jobListView.InvokeRequired)
				this.Invoke(new UpdateJobProgressDelegate(this.UpdateJobProgress), new object[]{jobId, percentComplete, message});
			else
				{
				lock(this.jobListView)
					{
					try
						{
						foreach(ListViewItem lvi in jobListView.Items) 
							{
							if(((Job)lvi.Tag).Id.Equals(jobId))
								{
								if((int)lvi.SubItems[3].Tag < percentComplete)
									{
									lvi.SubItems[3].Text = percentComplete + "% " + message;
									lvi.SubItems[3].Tag = percentComplete;
									// Stops after the first row it changes; rows with this id that
									// are not updated let the loop continue.
									break; //exit loop
									}
								}
							}
						}
					catch
						{
						}
					}
				}
			}
		#endregion

        /// <summary>
        /// Reads every job and adds those that pass the group filter; an exception from GetAllJobs
        /// or from reading a job stops the loop and keeps the rows added so far.
        /// </summary>
        private void PopulateJobList()
        {
            try
            {
                foreach(Job job in Job.GetAllJobs())
                {
                    // Index 0 and the Constants.AllGroup entry match every job. Any other entry
                    // must equal the job's Group.
                    if(groupsComboBox.SelectedIndex==0 || Constants.AllGroup.Equals(groupsComboBox.SelectedItem) || job.Group.Equals(groupsComboBox.SelectedItem))
                    {
                        AddJobToJobList(job);
                    }
                }
            }
            catch(Exception) { }
        }

		#region Methods that handle events for list items
		/// <summary>
		/// Shared by all three list views. Clicking the current sort column flips the order;
		/// clicking another column sorts by it ascending, so clicking column 2 twice gives
		/// ascending then descending.
		/// </summary>
		private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			ListView     listView     = (ListView)sender;
			ListViewColumnSorter sorter = (ListViewColumnSorter)listView.ListViewItemSorter;
			
			if(listView!=null && sorter!=null)
			{
				if(e.Column == sorter.SortColumn)
				{
					if(sorter.Order == SortOrder.Ascending)
					{
						sorter.Order = SortOrder.Descending;
					}
					else
					{
						sorter.Order = SortOrder.Ascending;
					}
				}
				else
				{  // Set the column number that is to be sorted; default to ascending.
					sorter.SortColumn = e.Column;
					sorter.Order   = SortOrder.Ascending;
				}
				
				// Perform the sort with these new sort options.
				listView.Sort();
			}
		}

		/// <summary>
		/// For each selected job, a Canceled status is set to InProgress and each machine in
		/// Processed is set to Restarted; other states are left alone. A job that throws is
		/// skipped.
		/// </summary>
		private void resumeJobButton_Click(object sender, System.EventArgs e)
		{
			lock(this.jobListView)
				{
                foreach (ListViewItem selected in jobListView.SelectedItems)
				{
					try
					{
                        Job job = (Job)selected.Tag;

                        if(job.Status == JobStatus.Canceled)
                            job.Status = JobStatus.InProgress;

                        Machine[] machines = job.Machines;
                        foreach(Machine machine in machines)
                        {
                            if(machine.Status == MachineStatus.Processed)
                                machine.Status = MachineStatus.Restarted;
                        }
					}
					catch(Exception) { }
				}
			}
		}
		
		/// <summary>
		/// Asks with localized texts, then calls Cancel on each selected job; rows are not edited
		/// here, and a job that throws is skipped.
		/// </summary>
		private void cancelJobButton_Click(object sender, System.EventArgs e)
		{
            if (DialogResult.Yes != MessageBox.Show(I18N.GetString("DETAIL_CancelSelectedJobs"), I18N.GetString("BRIEF_CancelSelectedJobs"), MessageBoxButtons.YesNo))
                return;

			lock(this.jobListView)
				{
				foreach(ListViewItem selected in jobListView.SelectedItems)
					{
					try
						{
						Job job = (Job)selected.Tag;
						job.Cancel();
						}
					catch(Exception) { }
					}
				}
		}

		/// <summary>
		/// Clears the log, then adds machine messages followed by worker messages. The finally
		/// block means worker messages are still added and sorted when reading the machines throws.
		/// </summary>
		private void PopulateJobLog(Job job)
			{
			lock(this.logListView)
				{
				if(logListView.Items.Count>0)
					logListView.Items.Clear();
				}
			try
				{
				Machine[] machines = job.Machines;
				if(machines!=null)
					{
					foreach(Machine machine in machines)
						{
						AddMachineMessagesToLogList(machine);
						}
					}
				}
			catch{}
			finally
				{
				try
					{
					Worker[] workers = job.Workers;
					if(workers!=null)
						{
						foreach(Worker worker in workers)
							{
							AddWorkerMessagesToLogList(worker);
							}
						}
					// Rows were appended unsorted, so the active sorter is applied once after all
					// are in.
					logListView.Sort();
					}
				catch{}
				}
			}

		/// <summary>
		/// The flag is set even when reading the workers throws, so PopulateJobData does not retry
		/// until ClearJobData resets it.
		/// </summary>
		private void PopulateJobProcessors(Job job)
			{
			try
				{
				Worker[] workers = job.Workers;
				if(workers!=null)
					{
					// Each call also checks the selected job and skips duplicates, as
					// AddWorkerToWorkerList does for events.
					foreach(Worker worker in workers)
						AddWorkerToWorkerList(worker);
					}
				processorListView.Sort();
				}
			catch(Exception) { /* continue populating */ }

			s_jobProcessorsPopulated = true;
			}

		private void PopulateJobDetails(Job job)
			{
			//populate with general job info that is always set at the time the job is created
			m_generalCustomizablePropertyGrid = new CustomizablePropertyGrid();
			// Three fresh grids are built on each call; ClearJobData removes the previous ones
			// from their panels first.
			CustomizablePropertyGrid jobDataCustomizablePropertyGrid = new CustomizablePropertyGrid();
			CustomizablePropertyGrid customInformationCustomizablePropertyGrid = new CustomizablePropertyGrid();
			try
				{
                // Layout stays suspended while properties are added and is resumed in the finally
                // block whether or not loading fails.
                ControlUtilities.RecursiveSuspendLayout(m_generalCustomizablePropertyGrid);
                ControlUtilities.RecursiveSuspendLayout(jobDataCustomizablePropertyGrid);
                ControlUtilities.RecursiveSuspendLayout(customInformationCustomizablePropertyGrid);

                m_generalCustomizablePropertyGrid.AutoSize = true;
                m_generalCustomizablePropertyGrid.Dock = DockStyle.Fill;
				// Each AddProperty call is given the group panel's content panel that the grid is
				// later added to.
				m_generalCustomizablePropertyGrid.AddProperty("Status",         job.Status.ToString(), groupPanelGeneral.ContentPanel);
				m_generalCustomizablePropertyGrid.AddProperty("Submitted Time", job.SubmittedTime==DateTime.MinValue ? string.Empty : job.SubmittedTime.ToString(), groupPanelGeneral.ContentPanel);
				m_generalCustomizablePropertyGrid.AddProperty("Submitted By",   job.WindowsUser.ToString(),  groupPanelGeneral.ContentPanel);
				m_generalCustomizablePropertyGrid.AddProperty("Start Time",     job.StartTime==DateTime.MinValue ? string.Empty : job.StartTime.ToString(),   groupPanelGeneral.ContentPanel);
				m_generalCustomizablePropertyGrid.AddProperty("End Time",       job.EndTime==DateTime.MinValue ? string.Empty : job.EndTime.ToString(),     groupPanelGeneral.ContentPanel);

				jobDataCustomizablePropertyGrid.AutoSize = true;
				jobDataCustomizablePropertyGrid.Dock = DockStyle.Fill;
				JobData jobData = job.Data;
				if(jobData!=null)
					{
					foreach(string key in jobData.Keys)
						{
						jobDataCustomizablePropertyGrid.AddProperty(key, jobData[key], groupPanelJobData.ContentPanel);
						}
					}

				customInformationCustomizablePropertyGrid.AutoSize = true;
				customInformationCustomizablePropertyGrid.Dock = DockStyle.Fill;
				Hashtable customInformation = job.CustomInformation;
				if(customInformation!=null)
					{
					foreach(string key in customInformation.Keys)
						{
						//key = title, customInformation[key]=string[]
						customInformationCustomizablePropertyGrid.AddProperty(key, (string[])customInformation[key], groupPanelCustomInformation.ContentPanel);
						}
					}

                // The container is suspended too, so adding the three grids below triggers one
                // layout pass at the end.
                ControlUtilities.RecursiveSuspendLayout(groupPanelContainer1);

                groupPanelGeneral.ContentPanel.AutoSize = true;
                groupPanelGeneral.ContentPanel.Controls.Add(m_generalCustomizablePropertyGrid);

                groupPanelJobData.ContentPanel.AutoSize = true;
                groupPanelJobData.ContentPanel.Controls.Add(jobDataCustomizablePropertyGrid);

                groupPanelCustomInformation.ContentPanel.AutoSize = true;
                groupPanelCustomInformation.ContentPanel.Controls.Add(customInformationCustomizablePropertyGrid);
				}
			catch(Exception) 
				{ 
				// Any failure while reading the job or building the grids ends up here; grids that
				// were already added stay in their panels.
				MessageBox.Show(this, "Error loading job details.", "Error", MessageBoxButtons.OK); 
				}
			finally
				{
                ControlUtilities.RecursiveResumeLayout(m_generalCustomizablePropertyGrid);
                ControlUtilities.RecursiveResumeLayout(jobDataCustomizablePropertyGrid);
                ControlUtilities.RecursiveResumeLayout(customInformationCustomizablePropertyGrid);

                ControlUtilities.RecursiveResumeLayout(groupPanelContainer1);
                // A single layout pass after resuming places all three grids at their new sizes.
                groupPanelContainer1.PerformLayout();
				}

			// Set even after an error, so PopulateJobData does not rebuild the details until
			// ClearJobData runs.
			s_jobDetailsPopulated = true;
			}

		/// <summary>
		/// Resets both flags first so the next PopulateJobData rebuilds, then empties the processor
		/// and log lists and removes the detail grids. Setting m_generalCustomizablePropertyGrid to
		/// null stops UpdateJobStatus and UpdateJobInfo from editing a grid that is no longer
		/// shown.
		/// </summary>
		private void ClearJobData()
			{
			s_jobDetailsPopulated = false;
			s_jobProcessorsPopulated = false;

			lock(this.processorListView)
				processorListView.Items.Clear();

			lock(this.logListView)
				logListView.Items.Clear();

			ControlUtilities.RecursiveSuspendLayout(groupPanelContainer1);

            lock(this.groupPanelJobData)
                {
                groupPanelJobData.ContentPanel.Controls.Clear();
                m_generalCustomizablePropertyGrid = null;
                groupPanelContainer1.PerformLayout();
                }

            lock(this.groupPanelGeneral)
                {
                groupPanelGeneral.ContentPanel.Controls.Clear();
                }

            lock(this.groupPanelCustomInformation)
                {
                groupPanelCustomInformation.ContentPanel.Controls.Clear();
                }

            ControlUtilities.RecursiveResumeLayout(groupPanelContainer1);
			}

		/// <summary>
		/// Fills only the visible tab and only when exactly one job is selected. The log tab has no
		/// flag, so it is rebuilt each time it is shown. Monitor locks are reentrant, so
		/// AddWorkerToWorkerList taking the jobListView lock again on the same thread does not
		/// block.
		/// </summary>
		private void PopulateJobData()
			{
			lock(this.jobListView)
				{
				if(jobListView.SelectedItems.Count==1)
					{
					Job job = (Job)jobListView.SelectedItems[0].Tag;
					if(job!=null)
						{
						if(tabControl.SelectedTab==tabPageProcessors && !s_jobProcessorsPopulated)
							PopulateJobProcessors(job);
						else if(tabControl.SelectedTab==tabPageDetails && !s_jobDetailsPopulated)
							PopulateJobDetails(job);
						else if(tabControl.SelectedTab==tabPageLog)
							PopulateJobLog(job);
						}
					}						
				}
			}

		private void jobListView_SelectedIndexChanged(object sender, System.EventArgs e)
			{
			// DeleteSelectedJobs raises the flag around its own ClearJobData.
			if(s_suspendUpdates)
				return;

			ClearJobData();
			PopulateJobData();
			}

		/// <summary>
		/// Allows editing the priority label only when the mouse is over the first column of the
		/// item and the item's user cell equals the current Windows account name.
		/// </summary>
		private void jobListView_BeforeLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
			{
			try
				{
				ListView listView = (ListView)sender;
				ListViewItem clickedItem = listView.Items[e.Item];
				Rectangle bounds = clickedItem.Bounds;
				// Narrows the item bounds to the width of column 0, the priority column, so a
				// click on another cell cancels the edit.
				bounds.Width = listView.Columns[0].Width;
				
				if(clickedItem==null || //no item selected
					!(bounds).Contains(listView.PointToClient(Cursor.Position)) || //not the proper column
					!clickedItem.SubItems[4].Text.Equals(WindowsIdentity.GetCurrent().Name)) //not the correct windows user
					{
					e.CancelEdit = true;
					}
				}
			catch(Exception) 
				{
				}
			}

		/// <summary>
		/// A null Label means the edit was left without change. Accepts whole numbers 0 through 100
		/// and writes them to the Job's Priority: "101" or "-1" cancel, and "abc" makes
		/// Convert.ToInt32 throw, which cancels through the catch.
		/// </summary>
		private void jobListView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
			{
			try
				{
				if(e.Label==null)
					return;
				int newPriority = Convert.ToInt32(e.Label);
				if(newPriority<0 || newPriority>100)
					{
					e.CancelEdit = true;
					}
				else
					{
					ListView listView = (ListView)sender;
					ListViewItem lvi = listView.Items[e.Item];
					if(lvi!=null)
						((Job)lvi.Tag).Priority = newPriority;
					}				
				}
			catch(Exception)
				{
				e.CancelEdit = true;
				}
			}

		/// <summary>
		/// Records the selected job ids and the first selected index, clears and reloads the list,
		/// then reselects rows by id. If none of the old jobs is left, the row at the old index is
		/// selected, clamped to the last row: old index 7 with 5 rows left selects row 4.
		/// </summary>
		private void RefreshAll()
			{
			ArrayList selectedJobIds = null;
			int selectedIndex=0;
			lock(this.jobListView)
				{
				if(jobListView.SelectedIndices.Count>0)
					{
					selectedIndex = jobListView.SelectedIndices[0];
					selectedJobIds = new ArrayList(jobListView.SelectedIndices.Count);
					foreach(ListViewItem lvi in jobListView.SelectedItems)
						{
						selectedJobIds.Add(((Job)lvi.Tag).Id);
						}
					}
				jobListView.Items.Clear();
				jobListView.Sort();
				}

			PopulateJobList();  //AddJobToJobList locks jobListView

			PopulateJobData();  //locks jobListView

			if(selectedJobIds!=null) //reset the selection and sort column since populating the grid reloads everything from the server
				{
				foreach(ListViewItem lvi in jobListView.Items)
					{
					foreach(string id in selectedJobIds)
						{
						if(((Job)lvi.Tag).Id==id)
							{
							// Each change to Selected raises jobListView_SelectedIndexChanged,
							// which clears and repopulates the tabs for the new selection.
							lvi.Selected = true;
							lvi.EnsureVisible();
							}
						}
					}
				if(jobListView.SelectedIndices.Count<1 && jobListView.Items.Count>0) //original job was removed and others remain
					{
					if(selectedIndex >= jobListView.Items.Count)
						selectedIndex = jobListView.Items.Count-1;
					jobListView.Items[selectedIndex].Selected = true;
					jobListView.Items[selectedIndex].EnsureVisible();
					}

				// Focus moves to the first selected row so keyboard actions such as Delete act
				// from there.
				if(jobListView.SelectedItems.Count>0)
					jobListView.FocusedItem = jobListView.SelectedItems[0];
				}
			}

		private void toolStripButtonRefresh_Click(object sender, System.EventArgs e)
			{
			// The tabs are cleared before the reload so the selection restored by RefreshAll
			// rebuilds them from current data.
			ClearJobData();
			RefreshAll();
			}

		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
			{
			PopulateJobData();
			}

		private void groupsComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
			{
			// The reload reads the new SelectedItem in PopulateJobList's filter.
			RefreshAll();
			}

		/// <summary>
		/// After confirmation, each selected job is cancelled and then removed, with failures
		/// skipped, after which the tabs are cleared and the list reloaded.
		/// </summary>
		private void DeleteSelectedJobs()
			{
            if (DialogResult.Yes != MessageBox.Show(I18N.GetString("DETAIL_DeleteSelectedJobs"), I18N.GetString("BRIEF_DeleteSelectedJobs"), MessageBoxButtons.YesNo))
                return;

			lock(this.jobListView)
				{
				foreach(ListViewItem job in jobListView.SelectedItems)
					{
					try
						{
						((Job)job.Tag).Cancel();
						((Job)job.Tag).Remove();
						}
					catch{}
					}					
				// Raised only around ClearJobData; listener handlers that fire meanwhile wait in
				// WaitForSuspendUpdates.
				s_suspendUpdates = true;
				ClearJobData();
				s_suspendUpdates = false;
				RefreshAll();
				}
			}

		private void deleteJobButton_Click(object sender, System.EventArgs e)
			{
			DeleteSelectedJobs();
			}

		private void jobListView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
			{
			// Ctrl+A adds every index to the selection; Delete goes through the same confirmation
			// as the toolbar button.
			if(e.Control && e.KeyCode==Keys.A) //select all
				{
				for(int i=0;i<jobListView.Items.Count;i++)
					jobListView.SelectedIndices.Add(i);
				return;
				}
			else if(e.KeyCode==Keys.Delete)
				DeleteSelectedJobs();
			}
		#endregion
	
		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Removal with new delegate instances works because delegates compare equal by target and
		/// method, so the shared JobListener stops calling into this form once it is disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
			{
			if( disposing )
				{
				if( m_listener != null )
					{
					m_listener.Created         -= new JobCreatedEventHandler(m_listener_Created);
					m_listener.StatusUpdated   -= new JobStatusUpdateEventHandler(m_listener_StatusUpdated);
					m_listener.ProgressUpdated -= new JobProgressUpdateEventHandler(m_listener_ProgressUpdated);
					m_listener.WorkerAdded     -= new WorkerAddedEventHandler(m_listener_WorkerAdded);
					m_listener.InfoUpdated     -= new JobInfoUpdateEventHandler(m_listener_InfoUpdated);
					m_listener.WorkerUpdated   -= new WorkerUpdatedEventHandler(m_listener_WorkerUpdated);
					}
				if( components != null )
					components.Dispose();
				}
			base.Dispose( disposing );
			}
		
		/// <summary>
		/// Builds the form: a split container with the job list and label in one panel and the
		/// Processors, Details and Log tabs in the other, plus the tool strip and status bar.
		/// Texts, sizes and column headers come from the form resources through ApplyResources. It
		/// also wires list, tab, combo and button events to the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobMonitor));
            Bentley.UI.Controls.WinForms.GroupPanel.StandardGroupPanelRenderer standardGroupPanelRenderer1 = new Bentley.UI.Controls.WinForms.GroupPanel.StandardGroupPanelRenderer();
            Bentley.UI.Controls.WinForms.GroupPanel.StandardGroupPanelRenderer standardGroupPanelRenderer2 = new Bentley.UI.Controls.WinForms.GroupPanel.StandardGroupPanelRenderer();
            Bentley.UI.Controls.WinForms.GroupPanel.StandardGroupPanelRenderer standardGroupPanelRenderer3 = new Bentley.UI.Controls.WinForms.GroupPanel.StandardGroupPanelRenderer();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.tabPageProcessors = new System.Windows.Forms.TabPage();
            this.processorListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageDetails = new System.Windows.Forms.TabPage();
            this.groupPanelContainer1 = new Bentley.UI.Controls.WinForms.GroupPanel.GroupPanelContainer();
            this.groupPanelGeneral = new Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel();
            this.groupPanelJobData = new Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel();
            this.groupPanelCustomInformation = new Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel();
            this.tabPageLog = new System.Windows.Forms.TabPage();
            this.logListView = new System.Windows.Forms.ListView();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader20 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.jobLabel = new System.Windows.Forms.Label();
            this.deleteJobButton = new System.Windows.Forms.ToolStripButton();
            this.messageCenter = new System.Windows.Forms.StatusBarPanel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.jobListView = new System.Windows.Forms.ListView();
            this.colHeaderPriority = new System.Windows.Forms.ColumnHeader();
            this.colHeaderJobTitle = new System.Windows.Forms.ColumnHeader();
            this.colHeaderStatus = new System.Windows.Forms.ColumnHeader();
            this.colHeaderPercentComplete = new System.Windows.Forms.ColumnHeader();
            this.colHeaderUserName = new System.Windows.Forms.ColumnHeader();
            this.colHeaderStartTime = new System.Windows.Forms.ColumnHeader();
            this.colHeaderGroupName = new System.Windows.Forms.ColumnHeader();
            this.toolStrip = new Bentley.UI.Controls.WinForms.ToolBoxToolStrip();
            this.resumeJobButton = new System.Windows.Forms.ToolStripButton();
            this.cancelJobButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.groupsComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.messageCenter2 = new System.Windows.Forms.StatusBarPanel();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.tabPageProcessors.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageDetails.SuspendLayout();
            this.groupPanelContainer1.SuspendLayout();
            this.tabPageLog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.messageCenter)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.messageCenter2)).BeginInit();
            this.SuspendLayout();
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // tabPageProcessors
            // 
            this.tabPageProcessors.Controls.Add(this.processorListView);
            resources.ApplyResources(this.tabPageProcessors, "tabPageProcessors");
            this.tabPageProcessors.Name = "tabPageProcessors";
            this.tabPageProcessors.UseVisualStyleBackColor = true;
            // 
            // processorListView
            // 
            this.processorListView.AllowColumnReorder = true;
            this.processorListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            resources.ApplyResources(this.processorListView, "processorListView");
            this.processorListView.FullRowSelect = true;
            this.processorListView.HideSelection = false;
            this.processorListView.Name = "processorListView";
            this.processorListView.UseCompatibleStateImageBehavior = false;
            this.processorListView.View = System.Windows.Forms.View.Details;
            this.processorListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageProcessors);
            this.tabControl.Controls.Add(this.tabPageDetails);
            this.tabControl.Controls.Add(this.tabPageLog);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPageDetails
            // 
            resources.ApplyResources(this.tabPageDetails, "tabPageDetails");
            this.tabPageDetails.Controls.Add(this.groupPanelContainer1);
            this.tabPageDetails.Name = "tabPageDetails";
            this.tabPageDetails.UseVisualStyleBackColor = true;
            // 
            // groupPanelContainer1
            // 
            this.groupPanelContainer1.AllowDrop = true;
            this.groupPanelContainer1.AllowGroupHeaderContextMenuManagement = false;
            this.groupPanelContainer1.AllowGroupPanelReordering = true;
            this.groupPanelContainer1.AllowGroupPanelShowHide = false;
            this.groupPanelContainer1.AllowMultipleOpenGroups = true;
            this.groupPanelContainer1.AutoOpenOptions = Bentley.UI.Controls.WinForms.GroupPanel.GroupAutoOpenOptions.OpenOnMouseClick;
            this.groupPanelContainer1.Controls.Add(this.groupPanelGeneral);
            this.groupPanelContainer1.Controls.Add(this.groupPanelJobData);
            this.groupPanelContainer1.Controls.Add(this.groupPanelCustomInformation);
            resources.ApplyResources(this.groupPanelContainer1, "groupPanelContainer1");
            this.groupPanelContainer1.InterGroupPadding = 4;
            this.groupPanelContainer1.LayoutPreset = Bentley.UI.Controls.WinForms.GroupPanel.GroupLayoutPreset.SingleColumn;
            this.groupPanelContainer1.MinimumColumnWidthOverride = null;
            this.groupPanelContainer1.MinimumSize = new System.Drawing.Size(73, 0);
            this.groupPanelContainer1.Name = "groupPanelContainer1";
            this.groupPanelContainer1.PersistentSettingsKey = null;
            // 
            // groupPanelGeneral
            // 
            this.groupPanelGeneral.AutoOpenOptions = Bentley.UI.Controls.WinForms.GroupPanel.GroupAutoOpenOptions.OpenOnMouseClick;
            this.groupPanelGeneral.DisplayState = Bentley.UI.Controls.WinForms.GroupPanel.GroupDisplayState.Open;
            this.groupPanelGeneral.Icon = null;
            resources.ApplyResources(this.groupPanelGeneral, "groupPanelGeneral");
            this.groupPanelGeneral.MinimumSize = new System.Drawing.Size(52, 39);
            this.groupPanelGeneral.Name = "groupPanelGeneral";
            this.groupPanelGeneral.PersistentSettingsKey = "General";
            this.groupPanelGeneral.Renderer = standardGroupPanelRenderer1;
            this.groupPanelGeneral.Title = "General";
            // 
            // groupPanelJobData
            // 
            this.groupPanelJobData.AutoOpenOptions = Bentley.UI.Controls.WinForms.GroupPanel.GroupAutoOpenOptions.OpenOnMouseClick;
            this.groupPanelJobData.DisplayState = Bentley.UI.Controls.WinForms.GroupPanel.GroupDisplayState.Open;
            this.groupPanelJobData.Icon = null;
            resources.ApplyResources(this.groupPanelJobData, "groupPanelJobData");
            this.groupPanelJobData.MinimumSize = new System.Drawing.Size(52, 39);
            this.groupPanelJobData.Name = "groupPanelJobData";
            this.groupPanelJobData.PersistentSettingsKey = "Information";
            this.groupPanelJobData.Renderer = standardGroupPanelRenderer2;
            this.groupPanelJobData.Title = "Information";
            // 
            // groupPanelCustomInformation
            // 
            this.groupPanelCustomInformation.AutoOpenOptions = Bentley.UI.Controls.WinForms.GroupPanel.GroupAutoOpenOptions.OpenOnMouseClick;
            this.groupPanelCustomInformation.DisplayState = Bentley.UI.Controls.WinForms.GroupPanel.GroupDisplayState.Open;
            this.groupPanelCustomInformation.Icon = null;
            resources.ApplyResources(this.groupPanelCustomInformation, "groupPanelCustomInformation");
            this.groupPanelCustomInformation.MinimumSize = new System.Drawing.Size(52, 39);
            this.groupPanelCustomInformation.Name = "groupPanelCustomInformation";
            this.groupPanelCustomInformation.PersistentSettingsKey = "Custom Information";
            this.groupPanelCustomInformation.Renderer = standardGroupPanelRenderer3;
            this.groupPanelCustomInformation.Title = "Custom Information";
            // 
            // tabPageLog
            // 
            this.tabPageLog.Controls.Add(this.logListView);
            resources.ApplyResources(this.tabPageLog, "tabPageLog");
            this.tabPageLog.Name = "tabPageLog";
            this.tabPageLog.UseVisualStyleBackColor = true;
            // 
            // logListView
            // 
            this.logListView.AllowColumnReorder = true;
            this.logListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7,
            this.columnHeader20,
            this.columnHeader14,
            this.columnHeader16,
            this.columnHeader15});
            resources.ApplyResources(this.logListView, "logListView");
            this.logListView.FullRowSelect = true;
            this.logListView.Name = "logListView";
            this.logListView.ShowItemToolTips = true;
            this.logListView.UseCompatibleStateImageBehavior = false;
            this.logListView.View = System.Windows.Forms.View.Details;
            this.logListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            // 
            // columnHeader7
            // 
            resources.ApplyResources(this.columnHeader7, "columnHeader7");
            // 
            // columnHeader20
            // 
            resources.ApplyResources(this.columnHeader20, "columnHeader20");
            // 
            // columnHeader14
            // 
            resources.ApplyResources(this.columnHeader14, "columnHeader14");
            // 
            // columnHeader16
            // 
            resources.ApplyResources(this.columnHeader16, "columnHeader16");
            // 
            // columnHeader15
            // 
            resources.ApplyResources(this.columnHeader15, "columnHeader15");
            // 
            // jobLabel
            // 
            resources.ApplyResources(this.jobLabel, "jobLabel");
            this.jobLabel.Name = "jobLabel";
            // 
            // deleteJobButton
            // 
            this.deleteJobButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.deleteJobButton, "deleteJobButton");
            this.deleteJobButton.Name = "deleteJobButton";
            this.deleteJobButton.Click += new System.EventHandler(this.deleteJobButton_Click);
            // 
            // messageCenter
            // 
            this.messageCenter.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            resources.ApplyResources(this.messageCenter, "messageCenter");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.jobListView);
            this.splitContainer1.Panel1.Controls.Add(this.jobLabel);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl);
            // 
            // jobListView
            // 
            this.jobListView.AllowColumnReorder = true;
            this.jobListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colHeaderPriority,
            this.colHeaderJobTitle,
            this.colHeaderStatus,
            this.colHeaderPercentComplete,
            this.colHeaderUserName,
            this.colHeaderStartTime,
            this.colHeaderGroupName});
            resources.ApplyResources(this.jobListView, "jobListView");
            this.jobListView.FullRowSelect = true;
            this.jobListView.HideSelection = false;
            this.jobListView.LabelEdit = true;
            this.jobListView.Name = "jobListView";
            this.jobListView.ShowItemToolTips = true;
            this.jobListView.UseCompatibleStateImageBehavior = false;
            this.jobListView.View = System.Windows.Forms.View.Details;
            this.jobListView.SelectedIndexChanged += new System.EventHandler(this.jobListView_SelectedIndexChanged);
            this.jobListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            this.jobListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.jobListView_AfterLabelEdit);
            this.jobListView.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.jobListView_BeforeLabelEdit);
            this.jobListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.jobListView_KeyDown);
            // 
            // colHeaderPriority
            // 
            resources.ApplyResources(this.colHeaderPriority, "colHeaderPriority");
            // 
            // colHeaderJobTitle
            // 
            resources.ApplyResources(this.colHeaderJobTitle, "colHeaderJobTitle");
            // 
            // colHeaderStatus
            // 
            resources.ApplyResources(this.colHeaderStatus, "colHeaderStatus");
            // 
            // colHeaderPercentComplete
            // 
            resources.ApplyResources(this.colHeaderPercentComplete, "colHeaderPercentComplete");
            // 
            // colHeaderUserName
            // 
            resources.ApplyResources(this.colHeaderUserName, "colHeaderUserName");
            // 
            // colHeaderStartTime
            // 
            resources.ApplyResources(this.colHeaderStartTime, "colHeaderStartTime");
            // 
            // colHeaderGroupName
            // 
            resources.ApplyResources(this.colHeaderGroupName, "colHeaderGroupName");
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resumeJobButton,
            this.cancelJobButton,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.groupsComboBox,
            this.deleteJobButton,
            this.toolStripButtonRefresh});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // resumeJobButton
            // 
            this.resumeJobButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.resumeJobButton, "resumeJobButton");
            this.resumeJobButton.Name = "resumeJobButton";
            this.resumeJobButton.Click += new System.EventHandler(this.resumeJobButton_Click);
            // 
            // cancelJobButton
            // 
            this.cancelJobButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.cancelJobButton, "cancelJobButton");
            this.cancelJobButton.Name = "cancelJobButton";
            this.cancelJobButton.Click += new System.EventHandler(this.cancelJobButton_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // groupsComboBox
            // 
            this.groupsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.groupsComboBox.Items.AddRange(new object[] {
            resources.GetString("groupsComboBox.Items")});
            resources.ApplyResources(this.groupsComboBox, "groupsComboBox");
            this.groupsComboBox.Name = "groupsComboBox";
            this.groupsComboBox.SelectedIndexChanged += new System.EventHandler(this.groupsComboBox_SelectedIndexChanged);
            // 
            // messageCenter2
            // 
            this.messageCenter2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            resources.ApplyResources(this.messageCenter2, "messageCenter2");
            // 
            // statusBar
            // 
            resources.ApplyResources(this.statusBar, "statusBar");
            this.statusBar.Name = "statusBar";
            this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.messageCenter2,
            this.messageCenter});
            this.statusBar.ShowPanels = true;
            this.statusBar.SizingGrip = false;
            // 
            // JobMonitor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusBar);
            this.Name = "JobMonitor";
            this.tabPageProcessors.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageDetails.ResumeLayout(false);
            this.groupPanelContainer1.ResumeLayout(false);
            this.tabPageLog.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.messageCenter)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.messageCenter2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// The five processorListView headers and the five logListView headers must stay in step
        /// with the five-cell rows built by the worker and log methods.
        /// </summary>
        private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.TabPage tabPageProcessors;
		private System.Windows.Forms.ListView processorListView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageDetails;
		private System.Windows.Forms.TabPage tabPageLog;
		private System.Windows.Forms.ListView logListView;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader20;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		private System.Windows.Forms.Label jobLabel;
		private System.Windows.Forms.ToolStripButton deleteJobButton;
		private System.Windows.Forms.StatusBarPanel messageCenter;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ListView jobListView;
		private System.Windows.Forms.ColumnHeader colHeaderJobTitle;
		private System.Windows.Forms.ColumnHeader colHeaderStatus;
		private System.Windows.Forms.ColumnHeader colHeaderUserName;
		private System.Windows.Forms.ColumnHeader colHeaderStartTime;
		private System.Windows.Forms.ColumnHeader colHeaderGroupName;
		private Bentley.UI.Controls.WinForms.ToolBoxToolStrip toolStrip;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripComboBox groupsComboBox;
		private System.Windows.Forms.StatusBarPanel messageCenter2;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.ColumnHeader colHeaderPriority;
		private System.Windows.Forms.ToolStripButton cancelJobButton;
		private System.Windows.Forms.ToolStripButton resumeJobButton;
		private System.Windows.Forms.ColumnHeader colHeaderPercentComplete;
        private Bentley.UI.Controls.WinForms.GroupPanel.GroupPanelContainer groupPanelContainer1;
        private Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel groupPanelGeneral;
        private Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel groupPanelJobData;
        private Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel groupPanelCustomInformation;
		}
	}
