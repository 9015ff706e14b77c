using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// Named settings kept in an XML file, each with its type, so values read back as the type
    /// they were stored with (a double, a bool, an int or a string):
    /// &lt;Settings&gt;&lt;Setting Name="ToolDiameter" Type="System.Double"&gt;68&lt;/Setting&gt;...
    /// </summary>
    public class SettingsFile
    {
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        public SettingsFile(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }

        /// <summary>
        /// The value of the setting; reading a setting that was never read or set throws
        /// KeyNotFoundException.
        /// </summary>
        public object this[string name]
        {
            get { return mValues[name]; }
            set { mValues[name] = value; }
        }

        public bool Contains(string name)
        {
            return mValues.ContainsKey(name);
        }

        /// <summary>
        /// Loads the file; false when it is missing or not a settings file.
        /// </summary>
        public bool Read()
        {
            try
            {
                if (!File.Exists(FileName))
                    return false;
                XElement root = XElement.Load(FileName);
                foreach (XElement setting in root.Elements("Setting"))
                {
                    Type type = Type.GetType((string)setting.Attribute("Type") ?? "System.String") ?? typeof(string);
                    mValues[(string)setting.Attribute("Name")] = Convert.ChangeType(setting.Value, type, CultureInfo.InvariantCulture);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Saves every setting, making the folder if needed; false when the file cannot be
        /// written.
        /// </summary>
        public bool Write()
        {
            try
            {
                string folder = Path.GetDirectoryName(FileName);
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);
                XElement root = new XElement("Settings");
                foreach (KeyValuePair<string, object> pair in mValues)
                    root.Add(new XElement("Setting", new XAttribute("Name", pair.Key), new XAttribute("Type", pair.Value.GetType().FullName),
                        Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
                root.Save(FileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
