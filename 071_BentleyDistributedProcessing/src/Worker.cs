using System;
using System.IO;

namespace Bentley.DistributedProcessing
{
    /// <summary>
    /// One processor (a process on a machine) working on a job. Its status lives in the job's
    /// workers folder as "&lt;computer&gt;-&lt;pid&gt;.xml" and its log in the job's logs folder;
    /// the first status write registers the worker and sends WorkerAdded, later ones WorkerUpdated.
    /// </summary>
    public class Worker
    {
        private string m_jobId;
        private string m_computerName;
        private int m_pid;

        internal Worker(string jobId, string computerName, int pid)
        {
            m_jobId = jobId;
            m_computerName = computerName;
            m_pid = pid;
        }

        public string JobId
        {
            get { return m_jobId; }
        }

        public string ComputerName
        {
            get { return m_computerName; }
        }

        public int Pid
        {
            get { return m_pid; }
        }

        private string StatusFilePath
        {
            get { return FileUtility.GetWorkerStatusFilePath(m_jobId, m_computerName, m_pid); }
        }

        public WorkerStatus Status
        {
            get { return FileUtility.StringToWorkerStatus(FileUtility.GetValueFromXmlFile(StatusFilePath, FileUtility.WORKER_STATUS)); }
            set { WriteStatusValue(FileUtility.WORKER_STATUS, value.ToString()); }
        }

        public string StatusMessage
        {
            get { return FileUtility.GetValueFromXmlFile(StatusFilePath, FileUtility.WORKER_STATUS_MESSAGE); }
            set { WriteStatusValue(FileUtility.WORKER_STATUS_MESSAGE, value); }
        }

        /// <summary>
        /// Time of the last status write; DateTime.MinValue while the worker has none.
        /// </summary>
        public DateTime LastUpdate
        {
            get { return File.Exists(StatusFilePath) ? FileUtility.GetFileModifiedTime(StatusFilePath) : DateTime.MinValue; }
        }

        public LogMessage[] LogMessages
        {
            get { return FileUtility.GetLoggingMessagesFromXmlFile(FileUtility.GetWorkerLogFilePath(m_jobId, m_computerName, m_pid)); }
        }

        public void LogMessage(LogMessage message)
        {
            FileUtility.AppendLoggingMessageToXmlFile(FileUtility.GetWorkerLogFilePath(m_jobId, m_computerName, m_pid),
                                                      message.Message, message.Severity.ToString(), message.Time);
        }

        private void WriteStatusValue(string name, string value)
        {
            try
            {
                bool added = !File.Exists(StatusFilePath);
                FileUtility.WriteValueToXmlFile(StatusFilePath, name, value);
                JobMessage.GenerateWorkerMessage(added ? JobMessage.JobMessageType.WorkerAdded : JobMessage.JobMessageType.WorkerUpdated, this);
            }
            catch (Exception exception)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to set worker " + name + ": " + exception);
            }
        }
    }
}
