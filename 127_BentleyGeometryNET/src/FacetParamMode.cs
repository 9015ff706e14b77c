using System.Linq;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Mode for mapping parameter to a facet
    /// </summary>
    public enum FacetParamMode
        {
        /// <summary>
        ///  Map zero-to-one in both axes.
        /// </summary>
        ZeroOneBothAxes           = 0,
        
        /// <summary>
        /// Map zero to one, preserving uv aspect ratio.
        /// </summary>
        ZeroOneLargerAxis         = 1,
        
        /// <summary>
        /// Map distance from start.
        /// </summary>
        Distance                  = 2,
        }
    }
