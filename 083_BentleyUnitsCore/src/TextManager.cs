/*
 * Resolves display strings for the unit library: a key is looked up first in an in-memory
 * dictionary, then in this assembly's localizable resources, and a key with no resource resolves
 * to itself. Each resolved lookup is cached in that dictionary, which all callers of the single
 * Current instance share and which is guarded by locking on it. PutString and RemoveString let
 * internal code insert, overwrite or drop entries. GetShortString tries the key with the short
 * suffix first and falls back to the plain key.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Bentley.Exceptions;

using System.Resources;
using System.Reflection;
using System.Globalization;

namespace Bentley.Units.Core
    {
    /// <summary>
    /// This class manages strings for the Unit Library.
    /// </summary>
    public class TextManager
        {
        internal const string SHORT_SUFFIX = "_short";

        #region Private Members

        /// <summary>
        /// Built once when the type initializes; the constructor is private, so callers reach the
        /// instance only through Current.
        /// </summary>
        static TextManager CurrentTextManager = new TextManager();

        // The localizable string resource manager.
        ResourceManager m_resourceManager;

        /// <summary>
        /// Contains strings that are not inside localizable string resource,
        /// such as those that come from unit and kind of quantity definitions.
        /// </summary>
        Dictionary<string, string> m_customStringDictionary = new Dictionary<string, string>();

        private TextManager()
            {
            Assembly assembly = Assembly.GetAssembly(typeof(TextManager));
            m_resourceManager = new ResourceManager("Bentley.Units.LocalizableStrings", assembly);
            }

        #endregion

        #region public Members

        public static TextManager Current 
            {
            get 
                {
                return CurrentTextManager;
                }
            }

        /// <summary>
        /// Gets the string for a given key.
        /// </summary>
        public string this[string astringName]
            {
            get
                {
                string localizedString = null;

                // Lookup and insert happen under one lock, so two threads missing the same key
                // cannot both reach Add and hit a duplicate-key exception.
                lock (m_customStringDictionary)
                    {
                    if (!m_customStringDictionary.TryGetValue(astringName, out localizedString))
                        {
                        localizedString = m_resourceManager.GetString(astringName);
                        // A missing resource yields the key itself, and that result is cached too,
                        // so later lookups for the key never consult the resources again until
                        // RemoveString drops it.
                        localizedString = (null != localizedString) ? localizedString : astringName;

                        m_customStringDictionary.Add(astringName, localizedString);
                        }
                    }

                return localizedString;
                }
            }

        public string BuildLocalizedMessage(string messageKey, params string[] messageArguments)
            {
            string messageFormatString = this[messageKey];
            if (string.IsNullOrEmpty(messageFormatString))
                {
                return (messageArguments.ToString());
                }
            else 
                {
                return string.Format(CultureInfo.CurrentCulture, messageFormatString, messageArguments);
                }
            }

        /// <summary>
        /// Gets a short string for a given key.
        /// </summary>
        public string GetShortString(string astringName)
            {
            if (string.IsNullOrEmpty(astringName))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("astringName"));
                }

            string shortNameKey = astringName + SHORT_SUFFIX;

            // For "meter" this looks up "meter_short"; since a missing key comes back unchanged,
            // getting "meter_short" back means there is no short form.
            string retval = this[shortNameKey];

            // If short string does not exist, use longstring.
            if (retval == null || retval == shortNameKey)
                {
                retval = this[astringName];
                }
            return retval;
            }

        internal void PutString(string astringName, string astringValue)
            {
            // The indexer assignment inserts or overwrites, so this can replace a value already
            // cached from the resources.
            lock (m_customStringDictionary)
                this.m_customStringDictionary[astringName] = astringValue;
            }

        internal void RemoveString(string key)
            {
            // After removal, the next lookup of this key reads the resources again.
            lock (m_customStringDictionary)
                this.m_customStringDictionary.Remove(key);
            }

        #endregion
        }

    }
