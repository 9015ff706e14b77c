using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Errors from geo-coordinating an attachment.
    /// </summary>
    public enum GeoCoordAttachmentError
        {
        /// <summary>
        /// Status OK
        /// </summary>
        None=0x0,

        /// <summary>
        /// The element is not geo transformed.
        /// </summary>
        NotGeoTransformed=0x1A002,

        /// <summary>
        /// Geocode error.
        /// </summary>
        Geocode=0x1A001,
        }

    /// <summary>
    /// Controls picking behavior when identifying complex chains, shapes, solids, and surfaces.
    /// </summary>
    /// <see cref="M:Bentley.DgnPlatformNET.IPickGeom.SetPathCursorIndex"/>
    [Flags]
    public enum GeometryPickModes
        {
        /// <summary>
        /// No pick mode.
        /// </summary>
        None    = 0x0000,

        /// <summary>
        /// Pick stroked geometry.
        /// </summary>
        Stroke  = 0x0001,

        /// <summary>
        /// Pick cached geometry.
        /// </summary>
        Cached    = 0x0002,

        /// <summary>
        /// Combines both <see cref="Bentley.DgnPlatformNET.GeometryPickModes.Cached">Bentley.DgnPlatformNET.GeometryPickModes.Cached</see>
        /// and <see cref="Bentley.DgnPlatformNET.GeometryPickModes.Stroke">Bentley.DgnPlatformNET.GeometryPickModes.Stroke</see>.
        /// </summary>
        Both    = Stroke | Cached
        }

    /// <summary>
    /// Geometry representations. Values can be combined.
    /// </summary>
    [Flags]
    public enum GeometryRepresentations
        {
        /// <summary>
        /// No representation.
        /// </summary>
        None                =0x00,

        /// <summary>
        /// Edges.
        /// </summary>
        Edge                =0x0001,

        /// <summary>
        /// Fill.
        /// </summary>
        Fill                =0x0002,

        /// <summary>
        /// Thickness.
        /// </summary>
        Thickness           =0x0008,

        /// <summary>
        /// Surfaces.
        /// </summary>
        Surface              =0x0004,

        /// <summary>
        /// Edge geometry.
        /// </summary>
        EdgeGeometry       =0x0020,
        }
   }
