using System.Windows.Forms;

using Bentley.GeometryNET;

using Bentley.EC.Controls.WPF;

namespace Bentley.EC.Controls.WPF
    {
    /// <summary>Enumeration of the possible types for X, Y, Z, directions for the PointMemberPickerItem.</summary>
    public enum PointMemberPickerItemType
        {
        /// <summary>
        /// Values run 0 to 2 in axis order, so they can index X, Y, Z components directly.
        /// </summary>
        X = 0,
        Y = 1,
        Z = 2
        }

    }
