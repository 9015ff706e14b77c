using Bentley.UI.Controls.WinForms.Utilities;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// DropdownForm2
    /// </summary>
    internal class DropDownForm2 : Popup
        {
        /// <summary>
        /// DropDownForm2
        /// </summary>
        public DropDownForm2 (Control control) : base (control)
            {
            }
        }
    }
