/*
 * Converts the three FILETIME stamps of a job times record to DateTime on each read; an all-zero
 * stamp returns DateTime.MinValue.
 */
using System;

namespace SharpBits.Base
{
	public class JobTimes
	{
		// in-memmory data
		private BG_JOB_TIMES jobTimes;

		internal JobTimes(BG_JOB_TIMES jobTimes)
		{
			this.jobTimes = jobTimes;
		}

		public DateTime CreationTime
		{
			get { return Utils.FileTime2DateTime(jobTimes.CreationTime); }
		}

		public DateTime ModificationTime
		{
			get { return Utils.FileTime2DateTime(jobTimes.ModificationTime); }
		}

		public DateTime TransferCompletionTime
		{
			get { return Utils.FileTime2DateTime(jobTimes.TransferCompletionTime); }
		}
	}
}
