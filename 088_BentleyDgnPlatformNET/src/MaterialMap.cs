/*
 * Wraps native material data in managed classes: texture maps and their layer lists, map lists,
 * fur settings, and shaders with their list. Each class holds a raw native pointer plus a managed
 * reference to the object that created it. Property accessors forward straight to native getter
 * and setter calls, converting enums by integer value and points or strings through Convert.
 * Collections create enumerators that advance with MoveNextInternal, cache the item from GetMember
 * and release iteration state with FreeImpl. GetMaterial calls climb the container chain (layer
 * collection to map, collection or fur to settings), so each wrapper is built with its parent,
 * which it keeps reachable.
 */
using StatusHandler = Bentley.GeometryNET.StatusHandler;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using BD = Bentley.DgnPlatform;
using BG = Bentley.GeometryNET;
using BL = Bentley.Logging;

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// Material map attributes
/// </summary>
public partial class MaterialMap : IDisposable
    {
    /// <summary>
    /// Native map this wrapper reads and writes; every property, Equals, Copy and GetLayers pass it
    /// directly to native calls, so it must stay valid for the wrapper's whole lifetime.
    /// </summary>
    private unsafe BD.MaterialMap*      m_native;
    private unsafe ReleaseMarshaller*   m_marshaller;
    private object                      m_container; // In order to keep the container from being Finalized/Disposed while this object exists.

    /// <summary>
    /// Get the native map.
    /// </summary>
    public unsafe BD.MaterialMap* GetNativeP() { return m_native;}

    /// <summary>
    /// Type of texture map
    /// </summary>
    public enum MapType : int
        {
        /// <summary>
        /// Values are numbered from zero in declaration order, and Type, LinkType and DeleteMap
        /// convert them to and from the native map type by integer value only; Diffuse is 8, for
        /// example, so inserting or reordering a member would shift every later value onto a
        /// different native map type.
        /// </summary>
        None = 0,
        Pattern,
        Bump,
        Specular,
        Reflect,
        Transparency,
        Translucency,
        Finish,
        Diffuse,
        GlowAmount,
        ClearcoatAmount,
        AnisotropicDirection,
        SpecularColor,
        TransparentColor,
        TranslucencyColor,
        Displacement,
        Normal,
        FurLength,
        FurDensity,
        FurJitter,
        FurFlex,
        FurClumps,
        FurDirection,
        FurVector,
        FurBump,
        FurCurls,
        GlowColor,
        ReflectColor,
        RefractionRoughness,
        SpecularFresnel,
        Geometry
        };

    /// <summary>
    /// Type of map
    /// </summary>
    public unsafe MapType Type              { get { return (MapType) getMapType (m_native); }}

    /// <summary>
    /// Type of map to which to link
    /// </summary>
    public unsafe MapType LinkType          { get { return (MapType) getLinkageType (m_native); }
                                              // The setter casts the managed value to the native
                                              // enum by its number, so no range check happens here
                                              // and any integer stored in a MapType reaches the
                                              // native call unchanged.
                                              set { setLinkageType (m_native, (BD.MaterialMap.MapType) value); }}

    /// <summary>
    /// Whether use of this map is enabled 
    /// </summary>
    public unsafe bool IsEnabled            { [return: MarshalAs(UnmanagedType.U1)] get { return isEnabled (m_native); }
                                              // The U1 marshalling on both accessors carries the
                                              // flag as a one-byte boolean across the native
                                              // boundary.
                                              [param: MarshalAs(UnmanagedType.U1)] set { setEnable (m_native, value); }}

    /// <summary>
    /// Map's strength
    /// </summary>
    public unsafe double Value              { get { return getValue (m_native); }
                                              // Getter and setter pass the strength straight
                                              // through; no clamping or validation happens in
                                              // managed code.
                                              set { setValue (m_native, value); }}

    /// <summary>
    /// Texture projection offset.
    /// </summary>
    public unsafe BG.DPoint3d ProjectionOffset     { get { return Convert.DPoint3dToManaged( getProjectionOffset (m_native)); }
                                                     // The setter splits the point into X, Y and Z for
                                                     // the native call, and the getter converts the
                                                     // native point back through
                                                     // Convert.DPoint3dToManaged, so reading then writing
                                                     // round-trips all three components.
                                                     set { setProjectionOffset (m_native, value.X, value.Y, value.Z); }}

    /// <summary>
    /// Texture projection angles.
    /// </summary>
    public unsafe BG.DPoint3d ProjectionRotation   { get { return Convert.DPoint3dToManaged( getProjectionRotation (m_native)); }
                                                     // Same split-and-convert pattern as
                                                     // ProjectionOffset, sending the three rotation
                                                     // components separately.
                                                     set { setProjectionRotation (m_native, value.X, value.Y, value.Z); }}

    /// <summary>
    /// Texture projection scaling.
    /// </summary>
    public unsafe BG.DPoint3d ProjectionScale      { get { return Convert.DPoint3dToManaged( getProjectionScale (m_native)); }
                                                     // Same pattern again for scale; a zero component is
                                                     // passed through as is, since nothing here checks
                                                     // it.
                                                     set { setProjectionScale (m_native, value.X, value.Y, value.Z); }}

    /// <summary>
    /// Initialize all members to same values as would have been set by default constructor.
    /// </summary>
    public unsafe void InitDefaults () {  initDefaults (m_native); }

    /// <summary>
    /// Whether this object contains the same properties as another.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Equals (MaterialMap other)
        {
        // A null argument yields false rather than throwing, which differs from
        // MaterialShader.Equals, which rejects null.
        if (null == other)
            return false;

        // Reference equality returns before any native call, so comparing a map with itself never
        // reaches native code.
        if (other == this)
            return true;

        // Compares native properties; GC.KeepAlive keeps the other wrapper reachable until the
        // native comparison returns, so it cannot be finalized while its pointer is still in use.
        bool     __result = equals (m_native, other.m_native); GC.KeepAlive (other); return __result;
        }

    /// <summary>
    /// Copy members from another material map.
    /// </summary>
    public unsafe void Copy (MaterialMap source)
        {
        // A null source throws through StatusHandler, reporting the parameter name "source",
        // before its native pointer is read.
        StatusHandler.VerifyNotNull (source, "source");
        // The copy runs from source into this map; KeepAlive holds source reachable until the
        // native copy finishes.
        copy (m_native, source.m_native); GC.KeepAlive (source);
        }

    /// <summary>
    /// Get a collection of the map layers
    /// </summary>
    public unsafe MaterialMapLayerCollection GetLayers ()
        {
        // Each call creates a new collection wrapper around the native layer list with this map as
        // its container, so while the layers are in use the collection keeps this map, and through
        // m_container the map's own owner, reachable.
        return new MaterialMapLayerCollection (getMapLayers(m_native), this);
        }

    /// <summary>
    /// Get the material that owns this map.
    /// </summary>
    public unsafe Material GetMaterial ()
        {
        // Builds a fresh Material wrapper from the native owner on every call, so two calls return
        // different managed objects even for the same native material.
        return new Material (getMaterial(m_native));
        }
    /// <summary>
    /// Releases held ecn resource.
    /// </summary>
[HandleProcessCorruptedStateExceptions]
protected virtual void Dispose(
    [MarshalAs(UnmanagedType.U1)]
    bool    disposing
    )
    {
    // The flag separates the explicit Dispose path, which runs dispose, from the finalizer path,
    // which runs finalize; in the standard .NET pattern other managed objects may already be
    // finalized when the finalizer runs.
    if (disposing)
        {
        dispose();
        }
    else
        {
        finalize();
        }
    }
public void Dispose()
    {
    // The explicit release runs first, then SuppressFinalize removes this object from the
    // finalization queue so the finalizer does not also run finalize afterwards.
    Dispose(true);
    GC.SuppressFinalize (this);
    }
/// <summary>
/// Runs only when Dispose was never called, and routes to the finalize branch.
/// </summary>
~MaterialMap()
    {
    Dispose(false);
    }
}
    public partial class MaterialMapLayerEnumerator : IEnumerator<MaterialMapLayer>
    {
        /// <summary>
        /// Native collection being enumerated; m_container keeps its collection wrapper reachable
        /// for as long as this enumerator exists.
        /// </summary>
        private unsafe Bentley.DgnPlatform.MaterialMapLayerCollection* m_native;
        private MaterialMapLayerCollection m_container;
        /// <summary>
        /// Native iteration state; Reset and both Dispose paths hand it to FreeImpl.
        /// </summary>
        private unsafe MatMapLayerEnumeratorImpl* m_impl;
        /// <summary>
        /// Result of GetMember cached after each MoveNext; Current returns this field without
        /// calling native code.
        /// </summary>
        private MaterialMapLayer m_currentMember;
private void SetCurrentMember() { m_currentMember = GetMember(); }
/// <summary>
/// Stores only the collection pointer and its wrapper; m_impl and m_currentMember keep their
/// default values until MoveNext runs.
/// </summary>
internal unsafe MaterialMapLayerEnumerator(BD.MaterialMapLayerCollection* collection, MaterialMapLayerCollection container) { m_native = collection; m_container = container;}
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool MoveNext ()
    {
    // The native step runs first and SetCurrentMember runs afterwards regardless of the result, so
    // Current is refreshed even on the call that returns false.
    bool  __result = MoveNextInternal();
    SetCurrentMember();
    return __result;
    }
public virtual void Reset ()
    {
    // Clearing the cache makes Current read null until the next MoveNext.
    m_currentMember = null;
    // Releases the native iteration state held in m_impl.
    FreeImpl();
    }
    /// <summary>
    /// The non-generic Current returns the same cached field as the typed Current.
    /// </summary>
    object System.Collections.IEnumerator.Current { get { return m_currentMember;}}
public virtual MaterialMapLayer Current { get { return m_currentMember;}}/// <summary>
/// Releases held ecn resource.
/// </summary>
[HandleProcessCorruptedStateExceptions]
protected virtual void Dispose(
    [MarshalAs(UnmanagedType.U1)]
    bool    disposing
    )
    {
    // Both branches call FreeImpl, so native iteration state is released the same way whether
    // disposal is explicit or comes from the finalizer.
    if (disposing)
        {
        FreeImpl();
        }
    else
        {
        FreeImpl();
        }
    }
/// <summary>
/// Explicit disposal followed by SuppressFinalize, so FreeImpl is not reached a second time through
/// the finalizer.
/// </summary>
public void Dispose()
    {
    Dispose(true);
    GC.SuppressFinalize (this);
    }
~MaterialMapLayerEnumerator()
    {
    Dispose(false);
    }
}
    public partial class MaterialMapLayerCollection : IEnumerable<MaterialMapLayer>
    {
    /// <summary>
    /// Native layer list of a map; the wrapper keeps that MaterialMap in m_container so the map
    /// stays reachable while layers are used.
    /// </summary>
    private unsafe BD.MaterialMapLayerCollection* m_native;
    private MaterialMap                         m_container;
/// <summary>
/// Called by MaterialMap.GetLayers, which passes itself as container.
/// </summary>
internal unsafe MaterialMapLayerCollection (Bentley.DgnPlatform.MaterialMapLayerCollection* peer, MaterialMap container) { m_native = peer; m_container = container;}
public unsafe void InitDefaults ()
    {
    initDefaults (m_native);
    }
[return: MarshalAs(UnmanagedType.U1)]
public unsafe bool Equals (
    MaterialMapLayerCollection other
    )
    {
    // Same shortcuts as MaterialMap.Equals: null gives false, and the same reference gives true
    // without a native call.
    if (null == other)
        return false;

    if (other == this)
        return true;

    // KeepAlive holds the other wrapper reachable until the native comparison returns.
    bool     __result = equals (m_native, other.m_native); GC.KeepAlive (other); return __result;
    }
public unsafe void Copy (
    MaterialMapLayerCollection source
    )
    {
    // Rejects a null source through StatusHandler before reading its pointer; the native copy then
    // runs from source into this collection.
    StatusHandler.VerifyNotNull (source, "source");
    copy (m_native, source.m_native); GC.KeepAlive (source);
    }
/// <summary>
/// Non-generic enumeration routes through this virtual method to the typed GetEnumerator, so a
/// subclass that overrides GetEnumerator changes both forms.
/// </summary>
public virtual IEnumerator RawGetEnumerator() {return GetEnumerator();}
System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return this.RawGetEnumerator(); }
/// <summary>
/// Each call creates an independent enumerator over the same native list, passing this collection
/// so the enumerator keeps it reachable.
/// </summary>
public virtual unsafe IEnumerator<MaterialMapLayer> GetEnumerator() { return new MaterialMapLayerEnumerator (m_native, this); }
public unsafe int Count { get { return (int) getEnumCount (m_native); }}
public unsafe MaterialMapLayer GetTopLayer ()
    {
    // Each call wraps the native top layer in a new MaterialMapLayer whose container is this
    // collection.
    return new MaterialMapLayer (getTopLayer (m_native), this);
    }
public unsafe MaterialMapLayer AddLayer ()
    {
    // Adds a native layer and wraps it; the wrapper keeps this collection, and through it the map,
    // reachable.
    return new MaterialMapLayer (addLayer (m_native), this);
    }
public unsafe MaterialMapLayer GetLastDataLayer ()
    {
    // Returns a new wrapper on every call, so two returned layers are different managed objects
    // even when they wrap the same native layer.
    return new MaterialMapLayer (getLastDataLayer (m_native), this);
    }
/// <summary>
/// Returns the map given to the constructor rather than a new wrapper, unlike the layer accessors.
/// </summary>
public MaterialMap GetMap () {  return m_container; }
    /// <summary>
    /// Climbs through the map, which builds a new Material wrapper from native data each time.
    /// </summary>
    public Material GetMaterial () { return m_container.GetMaterial(); }
}
    public partial class MaterialMapEnumerator : IEnumerator<MaterialMap>
    {
        /// <summary>
        /// Native map list being enumerated; m_container keeps its collection wrapper reachable
        /// meanwhile.
        /// </summary>
        private unsafe Bentley.DgnPlatform.MaterialMapCollection* m_native;
        private MaterialMapCollection m_container;
        /// <summary>
        /// Native iteration state, released by FreeImpl on Reset and on disposal.
        /// </summary>
        private unsafe MatMapEnumeratorImpl* m_impl;
        private MaterialMap m_currentMember;
private void SetCurrentMember() { m_currentMember = GetMember(); }
internal unsafe MaterialMapEnumerator(BD.MaterialMapCollection* collection, MaterialMapCollection container) { m_native = collection; m_container = container;}
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool MoveNext ()
    {
    // As with layers, Current is refreshed by GetMember after the native step whatever the step
    // returns.
    bool  __result = MoveNextInternal();
    SetCurrentMember();
    return __result;
    }
public virtual void Reset ()
    {
    // Reset clears the cached map so Current reads null, then releases the native iteration state.
    m_currentMember = null;
    FreeImpl();
    }
    object System.Collections.IEnumerator.Current { get { return m_currentMember;}}
public virtual MaterialMap Current { get { return m_currentMember;}}/// <summary>
/// Releases held ecn resource.
/// </summary>
[HandleProcessCorruptedStateExceptions]
protected virtual void Dispose(
    [MarshalAs(UnmanagedType.U1)]
    bool    disposing
    )
    {
    // Both disposal paths free the same native iteration state.
    if (disposing)
        {
        FreeImpl();
        }
    else
        {
        FreeImpl();
        }
    }
public void Dispose()
    {
    Dispose(true);
    // Suppressing finalization after the explicit release keeps FreeImpl from running again in the
    // finalizer.
    GC.SuppressFinalize (this);
    }
~MaterialMapEnumerator()
    {
    Dispose(false);
    }
}
    public partial class MaterialMapCollection : IEnumerable<MaterialMap>
    {
    /// <summary>
    /// Native map list of a material's settings; m_container links back to those settings for
    /// GetMaterial.
    /// </summary>
    private unsafe BD.MaterialMapCollection *m_native;
    private MaterialSettings    m_container;
/// <summary>
/// Exposes the raw pointer within the assembly only.
/// </summary>
internal unsafe BD.MaterialMapCollection* GetNativeP() { return m_native;}
internal unsafe MaterialMapCollection (Bentley.DgnPlatform.MaterialMapCollection* peer, MaterialSettings container) { m_native = peer; m_container = container;}
public unsafe void InitDefaults ()
    {
    initDefaults (m_native);
    }
[return: MarshalAs(UnmanagedType.U1)]
public unsafe bool Equals (
    MaterialMapCollection other
    )
    {
    if (null == other)
        return false;

    if (other == this)
        return true;

    // Null gives false and the same reference gives true before this; KeepAlive keeps the other
    // collection reachable until the native comparison finishes.
    bool     __result = equals (m_native, other.m_native); GC.KeepAlive (other); return __result;
    }
public unsafe void Copy (
    MaterialMapCollection source
    )
    {
    // A null source throws before any native access; otherwise the native copy runs from source
    // into this collection.
    StatusHandler.VerifyNotNull (source, "source");
    copy (m_native, source.m_native); GC.KeepAlive (source);
    }
public virtual IEnumerator RawGetEnumerator() {return GetEnumerator();}
System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return this.RawGetEnumerator(); }
/// <summary>
/// Creates a fresh enumerator bound to this collection on every call.
/// </summary>
public virtual unsafe IEnumerator<MaterialMap> GetEnumerator() { return new MaterialMapEnumerator (m_native, this); }
public unsafe int Count { get { return (int) getEnumCount (m_native); }}
public unsafe void DeleteMap (
    MaterialMap.MapType type
    )
    {
    // The managed type is cast to the native enum by integer value, so the MapType declaration
    // order decides which native map is removed.
    deleteMap (m_native, (BD.MaterialMap.MapType) type);
    }
    /// <summary>
    /// Delegates to the owning MaterialSettings.
    /// </summary>
    public Material GetMaterial () { return m_container.GetMaterial(); }
}
    public partial class MaterialFur
    {
    /// <summary>
    /// Native fur settings read and written by every property of this class; m_container links back
    /// to the owning settings for GetMaterial.
    /// </summary>
    private unsafe BD.MaterialFur               *m_native;
    private MaterialSettings                    m_container;
internal unsafe BD.MaterialFur* GetNativeP() { return m_native;}
    /// <summary>
    /// Like FurGuides and FurBillboard, these values convert to native enums by number: Strips is 0
    /// and Cylinders is 1.
    /// </summary>
    public enum FurType : int
        {
        Strips = 0,
        Cylinders,
        }
    /// <summary>
    /// Numbered 0 through 5 in declaration order; Direction is 2 and Range is 5, for example.
    /// </summary>
    public enum FurGuides : int
        {
        None=0,
        Clump,
        Direction,
        DirectionLength,
        Shape,
        Range,
        }
    /// <summary>
    /// Off takes the implicit value 0, Tree 1 and Leaves 2.
    /// </summary>
    public enum FurBillboard : int
        {
        Off,
        Tree,
        Leaves,
        }
internal unsafe MaterialFur (Bentley.DgnPlatform.MaterialFur* peer, MaterialSettings container) { m_native = peer; m_container = container;}
/// <summary>
/// This and the following double properties forward values unchanged to the native setters; no
/// range check or unit conversion happens in managed code.
/// </summary>
public unsafe double SpacingInMeters { get { return getSpacing (m_native); }
                                               set { setSpacing (m_native, value); }}
public unsafe double LengthInMeters { get { return getLength (m_native); }
                                               set { setLength (m_native, value); }}
public unsafe double WidthScale { get { return getWidthScale (m_native); }
                                               set { setWidthScale (m_native, value); }}
public unsafe double TaperScale { get { return getTaperScale (m_native); }
                                               set { setTaperScale (m_native, value); }}
public unsafe double OffsetInMeters { get { return getOffset (m_native); }
                                               set { setOffset (m_native, value); }}
public unsafe double StripRotation { get { return getStripRotation (m_native); }
                                               set { setStripRotation (m_native, value); }}
public unsafe double GrowthJitter { get { return getGrowthJitter (m_native); }
                                               set { setGrowthJitter (m_native, value); }}
public unsafe double PositionJitter { get { return getPositionJitter (m_native); }
                                               set { setPositionJitter (m_native, value); }}
public unsafe double DirectionJitter { get { return getDirectionJitter (m_native); }
                                               set { setDirectionJitter (m_native, value); }}
public unsafe double SizeJitter { get { return getSizeJitter (m_native); }
                                               set { setSizeJitter (m_native, value); }}
public unsafe double Flex { get { return getFlex (m_native); }
                                               set { setFlex (m_native, value); }}
public unsafe double RootBend { get { return getRootBend (m_native); }
                                               set { setRootBend (m_native, value); }}
public unsafe double Curls { get { return getCurls (m_native); }
                                               set { setCurls (m_native, value); }}
public unsafe double BumpAmplitude { get { return getBumpAmplitude (m_native); }
                                               set { setBumpAmplitude (m_native, value); }}
public unsafe double GuideRangeInMeters { get { return getGuideRange (m_native); }
                                               set { setGuideRange (m_native, value); }}
public unsafe double GuideLengthInMeters { get { return getGuideLength (m_native); }
                                               set { setGuideLength (m_native, value); }}
public unsafe double BlendAmount { get { return getBlendAmount (m_native); }
                                               set { setBlendAmount (m_native, value); }}
public unsafe double BlendAngle { get { return getBlendAngle (m_native); }
                                               set { setBlendAngle (m_native, value); }}
public unsafe double ClumpScale { get { return getClumpScale (m_native); }
                                               set { setClumpScale (m_native, value); }}
public unsafe double ClumpRangeInMeters { get { return getClumpRange (m_native); }
                                               set { setClumpRange (m_native, value); }}
public unsafe double Rate { get { return getRate (m_native); }
                                               set { setRate (m_native, value); }}
/// <summary>
/// Type, Guides and Billboard cast by integer value in both directions, so an out-of-range number
/// passes through without a check.
/// </summary>
public unsafe FurType Type { get { return (FurType) getType (m_native); }
                                               set { setType (m_native, (BD.MaterialFur.FurType) value); }}
public unsafe FurGuides Guides { get { return (FurGuides) getGuides (m_native); }
                                               set { setGuides (m_native, (BD.MaterialFur.FurGuides) value); }}
/// <summary>
/// The unsigned count passes straight through, so negative counts cannot be expressed here.
/// </summary>
public unsafe uint SegmentCount { get { return getSegments (m_native); }
                                               set { setSegments (m_native, value); }}
public unsafe FurBillboard Billboard { get { return (FurBillboard) getBillboard (m_native); }
                                               set { setBillboard (m_native, (BD.MaterialFur.FurBillboard) value); }}
/// <summary>
/// Read-only; the native wide string is converted to a new managed string on every read.
/// </summary>
public unsafe string FurMaterialName { get { return Convert.WStringToManaged ( getFurMaterialName (m_native)); }}
/// <summary>
/// This and the boolean flags after it marshal as one-byte values across the native boundary.
/// </summary>
public unsafe bool UseFrustumCulling { [return: MarshalAs(UnmanagedType.U1)]get { return getDoCull (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setDoCull (m_native, value); }}
public unsafe bool UseAdaptiveSampling { [return: MarshalAs(UnmanagedType.U1)]get { return getDoAdaptiveSampling (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setDoAdaptiveSampling (m_native, value); }}
public unsafe bool RemoveBaseSurface { [return: MarshalAs(UnmanagedType.U1)]get { return getDoRemoveSurface (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setDoRemoveSurface (m_native, value); }}
public unsafe bool UseAutoFading { [return: MarshalAs(UnmanagedType.U1)]get { return getDoAutoFade (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setDoAutoFade (m_native, value); }}
public unsafe bool UseHairShader { [return: MarshalAs(UnmanagedType.U1)]get { return getDoHairShade (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setDoHairShade (m_native, value); }}
public unsafe bool UseFurMaterial { [return: MarshalAs(UnmanagedType.U1)]get { return getDoUseMaterial (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setDoUseMaterial (m_native, value); }}
public unsafe void InitDefaults ()
    {
    initDefaults (m_native);
    }
[return: MarshalAs(UnmanagedType.U1)]
public unsafe bool Equals (
    MaterialFur other
    )
    {
    // Null gives false and the same reference gives true before any native call.
    if (null == other)
        return false;

    if (other == this)
        return true;

    // KeepAlive holds the other fur wrapper reachable until the native comparison returns.
    bool     __result = equals (m_native, other.m_native); GC.KeepAlive (other); return __result;
    }
public unsafe void Copy (
    MaterialFur source
    )
    {
    // A null source throws before its pointer is read; KeepAlive then covers the native copy.
    StatusHandler.VerifyNotNull (source, "source");
    copy (m_native, source.m_native); GC.KeepAlive (source);
    }
    /// <summary>
    /// Resolves the material through the owning settings.
    /// </summary>
    public Material GetMaterial () { return m_container.GetMaterial(); }
    public unsafe PaletteInfo GetFurMaterialPalette ()
        {
        // The returned PaletteInfo is given a null container, so it holds no managed reference
        // back to this fur object or its settings.
        return new PaletteInfo (getFurMaterialPalette (m_native), (object) null);
        }
}
    public partial class MaterialShader
    {
    /// <summary>
    /// Native shader; m_container links to the shader collection that created this wrapper.
    /// </summary>
    private unsafe BD.MaterialShader               *m_native;
    private MaterialShaderCollection                m_container;
    /// <summary>
    /// Values run from Normal at 0 to ColorBurn at 14 in declaration order and convert to the
    /// native enum by number.
    /// </summary>
    public enum BlendMode : int
        {
        Normal=0,
        Add,
        Subtract,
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
        }
    /// <summary>
    /// Default is 0 and MultiMaterial is 1.
    /// </summary>
    public enum ShaderType : int
        {
        Default=0,
        MultiMaterial,
        }
    /// <summary>
    /// None is 0, MonteCarlo 1 and IrradianceCaching 2.
    /// </summary>
    public enum IlluminationType: int
        {
        None,
        MonteCarlo,
        IrradianceCaching,
        }
    /// <summary>
    /// Numbered from FullShading at 0 to Fog at 7.
    /// </summary>
    public enum ShaderEffect: int
        {
        FullShading,
        Diffuse,
        Luminous,
        Reflection,
        Specular,
        SubSurface,
        Transparent,
        Fog,
        }

    internal unsafe BD.MaterialShader* GetNativeP() { return m_native;}
    /// <summary>
    /// Called by MaterialShaderCollection, which passes itself as container.
    /// </summary>
    internal unsafe MaterialShader (Bentley.DgnPlatform.MaterialShader* peer, MaterialShaderCollection container) { m_native = peer; m_container = container;}
    public unsafe bool IsEnabled { [return: MarshalAs(UnmanagedType.U1)]get { return isEnabled (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setEnable (m_native, value); }}
    public unsafe ShaderType Type { get { return (ShaderType) getType (m_native); }
                                   set { setType (m_native, (BD.MaterialShader.ShaderType) value); }}
    public unsafe bool IsInverted { [return: MarshalAs(UnmanagedType.U1)]get { return isInverted (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setIsInverted (m_native, value); }}
    /// <summary>
    /// These visibility flags map to the native camera, GiRay, reflection-ray and refraction-ray
    /// accessors in that order.
    /// </summary>
    public unsafe bool IsVisibleToCamera { [return: MarshalAs(UnmanagedType.U1)]get { return isVisibleFromCamera (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setIsVisibleFromCamera (m_native, value); }}
    public unsafe bool IsVisibleToIndirectRays { [return: MarshalAs(UnmanagedType.U1)]get { return isVisibleFromGiRay (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setIsVisibleFromGiRay (m_native, value); }}
    public unsafe bool IsVisibleToReflectionRays { [return: MarshalAs(UnmanagedType.U1)]get { return isVisibleFromRflRay (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setIsVisibleFromRflRay (m_native, value); }}
    public unsafe bool IsVisibleToRefractionRays { [return: MarshalAs(UnmanagedType.U1)]get { return isVisibleFromRfrRay (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setIsVisibleFromRfrRay (m_native, value); }}
    /// <summary>
    /// Shading rate, the illumination multipliers, saturation and opacity all pass through without
    /// clamping.
    /// </summary>
    public unsafe double ShadingRate { get { return getShadingRate (m_native); }
                                               set { setShadingRate (m_native, value); }}
    public unsafe double DirectIlluminationMultiplier { get { return getDiMultiplier (m_native); }
                                               set { setDiMultiplier (m_native, value); }}
    public unsafe double IndirectIlluminationMultiplier { get { return getGiMultiplier (m_native); }
                                               set { setGiMultiplier (m_native, value); }}
    public unsafe double IndirectIlluminationSaturation { get { return getGiSaturation (m_native); }
                                               set { setGiSaturation (m_native, value); }}
    public unsafe double Opacity { get { return getOpacity (m_native); }
                                               set { setOpacity (m_native, value); }}
    /// <summary>
    /// Cast by integer value, as with the other enum properties.
    /// </summary>
    public unsafe IlluminationType IndirectIlluminationType { get { return (IlluminationType) getGiIlluminationType (m_native); }
                                               set { setGiIlluminationType (m_native, (BD.MaterialShader.IlluminationType) value); }}
    public unsafe ShaderEffect Effect { get { return (ShaderEffect) getShaderEffect (m_native); }
                                               set { setShaderEffect (m_native, (BD.MaterialShader.ShaderEffect) value); }}
    public unsafe bool CastsShadows { [return: MarshalAs(UnmanagedType.U1)]get { return castsShadows (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setCastsShadows (m_native, value); }}
    public unsafe bool ReceivesShadows { [return: MarshalAs(UnmanagedType.U1)]get { return receivesShadows (m_native); }
                                               [param: MarshalAs(UnmanagedType.U1)]set { setReceivesShadows (m_native, value); }}
    public unsafe BlendMode BlendingMode { get { return (BlendMode) getBlendMode (m_native); }
                                               set { setBlendMode (m_native, (BD.MaterialShader.BlendMode) value); }}
    public unsafe void InitDefaults ()
        {
        initDefaults (m_native);
        }
    /// <summary>
    /// Whether this shader has the same properties as another; rhs cannot be null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Equals (
        MaterialShader rhs
        )
        {
        // Unlike the other Equals methods in this document, a null argument throws here instead of
        // returning false, and the reported parameter name is "other".
        StatusHandler.VerifyNotNull (rhs, "other");
        // There is no self-reference shortcut, so comparing a shader with itself still calls
        // native equals.
        return equals (m_native, rhs.m_native);
        }
    /// <summary>
    /// Copy members from another shader; rhs cannot be null.
    /// </summary>
    public unsafe void Copy (
        MaterialShader rhs
        )
        {
        // A null rhs throws with parameter name "source"; KeepAlive then holds rhs until the
        // native copy returns.
        StatusHandler.VerifyNotNull (rhs, "source");
        copy (m_native, rhs.m_native); GC.KeepAlive (rhs);
        }
    /// <summary>
    /// Climbs through the shader collection to its owning settings.
    /// </summary>
    public Material GetMaterial () { return m_container.GetMaterial(); }
}
    public partial class MaterialShaderEnumerator : IEnumerator<MaterialShader>
    {
        /// <summary>
        /// Native shader list being enumerated; m_container keeps its wrapper reachable.
        /// </summary>
        private unsafe Bentley.DgnPlatform.MaterialShaderCollection* m_native;
        private MaterialShaderCollection m_container;
        private unsafe MatShaderEnumeratorImpl* m_impl;
        private MaterialShader m_currentMember;
private void SetCurrentMember() { m_currentMember = GetMember(); }
internal unsafe MaterialShaderEnumerator(BD.MaterialShaderCollection* collection, MaterialShaderCollection container) { m_native = collection; m_container = container;}
[return: MarshalAs(UnmanagedType.U1)]
public virtual bool MoveNext ()
    {
    // The native step runs first, then GetMember refreshes Current whatever the step returned.
    bool  __result = MoveNextInternal();
    SetCurrentMember();
    return __result;
    }
public virtual void Reset ()
    {
    // Current reads null until the next MoveNext, and FreeImpl releases the iteration state.
    m_currentMember = null;
    FreeImpl();
    }
    object System.Collections.IEnumerator.Current { get { return m_currentMember;}}
public virtual MaterialShader Current { get { return m_currentMember;}}/// <summary>
/// Releases held ecn resource.
/// </summary>
[HandleProcessCorruptedStateExceptions]
protected virtual void Dispose(
    [MarshalAs(UnmanagedType.U1)]
    bool    disposing
    )
    {
    // Both disposal paths free the same native iteration state.
    if (disposing)
        {
        FreeImpl();
        }
    else
        {
        FreeImpl();
        }
    }
public void Dispose()
    {
    Dispose(true);
    GC.SuppressFinalize (this);
    }
~MaterialShaderEnumerator()
    {
    Dispose(false);
    }
}
public partial class MaterialShaderCollection : IEnumerable<MaterialShader>
    {
    /// <summary>
    /// Native shader list of a material's settings; m_container links back to those settings for
    /// GetMaterial.
    /// </summary>
    private unsafe BD.MaterialShaderCollection *m_native;
    private MaterialSettings    m_container;
internal unsafe BD.MaterialShaderCollection* GetNativeP() { return m_native;}
internal unsafe MaterialShaderCollection (Bentley.DgnPlatform.MaterialShaderCollection* peer, MaterialSettings container) { m_native = peer; m_container = container;}
public unsafe void InitDefaults ()
    {
    initDefaults (m_native);
    }
public virtual IEnumerator RawGetEnumerator() {return GetEnumerator();}
System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return this.RawGetEnumerator(); }
/// <summary>
/// Creates a fresh enumerator bound to this collection on every call.
/// </summary>
public virtual unsafe IEnumerator<MaterialShader> GetEnumerator() { return new MaterialShaderEnumerator (m_native, this); }
public unsafe int Count { get { return (int) getEnumCount(m_native); }}
/// <summary>
/// Wraps the native top shader in a new MaterialShader on each call, with this collection as
/// container.
/// </summary>
public unsafe MaterialShader GetTopShader () {  return new MaterialShader (getTopShader(m_native), this); }
/// <summary>
/// Adds a native shader and returns a wrapper whose container is this collection, keeping the
/// collection reachable while the shader is used.
/// </summary>
public unsafe MaterialShader AddShader () {  return new MaterialShader (addShader(m_native), this); }
    /// <summary>
    /// Delegates to the owning MaterialSettings.
    /// </summary>
    public Material GetMaterial () { return m_container.GetMaterial(); }
}
}
