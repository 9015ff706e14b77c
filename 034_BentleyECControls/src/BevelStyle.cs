namespace Bentley.EC.Controls {
    // NOTE: must match BevelStyle from UIConfigWin.h
    public enum BevelStyle {
        /// <summary>
        /// The numeric values must stay in step with the native definition named above.
        /// </summary>
        Lowered = 0,
        Raised = 1,
    }
}
