/*
 * Holds one Word heading's title, style and sequence number as a single entry of a WordHeadingLink
 * chain. The title is stored as given and cleaned only when it is read.
 */
using Bentley.Internal.MicroStation.ECObjects;
using Bentley.Internal.MicroStation;
using Bentley.MicroStation;
using Bentley.MicroStation.Interfaces;
using Bentley.MicroStation.Win32;
using Bentley.MicroStation.Advanced;
using Bentley.Internal.MicroStation.Collections;
using Bentley.Internal.MicroStation.Preference;
using Bentley.MicroStation.InteropServices;
using Bentley.UI.Mdi;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Windows.Interfaces;
using Bentley.Windows.Controls;
using System.Windows.Automation;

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

        /// <summary>
        /// Passes the stored title through ControlCharacters.Filter on every read, so a title made
        /// only of control characters reads as null.
        /// </summary>
        public string Title
        {
            get
            {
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

        /// <summary>
        /// Settable, unlike the title and style, which are fixed at construction.
        /// </summary>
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
