namespace Bentley.RibbonView.Views
{
    /// <summary>
    /// this interface is to be implemented by a WPF window to expose its AvailableStyle valiator.
    /// currently there is only one component that do needs this and that is the custom button window
    /// we need to active and deactivate this interface on the custom button window in order to be 
    /// sure that we do validate our styles after editing them in StyleManager
    /// </summary>
    public interface IAvailableStylesValidator
    {
        /// <summary>
        /// Validates the style collection using MicroStation styleManager
        /// </summary>
        void ValidateStyleCollection();
    }
}
