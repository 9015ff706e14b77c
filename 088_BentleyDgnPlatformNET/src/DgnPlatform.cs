namespace Bentley.DgnPlatformNET
{
using StatusHandler = Bentley.GeometryNET.StatusHandler;
using Native = Bentley.DgnPlatform;

/// <summary>
/// A symbol that is drawn on the element at each display element.
/// </summary>
public unsafe class LsCacheSymbolComponent : LsCacheComponent
    {
    /// <summary>
    /// The container is held so the owning managed object stays reachable while this wrapper points
    /// into its native data.
    /// </summary>
    internal LsCacheSymbolComponent (Native.LsCacheSymbolComponent* peer, object container) : base ((Native.LsCacheComponent*)peer, container)
        {
        }

    /// <summary>
    /// The cast is valid only because the constructor receives a native symbol component and stores
    /// it through the base class.
    /// </summary>
    internal Native.LsCacheSymbolComponent* GetNativeLsCacheSymbolComponentP () { return (Native.LsCacheSymbolComponent*) m_native; }

    /// <summary>Returns true if the symbol component is a V7 symbol.</summary>
    public bool IsV7 { get { return NativeMethods.IsV7 (GetNativeLsCacheSymbolComponentP ()); } }

    /// <summary>
    /// Gets/Sets the stored unit scale of the cell stored in this component.
    /// </summary>
    public double StoredUnitScale
        {
        // Reads and writes go straight to the native component; nothing is cached on the managed
        // side, so changes made natively show up at once.
        get { return NativeMethods.GetStoredUnitScale (GetNativeLsCacheSymbolComponentP ()); }
        set { NativeMethods.SetStoredUnitScale (GetNativeLsCacheSymbolComponentP (), value); }
        }

    /// <summary>
    /// Gets the unit scale of the cell stored in this component.
    /// </summary>
    public double UnitScale { get { return NativeMethods.GetUnitScale (GetNativeLsCacheSymbolComponentP ()); } }

    /// <summary>
    /// Gets/Sets unit-scaling flag.
    /// </summary>
    public bool IsNoScale
        {
        get { return NativeMethods.GetNoScale (GetNativeLsCacheSymbolComponentP ()); }
        set { NativeMethods.SetNoScale (GetNativeLsCacheSymbolComponentP (), value); }
        }

    /// <summary>
    /// Returns true if the cell component is 3D.
    /// </summary>
    public bool Is3d { get { return NativeMethods.Is3d (GetNativeLsCacheSymbolComponentP ()); } }
    }//LsCacheSymbolComponent

/// <summary>
/// A reference to a symbol that is drawn at each line style display element.
/// </summary>
public unsafe class LsCacheSymbolReference
    {
    /// <summary>
    /// Points into native memory owned by the point component; this class never frees it.
    /// </summary>
    private Native.LsCacheSymbolReference* m_native;
    /// <summary>
    /// Keeps the owning point component reachable so the native reference outlives no managed
    /// owner.
    /// </summary>
    private LsCachePointComponent m_container;

    /// <summary>
    /// Created only by the point component's symbol accessors, which pass themselves as the
    /// container.
    /// </summary>
    internal LsCacheSymbolReference (Native.LsCacheSymbolReference* peer, LsCachePointComponent container)
        {
        m_native = peer;
        m_container = container;
        }

        /// <summary>
        /// Exposes the raw pointer so the point component can hand it back to native delete calls.
        /// </summary>
        public Native.LsCacheSymbolReference* GetNativeP () { return m_native; }

        public bool NoPartial
            {
            get {return NativeMethods.GetNoPartial (m_native);}
            set {NativeMethods.SetNoPartial (m_native, value);}
            }

        public bool ClipPartial
            {
            get {return NativeMethods.GetClipPartial (m_native);}
            set {NativeMethods.SetClipPartial (m_native, value);}
            }

        public bool Stretchable
            {
            get {return NativeMethods.GetStretchable (m_native);}
            set {NativeMethods.SetStretchable (m_native, value);}
            }

        public bool Project
            {
            get {return NativeMethods.GetProject (m_native);}
            set {NativeMethods.SetProject (m_native, value);}
            }

        public bool UseElementColor
            {
            get {return NativeMethods.GetUseElementColor (m_native);}
            set {NativeMethods.SetUseElementColor (m_native, value);}
            }

        public bool UseElementWeight
            {
            get {return NativeMethods.GetUseElementWeight (m_native);}
            set {NativeMethods.SetUseElementWeight (m_native, value);}
            }

        public StrokeJustification Justification
            {
            // The managed and native justification enums are cast by value, so their numeric
            // members must stay in step.
            get {return (StrokeJustification)NativeMethods.GetJustification (m_native);}
            set {NativeMethods.SetJustification (m_native, (Native.LsCacheSymbolReference.StrokeJustification)value);}
            }

        public double XOffset
            {
            get {return NativeMethods.GetXOffset (m_native);}
            set {NativeMethods.SetXOffset (m_native, value);}
            }

        public double YOffset
            {
            get {return NativeMethods.GetYOffset (m_native);}
            set {NativeMethods.SetYOffset (m_native, value);}
            }

        public double Angle
            {
            get {return NativeMethods.GetAngle (m_native);}
            set {NativeMethods.SetAngle (m_native, value);}
            }

        /// <summary>
        /// Ties this symbol to a stroke of the point component's stroke pattern by its number.
        /// </summary>
        public int StrokeNumber
            {
            get {return NativeMethods.GetStrokeNumber (m_native);}
            set {NativeMethods.SetStrokeNumber (m_native, value);}
            }

        public RotationMode RotationMode
            {
            // Cast by value between managed and native enums; keep their numbers matching.
            get {return (RotationMode)NativeMethods.GetRotationMode (m_native);}
            set {NativeMethods.SetRotationMode (m_native, (Native.LsCacheSymbolReference.RotationMode)value);}
            }

        public VertexMask VertexMask
            {
            // VertexMask is a flag set, so combined values such as Any pass through the cast
            // unchanged.
            get {return (VertexMask)NativeMethods.GetVertexMask (m_native);}
            set {NativeMethods.SetVertexMask (m_native, (Native.LsCacheSymbolReference.VertexMask)value);}
            }

        public LsCacheSymbolComponent GetSymbolComponent ()
            {
            // This reference is passed as the container, so the returned symbol wrapper keeps this
            // reference reachable.
            LsCacheSymbolComponent managedValue = Convert.LsCacheSymbolComponentToManaged (NativeMethods.GetSymbolComponent (m_native), this);
            return managedValue;
            }

        public void SetSymbolComponent (LsCacheSymbolComponent symbolComponent)
            {
            // Rejects null before the pointer is read, since a null wrapper has no native pointer
            // to pass.
            StatusHandler.VerifyNotNull (symbolComponent, "symbol");
            Native.LsCacheSymbolComponent* native_symbolComponent = symbolComponent.GetNativeLsCacheSymbolComponentP ();

            NativeMethods.SetSymbolComponent (m_native, native_symbolComponent);
            // Keeps the argument alive until the native call has returned, so it cannot be
            // collected while its pointer is in use.
            System.GC.KeepAlive (symbolComponent);
            }

    } // LsCacheSymbolReference

/// <summary>
/// A line style component that is composed of other components placed at offsets.
/// </summary>
public unsafe class LsCacheCompoundComponent : LsCacheComponent
    {
    /// <summary>
    /// The container keeps whatever object handed out this component reachable for as long as the
    /// wrapper lives.
    /// </summary>
    internal LsCacheCompoundComponent (Native.LsCacheCompoundComponent* peer, object container) : base ((Native.LsCacheComponent*)peer, container)
        {
        }

    internal Native.LsCacheCompoundComponent* GetNativeLsCacheCompoundComponentP () { return (Native.LsCacheCompoundComponent*) m_native; }

        public uint GetNumberComponents ()
            {
            // The native count is cast to uint; valid indexes for GetComponent and
            // GetOffsetToComponent run from zero to this count minus one.
            return (uint) NativeMethods.GetNumberComponents (GetNativeLsCacheCompoundComponentP ());
            }

        public LsCacheComponent GetComponent (uint index)
            {
            // Passes this compound as the container so child wrappers keep it alive.
            LsCacheComponent managedValue = Convert.LsCacheComponentToManaged (NativeMethods.GetComponent (GetNativeLsCacheCompoundComponentP (), index), this);
            return managedValue;
            }

        public double GetOffsetToComponent (uint index)
            {
            return NativeMethods.GetOffsetToComponent (GetNativeLsCacheCompoundComponentP (), index);
            }

        public void AppendComponent (LsCacheComponent component, double offset)
            {
            StatusHandler.VerifyNotNull (component, "component");
            // Reads the base-class pointer directly, so any component type can be appended.
            Native.LsCacheComponent* native_component = component.m_native;

            // A failing native status is turned into an exception by the status handler instead of
            // being returned.
            StatusHandler.HandleStatus (NativeMethods.AppendComponent (GetNativeLsCacheCompoundComponentP (), native_component, offset));
            // Holds the component until the native append has finished with its pointer.
            System.GC.KeepAlive (component);
            }

    } // LsCacheCompoundComponent

/// <summary>
/// An instance of a linestyle Stroke
/// </summary>
public unsafe class LsCacheStroke
{
    /// <summary>
    /// Points into memory owned by the stroke pattern that returned it.
    /// </summary>
    private Native.LsCacheStroke* m_native;
    // Container needed to KeepAlive reference to ManagedSymbol for which we've returned this native struct.
    private object m_container;

    /// <summary>
    /// The container is the stroke pattern, kept reachable so this pointer stays valid.
    /// </summary>
    internal LsCacheStroke (Native.LsCacheStroke* peer, object container)
        {m_native = peer; m_container = container;}

    public Native.LsCacheStroke* GetNativeP () { return m_native; }

    /// <summary>The CapMode enumerates the options for the end of a stroke.</summary>
    public enum CapMode
    {
        Closed = 0,                    //!< Closed mode.  Such strokes can't "chain"; a closed stroke separates strokes.
        Open = 1,                      //!< Open mode.  During length-sum calculations, open strokes can "chain" with adjacent open and extended strokes.
        Extended = 2,                  //!< Extended mode.  Same as open mode except that the stroke extends beyond primary length up to secondary length.
        Hexagon = 3,                   //!< Hexagonal caps mode.  Strokes bound by these caps can't be "chained"; they separate chainable segments.
        Octagon = 4,                   //!< Octagonal caps mode.  Strokes bound by these caps also separate chainable segments.
        Decagon = 5,                   //!< Decagonal caps mode.  Strokes bound by these caps also separate chainable segments.
        Arc = 30,                      //!< Arc caps mode.  Such caps help create half-round sections of line styles. Strokes bound by these caps also separate chainable segments.
    }

    /// <summary>The WidthMode enumerates the supported interpolations of widths along a stroke.</summary>
    public enum WidthMode
    {
        None = 0,                      //!< No interpolation of end width.  No width scaling in any case.
        Left = 1,                      //!< End width is interpolated only on the left side.
        Right = 2,                     //!< End width is interpolated only on the right side.
        Full = 3,                      //!< End width is interpolated on both sides.
    }

        public bool IsDash
        {
            get {return NativeMethods.IsDash (m_native);}
            set {NativeMethods.SetIsDash (m_native, value);}
        }

        public bool IsStretchable
        {
            get {return NativeMethods.IsStretchable (m_native);}
            set {NativeMethods.SetIsStretchable (m_native, value);}
        }

        public bool IsRigid
        {
            get {return NativeMethods.IsRigid (m_native);}
            set {NativeMethods.SetIsRigid (m_native, value);}
        }

        public double Length
        {
            get {return NativeMethods.GetLength (m_native);}
        }

        public double StartWidth
        {
            get {return NativeMethods.GetStartWidth (m_native);}
        }

        public double EndWidth
        {
            get {return NativeMethods.GetEndWidth (m_native);}
        }

        /// <summary>
        /// Cast by value from the native cap mode; the managed numbers, Arc = 30 included, must
        /// match the native ones.
        /// </summary>
        public CapMode GetCapMode ()
        {
        return (CapMode) NativeMethods.GetCapMode (m_native);
        }
    public WidthMode GetWidthMode ()
        {
        return (WidthMode) NativeMethods.GetWidthMode (m_native);
        }
} // LsCacheStroke

/// <summary>
/// The StrokePatternComponent represents a collection of linestyle strokes.
/// </summary>
public unsafe class LsCacheStrokePatternComponent : LsCacheComponent
{
    /// <summary>
    /// The container keeps the object that returned this component reachable.
    /// </summary>
    internal LsCacheStrokePatternComponent (Native.LsCacheStrokePatternComponent* peer, object container) : base ((Native.LsCacheComponent*)peer, container)
    {
    }

    internal Native.LsCacheStrokePatternComponent* GetNativeLsCacheStrokePatternComponentP () { return (Native.LsCacheStrokePatternComponent*) m_native;}

    public bool HasIterationLimit
        {
        get {return NativeMethods.HasIterationLimit (GetNativeLsCacheStrokePatternComponentP ());}
        }//HasIterationLimit

    public int IterationLimit
        {
        // Has effect only when HasIterationLimit is true; SetIterationMode switches the limit on
        // or off.
        get {return NativeMethods.GetIterationLimit (GetNativeLsCacheStrokePatternComponentP ());}
        set {NativeMethods.SetIterationLimit (GetNativeLsCacheStrokePatternComponentP (), value);}
        }//IterationLimit

    public double DistancePhase
        {
        get {return NativeMethods.GetDistancePhase (GetNativeLsCacheStrokePatternComponentP ());}
        set {NativeMethods.SetDistancePhase (GetNativeLsCacheStrokePatternComponentP (), value);}
        }//DistancePhase

    public double FractionPhase
        {
        get {return NativeMethods.GetFractionPhase (GetNativeLsCacheStrokePatternComponentP ());}
        set {NativeMethods.SetFractionPhase (GetNativeLsCacheStrokePatternComponentP (), value);}
        }//FractionPhase

    public bool IsSingleSegment
        {
        get {return NativeMethods.IsSingleSegment (GetNativeLsCacheStrokePatternComponentP ());}
        }//IsSingleSegment

    public uint GetNumberStrokes ()
        {
        // The native count is cast to uint; valid stroke indexes run from zero to this count minus
        // one.
        uint back = (uint) NativeMethods.GetNumberStrokes (GetNativeLsCacheStrokePatternComponentP ());
        return back;
        }//GetNumberStrokes

    public LsCacheStroke GetStroke (uint index)
        {
        // The stroke wrapper holds this pattern as its container so the stroke pointer stays
        // usable.
        LsCacheStroke managedValue = Convert.LsCacheStrokeToManaged (NativeMethods.GetStroke (GetNativeLsCacheStrokePatternComponentP (), index), this);
            return managedValue;
        }//GetStroke

    /// <summary>Appends a stroke to the end of pattern</summary>
        /// <param name="length">Length along the path of the stroke.  It is assumed that this is a primary (nominal) length.</param>
        /// <param name="startWidth">Starting width of the stroke.  If the starting width is zero, the stroke is treated as a gap.</param>
        /// <param name="endWidth">Ending width of the stroke.</param>
        /// <param name="widthMode">Width mode of the stroke.</param>
        /// <param name="capMode">Cap mode of the stroke.</param>
    public LsCacheStroke AppendStroke (double length, double startWidth, double endWidth, LsCacheStroke.WidthMode widthMode, LsCacheStroke.CapMode capMode)
        {
        // Managed width and cap modes are cast by value to the native enums; the returned stroke
        // is kept alive by this pattern.
        LsCacheStroke managedValue = Convert.LsCacheStrokeToManaged (NativeMethods.AppendStroke (GetNativeLsCacheStrokePatternComponentP (), length, startWidth, endWidth, (Native.LsCacheStroke.WidthMode)widthMode, (Native.LsCacheStroke.CapMode)capMode), this);
            return managedValue;
        }//AppendStroke

    public LsCacheStrokePatternComponent.PhaseMode GetPhaseMode ()
        {
        return (LsCacheStrokePatternComponent.PhaseMode) NativeMethods.GetPhaseMode (GetNativeLsCacheStrokePatternComponentP ());
        }//GetPhaseMode

    /// <summary>
    /// Returns the native result unchanged instead of sending it through the status handler.
    /// </summary>
    public bool SetIterationMode (bool limited) {return NativeMethods.SetIterationMode (GetNativeLsCacheStrokePatternComponentP (), limited);}

    //! Specifies whether a mixture of segment and line strokes is supported.
    //! @param segmentMode When true, only segment strokes are accepted; while false accepts all strokes.
    public void SetSegmentMode (bool segmentMode) { NativeMethods.SetSegmentMode (GetNativeLsCacheStrokePatternComponentP (), segmentMode);}

    // Phase Mode determines the phase behavior when chaining strokes
    // in this collection to strokes in another collection.
    public void SetPhaseMode (LsCacheStrokePatternComponent.PhaseMode mode) { NativeMethods.SetPhaseMode (GetNativeLsCacheStrokePatternComponentP (), (Native.LsCacheStrokePatternComponent.PhaseMode)mode);}
    /// <summary>
    /// Shortcut for switching the phase mode to Center.
    /// </summary>
    public void SetCenterPhaseMode () {NativeMethods.SetCenterPhaseMode (GetNativeLsCacheStrokePatternComponentP ());}

    /// <summary>
    /// An enumerator specifying where the start of the pattern is established.
    /// </summary>
    public enum PhaseMode
    {
        Fixed = 0,                    //!< Use a fixed distance from the start of the drawn element (in meters).
        Fraction = 1,                 //!< Use a fixed fraction ([0.0, 1.0]) of the length of the drawn element.
        Center = 2,                   //!< Starts at center of the drawn element.
    }

} // LsCacheStrokePatternComponent

/// <summary>
/// The PointComponent is a line style's definition that is mainly composed of point symbols.
/// </summary>
public unsafe class LsCachePointComponent : LsCacheComponent
    {
    /// <summary>
    /// The container keeps the object that returned this component reachable.
    /// </summary>
    internal LsCachePointComponent (Native.LsCachePointComponent* peer, object container) : base ((Native.LsCacheComponent*)peer, container)
        {
        }

    internal Native.LsCachePointComponent* GetNativeLsCachePointComponentP () {return (Native.LsCachePointComponent*)m_native;}

        public uint GetNumberSymbols ()
            {
            return (uint) NativeMethods.GetNumberSymbols (GetNativeLsCachePointComponentP ());
            }

        public LsCacheSymbolReference GetSymbol (uint arrayIndex)
            {
            // Every symbol reference returned here holds this point component as its container.
            LsCacheSymbolReference managedValue = Convert.LsCacheSymbolReferenceToManaged (NativeMethods.GetSymbol (GetNativeLsCachePointComponentP (), arrayIndex), this);
                return managedValue;
            }

        /// <summary>
        /// The stroke number matches the StrokeNumber stored on each symbol reference.
        /// </summary>
        public LsCacheSymbolReference GetSymbolForStroke (int strokeNumber)
            {
            LsCacheSymbolReference managedValue = Convert.LsCacheSymbolReferenceToManaged (NativeMethods.GetSymbolForStroke (GetNativeLsCachePointComponentP (), strokeNumber), this);
                return managedValue;
            }

        public LsCacheSymbolReference GetSymbolForVertex (VertexMask vertexMask)
            {
            // The managed mask is cast by value to the native mask; its bit values must stay
            // matching.
            LsCacheSymbolReference managedValue = Convert.LsCacheSymbolReferenceToManaged (NativeMethods.GetSymbolForVertex (GetNativeLsCachePointComponentP (), (Native.LsCacheSymbolReference.VertexMask)vertexMask), this);
                return managedValue;
            }

        public LsCacheStrokePatternComponent GetStrokeComponent ()
            {
            LsCacheStrokePatternComponent managedValue = Convert.LsCacheStrokePatternComponentToManaged (NativeMethods.GetStrokeComponent (GetNativeLsCachePointComponentP ()), this);
                return managedValue;
            }

        public void SetStrokeComponent (LsCacheStrokePatternComponent newStrokeComponent)
            {
            StatusHandler.VerifyNotNull (newStrokeComponent, "newStrokeComponent");
            // The pointer is cast down from the base class; the argument's static type makes sure
            // it is a stroke pattern.
            Native.LsCacheStrokePatternComponent* native_newStrokeComponent = (Native.LsCacheStrokePatternComponent*)newStrokeComponent.m_native;

            // The pattern wrapper is held only until this call returns; it does not become this
            // wrapper's container.
            NativeMethods.SetStrokeComponent (GetNativeLsCachePointComponentP (), native_newStrokeComponent);
            System.GC.KeepAlive (newStrokeComponent);
            }

        public void DeleteSymbolForStroke (LsCacheSymbolReference symbolReference)
            {
            StatusHandler.VerifyNotNull (symbolReference, "symbolReference");
            // Only the native pointer is passed on; the managed reference wrapper stays as it is
            // after the native delete.
            NativeMethods.DeleteSymbolForStroke (GetNativeLsCachePointComponentP (), symbolReference.GetNativeP ());
            System.GC.KeepAlive (symbolReference);
            }

        public LsCacheSymbolReference AppendSymbolForStroke (LsCacheSymbolComponent symbol, double xOffset, double yOffset, double radians, int strokeNo)
            {
            StatusHandler.VerifyNotNull (symbol, "symbol");
            // Read from the base-class field and cast down; the argument type makes sure it is a
            // symbol component.
            Native.LsCacheSymbolComponent* native_symbol = (Native.LsCacheSymbolComponent*)symbol.m_native;
            // xOffset and yOffset place the symbol relative to the stroke, and radians gives its
            // rotation.
            LsCacheSymbolReference managedValue = Convert.LsCacheSymbolReferenceToManaged (NativeMethods.AppendSymbolForStroke (GetNativeLsCachePointComponentP (), native_symbol, xOffset, yOffset, radians, strokeNo), this);
            System.GC.KeepAlive (symbol);
                return managedValue;
            }
    } // LsCachePointComponent

/// <summary>
/// The LsCacheInternalComponent represents a line style that is predefined and built into the
/// software for use with hardware devices.
/// </summary>
public unsafe class LsCacheInternalComponent : LsCacheComponent
    {
    internal LsCacheInternalComponent (Native.LsCacheInternalComponent* peer, object container) : base ((Native.LsCacheComponent*)peer, container)
        {
        }

    internal Native.LsCacheInternalComponent* GetNativeLsCacheInternalComponentP () { return (Native.LsCacheInternalComponent*) m_native; }

        public uint HardwareStyle
            {
            get
                {
                // Read-only; the internal component's native values are never written through this
                // wrapper.
                return NativeMethods.GetHardwareStyle (GetNativeLsCacheInternalComponentP ());
                }
            }

        public bool IsHardwareStyle
            {
            get
                {
                return NativeMethods.IsHardwareStyle (GetNativeLsCacheInternalComponentP ());
                }
            }

        public uint LineCode
            {
            get
                {
                return NativeMethods.GetLineCode (GetNativeLsCacheInternalComponentP ());
                }
            }
    } // LsCacheInternalComponent

}
