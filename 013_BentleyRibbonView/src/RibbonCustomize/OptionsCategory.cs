#region RibbonCustomize
//---------------------------------------------------------
// Description: Enum defining the categories used in options dialog
//---------------------------------------------------------
#endregion
namespace Bentley.RibbonView.RibbonCustomize
{
    /// <summary>
    /// Enumeration of the categories supported in the options dialog
    /// </summary>
    public enum OptionsCategory
    {
        /// <summary>
        /// The Ribbon Customization category
        /// </summary>
        RibbonCustomization,

        /// <summary>
        /// The Quick Access Toolbar category
        /// </summary>
        QAT
    }
}
