/*
 * Converts between native platform objects and their managed wrappers, in both directions. The
 * Wrap and Convert…ToManaged methods take a native pointer and either build a new managed wrapper
 * around it or get one from a lookup method on the wrapper type. The UnWrap methods go the other
 * way: they ask a managed geometry wrapper for its native address through DereferenceToNative.
 * Converters whose parameter is a smart-pointer holder (…Ptr) usually test it with
 * NativeInterop.IsValid and extract the raw pointer with NativeInterop.Get, while raw-pointer
 * converters often test for null directly. The ACS and transaction managers are cached through
 * GCHandle slots in a shared singleton block, and further helpers copy native vectors, strings,
 * times and rectangles into managed values.
 */
using StatusHandler = Bentley.GeometryNET.StatusHandler;
using System;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.Elements;


namespace Bentley.DgnPlatformNET
    {
    internal abstract partial class WrapperHelper
        {
        /// <summary>
        /// Creates a new instance of a PolyfaceHeader from the native code object and wraps it.
        /// </summary>
        /// <param name="native"> IntPtr that point to the native Bentley::Geometry::PolyfaceHeader object.</param>
        /// <returns>A new managed wrapper PolyfaceHeader that own the native buffer.</returns>
        //! @private
        internal static unsafe Bentley.GeometryNET.PolyfaceHeader WrapPolyfaceHeader(Bentley.Geometry.PolyfaceHeader* native)
            {
            // The typed native pointer becomes an untyped IntPtr because CreateFromNative accepts
            // only an address; only the address is passed here, and building the managed mesh is
            // left to CreateFromNative.
            IntPtr inputIntPtr = new System.IntPtr (native);
            return Bentley.GeometryNET.PolyfaceHeader.CreateFromNative(inputIntPtr);
            }
        /// <summary>
        /// Converts the managed PolyfaceHeader to a native object.
        /// </summary>
        /// <param name="managedMesh">A managed wrapper mesh object.</param>
        /// <returns>A pointer to the native Bentley::Geometry::PolyfaceHeader object.</returns>
        //! @private
        internal static unsafe Bentley.Geometry.PolyfaceHeader* UnWrapPolyfaceHeader(Bentley.GeometryNET.PolyfaceHeader managedMesh, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            // DereferenceToNative does all the work: it receives the wrapper and the allowNull
            // flag unchanged and returns the native address as an IntPtr. Whatever it does for a
            // null wrapper is what this method does.
            IntPtr inputIntPtr = Bentley.GeometryNET.PolyfaceHeader.DereferenceToNative(managedMesh, allowNull);
            // ToPointer gives an untyped pointer, and the explicit cast restores the native mesh
            // type with no runtime check. The returned pointer is only as valid as the address
            // DereferenceToNative reported.
            return (Bentley.Geometry.PolyfaceHeader*)inputIntPtr.ToPointer();
            }
        /// <summary>
        /// Converts the managed CurvePrimitive to a native object.
        /// </summary>
        /// <param name="managedCurve">A managed wrapper CurvePrimitive object.</param>
        /// <returns>A pointer to the native Bentley::Geometry::CurvePrimitive object.</returns>
        //! @private
        internal static unsafe Bentley.Geometry.ICurvePrimitive* UnWrapCurvePrimitive(Bentley.GeometryNET.CurvePrimitive managedCurve, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            // Same two-step path as UnWrapPolyfaceHeader: CurvePrimitive.DereferenceToNative
            // supplies the address and applies the allowNull flag exactly as passed in.
            IntPtr inputIntPtr = Bentley.GeometryNET.CurvePrimitive.DereferenceToNative(managedCurve, allowNull);
            // The untyped address is reinterpreted as the native curve-primitive interface
            // pointer. A pointer cast in C# never adjusts the address, so the address
            // DereferenceToNative returned must already be that interface's address.
            return (Bentley.Geometry.ICurvePrimitive*)inputIntPtr.ToPointer();
            }
        /// <summary>
        /// Converts the managed SolidPrimitive to a native object.
        /// </summary>
        /// <param name="managedSolid">A managed wrapper SolidPrimitive object.</param>
        /// <returns>A pointer to the native Bentley::Geometry::SolidPrimitive object.</returns>
        //! @private
        internal static unsafe Bentley.Geometry.ISolidPrimitive* UnWrapSolidPrimitive(Bentley.GeometryNET.SolidPrimitive managedSolid, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            // SolidPrimitive.DereferenceToNative receives the managed solid and the allowNull flag
            // unchanged and returns the native address.
            IntPtr inputIntPtr = Bentley.GeometryNET.SolidPrimitive.DereferenceToNative(managedSolid, allowNull);
            // The address is reinterpreted as the native solid-primitive interface pointer without
            // any check or address adjustment.
            return (Bentley.Geometry.ISolidPrimitive*)inputIntPtr.ToPointer();
            }
        /// <summary>
        /// Convert the CurveVector native pointer into a Managed CurveVector.
        /// </summary>
        /// <param name="native">Pointer to a <c>CurveVector</c> native object.</param>
        /// <returns>The managed CurveVector</returns>
        //! @private
        internal static unsafe Bentley.GeometryNET.CurveVector WrapCurveVector(Bentley.Geometry.CurveVector* native)
            {
            // The typed CurveVector pointer is wrapped in an IntPtr so the managed CurveVector
            // factory, which takes an untyped address, can build the wrapper.
            IntPtr inputIntPtr = new System.IntPtr(native);
            return Bentley.GeometryNET.CurveVector.CreateFromNative(inputIntPtr);
            }
        /// <summary>
        /// Convert the managed CurveVector into a native pointer.  If the wrapping  object does not manage the native pointer, the function forces the correct number of reference counts for an unmanaged native object and the managed wrapper forgets the native pointer.
        /// </summary>
        /// <param name="managedCurve">A managed curve vector object.</param>
        /// <returns>A pointer to the native <c>Bentley::Geometry::CurveVector</c>.</returns>
        //! @private
        internal static unsafe Bentley.Geometry.CurveVector* UnWrapCurveVector(Bentley.GeometryNET.CurveVector managedCurve, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            // Per the summary, DereferenceToNative may also adjust reference counts and make the
            // wrapper forget its pointer. Because of that, one managed curve vector should not be
            // unwrapped twice and then expected to still refer to the native object.
            IntPtr inputIntPtr = Bentley.GeometryNET.CurveVector.DereferenceToNative(managedCurve, allowNull);
            // The address is cast back to the native CurveVector type. No copy is involved at this
            // step.
            return (Bentley.Geometry.CurveVector*)inputIntPtr.ToPointer();
            }
        /// <summary>
        /// Convert the MSInterpolationCurve native pointer into a Managed MSInterpolationCurve.
        /// </summary>
        /// <param name="native">Pointer to a <c>MSInterpolationCurve</c> native object.</param>
        /// <returns>Always null.</returns>
        //! @private
        internal static unsafe Bentley.GeometryNET.MSInterpolationCurve WrapMSInterpolationCurve(Bentley.Geometry.msinterpolationcurve* native)
            {
            return null;
            }
        /// <summary>
        /// Convert the managed MSInterpolationCurve into a native pointer.
        /// </summary>
        /// <param name="managedCurve">A managed MSInterpolationCurve object.</param>
        /// <returns>Always null.</returns>
        //! @private
        internal static unsafe Bentley.Geometry.msinterpolationcurve* UnWrapMSInterpolationCurve(Bentley.GeometryNET.MSInterpolationCurve managedCurve, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            return null;
            }
        /// <summary>
        /// Convert the MSBsplineCurve native pointer into a Managed MSBsplineCurve.
        /// </summary>
        /// <param name="native">Pointer to a <c>MSBsplineCurve</c> native object.</param>
        /// <returns>The managed MSBsplineCurve</returns>
        //! @private
        internal static unsafe Bentley.GeometryNET.MSBsplineCurve WrapMSBsplineCurve(Bentley.Geometry.MSBsplineCurve* native)
            {
            // Same path as the other Wrap methods: the native B-spline curve address goes through
            // an IntPtr into MSBsplineCurve.CreateFromNative.
            IntPtr inputIntPtr = new System.IntPtr(native);
            return Bentley.GeometryNET.MSBsplineCurve.CreateFromNative(inputIntPtr);
            }
        /// <summary>
        /// Convert the managed MSBsplineCurve into a native pointer.  If the wrapping  object does not manage the native pointer, the function forces the correct number of reference counts for an unmanaged native object and the managed wrapper forgets the native pointer.
        /// </summary>
        /// <param name="managedCurve">A managed MSBsplineCurve object.</param>
        /// <returns>A pointer to the native <c>Bentley::Geometry::MSBsplineCurve</c>.</returns>
        //! @private
        internal static unsafe Bentley.Geometry.MSBsplineCurve* UnWrapMSBsplineCurve(Bentley.GeometryNET.MSBsplineCurve managedCurve, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            // The allowNull flag and the wrapper go unchanged to
            // MSBsplineCurve.DereferenceToNative, which owns the null handling and the
            // reference-count handling described in the summary.
            IntPtr inputIntPtr = Bentley.GeometryNET.MSBsplineCurve.DereferenceToNative(managedCurve, allowNull);
            // The untyped result is reinterpreted as the native MSBsplineCurve pointer.
            return (Bentley.Geometry.MSBsplineCurve*)inputIntPtr.ToPointer();
            }
        /// <summary>
        /// Convert the MSBsplineSurface native pointer into a Managed MSBsplineSurface.
        /// </summary>
        /// <param name="native">Pointer to a <c>MSBsplineSurface</c> native object.</param>
        /// <returns>The managed MSBsplineSurface</returns>
        //! @private
        internal static unsafe Bentley.GeometryNET.MSBsplineSurface WrapMSBsplineSurface(Bentley.Geometry.MSBsplineSurface* native)
            {
            // The native surface address is passed as an IntPtr to
            // MSBsplineSurface.CreateFromNative, which builds the managed surface.
            IntPtr inputIntPtr = new System.IntPtr(native);
            return Bentley.GeometryNET.MSBsplineSurface.CreateFromNative(inputIntPtr);
            }
        /// <summary>
        /// Convert the managed MSBsplineSurface into a native pointer.  If the wrapping  object does not manage the native pointer, the function forces the correct number of reference counts for an unmanaged native object and the managed wrapper forgets the native pointer.
        /// </summary>
        /// <param name="managedSurface">A managed MSBsplineSurface object.</param>
        /// <returns>A pointer to the native <c>Bentley::Geometry::MSBsplineSurface</c>.</returns>
        //! @private
        internal static unsafe Bentley.Geometry.MSBsplineSurface* UnWrapMSBsplineSurface(Bentley.GeometryNET.MSBsplineSurface managedSurface, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            // MSBsplineSurface.DereferenceToNative returns the native address and applies
            // allowNull. Per the summary, the wrapper may give up its pointer in the process.
            IntPtr inputIntPtr = Bentley.GeometryNET.MSBsplineSurface.DereferenceToNative(managedSurface, allowNull);
            // The address is reinterpreted as the native MSBsplineSurface pointer without a check.
            return (Bentley.Geometry.MSBsplineSurface*)inputIntPtr.ToPointer();
            }
        /// <summary>
        /// Converts an unmanaged data pointer into a managed DisplayStyle object.
        /// </summary>
        /// <param name="native">    <INTERNAL_UnmanagedPassing> To be passed into unmanaged code. </INTERNAL_UnmanagedPassing></param>
        /// <returns>
        /// Return Managed form of the DisplayStyle object 
        /// Reference counting on the native object is handled correctly when converting to the managed object.
        ///  <INTERNAL_UnmanagedPassing> To be passed into unmanaged code. </INTERNAL_UnmanagedPassing>
        /// </returns>
        //! @private
        internal static unsafe Bentley.DgnPlatformNET.DisplayStyle ConvertDisplayStylePtrToManaged(Bentley.DgnPlatform.DisplayStylePtr* native)
            {
            // NativeInterop.Get takes the raw DisplayStyle address out of the smart-pointer
            // holder. There is no IsValid test first, so whatever address Get returns, even for an
            // empty holder, is passed to CreateFromNative.
            IntPtr inputIntPtr = new System.IntPtr(NativeInterop.Get(native));
            // DisplayStyle.CreateFromNative builds the managed style from the untyped address.
            return Bentley.DgnPlatformNET.DisplayStyle.CreateFromNative(inputIntPtr);
            }
        //==========================================
        internal static unsafe Bentley.DgnPlatformNET.XmlFragment ConvertXmlFragmentPtrToManaged(Bentley.DgnPlatform.XmlFragmentPtr* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.XmlFragmentList ConvertXmlFragmentListPtrToManaged(Bentley.DgnPlatform.XmlFragmentListPtr* native)
            {
	        return null;
            }
        //==========================================
        internal static unsafe Bentley.DgnPlatformNET.Bitmask ConvertBitmaskToManaged(Bentley.DgnPlatform.BitMask* native)
        	{
	        // A null native mask maps to a null managed reference rather than to a Bitmask around
	        // nothing.
	        if(native==null)
		        {
		        return null;
		        }
	        // The Bitmask constructor receives the native pointer directly; only the null case is
	        // filtered above.
	        Bitmask result = new Bitmask(native);
	        return result;
	        }
        //==========================================
        internal static unsafe System.ValueType ConvertCameraInfoToManaged(Bentley.DgnPlatform.CameraInfo* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.ClipDescr ConvertClipDescrToManaged(Bentley.DgnPlatform.ClipDescr* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.ClipPlaneSet ConvertClipPlaneSetToManaged(Bentley.ClipPlaneSet* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.DisplayPath ConvertDisplayPathPtrToManaged(Bentley.DgnPlatform.DisplayPathPtr* native)
            {
            // This is the pattern most holder converters below follow. IsValid tests the holder,
            // and only a valid holder has its raw pointer extracted with Get and passed to the
            // wrapper's constructor. An invalid holder gives null.
            return !NativeInterop.IsValid(native) ? null : new DisplayPath(NativeInterop.Get(native));
            }
        internal static unsafe Bentley.DgnPlatformNET.DsigAnnotationData ConvertDsigAnnotationDataToManaged(Bentley.DsigAnnotationData* native)
            {
	        return null;
            }
        internal static unsafe ElementMatSymbology ConvertElemMatSymbToManaged(Bentley.DgnPlatform.ElemMatSymb* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.ElementDisplayParameters ConvertElemDisplayParamsToManaged(Bentley.DgnPlatform.ElemDisplayParams* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.FenceParams ConvertFenceParamsToManaged(Bentley.DgnPlatform.FenceParams* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.Host ConvertHostToManaged(Bentley.DgnPlatform.DgnFileIOLib.Host* native)
            {
	        return null;
            }
        internal static unsafe ACSManager ConvertIACSManagerToManaged(Bentley.DgnPlatform.IACSManager* native)
        	{
            ACSManager acsMngr = null;
            
            // There is only one ACS mngr per unmanaged session.  Check the managed singleton list to see if we have already wrapped it
            IntPtr handlePtr = new IntPtr(NativeInterop.GetManagedSingletons()->m__acsMngr);
            // The singleton slot stores a GCHandle as an integer. Converting it back requires that
            // the slot already holds an allocated handle, because a zero value makes the GCHandle
            // conversion throw InvalidOperationException.
            GCHandle managedGCHandle = (GCHandle)handlePtr;
            // Target stays null until the first wrap, so the null test below tells a first call
            // apart from later ones. The cast throws InvalidCastException if the handle references
            // an object of another type.
            acsMngr = (ACSManager) managedGCHandle.Target;
            
            // 1st time this is being called.  Wrap it and store in singleton list
            if(acsMngr == null)
                {
                // The wrapper is built around the native pointer of this first call only. Every
                // later call returns this same instance and ignores its own native argument.
                acsMngr = new ACSManager(native);

                // Get pointer to managed singletons impl
                ManagedSingletonsImpl* managedSingletonsImpl = NativeInterop.GetManagedSingletons();

                // The handle is read again from the same slot field, so it is the same handle
                // value that was examined above.
                IntPtr tempHandlePtr = new IntPtr(managedSingletonsImpl->m__acsMngr);
                GCHandle tmpGCHandle = (GCHandle)tempHandlePtr;
                // Setting Target changes, in place, the object the existing handle refers to. The
                // integer stored in the slot therefore stays the same, and the next lookup finds
                // this wrapper without the slot being rewritten.
                tmpGCHandle.Target = acsMngr;
                }
    	    return acsMngr;
            }
        internal static unsafe AuxiliaryCoordinateSystem ConvertIAuxCoordSysToManaged(Bentley.DgnPlatform.IAuxCoordSys* native, object container)
            {
	        // A null interface pointer gives null; otherwise the container object is stored with
	        // the wrapper alongside the native pointer.
	        if(native==null)
		        {
		        return null;
		        }
	        AuxiliaryCoordinateSystem result = new AuxiliaryCoordinateSystem(native, container);
	        return result;
            }
        internal static unsafe Bentley.DgnPlatformNET.AuxiliaryCoordinateSystem ConvertIAuxCoordSysPtrToManaged(Bentley.DgnPlatform.IAuxCoordSysPtr* native)
            {
            // An empty or invalid holder gives null, not a wrapper around a missing system.
            if( !NativeInterop.IsValid(native) )
                {
                return null;
                }

            // Holder-based coordinate systems are wrapped with a null container, unlike
            // ConvertIAuxCoordSysToManaged, which passes its caller's container through.
            AuxiliaryCoordinateSystem result = new AuxiliaryCoordinateSystem(NativeInterop.Get(native), null);
            return result;
            }
        internal static unsafe Bentley.DgnPlatformNET.ICachedDraw ConvertICachedDrawToManaged(Bentley.DgnPlatform.ICachedDraw* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.IDrawGeom ConvertIDrawGeomToManaged(Bentley.DgnPlatform.IDrawGeom* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.IElementState ConvertIElementStateToManaged(Bentley.DgnPlatform.IElementState* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.INamedViewElementHandler ConvertINamedViewElementHandlerToManaged(Bentley.DgnPlatform.INamedViewElementHandler* native)
            {
	        return null;
            }
        //! @private
        internal static unsafe Bentley.DgnPlatformNET.IPickGeom ConvertIPickGeomToManaged(Bentley.DgnPlatform.IPickGeom* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.ISprite ConvertISpriteToManaged(Bentley.DgnPlatform.ISprite* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.TransactionManager ConvertITxnManagerToManaged(Bentley.DgnPlatform.ITxnManager* native)
        	{
            Bentley.DgnPlatformNET.TransactionManager txnMgr = null;
            
            // There is only one txn mngr per unmanaged session.  Check the managed singleton list to see if we have already wrapped it
            IntPtr handlePtr = new IntPtr(NativeInterop.GetManagedSingletons()->m__txnMngr);
            GCHandle managedGCHandle = (GCHandle)handlePtr;
            // A null Target means no managed transaction manager has been cached yet.
            txnMgr = (Bentley.DgnPlatformNET.TransactionManager) managedGCHandle.Target;
            
            // 1st time this is being called.  Wrap it and store in singleton list
            if(txnMgr == null)
                {
                // Unlike the ACS manager, this wrapper is built without the native pointer, so the
                // native argument plays no part on either path.
                txnMgr = new Bentley.DgnPlatformNET.TransactionManager();

                // Get pointer to managed singletons impl
                ManagedSingletonsImpl* managedSingletonsImpl = NativeInterop.GetManagedSingletons();

                IntPtr tempHandlePtr = new IntPtr(managedSingletonsImpl->m__txnMngr);
                GCHandle tmpGCHandle = (GCHandle)tempHandlePtr;
                // Pointing the existing handle at the new object is what makes later calls return
                // this instance instead of creating another.
                tmpGCHandle.Target = txnMgr;
		        }
	
            return txnMgr;
	        }
        internal static unsafe Bentley.DgnPlatformNET.IViewDraw ConvertIViewDrawToManaged(Bentley.DgnPlatform.IViewDraw* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.IViewOutput ConvertIViewOutputToManaged(Bentley.DgnPlatform.IViewOutput* native)
            {
	        return null;
            }
        internal static unsafe LineStyleSymbology ConvertLineStyleSymbToManaged(Bentley.DgnPlatform.LineStyleSymb* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.MSCameraParameters ConvertMSCameraParamsToManaged(Bentley.DgnPlatform.CameraParams* native)
            {
	        return null;
            }
		/// <private>
        internal static unsafe Bentley.DgnPlatformNET.NamedViewPropMask ConvertNamedViewPropMaskPtrToManaged(Bentley.DgnPlatform.NamedViewPropMaskPtr* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.Viewport ConvertViewportToManaged(Bentley.DgnPlatform.Viewport* native)
            {
	        return null;
            }
        internal static unsafe OverrideMaterialSymbology ConvertOvrMatSymbToManaged(Bentley.DgnPlatform.OvrMatSymb* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.SolidKernelEntity ConvertISolidKernelEntityPtrToManaged(Bentley.DgnPlatform.ISolidKernelEntityPtr* native)
            {
	        return null;
            }
        internal static unsafe Bentley.DgnPlatformNET.GradientSymbology ConvertGradientSymbToManaged(Bentley.DgnPlatform.GradientSymb* native)
        	{
	        if(native==null)
		        {
		        return null;
		        }
	        // GradientSymbology wraps the pointer directly once the null case has been filtered
	        // out.
	        GradientSymbology result = new GradientSymbology(native);
	        return result;
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnTextStyle ConvertDgnTextStylePtrToManaged(Bentley.DgnPlatform.DgnTextStylePtr* native)
            {
            // A valid holder yields a DgnTextStyle around the extracted raw pointer; an invalid
            // one yields null.
            return !NativeInterop.IsValid(native) ? null : new DgnTextStyle (NativeInterop.Get(native) );
            }
        internal static unsafe Bentley.DgnPlatformNET.DgnTextStyleApplyable ConvertIDgnTextStyleApplyableToManaged(Bentley.DgnPlatform.IDgnTextStyleApplyable* native, object container)
            {
	        // There is no null test here: the pointer and its container are passed straight to the
	        // DgnTextStyleApplyable constructor.
	        return new Bentley.DgnPlatformNET.DgnTextStyleApplyable(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.TextStylePropertyMask ConvertTextStylePropertyMaskPtrToManaged(Bentley.DgnPlatform.TextStylePropertyMaskPtr* native)
            {
            // Same IsValid-then-Get pattern; the property mask wraps the raw pointer held by the
            // smart pointer.
            return !NativeInterop.IsValid(native) ? null : new TextStylePropertyMask(NativeInterop.Get(native));
            }
        internal static unsafe Bentley.DgnPlatformNET.DimStylePropMask ConvertDimStylePropMaskPtrToManaged(Bentley.DgnPlatform.DimStylePropMaskPtr* native)
            {
            return !NativeInterop.IsValid(native) ? null : new DimStylePropMask (NativeInterop.Get(native));
            }
        internal static unsafe Bentley.DgnPlatformNET.DimensionStyle ConvertDimensionStylePtrToManaged(Bentley.DgnPlatform.DimensionStylePtr* native)
            {
            return !NativeInterop.IsValid(native) ? null : new DimensionStyle (NativeInterop.Get(native));
            }
        internal static unsafe Bentley.DgnPlatformNET.DisplayStyleFlags ConvertDisplayStyleFlagsToManaged(Bentley.DgnPlatform.DisplayStyleFlags* native)
        	{
        	// The flags object is created empty and then bound to the native flags through
        	// SetNative. There is no null test, so a null pointer reaches SetNative unchanged.
        	DisplayStyleFlags flags = new DisplayStyleFlags();
	        flags.SetNative(native);
	        return flags;
	        }
        internal static unsafe Bentley.DgnPlatformNET.LineStyleParameters ConvertLineStyleParamsToManaged(Bentley.DgnPlatform.LineStyleParams* native)
        	{
	        if(native==null)
		        {
		        return null;
		        }
	        return null;
	        }
        internal static unsafe LsCompoundComponent ConvertLsCompoundComponentPtrToManaged(Bentley.DgnPlatform.LsCompoundComponentPtr* native)
        	{
	        // The holder-based line-style components are wrapped with a null container, unlike
	        // their raw-pointer counterparts further down, which take one from the caller.
	        return !NativeInterop.IsValid(native) ? null : new LsCompoundComponent(NativeInterop.Get(native), null);
	        }
        internal static unsafe LsInternalComponent ConvertLsInternalComponentPtrToManaged(Bentley.DgnPlatform.LsInternalComponentPtr* native)
        	{
	        return !NativeInterop.IsValid(native) ? null : new LsInternalComponent(NativeInterop.Get(native), null);
	        }
        internal static unsafe LsPointComponent ConvertLsPointComponentPtrToManaged(Bentley.DgnPlatform.LsPointComponentPtr* native)
        	{
	        return !NativeInterop.IsValid(native) ? null : new LsPointComponent(NativeInterop.Get(native), null);
	        }
        internal static unsafe LsResourceFileMap ConvertLsResourceFileMapPtrToManaged(Bentley.DgnPlatform.LsResourceFileMapPtr* native)
        	{
            // The resource file map constructor takes only the raw pointer, with no container
            // argument.
            return !NativeInterop.IsValid(native) ? null : new LsResourceFileMap(NativeInterop.Get(native));
	        }
        internal static unsafe LsStrokePatternComponent ConvertLsStrokePatternComponentPtrToManaged(Bentley.DgnPlatform.LsStrokePatternComponentPtr* native)
        	{
            return !NativeInterop.IsValid(native) ? null : new LsStrokePatternComponent(NativeInterop.Get(native), null);
	        }
        internal static unsafe LsSymbolGraphicsCreator ConvertLsSymbolGraphicsCreatorPtrToManaged(Bentley.DgnPlatform.LsSymbolGraphicsCreatorPtr* native)
        	{
	        return !NativeInterop.IsValid(native) ? null : new LsSymbolGraphicsCreator(NativeInterop.Get(native));
	        }
        internal static unsafe NamedGroupCollection ConvertNamedGroupCollectionPtrToManaged(Bentley.DgnPlatform.NamedGroupCollectionPtr* native)
        	{
            // A valid holder gives a NamedGroupCollection around the native collection.
            return !NativeInterop.IsValid(native) ? null : new NamedGroupCollection(NativeInterop.Get(native));
	        }
        internal static unsafe NamedGroupMember ConvertNamedGroupMemberToManaged(Bentley.DgnPlatform.NamedGroupMember* native, NamedGroup container)
        	{
	        // A null member pointer gives null; otherwise the member is tied to the NamedGroup
	        // passed in as its container.
	        return native==null ? null : new NamedGroupMember(native, container);
	        }
        internal static unsafe NamedGroup ConvertNamedGroupPtrToManaged(Bentley.DgnPlatform.NamedGroupPtr* native)
        	{
	        // The holder form passes true as the second constructor argument, while
	        // ConvertNamedGroupToManaged below, which takes a raw pointer, passes false.
	        return !NativeInterop.IsValid(native) ? null : new NamedGroup(NativeInterop.Get(native), true);
	        }
        internal static unsafe Bentley.DgnPlatformNET.NamedGroup ConvertNamedGroupToManaged(Bentley.DgnPlatform.NamedGroup* native)
        	{
	        if(native==null)
		        {
		        return null;
		        }
	        // Raw NamedGroup pointers get false as the second constructor argument, the opposite
	        // of the holder form above.
	        Bentley.DgnPlatformNET.NamedGroup result = new Bentley.DgnPlatformNET.NamedGroup(native, false);
	        return result;
	        }
        //==========================================
        internal static unsafe int[] ConvertIntVectorToManaged(Bentley.bentley_containers.IntVector* native)
            {
	        int loopup;
	        // The array is sized from one read of the native count, and the loop bound reads Size
	        // again on every pass. The two agree only if the vector does not change during the
	        // copy. An empty vector gives a zero-length array.
	        int[] destArr = new int[(int) NativeInterop.Size(native)];
            loopup = 0;
	        while (loopup < (int) NativeInterop.Size(native))
		        {
		        // At returns a pointer to the element at that index, and the value is copied out
		        // through it. The index is cast to uint because At takes an unsigned index.
		        int *lpTemp = NativeInterop.At(native, (uint) loopup);
		        destArr[loopup] = *lpTemp;
		        ++loopup;
		        }
	        return destArr;
            }
        internal static unsafe uint[] ConvertSizeVectorToManaged(Bentley.bentley_containers.SizeVector* native)
            {
	        int loopup;
	        // Same element-by-element copy as ConvertIntVectorToManaged, with each element read
	        // through a uint pointer into a uint array.
	        uint[] destArr = new uint[(int) NativeInterop.Size(native)];
            loopup = 0;
	        while (loopup < (int) NativeInterop.Size(native))
		        {
		        uint *lpTemp = NativeInterop.At(native, (uint) loopup);
		        destArr[loopup] = *lpTemp;
		        ++loopup;
		        }
	        return destArr;
            }
        internal static unsafe bool[] ConvertBoolVectorToManaged(Bentley.bentley_containers.BoolVector* native)
            {
	        int loopup;
	        // One managed bool is produced per native element, in the same order.
	        bool[] destArr = new bool[(int) NativeInterop.Size(native)];
            loopup = 0;
	        while (loopup < (int) NativeInterop.Size(native))
		        {
		        bool *lpTemp = NativeInterop.At(native, (uint) loopup);
		        // Each element is read as a raw byte, and any nonzero byte becomes true. A stored
		        // 2 therefore reads as true just like 1, whatever bit pattern the native side
		        // used.
		        destArr[loopup] = (*(byte*)lpTemp != 0);
		        ++loopup;
		        }
	        return destArr;
            }
        internal static unsafe byte[] ConvertByteVectorToManaged(Bentley.bentley_containers.ByteVector* native)
            {
	        int loopup;
	        // Bytes are copied one at a time through At. An empty vector gives a zero-length array
	        // rather than null.
	        byte[] destArr = new byte[(int) NativeInterop.Size(native)];
            loopup = 0;
	        while (loopup < (int) NativeInterop.Size(native))
		        {
		        byte *lpTemp = NativeInterop.At(native, (uint) loopup);
		        destArr[loopup] = *lpTemp;
		        ++loopup;
		        }
	        return destArr;
	        }
        //==========================================
        internal static unsafe Bentley.DgnPlatformNET.IndentationData ConvertIndentationDataPtrToManaged(Bentley.DgnPlatform.IndentationDataPtr* native)
        	{
	        // A valid holder gives an IndentationData around the native object; an invalid one
	        // gives null.
	        return !NativeInterop.IsValid(native) ? null : new IndentationData(NativeInterop.Get(native));
	        }
        internal static unsafe Bentley.DgnPlatformNET.TextStringProperties ConvertTextStringPropertiesPtrToManaged(Bentley.DgnPlatform.TextStringPropertiesPtr* native)
        	{
	        // Holder-based text string properties get a null container.
	        // ConvertTextStringPropertiesToManaged passes its caller's container instead and skips
	        // any null test.
	        return !NativeInterop.IsValid(native) ? null : new TextStringProperties(NativeInterop.Get(native), null);
	        }
        internal static unsafe Bentley.DgnPlatformNET.TextStringProperties ConvertTextStringPropertiesToManaged(Bentley.DgnPlatform.TextStringProperties* native, object container)
            {
	        return new Bentley.DgnPlatformNET.TextStringProperties(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.RunProperties ConvertRunPropertiesPtrToManaged(Bentley.DgnPlatform.RunPropertiesPtr* native)
        	{
	        // Same split as the text string properties: the holder form passes a null container.
	        return !NativeInterop.IsValid(native) ? null : new RunProperties(NativeInterop.Get(native), null);
	        }
        internal static unsafe Bentley.DgnPlatformNET.RunProperties ConvertRunPropertiesToManaged(Bentley.DgnPlatform.RunProperties* native, object container)
            {
	        // The raw-pointer form has no null test and keeps the container the caller supplies.
	        return new Bentley.DgnPlatformNET.RunProperties(native, container);
            }
        //==========================================
        internal static unsafe Bentley.DgnPlatformNET.DgnDocumentMoniker ConvertDgnDocumentMonikerPtrToManaged(Bentley.DgnPlatform.DgnDocumentMonikerPtr* native)
        	{
	        // Holder-based monikers are wrapped with a null container after the IsValid test.
	        return !NativeInterop.IsValid(native) ? null : new DgnDocumentMoniker(NativeInterop.Get(native), null);
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnDocumentMoniker ConvertDgnDocumentMonikerToManaged(Bentley.DgnPlatform.DgnDocumentMoniker* native, object container)
            {
	        // The raw moniker pointer and its container go directly to the constructor, with no
	        // null test.
	        return new DgnDocumentMoniker(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.DgnFolderMoniker ConvertDgnFolderMonikerPtrToManaged(Bentley.DgnPlatform.DgnFolderMonikerPtr* native)
        	{
            return !NativeInterop.IsValid(native) ? null : new DgnFolderMoniker(NativeInterop.Get(native));
	        }
        internal static unsafe Bentley.DgnPlatformNET.TextPartId ConvertTextPartIdToManaged(Bentley.DgnPlatform.ITextPartId* native, object container)
            {
	        // No null test is applied; the part id wrapper is always constructed.
	        return new Bentley.DgnPlatformNET.TextPartId(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.Caret ConvertCaretPtrToManaged(Bentley.DgnPlatform.CaretPtr* native)
        	{
            // Unlike most holder converters, this one has no IsValid test: the raw pointer from
            // Get, whatever it is, becomes a new Caret.
            return new Caret(NativeInterop.Get(native));
	        }
        internal static unsafe Bentley.DgnPlatformNET.Caret ConvertCaretToManaged(Bentley.DgnPlatform.Caret* native, object container)
            {
	        return new Bentley.DgnPlatformNET.Caret(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.CharStream ConvertCharStreamToManaged(Bentley.DgnPlatform.CharStream* native, object container)
        	{
	        // A null stream gives null; otherwise the wrapper keeps the container passed in.
	        if(native==null)
		        {
		        return null;
		        }
	        return new Bentley.DgnPlatformNET.CharStream(native, container);
	        }
        //==========================================
        internal static unsafe Bentley.DgnPlatformNET.DgnColorMap ConvertDgnColorMapPtrToManaged(Bentley.DgnPlatform.DgnColorMapPtr* native)
        	{
	        // A valid color-map holder becomes a DgnColorMap with a null container.
	        return !NativeInterop.IsValid(native) ? null : new DgnColorMap(NativeInterop.Get(native), null);
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnColorMap ConvertDgnColorMapToManaged(Bentley.DgnPlatform.DgnColorMap* native, object container)
            {
	        return new Bentley.DgnPlatformNET.DgnColorMap(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.DgnDocumentManager ConvertDgnDocumentManagerToManaged(Bentley.DgnPlatform.DgnDocumentManager* native)
            {
	        // A new DgnDocumentManager wrapper is created on every call, with no null test and no
	        // caching here.
	        return new DgnDocumentManager(native);
            }
        //==========================================
        internal static unsafe Bentley.DgnPlatformNET.DgnDocument ConvertDgnDocumentPtrToManaged(Bentley.DgnPlatform.DgnDocumentPtr* native)
        	{
	        // Validity is judged by whether the raw pointer from Get is null, not by IsValid. A
	        // non-null document is wrapped with true as the second constructor argument.
	        Bentley.DgnPlatform.DgnDocument* doc = NativeInterop.Get(native);
	        return doc==null ? null : new DgnDocument(doc, true);
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnFontCollection ConvertDgnFontListPtrToManaged(Bentley.DgnPlatform.DgnFontListPtr* native, object container)
        	{
            // The font list is wrapped only when the holder is valid, and the caller's container
            // is passed through.
            return !NativeInterop.IsValid(native) ? null : new DgnFontCollection(NativeInterop.Get(native), container);
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnFontNumberMap ConvertDgnFontNumMapToManaged(Bentley.DgnPlatform.DgnFontNumMap* native, object container)
        	{
	        if(native==null)
		        {
		        return null;
		        }
	        // After the null test, the font number map is bound to the container supplied by the
	        // caller.
	        return new Bentley.DgnPlatformNET.DgnFontNumberMap(native, container);
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnFont ConvertDgnFontToManaged(Bentley.DgnPlatform.DgnFont* native, object container)
            {
	        // The DgnFont wrapper is constructed even for a null pointer;
	        // ConvertDgnFontPtrToManaged below is the variant that returns null instead.
	        return new Bentley.DgnPlatformNET.DgnFont(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.DgnFont ConvertDgnFontPtrToManaged(Bentley.DgnPlatform.DgnFont* native, object container)
        	{
	        // It takes a raw DgnFont pointer, not a holder, and differs from
	        // ConvertDgnFontToManaged only by this null test.
	        if(native==null)
		        {
		        return null;
		        }
	        return new Bentley.DgnPlatformNET.DgnFont(native, container);
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnGlyph ConvertDgnGlyphToManaged(Bentley.DgnPlatform.DgnGlyph* native)
        	{
	        // A null glyph pointer gives null; otherwise the glyph is wrapped with no container.
	        return native==null ? null : new DgnGlyph(native);
	        }
        //==========================================
        internal static unsafe Bentley.DgnPlatformNET.ModelElementsCollection ConvertPersistentElementRefListToManaged(Bentley.DgnPlatformNET.DgnModel dgnModel, Bentley.DgnPlatform.PersistentElementRefList* nativeControl, Bentley.DgnPlatform.PersistentElementRefList* nativeGraphic)
        	{
	        // Both native lists, control and graphic, go to a single managed collection tied to
	        // the managed model.
	        return new Bentley.DgnPlatformNET.ModelElementsCollection(dgnModel, nativeControl, nativeGraphic);
	        }
        internal static unsafe Bentley.DgnPlatformNET.ModelElementsCollection ConvertPersistentElementRefListToManaged(Bentley.DgnPlatformNET.DgnModel dgnModel, Bentley.DgnPlatform.PersistentElementRefList* native)
        	{
	        // The single-list overload passes null for the second list, so the collection receives
	        // only this one list.
	        return new Bentley.DgnPlatformNET.ModelElementsCollection(dgnModel, native, null);
	        }
        internal static unsafe Bentley.DgnPlatformNET.Elements.Element[] ConvertElementRefVectorToManaged(Bentley.bentley_containers.ElementRefVector* refs)
        	{
	        int loopup = 0;
	        // The result holds one entry per element ref, in vector order. An empty vector gives
	        // an empty array.
	        Element[] elems = new Bentley.DgnPlatformNET.Elements.Element[(int)NativeInterop.Size(refs)];
	        for(; loopup < (int)NativeInterop.Size(refs); ++loopup)
		        {
		        Bentley.DgnPlatform.ElementRefBase** lpTemp = NativeInterop.At(refs, (uint) loopup);
		        // Each slot holds an element-ref pointer. Dereferencing lpTemp yields that
		        // pointer, which goes to the ConvertElementToManaged overload for element refs,
		        // and that overload's result is stored as is, null included.
		        elems[loopup] = ConvertElementToManaged(*lpTemp);
                }
	        return elems;
	        }
        internal static unsafe Bentley.DgnPlatformNET.Elements.Element ConvertElementToManaged(Bentley.DgnPlatform.ElementHandle* native)
        	{
	        if(native == null)
                {
                return null;
	            }
	        // A non-null read-only handle is turned into an Element by WrapElementHandle.
	        return WrapElementHandle(native);
	        }
        internal static unsafe Bentley.DgnPlatformNET.Elements.Element ConvertElementToManaged(Bentley.DgnPlatform.EditElementHandle* native)
        	{
	        if(native == null)
                {
                return null;
                }
	        // Edit handles take a separate wrapping path, WrapEditElementHandle, from the
	        // read-only ElementHandle overload above.
	        return WrapEditElementHandle(native);
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnAttachment ConvertDgnAttachmentToManaged(Bentley.DgnPlatform.DgnAttachment* native)
        	{
	        if(native == null)
		        {
		        return null;
		        }
	        // Only non-null attachments reach GetManagedDgnAttachment, which supplies the managed
	        // attachment.
	        return Bentley.DgnPlatformNET.DgnAttachment.GetManagedDgnAttachment(native);
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnAttachment ConvertDgnAttachmentToManagedMaybeNull(Bentley.DgnPlatform.DgnAttachment* native)
        	{
	        // Unlike ConvertDgnAttachmentToManaged, there is no null test: the pointer, null or
	        // not, goes straight to GetManagedDgnAttachment, so null handling is left to that
	        // method.
	        return Bentley.DgnPlatformNET.DgnAttachment.GetManagedDgnAttachment(native);
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnFile ConvertDgnFileToManaged(Bentley.DgnPlatform.DgnFile* native)
        	{
	        // There is no null test here; the file pointer goes directly to GetManagedDgnFile. The
	        // MaybeNull variant below is the one that filters null.
	        return Bentley.DgnPlatformNET.DgnFile.GetManagedDgnFile(native);
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnFile ConvertDgnFileToManagedMaybeNull(Bentley.DgnPlatform.DgnFile* native)
        	{
	        if(native == null)
		        {
		        return null;
		        }
	        // Only a non-null file pointer reaches GetManagedDgnFile; null returns null above.
	        return Bentley.DgnPlatformNET.DgnFile.GetManagedDgnFile(native);
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnModel ConvertDgnModelToManaged(Bentley.DgnPlatform.DgnModel* native)
        	{
	        // The model pointer goes unchecked to GetManagedDgnModel, while the MaybeNull variant
	        // below first returns null for a null pointer.
	        return Bentley.DgnPlatformNET.DgnModel.GetManagedDgnModel(native);
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnModel ConvertDgnModelToManagedMaybeNull(Bentley.DgnPlatform.DgnModel* native)
        	{
	        if(native == null)
		        {
		        return null;
		        }
	        return Bentley.DgnPlatformNET.DgnModel.GetManagedDgnModel(native);
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnModelRef ConvertDgnModelRefToManaged(Bentley.DgnPlatform.DgnModelRef* native)
        	{
	        if(native == null)
		        {
		        return null;
		        }
	        // The branch depends on AsDgnModelP. A non-null result is wrapped as a DgnModel; a
	        // null result sends the same ref through AsDgnAttachmentP to GetManagedDgnAttachment.
	        Bentley.DgnPlatform.DgnModel* pm = NativeInterop.AsDgnModelP(native);
	        // Both branches must yield the common DgnModelRef type, which is why the attachment
	        // result is cast on the first branch of the conditional.
	        Bentley.DgnPlatformNET.DgnModelRef result = pm==null ? (Bentley.DgnPlatformNET.DgnModelRef)Bentley.DgnPlatformNET.DgnAttachment.GetManagedDgnAttachment(NativeInterop.AsDgnAttachmentP(native)) : Bentley.DgnPlatformNET.DgnModel.GetManagedDgnModel(pm);
	        return result;
	        }
        internal static unsafe Bentley.DgnPlatformNET.DgnModelRef ConvertDgnModelRefToManagedMaybeNull(Bentley.DgnPlatform.DgnModelRef* native)
        	{
	        // Same dispatch as ConvertDgnModelRefToManaged but without the leading null test, so a
	        // null ref goes straight into AsDgnModelP.
	        Bentley.DgnPlatform.DgnModel* pm = NativeInterop.AsDgnModelP(native);
	        Bentley.DgnPlatformNET.DgnModelRef result = pm==null ? (Bentley.DgnPlatformNET.DgnModelRef)Bentley.DgnPlatformNET.DgnAttachment.GetManagedDgnAttachment(NativeInterop.AsDgnAttachmentP(native)) : Bentley.DgnPlatformNET.DgnModel.GetManagedDgnModel(pm);
	        return result;
	        }
        //==========================================
        internal static unsafe Bentley.DgnPlatformNET.GPArray ConvertGPArrayToManaged(Bentley.GPArray* native, object container)
            {
	        // GPArray has two constructors chosen by the second argument's type: this overload
	        // forwards an object container, and a null second argument binds here rather than to
	        // the bool overload.
	        return new Bentley.DgnPlatformNET.GPArray(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.GPArray ConvertGPArrayToManaged(Bentley.GPArray* native, [MarshalAs(UnmanagedType.U1)] bool requiredDrop)
            {
	        // This overload forwards the requiredDrop flag instead of a container.
	        return new Bentley.DgnPlatformNET.GPArray(native, requiredDrop);
            }
        internal static unsafe Bentley.DgnPlatformNET.DgnAttachmentLevelCache ConvertAttachmentLevelCacheToManaged(Bentley.DgnPlatform.DgnAttachmentLevelCache* native, object container)
            {
	        return new Bentley.DgnPlatformNET.DgnAttachmentLevelCache(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.FileLevelCache ConvertFileLevelCacheToManaged(Bentley.DgnPlatform.FileLevelCache* native, object container)
            {
	        return new Bentley.DgnPlatformNET.FileLevelCache(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.LevelCache ConvertLevelCacheToManaged(Bentley.DgnPlatform.LevelCache* native, object container)
            {
	        // It delegates to ConvertLevelCachePtrToManaged with the same pointer and container,
	        // so both names produce the same result.
	        return ConvertLevelCachePtrToManaged(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.LevelDefinitionEditHandle ConvertLevelDefinitionHandleToManaged(Bentley.DgnPlatform.LevelDefinitionEditHandle* native, Bentley.DgnPlatformNET.LevelCache levelCache)
            {
	        // Each level definition handle is bound to the managed LevelCache passed in, with no
	        // null test.
	        return new Bentley.DgnPlatformNET.LevelDefinitionEditHandle(native, levelCache);
            }
        internal static unsafe Bentley.DgnPlatformNET.LevelDefinitionHandle ConvertLevelDefinitionHandleToManaged(Bentley.DgnPlatform.LevelDefinitionHandle* native, Bentley.DgnPlatformNET.LevelCache levelCache)
            {
	        return new Bentley.DgnPlatformNET.LevelDefinitionHandle(native, levelCache);
            }
        internal static unsafe Bentley.DgnPlatformNET.LsDgnFileMap ConvertLsDgnFileMapToManaged(Bentley.DgnPlatform.LsDgnFileMap* native, Bentley.DgnPlatformNET.DgnFile container)
            {
	        return new Bentley.DgnPlatformNET.LsDgnFileMap(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.LsSystemMap ConvertLsSystemMapToManaged(Bentley.DgnPlatform.LsSystemMap* native)
            {
	        // The system map wrapper takes only the native pointer, with no container and no null
	        // test.
	        return new Bentley.DgnPlatformNET.LsSystemMap(native);
            }
        internal static unsafe Bentley.DgnPlatformNET.LsDefinition ConvertLsDefinitionToManaged(Bentley.DgnPlatform.LsDefinition* native, object container)
            {
	        if(native==null)
		        {
		        return null;
		        }
	        // Once null has been filtered out, the line-style definition is wrapped with the
	        // caller's container.
	        return new Bentley.DgnPlatformNET.LsDefinition(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.LsCompoundComponent ConvertLsCompoundComponentToManaged(Bentley.DgnPlatform.LsCompoundComponent* native, object container)
            {
	        if(native==null)
		        {
		        return null;
		        }
	        return new Bentley.DgnPlatformNET.LsCompoundComponent(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.LsInternalComponent ConvertLsInternalComponentToManaged(Bentley.DgnPlatform.LsInternalComponent* native, object container)
            {
	        if(native==null)
		        {
		        return null;
		        }
	        return new Bentley.DgnPlatformNET.LsInternalComponent(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.LsPointComponent ConvertLsPointComponentToManaged(Bentley.DgnPlatform.LsPointComponent* native, object container)
            {
	        if(native==null)
		        {
		        return null;
		        }
	        return new Bentley.DgnPlatformNET.LsPointComponent(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.LsStrokePatternComponent ConvertLsStrokePatternComponentToManaged(Bentley.DgnPlatform.LsStrokePatternComponent* native, object container)
            {
	        if(native==null)
		        {
		        return null;
		        }
	        return new Bentley.DgnPlatformNET.LsStrokePatternComponent(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.LsSymbolComponent ConvertLsSymbolComponentToManaged(Bentley.DgnPlatform.LsSymbolComponent* native, object container)
            {
	        if(native==null)
		        {
		        return null;
		        }
	        return new Bentley.DgnPlatformNET.LsSymbolComponent(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.LsComponent ConvertLsComponentToManaged(Bentley.DgnPlatform.LsComponent* native, object container)
            {
	        // It forwards to ConvertLsComponentPtrToManaged, so the raw and Ptr names share the
	        // same type dispatch.
	        return ConvertLsComponentPtrToManaged(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.LsComponent ConvertLsComponentPtrToManaged(Bentley.DgnPlatform.LsComponent* native, object container)
            {
	        if (native == null)
		        {
		        return null;
		        }

	        // The native resource type picks the most specific managed wrapper, and the pointer is
	        // cast to the matching native subtype. For example, a Compound resource becomes an
	        // LsCompoundComponent, and both RasterImage and GeometricSymbol become
	        // LsSymbolComponent.
	        switch (NativeInterop.GetResourceType (native))
		        {
		        case Bentley.DgnPlatform.LsResourceType.Compound:		return new Bentley.DgnPlatformNET.LsCompoundComponent((Bentley.DgnPlatform.LsCompoundComponent*) native, container);
		        case Bentley.DgnPlatform.LsResourceType.Internal:		return new Bentley.DgnPlatformNET.LsInternalComponent((Bentley.DgnPlatform.LsInternalComponent*) native, container);
		        case Bentley.DgnPlatform.LsResourceType.PointSymbol:	return new Bentley.DgnPlatformNET.LsPointComponent((Bentley.DgnPlatform.LsPointComponent*) native, container);
		        // RasterImage falls through to GeometricSymbol, so both resource types share the
		        // symbol component wrapper.
		        case Bentley.DgnPlatform.LsResourceType.RasterImage:	
		        case Bentley.DgnPlatform.LsResourceType.GeometricSymbol:	return new Bentley.DgnPlatformNET.LsSymbolComponent((Bentley.DgnPlatform.LsSymbolComponent*) native, container);
		        // A LineStyle resource maps to the stroke-pattern wrapper.
		        case Bentley.DgnPlatform.LsResourceType.LineStyle:		return new Bentley.DgnPlatformNET.LsStrokePatternComponent((Bentley.DgnPlatform.LsStrokePatternComponent*) native, container);
		        // Any other resource type gets the base LsComponent wrapper, so a non-null pointer
		        // always produces a non-null object.
		        default:					return new Bentley.DgnPlatformNET.LsComponent(native, container);
		        }
           }
        internal static unsafe LsSymbolComponent ConvertLsSymbolComponentPtrToManaged(Bentley.DgnPlatform.LsSymbolComponentPtr* native)
        	{
	        // The holder's raw pointer is tested for null directly instead of through IsValid, and
	        // Get is called a second time to build the wrapper.
	        return NativeInterop.Get(native)==null ? null : new LsSymbolComponent(NativeInterop.Get(native), null);
	        }
        internal static unsafe LsStroke ConvertLsStrokeToManaged(Bentley.DgnPlatform.LsStroke* native, object container)
        	{
	        return native==null ? null : new Bentley.DgnPlatformNET.LsStroke(native, container);
	        }
        internal static unsafe Bentley.DgnPlatformNET.LsSymbolReference ConvertLsSymbolReferenceToManaged(Bentley.DgnPlatform.LsSymbolReference* native, LsPointComponent container)
            {
	        // Symbol references are tied specifically to an LsPointComponent container.
	        return native==null ? null : new Bentley.DgnPlatformNET.LsSymbolReference(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.NamedViewCollection ConvertNamedViewCollectionToManaged(Bentley.DgnPlatform.NamedViewCollection* native, Bentley.DgnPlatformNET.DgnFile dgnFile)
            {
	        return new Bentley.DgnPlatformNET.NamedViewCollection(native, dgnFile);
            }
        internal static unsafe Bentley.DgnPlatformNET.NamedView ConvertNamedViewPtrToManaged(Bentley.DgnPlatform.NamedViewPtr* native)
            {
            // A valid named-view holder is wrapped with the raw pointer alone, without a
            // container.
            return !NativeInterop.IsValid(native) ? null : new NamedView(NativeInterop.Get(native));
            }
        internal static unsafe Bentley.DgnPlatformNET.ParagraphProperties ConvertParagraphPropertiesPtrToManaged(Bentley.DgnPlatform.ParagraphPropertiesPtr* native)
        	{
            return !NativeInterop.IsValid(native) ? null : new ParagraphProperties(NativeInterop.Get(native));
	        }
        internal static unsafe Bentley.DgnPlatformNET.ParagraphProperties ConvertParagraphPropertiesToManaged(Bentley.DgnPlatform.ParagraphProperties* native, object container)
            {
	        return new Bentley.DgnPlatformNET.ParagraphProperties(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.Paragraph ConvertParagraphToManaged(Bentley.DgnPlatform.Paragraph* native, object container)
            {
	        // No null test is applied; the paragraph is always wrapped with the caller's
	        // container.
	        return new Bentley.DgnPlatformNET.Paragraph(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.SheetDefinition ConvertSheetDefToManaged(Bentley.DgnPlatform.SheetDef* native, object container)
            {
	        if(native==null)
		        {
		        return null;
		        }
	        // A null sheet definition gives null; otherwise it is wrapped with the caller's
	        // container.
	        return new Bentley.DgnPlatformNET.SheetDefinition(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.TextBlockProperties ConvertTextBlockPropertiesPtrToManaged(Bentley.DgnPlatform.TextBlockPropertiesPtr* native)
        	{
            return !NativeInterop.IsValid(native) ? null : new TextBlockProperties(NativeInterop.Get(native));
	        }
        internal static unsafe Bentley.DgnPlatformNET.TextBlockProperties ConvertTextBlockPropertiesToManaged(Bentley.DgnPlatform.TextBlockProperties* native, object container)
            {
	        return new Bentley.DgnPlatformNET.TextBlockProperties(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.TextBlock ConvertTextBlockPtrToManaged(Bentley.DgnPlatform.TextBlockPtr* native)
        	{
	        // Like the symbol component converter, this checks Get's result for null and then
	        // calls Get again for the constructor.
	        return NativeInterop.Get(native)==null ? null : new Bentley.DgnPlatformNET.TextBlock(NativeInterop.Get(native));
	        }
        internal static unsafe Bentley.DgnPlatformNET.TextString ConvertTextStringToManaged(Bentley.DgnPlatform.TextString* native, object container)
            {
	        return new Bentley.DgnPlatformNET.TextString(native, container);
            }

        internal static unsafe Bentley.DgnPlatformNET.TextString ConvertTemporaryTextStringToManaged(Bentley.DgnPlatform.TextString* native)
            {
	        // Unlike ConvertTextStringPtrToManaged, which passes null, this method passes a
	        // non-null container object to the TextString constructor.
	        object container = String.Empty;
	        return new Bentley.DgnPlatformNET.TextString(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.TextString ConvertTextStringPtrToManaged(Bentley.DgnPlatform.TextStringPtr* native)
        	{
	        // There is no validity test: the raw pointer from Get, whatever it is, is wrapped with
	        // a null container.
	        return new Bentley.DgnPlatformNET.TextString(NativeInterop.Get(native), null);
	        }
        //==========================================
        internal static unsafe Bentley.DgnPlatformNET.UnitDefinition ConvertUnitDefinitionToManaged(Bentley.DgnPlatform.UnitDefinition* peer)
        	{
	        // The unit definition is wrapped around the given pointer, with no null test.
	        return new UnitDefinition(peer);
	        }
        //==========================================
        internal static unsafe Bentley.DgnPlatformNET.ViewFlags ConvertViewFlagsToManaged(Bentley.DgnPlatform.ViewFlags* native)
        	{
	        // A fresh ViewFlags object is given the native flags through SetNativeViewFlags. There
	        // is no null test, so a null pointer is passed on unchanged.
	        ViewFlags viewFlags = new ViewFlags();
	        viewFlags.SetNativeViewFlags(native);
	        return viewFlags;
	        }
        internal static unsafe Bentley.DgnPlatformNET.ViewFlags ConvertViewFlagsFromNativePtr(Bentley.DgnPlatform.ViewFlags* native)
        	{
	        if(native==null)
		        {
                // Unlike ConvertViewFlagsToManaged, a null pointer is an error here. The exception
                // goes through ThrowingPolicy.Apply, and whatever that returns is what gets
                // thrown.
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new DgnPlatformNetException("ViewFlags not available"));
		        }

	        ViewFlags viewFlags = new ViewFlags();
	        viewFlags.SetNativeViewFlags(native);
	        return viewFlags;
	        }
        internal static unsafe Bentley.DgnPlatformNET.ViewGroupCollection ConvertViewGroupCollectionToManaged(Bentley.DgnPlatform.ViewGroupCollection* native, Bentley.DgnPlatformNET.DgnFile dgnFile)
            {
	        return new Bentley.DgnPlatformNET.ViewGroupCollection(native, dgnFile);
            }
        internal static unsafe Bentley.DgnPlatformNET.ViewGroup ConvertViewGroupPtrToManaged(Bentley.DgnPlatform.ViewGroupPtr* native)
        	{
	        Bentley.DgnPlatform.ViewGroup* pGrp = NativeInterop.Get(native);
            // A null raw group from the holder gives null; otherwise a ViewGroup wraps it.
            return pGrp == null ? null : new ViewGroup(pGrp);
            }
        internal static unsafe Bentley.DgnPlatformNET.ViewGroup ConvertViewGroupToManaged(Bentley.DgnPlatform.ViewGroup* native)
        	{
    	    return native == null ? null : new ViewGroup(native);
	        }
        internal static unsafe Bentley.DgnPlatformNET.ViewInfo ConvertViewInfoPtrToManaged(Bentley.DgnPlatform.ViewInfoPtr* native)
        	{
            // A valid holder yields a ViewInfo with a null container.
            return !NativeInterop.IsValid(native) ? null : new ViewInfo(NativeInterop.Get(native), null);
            }
        internal static unsafe Bentley.DgnPlatformNET.ViewInfo ConvertViewInfoToManaged(Bentley.DgnPlatform.ViewInfo* native, object container)
            {
	        // The ViewInfo is always constructed; ConvertViewInfoToManagedMaybeNull below is the
	        // variant that maps null to null.
	        return new Bentley.DgnPlatformNET.ViewInfo(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.ViewInfo ConvertViewInfoToManagedMaybeNull(Bentley.DgnPlatform.ViewInfo* native, object container)
            {
	        if (native == null)
		        {
		        return null;
		        }
	        return new Bentley.DgnPlatformNET.ViewInfo(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.ViewPortInfo ConvertViewPortInfoPtrToManaged(Bentley.DgnPlatform.ViewPortInfoPtr* native)
        	{
            // A valid view-port-info holder is wrapped with a null container; an invalid one gives
            // null.
            return !NativeInterop.IsValid(native) ? null : new ViewPortInfo(NativeInterop.Get(native), null);
	        }
        internal static unsafe Bentley.DgnPlatformNET.ViewPortInfo ConvertViewPortInfoToManaged(Bentley.DgnPlatform.ViewPortInfo* native, object container)
            {
	        // There is no null test here; the MaybeNull variant below adds one.
	        return new Bentley.DgnPlatformNET.ViewPortInfo(native, container);
            }
        internal static unsafe Bentley.DgnPlatformNET.ViewPortInfo ConvertViewPortInfoToManagedMaybeNull(Bentley.DgnPlatform.ViewPortInfo* native, object container)
            {
	        if (native == null)
		        {
		        return null;
		        }
	        return new Bentley.DgnPlatformNET.ViewPortInfo(native, container);
            }
        //---------------------- FUNDAMENTAL TYPES -----------------------
        #region ======= PRIMITIVES =======

        internal static double ConvertDoubleToManaged(double native)
        {
            // It returns the value unchanged, so callers can use one converter name for every
            // type.
            return native;
        }

        /// <summary>
        /// The bool result and parameter are marked for one-byte marshalling, matching the native
        /// one-byte bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool ConvertBoolToManaged([MarshalAs(UnmanagedType.U1)] bool native)
        {
            return native;
        }

        internal static
        int ConvertIntToManaged(int native)
        {
            return native;
        }


        internal static System.DateTime ConvertTime(double nativeMilliseconds, int baseYear, DateTimeKind inputKind)
            {
            System.DateTime tempBaseTime;

            // Only a UTC input is shifted; for any other kind, the milliseconds are used as given.
            if( inputKind == DateTimeKind.Utc )
                {
                tempBaseTime = System.DateTime.Now;
                // utcOffset is UtcNow minus Now, which is the negative of the local zone offset.
                // In a zone at UTC+2 it is about minus two hours, so the subtraction on the next
                // line adds two hours and turns UTC milliseconds into local ones.
                System.TimeSpan utcOffset = System.DateTime.UtcNow.Subtract( tempBaseTime );
                nativeMilliseconds = nativeMilliseconds - utcOffset.TotalMilliseconds;
                }

            // The base is midnight local time on 1 January of baseYear, and the milliseconds count
            // from there. For example, baseYear 1970 with 86,400,000 ms gives 2 January 1970 at
            // 00:00 local, and the result's Kind is always Local.
            tempBaseTime = new System.DateTime( baseYear, 1, 1, 0, 0, 0, 0, DateTimeKind.Local );
            DateTime managedReturnTime = tempBaseTime;
            return managedReturnTime.AddMilliseconds( nativeMilliseconds );
            }

        internal static Bentley.DgnPlatformNET.FileIO.ModelIndexCollection ConvertModelIndexCollectionToManaged(Bentley.DgnPlatformNET.DgnFile fileBase)
            {
            return new Bentley.DgnPlatformNET.FileIO.ModelIndexCollection(fileBase);
            }

        #endregion

        #region ======= STRINGS =======

        internal static unsafe string ConvertToManaged(sbyte* native)
            {
	        // A null pointer gives an empty string, not null, so callers never receive a null
	        // string from this method.
	        if (null == native)
		        return System.String.Empty;
	        else {
		        // The String constructor reads bytes up to the first zero byte.
		        return new System.String(native);
		        }
	        }

        internal static unsafe string ConvertToManaged(char* native)
            {
	        // Same null-to-empty rule as the sbyte overload. The characters are read up to the
	        // first null character.
	        if (null == native)
		        return System.String.Empty;
	        else {
		        return new System.String(native);
		        }
	        }

        internal static unsafe string ConvertWStringToManaged(Bentley.WString* native)
            {
	        // CStr exposes the WString's character buffer. A null buffer gives an empty string;
	        // otherwise the characters up to the first null are copied into a new managed string.
	        char* pWChar = NativeInterop.CStr(native);
	        if (null == pWChar)
		        return System.String.Empty;
	        else {
		        return new System.String(pWChar);
		        }
	        }
        #endregion

        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool ToBool(uint val)
            {
            // Any nonzero value maps to true. For example, 0 gives false, while 5 and 0xFFFFFFFF
            // both give true.
            return (val != 0  ? 1 : 0) != 0;
            }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool ToBool(int val)
            {
            // Negative values are nonzero, so -1 gives true just as 1 does.
            return (val != 0 ? 1 : 0) != 0;
            }

        //==========================================
        internal static unsafe void AddElementToModel(Bentley.DgnPlatform.EditElementHandle* eeh, Bentley.DgnPlatform.DgnModel* model)
            {
	        // The model pointer is passed as a model-ref pointer by a raw cast, which leaves the
	        // address unchanged.
	        NativeInterop.AddToModel(eeh, (Bentley.DgnPlatform.DgnModelRef*)model);
	        // FillSectionCache runs only after the element has been added, and only its status is
	        // passed to HandleStatus.
	        Bentley.GeometryNET.StatusHandler.HandleStatus (NativeInterop.FillSectionCache(eeh));
            }

        #region --- Display Managed 2

        internal static unsafe Bentley.DgnPlatformNET.RegionParams ConvertRegionParamsToManaged(Bentley.DgnPlatform.RegionParams* native)
            {
            // A new RegionParams is created around the native pointer on each call, with no null
            // test.
            return new Bentley.DgnPlatformNET.RegionParams(native);
            }

        internal static unsafe Bentley.DgnPlatformNET.DgnHost ConvertDgnHostToManaged(Bentley.DgnPlatform.DgnPlatformLib.Host* native)
            {
            // The managed host comes from GetManagedDgnHost rather than from a constructor here.
            return DgnHost.GetManagedDgnHost(native);
            }
        #endregion

        internal static unsafe Bentley.DgnPlatformNET.MultilinePoint ConvertMultilinePointPtrToManaged(Bentley.DgnPlatform.MultilinePointPtr* native)
            {
            // A valid holder becomes a MultilinePoint; an invalid one gives null.
            return !NativeInterop.IsValid(native) ? null : new MultilinePoint(NativeInterop.Get(native));
            }
        internal static unsafe Bentley.DgnPlatformNET.MultilineProfile ConvertMultilineProfilePtrToManaged(Bentley.DgnPlatform.MultilineProfilePtr* native)
            {
            return !NativeInterop.IsValid(native) ? null : new MultilineProfile(NativeInterop.Get(native));
            }
        internal static unsafe Bentley.DgnPlatformNET.MultilineStyle ConvertMultilineStylePtrToManaged(Bentley.DgnPlatform.MultilineStylePtr* native)
            {
            return !NativeInterop.IsValid(native) ? null : new MultilineStyle(NativeInterop.Get(native));
            }
        internal static unsafe Bentley.DgnPlatformNET.MultilineStylePropMask ConvertMultilineStylePropMaskPtrToManaged(Bentley.DgnPlatform.MultilineStylePropMaskPtr* native)
            {
            // Same IsValid-then-Get pattern for the multiline style property mask.
            return !NativeInterop.IsValid(native) ? null : new MultilineStylePropMask(NativeInterop.Get(native));
            }

        internal static uint GetNativeDoubleBufferSize(int nativeSizeBytes)
            {
            // It rounds a byte count up to whole 8-byte doubles, since adding 7 before integer
            // division counts any partial double. For example, 20 bytes gives 27 / 8 = 3, 16 gives
            // 2, and 0 gives 0.
            return (uint)((nativeSizeBytes + 7) / 8);
            }

        internal static double[] GetArrayForNative(int nativeSizeBytes)
            {
            // It uses the same rounding as GetNativeDoubleBufferSize, so the array length matches
            // that method's count. For example, 20 bytes gives a 3-element array, which is 24
            // bytes and so large enough for the native data.
            return new double[(nativeSizeBytes + 7) / 8];
            }

        internal static unsafe void ConvertFromNORLANIARect(ref System.Drawing.Rectangle managedRect, Bentley.DgnPlatform.NORLANIARect* native)
            {
            // The native rectangle is read as four consecutive ints: the first corner's x and y,
            // then the far corner's x and y.
            int* coords = (int*)native;
            // The first corner becomes the managed rectangle's location unchanged.
            managedRect.Location = new System.Drawing.Point(coords[0], coords[1]);
            // NORLANIARect corners are inclusive, so the size is the corner difference plus one. For
            // example, corners (10,20) and (19,24) give a width of 10 and a height of 5.
            managedRect.Size = new System.Drawing.Size(coords[2] - coords[0] + 1, coords[3] - coords[1] + 1);
            }

        internal static unsafe void ConvertToNORLANIARect(Bentley.DgnPlatform.NORLANIARect* native, ref System.Drawing.Rectangle managedRect)
            {
            // Writing goes through the same four-int view and in the same order that
            // ConvertFromNORLANIARect reads.
            int* coords = (int*)native;
            // The first corner is set from the managed location before the far corner is computed,
            // because the far corner is derived from coords[0] and coords[1].
            coords[0] = managedRect.Location.X;
            coords[1] = managedRect.Location.Y;
            // The far corner is inclusive, so one is subtracted from the size. For example,
            // location (10,20) with size 10x5 stores corners (10,20) and (19,24), which is the
            // exact inverse of ConvertFromNORLANIARect.
            coords[2] = coords[0] + managedRect.Size.Width - 1;
            // The far y is derived from the already-written top y and the height, just as the far
            // x is derived from coords[0].
            coords[3] = coords[1] + managedRect.Size.Height - 1;
            }

    }
}
