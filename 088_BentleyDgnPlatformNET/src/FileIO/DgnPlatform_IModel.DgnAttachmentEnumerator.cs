/*
 * Walks a native attachment array by index, wrapping the element at the current index as a managed
 * DgnAttachment each time Current is read. A null array gives an empty sequence, and reading
 * Current before the first MoveNext or past the end returns null instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Bentley.DgnPlatformNET.FileIO
{
    public unsafe class DgnAttachmentEnumerator: IEnumerator<DgnAttachment>
    {
        object m_container;
		unsafe Bentley.DgnPlatform.DgnAttachmentArray* m_components;
		/// <summary>
		/// False means positioned before the first item, which keeps that state distinct from index
		/// 0.
		/// </summary>
		bool m_haveIndex;
		uint m_index;

		private unsafe DgnAttachment GetMember () 
		{
			Bentley.DgnPlatform.DgnAttachmentArray* components = this.m_components;
			uint currentMember;
			if (components == null)
			{
				return (DgnAttachment) null;
			}
			if (!this.m_haveIndex)
			{
			    return null;
			}
			currentMember = this.m_index;
			// An index at or past the item count yields null, so Current after a failed MoveNext
			// is null.
			if (currentMember < components->GetNumberItems())
			{
				Bentley.DgnPlatform.DgnAttachment* pattachment = components->GetAt(currentMember);
				return WrapperHelper.ConvertDgnAttachmentToManaged(pattachment);
			}
			return (DgnAttachment) null;
		}


		internal unsafe DgnAttachmentEnumerator (Bentley.DgnPlatform.DgnAttachmentArray* components, object container)
		{
			// Storing the owning model ref keeps it reachable for as long as the enumerator lives.
			this.m_container = container;
			this.m_components = components;
		}


		public virtual bool MoveNext () 
		{
			uint currentIndex;
			Bentley.DgnPlatform.DgnAttachmentArray* components = this.m_components;
			if (components == null)
			{
				return false;
			}
			// With 2 items, successive calls set the index to 0, 1 and 2 and return true, true,
			// false.
			if (!this.m_haveIndex)
			{
				this.m_haveIndex = true;
				this.m_index = 0U;
			}
			else
			{
				this.m_index = this.m_index + 1U;
			}
			currentIndex = this.m_index;
			return currentIndex < components->GetNumberItems();			
		}


		public virtual void Reset () 
		{
			// The next MoveNext starts again at index 0.
			this.m_haveIndex = false;
			this.m_index = 0U;			
		}


#region ICollectionEnumerator Members

		Object IEnumerator.Current
		{
			get 
			{
				return this.GetMember();
			}
		}

		public virtual DgnAttachment Current
		{
			get 
			{
				return this.GetMember();
			}
		}

#endregion

		private void CleanupManaged()
		{
		}

		private void CleanupUnmanaged()
		{
		}

		protected virtual void Dispose(bool fDisposing)
		{
			if (!fDisposing)
			{
				this.CleanupUnmanaged();
			}
		}

		/// <summary>
		/// Finalizer to cleanup native memory before the enumerator is reclaimed by garbage collection.
		/// </summary>
		~DgnAttachmentEnumerator()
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
