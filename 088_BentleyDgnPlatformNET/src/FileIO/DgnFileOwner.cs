/*
 * Ties a DgnFile's reference count to a using block: the constructor calls AddRef on the file, and
 * Dispose(true) calls Release; Dispose(false) releases nothing.
 */
using System;

namespace Bentley.DgnPlatformNET.FileIO
{
	public class DgnFileOwner : IDisposable
	{
		private DgnFile m_proctoredObject;

		public DgnFileOwner(DgnFile dgnFile)
		{
			this.m_proctoredObject = dgnFile;
			// A null dgnFile throws here; this AddRef is balanced by the Release in
			// CleanupManaged.
			dgnFile.AddRef();
		}

		/// <summary>
		/// Returns null once Dispose has run.
		/// </summary>
		public DgnFile DgnFile
		{
			get
			{
				return this.m_proctoredObject;
			}
		}

		private void CleanupManaged()
		{
			// The field is cleared after Release, so calling Dispose twice releases the file only
			// once.
			DgnFile dgnFile = this.m_proctoredObject;
			if (null != dgnFile)
			{
				this.m_proctoredObject = null;
				dgnFile.Release();
			}
		}

		private void CleanupUnmanaged()
		{
		}

		protected virtual void Dispose(bool fDisposing)
		{
			if (fDisposing)
			{
				this.CleanupManaged();
			}
			else
			{
				this.CleanupUnmanaged();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

	}
}
