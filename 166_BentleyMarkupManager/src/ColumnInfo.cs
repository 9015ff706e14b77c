/*
 * Holds the settings for one list-view column: its ColumnId, header text, integer width and
 * horizontal alignment, each readable and writable. Clone builds a new instance from the four
 * current values, so later property changes on either copy leave the other untouched.
 */
using System;
using System.Windows.Forms;

namespace Bentley.MarkupManager
{
    /// <summary>
    /// Mutable column description; instances built by ColumnInfoManager may be held in two of its
    /// lists at once, so a setter call changes the column as seen through both.
    /// </summary>
    internal sealed class ColumnInfo : ICloneable
    {
        /*******************************************************************************************************/
        /*                                         Private Data Members                                        */
        /*******************************************************************************************************/

        private ColumnId m_id;
        private string m_name;
        private int m_width;
        private HorizontalAlignment m_alignment;

        /*******************************************************************************************************/
        /*                                            Public Methods                                           */
        /*******************************************************************************************************/

        public ColumnInfo(ColumnId id, string name, int width, HorizontalAlignment alignment)
        {
            m_id = id;
            m_name = name;
            m_width = width;
            m_alignment = alignment;
        }

        public ColumnId Id
		{
			get { return m_id; }
			set { m_id = value; }
		}

        public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

        public int Width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public HorizontalAlignment Alignment
        {
            get { return m_alignment; }
            set { m_alignment = value; }
        }

        /// <summary>
        /// Returns a separate ColumnInfo with the same four values; the name string is shared,
        /// which is harmless because strings are immutable.
        /// </summary>
        public Object Clone()
        {
            return new ColumnInfo(Id, Name, Width, Alignment);
        }
    }
}
