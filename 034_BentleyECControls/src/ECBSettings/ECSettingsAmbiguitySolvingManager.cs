/*
 * Chooses a single settings item when several items share one SettingsItemName in a repository.
 * The manager singleton holds a list of extensions, seeded with the default one and re-sorted by
 * ascending Priority on each registration. Solve validates its arguments, then asks each extension
 * in list order and returns the item from the first one that reports success. The default
 * extension picks the item with the highest Level and logs a warning when more than one candidate
 * was passed in.
 */
namespace Bentley.EC.Controls.ECBSettings
{
    using System;
    using System.Collections.Generic;
    using Bentley.ECSystem.Repository;
    using Bentley.Collections;
    using Bentley.Exceptions;
    
    #region [DefaultECSettingsAmbiguitySolvingExtension]
    class DefaultECSettingsAmbiguitySolvingExtension : IECSettingsAmbiguitySolvingExtension
    {
        /// <summary>
        /// Zero is the default's place in the ascending sort: extensions with negative Priority are
        /// asked before it, and those with positive Priority after it.
        /// </summary>
        public int Priority
        {
            get { return 0; }
        }

        public bool Solve(RepositoryConnection connection, string settingsItemName, IList<ECSettingsItem> ambiguousSettings, out ECSettingsItem finalSettingsItem, IExtendedParameters extendedParameters)
        {
            finalSettingsItem = null;

            if (ambiguousSettings.Count <= 0)
                return false;

            // The strict less-than keeps the earliest item on ties; for levels 1, 3, 3 the first
            // item with level 3 is chosen.
            foreach (ECSettingsItem metaSettingsItem in ambiguousSettings)
            {
                if ((null == finalSettingsItem) ||
                    (finalSettingsItem.Level < metaSettingsItem.Level))
                {
                    finalSettingsItem = metaSettingsItem;
                }
            }

            // Only genuine ambiguity is logged; a single candidate passes through silently.
            if (ambiguousSettings.Count > 1 &&
                ECSettingsManager.Log.isSeverityEnabled(Bentley.Logging.SEVERITY.LOG_WARNING))
            {
                ECSettingsManager.Log.warning(String.Format(System.Globalization.CultureInfo.InvariantCulture, "DefaultECSettingsAmbiguitySolvingExtension.Solve: {0} ECSettingsItems were found for the same SettingsItemName \"{1}\" in \"{2}\" repository.", ambiguousSettings.Count, settingsItemName, connection.ToString()));
            }

            // Any non-empty list gives true here, so extensions sorted after the default are never
            // reached by the manager.
            return true;
        }
    }
    #endregion [DefaultECSettingsAmbiguitySolvingExtension]

    #region [ECSettingsAmbiguitySolvingManager]
    internal class ECSettingsAmbiguitySolvingManager
    {
        private static ECSettingsAmbiguitySolvingManager s_instance = null;

        private List<IECSettingsAmbiguitySolvingExtension> m_extensions;

        private ECSettingsAmbiguitySolvingManager()
        {
            m_extensions = new List<IECSettingsAmbiguitySolvingExtension>();
            // The default is added at construction, so every Solve call has at least this
            // extension to ask.
            m_extensions.Add(new DefaultECSettingsAmbiguitySolvingExtension());
        }

        public static ECSettingsAmbiguitySolvingManager Instance
        {
            get
            {
                if (null == s_instance)
                    s_instance = new ECSettingsAmbiguitySolvingManager();
                return s_instance;
            }
        }

        public void RegisterExtension(IECSettingsAmbiguitySolvingExtension extension)
        {
            if (null == extension)
                throw ThrowingPolicy.Apply(new ArgumentNullException("extension"));

            // Registering the same extension twice leaves one entry, matched by Contains.
            if (!m_extensions.Contains(extension))
                m_extensions.Add(extension);

            // order by Priority
            m_extensions.Sort(new ECSettingsAmbiguitySolvingExtensionComparer());
        }

        public ECSettingsItem Solve(RepositoryConnection connection, string settingsItemName, IList<ECSettingsItem> ambiguousSettings, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (string.IsNullOrEmpty(settingsItemName))
                throw ThrowingPolicy.Apply(new ArgumentNullException("settingsItemName"));

            if (null == ambiguousSettings)
                throw ThrowingPolicy.Apply(new ArgumentNullException("ambiguousSettings"));

            // An empty list returns null without asking any extension.
            if (ambiguousSettings.Count <= 0)
                return null;

            ECSettingsItem ecSettingsItem;
            foreach (IECSettingsAmbiguitySolvingExtension extension in m_extensions)
            {
                if (extension.Solve(connection, settingsItemName, ambiguousSettings, out ecSettingsItem, extendedParameters))
                    return ecSettingsItem;
            }

            return ambiguousSettings[0];
        }
    }

    class ECSettingsAmbiguitySolvingExtensionComparer : IComparer<IECSettingsAmbiguitySolvingExtension>
    {
        public int Compare(IECSettingsAmbiguitySolvingExtension x, IECSettingsAmbiguitySolvingExtension y)
        {
            // Ascending order: Priority -5 sorts before 0, which sorts before 10.
            return x.Priority.CompareTo(y.Priority);
        }
    }
    #endregion [ECSettingsAmbiguitySolvingManager]
}
