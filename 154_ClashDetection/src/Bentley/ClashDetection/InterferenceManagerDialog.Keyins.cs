using System;
using System.Collections.Generic;
using System.IO;

namespace Bentley.ClashDetection
{
    public sealed partial class InterferenceManagerDialog
    {
        /// <summary>
        /// The open dialog, or null. The dialog's construction (the panels, tree and viewer it builds) is not in the
        /// files, so no dialog is made here.
        /// </summary>
        private static InterferenceManagerDialog GetInstance()
        {
            return s_Instance;
        }

        /// <summary>Runs the detection engine over the active job (after the job's previous report) and shows the new report.</summary>
        private void ProcessActiveJob()
        {
            JobHandle handle = GetActiveHandle();
            if (null == handle)
                return;
            string cannotProcessReason;
            if (!CanProcessJob(out cannotProcessReason))
            {
                Utility.ShowLocalizedErrorMessage(cannotProcessReason, cannotProcessReason, false);
                return;
            }
            DetectionEngine engine = new DetectionEngine(handle.GetJob());
            InterferenceReport report = engine.Process(handle.IsReportLoaded() ? handle.GetReport() : null);
            handle.SetReport(report);
            SetupActiveReport();
            MessageReportStatus(report);
        }

        /// <summary>Tells in the message center how many clashes the report holds.</summary>
        private void MessageReportStatus(InterferenceReport report)
        {
            if (null != report)
                Utility.ShowInfoMessage("Message_ReportStatus", "Message_ReportStatus", report.Interferences.Count);
        }

        /// <summary>Reads a report (XML, as the engine writes it) from the named file into the active job.</summary>
        public static unsafe void ImportReportFromXml(String fileName)
        {
            PrepareForKeyin();
            if (!CanProcessKeyin)
                return;
            JobHandle handle = s_Instance.GetActiveHandle();
            if (null == handle)
                return;
            try
            {
                using (FileStream stream = File.OpenRead(fileName.Trim(' ', '\t', '\"')))
                    handle.SetReport(new InterferenceReport(handle.GetJob(), stream, Module1.fw()));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", e.Message, false);
                return;
            }
            s_Instance.SetupActiveReport();
        }

        /// <summary>Writes the active job's report (XML) to the named file.</summary>
        public static void ExportReportToXml(String fileName)
        {
            PrepareForKeyin();
            if (!CanProcessKeyin)
                return;
            InterferenceReport report = s_Instance.GetActiveReport();
            if (null == report)
                return;
            try
            {
                using (FileStream stream = File.Create(fileName.Trim(' ', '\t', '\"')))
                    report.WriteToStream(stream);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", e.Message, false);
            }
        }

        /// <summary>Drops the results of the active report whose elements can no longer be found.</summary>
        public static void SanityCheckResults()
        {
            PrepareForKeyin();
            if (!CanProcessKeyin)
                return;
            JobHandle handle = s_Instance.GetActiveHandle();
            InterferenceReport report = null == handle ? null : handle.GetReport();
            if (null == report)
                return;
            List<InterferenceResult> found = new List<InterferenceResult>();
            foreach (InterferenceResult result in report.Interferences)
                using (DisplayPathPtr a = result.GetDisposablePathA())
                using (DisplayPathPtr b = result.GetDisposablePathB())
                    if (a.IsValid && b.IsValid)
                        found.Add(result);
            if (found.Count == report.Interferences.Count)
                return;
            DateTime startedAt, endedAt;
            report.TryGetStartedAt(out startedAt);
            report.TryGetEndedAt(out endedAt);
            handle.SetReport(new InterferenceReport(handle.GetJob(), found, startedAt, endedAt, GetStatus(report)));
            s_Instance.SetupActiveReport();
        }

        private static unsafe EngineStatus GetStatus(InterferenceReport report)
        {
            EngineStatus status = default(EngineStatus);
            report.TryGetStatus(&status);
            return status;
        }

        /// <summary>Reads a discovery limit (a whole number) from a key-in; false, after an error message, when it is none.</summary>
        public static bool ValidateDiscoveryLimit(ref uint limit, String text)
        {
            if (null != text && uint.TryParse(text.Trim(' ', '\t', '\"'), out limit))
                return true;
            Utility.ShowErrorMessage("Message_InvalidArguments", "Message_InvalidDiscoveryLimit", false);
            return false;
        }

        /// <summary>Sets the clearance (in master units) of set A or B of the active job.</summary>
        public static unsafe void SetClearance(SetEnum set, double clearance)
        {
            PrepareForKeyin();
            if (CanProcessKeyin)
            {
                InterferenceJob job = s_Instance.GetActiveJob();
                if (null != job)
                {
                    if (SetEnum.A == set)
                        job.SetClearanceA(clearance, Module1.fw());
                    else
                        job.SetClearanceB(clearance, Module1.fw());
                    s_Instance.NotifyActiveJobPropertySet((SetEnum.A != set) ? InterferenceJobProperty.ClearanceB : InterferenceJobProperty.ClearanceA);
                }
            }
        }
    }
}
