using System;
using System.Diagnostics;

namespace Bentley.DistributedProcessing
{
    /// <summary>
    /// The processor-side application: the job this process works on and the worker that stands
    /// for this process in it. Native code reaches it through InteropInstance.m_app.
    /// </summary>
    public class DistributedProcessingApp
    {
        private string m_jobId;
        private string m_previewJobId;
        private Job m_currentJob;
        private Worker m_currentWorker;

        /// <summary>
        /// Setting the id looks the job up; an unknown id leaves no current job and no worker.
        /// </summary>
        public string JobId
        {
            get { return m_jobId; }
            set
            {
                m_jobId = value;
                m_currentJob = (value == null) ? null : Job.GetJob(value);
                m_currentWorker = (m_currentJob == null) ? null : m_currentJob.GetWorker(Environment.MachineName, Process.GetCurrentProcess().Id);
            }
        }

        public Job CurrentJob
        {
            get { return m_currentJob; }
        }

        public Worker CurrentWorker
        {
            get { return m_currentWorker; }
        }

        /// <summary>
        /// A preview runs a job's work once to look at its output, without taking part in it.
        /// </summary>
        public void SetPreviewJobId(string jobId)
        {
            m_previewJobId = jobId;
        }

        /// <summary>
        /// Removes the output of the preview job, or of the current job when there is no preview.
        /// </summary>
        public void RemoveJobOutputDirectory()
        {
            string jobId = m_previewJobId ?? m_jobId;
            if (jobId != null)
            {
                MicroStationKeyinJob.RemoveOutputDirectory(jobId);
            }
        }
    }

    /// <summary>
    /// Jobs of type "MicroStationKeyin", which the controller runs as key-in scripts.
    /// </summary>
    public static class MicroStationKeyinJob
    {
        public static void RemoveOutputDirectory(string jobId)
        {
            FileUtility.RemoveJobOutputDirectory(jobId);
        }
    }
}
