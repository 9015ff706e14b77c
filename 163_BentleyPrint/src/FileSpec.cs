/*
 * Describes a file by up to three strings (a Ufs, an Hfs and a moniker string) plus an access
 * mode, and can be passed by reference across remoting boundaries or serialized through its data
 * contract. The setters keep the forms related: a new Ufs clears Hfs and moniker, and a new Hfs
 * fills Ufs only when Ufs is unset. The setters and constructors store empty strings as null, so
 * the IsDefined properties test only for null.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Print
{
    [Serializable]
    [DataContract]
    public class FileSpec : MarshalByRefObject, ICloneable
    {
        [DataMember]
        private System.String m_ufs;
        [DataMember]
        private System.String m_hfs;
        [DataMember]
        private System.String m_monikerString;
        [DataMember]
        private FileGetMode m_accessMode;

		/// <summary>
		/// A null source gives a spec with all strings null and the default access mode.
		/// </summary>
		public FileSpec(FileSpec sourceFspec)
		{
			if (sourceFspec != null)
			{
				m_ufs           = sourceFspec.Ufs;
				m_hfs           = sourceFspec.Hfs;
				m_monikerString = sourceFspec.MonikerString;
				m_accessMode    = sourceFspec.AccessMode;
			}
		}

        public FileSpec(System.String ufs, bool isHFS)
        {
            if (!System.String.IsNullOrEmpty(ufs))
            {
                if (isHFS)
                {
					m_hfs = ufs;
					m_ufs = ufs;
				}
				else
				{
					m_ufs = ufs;
				}
            }
        }

        public FileSpec(System.String ufs)
        {
            if (!System.String.IsNullOrEmpty(ufs))
            {
				m_ufs = ufs;
            }
        }

        public FileSpec()
        {
        }

		public System.String Ufs
		{
			get { return m_ufs; }
			set 
			{
				// An empty value clears Ufs and Hfs but keeps the moniker string. A non-empty
				// value clears both Hfs and moniker.
				if (System.String.IsNullOrEmpty(value))
				{
					m_hfs = null;
					m_ufs = null;
				}
				else
				{
					m_ufs = value;
					m_hfs = null;
					m_monikerString = null;
				}
			}
		}

		public System.String Hfs
		{
			get { return m_hfs; }
			set 
			{
				if (System.String.IsNullOrEmpty(value))
				{
					m_hfs = null;
				}
				else
				{
					m_hfs = value;
					if (m_ufs == null)
						m_ufs = m_hfs;
				}
			}
		}

		public System.String MonikerString
		{
			get { return m_monikerString; }
			set 
			{
				if (System.String.IsNullOrEmpty(value))
				{
					m_monikerString = null;
				}
				else
				{
					m_monikerString = value;
				}
			}
		}

		public FileGetMode AccessMode
		{
			get { return m_accessMode; }
			set { m_accessMode = value; }
		}

		public bool IsDefinedUfs
		{
			get { return m_ufs != null; }
		}

		public bool IsDefinedHfs
		{
			get { return m_hfs != null; }
		}

		public bool IsDefinedMonikerString
		{
			get { return m_monikerString != null; }
		}
		
		public System.String GetHfsOrUfs()
		{
			if (m_hfs != null)
				return m_hfs;
			return m_ufs;
		}
		
		/// <summary>
		/// With resetAll false, only m_ufs changes: Hfs and moniker are kept, and even an empty or
		/// null value is stored as given.
		/// </summary>
		public void SetUfs(System.String ufs, bool resetAll)
		{
			if (resetAll)
			{
				Ufs = ufs;
			}
			else
			{
				m_ufs = ufs;
			}
		}

        /// <summary>
        /// Requires the exact runtime type, so a FolderSpec never equals a FileSpec. It compares
        /// the three strings ignoring case, treats two nulls as equal, and ignores AccessMode.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && GetType() == obj.GetType())
            {
                FileSpec other = (FileSpec)obj;

				if (0 != System.String.Compare(Ufs, other.Ufs, true))
					return false;
				if (0 != System.String.Compare(Hfs, other.Hfs, true))
					return false;
				if (0 != System.String.Compare(MonikerString, other.MonikerString, true))
					return false;
				return true;
			}
			return false;
		}

		public virtual object Clone()
		{
			return MemberwiseClone();
		}

        public override System.String ToString()
        {
            // Returns null when no Ufs is defined.
            return Ufs;
        }
    }
}
