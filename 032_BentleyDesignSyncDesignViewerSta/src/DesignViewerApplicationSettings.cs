/*
 * Loads saved preferences from a file into the inherited settings store, skipping a missing file
 * and swallowing serialization or XML parse errors, so a malformed preferences file is ignored
 * rather than thrown.
 */
using Bentley.DesignSync.Interfaces;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace Bentley.DesignSync.DesignViewer.Starter
{
    class DesignViewerApplicationSettings : ApplicationSettings
    {
        public DesignViewerApplicationSettings()
        {
        }

        public void ReplaceAll(FileInfo preferenceFilePath)
        {
            // A null or nonexistent path leaves the settings untouched.
            if ((preferenceFilePath != null) && preferenceFilePath.Exists)
            {
                using (FileStream preferenceFile = new FileStream(preferenceFilePath.FullName, FileMode.Open, FileAccess.Read))
                {
                    try
                    {
                        // Only these two parse failures are caught; errors from opening the stream
                        // above still reach the caller.
                        base.ReplaceAll(preferenceFile);
                    }
                    catch (SerializationException)
                    {
                        return;
                    }
                    catch (XmlException)
                    {
                        return;
                    }
                }
            }
        }
    }
}
