/*
 * Converts between native DgnPlatform and geometry objects and their managed wrappers, in both
 * directions. The Wrap methods cast a native pointer to IntPtr and hand it to the managed type's
 * CreateFromNative. The UnWrap methods do the reverse: they ask the managed object for its native
 * pointer through DereferenceToNative, forwarding an allowNull flag, and cast the result back to
 * the native type. Most PtrToManaged methods take a native holder, return null when it is empty,
 * and otherwise build the wrapper from the held pointer. Vector converters copy each native
 * element into a new managed array, and a few helpers convert times, booleans and strings.
 */
using Bentley.DgnPlatformNET.FileIO;
using System;
using System.Runtime.InteropServices;
using Bentley;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
    //=======================================================================================
    //! Static helpers that wrap native objects in managed objects and unwrap managed
    //! geometry back to native pointers.
    //=======================================================================================
    unsafe internal abstract partial class Convert
    {
        /// <summary>
        /// Casts the native mesh pointer to IntPtr and delegates entirely to
        /// PolyfaceHeader.CreateFromNative. No null test is made here, so a null pointer gets
        /// whatever handling CreateFromNative gives it.
        /// </summary>
        internal static unsafe Bentley.GeometryNET.PolyfaceHeader WrapPolyfaceHeader (Bentley.PolyfaceHeader* native)
            {
            return Bentley.GeometryNET.PolyfaceHeader.CreateFromNative ((System.IntPtr) native);
            }
        /// <summary>
        /// Inverse of WrapPolyfaceHeader. The allowNull flag goes unchanged to DereferenceToNative,
        /// which decides how a null managed mesh is treated. The U1 marshalling marks the flag as a
        /// one-byte boolean at the native boundary.
        /// </summary>
        internal static unsafe Bentley.PolyfaceHeader *UnWrapPolyfaceHeader (GeometryNET.PolyfaceHeader managedMesh, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            // DereferenceToNative returns an untyped pointer, which is then reinterpreted as the
            // native PolyfaceHeader type.
            var nativePtr = GeometryNET.PolyfaceHeader.DereferenceToNative (managedMesh, allowNull);
            return (Bentley.PolyfaceHeader *) nativePtr;
            }

        /// <summary>
        /// Same unwrap pattern as the mesh version. The managed curve's native pointer is fetched
        /// with the caller's allowNull rule and typed as ICurvePrimitive.
        /// </summary>
        internal static unsafe ICurvePrimitive *UnWrapCurvePrimitive (Bentley.GeometryNET.CurvePrimitive managedCurve, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            var nativePtr = Bentley.GeometryNET.CurvePrimitive.DereferenceToNative (managedCurve, allowNull);
            return (ICurvePrimitive *) nativePtr;
            }

        /// <summary>
        /// Builds a managed CurvePrimitive from the native curve pointer through CreateFromNative.
        /// </summary>
        internal static unsafe Bentley.GeometryNET.CurvePrimitive WrapCurvePrimitive (ICurvePrimitive *nativeCurve, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            var managedCurve = Bentley.GeometryNET.CurvePrimitive.CreateFromNative ((System.IntPtr) nativeCurve);
            return managedCurve;
            }


        /// <summary>
        /// Unwraps a managed solid to its native ISolidPrimitive pointer. Null handling follows
        /// allowNull inside DereferenceToNative.
        /// </summary>
        internal static unsafe ISolidPrimitive *UnWrapSolidPrimitive (Bentley.GeometryNET.SolidPrimitive managedSolid, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            var nativePtr = Bentley.GeometryNET.SolidPrimitive.DereferenceToNative (managedSolid, allowNull);
            return (ISolidPrimitive *) nativePtr;
            }

        /// <summary>
        /// Wraps a native solid primitive pointer by casting it to IntPtr for
        /// SolidPrimitive.CreateFromNative.
        /// </summary>
        internal static unsafe Bentley.GeometryNET.SolidPrimitive WrapSolidPrimitive (ISolidPrimitive *native)
            {
            var managedSolid = Bentley.GeometryNET.SolidPrimitive.CreateFromNative ((System.IntPtr) native);
            return managedSolid;
            }

        /// <summary>
        /// Wraps a native curve vector. As with the other Wrap methods, the pointer is passed
        /// through as an IntPtr without a test.
        /// </summary>
        internal static unsafe Bentley.GeometryNET.CurveVector WrapCurveVector (Bentley.CurveVector* native)
        {
            return Bentley.GeometryNET.CurveVector.CreateFromNative((System.IntPtr)native);
        }

        /// <summary>
        /// Inverse of WrapCurveVector. Gets the native pointer of the managed curve vector with the
        /// caller's null rule.
        /// </summary>
        internal static unsafe Bentley.CurveVector* UnWrapCurveVector(Bentley.GeometryNET.CurveVector managedCurve, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            var nativePtr = Bentley.GeometryNET.CurveVector.DereferenceToNative (managedCurve, allowNull);
            return (Bentley.CurveVector*) nativePtr;
            }


        /// <summary>
        /// Wraps a native interpolation curve through the managed type's CreateFromNative.
        /// </summary>
        internal static unsafe Bentley.GeometryNET.MSInterpolationCurve WrapMSInterpolationCurve (MSInterpolationCurve *native)
            {
            return Bentley.GeometryNET.MSInterpolationCurve.CreateFromNative ((System.IntPtr) native);
            }



        /// <summary>
        /// Unwraps a managed interpolation curve to its native pointer. allowNull is forwarded to
        /// DereferenceToNative.
        /// </summary>
        internal static unsafe MSInterpolationCurve *UnWrapMSInterpolationCurve (Bentley.GeometryNET.MSInterpolationCurve managedCurve, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            var nativePtr = Bentley.GeometryNET.MSInterpolationCurve.DereferenceToNative (managedCurve, allowNull);
            return (MSInterpolationCurve *) nativePtr;
            }


        /// <summary>
        /// Wraps a native B-spline curve pointer in its managed counterpart.
        /// </summary>
        internal static unsafe Bentley.GeometryNET.MSBsplineCurve WrapMSBsplineCurve (MSBsplineCurve *native)
            {
            return Bentley.GeometryNET.MSBsplineCurve.CreateFromNative ((System.IntPtr) native);
            }


        /// <summary>
        /// Unwraps a managed B-spline curve to the native MSBsplineCurve pointer, following
        /// allowNull.
        /// </summary>
        internal static unsafe MSBsplineCurve *UnWrapMSBsplineCurve (Bentley.GeometryNET.MSBsplineCurve managedCurve, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            var nativePtr = Bentley.GeometryNET.MSBsplineCurve.DereferenceToNative (managedCurve, allowNull);
            return (MSBsplineCurve *) nativePtr;
            }


        /// <summary>
        /// Unwraps a managed B-spline surface to its native pointer. There is no matching wrap
        /// method for surfaces here.
        /// </summary>
        internal static unsafe MSBsplineSurface *UnWrapMSBsplineSurface (Bentley.GeometryNET.MSBsplineSurface managedSurface, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            var nativePtr = Bentley.GeometryNET.MSBsplineSurface.DereferenceToNative (managedSurface, allowNull);
            return (MSBsplineSurface *) nativePtr;
            }


        /// <summary>
        /// Gives the number of 8-byte doubles needed to hold a native object of the given byte
        /// size, rounding up. Example: 20 bytes gives (20 + 7) / 8 = 3 doubles, or 24 bytes; 16
        /// bytes gives 23 / 8 = 2; 0 gives 0. A non-negative byte count is expected.
        /// </summary>
        internal static uint GetNativeDoubleBufferSize (int nativeSizeBytes)
            {
            // Adding 7 before the integer division turns truncation into rounding up, so a partial
            // final double still gets space.
            int alignUp8 = nativeSizeBytes + 7;
            return (uint) (alignUp8 / 8);
            }

        /// <summary>
        /// Uses the same round-up as GetNativeDoubleBufferSize but allocates the buffer, which .NET
        /// zero-fills. Example: 9 bytes gives (9 + 7) / 8 = 2 doubles, and 8 bytes gives 1.
        /// </summary>
        internal static double[] GetArrayForNative (int nativeSizeBytes)
            {
            int nativeSize = (nativeSizeBytes + 7) / 8;
            return new double[nativeSize];
            }


        /// <summary>
        /// Unwraps facet options to the native IFacetOptions pointer. Unlike the other UnWrap
        /// methods it takes no allowNull flag, so null handling is left entirely to
        /// DereferenceToNative.
        /// </summary>
        internal static unsafe IFacetOptions *UnWrapFacetOptions (Bentley.GeometryNET.FacetOptions managedFacetOptions)
            {
            var nativePtr = Bentley.GeometryNET.FacetOptions.DereferenceToNative (managedFacetOptions);
            return (IFacetOptions *) nativePtr;
            }

        /// <summary>
        /// Converts a native raster-clip holder. An invalid, empty holder maps to a managed null
        /// instead of a wrapper around a null pointer.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.RasterClip RasterClipPtrToManaged (NativeBlock088* native)
            {
            // This IsValid guard is repeated by most PtrToManaged converters below, so callers can
            // test the managed result for null.
            if (!native->IsValid()) { return null; }
            return new RasterClip (native->GetP());
            }

        /// <summary>
        /// Same holder pattern for raster clip properties: null when the holder is invalid,
        /// otherwise a wrapper over GetP().
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.RasterClipProperties RasterClipPropertiesPtrToManaged (NativeBlock090* native)
            {
            if (!native->IsValid()) { return null; }
            return new RasterClipProperties (native->GetP());
            }

       /// <summary>
       /// Wraps the transparent-colors collection held by the native holder, or returns null when
       /// the holder is empty.
       /// </summary>
       internal static unsafe RasterTransparentColorsCollection RasterTransparentColorsCollectionPtrToManaged (NativeBlock091* native)
            {
            if (!native->IsValid()) { return null; }
            return new RasterTransparentColorsCollection (native->GetP());
            }

        /// <summary>
        /// Takes a raw collection pointer and no holder, so no validity test is made. The owning
        /// RasterClipProperties wrapper is passed into the collection's constructor.
        /// </summary>
        internal static unsafe RasterClipCollection RasterClipCollectionToManaged (Bentley.DgnPlatform.RasterClipCollection* native, RasterClipProperties container)
            {
            return new RasterClipCollection (native, container);
            }

        /// <summary>
        /// Point-cloud properties follow the holder pattern: null when invalid, else constructed
        /// from GetP().
        /// </summary>
        internal static unsafe DgnPlatformNET.PointCloudProperties PointCloudPropertiesPtrToManaged (NativeBlock080* native)
            {
            if (!native->IsValid()) { return null; }
            return new PointCloudProperties (native->GetP());
            }

        /// <summary>
        /// Point-cloud clip properties use the same holder test and construction.
        /// </summary>
        internal static unsafe DgnPlatformNET.PointCloudClipProperties PointCloudClipPropertiesPtrToManaged (NativeBlock079* native)
            {
            if (!native->IsValid()) { return null; }
            return new PointCloudClipProperties (native->GetP());
            }

        /// <summary>
        /// Wraps a raw OrientedBox pointer directly in the managed type.
        /// </summary>
        internal static unsafe OrientedBox OrientedBoxToManaged (Bentley.DgnPlatform.OrientedBox* native)
            {
            return new OrientedBox (native);
            }

        /// <summary>
        /// Reads the holder with Get() rather than GetP() and makes no validity test. The pointer
        /// is boxed into an IntPtr and passed to DisplayStyle.CreateFromNative.
        /// </summary>
        internal static unsafe DisplayStyle DisplayStylePtrToManaged (NativeBlock005* native)
            {
            var peer = new IntPtr (native->Get());
            DisplayStyle displayStyle = DisplayStyle.CreateFromNative(peer);
            return displayStyle;
            }

        /// <summary>
        /// Wraps a native clip-plane set together with an arbitrary container object, which the
        /// constructor receives as given.
        /// </summary>
        internal static unsafe ClipPlaneSet ClipPlaneSetToManaged (Bentley.ClipPlaneSet* native, object container)
            {
            return new ClipPlaneSet (native, container);
            }

        /// <summary>
        /// Holder-based conversion. The DisplayPath is built with a null container, unlike the
        /// raw-pointer converters that take one from the caller.
        /// </summary>
        internal static unsafe DisplayPath DisplayPathPtrToManaged (NativeBlock002* native)
            {
            if (!native->IsValid()) { return null; }
            return new DisplayPath (native->GetP(), null);
            }

        /// <summary>
        /// Wraps a native element material symbology with the caller's container object.
        /// </summary>
        internal static unsafe ElementMatSymbology ElemMatSymbToManaged (Bentley.DgnPlatform.ElemMatSymb* native, object container)
            {
            return new ElementMatSymbology (native, container);
            }

        /// <summary>
        /// Wraps native override symbology with the caller's container, mirroring
        /// ElemMatSymbToManaged.
        /// </summary>
        internal static unsafe OverrideMatSymbology OvrMatSymbToManaged (Bentley.DgnPlatform.OvrMatSymb* native, object container)
            {
            return new OverrideMatSymbology (native, container);
            }

        /// <summary>
        /// Returns null for an empty holder. Otherwise it builds the auxiliary coordinate system
        /// with a null container.
        /// </summary>
        internal static unsafe AuxiliaryCoordinateSystem IAuxCoordSysPtrToManaged (NativeBlock025* native)
            {
            if (!native->IsValid()) { return null; }
            return new AuxiliaryCoordinateSystem (native->GetP(), null);
            }

        /// <summary>
        /// Wraps a raw view-context pointer with the given container. No null test is made.
        /// </summary>
        internal static unsafe ViewContext ViewContextToManaged (Bentley.DgnPlatform.ViewContext* native, object container)
            {
            return new ViewContext (native, container);
            }

      
        /// <summary>
        /// Tests the holder with IsNull() instead of IsValid(). The meaning is inverted: a null
        /// holder gives a managed null.
        /// </summary>
        internal static unsafe SolidKernelEntity ISolidKernelEntityPtrToManaged (NativeBlock035* native)
            {
            if (native->IsNull()) { return null; }
            return new SolidKernelEntity (native->GetP());
            }

        /// <summary>
        /// Raw-pointer variant of the solid kernel entity conversion. It has no null test and no
        /// container.
        /// </summary>
        internal static unsafe SolidKernelEntity ISolidKernelEntityToManaged (Bentley.DgnPlatform.ISolidKernelEntity* native)
            {
            return new SolidKernelEntity (native);
            }

        /// <summary>
        /// Text style holder: null when invalid, otherwise a DgnTextStyle over the held pointer.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.DgnTextStyle DgnTextStylePtrToManaged (DgnTextStyleNative* native)
            {
            if (!native->IsValid()) { return null; }
            return new DgnTextStyle (native->GetP());
            }

        /// <summary>
        /// Wraps a raw text-style-applyable interface pointer with the caller's container object.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.DgnTextStyleApplyable IDgnTextStyleApplyableToManaged (Bentley.DgnPlatform.IDgnTextStyleApplyable* native, object container)
            {
            return new DgnTextStyleApplyable(native, container);
            }

        /// <summary>
        /// Returns null for an invalid holder, otherwise a TextStylePropertyMask over GetP().
        /// </summary>
        internal static unsafe TextStylePropertyMask TextStylePropertyMaskPtrToManaged(NativeBlock109* native)
            {
            if (!native->IsValid()) { return null; }
            return new TextStylePropertyMask(native->GetP());
            }

        /// <summary>
        /// Dimension style property mask follows the same holder validity pattern.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.DimensionStylePropertyMask DimStylePropMaskPtrToManaged (DimensionStylePropertyMaskNative* native)
            {
            if (!native->IsValid()) { return null; }
            return new DimensionStylePropertyMask(native->GetP());
            }

        /// <summary>
        /// Dimension style holder conversion: null when invalid, otherwise a wrapper over the held
        /// pointer.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.DimensionStyle DimensionStylePtrToManaged (DimensionStyleNative* native)
            {
            if (!native->IsValid()) { return null; }
            return new DimensionStyle(native->GetP());
            }
		
		/// <summary>
		/// Creates an empty managed flags object first, then loads it from the native struct
		/// through SetNative. The result comes from that call, not from a constructor.
		/// </summary>
		internal static unsafe DisplayStyleFlags DisplayStyleFlagsToManaged(Bentley.DgnPlatform.DisplayStyleFlags* native)
            {
            DisplayStyleFlags flags = new DisplayStyleFlags();
            flags.SetNative (native);

            return flags;
            }

        /// <summary>
        /// Line-style resource file map holder: null when invalid, otherwise a wrapper over GetP().
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.LsResourceFileMap LsResourceFileMapPtrToManaged(NativeBlock049* native)
            {
            if (!native->IsValid()) { return null; }
            return new LsResourceFileMap(native->GetP());
            }

        /// <summary>
        /// Named group collection holder conversion, with null for an empty holder.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.NamedGroupCollection NamedGroupCollectionPtrToManaged (NativeBlock071* native)
            {
            if (!native->IsValid()) { return null; }
            return new NamedGroupCollection(native->GetP());
            }


        /// <summary>
        /// Named group holder conversion. The constructor receives true as its second argument.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.NamedGroup NamedGroupPtrToManaged (NativeBlock070* native)
            {
            if (!native->IsValid()) { return null; }
            return new NamedGroup(native->GetP(), true);
            }

        /// <summary>
        /// Copies a native int vector into a new managed array. The size is read once, each slot is
        /// filled by dereferencing the pointer from GetAt(i), and an empty vector gives a
        /// zero-length array.
        /// </summary>
        internal static unsafe int[] IntVectorToManaged (Bentley.StandardCpp.IntVectorNative* native)
            {
            int numValues = (int)native->GetSize();
            int[] values = new int[numValues];

            for (int i = 0; i < numValues; ++i)
                values[i] = *native->GetAt(i);

            return values;
            }

        /// <summary>
        /// Copies a native size vector element by element, converting each value to uint. The array
        /// length comes from the native size cast to int.
        /// </summary>
        internal static unsafe uint[] SizeVectorToManaged (Bentley.StandardCpp.SizeVectorNative* native)
            {
            int numValues = (int)native->GetSize();
            uint[] values = new uint[numValues];

            for (int i = 0; i < numValues; ++i)
                values[i] = (uint)*native->GetAt(i);

            return values;
            }


        /// <summary>
        /// Copies a native bool vector. Each element is read through its pointer and turned into a
        /// bool by System.Convert.ToBoolean.
        /// </summary>
        internal static unsafe bool[] BoolVectorToManaged (Bentley.StandardCpp.BoolVectorNative* native)
            {
            int numValues = (int)native->GetSize();
            bool[] values = new bool[numValues];

            for (int i = 0; i < numValues; ++i)
                values[i] = System.Convert.ToBoolean(*native->GetAt(i));

            return values;
            }


       /// <summary>
       /// Copies a native byte vector one element at a time into a new byte array of the same
       /// length.
       /// </summary>
       internal static unsafe byte[] ByteVectorToManaged (Bentley.StandardCpp.ByteVectorNative* native)
            {
            int numValues = (int)native->GetSize();
            byte[] values = new byte[numValues];

            for (int i = 0; i < numValues; ++i)
                values[i] = *native->GetAt(i);

            return values;
            }




        /// <summary>
        /// Returns null for an invalid holder. Otherwise it wraps the text string properties with a
        /// null container.
        /// </summary>
        internal static unsafe TextStringProperties TextStringPropertiesPtrToManaged (NativeBlock108* native)
            {
            if (!native->IsValid()) { return null; }
            return new TextStringProperties(native->GetP(), null);
            }

        /// <summary>
        /// Raw-pointer variant of the text string properties conversion. The caller supplies the
        /// container object.
        /// </summary>
        internal static unsafe TextStringProperties TextStringPropertiesToManaged (Bentley.DgnPlatform.TextStringProperties* native, object container)
            {
            return new TextStringProperties (native, container);
            }

        /// <summary>
        /// Run properties holder: null when invalid, otherwise a wrapper with a null container.
        /// </summary>
        internal static unsafe RunProperties RunPropertiesPtrToManaged (NativeBlock097* native)
            {
            if (!native->IsValid()) { return null; }
            return new RunProperties (native->GetP(), null);
            }

        /// <summary>
        /// Wraps raw run properties with the caller's container, and makes no null test.
        /// </summary>
        internal static unsafe RunProperties RunPropertiesToManaged (Bentley.DgnPlatform.RunProperties* native, object container)
            {
            return new RunProperties (native, container);
            }

        /// <summary>
        /// Document moniker holder conversion: null when invalid, otherwise a wrapper with a null
        /// container.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.DgnDocumentMoniker DgnDocumentMonikerPtrToManaged (DgnDocumentMonikerNative* native)
            {
            if (!native->IsValid()) { return null; }
            return new DgnDocumentMoniker(native->GetP(), null);
            }

        /// <summary>
        /// Wraps a raw document moniker pointer with the given container object.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.DgnDocumentMoniker DgnDocumentMonikerToManaged (Bentley.DgnPlatform.DgnDocumentMoniker* native, object container)
            {
            return new DgnDocumentMoniker (native, container);
            }

        /// <summary>
        /// Folder moniker holder: null when invalid, otherwise a wrapper over GetP().
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.DgnFolderMoniker DgnFolderMonikerPtrToManaged (DgnFolderMonikerNative* native)
            {
            if (!native->IsValid()) { return null; }
            return new DgnFolderMoniker (native->GetP());
            }

        /// <summary>
        /// Wraps a raw text part id pointer together with the caller's container.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.TextPartId TextPartIdToManaged (Bentley.DgnPlatform.ITextPartId* native, object container)
            {
            return new TextPartId (native, container);
            }

        /// <summary>
        /// Unlike most holder converters, no validity test is made. The Caret is constructed from
        /// whatever GetP() returns.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.Caret CaretPtrToManaged (CaretNative* native)
            {
            return new Caret (native->GetP());
            }


        /// <summary>
        /// Raw-pointer caret conversion, which passes the caller's container to the constructor.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.Caret CaretToManaged (Bentley.DgnPlatform.Caret* native, object container)
            {
            return new Caret (native, container);
            }

        /// <summary>
        /// Color map holder: null when invalid, otherwise a wrapper with a null container.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.DgnColorMap DgnColorMapPtrToManaged (DgnColorMapNative* native)
            {
            if (!native->IsValid()) { return null; }
            return new DgnColorMap (native->GetP(), null);
            }

        /// <summary>
        /// Wraps a raw color map pointer with the given container object.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.DgnColorMap DgnColorMapToManaged (Bentley.DgnPlatform.DgnColorMap* native, object container)
            {
            return new DgnColorMap (native, container);
            }

		/// <summary>
		/// Unlike most holder converters, the font collection receives the caller's container
		/// rather than null. An invalid holder still yields null.
		/// </summary>
		internal static unsafe Bentley.DgnPlatformNET.DgnFontCollection DgnFontListPtrToManaged (DgnFontCollectionNative* native, object container)
            {
            if (!native->IsValid()) { return null; }
            return new DgnFontCollection (native->GetP(), container);
            }

        /// <summary>
        /// Wraps a raw font pointer with the caller's container.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.DgnFont DgnFontToManaged (Bentley.DgnPlatform.DgnFont* native, object container)
            {
            return new DgnFont (native, container);
            }

        /// <summary>
        /// Builds one managed element collection for a model from two native lists, the control
        /// list and the graphic list, both passed to the constructor.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.ModelElementsCollection PersistentElementRefListToManaged (Bentley.DgnPlatformNET.DgnModel dgnModel, Bentley.DgnPlatform.PersistentElementRefList* nativeControl, Bentley.DgnPlatform.PersistentElementRefList* nativeGraphic)
            {
            return new ModelElementsCollection (dgnModel, nativeControl, nativeGraphic);
            }

        /// <summary>
        /// Single-list overload. The one native list goes in the control position and null goes in
        /// the graphic position.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.ModelElementsCollection PersistentElementRefListToManaged (Bentley.DgnPlatformNET.DgnModel dgnModel, Bentley.DgnPlatform.PersistentElementRefList* native)
            {
            return new ModelElementsCollection (dgnModel, native, null);
            }

   

        /// <summary>
        /// Converts each native element reference in the vector through ElementToManaged. The
        /// result array has the same order and length as the native vector.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.Elements.Element[] ElementRefVectorToManaged (Bentley.StandardCpp.StdBlock24Part29* refs)
            {
            Bentley.DgnPlatformNET.Elements.Element[] values = new Bentley.DgnPlatformNET.Elements.Element[(int)refs->GetSize()];
            // GetSize() is read again on every pass of the loop, so the vector must not change
            // size while it is being converted.
            for (int i = 0; i < (int)refs->GetSize(); ++i)
                {
                // GetAt returns a pointer to the stored element pointer, so one dereference gives
                // the ElementRefBase pointer itself.
                Bentley.DgnPlatform.ElementRefBase* element = *refs->GetAt((uint)i);
                values[i] = ElementToManaged(element);
                }

            return values;
            }


        /// <summary>
        /// Wraps an element handle by delegating to ElementHandleToManaged.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.Elements.Element ElementPtrToManaged (Bentley.DgnPlatform.ElementHandle* native)
            {
            return ElementHandleToManaged(native);
            }

        /// <summary>
        /// The edit handle is cast to an ElementHandle pointer, so edit and read-only handles share
        /// one conversion path through ElementHandleToManaged.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.Elements.Element EditElementToManaged (Bentley.DgnPlatform.EditElementHandle* native)
            {
            return ElementHandleToManaged ((Bentley.DgnPlatform.ElementHandle*) native);
            }

        /// <summary>
        /// Delegates to DgnAttachment.GetManagedDgnAttachment instead of constructing a new wrapper
        /// here.
        /// </summary>
        internal static unsafe DgnAttachment DgnAttachmentToManaged (Bentley.DgnPlatform.DgnAttachment* native)
            {
            return DgnAttachment.GetManagedDgnAttachment (native);
            }

        /// <summary>
        /// Delegates to DgnFile.GetManagedDgnFile for the managed file object.
        /// </summary>
        internal static unsafe DgnFile DgnFileToManaged (Bentley.DgnPlatform.DgnFile* native)
            {
            return DgnFile.GetManagedDgnFile (native);
            }

        /// <summary>
        /// Delegates to DgnModel.GetManagedDgnModel for the managed model object.
        /// </summary>
        internal static unsafe DgnModel DgnModelToManaged (Bentley.DgnPlatform.DgnModel* native)
            {
            return DgnModel.GetManagedDgnModel (native);
            }

        /// <summary>
        /// GPArray overload that passes the caller's container object to the wrapper.
        /// </summary>
        internal static unsafe GPArray GPArrayToManaged (Bentley.GPArray* native, object container)
            {
            return new GPArray (native, container);
            }

        /// <summary>
        /// GPArray overload taking a one-byte requiredDrop flag instead of a container. The flag is
        /// passed unchanged to the constructor.
        /// </summary>
        internal static unsafe GPArray GPArrayToManaged (Bentley.GPArray* native, [MarshalAs(UnmanagedType.U1)] bool requiredDrop)
            {
            return new GPArray (native, requiredDrop);
            }

        /// <summary>
        /// Wraps the attachment level cache with the caller's container.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.DgnAttachmentLevelCache AttachmentLevelCacheToManaged (Bentley.DgnPlatform.DgnAttachmentLevelCache* native, object container)
            {
            return new DgnAttachmentLevelCache(native, container);
            }

        /// <summary>
        /// Wraps the file level cache with the caller's container.
        /// </summary>
        internal static unsafe FileLevelCache FileLevelCacheToManaged (Bentley.DgnPlatform.FileLevelCache* native, object container)
            {
            return new FileLevelCache (native, container);
            }

        /// <summary>
        /// General level cache conversion, which delegates to WrapLevelCache instead of calling a
        /// constructor.
        /// </summary>
        internal static unsafe LevelCache LevelCacheToManaged (Bentley.DgnPlatform.LevelCache* native, object container)
            {
            return WrapLevelCache (native, container);
            }

        /// <summary>
        /// The editable level handle is tied to the managed LevelCache it came from, which is
        /// passed to its constructor.
        /// </summary>
        internal static unsafe EditLevelHandle LevelHandleToManaged (Bentley.DgnPlatform.EditLevelHandle* native, LevelCache levelCache)
            {
            return new EditLevelHandle (native, levelCache);
            }

        /// <summary>
        /// Read-only overload of LevelHandleToManaged, chosen by the native pointer type. It also
        /// takes the owning LevelCache.
        /// </summary>
        internal static unsafe LevelHandle LevelHandleToManaged (Bentley.DgnPlatform.LevelHandle* native, LevelCache levelCache)
            {
            return new LevelHandle (native, levelCache);
            }

        /// <summary>
        /// Line-style map for a file. The managed DgnFile is passed as the container.
        /// </summary>
        internal static unsafe LsDgnFileMap LsDgnFileMapToManaged (Bentley.DgnPlatform.LsDgnFileMap* native, DgnFile container)
            {
            return new LsDgnFileMap (native, container);
            }

        /// <summary>
        /// Wraps the system-wide line-style map, and takes no container.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.LsSystemMap LsSystemMapToManaged (Bentley.DgnPlatform.LsSystemMap* native)
            {
            return new LsSystemMap (native);
            }

        /// <summary>
        /// Named view collection wrapper, built with the managed DgnFile it belongs to.
        /// </summary>
        internal static unsafe NamedViewCollection NamedViewCollectionToManaged (Bentley.DgnPlatform.NamedViewCollection* native, DgnFile dgnFile)
            {
            return new NamedViewCollection (native, dgnFile);
            }

        /// <summary>
        /// Named view holder: null when invalid, otherwise a NamedView over GetP().
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.NamedView NamedViewPtrToManaged (NativeBlock072* native)
            {
            if (!native->IsValid()) { return null; }
            return new NamedView (native->GetP());
            }

        /// <summary>
        /// Paragraph properties holder: null when invalid, otherwise a wrapper over the held
        /// pointer.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.ParagraphProperties ParagraphPropertiesPtrToManaged (NativeBlock075* native)
            {
            if (!native->IsValid()) { return null; }
            return new ParagraphProperties (native->GetP());
            }

        /// <summary>
        /// Raw-pointer paragraph properties conversion with the caller's container.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.ParagraphProperties ParagraphPropertiesToManaged (Bentley.DgnPlatform.ParagraphProperties* native, object container)
            {
            return new ParagraphProperties (native, container);
            }

        /// <summary>
        /// Wraps a raw paragraph pointer with the given container.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.Paragraph ParagraphToManaged (Bentley.DgnPlatform.Paragraph* native, object container)
            {
            return new Paragraph (native, container);
            }

        /// <summary>
        /// Text block properties holder: null when invalid, otherwise a wrapper over GetP().
        /// </summary>
        internal static unsafe TextBlockProperties TextBlockPropertiesPtrToManaged (NativeBlock106* native)
            {
            if (!native->IsValid()) { return null; }
            return new TextBlockProperties (native->GetP());
            }

        /// <summary>
        /// Raw-pointer text block properties conversion, passing the container through.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.TextBlockProperties TextBlockPropertiesToManaged (Bentley.DgnPlatform.TextBlockProperties* native, object container)
            {
            return new TextBlockProperties (native, container);
            }

        /// <summary>
        /// Emptiness is tested by comparing GetP() with null rather than calling IsValid().
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.TextBlock TextBlockPtrToManaged (TextBlockNative* native)
            {
            if (null == native->GetP()) { return null; }
            return new TextBlock (native->GetP());
            }

        /// <summary>
        /// Wraps a raw text string with the caller's container.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.TextString TextStringToManaged (Bentley.DgnPlatform.TextString* native, object container)
            {
            return new TextString (native, container);
            }

        /// <summary>
        /// Differs from TextStringPtrToManaged in giving the constructor a non-null container
        /// object, the empty string instance, instead of null.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.TextString TemporaryTextStringToManaged (Bentley.DgnPlatform.TextString* native)
            {
            object container = string.Empty;
            return new TextString (native, container);
            }

        /// <summary>
        /// Holder conversion for text strings. It makes no validity test and passes a null
        /// container.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.TextString TextStringPtrToManaged (NativeBlock107* native)
            {
            return new TextString(native->GetP(), null);
            }

        /// <summary>
        /// Wraps a raw unit definition pointer in the managed UnitDefinition.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.UnitDefinition UnitDefinitionToManaged (Bentley.DgnPlatform.UnitDefinition* peer)
            {
            return new UnitDefinition (peer);
            }


        /// <summary>
        /// Builds a managed unit list by passing a pointer to each native item, from GetAt, to
        /// UnitListItemToManaged. Order and length match the native vector.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.UnitListItem[] UnitListItemVectorToManaged (Bentley.StandardCpp.StdBlock24Part45* units)
            {
            UnitListItem[] managedUnitList = new UnitListItem[(int)units->GetSize()];
            for (int i = 0; i < (int)units->GetSize(); ++i)
                {
                managedUnitList[i] = UnitListItemToManaged(units->GetAt((uint)i));
                }

            return managedUnitList;
            }

        /// <summary>
        /// Creates a default ViewFlags object and then loads it from the native flags through
        /// SetNativeViewFlags.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.ViewFlags ViewFlagsToManaged (Bentley.DgnPlatform.ViewFlags* native)
            {
            var flags = new ViewFlags();
            flags.SetNativeViewFlags (native);
            return flags;
            }

        /// <summary>
        /// View group collection wrapper, tied to the managed DgnFile passed in.
        /// </summary>
        internal static unsafe ViewGroupCollection ViewGroupCollectionToManaged (Bentley.DgnPlatform.ViewGroupCollection* native, DgnFile dgnFile)
            {
            return new ViewGroupCollection (native, dgnFile);
            }

        /// <summary>
        /// View info holder: null when invalid, otherwise a wrapper with a null container.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.ViewInformation ViewInfoPtrToManaged (NativeBlock116* native)
            {
            if (!native->IsValid()) { return null; }
            return new ViewInformation (native->GetP(), null);
            }

        /// <summary>
        /// Raw-pointer view info conversion with the caller's container.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.ViewInformation ViewInfoToManaged (Bentley.DgnPlatform.ViewInfo* native, object container)
            {
            return new ViewInformation (native, container);
            }

        /// <summary>
        /// Viewport info holder: null when invalid, otherwise a wrapper with a null container.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.ViewportInformation ViewPortInfoPtrToManaged (NativeBlock117* native)
            {
            if (!native->IsValid()) { return null; }
            return new ViewportInformation (native->GetP(), null);
            }

        /// <summary>
        /// Raw-pointer viewport info conversion with the caller's container.
        /// </summary>
        internal static unsafe ViewportInformation ViewPortInfoToManaged (Bentley.DgnPlatform.ViewPortInfo* native, object container)
            {
            return new ViewportInformation (native, container);
            }


        /// <summary>
        /// Passes the address of element 0 and the element count to DPoint2dToManaged. This relies
        /// on the vector's points being stored next to each other in memory.
        /// </summary>
        internal static unsafe Bentley.GeometryNET.DPoint2d[] DPoint2dVectorToManaged (Bentley.StandardCpp.StdBlock24Part12* native)
            {
            return DPoint2dToManaged (native->GetAt(0), (int)native->GetSize());
            }

        /// <summary>
        /// Same contiguous-block approach for 3D points. The first element's address and the size
        /// go to DPoint3dToManaged.
        /// </summary>
        internal static unsafe Bentley.GeometryNET.DPoint3d[] DPoint3dVectorToManaged (Bentley.StandardCpp.StdBlock24Part13* native)
            {
            return DPoint3dToManaged (native->GetAt(0), (int)native->GetSize());
            }

        /// <summary>
        /// Returns the value unchanged, because a double crosses the boundary as is.
        /// </summary>
        internal static double DoubleToManaged (double native)
            {
            return native;
            }

        /// <summary>
        /// The U1 attributes on the return and the parameter marshal the bool as a single byte. The
        /// value itself is returned unchanged.
        /// </summary>
        [return:MarshalAs(UnmanagedType.U1)]
        internal static bool BoolToManaged ([MarshalAs(UnmanagedType.U1)] bool native)
            {
            return native;
            }

        /// <summary>
        /// Returns the int unchanged.
        /// </summary>
        internal static int IntToManaged (int native)
            {
            return native;
            }

        /// <summary>
        /// Counts milliseconds from midnight on 1 January of baseYear, with the requested
        /// DateTimeKind. Example: baseYear 1970 and 86,400,000 ms give midnight on 2 January 1970.
        /// A baseYear outside 1 to 9999, or a result outside the DateTime range, makes .NET throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static DateTime TimeFromMilliseconds (double nativeMilliseconds, int baseYear, DateTimeKind kindWanted)
            {
            var timeBase = new DateTime (baseYear, 1, 1, 0, 0, 0, 0, kindWanted);

            return timeBase.AddMilliseconds (nativeMilliseconds);
            }

        /// <summary>
        /// Inverse of TimeFromMilliseconds. DateTime.Subtract compares ticks without converting
        /// between kinds, so inputTime must already be in the same kind as inputKind. Example: 2
        /// January 1970 with baseYear 1970 gives 86,400,000. Times before the base give negative
        /// values.
        /// </summary>
        internal static double TimeToMilliseconds (DateTime inputTime, int baseYear, DateTimeKind inputKind)
            {
            var timeBase = new DateTime (baseYear, 1, 1, 0, 0, 0, 0, inputKind);
            var outputMilliseconds = inputTime.Subtract (timeBase);
            return outputMilliseconds.TotalMilliseconds;
            }

        /// <summary>
        /// Creates the model index collection directly from the managed file.
        /// </summary>
        internal static ModelIndexCollection ModelIndexCollectionToManaged (DgnFile fileBase)
            {
            return new ModelIndexCollection (fileBase);
            }

        /// <summary>
        /// Builds a managed string from a zero-terminated native char array, reading bytes up to
        /// the first zero.
        /// </summary>
        internal static unsafe string ToManaged (sbyte* native)
            {
            return new string (native);
            }


        /// <summary>
        /// Maps zero to false and any other value to true. For example 0 gives false, and both 1
        /// and 2 give true.
        /// </summary>
        [return:MarshalAs(UnmanagedType.U1)]
        internal static bool ToBool (uint val)
            {
            return val != 0 ? true : false;
            }

        /// <summary>
        /// Signed overload. Any nonzero value, negative ones included, gives true, so -1 becomes
        /// true.
        /// </summary>
        [return:MarshalAs(UnmanagedType.U1)]
        internal static bool ToBool (int val)
            {
            return val != 0 ? true : false;
            }

        /// <summary>
        /// Wraps native region parameters with no container and no null test.
        /// </summary>
        internal static unsafe RegionParams RegionParamsToManaged (Bentley.DgnPlatform.RegionParams* native)
            {
            return new RegionParams (native);
            }

        /// <summary>
        /// Delegates to DgnHost.GetManagedDgnHost to get the managed host for the native host
        /// pointer.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.DgnHost DgnHostToManaged (Bentley.DgnPlatform.DgnPlatformLib.Host* native)
            {
            return DgnHost.GetManagedDgnHost (native);
            }

        /// <summary>
        /// Multiline point holder: null when invalid, otherwise a wrapper over GetP().
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.MultilinePoint MultilinePointPtrToManaged (NativeBlock062* native)
            {
            if (!native->IsValid()) { return null; }
            return new MultilinePoint (native->GetP());
            }

        /// <summary>
        /// Multiline break holder, following the same null-on-invalid rule.
        /// </summary>
        internal static unsafe MultilineBreak MultilineBreakPtrToManaged (NativeBlock061* native)
            {
            if (!native->IsValid()) { return null; }
            return new MultilineBreak (native->GetP());
            }

        /// <summary>
        /// Multiline profile holder: null when invalid, otherwise a wrapper over the held pointer.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.MultilineProfile MultilineProfilePtrToManaged (NativeBlock063* native)
            {
            if (!native->IsValid()) { return null; }
            return new MultilineProfile (native->GetP());
            }

        /// <summary>
        /// Multiline style holder: null when invalid, otherwise a MultilineStyle over GetP().
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.MultilineStyle MultilineStylePtrToManaged (NativeBlock064* native)
            {
            if (!native->IsValid()) { return null; }
            return new MultilineStyle (native->GetP());
            }

        /// <summary>
        /// Multiline style property mask holder, following the same validity pattern.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.MultilineStylePropertyMask MultilineStylePropMaskPtrToManaged (NativeBlock065* native)
            {
            if (!native->IsValid()) { return null; }
            return new MultilineStylePropertyMask (native->GetP());
            }

        /// <summary>
        /// Wraps a raw joint definition pointer, and makes no null test.
        /// </summary>
        internal static unsafe JointDefinition JointDefinitionToManaged (Bentley.DgnPlatform.JointDef* native)
            {
            var managedJD = new JointDefinition (native);
            return managedJD;
            }


        /// <summary>
        /// Material table holder: null when invalid, otherwise a wrapper over GetP().
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.MaterialTable MaterialTablePtrToManaged (NativeBlock057* native)
            {
            if (!native->IsValid()) { return null; }
            return new MaterialTable (native->GetP());
            }

        /// <summary>
        /// Named boundary holder: null when invalid. Otherwise the constructor gets the held
        /// pointer and true.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.NamedBoundary NamedBoundaryPtrToManaged (NamedBoundaryNative* native)
            {
            if (!native->IsValid()) { return null; }
            return new NamedBoundary (native->GetP(), true);
            }

        /// <summary>
        /// Named boundary group holder, with the same null-on-invalid rule and a true second
        /// argument.
        /// </summary>
        internal static unsafe Bentley.DgnPlatformNET.NamedBoundaryGroup NamedBoundaryGroupPtrToManaged (NativeBlock068* native)
            {
            if (!native->IsValid()) { return null; }
            return new NamedBoundaryGroup (native->GetP(), true);
            }

        /// <summary>
        /// Section clip holder: null when invalid, otherwise a wrapper built with the held pointer
        /// and true.
        /// </summary>
        internal static unsafe SectionClip SectionClipPtrToManaged (NativeBlock040* native)
            {
            if (!native->IsValid()) { return null; }
            return new SectionClip (native->GetP(), true);
            }

        /// <summary>
        /// Wraps a raw scale definition pointer.
        /// </summary>
        internal static unsafe ScaleDefinition ScaleDefinitionToManaged (Bentley.DgnPlatform.ScaleDefinition* peer)
            {
            return new ScaleDefinition (peer);
            }

        /// <summary>
        /// Builds a managed ScaleDefinition for each native entry, from the pointer GetAt returns.
        /// GetSize() is re-read on each pass, so the vector's length must not change during the
        /// copy.
        /// </summary>
        internal static unsafe ScaleDefinition[] ScaleDefinitionVectorToManaged(Bentley.StandardCpp.StdBlock24Part41* scaleDefinitions)
            {
            var values = new ScaleDefinition[(int)scaleDefinitions->GetSize()];

            for (int i = 0; i < (int)scaleDefinitions->GetSize(); ++i)
                {
                var value = new ScaleDefinition(scaleDefinitions->GetAt((uint)i));
                values[i] = value;
                }
            return values;
            }


        /// <summary>
        /// Unlike most raw-pointer converters, a null native pointer gives a managed null instead
        /// of a wrapper.
        /// </summary>
        internal static unsafe DgnTextSnippet DgnTextSnippetToManaged(Bentley.DgnPlatform.DgnTextSnippet* native)
            {
            if (native == null)
                return null;
            return new DgnTextSnippet(native);
            }

        /// <summary>
        /// Also maps a null native pointer to a managed null before constructing the mask wrapper.
        /// </summary>
        internal static unsafe DgnTextSnippetPropertyMask DgnTextSnippetPropMaskToManaged(Bentley.DgnPlatform.DgnTextSnippetPropertyMask* native)
            {
            if (native == null)
                return null;
            return new DgnTextSnippetPropertyMask(native);
            }

        /// <summary>
        /// Wraps a link tree spec with no null test.
        /// </summary>
        internal static unsafe DgnLinkTreeSpec DgnLinkTreeSpecToManaged(Bentley.DgnPlatform.DgnLinkTreeSpec* native)
            {
            return new DgnLinkTreeSpec(native);
            }

        /// <summary>
        /// Returns null for a null tree pointer, otherwise a DgnLinkTree wrapper.
        /// </summary>
        internal static unsafe DgnLinkTree DgnLinkTreeToManaged(Bentley.DgnPlatform.DgnLinkTree* native)
            {
            if (native == null)
                return null;

            return new DgnLinkTree(native);
            }

        /// <summary>
        /// Overload for the DgnLinkTreeBranch pointer type. Each overload passes its own pointer
        /// type to the matching constructor.
        /// </summary>
        internal static unsafe DgnLinkTreeBranch DgnLinkTreeBranchToManaged(Bentley.DgnPlatform.DgnLinkTreeBranch* native)
            {
            return new DgnLinkTreeBranch(native);
            }

        /// <summary>
        /// Overload for the DgnLinkTreeBranchNative pointer type, chosen by the compiler from the
        /// argument's static type.
        /// </summary>
        internal static unsafe DgnLinkTreeBranch DgnLinkTreeBranchToManaged(Bentley.DgnPlatform.DgnLinkTreeBranchNative* native)
            {
            return new DgnLinkTreeBranch(native);
            }

        /// <summary>
        /// Wraps a leaf node pointer directly in DgnLinkTreeLeaf.
        /// </summary>
        internal static unsafe DgnLinkTreeLeaf DgnLinkTreeLeafToManaged(Bentley.DgnPlatform.DgnLinkTreeLeafNative* native)
            {
            return new DgnLinkTreeLeaf(native);
            }

        /// <summary>
        /// Chooses the concrete wrapper by asking the node what it is. If GetBranch() is non-null
        /// the node becomes a branch. If not, a non-null GetLeaf() makes it a leaf. If neither is
        /// set, the result is null. Branch is tested first, so it wins if both were non-null.
        /// </summary>
        internal static unsafe DgnLinkTreeNode DgnLinkTreeNodeToManaged(Bentley.DgnPlatform.DgnLinkTreeNode* native)
            {
            if (native->GetBranch() != null)
                return new DgnLinkTreeBranch(native->GetBranch());

            if (native->GetLeaf() != null)
                return new DgnLinkTreeLeaf(native->GetLeaf());
            
            return null;
            }

        /// <summary>
        /// Wraps a link target spec, passing true as the second constructor argument.
        /// </summary>
        internal static unsafe DgnLinkTargetSpec DgnLinkTargetSpecToManaged(Bentley.DgnPlatform.DgnLinkTargetSpec* native)
            {
            return new DgnLinkTargetSpec(native, true);
            }

        /// <summary>
        /// Wraps a link set, passing true as the second constructor argument.
        /// </summary>
        internal static unsafe DgnLinkSet DgnLinkSetToManaged(Bentley.DgnPlatform.DgnLinkSet* native)
            {
            return new DgnLinkSet(native, true);
            }

        /// <summary>
        /// Wraps a raw file link pointer with no null test and no container.
        /// </summary>
        internal static unsafe DgnFileLink DgnFileLinkToManaged(Bentley.DgnPlatform.DgnFileLink* native)
            {
            return new DgnFileLink(native);
            }
    }
    }
