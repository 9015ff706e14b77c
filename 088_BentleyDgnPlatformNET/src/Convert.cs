/*
 * Wraps native DgnPlatform display and drawing structures in managed classes. Each class holds a
 * raw native pointer and forwards every property and method to a matching NativeMethods entry
 * point. ViewContext is where most other wrappers come from: its getters return IDrawGeometry,
 * IViewDraw, ElementMatSymbology, OverrideMatSymbology, ElementDisplayParameters and Viewport
 * objects, and most of them pass along the context's own container so the returned wrappers keep
 * the same outer owner reachable. Managed geometry and model arguments are unwrapped to native
 * pointers right before each native call, and GC.KeepAlive keeps the managed argument reachable
 * until that call returns. ElementDisplayParameters is the only disposable wrapper, and its
 * constructor picks a lifetime mode based on whether a container was supplied.
 */
using StatusHandler = Bentley.GeometryNET.StatusHandler;
using Bentley.Exceptions;
using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.EC.Persistence;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Wraps a native LineStyleSymb pointer without owning it and without holding any container
    /// reference, so the native structure must outlive every use of this object. Most properties
    /// are read-only. Scale, OriginWidth and EndWidth have setters, and other changes go through
    /// the Set methods at the end of the class.
    /// </summary>
    public class LineStyleSymbology
        {
        /// <summary>
        /// Raw pointer taken as-is from the constructor and never checked for null, so every member
        /// hands the creator's pointer straight to native code.
        /// </summary>
        unsafe Bentley.DgnPlatform.LineStyleSymb* m_native;
        /// <summary>
        /// Exposes the raw pointer so other wrappers and conversion helpers can pass this structure
        /// back into native calls.
        /// </summary>
        public unsafe Bentley.DgnPlatform.LineStyleSymb* GetNativeP()
            {
            return m_native;
            }
        /// <summary>
        /// Internal, so only this assembly can wrap a pointer; no copy is made, and the wrapper
        /// simply aliases the native structure.
        /// </summary>
        internal unsafe LineStyleSymbology(Bentley.DgnPlatform.LineStyleSymb* peer)
            {
            m_native = peer;
            }
 
        /* -- properties -- */
 
        public unsafe double Scale
            {
            // Each read or write goes to native code at once with no managed cache, so a value set
            // here is seen by every other wrapper around the same pointer.
            get
                { return NativeMethods.LineStyleSymb_GetScale (m_native);}
            set
                { NativeMethods.LineStyleSymb_SetScale (m_native, value);}
            }

        /// <summary>
        /// Read-only here; whether a dash scale is present is reported by the separate HasDashScale
        /// query, which makes its own native call.
        /// </summary>
        public unsafe double DashScale
            {
            get
                { return NativeMethods.LineStyleSymb_GetDashScale (m_native);}
            }

        public unsafe double GapScale
            {
            get
                { return NativeMethods.LineStyleSymb_GetGapScale (m_native);}
            }

        /// <summary>
        /// Maps to the native OrgWidth accessors; together with EndWidth it can be written per end,
        /// while SetWidth below applies one width in a single native call.
        /// </summary>
        public unsafe double OriginWidth
            {
            get
                { return NativeMethods.LineStyleSymb_GetOrgWidth (m_native);}
            set
                { NativeMethods.LineStyleSymb_SetOrgWidth (m_native, value);}
            }

        public unsafe double EndWidth
            {
            get
                { return NativeMethods.LineStyleSymb_GetEndWidth (m_native);}
            set
                { NativeMethods.LineStyleSymb_SetEndWidth (m_native, value);}
            }

        /// <summary>
        /// Readable only; to change the phase shift, use SetPhaseShift, which sends an on/off flag
        /// and a distance together.
        /// </summary>
        public unsafe double PhaseShift
            {
            get
                { return NativeMethods.LineStyleSymb_GetPhaseShift (m_native);}
            }

        /// <summary>
        /// Readable only; SetAutoPhase changes it together with its on/off flag.
        /// </summary>
        public unsafe double AutoPhase
            {
            get
                { return NativeMethods.LineStyleSymb_GetAutoPhase (m_native);}
            }

        /// <summary>
        /// Backed by the native MaxCompressGlobal accessor, so the property name and the native
        /// name differ.
        /// </summary>
        public unsafe double MaxCompress
            {
            get
                { return NativeMethods.LineStyleSymb_GetMaxCompressGlobal (m_native);}
            }

        /// <summary>
        /// Returned as int from the native NIterations accessor; whether a limit applies is read
        /// separately through HasIterationLimit.
        /// </summary>
        public unsafe int NumberIterations
            {
            get
                { return NativeMethods.LineStyleSymb_GetNIterations (m_native);}
            }

        public unsafe double MaxWidth
            {
            get
                { return NativeMethods.LineStyleSymb_GetMaxWidth (m_native);}
            }

        public unsafe double TotalLength
            {
            get
                { return NativeMethods.LineStyleSymb_GetTotalLength (m_native);}
            }

        /// <summary>
        /// The U1 return attribute on these boolean getters describes the value as a one-byte
        /// unsigned integer for interop, matching a one-byte native bool.
        /// </summary>
        public unsafe bool IsScaled
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_IsScaled (m_native);}
            }

        public unsafe bool IsAutoPhase
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_IsAutoPhase (m_native);}
            }

        public unsafe bool IsCenterPhase
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_IsCenterPhase (m_native);}
            }

        public unsafe bool IsCosmetic
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_IsCosmetic (m_native);}
            }

        public unsafe bool IsTreatAsSingleSegment
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_IsTreatAsSingleSegment (m_native);}
            }

        public unsafe bool HasDashScale
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_HasDashScale (m_native);}
            }

        public unsafe bool HasGapScale
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_HasGapScale (m_native);}
            }

        public unsafe bool HasOrgWidth
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_HasOrgWidth (m_native);}
            }

        public unsafe bool HasEndWidth
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_HasEndWidth (m_native);}
            }

        public unsafe bool IsElementClosed
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_IsElementClosed (m_native);}
            }

        public unsafe bool IsCurve
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_IsCurve (m_native);}
            }

        public unsafe bool HasPhaseShift
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_HasPhaseShift (m_native);}
            }

        public unsafe bool HasIterationLimit
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_HasIterationLimit (m_native);}
            }

        public unsafe bool HasPlane
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_HasPlane (m_native);}
            }

        public unsafe bool HasStartTangent
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_HasStartTangent (m_native);}
            }

        public unsafe bool HasEndTangent
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_HasEndTangent (m_native);}
            }

        public unsafe bool HasTrueWidth
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.LineStyleSymb_HasTrueWidth (m_native);}
            }

        /// <summary>
        /// Converts the point returned by the native tangent accessor into a managed DPoint3d
        /// through Convert, producing a new managed value on every call.
        /// </summary>
        public unsafe GeometryNET.DPoint3d GetStartTangent()
            {
            return Convert.DPoint3dToManaged(NativeMethods.LineStyleSymb_GetStartTangent (m_native));
            }

        public unsafe GeometryNET.DPoint3d GetEndTangent()
            {
            return Convert.DPoint3dToManaged(NativeMethods.LineStyleSymb_GetEndTangent (m_native));
            }

        /// <summary>
        /// Returns whatever Convert.DgnModelRefToManaged builds from the native model pointer; how
        /// a null native pointer is handled is decided in that helper.
        /// </summary>
        public unsafe DgnModelRef GetStyleModelRef()
            {
            return Convert.DgnModelRefToManaged(NativeMethods.LineStyleSymb_GetStyleModelRef (m_native));
            }

        /// <summary>
        /// One native call that applies a single width value; compare OriginWidth and EndWidth,
        /// which set each end on its own.
        /// </summary>
        public unsafe void SetWidth(double width)
            {
            NativeMethods.LineStyleSymb_SetWidth (m_native, width);
            }

        /// <summary>
        /// The flag and the fraction always travel in one native call, so switching auto phase off
        /// still requires passing some fraction value.
        /// </summary>
        public unsafe void SetAutoPhase([MarshalAs (UnmanagedType.U1)] bool isOn, double fraction)
            {
            NativeMethods.LineStyleSymb_SetAutoPhase (m_native, isOn, fraction);
            }

        /// <summary>
        /// Only a flag is passed; there is no accompanying value as in SetAutoPhase or
        /// SetPhaseShift.
        /// </summary>
        public unsafe void SetCenterPhase([MarshalAs (UnmanagedType.U1)] bool isOn)
            {
            NativeMethods.LineStyleSymb_SetCenterPhase (m_native, isOn);
            }

        /// <summary>
        /// Same pairing as SetAutoPhase: an on/off flag plus a distance in a single call.
        /// </summary>
        public unsafe void SetPhaseShift([MarshalAs (UnmanagedType.U1)] bool isOn, double distance)
            {
            NativeMethods.LineStyleSymb_SetPhaseShift (m_native, isOn, distance);
            }

        /// <summary>
        /// The bool is marshalled as one byte, like the other flag setters in this class.
        /// </summary>
        public unsafe void SetTreatAsSingleSegment([MarshalAs (UnmanagedType.U1)] bool yesNo)
            {
            NativeMethods.LineStyleSymb_SetTreatAsSingleSegment (m_native, yesNo);
            }
        } // LineStyleSymbology
    
    /// <summary>
    /// Wraps a native ElemMatSymb pointer and also holds the object that owns the native memory,
    /// so, unlike LineStyleSymbology, this wrapper keeps its owner reachable.
    /// </summary>
    public class ElementMatSymbology
        {
        unsafe Bentley.DgnPlatform.ElemMatSymb* m_native;
        /// <summary>
        /// A field reference keeps the container reachable by the garbage collector for as long as
        /// this wrapper is reachable; the field is written once and never read.
        /// </summary>
        object m_container; // Life of native structure is tied to outer container
        public unsafe Bentley.DgnPlatform.ElemMatSymb* GetNativeP()
            {
            return m_native;
            }
        /// <summary>
        /// The container may be any object, including null; with null, nothing extra is kept alive.
        /// </summary>
        internal unsafe ElementMatSymbology(Bentley.DgnPlatform.ElemMatSymb* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }
 
        /* -- properties -- */
 
        public unsafe UInt32 LineColor
            {
            // Colors pass through as raw UInt32 values with no conversion; the index has no
            // setter, and SetIndexedLineColor sets index and color in one call.
            get
                { return NativeMethods.ElemMatSymb_GetLineColor (m_native);}
            set
                { NativeMethods.ElemMatSymb_SetLineColor (m_native, value);}
            }

        /// <summary>
        /// Readable only; SetIndexedLineColor is the way to change it.
        /// </summary>
        public unsafe int LineColorIndex
            {
            get
                { return NativeMethods.ElemMatSymb_GetLineColorIndex (m_native);}
            }

        public unsafe UInt32 FillColor
            {
            get
                { return NativeMethods.ElemMatSymb_GetFillColor (m_native);}
            set
                { NativeMethods.ElemMatSymb_SetFillColor (m_native, value);}
            }

        /// <summary>
        /// Readable only; SetIndexedFillColor sets index and color together.
        /// </summary>
        public unsafe int FillColorIndex
            {
            get
                { return NativeMethods.ElemMatSymb_GetFillColorIndex (m_native);}
            }

        /// <summary>
        /// Width is a UInt32 here, while HasTrueWidth reports a separate native flag.
        /// </summary>
        public unsafe UInt32 Width
            {
            get
                { return NativeMethods.ElemMatSymb_GetWidth (m_native);}
            set
                { NativeMethods.ElemMatSymb_SetWidth (m_native, value);}
            }

        public unsafe bool HasTrueWidth
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.ElemMatSymb_HasTrueWidth (m_native);}
            }

        /// <summary>
        /// Pattern passes through as a raw UInt32 in both directions.
        /// </summary>
        public unsafe UInt32 RasterPat
            {
            get
                { return NativeMethods.ElemMatSymb_GetRasterPat (m_native);}
            set
                { NativeMethods.ElemMatSymb_SetRasterPat (m_native, value);}
            }

        /// <summary>
        /// Both accessors carry U1 marshalling (the setter through the param target), so the bool
        /// crosses as a single byte both ways.
        /// </summary>
        public unsafe bool IsFilled
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.ElemMatSymb_IsFilled (m_native);}
            [param: MarshalAs (UnmanagedType.U1)]
            set
                { NativeMethods.ElemMatSymb_SetIsFilled (m_native, value);}
            }

        public unsafe bool IsBlankingRegion
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.ElemMatSymb_IsBlankingRegion (m_native);}
            [param: MarshalAs (UnmanagedType.U1)]
            set
                { NativeMethods.ElemMatSymb_SetIsBlankingRegion (m_native, value);}
            }

        /// <summary>
        /// No container is passed to the conversion, so nothing in this call ties the returned
        /// wrapper's lifetime to this object or its container.
        /// </summary>
        public unsafe LineStyleSymbology GetLineStyleSymbology()
            {
            return Convert.LineStyleSymbToManaged(NativeMethods.ElemMatSymb_GetLineStyleSymb (m_native));
            }

        /// <summary>
        /// As with the line style getter, the gradient conversion gets only the native pointer and
        /// no container.
        /// </summary>
        public unsafe GradientSymbology GetGradientSymbology()
            {
            return Convert.GradientSymbToManaged(NativeMethods.ElemMatSymb_GetGradient (m_native));
            }

        /// <summary>
        /// Index and color are sent in one native call so the two are set together.
        /// </summary>
        public unsafe void SetIndexedLineColor(int index, UInt32 lineColor)
            {
            NativeMethods.ElemMatSymb_SetIndexedLineColor (m_native, index, lineColor);
            }

        public unsafe void SetIndexedFillColor(int index, UInt32 fillColor)
            {
            NativeMethods.ElemMatSymb_SetIndexedFillColor (m_native, index, fillColor);
            }
        } // ElementMatSymbology
    
    /// <summary>
    /// Wraps a native OvrMatSymb pointer with the same container pattern as ElementMatSymbology,
    /// but GetNativeP is internal, so only this assembly can extract the pointer.
    /// </summary>
    public class OverrideMatSymbology
        {
        unsafe Bentley.DgnPlatform.OvrMatSymb* m_native;
        /// <summary>
        /// Kept only so the owning object stays reachable while this wrapper is; it is never read.
        /// </summary>
        object m_container; // Life of native structure is tied to outer container
        internal unsafe OverrideMatSymbology(Bentley.DgnPlatform.OvrMatSymb* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }
        internal unsafe Bentley.DgnPlatform.OvrMatSymb* GetNativeP()
            {
            return m_native;
            }
 
        /* -- properties -- */
 
        public unsafe OverrideMatSymbologyFlags Flags
            {
            // Flags cross the boundary as UInt32 and are cast to and from the
            // OverrideMatSymbologyFlags enum; C# enum casts do no range checking, so any bit
            // pattern passes through.
            get
                { return (OverrideMatSymbologyFlags)NativeMethods.OvrMatSymb_GetFlags (m_native);}
            set
                { NativeMethods.OvrMatSymb_SetFlags (m_native, (UInt32)value);}
            }

        /// <summary>
        /// TBGR values are passed as raw UInt32 in both directions with no conversion.
        /// </summary>
        public unsafe UInt32 LineColorTBGR
            {
            get
                { return NativeMethods.OvrMatSymb_GetLineColorTBGR (m_native);}
            set
                { NativeMethods.OvrMatSymb_SetLineColorTBGR (m_native, value);}
            }

        public unsafe UInt32 FillColorTBGR
            {
            get
                { return NativeMethods.OvrMatSymb_GetFillColorTBGR (m_native);}
            set
                { NativeMethods.OvrMatSymb_SetFillColorTBGR (m_native, value);}
            }

        /// <summary>
        /// Readable only; SetIndexedLineColorTBGR sets index and color together.
        /// </summary>
        public unsafe int LineColorIndex
            {
            get
                { return NativeMethods.OvrMatSymb_GetLineColorIndex (m_native);}
            }

        /// <summary>
        /// Readable only; SetIndexedFillColorTBGR sets index and color together.
        /// </summary>
        public unsafe int FillColorIndex
            {
            get
                { return NativeMethods.OvrMatSymb_GetFillColorIndex (m_native);}
            }

        public unsafe UInt32 Width
            {
            get
                { return NativeMethods.OvrMatSymb_GetWidth (m_native);}
            set
                { NativeMethods.OvrMatSymb_SetWidth (m_native, value);}
            }

        public unsafe UInt32 RasterPattern
            {
            get
                { return NativeMethods.OvrMatSymb_GetRasterPattern (m_native);}
            set
                { NativeMethods.OvrMatSymb_SetRasterPattern (m_native, value);}
            }

        /// <summary>
        /// Readable only; SetIndexedRasterPattern sets index and pattern together.
        /// </summary>
        public unsafe int RasterPatternIndex
            {
            get
                { return NativeMethods.OvrMatSymb_GetRasterPatternIndex (m_native);}
            }

        public unsafe Material Material
            {
            get
                { 
                // Each read builds a new Material wrapper around the returned native pointer, so
                // two reads give two distinct managed objects.
                return new Material(NativeMethods.OvrMatSymb_GetMaterial (m_native));
                }
            set
                { 
                Material mat = value;
                // Calling GetNativeP on a null value throws NullReferenceException before anything
                // native runs.
                Bentley.DgnPlatform.Material* matNP = mat.GetNativeP();
                // The third native argument is always null from this setter; only the material
                // pointer is supplied.
                NativeMethods.OvrMatSymb_SetMaterial (m_native, matNP, null);
                }
            }

        public unsafe void SetIndexedLineColorTBGR(int index, UInt32 lineColor)
            {
            NativeMethods.OvrMatSymb_SetIndexedLineColorTBGR (m_native, index, lineColor);
            }

        public unsafe void SetIndexedFillColorTBGR(int index, UInt32 fillColor)
            {
            NativeMethods.OvrMatSymb_SetIndexedFillColorTBGR (m_native, index, fillColor);
            }

        /// <summary>
        /// Transparency is passed as a raw UInt32 with no scaling here.
        /// </summary>
        public unsafe void SetTransparentLineColor(UInt32 transparency)
            {
            NativeMethods.OvrMatSymb_SetTransparentLineColor (m_native, transparency);
            }

        public unsafe void SetTransparentFillColor(UInt32 transparency)
            {
            NativeMethods.OvrMatSymb_SetTransparentFillColor (m_native, transparency);
            }

        public unsafe void SetIndexedRasterPattern(int index, UInt32 rasterPat)
            {
            NativeMethods.OvrMatSymb_SetIndexedRasterPattern (m_native, index, rasterPat);
            }

        /// <summary>
        /// Two independent flags, each marshalled as one byte, sent in a single native call.
        /// </summary>
        public unsafe void SetProxy([MarshalAs (UnmanagedType.U1)] bool isEdge, [MarshalAs (UnmanagedType.U1)] bool isHidden)
            {
            NativeMethods.OvrMatSymb_SetProxy (m_native, isEdge, isHidden);
            }

        public unsafe void SetUnderlay()
            {
            NativeMethods.OvrMatSymb_SetUnderlay (m_native);
            }
        } // OverrideMatSymbology
    
    /// <summary>
    /// Wraps a native ElemDisplayParams pointer; it is the only disposable wrapper here, and its
    /// constructor chooses between two lifetime modes depending on whether a container is given.
    /// </summary>
    public class ElementDisplayParameters: IDisposable
        {
        unsafe Bentley.DgnPlatform.ElemDisplayParams* m_native;
        /// <summary>
        /// Stored so the owning object stays reachable; whether it is null also decides, in the
        /// constructor, which lifetime mode applies.
        /// </summary>
        object m_container;
        /// <summary>
        /// Set only when no container is supplied and left null otherwise.
        /// </summary>
        unsafe ReleaseMarshaller* m_marshaller; // live as long as the wrapper instance to release the native counterpart
        public unsafe Bentley.DgnPlatform.ElemDisplayParams* GetNativeP()
            {
            return m_native;
            }
        /// <summary>
        /// Example: ViewContext.GetCurrentDisplayParameters passes its own container here; if that
        /// container is null, the marshaller branch runs, otherwise finalization is suppressed for
        /// this instance.
        /// </summary>
        internal unsafe ElementDisplayParameters(Bentley.DgnPlatform.ElemDisplayParams* peer, object container)
            {
            m_native = peer;
            // Cleared first so that, when a container is supplied, the field is left null.
            m_marshaller = null;
            m_container = container;
            if (null == container)
                {
                // No container for this native struct value instance, aka the wrapping class will be used
                //  to wrap a pre-existing unmanaged struct value instance. Setup a marshaller to release
                //  the native counterpart if the managed part is GCed discarded. The memory that is
                //  being wrapped is not releasable and should not be by this class.
                
                m_marshaller = NativeMethods.ElemDisplayParams_ReleaseManaged();
                }
            else
                {
                // Managed object is part of another native struct or a normal managed object.
                //  If part of another native structure, the containing structure
                //  must be the owner
                // If container is managed, we want that object to be the owner instead.
                // In any case, we must suppress ourselves
                GC.SuppressFinalize (this);
                }
            }

        /// <summary>
        /// Returns the native bool, marshalled as one byte, after resolving these parameters
        /// against the given model.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool ResolveByLevel(DgnModelRef modelRef)
        {
        /* ---- Marshal managed param 'modelRef' ---------------*/
        Bentley.DgnPlatform.DgnModelRef* modelRefNat;
        // Converts the managed model reference to its native pointer; the second argument is
        // passed as true here.
        modelRefNat = DgnModelRef.GetNativeDgnModelRefP (modelRef, true);

        /* ---- native call            ---------------*/
        bool nativeReturn;
        // The native pointer is used only inside this call; the KeepAlive that follows keeps
        // modelRef from being collected until the call has returned.
        nativeReturn = NativeMethods.ElemDisplayParams_ResolveByLevel (m_native, modelRefNat);

        /* ---- Return ---------------*/
        GC.KeepAlive (modelRef);
 
        return nativeReturn;
        
        } // ResolveByLevel
 
        /* -- properties -- */
 
        public unsafe UInt32 LineColor
            {
            // Plain color getters read native state on each access; the TBGR getters and the
            // IsLineColorTBGR and IsFillColorTBGR flags are separate native queries.
            get
                { return NativeMethods.ElemDisplayParams_GetLineColor (m_native);}
            }

        public unsafe UInt32 LineColorTBGR
            {
            get
                { return NativeMethods.ElemDisplayParams_GetLineColorTBGR (m_native);}
            }

        public unsafe bool IsLineColorTBGR
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.ElemDisplayParams_IsLineColorTBGR (m_native);}
            }

        public unsafe UInt32 FillColor
            {
            get
                { return NativeMethods.ElemDisplayParams_GetFillColor (m_native);}
            }

        public unsafe UInt32 FillColorTBGR
            {
            get
                { return NativeMethods.ElemDisplayParams_GetFillColorTBGR (m_native);}
            }

        public unsafe bool IsFillColorTBGR
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.ElemDisplayParams_IsFillColorTBGR (m_native);}
            }

        /// <summary>
        /// The native value is cast to FillDisplay with no range check.
        /// </summary>
        public unsafe FillDisplay FillDisplay
            {
            get
                { return (FillDisplay)NativeMethods.ElemDisplayParams_GetFillDisplay (m_native);}
            }

        public unsafe GradientSymbology Gradient
            {
            get
                { 
                // A new GradientSymbology wrapper is built on each read.
                return new GradientSymbology(NativeMethods.ElemDisplayParams_GetGradient (m_native));
                }
            }

        public unsafe int LineStyle
            {
            get
                { return NativeMethods.ElemDisplayParams_GetLineStyle (m_native);}
            }

        public unsafe LineStyleParameters LineStyleParams
            {
            get
                { 
                // A new LineStyleParameters wrapper is built on each read.
                return new LineStyleParameters(NativeMethods.ElemDisplayParams_GetLineStyleParams (m_native));
                }
            }

        public unsafe int Weight
            {
            // The native weight is cast to int for the managed API.
            get
                { return  (int) NativeMethods.ElemDisplayParams_GetWeight (m_native);}
            }

        public unsafe LevelId Level
            {
            get
                { 
            // The native level arrives as a UInt32 and is stored in a fresh LevelId by setting its
            // m_levelId field directly, so each read yields a new value.
            LevelId lclsys;
        UInt32 elemsource =  NativeMethods.ElemDisplayParams_GetLevel (m_native);
            lclsys = new LevelId();
            lclsys.m_levelId = elemsource;
            return lclsys;
                }
            }

        public unsafe DgnElementClass ElementClass
            {
            // The native value is cast to DgnElementClass with no range check.
            get
                { return (DgnElementClass)NativeMethods.ElemDisplayParams_GetElementClass (m_native);}
            }

        public unsafe double Transparency
            {
            get
                { return NativeMethods.ElemDisplayParams_GetTransparency (m_native);}
            }

        public unsafe Material Material
            {
            get
                { 
                // Each read builds a new Material wrapper around the returned pointer.
                return new Material(NativeMethods.ElemDisplayParams_GetMaterial (m_native));
                }
            }

        public unsafe int ElementDisplayPriority
            {
            get
                { return NativeMethods.ElemDisplayParams_GetElementDisplayPriority (m_native);}
            }
        /* -- protected and public methods -- */
 
        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // Both branches only clear m_native. The native structure is not owned, so nothing is
            // freed, and after disposal any property read would pass a null pointer to native
            // code.
            if (disposing)
                {
                /* m_native is not owned by this wrapper. Nothing to release.*/
                m_native = null;
                }
            else
                { // not disposing
                m_native = null;
                } // not disposing
            } // protected virtual dispose

        /// <summary>
        /// Runs Dispose(true), then suppresses finalization for this instance, following the usual
        /// IDisposable pattern.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        } // ElementDisplayParameters
    
    /// <summary>
    /// Wraps a native IDrawGeom pointer used to activate symbology and emit geometry;
    /// ViewContext.GetIDrawGeometry creates it, and GetIViewDraw creates its IViewDraw subclass.
    /// </summary>
    public class IDrawGeometry
        {
        unsafe Bentley.DgnPlatform.IDrawGeom* m_native;
        object m_container; // Life of native structure is tied to outer container
        internal unsafe IDrawGeometry(Bentley.DgnPlatform.IDrawGeom* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }
        internal unsafe Bentley.DgnPlatform.IDrawGeom* GetNativeP()
            {
            return m_native;
            }
 
        /* -- properties -- */
 
        public unsafe ViewFlags DrawViewFlags
            {
            get
                { 
            ViewFlags lclsys;
        // Reads a native ViewFlags pointer and hands it to a fresh ViewFlags through
        // SetNativeViewFlags, so a new managed object is built on every read.
        Bentley.DgnPlatform.ViewFlags* elemsourcePtr =  NativeMethods.IDrawGeom_GetDrawViewFlags (m_native);
            lclsys = new ViewFlags();
        lclsys.SetNativeViewFlags (elemsourcePtr);
            return lclsys;
                }
            }
        /* -- protected and public methods -- */
 
        public unsafe void ActivateMatSymbology(ElementMatSymbology matSymb)
        {
        /* ---- Marshal managed param 'matSymb' ---------------*/
        Bentley.DgnPlatform.ElemMatSymb* matSymbNat;
        // A null argument is allowed and becomes a null native pointer; the native call decides
        // what that means.
        if (null != matSymb)
            {
            matSymbNat = matSymb.GetNativeP();
            }
        else
            {
            matSymbNat = null;
            }

        /* ---- native call            ---------------*/
        NativeMethods.IDrawGeom_ActivateMatSymbology (m_native, matSymbNat);
        
        } // ActivateMatSymbology

        public unsafe void ActivateOverrideMatSymbology(OverrideMatSymbology ovrMatSymb)
        {
        /* ---- Marshal managed param 'ovrMatSymb' ---------------*/
        Bentley.DgnPlatform.OvrMatSymb* ovrMatSymbNat;
        // Same null handling as ActivateMatSymbology: null becomes a null native pointer.
        if (null != ovrMatSymb)
            {
            ovrMatSymbNat = ovrMatSymb.GetNativeP();
            }
        else
            {
            ovrMatSymbNat = null;
            }

        /* ---- native call            ---------------*/
        NativeMethods.IDrawGeom_ActivateOverrideMatSymbology (m_native, ovrMatSymbNat);
        
        } // ActivateOverrideMatSymbology

        public unsafe void DrawBSplineCurve(Bentley.GeometryNET.MSBsplineCurve curve, [MarshalAs (UnmanagedType.U1)] bool filled)
        {
        /* ---- Marshal managed param 'curve' ---------------*/
        Bentley.MSBsplineCurve* curveNat;
        // Unwraps the managed curve to a native pointer, passing false as the second argument; the
        // KeepAlive after the draw keeps the curve reachable while native code uses that pointer.
        curveNat = Convert.UnWrapMSBsplineCurve (curve, false);

        /* ---- native call            ---------------*/
        NativeMethods.IDrawGeom_DrawBSplineCurve (m_native, curveNat, filled);

        /* ---- Return ---------------*/
        GC.KeepAlive (curve);
        
        } // DrawBSplineCurve

        /// <summary>
        /// Same sequence as DrawBSplineCurve, with an extra zDepth for the 2d draw.
        /// </summary>
        public unsafe void DrawBSplineCurve2d(Bentley.GeometryNET.MSBsplineCurve curve, [MarshalAs (UnmanagedType.U1)] bool filled, double zDepth)
        {
        /* ---- Marshal managed param 'curve' ---------------*/
        Bentley.MSBsplineCurve* curveNat;
        curveNat = Convert.UnWrapMSBsplineCurve (curve, false);

        /* ---- native call            ---------------*/
        NativeMethods.IDrawGeom_DrawBSplineCurve2d (m_native, curveNat, filled, zDepth);

        /* ---- Return ---------------*/
        GC.KeepAlive (curve);
        
        } // DrawBSplineCurve2d

        public unsafe void DrawCurveVector(Bentley.GeometryNET.CurveVector curves, [MarshalAs (UnmanagedType.U1)] bool isFilled)
        {
        /* ---- Marshal managed param 'curves' ---------------*/
        Bentley.CurveVector* curvesNat;
        // Same unwrap, draw, KeepAlive sequence, applied to a curve vector.
        curvesNat = Convert.UnWrapCurveVector (curves, false);

        /* ---- native call            ---------------*/
        NativeMethods.IDrawGeom_DrawCurveVector (m_native, curvesNat, isFilled);

        /* ---- Return ---------------*/
        GC.KeepAlive (curves);
        
        } // DrawCurveVector

        public unsafe void DrawCurveVector2d(Bentley.GeometryNET.CurveVector curves, [MarshalAs (UnmanagedType.U1)] bool isFilled, double zDepth)
        {
        /* ---- Marshal managed param 'curves' ---------------*/
        Bentley.CurveVector* curvesNat;
        // 2d variant of DrawCurveVector that also passes zDepth.
        curvesNat = Convert.UnWrapCurveVector (curves, false);

        /* ---- native call            ---------------*/
        NativeMethods.IDrawGeom_DrawCurveVector2d (m_native, curvesNat, isFilled, zDepth);

        /* ---- Return ---------------*/
        GC.KeepAlive (curves);
        
        } // DrawCurveVector2d

        public unsafe void DrawSolidPrimitive(Bentley.GeometryNET.SolidPrimitive primitive)
        {
        /* ---- Marshal managed param 'primitive' ---------------*/
        Bentley.ISolidPrimitive* primitiveNat;
        // Same unwrap, draw, KeepAlive sequence for a solid primitive.
        primitiveNat = Convert.UnWrapSolidPrimitive (primitive, false);

        /* ---- native call            ---------------*/
        NativeMethods.IDrawGeom_DrawSolidPrimitive (m_native, primitiveNat);

        /* ---- Return ---------------*/
        GC.KeepAlive (primitive);
        
        } // DrawSolidPrimitive

        public unsafe void DrawBSplineSurface(Bentley.GeometryNET.MSBsplineSurface surface)
        {
        /* ---- Marshal managed param 'surface' ---------------*/
        Bentley.MSBsplineSurface* surfaceNat;
        // Same unwrap, draw, KeepAlive sequence for a B-spline surface.
        surfaceNat = Convert.UnWrapMSBsplineSurface (surface, false);

        /* ---- native call            ---------------*/
        NativeMethods.IDrawGeom_DrawBSplineSurface (m_native, surfaceNat);

        /* ---- Return ---------------*/
        GC.KeepAlive (surface);
        
        } // DrawBSplineSurface

        /// <summary>
        /// Draws a solid kernel entity at the given pixel size and wraps the native int status in a
        /// StatusInt.
        /// </summary>
        public unsafe StatusInt DrawBody(SolidKernelEntity solid, double pixelSize)
        {
        /* ---- Marshal managed param 'solid' ---------------*/
        StatusInt nativeReturn;
        StatusInt lclsys;
        Bentley.DgnPlatform.ISolidKernelEntity* solidNat;
        // Converts the managed solid to its native pointer, passing false as the second argument.
        solidNat = SolidKernelEntity.GetNativeISolidKernelEntityP (solid, false);
        Bentley.DgnPlatform.Material* materialNat;
        // Material is always null here; this method offers no way to pass one.
        materialNat = null;

        /* ---- native call            ---------------*/
        int nativeReturnNative;
        nativeReturnNative =  NativeMethods.IDrawGeom_DrawBody (m_native, solidNat, materialNat, pixelSize);

        /* ---- Unmarshal result       ---------------*/
        lclsys = new StatusInt();
    // The native int status is stored as-is in a new StatusInt with no interpretation.
    lclsys.m_status =   nativeReturnNative;
        nativeReturn = lclsys;

        /* ---- Keep managed params around for cleanup   ---------------*/
        GC.KeepAlive (solid);
 
        /* ---- Return ---------------*/
        return nativeReturn;
        
        } // DrawBody
        } // IDrawGeometry
    
    /// <summary>
    /// Thin subclass whose constructor reinterprets the native IViewDraw pointer as an IDrawGeom
    /// pointer for the base class, so every inherited draw call goes through that cast pointer.
    /// </summary>
    public class IViewDraw : IDrawGeometry
        {
        internal unsafe IViewDraw(Bentley.DgnPlatform.IViewDraw* peer, object container):base ((Bentley.DgnPlatform.IDrawGeom*)peer, container)
            {
            }
        } // IViewDraw
    
    /// <summary>
    /// Wraps a native ViewContext pointer and hands out the other wrappers. Most of its getters
    /// forward m_container, so the objects they return keep the same owner reachable.
    /// </summary>
    public class ViewContext
        {
        unsafe Bentley.DgnPlatform.ViewContext* m_native;
        /// <summary>
        /// Unlike in the other wrappers, this field is read: GetViewport, the two symbology
        /// getters, GetCurrentDisplayParameters, GetIViewDraw and GetIDrawGeometry all pass it on.
        /// </summary>
        object m_container; // Life of native structure is tied to outer container
        internal unsafe Bentley.DgnPlatform.ViewContext* GetNativeP()
            {
            return m_native;
            }
        internal unsafe ViewContext(Bentley.DgnPlatform.ViewContext* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }
 
        /* -- properties -- */
 
        public unsafe bool IsViewIndependent
            {
            // State queries return the native bool as one byte and are read fresh on each access.
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.ViewContext_IsViewIndependent (m_native);}
            }

        public unsafe bool Is3dView
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.ViewContext_Is3dView (m_native);}
            }

        public unsafe bool IsCameraOn
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                { return NativeMethods.ViewContext_IsCameraOn (m_native);}
            }

        /// <summary>
        /// Current color and width values are raw UInt32 values read from native state on every
        /// access; nothing is cached.
        /// </summary>
        public unsafe UInt32 CurrentLineColor
            {
            get
                { return NativeMethods.ViewContext_GetCurrentLineColor (m_native);}
            }

        public unsafe UInt32 CurrentFillColor
            {
            get
                { return NativeMethods.ViewContext_GetCurrentFillColor (m_native);}
            }

        public unsafe UInt32 CurrentWidth
            {
            get
                { return NativeMethods.ViewContext_GetCurrentWidth (m_native);}
            }

        /// <summary>
        /// Display priority is a double here, while ElementDisplayParameters reports
        /// ElementDisplayPriority as int.
        /// </summary>
        public unsafe double DisplayPriority
            {
            get
                { return NativeMethods.ViewContext_GetDisplayPriority (m_native);}
            }

        public unsafe ViewFlags ViewFlags
            {
            get
                { 
            ViewFlags lclsys;
        // Same pattern as IDrawGeometry.DrawViewFlags: a fresh ViewFlags built from the native
        // pointer on each read.
        Bentley.DgnPlatform.ViewFlags* elemsourcePtr =  NativeMethods.ViewContext_GetViewFlags (m_native);
            lclsys = new ViewFlags();
        lclsys.SetNativeViewFlags (elemsourcePtr);
            return lclsys;
                }
            }

        public unsafe DrawPurpose DrawPurpose
            {
            // The native value is cast to DrawPurpose with no range check.
            get
                { return (DrawPurpose)NativeMethods.ViewContext_GetDrawPurpose (m_native);}
            }
        /* -- protected and public methods -- */
 
        public unsafe void PushClipPlanes(ClipPlaneSet clipPlanes)
        {
        // A null clipPlanes is rejected here, before any pointer is taken, so a null never reaches
        // native code.
        Bentley.GeometryNET.StatusHandler.VerifyNotNull (clipPlanes, "clipPlanes");
        /* ---- Marshal managed param 'clipPlanes' ---------------*/
        Bentley.ClipPlaneSet* clipPlanesNat;
        // The pointer comes from the managed set itself, and the KeepAlive after the native call
        // keeps the set reachable while native code uses it.
        clipPlanesNat = clipPlanes.GetNativeP();

        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_PushClipPlanes (m_native, clipPlanesNat);

        /* ---- Keep managed params around for cleanup   ---------------*/
        GC.KeepAlive (clipPlanes);
        
        } // PushClipPlanes

        /// <summary>
        /// Takes no arguments and acts only through the context's native pointer.
        /// </summary>
        public unsafe void PopTransformClip()
        {
        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_PopTransformClip (m_native);
        
        } // PopTransformClip

        /// <summary>
        /// Converts the native model pointer through Convert.DgnModelRefToManaged; unlike the other
        /// wrapper getters, no container is passed.
        /// </summary>
        public unsafe DgnModelRef GetCurrentModel()
        {
        Bentley.DgnPlatform.DgnModelRef* nativeReturnNative;
        DgnModelRef nativeReturn;

        /* ---- native call            ---------------*/
        nativeReturnNative =  NativeMethods.ViewContext_GetCurrentModel (m_native);

        /* ---- Unmarshal result       ---------------*/
        nativeReturn = Convert.DgnModelRefToManaged (nativeReturnNative);

        /* ---- Return ---------------*/
        return nativeReturn;
        
        } // GetCurrentModel

        /// <summary>
        /// Passes m_container to the conversion so the viewport wrapper can be tied to the same
        /// owner as this context.
        /// </summary>
        public unsafe Viewport GetViewport()
        {
        Bentley.DgnPlatform.Viewport* nativeReturnNative;
        Viewport nativeReturn;

        /* ---- native call            ---------------*/
        nativeReturnNative =  NativeMethods.ViewContext_GetViewport (m_native);

        /* ---- Unmarshal result       ---------------*/
        nativeReturn = Convert.ViewportToManaged (nativeReturnNative, m_container);

        /* ---- Return ---------------*/
        return nativeReturn;
        
        } // GetViewport

        /// <summary>
        /// Passes m_container to the conversion, as GetViewport does.
        /// </summary>
        public unsafe ElementMatSymbology GetElementMatSymbology()
        {
        Bentley.DgnPlatform.ElemMatSymb* nativeReturnNative;
        ElementMatSymbology nativeReturn;

        /* ---- native call            ---------------*/
        nativeReturnNative =  NativeMethods.ViewContext_GetElementMatSymbology (m_native);

        /* ---- Unmarshal result       ---------------*/
        nativeReturn = Convert.ElemMatSymbToManaged (nativeReturnNative, m_container);

        /* ---- Return ---------------*/
        return nativeReturn;
        
        } // GetElementMatSymbology

        /// <summary>
        /// Same pattern for the override symbology: the native pointer plus m_container go to
        /// Convert.
        /// </summary>
        public unsafe OverrideMatSymbology GetOverrideMatSymbology()
        {
        Bentley.DgnPlatform.OvrMatSymb* nativeReturnNative;
        OverrideMatSymbology nativeReturn;

        /* ---- native call            ---------------*/
        nativeReturnNative =  NativeMethods.ViewContext_GetOverrideMatSymbology (m_native);

        /* ---- Unmarshal result       ---------------*/
        nativeReturn = Convert.OvrMatSymbToManaged (nativeReturnNative, m_container);

        /* ---- Return ---------------*/
        return nativeReturn;
        
        } // GetOverrideMatSymbology

        /// <summary>
        /// Builds ElementDisplayParameters directly; with a null m_container, the new object
        /// creates a release marshaller, otherwise it suppresses its own finalization.
        /// </summary>
        public unsafe ElementDisplayParameters GetCurrentDisplayParameters()
        {
        Bentley.DgnPlatform.ElemDisplayParams* nativeReturnNative;
        ElementDisplayParameters nativeReturn;

        /* ---- native call            ---------------*/
        nativeReturnNative =  NativeMethods.ViewContext_GetCurrentDisplayParameters (m_native);

        /* ---- Unmarshal result       ---------------*/
        nativeReturn = new ElementDisplayParameters(nativeReturnNative, m_container);

        /* ---- Return ---------------*/
        return nativeReturn;
        
        } // GetCurrentDisplayParameters

        /// <summary>
        /// Both Cook methods are parameterless native calls on this context's pointer and return
        /// nothing.
        /// </summary>
        public unsafe void CookDisplayParameters()
        {
        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_CookDisplayParameters (m_native);
        
        } // CookDisplayParameters

        public unsafe void CookDisplayParametersOverrides()
        {
        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_CookDisplayParametersOverrides (m_native);
        
        } // CookDisplayParametersOverrides

        /// <summary>
        /// Parameterless overload that acts on the context's own state; IDrawGeometry has a
        /// separate overload that takes an explicit OverrideMatSymbology.
        /// </summary>
        public unsafe void ActivateOverrideMatSymbology()
        {
        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_ActivateOverrideMatSymbology (m_native);
        
        } // ActivateOverrideMatSymbology

        /// <summary>
        /// The index is forwarded unchecked, and the raw UInt32 result is returned unchanged.
        /// </summary>
        public unsafe UInt32 GetIndexedColor(int index)
        {
        UInt32 nativeReturn;

        /* ---- native call            ---------------*/
        nativeReturn = NativeMethods.ViewContext_GetIndexedColor (m_native, index);

        /* ---- Return ---------------*/
        return nativeReturn;
        
        } // GetIndexedColor

        /// <summary>
        /// Same forwarding as GetIndexedColor, for line width.
        /// </summary>
        public unsafe UInt32 GetIndexedLineWidth(int index)
        {
        UInt32 nativeReturn;

        /* ---- native call            ---------------*/
        nativeReturn = NativeMethods.ViewContext_GetIndexedLineWidth (m_native, index);

        /* ---- Return ---------------*/
        return nativeReturn;
        
        } // GetIndexedLineWidth

        /// <summary>
        /// Same forwarding as GetIndexedColor, for line pattern.
        /// </summary>
        public unsafe UInt32 GetIndexedLinePattern(int index)
        {
        UInt32 nativeReturn;

        /* ---- native call            ---------------*/
        nativeReturn = NativeMethods.ViewContext_GetIndexedLinePattern (m_native, index);

        /* ---- Return ---------------*/
        return nativeReturn;
        
        } // GetIndexedLinePattern

        /// <summary>
        /// The setters below come in pairs, one taking an OverrideMatSymbology and one an
        /// ElementMatSymbology. Each rejects null through VerifyNotNull and then passes the
        /// target's native pointer with the index, so the native call writes into that symbology.
        /// </summary>
        public unsafe void SetIndexedLineColor(OverrideMatSymbology ovrMatSymb, int index)
        {
        Bentley.GeometryNET.StatusHandler.VerifyNotNull (ovrMatSymb, "elementMatSymbology");
        /* ---- Marshal managed param 'ovrMatSymb' ---------------*/
        Bentley.DgnPlatform.OvrMatSymb* ovrMatSymbNat;
        ovrMatSymbNat = ovrMatSymb.GetNativeP();

        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_SetIndexedLineColor (m_native, ovrMatSymbNat, index);
        
        } // SetIndexedLineColor

        /// <summary>
        /// ElementMatSymbology overload of the pair: the null check, then the native pointer plus
        /// the index.
        /// </summary>
        public unsafe void SetIndexedLineColor(ElementMatSymbology elemMatSymb, int index)
        {
        Bentley.GeometryNET.StatusHandler.VerifyNotNull (elemMatSymb, "elementMatSymbology");
        /* ---- Marshal managed param 'elemMatSymb' ---------------*/
        Bentley.DgnPlatform.ElemMatSymb* elemMatSymbNat;
        elemMatSymbNat = elemMatSymb.GetNativeP();

        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_SetIndexedLineColor (m_native, elemMatSymbNat, index);
        
        } // SetIndexedLineColor

        /// <summary>
        /// Fill color pair, override variant; null is rejected before the pointer is taken.
        /// </summary>
        public unsafe void SetIndexedFillColor(OverrideMatSymbology ovrMatSymb, int index)
        {
        Bentley.GeometryNET.StatusHandler.VerifyNotNull (ovrMatSymb, "elementMatSymbology");
        /* ---- Marshal managed param 'ovrMatSymb' ---------------*/
        Bentley.DgnPlatform.OvrMatSymb* ovrMatSymbNat;
        ovrMatSymbNat = ovrMatSymb.GetNativeP();

        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_SetIndexedFillColor (m_native, ovrMatSymbNat, index);
        
        } // SetIndexedFillColor

        /// <summary>
        /// Fill color pair, element variant.
        /// </summary>
        public unsafe void SetIndexedFillColor(ElementMatSymbology elemMatSymb, int index)
        {
        Bentley.GeometryNET.StatusHandler.VerifyNotNull (elemMatSymb, "elementMatSymbology");
        /* ---- Marshal managed param 'elemMatSymb' ---------------*/
        Bentley.DgnPlatform.ElemMatSymb* elemMatSymbNat;
        elemMatSymbNat = elemMatSymb.GetNativeP();

        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_SetIndexedFillColor (m_native, elemMatSymbNat, index);
        
        } // SetIndexedFillColor

        /// <summary>
        /// Line width pair, override variant.
        /// </summary>
        public unsafe void SetIndexedLineWidth(OverrideMatSymbology ovrMatSymb, int index)
        {
        Bentley.GeometryNET.StatusHandler.VerifyNotNull (ovrMatSymb, "elementMatSymbology");
        /* ---- Marshal managed param 'ovrMatSymb' ---------------*/
        Bentley.DgnPlatform.OvrMatSymb* ovrMatSymbNat;
        ovrMatSymbNat = ovrMatSymb.GetNativeP();

        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_SetIndexedLineWidth (m_native, ovrMatSymbNat, index);
        
        } // SetIndexedLineWidth

        /// <summary>
        /// Line width pair, element variant.
        /// </summary>
        public unsafe void SetIndexedLineWidth(ElementMatSymbology elemMatSymb, int index)
        {
        Bentley.GeometryNET.StatusHandler.VerifyNotNull (elemMatSymb, "elementMatSymbology");
        /* ---- Marshal managed param 'elemMatSymb' ---------------*/
        Bentley.DgnPlatform.ElemMatSymb* elemMatSymbNat;
        elemMatSymbNat = elemMatSymb.GetNativeP();

        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_SetIndexedLineWidth (m_native, elemMatSymbNat, index);
        
        } // SetIndexedLineWidth

        /// <summary>
        /// Line pattern pair, override variant.
        /// </summary>
        public unsafe void SetIndexedLinePattern(OverrideMatSymbology ovrMatSymb, int index)
        {
        Bentley.GeometryNET.StatusHandler.VerifyNotNull (ovrMatSymb, "elementMatSymbology");
        /* ---- Marshal managed param 'ovrMatSymb' ---------------*/
        Bentley.DgnPlatform.OvrMatSymb* ovrMatSymbNat;
        ovrMatSymbNat = ovrMatSymb.GetNativeP();

        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_SetIndexedLinePattern (m_native, ovrMatSymbNat, index);
        
        } // SetIndexedLinePattern

        /// <summary>
        /// Line pattern pair, element variant.
        /// </summary>
        public unsafe void SetIndexedLinePattern(ElementMatSymbology elemMatSymb, int index)
        {
        Bentley.GeometryNET.StatusHandler.VerifyNotNull (elemMatSymb, "elementMatSymbology");
        /* ---- Marshal managed param 'elemMatSymb' ---------------*/
        Bentley.DgnPlatform.ElemMatSymb* elemMatSymbNat;
        elemMatSymbNat = elemMatSymb.GetNativeP();

        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_SetIndexedLinePattern (m_native, elemMatSymbNat, index);
        
        } // SetIndexedLinePattern

        /// <summary>
        /// Builds a new IViewDraw on every call, sharing m_container; the base constructor casts
        /// the pointer to IDrawGeom.
        /// </summary>
        public unsafe IViewDraw GetIViewDraw()
        {
        Bentley.DgnPlatform.IViewDraw* nativeReturnNative;
        IViewDraw nativeReturn;

        /* ---- native call            ---------------*/
        nativeReturnNative =  NativeMethods.ViewContext_GetIViewDraw (m_native);

        /* ---- Unmarshal result       ---------------*/
        nativeReturn = new IViewDraw(nativeReturnNative, m_container);

        /* ---- Return ---------------*/
        return nativeReturn;
        
        } // GetIViewDraw

        /// <summary>
        /// Builds a new IDrawGeometry on every call, sharing m_container.
        /// </summary>
        public unsafe IDrawGeometry GetIDrawGeometry()
        {
        Bentley.DgnPlatform.IDrawGeom* nativeReturnNative;
        IDrawGeometry nativeReturn;

        /* ---- native call            ---------------*/
        nativeReturnNative =  NativeMethods.ViewContext_GetIDrawGeometry (m_native);

        /* ---- Unmarshal result       ---------------*/
        nativeReturn = new IDrawGeometry(nativeReturnNative, m_container);

        /* ---- Return ---------------*/
        return nativeReturn;
        
        } // GetIDrawGeometry

        public unsafe void DrawStyledBSplineCurve2d(Bentley.GeometryNET.MSBsplineCurve curve, double zDepth)
        {
        /* ---- Marshal managed param 'curve' ---------------*/
        Bentley.MSBsplineCurve* curveNat;
        // The styled draws use the same unwrap, call, KeepAlive sequence as the IDrawGeometry
        // draws, and the 2d variants also take zDepth.
        curveNat = Convert.UnWrapMSBsplineCurve (curve, false);

        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_DrawStyledBSplineCurve2d (m_native, curveNat, zDepth);

        /* ---- Return ---------------*/
        GC.KeepAlive (curve);
        
        } // DrawStyledBSplineCurve2d

        public unsafe void DrawStyledBSplineCurve3d(Bentley.GeometryNET.MSBsplineCurve curve)
        {
        /* ---- Marshal managed param 'curve' ---------------*/
        Bentley.MSBsplineCurve* curveNat;
        // 3d variant of the styled curve draw, with no zDepth.
        curveNat = Convert.UnWrapMSBsplineCurve (curve, false);

        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_DrawStyledBSplineCurve3d (m_native, curveNat);

        /* ---- Return ---------------*/
        GC.KeepAlive (curve);
        
        } // DrawStyledBSplineCurve3d

        public unsafe void DrawStyledCurveVector2d(Bentley.GeometryNET.CurveVector curve, double zDepth)
        {
        /* ---- Marshal managed param 'curve' ---------------*/
        Bentley.CurveVector* curveNat;
        // Styled curve vector draw in 2d, with zDepth passed through.
        curveNat = Convert.UnWrapCurveVector (curve, false);

        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_DrawStyledCurveVector2d (m_native, curveNat, zDepth);

        /* ---- Return ---------------*/
        GC.KeepAlive (curve);
        
        } // DrawStyledCurveVector2d

        public unsafe void DrawStyledCurveVector3d(Bentley.GeometryNET.CurveVector curve)
        {
        /* ---- Marshal managed param 'curve' ---------------*/
        Bentley.CurveVector* curveNat;
        // 3d styled curve vector draw, with no zDepth.
        curveNat = Convert.UnWrapCurveVector (curve, false);

        /* ---- native call            ---------------*/
        NativeMethods.ViewContext_DrawStyledCurveVector3d (m_native, curveNat);

        /* ---- Return ---------------*/
        GC.KeepAlive (curve);
        
        } // DrawStyledCurveVector3d

        /// <summary>
        /// Returns the native stop flag as a one-byte bool, with no managed state involved.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool CheckStop()
        {
        bool nativeReturn;

        /* ---- native call            ---------------*/
        nativeReturn = NativeMethods.ViewContext_CheckStop (m_native);

        /* ---- Return ---------------*/
        return nativeReturn;
        
        } // CheckStop
        } // ViewContext
    } // DgnPlatformNET
