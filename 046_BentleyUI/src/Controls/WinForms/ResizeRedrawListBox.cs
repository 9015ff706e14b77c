using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms {
    /// <summary>
    /// Internal class specific to the MultiColumnListBox which simply turns on some setting to help clean
    /// up painting issues, particularly relating to the scrollbar.
    /// </summary>
    [ToolboxItem( false )]
    internal class ResizeRedrawListBox : ListBox {
        #region constructors
        /// <summary>
        /// Class constructor.
        /// </summary>
        public ResizeRedrawListBox() {
            // Need to Set ResizeRedraw now and not in constructed of MultiColumnListBox which inherits from this control
            SetStyle( ControlStyles.ResizeRedraw, true );

            // Optimized Double Buffering is a 200% performance improvement according to a MSDN forum post. No reason not to use it here.
            // The key is that it blits the items at once when the hwnd "Paint" message is called, having all the logic be done off-screen, which has the nice side-effect that
            // the listbox listing essentially appears all at once when you look at the control, as opposed to a line-by-line order kind of painting.
            SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
            }
        #endregion
        }
    }
