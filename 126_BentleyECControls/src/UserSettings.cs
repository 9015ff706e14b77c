using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;

namespace Bentley.EC.Controls
    {   
    /// <summary>
    /// Helper class used for storing and reading user-name and password from file
    /// </summary>
    public class UserSettings
        {
        private static string m_settingsDirectory;
        private static string m_settingsSubDirectory;
        private string m_settingsFileName;

        private Dictionary <string, object> m_settings;

        /// <summary>
        /// Initialize static members
        /// </summary>
        static UserSettings()
            {
            // Settings live in a per-user folder under the local application data directory.
            m_settingsSubDirectory = @"Bentley\ECOM";
            m_settingsDirectory =
                Path.Combine ( Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData),
                               m_settingsSubDirectory);
            }

        /// <summary>
        /// Construct a new <see cref="UserSettings"/>
        /// </summary>
        /// <param name="fileName">name of the settings file with out the path or extention</param>
        public UserSettings(string fileName)
            {
            // The name gets an .xml extension, though SaveData writes BinaryFormatter output.
            m_settingsFileName = m_settingsDirectory + "\\" + fileName +".xml";
            }


        /// <summary>
        /// Save username and password to a file
        /// </summary>
        /// <param name="settings">The settings to save</param>
        public void SaveData(Dictionary<string, object> settings)
            {
            if ( !Directory.Exists ( Path.GetDirectoryName(m_settingsFileName)))
                {
                try
                    {
                    // If the folder cannot be created, SaveData returns without saving or
                    // reporting it.
                    Directory.CreateDirectory (Path.GetDirectoryName(m_settingsFileName));
                    }
                catch(Exception)
                    {
                    return;
                    }
                }
            // Merge before opening the write stream: LoadData opens the same file, and while the
            // write stream holds it that read fails, is swallowed, and all stored keys would be
            // lost.
            MergeSettings(settings);

            Stream stream = null;
            try
                {
                stream = new FileStream(m_settingsFileName, FileMode.OpenOrCreate);
                if (stream != null)
                    {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // Every stored value must also pass SettingsBinder on load; otherwise LoadData
                    // returns null and the next save keeps only the new keys. Failures here are
                    // swallowed.
                    formatter.Serialize(stream, m_settings);
                    }
                }
            catch(Exception)
                {
				}
            finally
                {
                if( stream != null )
                    stream.Close();
                }
            }

        /// <summary>
        /// Load username and password from a file
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> LoadData()
            {
            Dictionary<string, object> settings = null;

            // Returns null, not an empty dictionary, when there is no file or it cannot be read.
            if (!File.Exists(m_settingsFileName))
                return null;

            Stream stream = null;
            try
                {
                stream = new FileStream(m_settingsFileName, FileMode.Open);
                if (stream != null)
                    {
                    IFormatter formatter = new BinaryFormatter();
                    // The binder limits the types the file may contain.
                    formatter.Binder = new SettingsBinder();
                    settings = (Dictionary<string, object>)formatter.Deserialize(stream);
                    }
                }
            catch (Exception)
                {
                // Ignore the exception, since settings would remain null at this point
                }
            finally
                {
                if( stream != null )
                    stream.Close();
                }
            return settings;
            }

        /// <summary>
        /// Get the value stored for a specific setting
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object GetSettingsByKey(string key)
            {
            object setting = null;

            //load existing data
            Dictionary<string, object> existingData = LoadData();

            // Null is returned alike for a missing file, a missing key and a stored null value;
            // the file is read on every call.
            if(existingData != null && existingData.ContainsKey(key))
                {
                setting = existingData[key];
                }

            return setting;
            }


        #region Private Methods

        /// <summary>
        /// Merge the new settings with the existing ones
        /// </summary>
        /// <param name="newSettings"></param>
        private void MergeSettings(Dictionary<string, object> newSettings)
            {
            //get existing settings from file
            Dictionary<string, object> existingSettings = LoadData();

            if (existingSettings == null)
                {
                // The caller's dictionary itself becomes m_settings and is serialized as given.
                m_settings = newSettings;
                return;
                }

            m_settings = existingSettings;

            //add the settings from user
            foreach (KeyValuePair<string, object> newsetting in newSettings)
                {
                // New values replace stored ones with the same key; keys only in the file are
                // kept.
                if (m_settings.ContainsKey(newsetting.Key))
                    m_settings[newsetting.Key] = newsetting.Value;
                else
                    m_settings.Add(newsetting.Key, newsetting.Value);
                }
            }
        #endregion

        /// <summary>
        /// Restricts the types read from the settings file to simple core types and generic collections of them.
        /// </summary>
        private sealed class SettingsBinder : SerializationBinder
            {
            public override Type BindToType(string assemblyName, string typeName)
                {
                // Passing false makes an unresolvable name give null instead of an exception.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                // Only types from the core library that holds object are accepted.
                if (type == null || type.Assembly != typeof(object).Assembly || !IsAllowed(type))
                    throw new SerializationException("Unexpected type in settings file.");
                return type;
                }

            private static bool IsAllowed(Type type)
                {
                // Arrays are judged by their element type, e.g. string[] is allowed.
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());

                if (type.IsGenericType)
                    {
                    foreach (Type argument in type.GetGenericArguments())
                        {
                        if (!IsAllowed(argument))
                            return false;
                        }
                    // Generic types need allowed arguments and the System.Collections.Generic
                    // namespace; this admits Dictionary<string, object> and the KeyValuePair array
                    // it writes.
                    return type.Namespace == "System.Collections.Generic";
                    }

                // object is allowed so that Dictionary<string, object> passes as a generic
                // argument.
                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(object)
                    || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid);
                }
            }
        }
    }
