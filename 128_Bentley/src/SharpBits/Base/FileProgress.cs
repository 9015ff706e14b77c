/*
 * Wraps a BITS per-file progress record fixed at construction; Download reads it to build
 * DownloadUpdate entries.
 */
using System;

namespace SharpBits.Base
{
	public class FileProgress
	{
		// in-memmory data
		private BG_FILE_PROGRESS fileProgress;

		internal FileProgress(BG_FILE_PROGRESS fileProgress)
		{
			this.fileProgress = fileProgress;
		}

		public ulong BytesTotal
		{
            get 
            {
                // A raw total of UInt64.MaxValue reads as 0, and Download counts a file done only
                // when BytesTotal is nonzero.
                if(fileProgress.BytesTotal == UInt64.MaxValue)
                {
                    return 0;
                }
                else
                {
                    return fileProgress.BytesTotal;
                }
            }
		}

		public ulong BytesTransferred
		{
			get { return fileProgress.BytesTransferred; }
		}

		public bool Completed
		{
			get { return Convert.ToBoolean(fileProgress.Completed); }
		}
	}
}
