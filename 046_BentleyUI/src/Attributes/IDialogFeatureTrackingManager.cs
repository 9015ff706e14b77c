using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Bentley.UI.Attributes
{
    /// <summary>
    /// This interface provides the function that allows the windows to be part of ATF feature tracking tool.
    /// This also allows the  ATF menu to have all the same feature as <see cref="System.Windows.Forms.Form"/>.
    /// </summary>
    [ComVisible(false)]
    public interface IDialogFeatureTrackingManager
    {
        /// <summary>
        /// Lets ATF track an open dialog
        /// </summary>
        /// <param name="dialog">WPF window or Winform ModelessDiaolog to be tracked.</param>
        void FeatureTrackOpen(object dialog);

        /// <summary>
        /// Lets ATF track an open dialog.
        /// </summary>
        /// <param name="dialogInfo"><see cref="DialogInformation"/> containing all of the meta information about a dialog to be used for feature tracking.</param>
        void FeatureTrackOpenInfo(DialogInformation dialogInfo);
    }
}
