/*
 * Holds a PDF bookmark's title and sequence number, set once by the constructor and exposed
 * through read-only properties. These are the two values LoadBookmarkTree combines to name region
 * leaves.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.Interop.MicroStationDGN;
using Bentley.MicroStation;
using Bentley.UI.Controls.WinForms;
namespace Bentley.DesignLinks
{
    class PDFRegionInfo
    {
        private string m_title;
        private int m_sequenceNumber;

        public PDFRegionInfo(string titleIn, int sequenceNumberIn)
        {
            m_title = titleIn;
            m_sequenceNumber = sequenceNumberIn;
        }// end record constructor

        public string Title
        {
            get
            {
                return m_title;
            }
        }// end title

        public int SequenceNumber
        {
            get
            {
                return m_sequenceNumber;
            }
        }// end sequenceNumber
    }// end class PDFRegionInfo
}// end namespace
