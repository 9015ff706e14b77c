using System.IO;

namespace Bentley
{
    public partial class IfcProgress
    {
        /// <summary>
        /// Makes the localized text of the message key the current message, then reports the percent.
        /// </summary>
        public unsafe int ReportProgress(string messageKey, double percent)
        {
            IfcResource.GetLocalizedAndMarshalledString(messageKey, m_pLastMessage);
            return ReportProgress(percent);
        }

        /// <summary>
        /// Logs a count under the localized text of its key.
        /// </summary>
        public int ReportCount(string messageKey, int count)
        {
            IfcLogger.Info(IfcResource.GetLocalizedString(messageKey) + " ", count.ToString());
            return 0;
        }

        void RemoveFile()
        {
            if (null != m_fileName && File.Exists(m_fileName))
            {
                File.Delete(m_fileName);
            }
        }
    }
}
