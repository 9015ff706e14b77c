/*
 * Describes one schema validation message: its level, the line it refers to and its text. The
 * constructor sets the level, line and message. LevelStr is not filled by the constructor and
 * stays null until assigned.
 */
#pragma warning disable CS1591


namespace welvaLix.Common.RDX
{
    public class RDXXSDError
    {
        /// <summary>
        /// The members have fixed numeric values, so casting a level to int gives 2547 or 2412
        /// rather than 0 or 1.
        /// </summary>
        public enum ErrorLevel
        {
            XSDError = 2547,
            XSDWarning = 2412
        }

        private ErrorLevel m_Level;
        private string m_LevelStr;
        private int m_LineNum;
        private string m_Message;

        public RDXXSDError(ErrorLevel Level, int LineNum, string Message)
        {
            m_Level = Level;
            m_LineNum = LineNum;
            m_Message = Message;
        }

        public ErrorLevel Level
        {
            get
            {
                return m_Level;
            }
            set
            {
                m_Level = value;
            }
        }

        public string LevelStr
        {
            get
            {
                return m_LevelStr;
            }

            set
            {
                m_LevelStr = value;
            }
        }

        public int LineNum
        {
            get
            {
                return m_LineNum;
            }
            set
            {
                m_LineNum = value;
            }
        }

        public string Message
        {
            get
            {
                return m_Message;
            }
            set
            {
                m_Message = value;
            }
        }

    }

}
