namespace Bentley.EC.Controls {
    /// <summary>
    /// IRedLineStrike is an interface which can be implemented an entity which participates in the system's 
    /// redline strikethrough logic.
    /// 
    /// </summary>
    public interface IRedLineStrike {
        #region Properties
        /// <summary>
        /// Whether this item takes part in redline strikethrough.
        /// </summary>
        bool IsRedLined { get; }
        #endregion // Properties
    }
}
