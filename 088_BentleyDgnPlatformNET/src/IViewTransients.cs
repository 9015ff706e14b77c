using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Bentley.GeometryNET;
using Bentley.DgnPlatformNET.FileIO;


namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Provides a range computation method for view transients.
    /// </summary>
    public interface IViewTransients
        {
        /// <summary>
        /// Computes the range of the view transients.
        /// </summary>
        /// <param name="range">The computed range</param>
        /// <param name="vp">The viewport</param>
        /// <returns>Status of the computation</returns>
        StatusInt ComputeRange(out DRange3d range, Viewport vp);
        }
    }
