/*
 * Static conversion helpers for moving geometry data between managed code and native memory.
 * ToNative overloads copy managed sequences or scalars into caller-supplied native vectors or
 * slots, with most of the element copying handed to NativeCalls. The ConvertXToManaged overloads
 * turn native pointers, smart pointers and strings into managed structs, strings or new wrapper
 * objects, and several of them turn a null input into null or String.Empty. CopyToManaged builds
 * new blocked collections from native blocked vectors, while AddToManaged appends native vector
 * contents onto an existing list. Wrap and UnWrap move polyface pointers to and from IntPtr.
 */
namespace Bentley.GeometryNET
{
	using global::System.Runtime.InteropServices;
	using global::Bentley.GeometryNET;
	using CurveVector = global::Bentley.GeometryNET.CurveVector;
	using CurvePrimitive = global::Bentley.GeometryNET.CurvePrimitive;
	using DEllipse3d = global::Bentley.GeometryNET.DEllipse3d;
	using DRange2d = global::Bentley.GeometryNET.DRange2d;
	using DRange3d = global::Bentley.GeometryNET.DRange3d;
	using DRay3d = global::Bentley.GeometryNET.DRay3d;
	using DSegment3d = global::Bentley.GeometryNET.DSegment3d;
	using FacetOptions = global::Bentley.GeometryNET.FacetOptions;
	using MSBsplineCurve = global::Bentley.GeometryNET.MSBsplineCurve;
	using MSInterpolationCurve = global::Bentley.GeometryNET.MSInterpolationCurve;
	using MSBsplineSurface = global::Bentley.GeometryNET.MSBsplineSurface;
	using PolyfaceHeader = global::Bentley.GeometryNET.PolyfaceHeader;
	using PolyfaceVisitor = global::Bentley.GeometryNET.PolyfaceVisitor;
	using PartialCurveDetail = global::Bentley.GeometryNET.PartialCurveDetail;
	internal partial class WrapperHelper
	{
		/// <summary>
		/// The private constructor blocks instances; every member shown is static.
		/// </summary>
		private WrapperHelper() { }
		/// <summary>
		/// Only stores the raw address in an IntPtr; the matching UnWrapAs method casts it back.
		/// </summary>
		unsafe internal static global::System.IntPtr Wrap(Bentley.PolyfaceVisitor* native)
		{
			return new global::System.IntPtr(native);
		}
		unsafe internal static global::System.IntPtr Wrap(Bentley.PolyfaceHeader* native)
		{
			return new global::System.IntPtr(native);
		}
		/// <summary>
		/// Nothing checks the type of the pointer, so the value must come from the matching Wrap
		/// overload.
		/// </summary>
		unsafe internal static Bentley.PolyfaceHeader* UnWrapAsPolyfaceHeader(System.IntPtr value)
		{
			return (Bentley.PolyfaceHeader*)value.ToPointer();
		}
		unsafe internal static Bentley.PolyfaceVisitor* UnWrapAsPolyfaceVisitor(System.IntPtr value)
		{
			return (Bentley.PolyfaceVisitor*)value.ToPointer();
		}
		/// <summary>
		/// Each sequence overload delegates the element copy into the caller's existing native
		/// vector to NativeCalls.CopyToNative.
		/// </summary>
		unsafe internal static void ToNative(global::System.Collections.Generic.IEnumerable<double> source, Bentley.Bstdcxx.DoubleVector* dest)
		{
			NativeCalls.CopyToNative(source, dest);
		}
		unsafe internal static void ToNative(global::System.Collections.Generic.IEnumerable<uint> source, Bentley.Bstdcxx.UInt32Vector* dest)
		{
			NativeCalls.CopyToNative(source, dest);
		}
		unsafe internal static void ToNative(global::System.Collections.Generic.IEnumerable<int> source, Bentley.Bstdcxx.Int32Vector* dest)
		{
			NativeCalls.CopyToNative(source, dest);
		}
		unsafe internal static void ToNative(global::System.Collections.Generic.IEnumerable<FloatRgb> source, Bentley.Bstdcxx.FloatRgbVector* dest)
		{
			NativeCalls.CopyToNative(source, dest);
		}
		unsafe internal static void ToNative(global::System.Collections.Generic.IEnumerable<RgbFactor> source, Bentley.Bstdcxx.RgbFactorVector* dest)
		{
			NativeCalls.CopyToNative(source, dest);
		}
		unsafe internal static void ToNative(global::System.Collections.Generic.IEnumerable<DVector3d> source, Bentley.Bstdcxx.DVec3dVector* dest)
		{
			NativeCalls.CopyToNative(source, dest);
		}
		unsafe internal static void ToNative(global::System.Collections.Generic.IEnumerable<DPoint2d> source, Bentley.Bstdcxx.DPoint2dVector* dest)
		{
			NativeCalls.CopyToNative(source, dest);
		}
		unsafe internal static void ToNative(global::System.Collections.Generic.IEnumerable<DPoint3d> source, Bentley.Bstdcxx.DPoint3dVector* dest)
		{
			NativeCalls.CopyToNative(source, dest);
		}
		/// <summary>
		/// The bool and double overloads assign directly, because the managed and native values
		/// have the same representation.
		/// </summary>
		internal static void ToNative([MarshalAs(UnmanagedType.U1)] bool source, ref bool dest)
		{
			dest = source;
		}
		internal static void ToNative(double source, ref double dest)
		{
			dest = source;
		}
		/// <summary>
		/// Writes through a long pointer so the 64-bit pattern is stored unchanged. ulong.MaxValue
		/// becomes -1 after the cast, and those are the same bits the native slot reads back as the
		/// unsigned maximum.
		/// </summary>
		unsafe internal static void ToNative(ulong source, ulong* dest)
		{
			*((long*)dest) = (long)(source);
		}
		/// <summary>
		/// Same bit-preserving write for 32 bits: 0xFFFFFFFF is stored as int -1.
		/// </summary>
		unsafe internal static void ToNative(uint source, uint* dest)
		{
			*((int*)dest) = (int)(source);
		}
		unsafe internal static void ToNative(int source, int* dest)
		{
			*dest = source;
		}
		/// <summary>
		/// Copies DVector3d values into an RgbFactor vector; NativeCalls.CopyToNativeRgbFactor
		/// decides how the components map.
		/// </summary>
		unsafe internal static void DVector3dToNativeRgbFactor(global::System.Collections.Generic.IEnumerable<DVector3d> source, Bentley.Bstdcxx.RgbFactorVector* dest)
		{
			NativeCalls.CopyToNativeRgbFactor(source, dest);
		}
		/// <summary>
		/// Performs the same copy as the UInt32 ToNative overload, under a size-specific name.
		/// </summary>
		unsafe internal static void ToNativeUInt32Size(global::System.Collections.Generic.IEnumerable<uint> source, Bentley.Bstdcxx.UInt32Vector* dest)
		{
			NativeCalls.CopyToNative(source, dest);
		}
		/// <summary>
		/// A null pointer yields String.Empty, not null; otherwise the string constructor reads
		/// characters up to the first null terminator.
		/// </summary>
		unsafe internal static global::System.String ConvertToManaged(char* native)
		{
			if (native == null)
			{
				return global::System.String.Empty;
			}
			return new string(native);
		}
		/// <summary>
		/// Reads the native struct as six consecutive doubles and passes them to the managed
		/// constructor in memory order. This relies on the native layout being exactly six packed
		/// doubles, and native must point to valid memory.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.DPlane3d ConvertToManaged(Bentley.DPlane3d* native)
		{
			return new global::Bentley.GeometryNET.DPlane3d(((double*)native)[0], ((double*)native)[1], ((double*)native)[2], ((double*)native)[3], ((double*)native)[4], ((double*)native)[5]);
		}
		/// <summary>
		/// Uses the same layout reading for sixteen doubles, indices 0 to 15 in memory order.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.DMatrix4d ConvertToManaged(Bentley.DMatrix4d* native)
		{
			return new global::Bentley.GeometryNET.DMatrix4d(((double*)native)[0], ((double*)native)[1], ((double*)native)[2], ((double*)native)[3], ((double*)native)[4], ((double*)native)[5], ((double*)native)[6], ((double*)native)[7], ((double*)native)[8], ((double*)native)[9], ((double*)native)[10], ((double*)native)[11], ((double*)native)[12], ((double*)native)[13], ((double*)native)[14], ((double*)native)[15]);
		}
		/// <summary>
		/// Identity conversions, kept as separate entry points for int, size, bool and double
		/// values.
		/// </summary>
		internal static int ConvertToManagedInt32(int native)
		{
			return native;
		}
		internal static uint ConvertSizeToManagedUInt32(uint native)
		{
			return native;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool ConvertToManagedBool([MarshalAs(UnmanagedType.U1)] bool native)
		{
			return native;
		}
		/// <summary>
		/// Returns null when the smart pointer holds nothing. Otherwise the raw pointer it holds is
		/// wrapped in a new CurvePrimitive, so each call creates a distinct managed object even for
		/// the same native curve.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.CurvePrimitive ConvertICurvePrimitivePtrToManaged(Bentley.ICurvePrimitivePtr* native)
		{
			if (!NativeCalls.IsNotNullPtr(native))
			{
				return null;
			}
			return new global::Bentley.GeometryNET.CurvePrimitive(NativeCalls.GetPointer(native));
		}
		/// <summary>
		/// Allocates a new collection and lets NativeCalls.InitializeList set it up from the
		/// blocked vector, then appends each element after conversion. The blocked pointer is cast
		/// to the plain vector pointer for Size and ElementAt, and Size is queried again on every
		/// pass. If the native vector is empty, the loop does not run.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.BlockedFloatRgbCollection CopyToManaged(Bentley.BlockedVectorFloatRgb* native)
		{
			uint idx;
			global::Bentley.GeometryNET.BlockedFloatRgbCollection managedList = new global::Bentley.GeometryNET.BlockedFloatRgbCollection();
			NativeCalls.InitializeList(native, managedList);
			idx = (uint)0;
			for (;
			idx < NativeCalls.Size((Bentley.Bstdcxx.FloatRgbVector*)native);
			++idx)
			{
				global::Bentley.GeometryNET.FloatRgb source = ConvertToManaged(NativeCalls.ElementAt((Bentley.Bstdcxx.FloatRgbVector*)native, idx));
				(managedList).Add(source);
			}
			return managedList;
		}
		/// <summary>
		/// Follows the same pattern as the FloatRgb overload, with elements converted to RgbFactor.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.BlockedRgbFactorCollection CopyToManaged(Bentley.BlockedVectorRgbFactor* native)
		{
			uint idx;
			global::Bentley.GeometryNET.BlockedRgbFactorCollection managedList = new global::Bentley.GeometryNET.BlockedRgbFactorCollection();
			NativeCalls.InitializeList(native, managedList);
			idx = (uint)0;
			for (;
			idx < NativeCalls.Size((Bentley.Bstdcxx.RgbFactorVector*)native);
			++idx)
			{
				global::Bentley.GeometryNET.RgbFactor source = ConvertToManaged(NativeCalls.ElementAt((Bentley.Bstdcxx.RgbFactorVector*)native, idx));
				(managedList).Add(source);
			}
			return managedList;
		}
		/// <summary>
		/// Follows the same pattern as the FloatRgb overload, for unsigned 32-bit values.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.BlockedUInt32Collection CopyToManaged(Bentley.BlockedVectorUInt32* native)
		{
			uint idx;
			global::Bentley.GeometryNET.BlockedUInt32Collection managedList = new global::Bentley.GeometryNET.BlockedUInt32Collection();
			NativeCalls.InitializeList(native, managedList);
			idx = (uint)0;
			for (;
			idx < NativeCalls.Size((Bentley.Bstdcxx.UInt32Vector*)native);
			++idx)
			{
				// Each element is read as an int and cast to uint, which keeps the bits: a stored
				// 0xFFFFFFFF read as -1 comes back as 4294967295.
				uint* dvalue = NativeCalls.ElementAt((Bentley.Bstdcxx.UInt32Vector*)native, idx);
				(managedList).Add((uint)((int)(*((int*)dvalue))));
			}
			return managedList;
		}
		/// <summary>
		/// Follows the same pattern, copying signed values directly with no conversion.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.BlockedInt32Collection CopyToManaged(Bentley.BlockedVectorInt* native)
		{
			uint idx;
			global::Bentley.GeometryNET.BlockedInt32Collection managedList = new global::Bentley.GeometryNET.BlockedInt32Collection();
			NativeCalls.InitializeList(native, managedList);
			idx = (uint)0;
			for (;
			idx < NativeCalls.Size((Bentley.Bstdcxx.Int32Vector*)native);
			++idx)
			{
				int* dvalue = NativeCalls.ElementAt((Bentley.Bstdcxx.Int32Vector*)native, idx);
				(managedList).Add(*dvalue);
			}
			return managedList;
		}
		/// <summary>
		/// Follows the same pattern, with each element converted through ConvertDVec3dToManaged.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.BlockedDVector3dCollection CopyToManaged(Bentley.BlockedVectorDVec3d* native)
		{
			uint idx;
			global::Bentley.GeometryNET.BlockedDVector3dCollection managedList = new global::Bentley.GeometryNET.BlockedDVector3dCollection();
			NativeCalls.InitializeList(native, managedList);
			idx = (uint)0;
			for (;
			idx < NativeCalls.Size((Bentley.Bstdcxx.DVec3dVector*)native);
			++idx)
			{
				global::Bentley.GeometryNET.DVector3d source = ConvertDVec3dToManaged(NativeCalls.ElementAt((Bentley.Bstdcxx.DVec3dVector*)native, idx));
				(managedList).Add(source);
			}
			return managedList;
		}
		/// <summary>
		/// Follows the same pattern, with each element converted through ConvertDPoint2dToManaged.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.BlockedDPoint2dCollection CopyToManaged(Bentley.BlockedVectorDPoint2d* native)
		{
			uint idx;
			global::Bentley.GeometryNET.BlockedDPoint2dCollection managedList = new global::Bentley.GeometryNET.BlockedDPoint2dCollection();
			NativeCalls.InitializeList(native, managedList);
			idx = (uint)0;
			for (;
			idx < NativeCalls.Size((Bentley.Bstdcxx.DPoint2dVector*)native);
			++idx)
			{
				global::Bentley.GeometryNET.DPoint2d source = ConvertDPoint2dToManaged(NativeCalls.ElementAt((Bentley.Bstdcxx.DPoint2dVector*)native, idx));
				(managedList).Add(source);
			}
			return managedList;
		}
		/// <summary>
		/// Follows the same pattern, with each element converted through ConvertDPoint3dToManaged.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.BlockedDPoint3dCollection CopyToManaged(Bentley.BlockedVectorDPoint3d* native)
		{
			uint idx;
			global::Bentley.GeometryNET.BlockedDPoint3dCollection managedList = new global::Bentley.GeometryNET.BlockedDPoint3dCollection();
			NativeCalls.InitializeList(native, managedList);
			idx = (uint)0;
			for (;
			idx < NativeCalls.Size((Bentley.Bstdcxx.DPoint3dVector*)native);
			++idx)
			{
				global::Bentley.GeometryNET.DPoint3d source = ConvertDPoint3dToManaged(NativeCalls.ElementAt((Bentley.Bstdcxx.DPoint3dVector*)native, idx));
				(managedList).Add(source);
			}
			return managedList;
		}
		/// <summary>
		/// An empty smart pointer gives null; otherwise the held raw pointer goes into a new
		/// CurveVector.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.CurveVector ConvertCurveVectorPtrToManaged(Bentley.CurveVectorPtr* native)
		{
			if (!NativeCalls.IsNotNullPtr(native))
			{
				return null;
			}
			return new global::Bentley.GeometryNET.CurveVector(NativeCalls.GetPointer(native));
		}
		/// <summary>
		/// Unlike the CurvePrimitive and CurveVector converters, this passes the smart pointer
		/// itself, not its raw pointer, to the constructor.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.MSBsplineCurve ConvertBsplineCurvePtrToManaged(Bentley.MSBsplineCurvePtr* native)
		{
			if (!NativeCalls.IsNotNullPtr(native))
			{
				return null;
			}
			return new global::Bentley.GeometryNET.MSBsplineCurve(native);
		}
		/// <summary>
		/// Passes the smart pointer itself to the MSBsplineSurface constructor, as the bspline
		/// curve converter does.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.MSBsplineSurface ConvertBsplineSurfacePtrToManaged(Bentley.MSBsplineSurfacePtr* native)
		{
			if (!NativeCalls.IsNotNullPtr(native))
			{
				return null;
			}
			return new global::Bentley.GeometryNET.MSBsplineSurface(native);
		}
		/// <summary>
		/// Reads six consecutive doubles in memory order, as the DPlane3d conversion does; native
		/// must point to valid memory.
		/// </summary>
		unsafe internal static global::Bentley.GeometryNET.DSegment3d ConvertDSegment3dToManaged(Bentley.DSegment3d* native)
		{
			return new global::Bentley.GeometryNET.DSegment3d(((double*)native)[0], ((double*)native)[1], ((double*)native)[2], ((double*)native)[3], ((double*)native)[4], ((double*)native)[5]);
		}
		internal static double ConvertDoubleToManaged(double native)
		{
			return native;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool ConvertBoolToManaged([MarshalAs(UnmanagedType.U1)] bool native)
		{
			return native;
		}
		internal static int ConvertIntToManaged(int native)
		{
			return native;
		}
		/// <summary>
		/// Gets the wide-character buffer from the WString; a null buffer gives String.Empty rather
		/// than null.
		/// </summary>
		unsafe internal static global::System.String ConvertWStringToManaged(Bentley.WString* native)
		{
			char* chars = NativeCalls.GetWCharCP(native);
			if (chars == null)
			{
				return global::System.String.Empty;
			}
			return new string(chars);
		}
		/// <summary>
		/// Any nonzero value maps to true, for example 7.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool ToBool(uint val)
		{
			return (val == 0 ? false : true);
		}
		/// <summary>
		/// Negative values count as nonzero here, so -1 gives true.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool ToBool(int val)
		{
			return (val == 0 ? false : true);
		}
		unsafe internal static global::Bentley.GeometryNET.MSInterpolationCurve ConvertMsinterpolationcurveToManaged(Bentley.MSInterpolationCurve* native)
		{
			if (native == null)
			{
				return null;
			}
			return null;
		}
		/// <summary>
		/// Appends to dest without clearing it, so existing entries stay: a list of 2 values plus a
		/// 3-element source ends with 5. A null dest or null source returns with nothing added. The
		/// count is read once before the loop.
		/// </summary>
		unsafe internal static void AddToManaged(global::System.Collections.Generic.IList<uint> dest, Bentley.Bstdcxx.UInt32Vector* source)
		{
			if (null == dest || source == null)
			{
				return;
			}
			uint idx = 0;
			uint count = NativeCalls.Size(source);
			for (; idx < count; idx++)
			{
				// Reads the element as an int and casts it to uint, so the 32-bit pattern is kept
				// unchanged.
				uint* dvalue = NativeCalls.At(source, idx);
				(dest).Add((uint)((int)(*((int*)dvalue))));
			}
		}
		/// <summary>
		/// Follows the same append-only rules as the uint overload, copying doubles directly.
		/// </summary>
		unsafe internal static void AddToManaged(global::System.Collections.Generic.IList<double> dest, Bentley.Bstdcxx.DoubleVector* source)
		{
			if (null == dest || source == null)
			{
				return;
			}
			uint idx = 0;
			uint count = NativeCalls.Size(source);
			for (; idx < count; idx++)
			{
				double* dvalue = NativeCalls.At(source, idx);
				(dest).Add(*dvalue);
			}
		}
		/// <summary>
		/// Follows the same append-only rules, with each vector converted through
		/// ConvertDVec3dToManaged.
		/// </summary>
		unsafe internal static void AddToManaged(global::System.Collections.Generic.IList<DVector3d> dest, Bentley.Bstdcxx.DVec3dVector* source)
		{
			if (null == dest || source == null)
			{
				return;
			}
			uint idx = 0;
			uint count = NativeCalls.Size(source);
			for (; idx < count; idx++)
			{
				global::Bentley.GeometryNET.DVector3d editorValue = ConvertDVec3dToManaged(NativeCalls.At(source, idx));
				(dest).Add(editorValue);
			}
		}
		/// <summary>
		/// Follows the same append-only rules, with each point converted through
		/// ConvertDPoint3dToManaged.
		/// </summary>
		unsafe internal static void AddToManaged(global::System.Collections.Generic.IList<DPoint3d> dest, Bentley.Bstdcxx.DPoint3dVector* source)
		{
			if (null == dest || source == null)
			{
				return;
			}
			uint idx = 0;
			uint count = NativeCalls.Size(source);
			for (; idx < count; idx++)
			{
				global::Bentley.GeometryNET.DPoint3d editorValue = ConvertDPoint3dToManaged(NativeCalls.At(source, idx));
				(dest).Add(editorValue);
			}
		}
	}

}
