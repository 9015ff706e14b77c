using System;
using System.Collections;
using System.Globalization;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Session
{
    /// <summary>
    /// ECSession is used to store and retrieve state about the current user's session.
    /// <para> Usage: </para>
    /// <para> ECSession implements the <see cref="IDictionary"/> interface, so it can be treated as a hashtable.
    /// For a basic example, if you wanted to store the current element's value in the app session:</para>
    /// <example>
    /// <code language="C#">
    /// m_session.Add("CURRENT_ELEMENT", currentInstance); //string key/object value.
    /// if(m_session.Contains("CURRENT_ELEMENT")){
    ///     IECInstance instance = (IECInstance)m_session["CURRENT_ELEMENT"];
    /// } 
    /// </code>
    /// </example>
    /// </summary>
    [DataContract]
    public class ECSession
        : IDictionary
    {
        /// <summary>
        /// m_session holds the hashtable where all session data is stored.
        /// </summary>
        internal Hashtable m_session;
        /// <summary>
        /// Every member that reads or changes the data store refreshes this, as does Touch; the
        /// pure status properties and the culture members leave it alone.
        /// </summary>
        private DateTime m_lastAccess;
        [DataMember(Name="ID")]
        private string m_id;
        /// <summary>
        /// Only ID, CultureName and UICultureName are data members; these culture fields, the
        /// hashtable, the access time and the expired flag are not serialized.
        /// </summary>
        private CultureInfo m_culture;
        private CultureInfo m_cultureUI;
        private bool m_expired;

        /// <summary>
        /// This constructor does not create a thread safe collection.  if you 
        /// need the collection for use in a multi-threaded environment, use
        /// the other constructor and set the synchronized value to true.
        /// </summary>
        internal ECSession(string id)
            :this(id,false)
        {
           
        }

        /// <summary>
        /// This constructor allows you to control whether the hashtable is synchronized.
        /// </summary>
        internal ECSession(string id, bool synchronized)
        {
            // The ID is stored as given; no check is made for null or uniqueness.
            m_id = id;
            m_session = new Hashtable();
            if(synchronized)
            {
                // Hashtable.Synchronized wraps the table, so IsSynchronized and SyncRoot report on
                // the wrapper rather than the raw table.
                m_session = Hashtable.Synchronized(m_session);
            }

            // Local time, so comparing LastAccessed across a daylight-saving change can be off by
            // the shift.
            m_lastAccess = DateTime.Now;
            //This will get the current culture from the thread rather than
            //using the current environment culture setting.
            m_culture = CultureInfo.CurrentCulture; 
            // Both cultures are captured from the creating thread, so a session built on a worker
            // thread gets that thread's cultures rather than the caller's.
            m_cultureUI = CultureInfo.CurrentUICulture;
        }
        /// <summary>
        /// Gets the last time the session was accessed.
        /// </summary>
        public DateTime LastAccessed
        {
            get
            {
                return m_lastAccess;
            }
        }
        /// <summary>
        /// Returns true if this session has been marked as expired.
        /// </summary>
        public bool Expired
        {
            get
            {
                return m_expired;
            }
        }

        /// <summary>
        /// Only sets the flag; IsValid ignores it, so an expired session still lets data be read
        /// and written.
        /// </summary>
        internal void SetExpired(bool expired)
        {
            m_expired = expired;
        }

        /// <summary>
        /// Returns true if the session's data store is available.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Validity depends only on the hashtable being present, which the constructors
                // always ensure, so this fails only if m_session is cleared from inside the
                // assembly.
                if(m_session!=null)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this collection is thread safe, i.e. whether this
        /// collection has been synchronized.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                if(!IsValid)
                    throw new InvalidSessionException();
                return m_session.IsSynchronized;
            }
        }
        /// <summary>
        /// Gets the number of key/value pairs contained in the current collection.
        /// </summary>
        public int Count
        {
            get
            {
                if(!IsValid)
                    throw new InvalidSessionException();
                return m_session.Count;
            }
        }
        /// <summary>
        /// Gets an object that can be used to synchronize access to the current collection.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                if(!IsValid)
                    throw new InvalidSessionException();
                return m_session.SyncRoot;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                if(!IsValid)
                    throw new InvalidSessionException();
                return m_session.IsReadOnly;
            }
        }
        /// <summary>
        /// Gets the an object containing the value at the associated key, if it exists.
        /// </summary>
        /// <param name="key"></param>
        public object this[object key]
        {
            get
            {
                if(!IsValid)
                    throw new InvalidSessionException();
                // A read through the indexer counts as activity; a missing key returns null, the
                // same as a key stored with a null value.
                m_lastAccess = DateTime.Now;
                return m_session[key];
            }
            set
            {
                if(!IsValid)
                    throw new InvalidSessionException();
                m_lastAccess = DateTime.Now;
                m_session[key] = value;
            }
        }
        /// <summary>
        /// Removes the element with the specified key from this collection, if it exists.
        /// </summary>
        /// <param name="key"></param>
        public void Remove(object key)
        {
            if(!IsValid)
                throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            m_session.Remove(key);
        }
        /// <summary>
        /// Determines whether this collection contains a specific key.
        /// </summary>
        /// <param name="key"></param>
        public bool Contains(object key)
        {
            if(!IsValid)
                throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            // A lookup counts as access even when the key is absent.
            return m_session.Contains(key);
        }
        /// <summary>
        /// Adds an element with the provided key and value to this collection.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Add(object key, object value)
        {
            if(!IsValid)
                throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            // Unlike the indexer setter, Add throws if the key already exists, so use the indexer
            // to overwrite.
            m_session.Add(key,value);
        }
        /// <summary>
        /// <para>Sets the last access time to the current time but does not change any of the application 
        /// data.</para>
        /// </summary>
        public void Touch()
        {
            // No IsValid check here, so touching a session whose store is gone still succeeds.
            m_lastAccess = DateTime.Now;
        }

        /// <summary>
        /// Returns the unique ID for this session.
        /// The ID of the Session is assigned by the Session manager when the session
        /// is created.  
        /// </summary>
        public string ID
        {
            get
            {
                return m_id;
            }
        }

        /// <summary>
        /// Gets or sets the culture name for this session.  This is typically bound to
        /// the user's settings when the session is created, but can be changed after
        /// the session is created and at any time a session is in progress.
        /// Use prudent discretion when changing culture names.
        /// </summary>
        [DataMember]
        public string CultureName
        {
            get
            {
                return m_culture.Name;
            }
            set
            {
                if(value==null)
                    throw new ArgumentNullException("value");
                // Throws CultureNotFoundException for an unknown name; an empty name gives the
                // invariant culture.
                m_culture = new CultureInfo(value);
            }
        }
        /// <summary>
        /// Gets or sets the culture for this session.  This is typically bound to
        /// the user's settings when the session is created, but can be changed after
        /// the session is created and at any time a session is in progress.
        /// Use prudent discretion when changing cultures.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                return m_culture;
            }
            set
            {
                if(value==null)
                    throw new ArgumentNullException("value");
                m_culture = value;
            }
        }
        /// <summary>
        /// Gets or sets the UI culture name for this session.  This is typically bound to
        /// the user's settings when the session is created, but can be changed after
        /// the session is created and at any time a session is in progress.
        /// Use prudent discretion when changing culture names.
        /// </summary>
        [DataMember]
        public string UICultureName
        {
            get
            {
                return m_cultureUI.Name;
            }
            set
            {
                if(value==null)
                    throw new ArgumentNullException("value");
                m_cultureUI = new CultureInfo(value);
            }
        }
        /// <summary>
        /// Gets or sets the UI culture for this session.  This is typically bound to
        /// the user's settings when the session is created, but can be changed after
        /// the session is created and at any time a session is in progress.
        /// Use prudent discretion when changing cultures.
        /// </summary>
        public CultureInfo UICulture
        {
            get
            {
                return m_cultureUI;
            }
            set
            {
                if(value==null)
                    throw new ArgumentNullException("value");
                m_cultureUI = value;
            }
        }

        /// <summary>
        /// Returns a formatted display string for the current Session.
        /// </summary>
        public override string ToString()
        {
            // The format string is looked up in the session's UI culture, while the values are
            // formatted with the thread's culture.
            return string.Format (System.Globalization.CultureInfo.CurrentCulture, Resources.LocalizedStrings.GetString("SessionString", UICulture),
                new object[] { LastAccessed, CultureName, Count, ID });
        }

        #region IDictionary Members
        /// <summary>
        /// Removes all elements from this collection.
        /// </summary>
        public void Clear()
        {
            if(!IsValid)
                throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            m_session.Clear();
        }

        /// <summary>
        /// Returns an enumerator for this collection.
        /// </summary>
        public IDictionaryEnumerator GetEnumerator()
        {
            if(!IsValid)
                throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            // The enumerator reads the live table; changing the session while enumerating makes
            // further MoveNext calls throw.
            return m_session.GetEnumerator();
        }
        /// <summary>
        /// Gets a value indicating whether this collection has a fixed length.
        /// </summary>
        public bool IsFixedSize
        {
            // The only member in this region that neither checks IsValid nor updates the access
            // time.
            get { return m_session.IsFixedSize;}
        }

        /// <summary>
        /// Gets an <see cref="ICollection"/> object containing all of the keys in the current collection.
        /// </summary>
        public ICollection Keys
        {
            get
            {
                if(!IsValid)
                    throw new InvalidSessionException();
                m_lastAccess = DateTime.Now;
                // The returned collection is a live view, so later additions show through it.
                return m_session.Keys;
            }
        }
        /// <summary>
        /// Gets an <see cref="ICollection"/> object containing all of the values in the current collection.
        /// </summary>
        public ICollection Values
        {
            get
            {
                if(!IsValid)
                    throw new InvalidSessionException();
                m_lastAccess = DateTime.Now;
                return m_session.Values;
            }
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Copies the <see cref="Hashtable"/> elements to a one-dimensional <see cref="Array"/> object, starting at the specified index in the array.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            if(!IsValid)
                throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            m_session.CopyTo(array,index);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            if(!IsValid)
                throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            // Explicit implementation so foreach over the session as IEnumerable has the same
            // validity check and access-time update as GetEnumerator.
            return ((IEnumerable)m_session).GetEnumerator();
        }
        #endregion
    }
}
