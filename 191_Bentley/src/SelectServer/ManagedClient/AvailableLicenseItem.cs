/*
 * Plain data record for one available license: id, name, feature string, version and the count
 * still available. Only the feature string is checked, so name and version may be null when built
 * through the full constructor.
 */
using System;

namespace Bentley.SelectServer.ManagedClient
	{
    public class AvailableLicenseItem
        {
        private int m_id;
        private string m_name;
        private string m_features;
        private string m_version;
        private int m_numAvailable;
        
        public int Id
            {
            get { return m_id; }
            set { m_id = value; }
            }
                
        public string Name
            {
            get { return m_name; }
            set { m_name = value; }
            }
        
        public string Features
            {
            get { return m_features; }
            set { m_features = value; }
            }
        
        public string Version
            {
            get { return m_version; }
            set { m_version = value; }
            }
        
        public int NumAvailable
            {
            get { return m_numAvailable; }
            set { m_numAvailable = value; }
            }

        /// <summary>
        /// Throws LicenseClientException with CLIENT_BADARG when features is null, before any field
        /// is set.
        /// </summary>
        public AvailableLicenseItem(int id, string name, string features, string version, int numAvailable)
            {
            if (features == null)
                {
                throw new LicenseClientException(StatusInt.CLIENT_BADARG);
                }
            m_id = id;
            m_name = name;
            m_features = features;
            m_version = version;
            m_numAvailable = numAvailable;
            }

        /// <summary>
        /// Leaves features null, unlike the full constructor, so a default item can carry a null
        /// feature string; id and count start at zero.
        /// </summary>
        public AvailableLicenseItem()
            {
            m_id = 0;
            m_name = String.Empty;
            m_version = String.Empty;
            m_features = null;
            m_numAvailable = 0;
            }
        }
    }
