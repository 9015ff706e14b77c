/*
 * Enumerates a file's model index entries; each GetEnumerator call builds a new
 * ModelIndexEnumerator with its own native iterator, which foreach disposes afterwards.
 */
using System.Collections;
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET.FileIO
{
	public class ModelIndexCollection : IEnumerable<ModelIndex>
    {
		DgnFile m_fileBase;

		internal ModelIndexCollection(DgnFile fileBase)
		{
			this.m_fileBase = fileBase;
		}

		public virtual IEnumerator RawGetEnumerator()
		{
			return this.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.RawGetEnumerator();
		}

		public virtual IEnumerator<ModelIndex> GetEnumerator()
			{
			return new ModelIndexEnumerator (m_fileBase);
		}
	}
}
