/*
 * The base contract for anything exposing a read-only string Label.
 */
namespace Bentley.EC.Controls {

    public interface ILabeled {
        #region Properties
        string Label { get; }
        #endregion // Properties
    }
}
