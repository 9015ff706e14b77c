/*
 * Holds proxy settings: a name, a nullable flag for whether authentication is needed, and a user
 * name and password kept as plain strings.
 */
using System;

namespace Bentley.SelectServer.ManagedClient
    {
    public class Proxy
        {
        private string m_name;
        /// <summary>
        /// Has three states: true, false, or null when unset; the parameterless constructor leaves
        /// it null.
        /// </summary>
        private Nullable<bool> m_needsAuth;
        private string m_userName;
        private string m_password;
                
        public String Name
            {
            get { return m_name; }
            set { m_name = value; }
            }
        
        public Nullable<bool> NeedsAuth
            {
            get { return m_needsAuth; }
            set { m_needsAuth = value; }
            }
        
        public String UserName
            {
            get { return m_userName; }
            set { m_userName = value; }
            }
        
        public String Password
            {
            get { return m_password; }
            set { m_password = value; }
            }

        /// <summary>
        /// Stores all four values as given, with no checks.
        /// </summary>
        public Proxy(string name, Nullable<bool> needsAuth, string userName, string password)
            {
            m_name = name;
            m_needsAuth = needsAuth;
            m_userName = userName;
            m_password = password;
            }

        /// <summary>
        /// Leaves every field at its default: null strings and a null NeedsAuth.
        /// </summary>
        public Proxy()
            {
            }
        }
    }
