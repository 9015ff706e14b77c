/*
 * Shows IFC processing progress on a native completion-bar dialog, or, when a file name is set, by
 * rewriting a small text file holding "percent,message". Callers map each stage onto an overall
 * range with SetStage and report fractions through ReportProgressStage. That feeds ReportProgress,
 * which throttles updates before UpdateCompletionBar writes anything.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace Bentley
{
    public partial class IfcProgress
    {
        string m_fileName = null;
        unsafe guidialog* m_pProgess = null;
        double m_startTime;
        double m_lastTime;
        double m_lastUpdateTime;
        /// <summary>
        /// A 128-byte native buffer holding the message shown with each update; the constructor
        /// fills it with the localized start text.
        /// </summary>
        unsafe sbyte* m_pLastMessage = null;
        double m_stageStartPerc;
        double m_stageSizePerc;
        double m_lastPerc;

        public unsafe IfcProgress ([MarshalAs (UnmanagedType.U1)]bool quiet)
        {
            m_startTime = Module1.osTime_getCurrentMillis();
            m_lastTime = m_startTime;
            m_lastUpdateTime = m_startTime;
            m_pLastMessage = (sbyte*) Module1.AllocateNativeBlock (128);
            m_stageStartPerc = 0;
            m_stageSizePerc = 100;
            m_lastPerc = 0;

            IfcResource.GetLocalizedAndMarshalledString("StartProgressBar", m_pLastMessage);
        }

        public unsafe int ReportProgress (double percent)
        {
            // Updates only when progress has risen at least 1 since the last shown value and more
            // than 250 ms have passed since the last shown update. Skipped calls leave m_lastPerc
            // as it was, so with a last value of 10, 10.6 is ignored while 11.2 after 300 ms is
            // shown.
            if (percent - m_lastPerc >= 1)
            {
                double timeNow = Module1.osTime_getCurrentMillis ();
                if (timeNow - m_lastUpdateTime > 250.0)
                {
                    UpdateCompletionBar (m_pLastMessage, percent);
                    m_lastPerc = percent;
                    m_lastUpdateTime = timeNow;
                }
            }
            return 0;
        }

        unsafe int UpdateCompletionBar (sbyte* pLastMessage, double percent)
        {
            if (m_pProgess != null)
            {
                Module1.mdlDialog_updateCompletionBar (m_pProgess, m_pLastMessage, (int)percent);
            }
            else if (m_fileName != null)
            {
                // New progress report mechanism
                // Make sure previous file is deleted
                RemoveFile();
                // Write our new progress into file
                File.AppendAllText(m_fileName, ((int)percent).ToString() + "," + new string(m_pLastMessage));
            }
            return 0;
        }

        public int ReportProgressStage(double percent)
        {
            if (percent <= 1)
            {
                return ReportProgress(m_stageSizePerc * percent + m_stageStartPerc);
            }
            return 0;
        }

        public int SetStage (double startPerc, double sizePerc)
        {
            m_stageStartPerc = startPerc;
            // The arguments are a start and an end: SetStage(20, 60) stores size 40, so
            // ReportProgressStage(0.5) reports 40.
            m_stageSizePerc = sizePerc - startPerc;
            return 0;
        }
    }

}
