using System;

using Bentley.Geometry;
using Bentley.GeometryNET;
using DMatrix3d = Bentley.GeometryNET.DMatrix3d;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.DgnEC;

namespace Bentley.DgnPlatformNET.Elements
    {
    /*=================================================================================**//**
    Container for dimension creation data. This data specifies things like the nature of the
    dimension (e.g., radial, etc.). It is up to the creation customer to supply enough valid
    data for the type of dimension being created.
    +===============+===============+===============+===============+===============+======*/
    /// <summary>
    /// Abstract base class for data describing dimensions to be created.
    /// </summary>
    public abstract class DimCreateData
        {
        /// <summary>
        /// Gets the dimension style to use.
        /// </summary>
        public abstract DimensionStyle GetDimStyle ();
        /// <summary>
        /// Gets the text style to use.
        /// </summary>
        public abstract DgnTextStyle GetTextStyle ();
        /// <summary>
        /// Gets the symbology to use.
        /// </summary>
        public abstract Symbology GetSymbology ();
        /// <summary>
        /// Gets the level to use.
        /// </summary>
        public abstract LevelId GetLevelId ();
        /// <summary>
        /// Gets the number of the viewport to use.
        /// </summary>
        public abstract Int32 GetViewNumber ();
        /// <summary>
        /// Gets the rotation of the dimension.
        /// </summary>
        public abstract DMatrix3d GetDimRotation ();
        /// <summary>
        /// Gets the rotation of the view.
        /// </summary>
        public abstract DMatrix3d GetViewRotation ();
        } // End class DimCreateData
    } // End DgnPlatformNET.Elements namespace
