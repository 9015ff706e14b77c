using System;
using System.Linq;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;
using DPLib = Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
    {
    using RgbFactor = Bentley.GeometryNET.RgbFactor;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    /// <summary>
    /// MaterialMapLayer provides the controls of a single layer of a material map.
    /// </summary>
    public partial class MaterialMapLayer
        {
        /// <summary>
        /// Native map layer; it lives inside the layer collection held in m_container.
        /// </summary>
        unsafe DPLib.MaterialMapLayer* m_native;
        MaterialMapLayerCollection m_container;

        /// <summary>
        /// Stores the peer without copying, so setters change the layer inside the collection.
        /// </summary>
        internal unsafe MaterialMapLayer(DPLib.MaterialMapLayer* peer, MaterialMapLayerCollection container)
            {
            m_native = peer;
            // The collection reference keeps the native layer storage alive while this wrapper is
            // used.
            m_container = container;
            }
        public unsafe DPLib.MaterialMapLayer* GetNativeP() { return m_native; }
        /// <summary>
        /// Sets or Gets the status of the layer..
        /// </summary>
        public unsafe bool IsEnabled  
            { 
            // Boolean flags here use four-byte Win32 BOOL marshalling on both get and set.
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetEnabled(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetEnabled(m_native, value); } 
            }
        /// <summary>
        /// Sets or Gets the flip flag of U-parameter of layer texture. 
        /// </summary>
        public unsafe  bool FlipU
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetFlipU(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetFlipU(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the flip flag of V-parameter of layer texture.
        /// </summary>
        public unsafe bool FlipV
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetFlipV(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetFlipV(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the mirroring option of U-parameter of layer texture.
        /// </summary>
        public unsafe  bool MirrorU
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetMirrorU(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetMirrorU(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the mirror option of V-parameter of layer texture.
        /// </summary>
        public unsafe  bool MirrorV
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetMirrorV(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetMirrorV(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the repeat option of U-parameter of layer texture.
        /// </summary>
        public unsafe  bool RepeatU
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetRepeatU(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetRepeatU(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the repeat option of  V-parameter of layer texture.
        /// </summary>
        public unsafe  bool RepeatV
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetRepeatV(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetRepeatV(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the scale to fit flag.
        /// </summary>
        public unsafe  bool LockSize
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetLockSize(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetLockSize(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the edge cap flag.
        /// </summary>
        public unsafe  bool IsCapped
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetIsCapped(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetIsCapped(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the use cell colors flag.
        /// </summary>
        public unsafe  bool UseCellColors
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetUseCellColors(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetUseCellColors(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the isSnappable flag.
        /// </summary>
        public unsafe bool IsSnappable  
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetIsSnappable(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetIsSnappable(m_native, value); }
            }
        /// <summary>
        /// Gets or Sets the antialias flag.
        /// </summary>
        public unsafe bool IsAntialiasing  
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetIsAntialiasing(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetIsAntialiasing(m_native, value); }
            }
        /// <summary>
        /// Gets or Set the projection lock state.
        /// </summary>
        public unsafe bool IsProjectionLocked  
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetIsProjectionLocked(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetIsProjectionLocked(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the operational mode.
        /// </summary>
        public unsafe  MapMode Mode
            {
            // The mode is cast straight between the managed and native enums, so both must keep
            // the same numeric values.
            get { return (MapMode)PInvoke.MaterialMapLayerGetMode(m_native); }
            set  { PInvoke.MaterialMapLayerSetMode(m_native, (DPLib.MapMode)value); }
            }
        /// <summary>
        /// Sets or Gets the Mapping Units. 
        /// </summary>
        public unsafe  MapUnits Units
            {
            get { return (MapUnits)PInvoke.MaterialMapLayerGetUnits(m_native); }
            set { PInvoke.MaterialMapLayerSetUnits(m_native, (DPLib.MapUnits)value); }
            }
        /// <summary>
        /// Sets or Gets the rotation (in degrees) about view Z.
        /// </summary>
        public unsafe  double Rotation
            {
            // Rotation is in degrees about view Z.
            get { return PInvoke.MaterialMapLayerGetRotation(m_native); }
            set { PInvoke.MaterialMapLayerSetRotation(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the opacity, in percent.
        /// </summary>
        public unsafe  double Opacity
            {
            // Opacity is a percentage, not a 0 to 1 fraction.
            get { return PInvoke.MaterialMapLayerGetOpacity(m_native); }
            set { PInvoke.MaterialMapLayerSetOpacity(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the gamma correction factor.
        /// </summary>
        public unsafe  double Gamma
            {
            get { return PInvoke.MaterialMapLayerGetGamma(m_native); }
            set { PInvoke.MaterialMapLayerSetGamma(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the invert flag.
        /// </summary>
        public unsafe bool IsInverted  
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetIsInverted(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetIsInverted(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the transparent background flag.
        /// </summary>
        public unsafe  bool IsBackgroundTransparent
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.MaterialMapLayerGetIsBackgroundTransparent(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.MaterialMapLayerSetIsBackgroundTransparent(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the map layer low value.
        /// </summary>
        public unsafe  double LowValue
            {
            get { return PInvoke.MaterialMapLayerGetLowValue(m_native); }
            set { PInvoke.MaterialMapLayerSetLowValue(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the map layer high value.
        /// </summary>
        public unsafe  double HighValue
            {
            get { return PInvoke.MaterialMapLayerGetHighValue(m_native); }
            set { PInvoke.MaterialMapLayerSetHighValue(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the antialias strength .
        /// </summary>
        public unsafe  double AntialiasStrength
            {
            get { return PInvoke.MaterialMapLayerGetAntialiasStrength(m_native); }
            set { PInvoke.MaterialMapLayerSetAntialiasStrength(m_native, value); }
            }
        /// <summary>
        /// Sets or Gets the minimum spot diameter.
        /// </summary>
        public unsafe  double MinimumSpot
            {
            get { return PInvoke.MaterialMapLayerGetMinimumSpot(m_native); }
            set { PInvoke.MaterialMapLayerSetMinimumSpot(m_native, value); }
            }
        /// <summary>
        /// Values for map layer filter type
        /// </summary>
        public enum  TextureFilterType
            {
            /// <summary>
            /// Nearest
            /// </summary>
            Nearest  = 0,
            /// <summary>
            /// Bilinear
            /// </summary>
            Bilinear = 1,  
            /// <summary>
            /// Bicubic
            /// </summary>
            Bicubic  = 2
            };
        /// <summary>
        /// Sets or Gets the map layer filter type.
        /// </summary>
        public unsafe  MaterialMapLayer.TextureFilterType FilterType
            {
            // Cast both ways; the enum values 0, 1 and 2 must match the native filter type.
            get { return (MaterialMapLayer.TextureFilterType)PInvoke.MaterialMapLayerGetFilterType(m_native); }
            set { PInvoke.MaterialMapLayerSetFilterType(m_native, (DPLib.MaterialMapLayer.TextureFilterType)value); }
            }
        // Types of layer
        /// <summary>
        /// Types of map layer
        /// </summary>
        public enum LayerType
        {
            /// <summary>
            /// Values below 0xf000 are layer kinds; values from 0xf000 on are operators.
            /// </summary>
            None = 0,
            Image = 1,
            Procedure = 2,
            Gradient = 3,
            LxoProcedure = 4,
            Cell = 5,
            LxoProcedure8119 = 6,
            
            /// <summary>
            /// Operator and Normal share 0xf000, so Operator marks the start of the binary operator
            /// range rather than a distinct value.
            /// </summary>
            Operator = 0xf000,

            Normal = 0xf000,
            /// <summary>
            /// These continue from Normal, so Add is 0xf001 up to Out at 0xf007; inserting a name
            /// here would shift every later value.
            /// </summary>
            Add,
            Subtract,
            Alpha,
            Dissolve,
            Atop,
            In,
            Out,

            /// <summary>
            /// UnaryOperator and Offset share 0xf00a, opening the unary operator range.
            /// </summary>
            UnaryOperator = 0xf00a,

            Offset = 0xf00a,
            /// <summary>
            /// Implicitly numbered: Scale is 0xf00b through Equalize at 0xf011.
            /// </summary>
            Scale,
            Gamma,
            Tint,
            Brightness,
            Contrast,
            Negate,
            Equalize,

            /// <summary>
            /// GroupStart follows Equalize at 0xf012 and GroupEnd is 0xf013; order defines the
            /// numbers.
            /// </summary>
            GroupStart,
            GroupEnd,

            /// <summary>
            /// AlphaBackgroundStart is 0xf014 and AlphaBackgroundEnd 0xf015.
            /// </summary>
            AlphaBackgroundStart,
            AlphaBackgroundEnd,

            /// <summary>
            /// Difference starts at 0xf016 and the rest follow one by one, up to ColorBurn at
            /// 0xf021; these must match the native enum exactly.
            /// </summary>
            Difference,
            NormalMultiply, 
            Divide,
            Multiply,
            Screen,
            Overlay,
            SoftLight,
            HardLight,
            Darken,
            Lighten,
            ColorDodge,
            ColorBurn,
        };
        /// <summary>
        /// Sets or Gets the layer type
        /// </summary>
        public unsafe  MaterialMapLayer.LayerType Type
            {
            // Cast directly between managed and native values, which relies on the numbering
            // above.
            get { return (MaterialMapLayer.LayerType)PInvoke.MaterialMapLayerGetType(m_native); }
            set { PInvoke.MaterialMapLayerSetType(m_native, (DPLib.MaterialMapLayer.LayerType)value); }
            }
        //  Values for layer operator
        /// <summary>
        /// Sets or Gets the scale adjustment or operator related to the gamma and contrast operation modes
        /// </summary>
        public unsafe  double OperatorDoubleValue
            {
            // Used by the gamma and contrast operator modes.
            get { return PInvoke.MaterialMapLayerGetOperatorDoubleValue(m_native); }
            set { PInvoke.MaterialMapLayerSetOperatorDoubleValue(m_native, value); }
            }
        /// <summary>
        /// Gets the operator -  this is related to the difference image operation
        /// </summary>
        public unsafe  string OperatorStringValue
            {
            // Read-only; a new managed string is built on each read.
            get { return Convert.WStringToManaged(PInvoke.MaterialMapLayerGetOperatorStringValue(m_native)); }
            }

        /// <summary>
        /// Set or Gets the Material Map Layer Scale 
        /// </summary>
        public unsafe DPoint3d Scale
            {
            get { return Convert.DPoint3dToManaged(PInvoke.MaterialMapLayerGetScale(m_native)); }
            // The point is passed as three separate doubles rather than as a struct.
            set { PInvoke.MaterialMapLayerSetScale(m_native, value.X, value.Y, value.Z); }
            }
        /// <summary>
        /// Set or Gets the Material Map Layer Offset 
        /// </summary>
        public unsafe DPoint3d Offset
            {
            get { return Convert.DPoint3dToManaged(PInvoke.MaterialMapLayerGetOffset(m_native)); }
            set { PInvoke.MaterialMapLayerSetOffset(m_native, value.X, value.Y, value.Z); }
            }
      
        /// <summary>
        /// Sets the Material Map Layer AdjustedOffset 
        /// </summary>
        public unsafe DPoint3d AdjustedOffset
            {
            // Write-only: no getter is exposed for the adjusted offset.
            set { PInvoke.MaterialMapLayerSetAdjustedOffset(m_native, value.X, value.Y, value.Z); }
            }

        // Values for tint operator
        /// <summary>
        /// Sets or Gets the tint color operator for the tint image operation
        /// </summary>
        public unsafe RgbFactor OperatorColorValue
            {
            get { return Convert.RgbFactorToManaged(PInvoke.MaterialMapLayerGetOperatorColorValue(m_native)); }
            // The colour is passed as separate red, green and blue components.
            set { PInvoke.MaterialMapLayerSetOperatorColorValue(m_native, value.Red, value.Green, value.Blue); }
            }
        /// <summary>
        /// Initializes the default paramters.
        /// </summary>
        public unsafe  void InitDefaults()
            {
            PInvoke.MaterialMapLayerInitDefaults(m_native);
            }
        /// <summary>
        /// Compares this map layer with another
        /// </summary>
        /// <param name="other">The map layer to compare.</param>
        /// <returns>True if they match, otherwise false</returns>
        [return: MarshalAs(UnmanagedType.Bool)]
        public unsafe  bool Equals(MaterialMapLayer other)
            {
            // Null is never equal, and the same instance is equal without a native call.
            if (null == other)
                return false;

            if (ReferenceEquals(other, this))
                return true;

            bool retVal = PInvoke.MaterialMapLayerEqual(m_native, other.m_native);

            GC.KeepAlive(other);

            return retVal;
            }

        /// <summary>
        /// Copies the given layer into this map layer.
        /// </summary>
        /// <param name="source">The map layer from which to copy.</param>
        public unsafe  void Copy(MaterialMapLayer source)
            {
            StatusHandler.VerifyNotNull(source, "source");
            // Overwrites this layer with the non-null source's settings in the shared native
            // storage.
            PInvoke.MaterialMapLayerCopyFrom(m_native, source.m_native);
            GC.KeepAlive(source);
            }

        /// <summary>
        /// Gets the lxo procedure.
        /// </summary>
        public unsafe  LxoProcedure GetLxoProcedure()
        {
            // The procedure wrapper names this layer as owner, so the layer stays alive while it
            // is used.
            return LxoProcedure.Create(PInvoke.MaterialMapLayerGetLxoProcedure(m_native), this);
        }
        /// <summary>
        /// Adds the lxo procedure.
        /// </summary>
        public unsafe  LxoProcedure AddLxoProcedure(ProcedureType type)
        {
            // The managed procedure type is cast to the native one, so their values must match.
            return LxoProcedure.Create(PInvoke.MaterialMapLayerAddLxoProcedure(m_native, (DPLib.LxoProcedure.ProcedureType)type), this);
        }
        /// <summary>
        /// Clears the lxo procedure.
        /// </summary>
        public unsafe  void ClearLxoProcedure()
        {
            // Wrappers obtained earlier from GetLxoProcedure or AddLxoProcedure may then refer to
            // freed native data.
            PInvoke.MaterialMapLayerClearLxoProcedure(m_native);
        }
        /// <summary>
        /// Clears the texture replicator.
        /// </summary>
        public unsafe  void ClearTextureReplicator()
        {
            // Any TextureReplicator wrapper obtained for this layer may refer to freed native data
            // after this call.
            PInvoke.MaterialMapLayerClearTextureReplicator(m_native);
        }
    }
} /* namespace Bentley.DgnPlatformNET */
