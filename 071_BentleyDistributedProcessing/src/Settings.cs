/*
 * Lazily creates one Settings object that loads the shared directory from an XML file beside the
 * assembly and rewrites that file whenever the directory is set. Read and write failures are
 * logged, not thrown, so callers see a null directory or an unsaved change instead of an
 * exception.
 */
using System;
using System.IO;
using System.Xml;

namespace Bentley.DistributedProcessing
{
    /// <summary>
    /// Framework settings of this installation: the shared directory that holds the job queue.
    /// They are kept in DistributedProcessing.settings.xml beside this assembly and saved on change.
    /// </summary>
    public class Settings
    {
        private static Settings s_instance;
        private string m_sharedDirectory;

        private Settings()
        {
            try
            {
                // A missing file leaves the directory null, which Util.ValidateSharedDirectory
                // treats as invalid.
                if (File.Exists(FilePath))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(FilePath);
                    XmlAttribute attribute = doc.DocumentElement.Attributes["SharedDirectory"];
                    // A root without the attribute also gives null.
                    m_sharedDirectory = (attribute == null) ? null : attribute.Value;
                }
            }
            catch (Exception exception)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to read settings: " + exception);
            }
        }

        public static Settings Instance
        {
            get { return s_instance ?? (s_instance = new Settings()); }
        }

        private static string FilePath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(Settings).Assembly.Location), "DistributedProcessing.settings.xml"); }
        }

        /// <summary>
        /// The shared directory as set; null or empty when none is set.
        /// </summary>
        public string SharedDirectory
        {
            get { return m_sharedDirectory; }
            set
            {
                // The field changes before the save, so a failed save still alters the value for
                // this process but not for the next one.
                m_sharedDirectory = value;
                try
                {
                    XmlDocument doc = new XmlDocument();
                    XmlElement root = doc.CreateElement("Settings");
                    // A null value writes a bare Settings element, which reads back as null.
                    if (value != null)
                    {
                        root.SetAttribute("SharedDirectory", value);
                    }
                    doc.AppendChild(root);
                    doc.Save(FilePath);
                }
                catch (Exception exception)
                {
                    Log.Ref.Error(DPLog.Namespaces.Core, "Failed to save settings: " + exception);
                }
            }
        }
    }
}
