namespace Bentley.RibbonView
    {
    /// <summary>
    /// The customizable categories for the RibbonView
    /// </summary>
    public enum OptionsCategory
        {
        /// <summary>
        /// The enum value, not the page title, is what OpenWindow and SelectCategory use to find a
        /// page.
        /// </summary>
        RibbonCustomization,
        Validator,
        QAT,
        }
    }
