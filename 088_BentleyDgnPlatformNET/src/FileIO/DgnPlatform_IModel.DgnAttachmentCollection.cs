/*
 * Lazily enumerates the attachments of one model ref. Nothing is read when the collection is
 * built; each GetEnumerator call fetches the model ref's native attachment array at that moment
 * and wraps it in a fresh DgnAttachmentEnumerator, and the non-generic interface routes through
 * RawGetEnumerator to that same generic method.
 */
using System.Collections;
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET.FileIO
{
	/// <summary>
	/// Public collection on DgnAttachment instances along with GetEnumerator support
	/// </summary>
	public class DgnAttachmentCollection : IEnumerable<DgnAttachment>
    {
		DgnModelRef m_dgnModelRef;

		internal DgnAttachmentCollection (DgnModelRef modelRef)
		{
			this.m_dgnModelRef = modelRef;
		}

		public virtual IEnumerator RawGetEnumerator()
		{
			return this.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.RawGetEnumerator();
		}

		public virtual unsafe IEnumerator<DgnAttachment> GetEnumerator () 
		{
			Bentley.DgnPlatform.DgnAttachmentArray* components;
			unsafe
			{
				// The array is fetched per enumeration, so attachments added after the collection
				// was created are still seen by later loops.
				components = this.m_dgnModelRef.GetNativeDgnModelRefP()->GetAttachmentsP();
			}
			DgnAttachmentEnumerator enumerator = new DgnAttachmentEnumerator(components, this.m_dgnModelRef);
			return enumerator;
		}
	}
}
