namespace Bentley.EC.Controls {
    /// <summary>
    /// An interface is used to manage the Visiblity and display status of control
    /// that implte to this interface. This interface is mainly used to display
    /// warning in Global Edit
    /// </summary>
    public interface IStatusControl {
        #region Properties
        /// <summary>
        /// The message text shown by the control.
        /// </summary>
        string StatusControlMessage {
            get;
            set;
        }
        /// <summary>
        /// Whether the control is visible.
        /// </summary>
        bool StatusControlVisible {
            get;
            set;
        }
        #endregion
    }
}
