#pragma warning disable 1591

namespace Bentley.EC.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;

    using Bentley.ECSystem;
    using Bentley.ECSystem.Repository;
    using Bentley.ECSystem.Logging;
    using Bentley.Logging;

    /// <summary>
    /// Process-wide singleton that holds string settings in memory and mirrors them to an XML file;
    /// every set rewrites the whole file.
    /// </summary>
    public class ECBrowserUserSettingsManager
        {
        #region Fields
        // XML settings document
        private const string SETTINGS_XML_ROOT = "ECBUserSettingsList";
        private const string SETTINGS_XML_ELEMENT = "ECBUserSettings";
        private const string SETTINGS_XML_KEY_PROPERTY = "Key";
        private const string SETTINGS_XML_VALUE_PROPERTY = "Value";

        // Instance fields
        private string m_fileName;
        /// <summary>
        /// Values are never null: both setting and loading store null or empty values as "".
        /// </summary>
        private IDictionary<string, string> m_settings = new Dictionary<string, string>();

        // Instance
        private static ECBrowserUserSettingsManager s_instance;


        // Logger
        private static ILogger s_log = LoggerManager.CreateLogger("Bentley.EC.Controls");
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets of the settings file for ECBrowser user events.
        /// </summary>
        /// <value>The settings file name.</value>
        public string SettingsFileName
            {
            get { return m_fileName; }
            set
                {
                // A non-empty name discards the in-memory settings and reloads from that file. A
                // null or empty name keeps them, but saving then does nothing.
                m_fileName = value;
                if (!string.IsNullOrEmpty(m_fileName))
                    {
                    LoadSettings();
                    }
                }
            }

        /// <summary>
        /// Gets whether the specified setting is defined.
        /// </summary>
        /// <param name="key">The unique setting key</param>
        /// <returns>True if the setting is defined, otherwise false.</returns>
        public static bool IsSettingDefined(string key)
            {
            // A null or empty key reports undefined instead of throwing.
            if (string.IsNullOrEmpty(key))
                {
                return false;
                }
            return Instance.Settings.ContainsKey(key);
            }

        /// <summary>
        /// Gets whether the ECBrowserUI settings are enabled.  This method returns true if the Settings File property
        /// is set.  Used by subscribes to know whether to interface with this.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        public static bool IsEnabled
            {
            get
                {
                return (null != Instance.SettingsFileName);
                }
            }

        /// <summary>
        /// Sets the value of a settings.  If the settings is unknown, a new settings is created.  Otherwise, the
        /// existing value is overridden.
        /// </summary>
        /// <param name="key">Unique setting key</param>
        /// <param name="value">The setting value, can be null or empty to actually set the "setting" or clear its value, but leave it being
        /// defined.</param>
        ///
        public static void SetSettingValue(string key, string value)
            {
            // Null or empty keys are ignored without error.
            if (string.IsNullOrEmpty(key))
                {
                return;
                }

            // A cleared setting stays defined, and GetSettingValue then returns "" rather than
            // null.
            Instance.Settings[key] = string.IsNullOrEmpty(value) ? "" : value;
            // The save result is not checked; if writing fails, the new value still lives in
            // memory.
            Instance.SaveSettings();
            }

        /// <summary>
        /// Gets the value of a setting.
        /// </summary>
        public static string GetSettingValue(string key)
            {
            string value = null;
            // key must not be null, since Dictionary.TryGetValue throws ArgumentNullException for
            // it.
            if (null == Instance.Settings || !Instance.Settings.TryGetValue(key, out value))
                {
                return null;
                }
            return value;
            }

        /// <summary>
        /// Gets the value of a setting as a boolean value.  Attempts to convert the value to a boolean
        /// using Boolean.TryParse and if it fails it returns the default value.
        /// </summary>
        public static bool GetSettingBoolValue(string key, bool defaultValue)
            {
            string settingValue = GetSettingValue(key);

            bool tryParseValue;
            // Boolean.TryParse accepts "true" or "False" in any case, trimmed. "1", "" or a
            // missing setting return defaultValue.
            if (!Boolean.TryParse(settingValue, out tryParseValue))
                {
                return defaultValue;
                }
            return tryParseValue;
            }

        /// <summary>
        /// Gets the value of a setting as an integer.
        /// </summary>
        public static int GetSettingIntValue(string key, int defaultValue)
            {
            string settingValue = GetSettingValue(key);

            int tryParseValue;
            // "42" parses to 42. "", "1.5", a missing setting or an overflowing "99999999999"
            // return defaultValue.
            if (!int.TryParse(settingValue, out tryParseValue))
                {
                return defaultValue;
                }
            return tryParseValue;
            }

        public static ECBrowserUserSettingsManager Instance
            {
            get
                {
                if (s_instance == null)
                    {
                    s_instance = new ECBrowserUserSettingsManager();
                    }
                return s_instance;
                }
            }

        private IDictionary<string, string> Settings
            {
            get { return m_settings; }
            }
        #endregion

        #region Methods
        private bool SaveSettings()
            {
            try
                {
                if (string.IsNullOrEmpty(SettingsFileName))
                    {
                    return false;
                    }

                // OpenOrCreate keeps the old bytes, which is why the stream is truncated below.
                using (Stream stream = new FileStream(SettingsFileName, FileMode.OpenOrCreate))
                    {
                    if (!stream.CanWrite)
                        {
                        return false;
                        }

                    // The stream is cut to zero before document.Save and while the writer has
                    // written nothing, so a shorter document leaves no tail of the previous file.
                    using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8))
                        {
                        // Clear the data
                        stream.SetLength(0);

                        // Construct the document
                        XmlDocument document = new XmlDocument();

                        XmlElement root = document.CreateElement(SETTINGS_XML_ROOT);
                        // One element per key, with the key and value stored as attributes.
                        foreach (string key in m_settings.Keys)
                            {
                            XmlElement place = document.CreateElement(SETTINGS_XML_ELEMENT);
                            place.SetAttribute(SETTINGS_XML_KEY_PROPERTY, key);
                            place.SetAttribute(SETTINGS_XML_VALUE_PROPERTY, m_settings[key]);
                            root.AppendChild(place);
                            }
                        document.AppendChild(root);

                        // Save the document
                        document.Save(writer);
                        }
                    }
                return true;
                }
            catch (Exception e)
                {
                // Every failure, including file access errors, is logged and reported as false;
                // nothing is thrown to the caller.
                if (s_log.isSeverityEnabled(SEVERITY.LOG_ERROR))
                    {
                    s_log.error("Error saving settings to stream:  " + e.Message);
                    }
                }
            return false;
            }

        private bool LoadSettings()
            {
            // Reset before any check, so a missing, unreadable or malformed file leaves the
            // settings empty.
            m_settings = new Dictionary<string, string>();
            try
                {
                if (string.IsNullOrEmpty(SettingsFileName))
                    {
                    return false;
                    }

                // FileMode.Open throws FileNotFoundException for a missing file, and the catch
                // below logs it.
                using (Stream stream = new FileStream(SettingsFileName, FileMode.Open))
                    {
                    if (!stream.CanRead)
                        {
                        return false;
                        }

                    // Load the document
                    XmlDocument document = new XmlDocument();
                    // With no resolver, loading fetches no external DTDs or entities.
                    document.XmlResolver = null;
                    document.Load(stream);

                    // Only top-level nodes named like the root are read; the XML declaration and
                    // any other nodes are skipped.
                    foreach (XmlNode node in document)
                        {
                        if (SETTINGS_XML_ROOT != node.Name)
                            {
                            continue;
                            }
                        foreach (XmlNode child in node)
                            {
                            // Comments and elements with other names under the root are skipped.
                            if (SETTINGS_XML_ELEMENT != child.Name || null == child.Attributes)
                                {
                                continue;
                                }

                            string key = child.Attributes[SETTINGS_XML_KEY_PROPERTY] == null ? null : child.Attributes[SETTINGS_XML_KEY_PROPERTY].Value;
                            string value = child.Attributes[SETTINGS_XML_VALUE_PROPERTY] == null ? null : child.Attributes[SETTINGS_XML_VALUE_PROPERTY].Value;
                            // Entries without a key are dropped. A missing Value attribute becomes
                            // "", and a repeated key keeps the last value.
                            if (!string.IsNullOrEmpty(key))
                                {
                                m_settings[key] = string.IsNullOrEmpty(value) ? "" : value;
                                }
                            }
                        }
                    }
                }
            catch (Exception e)
                {
                if (s_log.isSeverityEnabled(SEVERITY.LOG_ERROR))
                    {
                    s_log.error("Error loading settings from stream:  " + e.Message);
                    }
                }
            return true;
            }
        #endregion
        }
    }
