/*
 * Steps through a file's model index entries with a native iterator that the constructor allocates
 * from the file. MoveNext pulls items with GetNext, and m_currItem holds the item last returned.
 * Dispose and the finalizer both free the iterator, and Dispose suppresses finalization so the
 * free happens once on that path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Bentley.DgnPlatformNET.FileIO
{
    public partial class ModelIndexEnumerator: IEnumerator<ModelIndex>
    {
		private DgnFile m_dgnFile; // Need to keep a reference so DgnFile is not garbage collected.
		private unsafe Bentley.DgnPlatform.DgnIndexIterator* m_nativeIterator;
		private unsafe Bentley.DgnPlatform.DgnIndexItem* m_currItem;
		private bool m_haveFirst;

        private unsafe void FreeUnmanaged ()
		{
			Bentley.DgnPlatform.DgnIndexIterator.Free(m_nativeIterator);
			// Clearing the pointer after freeing leaves a null value rather than one that points
			// to released memory.
			m_nativeIterator = null;
		}

        internal unsafe ModelIndexEnumerator(DgnFile dgnFileBase)
		{
			m_dgnFile = dgnFileBase;
			Bentley.DgnPlatform.DgnFile* dgnFile = DgnFile.GetNativeDgnFileP (dgnFileBase, false);
			m_nativeIterator = Bentley.DgnPlatform.DgnIndexIterator.Alloc ( dgnFile);
		}


		public virtual unsafe bool MoveNext () 
		{
			// The first call always asks for an item, since no current item exists yet to decide
			// whether the end was reached.
			if (!m_haveFirst)
			{
				Bentley.DgnPlatform.DgnIndexItem* nativePtr = m_nativeIterator->GetNext();
				m_currItem = nativePtr;
				m_haveFirst = true;
				return nativePtr == null ? false : true;
			}
			else
			{
				// Once GetNext has returned null, later calls skip it and keep returning false.
				if (m_currItem != null)
				{
					m_currItem = m_nativeIterator->GetNext();
				}
				return m_currItem != null;
			}
		}


		public virtual unsafe void Reset () 
		{
			// Only the managed flags are cleared; the next MoveNext takes whatever item the native
			// iterator returns next.
			m_haveFirst = false;
			m_currItem = null;
		}


#region ICollectionEnumerator Members

		Object IEnumerator.Current
		{
			get 
			{
				return this.GetMember();
			}
		}

		public virtual ModelIndex Current
		{
			get 
			{
				return this.GetMember();
			}
		}

#endregion

		private void CleanupManaged()
		{
			FreeUnmanaged();
		}

		private void CleanupUnmanaged()
		{
			FreeUnmanaged();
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

		/// <summary>
		/// Finalizer to cleanup native memory before the enumerator is reclaimed by garbage collection.
		/// </summary>
		~ModelIndexEnumerator()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
