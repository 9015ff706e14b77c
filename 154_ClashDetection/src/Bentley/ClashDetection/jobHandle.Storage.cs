using System;
using System.Collections.Generic;
using System.IO;
using Bentley.DgnPlatform.Store;
using Bentley.Ustn;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Where a job's report is kept: the "ClashReport" table of the job's design file, an entry a job, the report's
    /// stream (InterferenceReport.WriteToStream) in its "Report" property.
    /// </summary>
    internal static class ReportStorage
    {
        private const string Table = "ClashReport", Property = "Report";

        internal static unsafe DesignFileData FileOf(MSDgnFile* file)
        {
            return null == file ? null : (DesignFileData)NativeObjects.Target(file);
        }

        /// <summary>The job's stored report, or null when the file holds none.</summary>
        internal static unsafe InterferenceReport Read(InterferenceJob job)
        {
            DesignFileData file = FileOf(job.File);
            Dictionary<string, Dictionary<string, string>> entries;
            Dictionary<string, string> entry;
            string data;
            if (null == file || !file.Tables.TryGetValue(Table, out entries) || !entries.TryGetValue(job.Name, out entry) || !entry.TryGetValue(Property, out data))
                return null;
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(data)))
                return new InterferenceReport(job, stream, Module1.fw());
        }

        /// <summary>Stores the report in the job's file and saves the file.</summary>
        internal static unsafe void Write(InterferenceJob job, InterferenceReport report)
        {
            DesignFileData file = FileOf(job.File);
            using (MemoryStream stream = new MemoryStream())
            {
                report.WriteToStream(stream);
                file.Entry(Table, job.Name)[Property] = Convert.ToBase64String(stream.ToArray());
            }
            file.Save();
        }

        /// <summary>The names of the jobs whose reports the file holds.</summary>
        internal static unsafe IEnumerable<string> JobNames(MSDgnFile* file)
        {
            DesignFileData data = FileOf(file);
            Dictionary<string, Dictionary<string, string>> entries;
            if (null == data || !data.Tables.TryGetValue(Table, out entries))
                return new string[0];
            return new List<string>(entries.Keys);
        }

        /// <summary>Removes the job's stored report and saves the file.</summary>
        internal static unsafe void Delete(InterferenceJob job)
        {
            DesignFileData file = FileOf(job.File);
            Dictionary<string, Dictionary<string, string>> entries;
            if (null != file && file.Tables.TryGetValue(Table, out entries) && entries.Remove(job.Name))
                file.Save();
        }
    }

    internal sealed partial class JobReportWrapper
    {
        /// <summary>Whether the report is in memory or can be read.</summary>
        internal bool HasValidReport()
        {
            return null != GetReport();
        }

        /// <summary>Reads the job's report from its file; a job never run gets an empty report.</summary>
        internal void LoadReport()
        {
            m_Report = ReportStorage.Read(m_Job) ?? new InterferenceReport(m_Job);
        }
    }

    public sealed unsafe partial class JobHandle
    {
        /// <summary>A new job of that name, kept in the synchronizer's file.</summary>
        internal JobHandle(string name, StorageSynchronizer synchronizer)
            : this(new InterferenceJob(name, synchronizer.GetFile()), synchronizer)
        {
        }

        /// <summary>Only design files of the host's current format hold jobs: every file the stand-in opens is one.</summary>
        internal static bool IsFileFormatSupported(MSDgnFile* file)
        {
            return null != file;
        }

        /// <summary>The first edit makes a copy of the local job that holds the edits.</summary>
        private void PromoteToDialogWrapper()
        {
            m_DialogWrapper = new JobReportWrapper(m_LocalWrapper);
        }

        /// <summary>Records which report properties differ from the saved report, and tells the tree when that changed.</summary>
        private void UpdateReportComparisons(InterferenceReportProperty checkProps)
        {
            InterferenceReportProperty modifications = (null == m_DialogWrapper) ? InterferenceReportProperty.None : m_PermanentReportModifications | checkProps;
            if (modifications != m_ReportModifications)
            {
                m_ReportModifications = modifications;
                RaiseStatusChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Writes the edited job's report to the job's file; the edited copy becomes the local job.</summary>
        private void WriteToFile()
        {
            JobReportWrapper wrapper = GetWrapper();
            ReportStorage.Write(wrapper.Job, wrapper.GetReport());
            m_LocalWrapper = wrapper;
            m_DialogWrapper = null;
            m_Synchronizer.SetOwner(wrapper.Name, this);
        }

        /// <summary>A copy of the job as its library holds it (null for a job that is in no library).</summary>
        internal InterferenceJob GetLibraryJob()
        {
            return null == m_LibraryWrapper ? null : new InterferenceJob(m_LibraryWrapper.Job);
        }

        /// <summary>Removes the local job (and its stored report) from the file.</summary>
        internal void Delete()
        {
            if (null != m_LocalWrapper)
                ReportStorage.Delete(m_LocalWrapper.Job);
            m_LocalWrapper = null;
            m_DialogWrapper = null;
        }
    }
}
