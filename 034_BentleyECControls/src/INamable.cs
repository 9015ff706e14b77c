/*
 * The base contract for anything exposing a read-only string Name.
 */
namespace Bentley.EC.Controls {

    public interface INamable {
        #region Properties
        string Name { get; }
        #endregion // Properties
    }
}
