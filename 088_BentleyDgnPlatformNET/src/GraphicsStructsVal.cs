using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Specifies the time required to display an element (medium, high).
    /// </summary>
    public enum DrawExpense
        {
        /// <summary>
        /// High expense to display.
        /// </summary>
        High = 2,

        /// <summary>
        /// Medium expense to display.
        /// </summary>
        Medium = 1
        }

    /// <summary>
    /// Controls how the draw geometry methods decompose geometry to lines/polylines.
    /// </summary>
    /// <see cref="T:Bentley.DgnPlatformNET.IDrawGeom"/>
    [Flags]
    public enum DrawExportFlags
        {
        /// <summary>
        /// Default behavior.
        /// </summary>
        UseDefault = 0,

        /// <summary>
        /// Flag to clip geometry outside frustum.
        /// </summary>
        ClipToFrustum = 1,

        /// <summary>
        /// Draw lines as polylines.
        /// </summary>
        LinesAsPolyes = 2,

        /// <summary>
        /// Defer occlusion creation for transparent elements.
        /// </summary>
        DeferTransparent = 4
        }
    }
