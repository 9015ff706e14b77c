namespace Bentley.GeometryNET
{
	using global::System.Runtime.CompilerServices;
	using global::System.Runtime.InteropServices;
	using FacetOptions = global::Bentley.GeometryNET.FacetOptions;
	using PartialCurveDetail = global::Bentley.GeometryNET.PartialCurveDetail;
	/// <summary>A CurvePrimitive is a wrapper for a ICurvePrimitive.</summary>
	public partial class CurvePrimitive : global::Bentley.GeometryNET.AnyCurve, global::System.IDisposable
	{
		/// <summary>
		/// Points at the native primitive; InvokeRelease hands it back through m_marshaller.
		/// </summary>
		unsafe internal Bentley.ICurvePrimitive* m_native;
		unsafe private Bentley.ReleaseMarshaller* m_marshaller;
		/// <summary>
		/// Releases through the marshaller rather than directly; does nothing when m_native is
		/// null.
		/// </summary>
		unsafe private void InvokeRelease()
		{
			Bentley.ICurvePrimitive* p = m_native;
			if (p != null)
			{
				NativeCalls.ReleaseThroughMarshaller(m_marshaller, (Bentley.IRefCounted*)p);
			}
		}
		unsafe internal Bentley.ICurvePrimitive* GetNative()
		{
			return m_native;
		}
		unsafe internal Bentley.ICurvePrimitive* GetNativeP()
		{
			return m_native;
		}
		/// <summary>
		/// Gives a zero IntPtr only when source is null and allowNull is true; a null source with
		/// allowNull false throws NullReferenceException.
		/// </summary>
		unsafe public static global::System.IntPtr DereferenceToNative(global::Bentley.GeometryNET.CurvePrimitive source, [MarshalAs(UnmanagedType.U1)] bool allowNull)
		{
			if ((null == source) && allowNull)
			{
				return new global::System.IntPtr(((void*)0));
			}
			return new global::System.IntPtr((void*)source.m_native);
		}
		/// <summary>
		/// A zero IntPtr gives null rather than a wrapper around a null pointer.
		/// </summary>
		unsafe public static global::Bentley.GeometryNET.CurvePrimitive CreateFromNative(global::System.IntPtr nativeBits)
		{
			if (global::System.IntPtr.Zero == nativeBits)
			{
				return null;
			}
			return new global::Bentley.GeometryNET.CurvePrimitive((Bentley.ICurvePrimitive*)nativeBits.ToPointer());
		}
		/// <summary>
		/// Performs no zero check of its own and passes the pointer on unchanged.
		/// </summary>
		unsafe public static global::Bentley.GeometryNET.CurvePrimitive CreateStrongTypeFromNativeICurvePrimitive(global::System.IntPtr value, CreateAction action)
		{
			return CreateStrongTypeFromNativeICurvePrimitive((Bentley.ICurvePrimitive*)value.ToPointer(), action);
		}

		/// <summary>
		/// Querys if  the fraction parameterization is extensible.
		/// </summary>
		unsafe public bool IsExtensibleFractionSpace
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return NativeCalls.IsExtensibleFractionSpace(m_native);
			}
		}

		/// <summary>
		/// Querys if the fraction parameterization is mappable.
		/// </summary>
		unsafe public bool IsMappableFractionSpace
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return NativeCalls.IsMappableFractionSpace(m_native);
			}
		}

		/// <summary>
		/// Returns true if the flag denoted by the input selector is set.
		/// </summary>
		/// <param name="selector">The marker bits desired to be checked.</param>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool GetMarkerBit(CurvePrimitive.CurvePrimitiveMarkerBit selector)
		{
			return NativeCalls.GetMarkerBit(m_native, (Bentley.ICurvePrimitive.CurvePrimitiveMarkerBit)(selector));
		}

		/// <summary>
		/// Sets the markerbits for the curve primitive active state and (optionally) state of gap curves joining this curve and its successor.
		/// </summary>
		/// <param name="value">The value to set the bit to.</param>
		/// <param name="selector">The marker bits desired to be set or cleared.</param>
		unsafe public void SetMarkerBit(CurvePrimitive.CurvePrimitiveMarkerBit selector, [MarshalAs(UnmanagedType.U1)] bool value)
		{
			NativeCalls.SetMarkerBit(m_native, (Bentley.ICurvePrimitive.CurvePrimitiveMarkerBit)(selector), value);
		}

		/// <summary>
		/// Gets the interior type identifier for the underlying curve primitive.
		/// </summary>
		unsafe public CurvePrimitive.CurvePrimitiveType GetCurvePrimitiveType()
		{
			return (CurvePrimitive.CurvePrimitiveType)NativeCalls.GetCurvePrimitiveType(m_native);
		}

		/// <summary>
		/// Returns true and populates the provided array if this curve contains a linestring of points.
		/// </summary>
		/// <param name="point">The linestring point array if the curve is a linestring.</param>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool TryGetLineString(global::System.Collections.Generic.IList<DPoint3d> point)
		{
			(point).Clear();
			uint idx;
			Bentley.Bstdcxx.DPoint3dVector* native_circ_point;
			native_circ_point = NativeCalls.GetLineStringCP(m_native);
			if (native_circ_point == null)
			{
				return false;
			}
			idx = (uint)0;
			for (;
			idx < NativeCalls.Size(native_circ_point);
			++idx)
			{
				global::Bentley.GeometryNET.DPoint3d source = WrapperHelper.ConvertToManaged(NativeCalls.Subscript(native_circ_point, idx));
				(point).Add(source);
			}
			return true;
		}

		/// <summary>
		/// If the primitive is a linestring, return its number of points.
		/// </summary>
		/// <param name="count">The number of points.</param>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool TryGetLineStringPointCount(out int count)
		{
			Bentley.Bstdcxx.DPoint3dVector* native_circ_point = NativeCalls.GetLineStringCP(m_native);
			// Set to zero before the check so the out value is defined when false is returned.
			count = (int)(0);
			if (native_circ_point != null)
			{
				count = (int)(NativeCalls.Size(native_circ_point));
				return true;
			}
			return false;
		}

		/// <summary>
		/// If the primitive is a linestring and the index is in the valid range for the string, return the index'th point.
		/// </summary>
		/// <param name="point">The indexed point, if successful.</param>
		/// <param name="index">The desired index.</param>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool TryGetPointInLineString([Out] DPoint3d* point, uint index)
		{
			Bentley.Bstdcxx.DPoint3dVector* native_circ_point = NativeCalls.GetLineStringCP(m_native);
			// Rejects an index at or past the size, so nothing is written to point and false is
			// returned.
			if (native_circ_point != null && index < NativeCalls.Size(native_circ_point))
			{
				global::Bentley.GeometryNET.DPoint3d source;
				source = WrapperHelper.ConvertToManaged(NativeCalls.Subscript(native_circ_point, index));
				*point = source;
				return true;
			}
			return false;
		}

		/// <summary>
		/// If the primitive is an interpolation curve, return it.
		/// </summary>
		unsafe public MSInterpolationCurve GetInterpolationCurve()
		{
			return WrapperHelper.ConvertMsinterpolationcurveToManaged(NativeCalls.GetInterpolationCurveCP(m_native));
		}

		/// <summary>
		/// Returns the max absolute coordinate of the curve.
		/// </summary>
		unsafe public double FastMaxAbs()
		{
			return NativeCalls.FastMaxAbs(m_native);
		}

		/// <summary>
		/// Determines if this and other have the same structure (i.e. same data, point count, knot counts etc.)
		/// </summary>
		/// <param name="other">An arbitrary primitive to be compared to this.</param>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool IsSameStructure(global::Bentley.GeometryNET.CurvePrimitive other)
		{
			// other must not be null; its native pointer is read with no check.
			return NativeCalls.IsSameStructure(m_native, other.m_native);
		}

		/// <summary>
		/// Determines if this and other have the same structure and geometry (i.e.same data) within tolerance (i.e.point count, knot counts etc.)
		/// </summary>
		/// <param name="other">An arbitrary primitive to be compared to this.</param>
		/// <param name="tolerance">A computational tolerance within which to check for the same structure.</param>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool IsSameStructureAndGeometry(global::Bentley.GeometryNET.CurvePrimitive other, double tolerance)
		{
			return NativeCalls.IsSameStructureAndGeometry(m_native, other.m_native, tolerance);
		}

		/// <summary>
		/// If this is a bspline curve type, copy the pointer to another object.  If it is another type, create a bspline copy.
		/// </summary>
		/// <param name="curve">The destination for the bspline copy.</param>
		/// <param name="fraction0">A fraction delimiter defining the lower limit for the bspline copy.</param>
		/// <param name="fraction1">A fraction delimiter defining the upper limit for the bspline copy.</param>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool GetMSBsplineCurve(MSBsplineCurve curve, double fraction0, double fraction1)
		{
			Bentley.MSBsplineCurve* native_curve;
			Bentley.RefCountedMSBsplineCurve* cppBaseObjPointer = curve.m_native;
			if (cppBaseObjPointer != null)
			{
				// Moves 8 bytes past the start of the ref-counted object to reach the
				// MSBsplineCurve inside it; the native type layout depends on this offset.
				native_curve = (Bentley.MSBsplineCurve*)((byte*)cppBaseObjPointer + 8);
			}
			else
			{
				native_curve = null;
			}
			bool __ret;
			__ret = NativeCalls.GetMSBsplineCurve(m_native, native_curve, fraction0, fraction1);
			// Keeps curve alive until the native call has finished with the pointer taken from it.
			global::System.GC.KeepAlive(curve);
			return __ret;
		}

		/// <summary>
		/// Get the number of strokes that the library would use for the input facet options.
		/// </summary>
		/// <param name="options">An input object containing parameters affecting the shape and density of the underlying strokes.</param>
		/// <param name="startFraction">The starting fraction parameter -- defining a cutting plane at the beginning of the geometry.</param>
		/// <param name="endFraction">The ending fraction parameter -- defining a cutting plane at the end of the geometry.</param>
		unsafe public uint GetStrokeCount(global::Bentley.GeometryNET.FacetOptions options, double startFraction, double endFraction)
		{
			Bentley.IFacetOptions* native_options = options.m_native;
			uint ret = NativeCalls.GetStrokeCount(m_native, native_options, startFraction, endFraction);
			// Keeps options alive while the native call uses its pointer.
			global::System.GC.KeepAlive(options);
			return ret;
		}
		/// <summary>
		/// Explicit disposal goes through DisposeNative, while the finalizer path only releases the
		/// native reference through the marshaller.
		/// </summary>
		[global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				DisposeNative();
			}
			else
			{
				InvokeRelease();
			}
		}
		/// <summary>
		/// Suppresses finalization so the native reference is not released a second time.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			global::System.GC.SuppressFinalize(this);
		}

		public enum CurvePrimitiveMarkerBit
		{
			/// <summary>
			/// No bits.
			/// </summary>
			None = (int)(0x00000000),
			/// <summary>
			/// In a curve chain, signals that the gap between this and the following primitive must be a true curve.
			/// </summary>
			GapCurve = (int)(0x00010000),
			/// <summary>
			/// The low 16 bits are for applications, and GapCurve sits above them at bit 16, so the
			/// two ranges never overlap.
			/// </summary>
			AllApplicationBits = (int)(0x0000FFFF),
		}

		public enum CurvePrimitiveType
		{
			/// <summary>
			/// ICurvePrimitive has not been set.
			/// </summary>
			None = (int)(0),
			/// <summary>
			/// Invalid.
			/// </summary>
			Invalid = (int)(0),
			/// <summary>
			/// Single line.
			/// </summary>
			Line = (int)(1),
			/// <summary>
			/// Linestring.
			/// </summary>
			LineString = (int)(2),
			/// <summary>
			/// Arc.
			/// </summary>
			Arc = (int)(3),
			/// <summary>
			/// Cardinal representation of a bspline.
			/// </summary>
			BsplineCurve = (int)(4),
			/// <summary>
			/// Interpolating bspline.
			/// </summary>
			InterpolationCurve = (int)(5),
			/// <summary>
			/// Akima curve.
			/// </summary>
			AkimaCurve = (int)(6),
			/// <summary>
			/// String consisting only of points.
			/// </summary>
			PointString = (int)(7),
			/// <summary>
			/// Array of child curve primitives.
			/// </summary>
			CurveVector = (int)(8),
			/// <summary>
			/// Spiral.
			/// </summary>
			Spiral = (int)(9),
			/// <summary>
			/// This curve primitive is not primitive, but rather an indirection, to a child curve with a fractional clip.
			/// </summary>
			PartialCurve = (int)(10),
			/// <summary>
			/// This is the only negative value; it is kept apart from the positive type codes.
			/// </summary>
			NotClassified = (int)(-1),
		}

	}

}
