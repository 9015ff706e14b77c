using Bentley.DgnNavigator;

namespace Bentley.DesignSync.Interfaces.DifferencingControlInterfaces
{
    /// <summary>
    /// Provides access to a dgn navigator control through one single method.
    /// </summary>
    public interface IDgnNavigatorControlAdapter
    {
        /// <summary>
        /// Returns the dgn navigator control this adapter gives access to.
        /// </summary>
        DgnNavigatorControl GetDgnNavigatorControl();
    }
}
