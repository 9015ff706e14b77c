using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Bentley.DgnPlatform.Store;
using Bentley.Ustn;

namespace Bentley.ClashDetection
{
    public sealed partial class KeyinCommands
    {
        /// <summary>CLASHDETECTION SETA|SETB CLEARANCE &lt;distance&gt;: a distance that is no non-negative number gets the usage text.</summary>
        private static void SetClearance(SetEnum set, string unparsed)
        {
            double clearance;
            if (null == unparsed || !double.TryParse(Unquote(unparsed), NumberStyles.Float, CultureInfo.CurrentCulture, out clearance) || clearance < 0.0)
            {
                ShowArgumentError(String.Format("CLASHDETECTION SET{0} CLEARANCE <distance in design units>", set));
                return;
            }
            InterferenceManagerDialog.SetClearance(set, clearance);
        }

        /// <summary>
        /// CLASHDETECTION PROCESS "A.dgn" "B.dgn": runs every job each named design file holds, and stores each new report in
        /// its file. A file that can't be read is reported and skipped.
        /// </summary>
        private static unsafe void ProcessBatch(string fileNames)
        {
            foreach (Match match in Regex.Matches(fileNames, "\"([^\"]*)\"|(\\S+)"))
            {
                string fileName = match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value;
                DgnFile* file = UstnNativeModule.OpenDgnFile(fileName);
                if (null == file)
                {
                    ShowError(fileName);
                    continue;
                }
                StorageSynchronizer synchronizer = new StorageSynchronizer((MSDgnFile*)file);
                foreach (string jobName in ReportStorage.JobNames((MSDgnFile*)file))
                {
                    JobHandle handle = new JobHandle(jobName, synchronizer);
                    handle.SetReport(new DetectionEngine(handle.GetJob()).Process(handle.GetReport()));
                    handle.Save();
                }
            }
        }
    }
}
