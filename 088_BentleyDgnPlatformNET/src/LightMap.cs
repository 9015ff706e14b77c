using System;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
        using DPoint3d = Bentley.GeometryNET.DPoint3d;
    /// <summary>
    /// LightingMaps map light model to effects.
    /// </summary>
    public partial class LightMap
        {
        #region Enums

        /// <summary>
        /// Effect mapping type.
        /// </summary>
        public enum MapType
            {
            /// <summary>
            /// None.
            /// </summary>
            None = 0,

            /// <summary>
            /// Modifies all incoming radiance regardless of direction.
            /// </summary>
            Color = 1,

            /// <summary>
            /// Modify volumetric light-shadow effect.
            /// </summary>
            VolumetricDensity = 2,

            /// <summary>
            /// Modify volumetric light effect.
            /// </summary>
            VolumetricScatterColor = 3,

            /// <summary>
            /// Modify diffuse reflectance.
            /// </summary>
            DiffuseAmount = 4,

            /// <summary>
            /// Modify specular reflectance. 
            /// </summary>
            SpecularAmount = 5,

            /// <summary>
            /// Modify shadow color and transparency.
            /// </summary>
            ShadowColor = 6
            }

        /// <summary>
        /// Map rendering style.
        /// </summary>
        public enum MapStyle
            {
            /// <summary>
            /// Image.
            /// </summary>
            Image = 0,

            /// <summary>
            /// Procedure.
            /// </summary>
            Procedure = 1
            }

        /// <summary>
        /// Location handling modes.
        /// </summary>
        public enum WrapMode
            {
            /// <summary>
            /// Repeat texture.
            /// </summary>
            Repeat = 0,

            /// <summary>
            /// Reset.
            /// </summary>
            Reset = 1,

            /// <summary>
            /// Mirror texture.
            /// </summary>
            Mirror = 2,

            /// <summary>
            /// Edge.
            /// </summary>
            Edge = 3
            }
        #endregion

        #region Private Members
        /// <summary>
        /// This is a non-owning pointer into native light data. m_container keeps a managed
        /// reference to the owning collection, but it is never read in this class.
        /// </summary>
        private unsafe global::Bentley.DgnPlatform.LightMap* /*LightMapP*/ m_native;
        private LightMapCollection m_container;
        #endregion

        #region GetNative Functions
        /// <remarks> 
        /// The LightingMapP is internal implementation detail that external clients should not see.
        /// Do not allow outside code to use this as a back-door to create unmanaged instances.
        /// </remarks>
        internal unsafe LightMap (global::Bentley.DgnPlatform.LightMap* peer, LightMapCollection container)
            {
            // The pointer is stored as given, with no null check.
            this.m_native = peer;
            this.m_container = container;
            }
        #endregion
        #region Public Properties, Methods, etc.
        /// <summary>
        /// Gets effect mapping type.
        /// </summary>
        public unsafe MapType Type { get { return (MapType)global::Module1.irz(this.m_native); } }

        /// <summary>
        /// Gets / sets mapping enabled state.
        /// </summary>
        public unsafe Boolean IsEnabled
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return global::Module1.iry(this.m_native); }
            [param: MarshalAs (UnmanagedType.U1)]
            set { global::Module1.irx(this.m_native, value); }
            }

        /// <summary>
        /// Gets / sets the application mode.
        /// </summary>
        public unsafe MapMode Mode
            {
            get { return (MapMode)global::Module1.irw(this.m_native); }
            set { global::Module1.irv(this.m_native, (global::Bentley.DgnPlatform.MapMode)value); }
            }

        /// <summary>
        /// Gets / sets the map rendering style.
        /// </summary>
        public unsafe MapStyle Style
            {
            get { return (MapStyle)global::Module1.iru(this.m_native); }
            set { global::Module1.irt(this.m_native, (global::Bentley.DgnPlatform.LightMap.MapStyle)value); }
            }

        /// <summary>
        /// Gets / sets the mapping unit description.
        /// </summary>
        public unsafe MapUnits Units
            {
            get { return (MapUnits)global::Module1.irs(this.m_native); }
            set { global::Module1.irr(this.m_native, (global::Bentley.DgnPlatform.MapUnits)value); }
            }

        /// <summary>
        /// Gets / sets the horizontal wrap mode.
        /// </summary>
        public unsafe WrapMode HorizontalWrap
            {
            get { return (WrapMode)global::Module1.irq(this.m_native); }
            set { global::Module1.irp(this.m_native, (global::Bentley.DgnPlatform.LightMap.WrapMode)value); }
            }

        /// <summary>
        /// Gets / sets the vertical wrap mode.
        /// </summary>
        public unsafe WrapMode VerticalWrap
            {
            get { return (WrapMode)global::Module1.iro(this.m_native); }
            set { global::Module1.irn(this.m_native, (global::Bentley.DgnPlatform.LightMap.WrapMode)value); }
            }

        /// <summary>
        /// Gets / sets the map angle in radians.
        /// </summary>
        public unsafe Double AngleInRadians
            {
            get { return global::Module1.irm(this.m_native); }
            set { global::Module1.irl(this.m_native, value); }
            }

        /// <summary>
        /// Gets the name of a file that contains the image for the map.
        /// </summary>
        public unsafe string FileName
            {
            get
                {
                // This converts the native wide string into a new managed string on every read.
                return Convert.WStringToManaged(global::Module1.irk(this.m_native));
                }
            }

        /// <summary>
        /// Gets the raster image size.
        /// </summary>
        public unsafe DPoint3d Size { get { return Convert.DPoint3dToManaged(global::Module1.irf(this.m_native)); } }

        /// <summary>
        /// Gets the raster image offset.
        /// </summary>
        public unsafe DPoint3d Offset { get { return Convert.DPoint3dToManaged(global::Module1.ird(this.m_native)); } }

        /// <summary>
        /// Resets to initial state.
        /// </summary>
        public unsafe void InitDefaults()
            {
            global::Module1.iri(this.m_native);
            }
        /// <summary>
        /// Compares with other map.
        /// </summary>
        /// <param name="other"> The other map.</param>
        /// <returns>Returns true if both maps are equal.</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe Boolean Equals(LightMap other)
            {
            // A null other is treated as not equal instead of throwing. The same reference
            // short-circuits to true without any native call.
            if (null == other)
                return false;
            if (other == this)
                return true;

            Boolean isEqual = global::Module1.irh(this.m_native, other.m_native);
            // KeepAlive holds other alive until the native comparison finishes with its pointer.
            System.GC.KeepAlive(other);
            return isEqual;
            }

        /// <summary>
        /// Deep copies the data from a light map.
        /// </summary>
        /// <param name="source"> Source map.</param>
        public unsafe void Copy(LightMap source)
            {
            // Throws for a null source before the native deep copy is attempted.
            StatusHandler.VerifyNotNull(source, "source");
            global::Module1.irg(this.m_native, (global::Bentley.DgnPlatform.LightMap*)source.m_native);
            System.GC.KeepAlive(source);
            }
        /// <summary>
        /// If non-NULL, the LXO procedure.
        /// </summary>
        /// <returns>The LXO procedure if existing, null otherwise.</returns>
        public unsafe LxoProcedure GetLxoProcedure()
            {
            // A new managed wrapper is created on each call. Create receives the native result,
            // which may be null when no procedure exists.
            return LxoProcedure.Create(global::Module1.irb(this.m_native), this);
            }

        /// <summary>
        /// Adds an LXO proceduralized texture description to this LightingMap.
        /// </summary>
        /// <param name="type">Type of the procedure to add.</param>
        /// <returns>The procedure if successfully added, null otherwise.</returns>
        public unsafe LxoProcedure AddLxoProcedure(ProcedureType type)
            {
            // The procedure type is cast to the native enum by number. The returned wrapper is
            // tied to this map.
            return LxoProcedure.Create(global::Module1.ira(this.m_native, (global::Bentley.DgnPlatform.LxoProcedure.ProcedureType)type), this);
            }

        /// <summary>
        /// Clears existing procedure.
        /// </summary>
        public unsafe void ClearLxoProcedure()
            {
            global::Module1.iqz(this.m_native);
            }
        #endregion
        }
    }
