/*
 * Plain record of a licensed product: id, name, feature string, version, an integer status and its
 * ClientAttributes. Two constructors differ only in whether status is supplied; the five-argument
 * form sets it to zero. Both reject a null feature string. The attributes object is held by
 * reference, so disposing it through one Product affects every holder.
 */
using System;

namespace Bentley.SelectServer.ManagedClient
	{
    public class Product
        {
        private int m_id;    
        private string m_name;
        private string m_features;
        private string m_version;
        private int m_status;
        /// <summary>
        /// Product has no Dispose, so whoever created these attributes must dispose them.
        /// </summary>
        private ClientAttributes m_attributes;
        
        public int Id
            {
            get { return m_id; }
            set { m_id = value; }
            }
        public String Name
            {
            get { return m_name; }
            set { m_name = value; }
            }
        public String Features
            {
            get { return m_features; }
            set { m_features = value; }
            }
        public String Version
            {
            get { return m_version; }
            set { m_version = value; }
            }
        public Int32 Status
            {
            get { return m_status; }
            set { m_status = value; }
            }
        public ClientAttributes Attributes
            {
            get { return m_attributes; }
            set { m_attributes = value; }
            }

        /// <summary>
        /// A null features throws CLIENT_BADARG before any field is written; name, version and
        /// attributes may be null.
        /// </summary>
        public Product( int id, string name, string features, string version, int status, ClientAttributes attributes)
            {
            if (features == null)
                {
                throw new LicenseClientException(StatusInt.CLIENT_BADARG);
                }
            m_id = id;
            m_name = name;
            m_features = features;
            m_version = version;
            m_status = status;
            m_attributes = attributes;
            }

        /// <summary>
        /// Uses the same check as the six-argument constructor, with status fixed at 0.
        /// </summary>
        public Product(int id, string name, string features, string version, ClientAttributes attributes)
                    {
                    if (features == null)
                        {
                        throw new LicenseClientException(StatusInt.CLIENT_BADARG);
                        }
                    m_id = id;
                    m_name = name;
                    m_features = features;
                    m_version = version;
                    m_status = 0;
                    m_attributes = attributes;
                    }

        /// <summary>
        /// Features and attributes start null; name and version start empty.
        /// </summary>
        public Product()
            {
            m_id = 0;
            m_name = String.Empty;
            m_version = String.Empty;
            m_features = null;
            m_status = 0;
            m_attributes = null;

            }
        }
    }
