using System;

namespace Bentley.DistributedProcessing
{
    /// <summary>
    /// One machine taking part in a job. Its status lives in the job's workers folder as
    /// "&lt;computer&gt;.xml" and its log in the job's logs folder; a machine never written to
    /// reads MachineStatus.None.
    /// </summary>
    public class Machine
    {
        private string m_jobId;
        private string m_computerName;

        internal Machine(string jobId, string computerName)
        {
            m_jobId = jobId;
            m_computerName = computerName;
        }

        public string JobId
        {
            get { return m_jobId; }
        }

        public string ComputerName
        {
            get { return m_computerName; }
        }

        public MachineStatus Status
        {
            get { return FileUtility.StringToMachineStatus(FileUtility.GetValueFromXmlFile(FileUtility.GetMachineStatusFilePath(m_jobId, m_computerName), FileUtility.MACHINE_STATUS)); }
            set { FileUtility.WriteValueToXmlFile(FileUtility.GetMachineStatusFilePath(m_jobId, m_computerName), FileUtility.MACHINE_STATUS, value.ToString()); }
        }

        public LogMessage[] LogMessages
        {
            get { return FileUtility.GetLoggingMessagesFromXmlFile(FileUtility.GetMachineLogFilePath(m_jobId, m_computerName)); }
        }

        public void LogMessage(LogMessage message)
        {
            FileUtility.AppendLoggingMessageToXmlFile(FileUtility.GetMachineLogFilePath(m_jobId, m_computerName),
                                                      message.Message, message.Severity.ToString(), message.Time);
        }
    }
}
