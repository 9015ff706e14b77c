using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Bentley.Cloud.ThickClient.CrashReporting
{
    /// <summary>
    /// What a program adds to its crash report.
    /// </summary>
    public abstract class CrashReport
    {
        public abstract string ApplicationName { get; }

        public virtual string Details => string.Empty;
    }

    /// <summary>
    /// A report that gathers named data (text, tables, lists) into its details; a program's report derives from it.
    /// </summary>
    public class BentleyCrashReport : CrashReport
    {
        private readonly StringBuilder m_additionalData = new StringBuilder();

        public override string ApplicationName => AppDomain.CurrentDomain.FriendlyName;

        public override string Details => m_additionalData.ToString();

        protected void AddAdditionalData(string name, object data)
        {
            m_additionalData.AppendLine(name + ":");
            if (data is DataSet dataSet)
                m_additionalData.AppendLine(dataSet.GetXml());
            else if (data is IEnumerable items && !(data is string))
                foreach (var item in items)
                    m_additionalData.AppendLine(Convert.ToString(item));
            else
                m_additionalData.AppendLine(Convert.ToString(data));
        }

        /// <summary>
        /// Writes the program's report and the unhandled exception object to reportPath and
        /// returns the path written.
        /// </summary>
        public static string Create<T>(string reportPath, object exceptionObject) where T : CrashReport, new()
        {
            var report = new T();
            var sb = new StringBuilder();
            sb.AppendLine(report.ApplicationName + " crash report, " + DateTime.Now.ToString("u"));
            sb.AppendLine("Process: " + Process.GetCurrentProcess().ProcessName + " (" + Process.GetCurrentProcess().Id + ")");
            sb.AppendLine("OS: " + Environment.OSVersion + ", CLR " + Environment.Version);
            if (!string.IsNullOrEmpty(report.Details))
                sb.AppendLine(report.Details);
            sb.AppendLine();
            for (var e = exceptionObject as Exception; e != null; e = e.InnerException)
                sb.AppendLine(e.ToString());
            if (!(exceptionObject is Exception))
                sb.AppendLine(Convert.ToString(exceptionObject));
            File.WriteAllText(reportPath, sb.ToString());
            return reportPath;
        }
    }
}
