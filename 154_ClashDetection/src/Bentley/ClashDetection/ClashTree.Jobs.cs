using System;
using Bentley.Ustn;

namespace Bentley.ClashDetection
{
    /// <summary>The host's tool context: the design file the tool works in (the active, master file).</summary>
    internal static unsafe class ToolContext
    {
        internal static MSDgnFile* Instance { get { return Module1.fy(); } }
    }

    internal static class InterferenceReportToolTip
    {
        /// <summary>A report's tool tip: that of its result view's root group.</summary>
        internal static string GetToolTipText(this InterferenceReport report)
        {
            return report.View.Root.GetToolTipText();
        }
    }

    public partial class ClashTree
    {
        /// <summary>Adds a node for each job the active file holds.</summary>
        private unsafe void LoadAllJobs(ClashTreeNode root)
        {
            foreach (string name in ReportStorage.JobNames(ToolContext.Instance))
                root.Nodes.Add(CreateJobNode(new JobHandle(name, m_StorageSynchronizer)));
        }

        /// <summary>The name itself when no job has it, else the name with the first free number: "Name (2)", "Name (3)"…</summary>
        internal String GetNumberedJobName(String name)
        {
            if (null == GetJobNodeByName(name))
                return name;
            int number = 2;
            while (null != GetJobNodeByName(String.Format("{0} ({1})", name, number)))
                ++number;
            return String.Format("{0} ({1})", name, number);
        }
    }
}
