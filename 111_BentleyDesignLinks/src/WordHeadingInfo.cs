/*
 * Holds one Word heading's title, style name and sequence number, as stored in a WordHeadingLink's
 * heading list. The raw title is kept as given and passed through ControlCharacters.Filter on
 * every read.
 */
using Bentley.Internal.MicroStation;
using Bentley.MicroStation;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignLinks
{
    internal class WordHeadingInfo
    {
        private string m_title;
        private string m_style;
        private int m_sequenceNumber;

        public WordHeadingInfo(string titleIn, string style, int sequenceNumberIn)
        {
            m_title = titleIn;
            m_style = style;
            m_sequenceNumber = sequenceNumberIn;
        }

        public string Title
        {
            get
            {
                // Filtering happens on each read, so a title made only of control characters reads
                // as null.
                return ControlCharacters.Filter(m_title);
            }
        }

        public string Style
        {
            get
            {
                return m_style;
            }
        }

        public int SequenceNumber
        {
            get
            {
                return m_sequenceNumber;
            }
            set
            {
                m_sequenceNumber = value;
            }
        }
    }
}
