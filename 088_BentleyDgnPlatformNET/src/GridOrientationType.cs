using System.Diagnostics.CodeAnalysis;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Grid orientations.
    /// </summary>
    public enum GridOrientationType
        {
        /// <summary>
        /// Align with the view 
        /// </summary>
        View  =  0,

        /// <summary>
        /// Xy plane, perpendicular to the world Z axis.
        /// </summary>
        WorldXY,

        /// <summary>
        /// Yz plane, perpendicular to the world X axis.
        /// </summary>
        WorldYZ,

        /// <summary>
        /// Xz, perpendicular to the world Y axis,
        /// </summary>
        WorldXZ,

        /// <summary>
        /// Align to the ACS Plane
        /// </summary>
        [SuppressMessage("Microsoft.Naming",
            "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="object",
            Justification="ACS stands for Active Coordinate System.")]
        ACS,

        /// <summary>
        /// Maximum is an alias of ACS, so both names have one value and ACS is the highest
        /// orientation.
        /// </summary>
        [SuppressMessage("Microsoft.Naming",
            "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="integer",
            Justification="Arises from a MicroStation native enum value.")]
        Maximum=ACS
        }
    }
