using System;
using System.Windows.Forms;
using System.Drawing;

namespace Bentley.UI.Controls.WinForms {
    /// <summary>
    /// Type-agnostic representation of a MultiColumListBoxItem. This is so we can put any item we want into the listbox.
    /// </summary>
    public class MultiColumnListBoxItem {
        #region instance fields
        private string[] m_displayLabels;
        private Image[] m_images;
        private string[] m_toolTipStrings;
        #endregion

        #region properties
        /// <summary>
        /// Gets the display label texts of each column for this row.
        /// </summary>
        public string[] DisplayLabels { get { return m_displayLabels; } }

        /// <summary>
        /// Gets the images to display for each column for this row.
        /// </summary>
        public Image[] Images { get { return m_images; } }

        public string[] ToolTipStrings { get { return m_toolTipStrings; } }
        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new MultiColumnListBoxItem.
        /// </summary>
        /// <param name="columnCount"></param>
        public MultiColumnListBoxItem( int columnCount ) {
            // All three arrays have columnCount entries and start full of nulls, and a negative
            // count throws. The properties return these same arrays, so callers fill cells through
            // them.
            m_displayLabels = new string[columnCount];
            m_images = new Image[columnCount];
            m_toolTipStrings = new string[columnCount];
            }
        #endregion

        #region methods
        /// <summary>
        /// Gets the tool tip for the specified column.
        /// </summary>
        public string GetToolTipForColumn( int columnIndex ) {
            // An index out of range returns null instead of throwing. A zero column count makes
            // every index out of range.
            if (columnIndex < 0 || columnIndex >= m_toolTipStrings.Length) {
                return null;
                }
            if (!string.IsNullOrEmpty( m_toolTipStrings[columnIndex] )) {
                return m_toolTipStrings[columnIndex];
                }
            // Falls back to the label text when the tooltip is null or empty. The result is null
            // if neither was set.
            return m_displayLabels[columnIndex];
            }
        #endregion
        }
    }
