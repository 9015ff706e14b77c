using System;
using System.IO;

namespace Bentley.ClashDetection
{
    public sealed partial class InterferenceManagerDialog
    {
        /// <summary>The text of a file named in a key-in (quotes stripped); null, after an error message, when it can't be read.</summary>
        private static string DeserializeString(String fileName)
        {
            try
            {
                return File.ReadAllText(fileName.Trim(' ', '\t', '\"'));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", e.Message, false);
                return null;
            }
        }

        /// <summary>Writes the text to a file named in a key-in (quotes stripped); an error message when it can't be written.</summary>
        private static void SerializeString(String fileName, String text)
        {
            try
            {
                File.WriteAllText(fileName.Trim(' ', '\t', '\"'), text);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", e.Message, false);
            }
        }

        /// <summary>Queues the updates and job properties for the next ExecuteUpdates (a key-in or the update timer runs it).</summary>
        private void MarkForUpdate(UpdateTask task, InterferenceJobProperty prop)
        {
            m_pendingUpdates |= task;
            m_pendingJobUpdates |= prop;
        }
    }
}
