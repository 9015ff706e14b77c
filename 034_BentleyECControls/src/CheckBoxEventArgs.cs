using System;

namespace Bentley.EC.Controls
{
    public class CheckBoxEventArgs : EventArgs
    {

        /// <summary>
        /// Both flags default to false, so the two-argument constructor reports an editable cell.
        /// </summary>
        bool m_check = false;
        bool m_readonly = false;
        int m_rowIndex = -1;
        
        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="check"></param>
        public CheckBoxEventArgs(int rowIndex, bool check)
        {
            // save info
            m_rowIndex = rowIndex;
            m_check = check;
        }

        /// <summary>
        /// Use this overload when the check box may be shown but must not be changed.
        /// </summary>
        public CheckBoxEventArgs(int rowIndex, bool check, bool isReadOnly)
        {
            // save info
            m_rowIndex = rowIndex;
            m_check = check;
            m_readonly = isReadOnly;
        }

        /// <summary>
        /// Row index
        /// </summary>
        public int RowIndex
        {
            get { return m_rowIndex; }
        }

        /// <summary>
        /// Flags whether the check box is checked or not
        /// </summary>
        public bool Checked
        {
            get { return m_check; }
        }

        /// <summary>
        /// True only when the three-argument constructor was given isReadOnly as true.
        /// </summary>
        public bool ReadOnly
        {
            get { return m_readonly; }
        }
    }
}
