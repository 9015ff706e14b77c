/*
 * Keeps a per-name cache of settings items for a set of registered repositories, holding one item
 * per level for each name and exposing the highest-level item through the IDictionary interface.
 * The constructor subscribes to the settings manager's change event. Each change from a registered
 * repository is applied as a removal or an upsert at the item's level, then re-raised as
 * ECSettingsTrackingDictionaryChanged unless its state is Existing. Repositories must be
 * registered with AddSupportedRepository before their changes are recorded, and Dispose detaches
 * from the manager and clears both the history and the repository list.
 */
using System;
using System.Collections.Generic;
using Bentley.EC.Persistence;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using System.Collections;
using Bentley.ECSystem;

namespace Bentley.EC.Controls.ECBSettings
    {
    internal class ECSettingsTrackingDictionary: IDictionary<string, ECSettingsItem>, IDisposable
        {

        #region Fields

        /// <summary>
        /// Repositories whose change notifications are applied; AddSupportedRepository keeps out
        /// entries whose plugin ID and location match one already here.
        /// </summary>
        IList<RepositoryIdentifier> m_repositoriesWeAreTracking;
        /// <summary>
        /// Maps each settings name to its items keyed by level. Reads return the item at the
        /// largest level key, so a name with items at levels 100 and 9000 reads as the 9000 item. A
        /// name can remain here with an empty level map after its last level is removed.
        /// </summary>
        IDictionary<string/*SettingsItem.Name*/, IDictionary<int/*SettingsItemLevel*/, ECSettingsItem>> m_settingsHistory;
        bool m_isDisposed;

        #endregion
        #region Events

        /// <summary>
        /// Raised with the manager's original event args after a change has been applied; not
        /// raised for Existing state or for unregistered repositories.
        /// </summary>
        public event  ECSettingsChangedEventHandler ECSettingsTrackingDictionaryChanged;

        #endregion

        #region Constructors

        public ECSettingsTrackingDictionary ()
            {
            m_repositoriesWeAreTracking = new List<RepositoryIdentifier>();
            m_settingsHistory = new Dictionary<string, IDictionary<int, ECSettingsItem>>();
            // The manager holds this instance through the handler until Dispose removes it.
            ECSettingsManager.Instance.ECSettingsChanged += new ECSettingsChangedEventHandler(this.ECSettingsChanged);
            }

        #endregion

        #region Methods

        public void AddSupportedRepository(RepositoryIdentifier repositoryIdentifier)
            {
            if (null == repositoryIdentifier)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryIdentifier"));

            // Identifiers are compared by plugin ID and location, not by reference, so a second
            // identifier object for the same repository leaves the list unchanged.
            if (!this.IsRepositorySupported(repositoryIdentifier))
                m_repositoriesWeAreTracking.Add(repositoryIdentifier);
            }

        private bool IsRepositorySupported(RepositoryIdentifier repositoryIdentifier)
            {
            if (null == repositoryIdentifier)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryIdentifier"));

            foreach (RepositoryIdentifier supportedRepository in m_repositoriesWeAreTracking)
                if (supportedRepository.ECPluginID == repositoryIdentifier.ECPluginID && supportedRepository.Location == repositoryIdentifier.Location)
                    return true;

            return false;
            }

        private void ECSettingsChanged(object sender, ECSettingsChangedEventArgs e)
            {
            // Changes from unregistered repositories are ignored entirely, and no event is
            // forwarded for them.
            if (!this.IsRepositorySupported(e.Connection.RepositoryIdentifier))
                return;

            foreach (ECSettingsItem setting in e.Settings)
                {
               // A deletion removes only the entry at the incoming item's level, so items at other
               // levels remain and the next-highest level becomes visible.
               if (ChangeSetElementState.Deleted == e.State)
                    Remove(new KeyValuePair<string, ECSettingsItem>(setting.SettingsItemName, setting));
                // New and modified items go through the indexer setter, which replaces an item at
                // the same level or adds one at a new level.
                if ((ChangeSetElementState.New == e.State) ||
                    (ChangeSetElementState.Modified == e.State))
                    this[setting.SettingsItemName] = setting;
                }

            if ((ChangeSetElementState.Existing != e.State) && (null != this.ECSettingsTrackingDictionaryChanged))
                this.ECSettingsTrackingDictionaryChanged(this, e);
            }
        #endregion
        #region IDictionary<string,ECSettingsItem> Members

        public void Add(string key, ECSettingsItem value)
            {
            if (string.IsNullOrEmpty(key))
                throw ThrowingPolicy.Apply(new ArgumentNullException("key"));

            if (null == value)
                throw ThrowingPolicy.Apply(new ArgumentNullException("value"));

            // The outer key must equal the item's own name because enumeration rebuilds keys from
            // SettingsItemName.
            if (key != value.SettingsItemName)
                throw ThrowingPolicy.Apply(new ArgumentException("key != value.SettingsItemName"));

            IDictionary<int, ECSettingsItem> settingsDictionary;
            // A missing or null level map is replaced by a fresh one, so the first item for an
            // unseen name is accepted.
            if (false == m_settingsHistory.TryGetValue(key, out settingsDictionary) || null == settingsDictionary)
                {
                settingsDictionary =  new Dictionary<int, ECSettingsItem>();
                m_settingsHistory[key] = settingsDictionary;
                }

            // Items at the same level overwrite each other: adding two level-10 items keeps only
            // the second.
            settingsDictionary[value.Level] = value;
            }

        public bool ContainsKey(string key)
            {
            if (string.IsNullOrEmpty(key))
                throw ThrowingPolicy.Apply(new ArgumentNullException("key"));

            // True for any name that has a level map, even an emptied one for which TryGetValue
            // returns false.
            return m_settingsHistory.ContainsKey(key);
            }

        public bool Remove(string key)
            {
            if (string.IsNullOrEmpty(key))
                throw ThrowingPolicy.Apply(new ArgumentNullException("key"));
            // Drops every level stored under the name, unlike the pair overload, which removes a
            // single level.
            return m_settingsHistory.Remove(key);
            }

        public bool TryGetValue(string key, out ECSettingsItem value)
            {
            if (string.IsNullOrEmpty(key))
                throw ThrowingPolicy.Apply(new ArgumentNullException("key"));
            value = null;
            IDictionary<int, ECSettingsItem> settingsDictionary;
            if (false == m_settingsHistory.TryGetValue(key, out settingsDictionary) || null== settingsDictionary)
                return false;
            // Returns null for an empty level map, which makes this method report false.
            value = GetHighestLevelSettings(settingsDictionary);
            if (null == value)
                return false;
            return true;
            }

        public ECSettingsItem this[string key]
            {
            get
                {
                if (string.IsNullOrEmpty(key))
                    throw ThrowingPolicy.Apply(new ArgumentNullException("key"));
                ECSettingsItem value;
                // A missing name reads as null instead of throwing KeyNotFoundException.
                if (!TryGetValue(key, out value))
                    return null;
                return value;
                }
            set
                {
                if (string.IsNullOrEmpty(key))
                    throw ThrowingPolicy.Apply(new ArgumentNullException("key"));

                if (key != value.SettingsItemName)
                    throw ThrowingPolicy.Apply(new ArgumentException("key != value.SettingsItemName"));

                Add(key, value);
                }
            }

        public ICollection<string> Keys
            {
            get
                {
                // Exposes the live key collection of the history, including names whose level maps
                // are empty.
                return m_settingsHistory.Keys;
                }
            }

        public ICollection<ECSettingsItem> Values
            {
            get
                {
                // A new list is built on each read, holding one highest-level item per name and
                // skipping emptied names, so its size can be lower than Count.
                ICollection<ECSettingsItem> result = new List<ECSettingsItem>();
                ECSettingsItem settings;
                foreach (IDictionary<int, ECSettingsItem> settingsDictionary in m_settingsHistory.Values)
                    {
                    settings = GetHighestLevelSettings(settingsDictionary);
                    if (null != settings)
                        result.Add(settings);
                    }
                return result;
                }
            }

        private static ECSettingsItem GetHighestLevelSettings(IDictionary<int, ECSettingsItem> settingsDictionary)
            {
            if (settingsDictionary.Count <= 0)
                return null;
            // Linear scan for the largest level key; starting from int.MinValue lets negative
            // levels win too, so keys -5 and 3 give 3.
            int highestLevel= int.MinValue;
            foreach (int level in settingsDictionary.Keys)
                highestLevel = Math.Max(highestLevel, level);

            return settingsDictionary[highestLevel];
            }
        #endregion

        #region ICollection<KeyValuePair<string,ECSettingsItem>> Members

        public void Add(KeyValuePair<string, ECSettingsItem> item)
            {
            this.Add(item.Key, item.Value);
            }

        public bool Remove(KeyValuePair<string, ECSettingsItem> item)
            {
            IDictionary<int, ECSettingsItem> settingsDictionary;
            if (false == m_settingsHistory.TryGetValue(item.Key, out settingsDictionary) || null == settingsDictionary)
                return false;
            // Items match by name and level only; item content is not compared, so any item with
            // the same name and level removes the stored one.
            return settingsDictionary.Remove(item.Value.Level);
            }

        public bool Contains(KeyValuePair<string, ECSettingsItem> item)
            {
            IDictionary<int, ECSettingsItem> settingsDictionary;
            if (false == m_settingsHistory.TryGetValue(item.Key, out settingsDictionary) || null == settingsDictionary)
                return false;
            // Uses the same rule as Remove: name and level, not item content.
            return settingsDictionary.ContainsKey(item.Value.Level);
            }

        public void Clear()
            {
            // Clears only the history; the registered repositories and the event subscription stay
            // in place.
            m_settingsHistory.Clear();
            }

        #endregion

        #region IEnumerable<KeyValuePair<string,ECSettingsItem>> Members

        public IEnumerator<KeyValuePair<string, ECSettingsItem>> GetEnumerator()
            {
            // Yields lazily from the live history, so changing the dictionary during enumeration
            // makes the underlying Dictionary enumerator throw.
            foreach (var settingsDictionary in m_settingsHistory.Values)
                {
                ECSettingsItem settings = GetHighestLevelSettings(settingsDictionary);
                if (null != settings)
                    yield return new KeyValuePair<string, ECSettingsItem>(settings.SettingsItemName, settings);
                }
            }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator();
            }

        #endregion


        #region ICollection<KeyValuePair<string,ECSettingsItem>> Members


        public void CopyTo(KeyValuePair<string, ECSettingsItem>[] array, int arrayIndex)
            {
            if (null == array)
                throw ThrowingPolicy.Apply(new ArgumentNullException("array"));
            throw new NotImplementedException("CopyTo");
            }

        public int Count
            {
            // Counts names, including those whose level maps are empty.
            get { return m_settingsHistory.Count; }
            }

        public bool IsReadOnly
            {
            get { return m_settingsHistory.IsReadOnly; }
            }

        #endregion

        #region IDisposable

        public void Dispose()
            {
            this.Dispose(true /*disposing*/);
            GC.SuppressFinalize(this);
            }

        protected virtual void Dispose(bool disposing)
            {
            // The flag is set after cleanup, so any later Dispose call does nothing further.
            if (false == m_isDisposed)
                {
                // Subscribers are dropped and the manager handler is detached before the data is
                // cleared; the new delegate removes the earlier subscription because delegates
                // compare by target and method.
                this.ECSettingsTrackingDictionaryChanged = null;
                ECSettingsManager.Instance.ECSettingsChanged -= new ECSettingsChangedEventHandler(this.ECSettingsChanged);
                Clear();
                this.m_repositoriesWeAreTracking.Clear();
                }
            m_isDisposed = true;
            }

        #endregion

            }
    }
