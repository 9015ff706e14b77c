using System;
using System.Collections;
using System.Security.Principal;
using System.IO;

namespace Bentley.DistributedProcessing {
	#region Private classes here

	/// <summary>
	/// Orders jobs by ascending Priority, then by earlier SubmittedTime, so among equal priorities
	/// the older job sorts first.
	/// </summary>
	class JobPriorityComparer : IComparer {
		public int Compare(object x, object y) {
			if ( ( (Job)x ).Priority < ( (Job)y ).Priority) {
				return -1;
			} else if ( ( (Job)x ).Priority > ( (Job)y ).Priority) {
				return 1;
			}
			// Each SubmittedTime read goes to the job info file, so sorting many jobs reads the
			// file many times.
			return ( (Job)x).SubmittedTime.CompareTo( ( (Job)y ).SubmittedTime);
		}
	}
   
	/// <summary>
	/// This class serves no purpose other than to avoid boxing issues with ref arguments
	/// to a Monitor method.
	/// </summary>
	class CacheValid {
		private Boolean m_valid;
		public CacheValid(Boolean valid) {
			m_valid = valid;
		}
		public Boolean Valid {
			get { return m_valid; }
			set { m_valid = value; }
		}
	}
	#endregion

	/// <summary>
	/// This class provides API for DP clients to read job status.
	/// In optimized settings, a client ("engineer") submits job and specifies jobType to executable managed by engineer ("master").
	/// The master picks up the request and relay data arguments to executable workers via another temporary file to set off worker processes.
	/// The worker then go the temporary file and run calculation based on the input arguments.
	/// Worker sends a job progress and tasks status updates via a run directory file to its master. 
	/// The master finally relays updated job progress to a final location that the engineer could read overall progress of the job.
	/// </summary>
	public class Job {
		private string m_jobId;
		private JobData m_data;

		#region Public methods

		/// <summary>
		/// Get Job that matches the specified jobId
		/// </summary>
		/// <param name="jobId">Job id to fetch</param>
		/// <returns>Job with the specified jobId</returns>
		public static Job GetJob(string jobId) {
			// Only jobs still in the active list are returned; an unknown or removed id gives
			// null.
			if (!FileUtility.IsJobActive(jobId))
				return null;

			return new Job(jobId);
		}

		/// <summary>
		/// Get list of all jobs
		/// </summary>
		/// <returns>List of all jobs</returns>
		public static Job[] GetAllJobs() {
			// Jobs are built without checking IsJobActive, and their properties are read from disk
			// lazily, when sorting or accessing.
			String[] jobIdList = FileUtility.GetAllJobIds();

			ArrayList jobs = new ArrayList(jobIdList.Length);

			foreach (string jobId in jobIdList) {
				jobs.Add(new Job(jobId));
			}

			jobs.Sort(new JobPriorityComparer());

			return (Job[])jobs.ToArray(typeof(Job));
		}
		#endregion

		/// <summary>
		/// Order matters: the lock must be held before the job is listed and its directory made,
		/// and each property setter writes into that directory.
		/// </summary>
		protected void Initialize( string id, string type, string title, string group, JobData data, int limit ) {
			Id = id;
			bool locked = false;
			try {
				FileUtility.CreateDirectoryStructure();

				// A false result means another process holds the lock for this id, so creation is
				// refused with an exception.
				if ( FileUtility.LockJob( Id, FileUtility.JobLockCode.Creating ) ) {
					locked = true;
					FileUtility.AddJobToActiveList( Id );
					FileUtility.CreateJobDirectory( Id );
					Type = type;
					Title = title;
					Group = group;
					Data = data;               					
					// SubmittedTime is set before Limit; both go to the same info file through
					// separate writes.
					SubmittedTime = DateTime.Now;
					WindowsUser = WindowsIdentity.GetCurrent().Name;
					Limit = limit;
				} else {
					throw new DistributedProcessingException( "Can't create job because a job lock could not be created." );
				}
			} finally {
				// Releases the lock only if this call took it; the JobCreated message is sent only
				// after creation succeeded.
				if ( locked ) {
					FileUtility.UnlockJob( Id );
				}
			}
			JobMessage.GenerateJobIdMessage( JobMessage.JobMessageType.JobCreated, Id );
		}


		/// <summary>
		/// A fresh GUID gives each new job an id that will not clash with existing job folders.
		/// </summary>
		protected void Initialize( string type, String title, string group, JobData data, int limit ) {
			
			this.Initialize( System.Guid.NewGuid().ToString(), type, title, group, data, limit );
		}

		/// <summary>
		/// Any failure during creation is reduced to a null return; the reason is not passed back
		/// to the caller.
		/// </summary>
		public static Job CreateNewJob( string type, String title, string group, JobData data, int limit ) {
			Job job = new Job();

			try {
				job.Initialize(type, title, group, data, limit);
			} catch ( Exception ) {
				return null;
			}

			return job;
		}

		#region Propagate events for managed side job status changes

		private BufferedMessageWriter m_messageWriter = new BufferedMessageWriter();
		private JobListener m_listener = JobListener.Instance;
		/// <summary>
		/// A holder object is used so the Data cache flag can be locked on and changed in place.
		/// </summary>
		private CacheValid m_data_valid = new CacheValid(false);
		#endregion
		#region Constructors

		/// <summary>
		/// Subscribing to the JobListener singleton keeps this Job reachable from it for as long as
		/// the listener lives.
		/// </summary>
		internal Job(string jobId) {
			m_jobId = jobId;

			m_messageWriter.WriteMessageEvent += new WriteMessageEventHandler(WriteProgressUpdate);
			m_listener.JobCacheInvalidated +=new JobCacheInvalidateEventHandler(m_listener_JobCacheInvalidated);
		}

		void m_listener_JobCacheInvalidated(object sender, JobCacheInvalidateEventArgs eventArgs) {
			// Events for other jobs are ignored; only a Data invalidation clears the cache, other
			// properties are read fresh each time anyway.
			if (eventArgs.JobId.Equals(m_jobId)) {
				switch (eventArgs.InvalidProperty) {
					case JobCacheEnum.Data:
						lock (m_data_valid) {
							m_data_valid.Valid = false;
						}
						break;
				}
			}
		}

		internal Job() : this(null) { }
		#endregion

		/// <summary>
		/// Accessor to read additional job data that was specified at job submission.
		/// </summary>
		public JobData Data {
			// Data is reloaded from the file only after an invalidation, so repeated reads within
			// one process share one JobData instance.
			get {
				JobData results;
				lock (m_data_valid) {
					if (!m_data_valid.Valid){
						m_data = new JobData(FileUtility.GetValuesFromXmlFile(FileUtility.GetJobDataFilePath(m_jobId)));
					}
					m_data_valid.Valid = true;
					results = m_data;
				}
				return results;
			}
			// The file is written before the cache is updated so a failed write leaves the old
			// cached value; then other processes are told to reload.
			set {
				try {
					lock (m_data_valid) {
						// A null value throws here and is logged rather than surfaced.
						FileUtility.WriteTableToXmlFile(FileUtility.GetJobDataFilePath(m_jobId), value.Data);
						m_data = value;
						m_data_valid.Valid = true;
					}
					JobMessage.GenerateJobIdMessage(JobMessage.JobMessageType.JobCacheInvalidated, m_jobId);
				} catch ( Exception exception ) {
					Log.Ref.Error( DPLog.Namespaces.Core, "Failed to set job data: " + exception );
				}
			}
		}

		/// <summary>
		/// Accessor to read job identifier, which is specified at job submission.
		/// </summary>
		public string Id {
			get {
				return m_jobId;
			} internal set {
				m_jobId = value;
			}
		}

		/// <summary>
		/// Accessor to read job type which is used for managed master to delegate submitted job to allocated worker.
		/// </summary>
		public string Type {
			get {
				return FileUtility.GetValueFromXmlFile( FileUtility.GetJobTypeFilePath( m_jobId ), "Type" );
			}
			internal set {
				try {
					FileUtility.WriteValueToXmlFile(FileUtility.GetJobTypeFilePath(m_jobId), "Type", value);
				} catch (Exception exception) {
					Log.Ref.Error(DPLog.Namespaces.Core, "Failed to set job type: " + exception);
				}
			}
		}

		/// <summary>
		/// Accessor to read job title which is from submitters.
		/// </summary>
		public string Title {
			get {
				  return FileUtility.GetValueFromXmlFile(FileUtility.GetJobTypeFilePath(m_jobId), "Title");
			}
			internal set {
				try {
					FileUtility.WriteValueToXmlFile(FileUtility.GetJobTypeFilePath(m_jobId), "Title", value);
				} catch ( Exception exception ) {
					Log.Ref.Error( DPLog.Namespaces.Core, "Failed to set job title: " + exception );
				}
			}
		}

		/// <summary>
		/// Accessor to read group which is from submitters.
		/// </summary>
		public string Group {
			get {
				return FileUtility.GetValueFromXmlFile( FileUtility.GetJobTypeFilePath( m_jobId ), "Group" );
			}
			internal set {
				try {
					FileUtility.WriteValueToXmlFile(FileUtility.GetJobTypeFilePath(m_jobId), "Group", value);
				} catch (Exception exception) {
					Log.Ref.Error(DPLog.Namespaces.Core, "Failed to set job group: " + exception);
				}
			}
		}

		/// <summary>
		/// Accessor to read the output directory created for this job, where the master and/or workers are supposed to write results in.
		/// Result in this directory will automatically be deleted deleted when the job gets old.
		/// Readonly because users can't set/change the output directory.
		/// </summary>
		public string OutputDirectory {
			get {
				return FileUtility.GetJobOutputDirectory(m_jobId);
			}
		}

		/// <summary>
		/// Accessor to read Job priority
		/// </summary>
		public int Priority {
			// Missing, unparsable or out-of-range values (below 0 or above 999) all read as 100;
			// an overflowing number still throws OverflowException.
			get {
				try {
					String priorityStr = FileUtility.GetValueFromXmlFile( FileUtility.GetJobTypeFilePath( m_jobId ), "Priority" );
					if ( priorityStr != null )
					{
						int value = Convert.ToInt32( priorityStr );
						// out of bounds, return default
						if (value < 0 || value > 999)
							return 100;
						else
							return value;
					}
					else
						return 100; // default
				} catch ( FormatException ) {
					return 100; // default
				}
			}
			// The setter writes any integer; a value like 1500 is stored but reads back as 100.
			set {
				try {
					FileUtility.WriteValueToXmlFile( FileUtility.GetJobTypeFilePath( m_jobId ), "Priority", value.ToString() );
				} catch ( Exception exception ) {
					Log.Ref.Error( DPLog.Namespaces.Core, "Failed to set job priority: " + exception );
				}
			}
		}

		/// <summary>
		/// Accessor to read job status
		/// </summary>
		public JobStatus Status {
			get {
				// Status, StartTime and EndTime read from files are not cached, so each access
				// hits the shared folder.
				return FileUtility.StringToJobStatus(FileUtility.GetValueFromXmlFile(FileUtility.GetJobStatusFilePath(m_jobId), "Status"));
			}
			set {
				try {
					FileUtility.WriteValueToXmlFile(FileUtility.GetJobStatusFilePath(m_jobId), "Status", value.ToString());
					JobMessage.GenerateJobIdMessage( JobMessage.JobMessageType.StatusUpdated, m_jobId );
				} catch (Exception exception) {
					Log.Ref.Error(DPLog.Namespaces.Core, "Failed to set job status: " + exception);
				}
			}
		}

		/// <summary>
		/// Accessor to read job startTime
		/// </summary>
		public DateTime StartTime {
			get {
				return Convert.ToDateTime(FileUtility.GetValueFromXmlFile(FileUtility.GetJobInfoFilePath(m_jobId), "StartTime"));
			}
			set {
				try {
					FileUtility.WriteValueToXmlFile(FileUtility.GetJobInfoFilePath(m_jobId), "StartTime", value.ToString());
					// The message pairs the new start time with EndTime read from the file, which
					// is an extra read and can throw inside this try.
					JobMessage.GenerateJobTimeMessage( JobMessage.JobMessageType.InfoUpdated, m_jobId, value, EndTime );
				} catch (Exception exception) {
					Log.Ref.Error(DPLog.Namespaces.Core, "Failed to set job start time: " + exception);
				}
			}
		}

		/// <summary>
		/// Accessor to read job endTime
		/// </summary>
		public DateTime EndTime {
			get {
				return Convert.ToDateTime(FileUtility.GetValueFromXmlFile(FileUtility.GetJobInfoFilePath(m_jobId), "EndTime"));
			}
			set {
				try {
					FileUtility.WriteValueToXmlFile(FileUtility.GetJobInfoFilePath(m_jobId), "EndTime", value.ToString());
					// StartTime is read back from the file to send both times in one message.
					JobMessage.GenerateJobTimeMessage( JobMessage.JobMessageType.InfoUpdated, m_jobId, StartTime, value );
				} catch (Exception exception) {
					Log.Ref.Error(DPLog.Namespaces.Core, "Failed to set job end time: " + exception);
				}
			}
		}

		/// <summary>
		/// Accessor to read the submitter's Windows user name
		/// </summary>
		public string WindowsUser {
			get {
				return FileUtility.GetValueFromXmlFile( FileUtility.GetJobInfoFilePath( m_jobId ), "WindowsUser" );
			}
			internal set {
				try {
					FileUtility.WriteValueToXmlFile( FileUtility.GetJobInfoFilePath( m_jobId ), "WindowsUser", value );
				} catch ( Exception exception ) {
					Log.Ref.Error( DPLog.Namespaces.Core, "Failed to set windows user: " + exception );
				}
			}
		}

		/// <summary>
		/// Accessor to read job submitted time
		/// </summary>
		public DateTime SubmittedTime {
			get {
				return Convert.ToDateTime(FileUtility.GetValueFromXmlFile(FileUtility.GetJobInfoFilePath(m_jobId), "CreatedTime"));
			}
			internal set {
				try {
					FileUtility.WriteValueToXmlFile(FileUtility.GetJobInfoFilePath(m_jobId), "CreatedTime", value.ToString());
				} catch (Exception exception) {
					Log.Ref.Error(DPLog.Namespaces.Core, "Failed to job submitted time: " + exception);
				}
			}
		}

		/// <summary>
		/// Accessor to read job progress
		/// </summary>
		public JobProgress Progress {
			get {
				// A missing progress file or missing keys give 0 percent and an empty message.
				String message = String.Empty;
				int percentComplete = 0;
				try {
					Hashtable progressHashtable = FileUtility.GetValuesFromXmlFile(FileUtility.GetJobProgressFilePath(m_jobId));
					if (progressHashtable != null) {
						if (progressHashtable.Contains("Message")) {
							string[] messages = (string[])progressHashtable[ "Message" ];
							if ( null != messages && messages.Length > 0 ) {
								message = messages[0];
							}
						}
						if (progressHashtable.Contains("PercentComplete")) {
							string[] percentComplets = (string[])progressHashtable[ "PercentComplete" ];
							if ( null != percentComplets && percentComplets.Length > 0 ) {
								// Only FormatException is caught; a value too large for Int32
								// still throws to the caller.
								percentComplete = Convert.ToInt32(percentComplets[0]);
							}
						}
					}
				} catch (FormatException) {
					// ignore bad conversion into integer percent
				}

				return new JobProgress(percentComplete, message);
			}
		}

		/// <summary>
		/// Accessor for all DP master and worker processes
		/// </summary>
		public Worker[] Workers {
			get {
				return FileUtility.GetWorkers(m_jobId);
			}
		}
		
		/// <summary>
		/// Accessor for all occupied DP machines
		/// </summary>
		public Machine[] Machines {
			get {
				return FileUtility.GetMachines(m_jobId);
			}
		}

		/// <summary>
		/// Cancel(kill) the running job.
		/// </summary>
		public void Cancel() {
			// Complete and Canceled jobs are left untouched, so calling Cancel twice sends only
			// one interrupt.
			JobStatus status = Status;
			if ( JobStatus.Complete == status || JobStatus.Canceled == status ) {
				return;
			}
			Interrupt( JobInterruptType.Cancel );

			//Crude, but effective enough. After a master or worker gets this interrupt message it will set its status to canceled.
			Status = JobStatus.Canceled;
			EndTime = DateTime.Now;
		}
		
		/// <summary>
		/// This method removes entire job including submitted job definition and job outcome.
		/// </summary>
		public void Remove() {

		    FileUtility.RemoveJobFromActiveList(Id);
			// The second argument is true for any status other than Complete, so an unfinished job
			// is removed differently from a finished one.
			FileUtility.RemoveJobDirectory( m_jobId, !this.Status.Equals( JobStatus.Complete ) );
		}

		public void UpdateProgress(JobProgress progress) {
			// Progress is only buffered here; the writer raises WriteMessageEvent later, and that
			// handler does the file write.
			m_messageWriter.LatestMessage = progress;
		}

		private void WriteProgressUpdate(object sender, WriteMessageEventArgs args) {
			try {
				WriteProgressUpdate((JobProgress)args.Message);
			} catch (Exception exception) {
				Log.Ref.Error(DPLog.Namespaces.Core, "Failed write progress update: " + exception);
			}
		}

		private void WriteProgressUpdate(JobProgress progress) {
			#region Prepare a hash table
			
			string path = FileUtility.GetJobProgressFilePath(m_jobId);
			Stream stream = null;
			try {
				Int32 currentPercent = 0;
				// The file lock is taken before reading so a read-compare-write by another process
				// cannot interleave.
				stream = FileUtility.LockFile( path );
				// if there is an existing message file that we can't parse, don't update the message, either. 
				if ( File.Exists( path ) && ! Int32.TryParse( FileUtility.GetValueFromXmlFile( path, "PercentComplete" ), out currentPercent ) ) {
					// file is bogus, don't update it.
					return;
				}
				// if we got a new message with a lower number than what we've already got, don't update the message either. 
				if ( progress.PercentComplete < currentPercent ) {
					return;
				}
				var messageHashtable = new Hashtable() {
														   { "Message", new string[] { progress.Message } },
														   { "PercentComplete", new string[] { progress.PercentComplete.ToString() } }
													   };

				FileUtility.WriteTableToXmlFile(path, messageHashtable);
			} finally {
				// path is always set by this point, so the lock is always released, including on
				// the early returns.
				if (path != null) {
					FileUtility.UnlockFile(path, stream);
				}
			}
			// Skipped on the early returns, so no update message is sent when nothing was written.
			JobMessage.GenerateJobIdMessage( JobMessage.JobMessageType.ProgressUpdated, m_jobId );

			#endregion
		}

		/// <summary>
		/// Accessor to read job worker
		/// </summary>
		public Worker GetWorker( string computerName, Int32 pid ) {
			return new Worker( m_jobId, computerName, pid );
		}

		/// <summary>
		/// Accessor to read job machine
		/// </summary>
		public Machine GetMachine( string computerName ) {
			return new Machine( m_jobId, computerName );
		}

		/// <summary>
		/// Store a named piece of custom information for this job.
		/// </summary>
		public void AddCustomInformation( string name, string value ) {
			try {
				FileUtility.WriteValueToXmlFile( FileUtility.GetJobCustomInformationFilePath( m_jobId ), name, value );
			} catch ( Exception exception ) {
				Log.Ref.Error( DPLog.Namespaces.Core, "Failed to add custom information: " + exception );
			}
		}

		/// <summary>
		/// Accessor to read all custom information stored for this job.
		/// </summary>
		public Hashtable CustomInformation {
			get {
				return FileUtility.GetValuesFromXmlFile( FileUtility.GetJobCustomInformationFilePath( m_jobId ) );
			}
		}

		/// <summary>
		/// Number of allowed runs specified at job submission.
		/// </summary>
		public int Limit {
			get {
				int limit;
				// Int32.MinValue marks a missing or unreadable limit; it is distinct from 0,
				// meaning no runs left.
				return (Int32.TryParse(FileUtility.GetValueFromXmlFile(FileUtility.GetJobInfoFilePath(m_jobId), "Limit"), out limit)) ? limit : Int32.MinValue;
			}
			set {
				// -1 means unlimited and is stored as Int32.MaxValue, which DecrementLimit can
				// still count down.
				int limitValue = (-1 == value) ? Int32.MaxValue : value;
				try {
					FileUtility.WriteValueToXmlFile(FileUtility.GetJobInfoFilePath(m_jobId), "Limit", limitValue.ToString());
				} catch (Exception exception) {
					Log.Ref.Error(DPLog.Namespaces.Core, "Failed to set job limit: " + exception);
				}
			}
		}

		/// <summary>
		/// If the job has more than 0 runs left (Limit property) then decrement it by 1. 
		/// </summary>
		/// <returns>True if the limit was decremented, otherwise false.</returns>
		public bool DecrementLimit() {
			String processFile = null;
			Stream interProcessLock = null;
			try {
				#region Implement inter process file lock not to increment more than specified limit
				
				processFile = FileUtility.GetJobInfoFilePath(m_jobId);
				// The file lock makes read-check-write atomic across processes so two workers
				// cannot both take the last run; e.g. Limit 1 lets only one caller get true.
				interProcessLock = FileUtility.LockFile(processFile);
				int limit = Convert.ToInt32(FileUtility.GetValueFromXmlFile(processFile, "Limit"));
				if (limit > 0) {
					limit--;
					FileUtility.WriteValueToXmlFile(processFile, "Limit", limit.ToString());
					return true;
				}
				
				#endregion
			} catch ( FormatException ) {
				return false;
			} catch ( Exception exception ) {
				Log.Ref.Error( DPLog.Namespaces.Core, "Failed to decrement job limit: " + exception );
			} finally {
				if ( processFile != null ) {
					FileUtility.UnlockFile( processFile, interProcessLock );
				}
			}
			return false;
		}

		/// <summary>
		/// Send an interrupt to worker(s) of this job
		/// </summary>
		/// <param name="interrupt">Type of interrupt issued</param>
		public void Interrupt(JobInterruptType interrupt) {
			WriteInterrupt( interrupt, null, null );
		}

		/// <summary>
		/// Send an interrupt to the specified host's worker(s) for this job
		/// </summary>
		/// <param name="interrupt">Type of interrupt issued</param>
		/// <param name="computerName">Name of the host to interrupt</param>
		public void Interrupt(JobInterruptType interrupt, String computerName) {
			WriteInterrupt( interrupt, computerName, null );
		}

		/// <summary>
		/// Send an interrupt to a worker on a host for this job
		/// </summary>
		/// <param name="interrupt">Type of interrupt issued</param>
		/// <param name="computerName">Name of the host to interrupt</param>
		/// <param name="pid">PID of the worker to interrupt</param>
		public void Interrupt( JobInterruptType interrupt, String computerName, Int32 pid ) {
			WriteInterrupt( interrupt, computerName, pid );
		}

		/// <summary>
		/// pid is nullable so the overloads can tell "all processes" from a given PID; null
		/// computer or PID widens the target.
		/// </summary>
		private void WriteInterrupt( JobInterruptType interrupt, String computerName, Int64? pid ) {
			var interruptHashtable = new Hashtable() {
														  {"Type", new string[] {interrupt.ToString()}},
														  {"JobId", new string[]{m_jobId}},
													  };

			// if specified, only target that machine
			if ( computerName != null ) {
				interruptHashtable.Add( "Computer", new string[] {computerName.ToString()} );
			}

			// if specified, only target that process
			if ( pid != null ) {
				interruptHashtable.Add( "PID", new string[] {pid.ToString()} );
			}

			// Each interrupt goes in its own GUID-named file, so concurrent interrupts never
			// overwrite one another.
			var interruptPath = Path.Combine(FileUtility.CancelMessagesDirectory, Guid.NewGuid().ToString());
			Stream interruptHandle = null;
			try {
				interruptHandle = FileUtility.LockFile( interruptPath );
				// if file already exists, don't rewrite it. 
				if ( File.Exists( interruptPath ) ) {
					return;
				}
				FileUtility.WriteTableToXmlFile(interruptPath, interruptHashtable);
			} catch ( Exception exception ) {
				Log.Ref.Error( DPLog.Namespaces.Core, "Failed to generate cancellation message: " + exception );
			} finally {
				// Unlike other methods, unlock runs even if the path lookup could have been the
				// cause of failure, since interruptPath is set before the try.
				FileUtility.UnlockFile( interruptPath, interruptHandle );
			}
		}

		/// <summary>
		/// Worker calls this method to after work gets initialized and to procedeed to run work.
		/// </summary>
		public void WaitToStart() {
			String startFilePath = null;
			Stream interProcessLock =null;
			try {
				startFilePath = FileUtility.GetJobStartFilePath(m_jobId);
				interProcessLock = FileUtility.LockFile(startFilePath);

				//If it got the lock that guarantees that call from general master and dedicated master won't be overlapped.
				System.Threading.Thread.Sleep(1000);
			} catch ( Exception ) {
				System.Threading.Thread.Sleep(1000);
			} finally {
				if ( startFilePath != null ) {
					FileUtility.UnlockFile( startFilePath, interProcessLock );
				}
			}
		}
	}
}
