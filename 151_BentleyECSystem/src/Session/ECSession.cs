using System;
using System.Collections;
using System.Globalization;
using System.Text;

using Bentley.ECSystem.Resources;
using System.Runtime.Serialization;

namespace Bentley.ECSystem.Session
    {
    /// <summary>
    /// Represents an EC session.
    /// </summary>
    [DataContract]
    public class ECSession : IDictionary
        {
        /// <summary>
        /// Set once in the constructor and never set to null by the code shown, so IsValid reports
        /// true for every session built here.
        /// </summary>
        internal Hashtable m_session;
        /// <summary>
        /// Updated by every member that reads or writes entries, and by Touch; it is not updated by
        /// Count, SyncRoot, IsSynchronized or IsReadOnly.
        /// </summary>
        private DateTime m_lastAccess;
        /// <summary>
        /// Only the ID and the two culture names are data members, so stored entries, last access
        /// time and the expired flag are not serialized.
        /// </summary>
        [DataMember (Name = "ID")]
        private string m_id;
        private CultureInfo m_culture;
        private CultureInfo m_cultureUI;
        /// <summary>
        /// Expired is separate from IsValid: an expired session still lets entries be read and
        /// written, and callers must check Expired themselves.
        /// </summary>
        private bool m_expired;

        internal ECSession(string id)
            : this(id, false) { }

        /// <summary>
        /// With synchronized true, the table is wrapped so that single operations are thread safe;
        /// enumerating it still needs a lock on SyncRoot.
        /// </summary>
        internal ECSession(string id, bool synchronized)
            {
            m_id = id;
            m_session = new Hashtable();

            if (synchronized)
                {
                m_session = Hashtable.Synchronized(m_session);
                }

            // The cultures are copied from the creating thread, so a session takes on the culture
            // of whichever thread created it.
            m_lastAccess = DateTime.Now;
            m_culture = CultureInfo.CurrentCulture;
            m_cultureUI = CultureInfo.CurrentUICulture;
            }

        /// <summary>
        /// Gets the time that this session was last accessed.
        /// </summary>
        /// <value>The last time this session was accessed. This property is read-only.</value>
        public DateTime LastAccessed { get { return m_lastAccess; } }

        /// <summary>
        /// Represents whether this session is no longer of use.
        /// </summary>
        /// <remarks>
        /// Users of the session cannot set this. The system consuming this session
        /// is responsible for marking the session as expired.
        /// </remarks>
        public bool Expired { get { return m_expired; } }

        /// <summary>
        /// Marks this session as expired.
        /// </summary>
        /// <param name="expired">Whether to mark this session as expired or not.</param>
        /// <remarks>This is intended for the system that creates the session.
        /// The consumers of sessions have no ability to set this.</remarks>
        internal void SetExpired(bool expired) { m_expired = expired; }

        /// <summary>
        /// Tells whether this session is valid (that is, ready to use).
        /// </summary>
        /// <value>True if this session is valid; otherwise, false. This property is read-only.</value>
        public bool IsValid { get { if (m_session != null) return true; return false; } }

        #region IDictionary Members

        /// <summary>
        /// Gets a value indicating whether access to this object is synchronized (thread safe).
        /// </summary>
        /// <value>
        /// True if access to the session is synchronized (thread safe); otherwise, false. 
        /// The default is false.
        /// </value>
        /// <exception cref="InvalidSessionException">This session is not valid.</exception>
        public bool IsSynchronized
            {
            get
                {
                // Every accessor checks IsValid first, so an invalid session fails with
                // InvalidSessionException rather than NullReferenceException.
                if (!IsValid) throw new InvalidSessionException();
                return m_session.IsSynchronized;
                }
            }

        /// <summary>
        /// Gets the number of key/value pairs contained in the session.
        /// </summary>
        /// <value>The number of key/value pairs contained in the session.</value>
        /// <exception cref="InvalidSessionException">This session has expired.</exception>
        public int Count
            {
            get
                {
                if (!IsValid) throw new InvalidSessionException();
                return m_session.Count;
                }
            }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the session.
        /// </summary>
        /// <value>An object that can be used to synchronize access to the session. 
        /// This property is read-only.</value>
        public object SyncRoot
            {
            get
                {
                if (!IsValid) throw new InvalidSessionException();
                return m_session.SyncRoot;
                }
            }

        /// <summary>
        /// Gets a value indicating whether this object is read-only.
        /// </summary>
        /// <value>True if the session is read-only, otherwise false. Currently returns false.</value>
        public bool IsReadOnly
            {
            get
                {
                if (!IsValid) throw new InvalidSessionException();
                return m_session.IsReadOnly;
                }
            }

        /// <summary>
        /// Gets or sets the value associated with the given key.
        /// </summary>
        /// <param name="key">The key of the value to get or set.</param>
        /// <returns>The value associated with the given key.</returns>
        /// <exception cref="InvalidSessionException">This session has expired.</exception>
        public object this[object key]
            {
            get
                {
                if (!IsValid) throw new InvalidSessionException();
                // Reading a value counts as an access, so a session that is only read from still
                // has its last access time refreshed.
                m_lastAccess = DateTime.Now;
                return m_session[key];
                }
            set
                {
                if (!IsValid) throw new InvalidSessionException();
                m_lastAccess = DateTime.Now;
                m_session[key] = value;
                }
            }

        /// <summary>
        /// Removes the value associated with the specified key from the session.
        /// </summary>
        /// <param name="key">The key of the value to remove.</param>
        /// <exception cref="InvalidSessionException">This session has expired.</exception>
        public void Remove(object key)
            {
            if (!IsValid) throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            m_session.Remove(key);
            }

        /// <summary>
        /// Determines whether the session contains the specified key. 
        /// </summary>
        /// <param name="key">
        /// The key to check if it exists.
        /// </param>
        /// <returns>
        /// True if the session contains the specified key, otherwise false.
        /// </returns>
        /// <exception cref="InvalidSessionException">This session has expired.</exception>
        public bool Contains(object key)
            {
            if (!IsValid) throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            return m_session.Contains(key);
            }

        /// <summary>
        /// Adds a value with the specified key into the session.
        /// </summary>
        /// <param name="key">The key to use to store the value.</param>
        /// <param name="value">The value to store.</param>
        /// <exception cref="InvalidSessionException">This session has expired.</exception>
        public void Add(object key, object value)
            {
            if (!IsValid) throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            // Hashtable.Add throws ArgumentException when the key is already present; use the
            // indexer to overwrite an existing key.
            m_session.Add(key, value);
            }

        /// <summary>
        /// Refreshes the last accessed time. 
        /// </summary>
        public void Touch()
            {
            // Touch does not check IsValid, so it can refresh the last access time even on an
            // invalid session.
            m_lastAccess = DateTime.Now;
            }

        #endregion

        /// <summary>
        /// Gets the ID of this session.
        /// </summary>
        /// <value>The ID of this session.</value>
        public string ID { get { return m_id; } }

        /// <summary>
        /// Gets or sets the name of the culture for this session.
        /// </summary>
        /// <value>The name of the culture.</value>
        [DataMember ()]
        public string CultureName
            {
            get { return m_culture.Name; }
            set
                {
                if (value == null) throw new ArgumentNullException("value");
                // The name is resolved into a culture here, so an unknown culture name throws
                // CultureNotFoundException and leaves the old culture in place.
                m_culture = new CultureInfo(value);
                }
            }

        /// <summary>
        /// Gets or sets the <see cref="CultureInfo"/> for this session.
        /// </summary>
        /// <value>CultureInfo used by this session.</value>
        public CultureInfo Culture
            {
            get { return m_culture; }
            set
                {
                if (value == null) throw new ArgumentNullException("value");
                m_culture = value;
                }
            }

        /// <summary>
        /// Gets or sets the name of the culture for the UI for this session.
        /// </summary>
        /// <value>The name of the culture.</value>
        [DataMember ()]
        public string UICultureName
            {
            get { return m_cultureUI.Name; }
            set
                {
                if (value == null) throw new ArgumentNullException("value");
                m_cultureUI = new CultureInfo(value);
                }
            }

        /// <summary>
        /// Gets or sets the <see cref="CultureInfo"/> of the UI for this session.
        /// </summary>
        /// <value>CultureInfo used by this session.</value>
        public CultureInfo UICulture
            {
            get { return m_cultureUI; }
            set
                {
                if (value == null) throw new ArgumentNullException("value");
                m_cultureUI = value;
                }
            }

        /// <summary>
        /// Returns a representation of this object in text format.
        /// </summary>
        /// <returns>A text representation of this object.</returns>
        public override string ToString()
            {
            // The format string is looked up in the UI culture, while the values are formatted
            // with the thread's current culture; Count throws if the session is invalid.
            return string.Format(CultureInfo.CurrentCulture, LocalizedStrings.GetString("SessionString", UICulture), this.LastAccessed, this.CultureName, this.Count, this.ID);
            }

        /// <summary>
        /// Removes all items from the dictionary.
        /// </summary>
        /// <exception cref="InvalidSessionException">This session has expired.</exception>
        public void Clear()
            {
            if (!IsValid) throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            m_session.Clear();
            }

        /// <summary>
        /// Returns an IDictionaryEnumerator that iterates through the entire dictionary.
        /// </summary>
        /// <returns>
        /// An IDictionaryEnumerator that can be used to iterate through the keys/values 
        /// in each entry of the dictionary.
        /// </returns>
        /// <exception cref="InvalidSessionException">This session has expired.</exception>
        public IDictionaryEnumerator GetEnumerator()
            {
            if (!IsValid) throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            return m_session.GetEnumerator();
            }

        /// <summary>
        /// Gets a value indicating whether the session has a fixed size.
        /// </summary>
        /// <value>True if the session has a fixed size, otherwise false.</value>
        /// <remarks>
        /// Always false
        /// </remarks>
        public bool IsFixedSize
            {
            // Unlike the other members, this does not check IsValid first.
            get { return m_session.IsFixedSize; }
            }

        /// <summary>
        /// Gets an ICollection that contains the keys in the session.
        /// </summary>
        /// <value>
        /// An ICollection that contains the keys in the session. This property is read-only.
        /// </value>
        /// <exception cref="InvalidSessionException">This session has expired.</exception>
        public ICollection Keys
            {
            get
                {
                if (!IsValid) throw new InvalidSessionException();
                m_lastAccess = DateTime.Now;
                // Returns the table's live key collection, so it changes as entries are added or
                // removed.
                return m_session.Keys;
                }
            }

        /// <summary>
        /// Gets an ICollection that contains the values in the session.
        /// </summary>
        /// <value>
        /// An ICollection that contains the values in the session. This property is read-only.
        /// </value>
        /// <exception cref="InvalidSessionException">This session has expired.</exception>
        public ICollection Values
            {
            get
                {
                if (!IsValid) throw new InvalidSessionException();
                m_lastAccess = DateTime.Now;
                return m_session.Values;
                }
            }

        #region ICollection Members

        /// <summary>
        /// Copies the session elements to the specified System.Array, 
        /// beginning at the specified index.
        /// </summary>
        /// <param name="array">
        ///  The System.Array to copy the elements to.
        /// </param>
        /// <param name="index">The current index within array.</param>
        /// <exception cref="InvalidSessionException">This session has expired.</exception>
        public void CopyTo(Array array, int index)
            {
            if (!IsValid) throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            m_session.CopyTo(array, index);
            }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// The explicit implementation lets a non-generic foreach refresh the access time and check
        /// validity, just like the public GetEnumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
            {
            if (!IsValid) throw new InvalidSessionException();
            m_lastAccess = DateTime.Now;
            return (m_session as IEnumerable).GetEnumerator();
            }

        #endregion
        }
    }
