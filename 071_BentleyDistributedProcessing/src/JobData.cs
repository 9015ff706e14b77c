/*
 * Wraps a Hashtable whose values are string arrays, keyed by name, and tolerates a null table in
 * every public reader.
 */
using System;
using System.Collections;

namespace Bentley.DistributedProcessing {
	/// <summary>
	/// This class represents user defined job data
	/// </summary>
	public class JobData {
		private Hashtable m_data;
		#region Constructors

		internal JobData(Hashtable data) {
			m_data = data;
		}

		internal JobData() {
			m_data = new Hashtable();
		}

		#endregion

		internal Hashtable Data {
			get { return m_data; }
		}

		public Boolean Contains(String key) {
			if ( m_data == null ) {
				return false;
			}
			return m_data.Contains(key);
		}

		public String GetSingleValue(String key) {
			if ( m_data == null ) {
				return null;
			}
			// Yields null when the key is absent, its value is null or its array is empty;
			// otherwise the first element.
			return Contains(key) && null != m_data[key] && ((String[]) m_data[key]).Length > 0 ? ((String[]) m_data[key])[0] : null;
		}

		public String[] this[ String key ] {
			get { return (null == m_data || ! m_data.Contains(key)) ? null : (String[])m_data[key]; }
			// A null table is replaced by a new one here, so setting a key always succeeds.
			set {
				if ( m_data == null ) {
					m_data = new Hashtable();
				}
				m_data[key] = value;
			}
		}

		public ICollection Keys {
			get { return m_data == null ? null : m_data.Keys; }
		}
	}
}
