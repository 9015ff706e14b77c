using System.Drawing;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// A control with a combo box and a browse button used to select or specify a filesystem location
    /// </summary>
    public partial class LocationUserControl : UserControl
    {
        public LocationUserControl ()
            {
            InitializeComponent();
            }
        
        /// <summary>
        /// Get the combo box that's a part of this control
        /// </summary>
        /// <value>The combo box.</value>
        public HoverComboBox LocationCombo { get { return m_locationCombo; } }

        /// <summary>
        /// Get the browse button that's a part of this control
        /// </summary>
        /// <value>The browse button.</value>
        public Button BrowseButton { get { return m_buttonBrowse; } }


        public void ShowBrowseButton (bool showButton)
            {
            m_buttonBrowse.Visible = showButton;

            // Pixel allowance subtracted for the combo's border in both layouts.
            int borderWidth = 2;

            // Combo width derives from the control's current width and margins. Example: with a
            // width of 236 and the default margin of 3 per side, showing gives 236-20-12-2=202 and
            // hiding gives 236-6-2=228.
            if (showButton)
                m_locationCombo.Width = Size.Width - m_buttonBrowse.Width - Margin.Horizontal * 2 - borderWidth;
            else
                m_locationCombo.Width = Size.Width - Margin.Horizontal - borderWidth;
            }

        }
    }
