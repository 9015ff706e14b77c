/*
 * Defines event argument classes that carry a job id with the status, progress, times or worker
 * tied to a job event. JobInterrupt instead builds itself from an interrupt file on disk. That
 * file is a table of string arrays holding a type, a job id and an optional computer and PID.
 */
using System;
using System.Collections;

namespace Bentley.DistributedProcessing {
	/// <summary>
	/// Names the job and which cached property of it is now stale. A Job compares the id with its
	/// own and clears its cached data when the property is Data.
	/// </summary>
	internal class JobCacheInvalidateEventArgs : EventArgs {

		private String m_jobId;
		private JobCacheEnum m_invalidProperty;

		public JobCacheInvalidateEventArgs(String jobId, JobCacheEnum invalidProperty){
			m_jobId = jobId;
			m_invalidProperty = invalidProperty;
		}

		public JobCacheEnum InvalidProperty {
			get{ return m_invalidProperty; }
		}

		public String JobId {
			get { return m_jobId; }
		}

	}

	public class JobCanceledEventArgs : EventArgs {
		private String m_jobId;

		public JobCanceledEventArgs(String jobId) {
			m_jobId = jobId;
		}

		public String JobId {
			get { return m_jobId; }
		}
	}

	public class JobStatusUpdateEventArgs : EventArgs {
		private String m_jobId;
		private JobStatus m_status;

		public JobStatusUpdateEventArgs(String jobId, JobStatus status) {
			m_jobId = jobId;
			m_status = status;
		}

		public String JobId {
			get { return m_jobId; }
		}

		public JobStatus Status {
			get { return m_status; }
		}
	}

	public class JobProgressUpdateEventArgs : EventArgs {
		private String m_jobId;
		private int m_percentCompleted;
		private String m_message;

		public JobProgressUpdateEventArgs(String jobId, int percentComplete, String message) {
			m_jobId = jobId;
			m_percentCompleted = percentComplete;
			m_message = message;
		}

		public String JobId {
			get { return m_jobId; }
		}

		public int PercentComplete {
			get { return m_percentCompleted; }
		}

		public String Message {
			get { return m_message; }
		}
	}

	public class JobInfoUpdateEventArgs : EventArgs {
		private String m_jobId;
		private DateTime m_startTime;
		private DateTime m_endTime;

		public JobInfoUpdateEventArgs(String jobId, DateTime startTime, DateTime endTime) {
			m_jobId = jobId;
			m_startTime = startTime;
			m_endTime = endTime;
		}

		public String JobId {
			get { return m_jobId; }
		}

		public DateTime StartTime {
			get { return m_startTime; }
		}

		public DateTime EndTime {
			get { return m_endTime; }
		}
	}

	public class JobCreatedEventArgs : EventArgs {
		private String m_jobId;

		public JobCreatedEventArgs(String jobId) {
			m_jobId = jobId;
		}

		public String JobId {
			get { return m_jobId; }
		}
	}

	public class JobDeletedEventArgs : EventArgs {
		private String m_jobId;

		public JobDeletedEventArgs(String jobId) {
			m_jobId = jobId;
		}

		public String JobId {
			get { return m_jobId; }
		}
	}

	public class WorkerAddedEventArgs : EventArgs {

		private Worker m_worker;

		public WorkerAddedEventArgs(Worker worker) {
			m_worker = worker;
		}

		public Worker AddedWorker {
			get { return m_worker; }
		}
	}

	public class WorkerUpdatedEventArgs : EventArgs {

		private Worker m_worker;

		public WorkerUpdatedEventArgs(Worker worker) {
			m_worker = worker;
		}

		public Worker UpdatedWorker {
			get { return m_worker; }
		}
	}

	public class JobInterrupt {
		private String m_jobId;
		private String m_computerName;
		private int m_pid;
		private JobInterruptType m_type;

		/// <summary>
		/// Takes the first element of a string-array entry. A missing entry becomes a null array,
		/// and indexing it throws.
		/// </summary>
		private static String StringVal( Object hashEntry ) {
			return ( (String[])( hashEntry ) )[ 0 ];
		}
		/// <summary>
		/// Reads the whole interrupt file at once. JobId and Type must be present, or StringVal
		/// throws out of the constructor.
		/// </summary>
		internal JobInterrupt( String path ) {
			Hashtable interruptInfo = FileUtility.GetValuesFromXmlFile(path);

			m_jobId = StringVal( interruptInfo[ "JobId" ] );  
			m_type = FileUtility.StringToJobInterruptType( StringVal( interruptInfo[ "Type" ] ) );
			// With no Computer entry the name stays null, which leaves the target machine unset.
			if ( interruptInfo[ "Computer" ] == null ) {
				m_computerName = null;
			} else {
				m_computerName = StringVal( interruptInfo[ "Computer" ] );
			}
			// A missing PID and one that fails to parse both give 0, so a PID of 0 cannot be told
			// apart from no PID at all.
			if ( interruptInfo[ "PID" ] == null ) {
				m_pid = 0;
			} else {
				try {
				m_pid = Int32.Parse(StringVal(interruptInfo[ "PID" ]));
				} catch {
					m_pid = 0;
				}
			}
		}

		public String JobId {
			get { return m_jobId; }
		}

		public String ComputerName {
			get { return m_computerName; }
		}

		public Int32 PID {
			get { return m_pid; }
		}

		public JobInterruptType Type {
			get { return m_type; }
		}
	}
}
