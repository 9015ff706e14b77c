using System;
using System.Collections;

namespace Bentley.DistributedProcessing
{
    /// <summary>
    /// Percent complete and message of a job, as kept in the job's progress file.
    /// </summary>
    public class JobProgress
    {
        private int m_percentComplete;
        private string m_message;

        public JobProgress(int percentComplete, string message)
        {
            m_percentComplete = percentComplete;
            m_message = message;
        }

        public int PercentComplete
        {
            get { return m_percentComplete; }
        }

        public string Message
        {
            get { return m_message; }
        }

        /// <summary>
        /// Reads a progress file; null when the file is missing or unreadable. Missing keys or a
        /// percent that is not a number give 0 and an empty message, as Job.Progress does.
        /// </summary>
        internal static JobProgress FromPath(string path)
        {
            Hashtable values;
            try
            {
                values = FileUtility.GetValuesFromXmlFile(path);
            }
            catch (Exception)
            {
                return null;
            }
            if (values == null)
            {
                return null;
            }

            string[] messages = (string[])values[FileUtility.JOB_PROGRESS_MESSAGE];
            string[] percents = (string[])values[FileUtility.JOB_PROGRESS_PERCENTCOMPLETE];
            int percent;
            if (percents == null || percents.Length == 0 || !Int32.TryParse(percents[0], out percent))
            {
                percent = 0;
            }
            return new JobProgress(percent, (messages != null && messages.Length > 0) ? messages[0] : String.Empty);
        }
    }
}
