/*
 * Re-declares Label with a setter, using new to hide ILabeled's get-only Label.
 */
namespace Bentley.EC.Controls {
    public interface IEditLabeled : ILabeled {
        #region Properties
        new string Label { get; set; }
        #endregion // Properties
    }
}
