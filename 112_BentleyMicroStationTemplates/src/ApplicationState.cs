/*
 * Keeps a few per-user interface settings as an EC instance in a file under the local user
 * application data folder. CustomizeState builds a one-class schema on first use and tries to load
 * its instance from the XML file when constructed. If that fails it falls back to an instance with
 * all three integers at zero, marks itself dirty on every property write, and writes back only
 * when Save is called after a change. ApplicationState resolves the file path and offers binary
 * and XML read/write pairs whose readers return null for a missing or empty file and for the parse
 * errors they catch.
 */
using System.IO;
using System.Xml;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;

namespace Bentley.MicroStation.Templates
{
    public class CustomizeState
    {
        /// <summary>
        /// Built on the first read of Schema and then shared by every CustomizeState.
        /// </summary>
        private static ECSchema s_schema;

        private IECInstance m_instance;
        /// <summary>
        /// Set by every property setter, even when the new value equals the old one, and cleared by
        /// the constructor and by Save.
        /// </summary>
        private bool m_dirty;
        private static string s_StateFileName = "Customize";

        public static ECSchema Schema
        {
            get 
            {
                if (null == s_schema)
                {
                    s_schema = new ECSchema ("CustomizeState", 1, 1, null);
                    ECClass stateClass = new ECClass ("State");

                    // These property names must match, letter for letter, the strings used by the
                    // constructor defaults and the property accessors below.
                    stateClass.Add (new ECProperty ("TaskMenuComboIndex", ECObjects.ECObjects.IntegerType));
                    stateClass.Add (new ECProperty ("TabIndex", ECObjects.ECObjects.IntegerType));
                    stateClass.Add (new ECProperty ("IconSelectorComboIndex", ECObjects.ECObjects.IntegerType));

                    s_schema.AddClass(stateClass);
    
                    s_schema.TrimToSize();
                }

                return s_schema;
            }
        }

        public static string StateFileName
        {
            get { return CustomizeState.s_StateFileName; }
        }

        public CustomizeState ()
        {
            // Reads "Customize.xml" from the application data folder; null means the file was
            // absent, empty or failed XML parsing, so defaults are built instead.
            m_instance = ApplicationState.ReadFromXMLStream (s_StateFileName, Schema);
            m_dirty = false;
            if (null == m_instance)
            {
                // Defaults are not marked dirty, so a fresh state that is never changed is never
                // written.
                IECClass stateClass = Schema.GetClass ("State");
                IECInstance instance = stateClass.CreateInstance();

                instance["TaskMenuComboIndex"].IntValue = 0;
                instance["TabIndex"].IntValue = 0;
                instance["IconSelectorComboIndex"].IntValue = 0;
                m_instance = instance;
            }
        }

        public void Save ()
        {
            if (null != m_instance && m_dirty)
                ApplicationState.WriteToXMLStream (s_StateFileName, m_instance);

            // Cleared even when the write silently did nothing because the file could not be
            // opened, so that save is not retried until a setter runs again.
            m_dirty = false;
        }

        public int TaskMenuComboIndex
        {
            get { return m_instance["TaskMenuComboIndex"].IntValue; }
            set
            {
                m_dirty = true;
                m_instance["TaskMenuComboIndex"].IntValue = value;
            }
        }

        public int TabIndex
        {
            get { return m_instance["TabIndex"].IntValue; }
            set
            {
                m_dirty = true;
                m_instance["TabIndex"].IntValue = value;
            }
        }

        public int IconSelectorComboIndex
        {
            get { return m_instance["IconSelectorComboIndex"].IntValue; }
            set
            {
                m_dirty = true;
                m_instance["IconSelectorComboIndex"].IntValue = value;
            }
        }
    }

    /// <summary>
    /// This class is a general data class. It is used to contain common information across
    /// dialogs of an application.
    /// 
    /// Primary functionality might be loading, restoring, and containment or storage, transformation, etc.
    /// of this info.
    /// </summary>

    public class ApplicationState
    {
        /// <summary>
        /// The path is folder plus applicationName plus the optional extension, e.g. "Customize"
        /// with ".xml" gives Customize.xml in the application data folder. Read mode opens an
        /// existing file for reading, while write mode creates or truncates it. Null is returned
        /// for a null name, a missing file in read mode, or an IOException; other exceptions, such
        /// as UnauthorizedAccessException, reach the caller.
        /// </summary>
        protected static Stream OpenDefaultStream (string applicationName, bool readOnly, string fileExtension)
        {
            if (null == applicationName)
                return null;

            try
            {
                FileMode mode = ((true == readOnly) ? FileMode.Open : FileMode.Create);
                FileAccess access = ((true == readOnly) ? FileAccess.Read : FileAccess.Write);

                string folder = Bentley.General.Switchboard.StandardFileLocations.LocalUserApplicationDataPath;

                string fullPath = applicationName;
                if (null != fileExtension)
                    fullPath += fileExtension;

                fullPath = Path.Combine (folder, fullPath);

                // If this is read only, and the file does not exist, return no stream
                if (readOnly && !File.Exists (fullPath))
                    return null;

                return new FileStream (fullPath, mode, access);
            }
            catch (IOException)
            {
            }

            return null;
        }


        #region Binary File Handling

        /// <summary>
        /// Uses the bare application name with no extension, so it never touches the XML file of
        /// the same name.
        /// </summary>
        public static void WriteToBinaryStream (string applicationName, IECInstance instance)
        {
            Stream  applicationStateStream = OpenDefaultStream (applicationName, false, null);

            if (null == applicationStateStream)
                return;

            ECInstanceBinaryWriter  writer = new ECInstanceBinaryWriter ();
            writer.SerializeInstance (applicationStateStream, instance);

            applicationStateStream.Close ();
        }

        public static IECInstance ReadFromBinaryStream (string applicationName, IECSchema schema)
        {
            Stream fileStream = OpenDefaultStream (applicationName, true, null);

            if (null == fileStream)
                return null;

            // Skips deserializing a zero-length file, such as one left truncated by an interrupted
            // write.
            if (0 == fileStream.Length)
            {
                fileStream.Close ();
                return null;
            }

            IECInstance instance = null; 
           
            // Any exception from the binary reader, not only I/O errors, is turned into a null
            // result.
            try
            {
                ECInstanceBinaryReader reader = new ECInstanceBinaryReader ();
                instance = reader.DeserializeInstance (fileStream, schema);
            }
            catch
            {
                instance = null;
            }

            fileStream.Close ();

            return instance;
        }
        #endregion

        #region XML File Handling

        public static void WriteToXMLStream (string applicationName, IECInstance instance)
        {
            Stream  xmlStream = OpenDefaultStream (applicationName, false, ".xml");

            if (null == xmlStream)
                return;

            XmlTextWriter        xmlWriter = new XmlTextWriter(xmlStream, System.Text.Encoding.UTF8);

            if (null != xmlWriter)
            {
                xmlWriter.Formatting = Formatting.Indented;
                xmlWriter.Indentation = 2;

                // Writes an XML declaration marked standalone, two header comments and a newline
                // before the instance.
                xmlWriter.WriteStartDocument(true);
                xmlWriter.WriteComment(string.Format("Bentley {0} Configuration File.", applicationName));
                xmlWriter.WriteComment("Modifying this file may render it invalid.");
                xmlWriter.WriteRaw("\n");

                ECInstanceXmlStringWriter ecxmlWriter = new ECInstanceXmlStringWriter();

                // The serialized instance is inserted raw, so the text writer does no escaping or
                // validation of it.
                xmlWriter.WriteRaw(ecxmlWriter.Serialize(instance));

                xmlWriter.Flush();
                // Closing the XmlTextWriter also closes xmlStream, so the later Close is a repeat
                // call on a closed stream.
                xmlWriter.Close();
            }

            xmlStream.Close();
        }

        public static IECInstance ReadFromXMLStream (string applicationName, IECSchema schema)
        {
            Stream xmlStream = OpenDefaultStream (applicationName, true, ".xml");

            if (null == xmlStream)
                return null;

            if (0 == xmlStream.Length)
            {
                xmlStream.Close ();
                return null;
            }

            IECInstance instance = null; 
           
            // Only XmlException is caught here; other failures from the reader propagate, for
            // example out of the CustomizeState constructor.
            try
            {
                ECInstanceXmlStreamReader reader = new ECInstanceXmlStreamReader (schema, xmlStream);
                
                instance = reader.Deserialize ();
            }
            catch (XmlException)
            {
                instance = null;
            }

            xmlStream.Close ();

            return instance;
        }

        #endregion
    }
}
