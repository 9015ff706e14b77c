using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// A control that is designed to enter locations into the <see cref="OpenRepositoryControl"/>
    /// </summary>
    public partial class LocationUserControl : UserControl
    {
        #region Constructor

        /// <summary>
        /// Constructs the <see cref="LocationUserControl"/>
        /// </summary>
        public LocationUserControl()
        {
            InitializeComponent();
        }

        #endregion
        /// <summary>
        /// Gets the locations combo.
        /// </summary>
        public Bentley.UI.Controls.WinForms.HoverComboBox LocationCombo
        {
            get { return m_locationCombo; }
        }
        /// <summary>
        /// Gets the browse button.
        /// </summary>
        public Button BrowseButton
        {
            get { return m_buttonBrowse; }
        }

        /// <summary>
        /// Shows or hide the browse button
        /// </summary>
        public void ShowBrowseButton(bool showButton)
        {
            m_buttonBrowse.Visible = showButton;
            // Two extra pixels left between the combo and the control's right edge.
            int xMargins = 2;

            if (showButton)
            {
                // Margin is subtracted twice when the button shows; e.g. width 236, button 20,
                // Margin.Horizontal 6: 236 - 20 - 12 - 2 = 202.
                m_locationCombo.Width = this.Size.Width - m_buttonBrowse.Width - this.Margin.Horizontal * 2 - xMargins;
            }
            else
            {
                // The same example without the button gives 236 - 6 - 2 = 228.
                m_locationCombo.Width = this.Size.Width - this.Margin.Horizontal - xMargins;
            }
        }
    }
}
