/*
 * Wraps a BITS job progress record fixed at construction, exposing byte and file counts read-only.
 */
using System;

namespace SharpBits.Base
{
	public class JobProgress
	{
		// in-memmory data
		private BG_JOB_PROGRESS jobProgress;

		internal JobProgress(BG_JOB_PROGRESS jobProgress)
		{
			this.jobProgress = jobProgress;
		}

		public ulong BytesTotal
		{
            get
            {
                // UInt64.MaxValue reads as 0: a raw 18446744073709551615 returns 0, while 1048576
                // returns unchanged.
                if (jobProgress.BytesTotal == UInt64.MaxValue)
                {
                    return 0;
                }
                else
                {
                    return jobProgress.BytesTotal;
                }
            }
		}

		public ulong BytesTransferred
		{
			get { return jobProgress.BytesTransferred; }
		}

		/// <summary>
		/// File counts pass through with no such mapping.
		/// </summary>
		public uint FilesTotal
		{
			get { return jobProgress.FilesTotal; }
		}

		public uint FilesTransferred
		{
			get { return jobProgress.FilesTransferred; }
		}
	}
}
