using System.Drawing;
using System.Windows.Forms;

using Telerik.WinControls.Themes;
using Telerik.WinControls;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Holds the dark-theme switch and the colours and brushes other controls use for the current
    /// theme.
    /// </summary>
    public class ThemeManager
    {
        #region Singlton Pattern
        /// <summary>
        /// The constructor is public, so other instances may exist beside Instance; each holds its
        /// own dark-theme state.
        /// </summary>
        private static ThemeManager m_instance;
        /// <summary>
        /// Creates a new instance of the <see cref="ThemeManager"/> class.
        /// </summary>
        public ThemeManager()
        {

        }
        /// <summary>
        /// Gets theme mananager instance
        /// </summary>
        public static ThemeManager Instance
        {
            get
            {
                // Lazy creation without a lock, unlike ExpressionBuilderCardManager, so it assumes
                // access from the UI thread.
                if (m_instance == null)
                {
                    m_instance = new ThemeManager();
                }
                return m_instance;
            }
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the IsDarkThemeEnabled
        /// </summary>
        public bool IsDarkThemeEnabled
        {
            get
            {
                return m_IsDarkThemeEnabled;
            }
            set
            {
                // Setting true always builds a new DarkThemeForCommonControls and reinstalls the
                // Telerik theme, even when already enabled.
                m_IsDarkThemeEnabled = value;
                if (m_IsDarkThemeEnabled)
                {
                    m_activeTheme = new DarkThemeForCommonControls();
                    InstallTelerikWinformDarkTheme();
                }
                else
                {
                    m_activeTheme = null;
                    // Clearing the application theme name returns Telerik controls to their
                    // default theme.
                    UninstallTelerikWinformDarkTheme();
                }
            }
        }
        #endregion

        #region Private Fields
        private Color m_groupHeaderOpenBackGround = Color.FromArgb(83, 84, 87);
        private Color m_groupHeaderCloseBackGround = Color.FromArgb(93, 94, 97);
        private Color m_groupHeaderForeGround = Color.FromArgb(255, 255, 255);
        private Color m_dropDownIndicatorBackGround = Color.FromArgb(128, 128, 128);
        private Color m_dockedCaptionActiveBG = Color.FromArgb(73, 74, 77);
        private Color m_selectedListItemBackGround = Color.FromArgb(41, 41, 41);
        private Color m_dirtyItemColor = Color.FromArgb(41, 41, 41);
        private Color m_textColor = Color.FromArgb(255, 255, 255);
        private Color m_selectedButtonBackGround = Color.FromArgb(56, 56, 56);
        #endregion Private Fields

        #region Private Fields
        private bool m_IsDarkThemeEnabled;
        private object m_activeTheme;
        private SolidBrush m_selectedListItemBGBrush;

        #endregion

        #region Internal Properties
        internal Color GroupHeaderOpenBackGround
        {
            get { return m_groupHeaderOpenBackGround; }
        }
        internal Color GroupHeaderCloseBackGround
        {
            get { return m_groupHeaderCloseBackGround; }
        }

        internal Color GroupHeaderForeGround
        {
            get { return m_groupHeaderForeGround; }
        }
        internal Color DropDownIndicatorBackGround
        {
            get { return m_dropDownIndicatorBackGround; }
        }
        /// <summary>
        /// Gets the docked caption active background color
        /// </summary>
        public Color DockedCaptionActiveBGColor
        {
            get { return m_dockedCaptionActiveBG; }
        }
        /// <summary>
        /// Gets the selected list item background color
        /// </summary>
        public Color SelectedListItemBGColor
        {
            get { return m_selectedListItemBackGround; }
        }

        /// <summary>
        /// Gets the selected list item background brush
        /// </summary>
        public Brush SelectedListItemBGBrush
        {
            get
            {
                if (!IsDarkThemeEnabled)
                {
                    return SystemBrushes.Highlight;
                }
                // One brush is created on the first read while dark and reused; the system brush
                // is returned otherwise.
                if (m_selectedListItemBGBrush == null)
                {
                    m_selectedListItemBGBrush = new SolidBrush(SelectedListItemBGColor);
                }
                return m_selectedListItemBGBrush;
            }
        }

        /// <summary>
        /// Gets the selected list item text brush
        /// </summary>
        public Brush SelectedListItemTextBrush
        {
            get
            {
                if (!IsDarkThemeEnabled)
                {
                    return SystemBrushes.HighlightText;
                }
                // In the dark theme selected text is drawn white on the selected-item colour.
                return Brushes.White;
            }
        }
        /// <summary>
        /// Gets the dirty Item Color
        /// </summary>
        public Color DirtyItemColor
        {
            get { return m_dirtyItemColor; }
        }
        /// <summary>
        /// Gets the dirty Item Brush
        /// </summary>
        public Brush DirtyItemBrush
        {
            get
            {
                if (!IsDarkThemeEnabled)
                {
                    return Brushes.Blue;
                }
                return Brushes.LightBlue;
            }
        }

        /// <summary>
        /// Gets the TextColor
        /// </summary>
        internal Color TextColor
        {
            get { return m_textColor; }
        }

        /// <summary>
        /// Gets the SelectedButtonBackGround
        /// </summary>
        internal Color SelectedButtonBackGround
        {
            get { return m_selectedButtonBackGround; }
        }

        /// <summary>
        /// Gets the PanelBackGround color
        /// </summary>
        internal Color PanelBackGroundColor
        {
            get
            {
                // Falls back to the system control colour whenever no dark theme object is active.
                DarkThemeForCommonControls darkTheme = m_activeTheme as DarkThemeForCommonControls;
                if (darkTheme != null)
                {
                    return darkTheme.PanelBG;
                }
                return SystemColors.Control;
            }
        }
        #endregion

        #region Private Methods       
        private static VisualStudio2012DarkTheme visualStudio2012DarkTheme;

        private static void InstallTelerikWinformDarkTheme()
        {
            visualStudio2012DarkTheme = new VisualStudio2012DarkTheme();
            // The Telerik theme takes effect application-wide through its theme name, not per
            // control.
            ThemeResolutionService.ApplicationThemeName = visualStudio2012DarkTheme.ThemeName;
        }

        private static void UninstallTelerikWinformDarkTheme()
        {
            ThemeResolutionService.ApplicationThemeName = "";
            visualStudio2012DarkTheme = null;
        }
         
        #endregion

        #region Public Methods
        /// <summary>
        /// Applies the active theme to the given control including its children
        /// </summary>
        /// <param name="control">control to be themed</param>
        public void ApplyActiveTheme(Control control)
        {
            // Does nothing in the light theme, so controls keep their designer colours.
            if (IsDarkThemeEnabled)
            {
                DarkThemeForCommonControls darkTheme = m_activeTheme as DarkThemeForCommonControls;
                if (darkTheme != null)
                {
                    darkTheme.Apply(control);
                }
            }
        }        
        #endregion
    }
}
