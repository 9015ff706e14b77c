using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using Bentley.GeometryNET;
using Bentley.GeometryNET.Internal;

namespace Bentley.GeometryNET
{
/// <summary>
/// Base of CurveVector: holds the native pointer and surrogates indexed collection access over the child curve primitives.
/// </summary>
public partial class CurveVectorBase : CurveBoundedRegion, IEnumerable<CurvePrimitive>, IDisposable
    {
    internal unsafe Bentley.CurveVector* m_native;
    private unsafe Bentley.ReleaseMarshaller* m_marshaller;

    /// <summary>
    /// Release is handed to the marshaller rather than done inline, because this path runs from the
    /// finalizer.
    /// </summary>
    private unsafe void ReleaseNative ()
        {
        Bentley.CurveVector* nativeP = m_native;
        if (null != nativeP)
            BSIJNI.ReleaseMarshaller_ScheduleRelease (m_marshaller, (Bentley.IRefCounted*) nativeP);
        }

    /// <summary>
    /// The base conversion hooks return null, so on the base class GetAt, the enumerator's Current
    /// and IndexOf find nothing until a subclass overrides them.
    /// </summary>
    internal virtual unsafe CurvePrimitive PromoteNativeEntryToWrappedType (Bentley.ICurvePrimitive* nativeCP)
        {
        return null;
        }

    internal virtual unsafe Bentley.ICurvePrimitive* ConvertWrappedTypeToICurvePrimitiveP (CurvePrimitive wrapped)
        {
        return null;
        }

    /// <summary>
    /// Returns null only when source is null and allowNull is set. A null source otherwise throws
    /// NullReferenceException.
    /// </summary>
    internal static unsafe Bentley.CurveVector* GetNativeCurveVectorP (CurveVectorBase source, bool allowNull)
        {
        if (null == source && allowNull)
            return null;
        return source.m_native;
        }

    public virtual IEnumerator RawGetEnumerator ()
        {
        return GetEnumerator ();
        }

    IEnumerator IEnumerable.GetEnumerator ()
        {
        return this.RawGetEnumerator ();
        }

    public virtual IEnumerator<CurvePrimitive> GetEnumerator ()
        {
        return new Enumerator (this);
        }

    public unsafe bool IsOpenPath {get {return CurveVectorNative.ExtensionMethod_isOpenPath (m_native);}}

    public unsafe bool IsClosedPath {get {return CurveVectorNative.ExtensionMethod_isClosedPath (m_native);}}

    public unsafe bool IsParityRegion {get {return CurveVectorNative.ExtensionMethod_isParityRegion (m_native);}}

    public unsafe bool IsUnionRegion {get {return CurveVectorNative.ExtensionMethod_isUnionRegion (m_native);}}

    /// <summary>
    /// A vector with no native pointer reports zero entries instead of failing.
    /// </summary>
    public virtual unsafe int Count
        {
        get
            {
            if (null != m_native)
                return (int) CurveVectorNative.ExtensionMethod_count (m_native);
            return 0;
            }
        }

    public virtual unsafe void Clear ()
        {
        if (null != m_native)
            CurveVectorNative.ExtensionMethod_clear (m_native);
        }

    public virtual bool IsReadOnly {get {return false;}}

    public virtual unsafe CurvePrimitive GetAt (int index)
        {
        // The sign check must come before the UInt32 cast; otherwise a negative index would wrap
        // to a large unsigned value. Out-of-range indices return null rather than throwing.
        if (null != m_native && index >= 0 && (UInt32) index < CurveVectorNative.ExtensionMethod_count (m_native))
            return PromoteNativeEntryToWrappedType (CurveVectorNative.ExtensionMethod_getPrimitivePCP (m_native, (UInt32) index));
        return null;
        }

    /// <summary>
    /// Only the first matching entry is removed, even if the same native primitive appears more
    /// than once.
    /// </summary>
    public virtual bool Remove (CurvePrimitive target)
        {
        int index = IndexOf (target);
        if (-1 != index)
            {
            RemoveAt (index);
            return true;
            }
        return false;
        }

    public virtual unsafe void RemoveAt (int index)
        {
        // An out-of-range index is silently ignored.
        if (null != m_native && index >= 0 && (UInt32) index < CurveVectorNative.ExtensionMethod_count (m_native))
            CurveVectorNative.ExtensionMethod_removeAt (m_native, (UInt32) index);
        }

    public virtual bool Contains (CurvePrimitive target)
        {
        return (-1 != IndexOf (target));
        }

    /// <summary>
    /// Matching compares native pointers, not geometry. A separate wrapper around the same native
    /// primitive matches; an equal but distinct curve does not.
    /// </summary>
    public virtual unsafe int IndexOf (CurvePrimitive managedTarget)
        {
        if (null != m_native && null != managedTarget)
            {
            Bentley.ICurvePrimitive* nativeTarget = ConvertWrappedTypeToICurvePrimitiveP (managedTarget);
            if (null != nativeTarget)
                {
                for (UInt32 ichild = 0, numchild = CurveVectorNative.ExtensionMethod_count (m_native); ichild < numchild; ichild++)
                    {
                    if (CurveVectorNative.ExtensionMethod_getPrimitivePCP (m_native, ichild) == nativeTarget)
                        return (int) ichild;
                    }
                }
            }
        return -1;
        }

    ~CurveVectorBase ()
        {
        Dispose (false);
        }

    /// <summary>
    /// Explicit disposal destroys the native vector. The finalizer path only schedules a release
    /// through the marshaller.
    /// </summary>
    [HandleProcessCorruptedStateExceptionsAttribute]
    protected virtual void Dispose (bool disposing)
        {
        if (disposing)
            DestroyNative ();
        else
            ReleaseNative ();
        }

    public void Dispose ()
        {
        Dispose (true);
        GC.SuppressFinalize (this);
        }

    /// <summary>
    /// The index starts at -1, before the first entry. The native count is read again at every
    /// step, so removing entries during enumeration shortens the walk rather than overrunning it.
    /// </summary>
    private class Enumerator : IEnumerator<CurvePrimitive>, IDisposable
        {
        public int m_index;
        public CurveVectorBase m_managedCurveVector;

        /// <summary>
        /// Dropping the reference lets the vector be collected. After Dispose, though, MoveNext and
        /// Current would dereference null.
        /// </summary>
        private void ReleaseClient ()
            {
            m_managedCurveVector = null;
            }

        public Enumerator (CurveVectorBase client)
            {
            m_managedCurveVector = client;
            m_index = -1;
            }

        object IEnumerator.Current {get {return Current;}}

        public virtual unsafe CurvePrimitive Current
            {
            get
                {
                Bentley.CurveVector* nativeP = m_managedCurveVector.m_native;
                if (null != nativeP && m_index >= 0 && (UInt32) m_index < CurveVectorNative.ExtensionMethod_count (nativeP))
                    return m_managedCurveVector.PromoteNativeEntryToWrappedType (CurveVectorNative.ExtensionMethod_getPrimitivePCP (nativeP, (UInt32) m_index));
                // Current read before the first MoveNext, or after the walk has ended, throws
                // here.
                throw new Exception ("Invalid Current index");
                }
            }

        public virtual unsafe bool MoveNext ()
            {
            Bentley.CurveVector* nativeP = m_managedCurveVector.m_native;
            if (null != nativeP)
                {
                int next = m_index + 1;
                // `next` is never negative, so the unsigned cast only serves the comparison with
                // the native count.
                if ((UInt32) next < CurveVectorNative.ExtensionMethod_count (nativeP))
                    {
                    m_index = next;
                    return true;
                    }
                }
            return false;
            }

        public virtual void Reset ()
            {
            m_index = -1;
            }

        protected virtual void Dispose (bool disposing)
            {
            if (disposing)
                ReleaseClient ();
            }

        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }
        }
    }

 public partial class CurveVector : CurveVectorBase
    {
    internal static unsafe Bentley.CurveVector* GetNativeCurveVectorP (CurveVector managed, bool allowNull)
        {
        if (null == managed && allowNull)
            return null;
        return managed.m_native;
        }

    /// <summary>
    /// Dereference from C# to native.
    /// </summary>
    /// <returns>The native pointer.</returns>
    [CLSCompliant(false)]
    public static unsafe IntPtr DereferenceToNative (CurveVector source, bool allowNull)
        {
        if (null == source && allowNull)
            {
            return new IntPtr (0);
            }
        // A null source without allowNull throws NullReferenceException here.
        return new IntPtr ((void*)source.m_native);
        }

    // Factory methods

    /// <summary>
    /// Create a managed CurveVector from a previously dereferenced native. Assume ownership.
    /// </summary>
    /// <param name="nativeBits">The native pointer.</param>
    /// <returns>A managed CurveVector.</returns>
    [CLSCompliant(false)]
    [SuppressMessage ("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Feature workspaces do not have dependency on security.")]
    public static unsafe CurveVector CreateFromNative (IntPtr nativeBits)
        {
        // A zero pointer yields null instead of a wrapper around null.
        return (IntPtr.Zero == nativeBits) ? null : new CurveVector ((Bentley.CurveVector*)nativeBits.ToPointer());
        }

    internal override unsafe CurvePrimitive PromoteNativeEntryToWrappedType (Bentley.ICurvePrimitive* nativeCP)
        {
        return new CurvePrimitive (nativeCP);
        }
   
    internal override unsafe Bentley.ICurvePrimitive* ConvertWrappedTypeToICurvePrimitiveP (CurvePrimitive wrapped)
        {
        return wrapped.m_native;
        }
    /// <summary>
    /// Unlike the solid factory, this returns null when no typed wrapper accepts the native vector.
    /// Callers must check for null.
    /// </summary>
    internal static unsafe CurveVector CreateStrongTypeFromNativeCurveVector(Bentley.CurveVector* nativeP, CreateAction action)
        {
        CurveVector cv;
        // Create a strongly-typed object of the appropriate type. 
        cv = CurveChain.CreateAsCurveChain (nativeP, action);
        if (null != cv)
            return cv;

        cv = Polygon.CreateAsPolygon (nativeP, action);
        if (null != cv)
            return cv;

        cv = SurfacePatch.CreateAsSurfacePatch (nativeP, action);
        if (null != cv)
            return cv;

        cv = CircularDisk.CreateAsCircularDisk (nativeP, action);
        if (null != cv)
            return cv;

        cv = EllipticDisk.CreateAsEllipticDisk (nativeP, action);
        if (null != cv)
            return cv;

        return null;        // Unknown
    }


    /// <summary>
    /// Create a managed CurveVector points from its corresponding native,
    /// distinguishing among children of the CurveVector class.
    /// and Assume ownership.
    /// </summary>
    /// <param name="value">A native IntPtr.</param>
    /// <param name="action">The create action.</param>
    /// <returns>A managed CurveVector.</returns>
    [CLSCompliant(false)]
    [SuppressMessage ("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Feature workspaces do not have dependency on security.")]
    public static unsafe CurveVector CreateStrongTypeFromNativeCurveVector (IntPtr value, CreateAction action)
        {
        return CreateStrongTypeFromNativeCurveVector((Bentley.CurveVector*)value.ToPointer(), action);
        }

    /// <summary>
    /// Create a new CurveVector of the indicated boundary type.
    /// </summary>
    /// <param name="boundaryType">The boundary type.</param> 
    /// <returns>A new CurveVector.</returns>
    public static CurveVector Create (CurveVector.BoundaryType boundaryType)
        {
        return new CurveVector (boundaryType);
        }

    /// <summary>
    /// Returns the boundary type set for this CurveVector.
    /// </summary>
    /// <returns>The boundary type.</returns>
    public unsafe CurveVector.BoundaryType GetBoundaryType ()
        {
        // The cast relies on the native boundary codes matching the BoundaryType values below.
        UInt32 boundarytype = CurveVectorNative.ExtensionMethod_boundaryType (this.m_native);
        return (CurveVector.BoundaryType) boundarytype;
        }

    /// <summary>
    /// Attempt to get indicated child of this instance of CurveVector.
    /// <para>Note that all entries of a CurveVector are guaranteed to be non-null.</para>
    /// </summary>
    /// <param name="index">The child index.</param>
    /// <returns>The child indicated by index; or null, if null.</returns>
    public unsafe CurvePrimitive GetPrimitive (int index)
        {
        // Out-of-range indices return null. GetPrimitive wraps through WrapperHelper, whereas
        // GetAt always wraps as a plain CurvePrimitive.
        if (index >= 0 && (UInt32)index < CurveVectorNative.ExtensionMethod_count (m_native))
            return WrapperHelper.ConvertICurvePrimitivePtrToManaged(CurveVectorNative.ExtensionMethod_getPrimitivePCP (m_native, (UInt32) index));

        return null;
        }

    /// <summary>
    /// Count the primitives that are of the indicated curve primitive type.
    /// </summary>
    /// <param name="targetType">The target curve primitive type.</param>
    /// <returns>A count.</returns>
    public unsafe int CountPrimitivesOfType (CurvePrimitive.CurvePrimitiveType targetType)
        {
        return (int) CurveVectorNative.ExtensionMethod_count (m_native, (Bentley.ICurvePrimitive.CurvePrimitiveType) targetType);
        }

    /// <summary>
    /// Swap the positions of primitives indexed by index0 and index1.
    /// <para />Index values indicate child count, not summed fractional parameter space.
    /// </summary>
    /// <param name="index0">First index for swap.</param>
    /// <param name="index1">Second index for swap.</param>
    /// <returns><c>true</c> if the swap succeeded.</returns>
    [SuppressMessage ("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Feature workspaces do not have dependency on security.")]
    [CLSCompliant(false)]
    public unsafe bool SwapAt (UInt32 index0, UInt32 index1)
        {
        return CurveVectorNative.ExtensionMethod_swapAt (m_native, index0, index1);
        }

    /// <summary>
    /// Break this curve vector at intersections with region. Collect those portions that are
    /// (1) inside (either in InOut or UVInOut classification).
    /// (1) outside.
    /// Regions may have any boundary type.
    /// The curves assigned to the two outputs are returned as clones of the proximate input curves.
    /// The positions recorded on the output curves and on the outside collector are determined by
    /// region. If region has UVInOut flagging, the positions reflect the UVInOut classification.
    /// The outs method inherits high and low index coding from the intersection sorter if present.
    /// </summary>
    /// <param name="region">The region.</param>
    /// <param name="insideCollector">Input and output curve vectors.</param>
    /// <param name="outsideCollector">Output curve vector.</param>
    /// <param name="onCollector">Output curve vector..</param>
    public unsafe void AppendSplitCurvesByRegion (CurveVector region, CurveVector insideCollector, CurveVector outsideCollector, CurveVector onCollector)
        {
        // A null collector is passed on as a null native pointer. The region itself must not be
        // null, because its pointer is read unconditionally.
        Bentley.CurveVector* onP, outsideP, insideP;

        onP = (null != onCollector) ? onCollector.m_native : null;
        outsideP = (null != outsideCollector) ? outsideCollector.m_native : null;
        insideP = (null != insideCollector) ? insideCollector.m_native : null;

        CurveVectorNative.ExtensionMethod_appendSplitCurvesByRegionByReference (m_native, region.m_native, insideP, outsideP, onP);
        }

    /// <summary>
    /// Evaluates the sum of the lengths of all primitives in this curve vector.
    /// </summary>
    /// <returns>The sum of lengths of all primitives in this curve vector array.</returns>
    public unsafe double SumOfLengths ()
        {
        return CurveVectorNative.ExtensionMethod_sumLengths (m_native);
        }

    /// <summary>
    /// Returns the max of the fast max of the child curve primitive ranges.
    /// </summary>
    /// <returns>The maximum absolute value.</returns>
    public unsafe double FastMaxAbs ()
        {
        return CurveVectorNative.ExtensionMethod_fastMaxAbs (m_native);
        }

    /// <summary>
    /// Test if this CurveVector is the same structure type as the other, having the same
    /// number of primitives in the same order, with the same types but not necessarily the
    /// same geometry.
    /// </summary>
    /// <param name="other">The other CurveVector.</param>
    /// <returns>
    /// <c>true</c> if they are the same structure type; otherwise <c>false</c>.
    /// </returns>
    [SuppressMessage ("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Feature workspaces do not have dependency on security.")]
    [CLSCompliant(false)]
    public unsafe bool IsSameStructure (CurveVector other)
        {
        return CurveVectorNative.ExtensionMethod_isSameStructure (m_native, other.m_native);
        }

    /// <summary>
    /// Tests if this is the same structure type as other, with the same number of primitives,
    /// same primitive types, and same geometry.
    /// </summary>
    /// <param name="other">The other CurveVector.</param>
    /// <param name="tolerance">Tolerance for deviation.</param>
    /// <returns>
    /// <c>true</c> if they are the same structure type and same geometry; otherwise <c>false</c>.
    /// </returns>
    [SuppressMessage ("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Feature workspaces do not have dependency on security.")]
    [CLSCompliant(false)]
    public unsafe bool IsSameStructureAndGeometry (CurveVector other, double tolerance)
        {
        return CurveVectorNative.ExtensionMethod_isSameStructureAndGeometry (m_native, other.m_native, tolerance);
        }

    /// <summary>
    /// Maps arbitrary index (positive or negative) to cyclic range.
    /// <para />This index is not the index of summed structured fractional space.
    /// </summary>
    /// <param name="index">A child index.</param>
    /// <returns>CyclicIndex of index.</returns>
    [SuppressMessage ("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Feature workspaces do not have dependency on security.")]
    [CLSCompliant(false)]
    public unsafe UInt32 CyclicIndex (int index)
        {
        return CurveVectorNative.ExtensionMethod_cyclicIndex (m_native, index);
        }

    /// <summary>
    /// Find the index of the primitive containing the fractional position in CurveLocationDetail.
    /// </summary>
    /// <param name="location">The location detail.</param>
    /// <returns>Index in a valid range, or -1.</returns>
    [SuppressMessage ("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Feature workspaces do not have dependency on security.")]
    [CLSCompliant(false)]
    public unsafe UInt32 CurveLocationDetailIndex (CurveLocationDetail location)
        {
        UInt32 index;
        // The native curve pointer is read from the location's curve, and the vector is searched
        // for that same pointer.
        Bentley.ICurvePrimitive* pCP = location.Curve.m_native;

        index = CurveVectorNative.ExtensionMethod_curveLocationDetailIndex (m_native, pCP);
        // Keeps location reachable until the native call has finished using its curve pointer.
        GC.KeepAlive (location);

        // A native result outside the child count is reported as UInt32.MaxValue, the unsigned
        // form of -1. For example, with Count 3, a native result of 5 returns 4294967295.
        return (index >= (UInt32) this.Count) ? UInt32.MaxValue : (UInt32)index;
        }

    /// <summary>
    /// Return:
    /// <para />Less than zero, if location0 is earlier than location1 in the CurveVector.
    /// <para />0 if they are the same in the CurveVector.
    /// <para />Greater than zero, if location0 is later than location1 in the CurveVector.
    /// </summary>
    /// <param name="location0">A CurveLocationDetail.</param> 
    /// <param name="location1">Another CurveLocationDetail.</param> 
    /// <returns>Less than, same, or greater than zero, depending of the CurveVector, location0 is &lt; = &gt; location1 .</returns>
    public int CurveLocationDetailCompare (CurveLocationDetail location0, CurveLocationDetail location1)
        {
        // Two locations not found in this vector both map to UInt32.MaxValue, so they sort after
        // every found location and are then ordered by fraction.
        UInt32 index0 = this.CurveLocationDetailIndex (location0);
        UInt32 index1 = this.CurveLocationDetailIndex (location1);

        if (index0 < index1)
            {
            return -1;
            }
        else if (index1 < index0)
            {
            return 1;
            }
        else
        {
        // Within the same child, the fraction decides. For example, index 2 at fraction 0.7
        // against index 2 at fraction 0.3 returns 1. Equal indices and fractions return 0.
        if (location0.Fraction < location1.Fraction)
            {
            return -1;
            }
        else if (location1.Fraction < location0.Fraction)
            {
            return 1;
            }
        }
    return 0;
    }

    /// <summary>
    /// Attempt to resolve the given tolerance to a positive value.
    /// <para />If tolerance is positive, use it.
    /// <para />If tolerance is negative, use recursively use the negation to resolve the child CurvePrimitive.
    /// <para />If zero or unresolved (through all primitives), use defaultToleranceForTreatAsLine.
    /// </summary>
    /// <param name="tolerance">Tolerance, either positive, negative, or zero.</param>
    /// <returns>ResolveTolerance (tolerance, std::min (1.0e-10, maxAbs * 1.0e-11));</returns>
    public unsafe double ResolveTolerance (double tolerance)
        {
        return CurveVectorNative.ExtensionMethod_resolveTolerance (m_native, tolerance);
        }

    /// <summary>
    /// Traverse all consecutive primitves pairs in each child vector. Call the consolidate
    /// method (repeatedly if necessary) on each pair.
    /// </summary>
    [SuppressMessage ("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Feature workspaces do not have dependency on security.")]
    [CLSCompliant(false)]
    public unsafe void ConsolidateAdjacentPrimitives ()
        {
        CurveVectorNative.ExtensionMethod_consolidateAdjacentPrimitives (m_native);
        }

    /// <summary>
    /// Test if this CurveVector has the remainder as inners of the first region.
    /// <para />An outer loop is first located.
    /// <para />Other loops are assemble as inner loops if they are enclosed by the first loop.
    /// </summary>
    /// <param name="fullGeometryCheck"><c>true</c> to check containment with split surface checks.</param>
    /// <returns><c>true</c> if done successfully; otherwise <c>false</c>.</returns>
    [SuppressMessage ("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Feature workspaces do not have dependency on security.")]
    [CLSCompliant(false)]    
    public unsafe bool FixupXYOuterInner ([MarshalAsAttribute(UnmanagedType.I1)]bool fullGeometryCheck)
        {
        return  CurveVectorNative.ExtensionMethod_fixupXYOuterInner (m_native, fullGeometryCheck);
        }

    /// <summary>
    /// Boundary type of a CurveVector.
    /// </summary>
    public enum BoundaryType : int
        {
        /// <summary>
        /// These values are cast straight from native codes, so they must stay in step with the
        /// native boundary type numbering.
        /// </summary>
        None = 0,
        Open = 1,
        Outer = 2,
        Inner = 3,
        ParityRegion = 4,
        UnionRegion = 5,
        }

    /// <summary>
    /// In/out classification relative to a region.
    /// </summary>
    public enum InOutClassification : int
        {
        /// <summary>
        /// The numbering must match the native in/out codes.
        /// </summary>
        Unknown = 0,
        In = 1,
        Out = 2,
        On = 3,
        }

    }
/// <summary>
/// Operations on pairs of curves.
/// </summary>
public static class CurveCurve
    {
    /// <summary>
    /// Find the intersections XY between (or within) curveA and curveB.
    /// Append placards for those intersections to intersectionA and intersectionB.
    /// </summary>
    /// <param name="curveA">First curve.</param>
    /// <param name="curveB">Second curve.</param>
    /// <param name="intersectionA">Collected intersections on curveA.</param>
    /// <param name="intersectionB">Collected intersections on curveB.</param>
    [CLSCompliant (false)]
    public static unsafe void IntersectionsXY(CurveVector intersectionA, CurveVector intersectionB, CurvePrimitive curveA, CurvePrimitive curveB)
        {
            // The native pointers are taken first. The KeepAlive calls after the native call stop
            // the wrappers from being finalized, which would release their natives, while the call
            // still uses them.
            Bentley.CurveVector* nativeIntersectionA = intersectionA.m_native;
            Bentley.CurveVector* nativeIntersectionB = intersectionB.m_native;
            CurveCurveNative.ExtensionMethod_intersectionsXYbyRef (nativeIntersectionA, nativeIntersectionB,
                curveA.m_native, curveB.m_native, 0, false);
            GC.KeepAlive (intersectionA);
            GC.KeepAlive (intersectionB);
            GC.KeepAlive (curveA);
            GC.KeepAlive (curveB);
        }

    /// <summary>
    /// Find the intersections XY between (or within) the path elements of curveA and curveB.
    /// </summary>
    /// <param name="curveA">First curve vector.</param>
    /// <param name="curveB">Second curve vector.</param>
    /// <param name="intersectionA">Collected intersections on curveA.</param>
    /// <param name="intersectionB">Collected intersections on curveB.</param>

    [CLSCompliant (false)]
    public static unsafe void IntersectionsXY(CurveVector intersectionA, CurveVector intersectionB, CurveVector curveA, CurveVector curveB)
        {
        // The KeepAlive calls below serve the same purpose: each wrapper's native must outlive the
        // native call.
        Bentley.CurveVector* nativeIntersectionA = intersectionA.m_native;
        Bentley.CurveVector* nativeIntersectionB = intersectionB.m_native;
        Bentley.CurveVector* nativeCurveA = curveA.m_native;
        Bentley.CurveVector* nativeCurveB = curveB.m_native;
        CurveCurveNative.ExtensionMethod_intersectionsXYbyRef (nativeIntersectionA, nativeIntersectionB,
            nativeCurveA, nativeCurveB, 0);
        GC.KeepAlive (intersectionA);
        GC.KeepAlive (intersectionB);
        GC.KeepAlive (curveA);
        GC.KeepAlive (curveB);
        }
    }
/// <summary>
/// Encapsulation of a DgnExtrusionDetail. Contains a base curve vector, extrusion vector, and capped flag.
/// </summary>
public class DgnExtrusionDetail
    {
    //LinearExtrusionDetail
    private CurveVector m_baseCurve;
    private DVector3d m_extrusionVector;
    private bool m_capped;


    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="baseCurve">Base curve vector.</param>
    /// <param name="extrusionVector">Extrusion vector.</param>
    /// <param name="capped"><c>true</c> to capped; otherwise <c>false</c>.</param>
    public DgnExtrusionDetail ( CurveVector baseCurve, DVector3d extrusionVector,  [MarshalAsAttribute (UnmanagedType.I1)]bool capped)
        {
        m_baseCurve = baseCurve;
        m_extrusionVector = extrusionVector;
        m_capped = capped;
        }

    /// <summary>
    /// Return the curve vector. TFS#661601.
    /// </summary>
    public CurveVector BaseCurve {get {return m_baseCurve;}}

    /// <summary>
    /// Return the extrusion vector.
    /// </summary>
    public DVector3d ExtrusionVector {get {return m_extrusionVector;}}

    /// <summary>
    /// True if capped.
    /// </summary>
    public bool Capped {get {return m_capped;}}
    }
/// <summary>
/// Encapsulation of RuleSweepDetail. Contains an IList of curve vectors and capped value.
/// </summary>
public class DgnRuledSweepDetail
    {
    private System.Collections.Generic.IList<CurveVector> m_curves;
    private bool m_capped;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="curves">An IList collection of CurveVector.</param>
    /// <param name="capped"><c>true</c> to capped; otherwise <c>false</c>.</param>
    public DgnRuledSweepDetail(System.Collections.Generic.IList<CurveVector> curves,  [MarshalAsAttribute (UnmanagedType.I1)]bool capped)
        {
        m_curves = curves;
        m_capped = capped;
        }

    /// <summary>
    /// Return the IList of curve vectors.
    /// </summary>
    public System.Collections.Generic.IList<CurveVector> Curves {get {return m_curves;}} // TFS#661601.

    /// <summary>
    /// Return true for capped.
    /// </summary>
    public bool Capped {get {return m_capped;}}
    }
/// <summary>
/// Encapsulation of RotationalSweepDetail. Contains a basic curve vector, axis of rotation, sweep angle, and capped value.
/// </summary>
public class DgnRotationalSweepDetail
    {
    private CurveVector m_baseCurve;
    private DRay3d m_axisOfRotation;
    private Angle m_sweepAngle;
    private bool m_capped;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="baseCurve">The base curve vector.</param>
    /// <param name="axisOfRotation">The axis of rotation.</param>
    /// <param name="sweepAngle">The sweep angle</param>
    /// <param name="capped"><c>true</c> to capped; otherwise <c>false</c>.</param>
    public DgnRotationalSweepDetail ( CurveVector baseCurve, DRay3d axisOfRotation, Angle sweepAngle,  [MarshalAsAttribute (UnmanagedType.I1)]bool capped)
        {
        m_baseCurve = baseCurve;
        m_axisOfRotation = axisOfRotation;
        m_sweepAngle = sweepAngle;
        m_capped = capped;
        }

    /// <summary>
    /// Return the base curve.
    /// </summary>
    public CurveVector BaseCurve {get {return m_baseCurve;}}

    /// <summary>
    /// Return the axis of rotation.
    /// </summary>
    public DRay3d AxisOfRotation {get {return m_axisOfRotation;}}

    /// <summary>
    /// Return the sweep angle.
    /// </summary>
    public Angle SweepAngle {get {return m_sweepAngle;}}

    /// <summary>
    /// Return true if capped.
    /// </summary>
    public bool Capped {get {return m_capped;}}
    }
/// <summary>
/// Encapsulation of TorusPipeDetail. Contains a center point, major and minor radii, sweep angle, and a capped value.
/// </summary>
public class DgnTorusPipeDetail
    {
    private DPoint3d m_center;      //!< The center.
    private DVector3d m_vectorX;    //!< X vector.
    private DVector3d m_vectorY;    //!< Y vector.
    private double m_majorRadius;   //!< The major radius of the frame torus.
    private double m_minorRadius;   //!< The minor radius of the tube.
    private double m_sweepAngle;    //!< The sweep angle.
    private bool m_capped;          //!< True if capped.

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="center">The center point of pipe's cross section.</param>
    /// <param name="majorRadius">The major radius of the frame torus.</param>
    /// <param name="minorRadius">The minor radius of the tube.</param>
    /// <param name="sweepAngle">The sweep angle.</param>
    /// <param name="capped"><c>true</c> if capped; otherwise <c>false</c>.</param>
    public DgnTorusPipeDetail( DPoint3d center, DVector3d vectorX, DVector3d vectorY, double majorRadius, double minorRadius, double sweepAngle,  [MarshalAsAttribute (UnmanagedType.I1)]bool capped)
        {
        m_center = center;
        m_vectorX = vectorX;
        m_vectorY = vectorY;
        m_majorRadius = majorRadius;
        m_minorRadius = minorRadius;
        m_sweepAngle = sweepAngle;
        m_capped = capped;
        }
    /// <summary>
    /// Return the center point of pipe's cross section.
    /// </summary>
    public DPoint3d Center {get {return m_center;}}

    /// <summary>
    /// Return the X vector.
    /// </summary>
    public DVector3d VectorX {get {return m_vectorX;}}
    /// <summary>
    /// Return the Y vector.
    /// </summary>
    public DVector3d VectorY {get {return m_vectorY;}}

    /// <summary>
    /// Return the major radius of the frame torus.
    /// </summary>
    public double MajorRadius {get {return m_majorRadius;}}

    /// <summary>
    /// Return the  minor radius of the tube.
    /// </summary>
    public double MinorRadius {get {return m_minorRadius;}}

    /// <summary>
    /// Return the sweep angle, in radians.
    /// </summary>
    public double SweepAngle {get {return m_sweepAngle;}}

    /// <summary>
    /// Return true if capped.
    /// </summary>
    public bool Capped {get {return m_capped;}}
    }
/// <summary>
/// Encapsulation of ConeDetail. Contains the centers, radii, vectors and capped values.
/// </summary>
public class DgnConeDetail
        {
        private DPoint3d m_centerA;         //!< Point at center of circle A.
        private DPoint3d m_centerB;         //!< Point at center of circle B.
        private DVector3d m_vector0;        //!< Vector from center of circle A to edge at angle zero (non unit).
        private DVector3d m_vector90;       //!< Vector from center of circle A to edge at angle 90 (non unit), sweeping from Vector0 thru 180 degrees.
        private double m_radiusA;           //!< Radius of circle A.
        private double m_radiusB;           //!< Radius of circle B.
        private bool m_capped;              //!< The capped flag.

        public DgnConeDetail(DPoint3d centerA, DPoint3d centerB, DVector3d vector0, DVector3d vector90, double radiusA, double radiusB, [MarshalAsAttribute(UnmanagedType.I1)] bool capped)
            {
            m_centerA = centerA;
            m_centerB = centerB;
            m_vector0 = vector0;
            m_vector90 = vector90;
            m_radiusA = radiusA;
            m_radiusB = radiusB;
            m_capped = capped;
            }

        /// <summary>
        /// Return the center point of circle A.
        /// </summary>
        public DPoint3d CenterA { get { return m_centerA; } }

        /// <summary>
        /// Return the center point of circle B.
        /// </summary>
        public DPoint3d CenterB { get { return m_centerB; } }

        /// <summary>
        /// Return the non-unit vector from center of circle A to edge at angle zero.
        /// </summary>
        public DVector3d Vector0 { get { return m_vector0; } }

        /// <summary>
        /// Return the non-unit vector from center of circle A to edge at angle 90.
        /// </summary>
        public DVector3d Vector90 { get { return m_vector90; } }

        /// <summary>
        /// Return the radius of circle A.
        /// </summary>
        public double RadiusA { get { return m_radiusA; } }

        /// <summary>
        /// Return the radius of circle B.
        /// </summary>
        public double RadiusB  { get { return m_radiusB; } }

        /// <summary>
        /// Return true if capped.
        /// </summary>
        public bool Capped { get { return m_capped; } }
    }
/// <summary>
/// Encapsulation of BoxDetail. Contains the origins, vectors, radii, and capped value.
/// </summary>
public class DgnBoxDetail
    {
    private DPoint3d m_baseOrigin;  //!< Origin on the base. 
    private DPoint3d m_topOrigin;   //!< Origin on the top.
    private DVector3d m_vectorX;    //!< X vector.  Usually points from baseorigin towards the base center. Not necessarily unit length.
    private DVector3d m_vectorY;    //!< Y vector.  Not necessarily unit length.
    private double m_baseX;         //!< X dimension on the base.
    private double m_baseY;         //!< Y dimension on the base.
    private double m_topX;          //!< X dimension on the top.
    private double m_topY;          //!< Y dimension on the top.
    private bool m_capped;          //!< The capped flag.

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="baseOrigin">The base origin point.</param>
    /// <param name="topOrigin">The top origin point.</param>
    /// <param name="vectorX">The X vector</param>
    /// <param name="vectorY">The Y vector</param>
    /// <param name="baseX">The X dimension on the base.</param>
    /// <param name="baseY">The Y dimension on the base.</param>
    /// <param name="topX">The X dimension on the top.</param>
    /// <param name="topY">THe Y dimension on the top.</param>
    /// <param name="capped">If capped.</param>
    public DgnBoxDetail(DPoint3d baseOrigin, DPoint3d topOrigin, DVector3d vectorX, DVector3d vectorY, double baseX, double baseY, double topX, double topY, [MarshalAsAttribute (UnmanagedType.I1)]bool capped)
        {
         m_baseOrigin = baseOrigin;
         m_topOrigin = topOrigin;
         m_vectorX = vectorX;
         m_vectorY = vectorY;
         m_baseX = baseX;
         m_baseY = baseY;
         m_topX = topX;
         m_topY = topY;
         m_capped = capped;
        }
    /// <summary>
    /// Return the base origin point.
    /// </summary>
    public DPoint3d BaseOrigin {get {return m_baseOrigin;}}

    /// <summary>
    /// Return the top origin point.
    /// </summary>
    public DPoint3d TopOrigin {get {return m_topOrigin;}}

    /// <summary>
    /// Return the X vector.
    /// </summary>
    public DVector3d VectorX {get {return m_vectorX;}}

    /// <summary>
    /// Return the Y vector.
    /// </summary>
    public DVector3d VectorY {get {return m_vectorY;}}

    /// <summary>
    /// Return the X dimention on the base.
    /// </summary>
    public double BaseX {get {return m_baseX;}}

    /// <summary>
    /// Return the Y dimension on the base.
    /// </summary>
    public double BaseY {get {return m_baseY;}}

    /// <summary>
    /// Return the X dimension on the top.
    /// </summary>
    public double TopX {get {return m_topX;}}

    /// <summary>
    /// Return the Y dimension on the top.
    /// </summary>
    public double TopY {get {return m_topY;}}

    /// <summary>
    /// Return true if capped.
    /// </summary>
    public bool Capped {get {return m_capped;}}
    }
/// <summary>
/// Encapsulation of SphereDetail. Contains center, radius, and start and sweep latitudes for partial circle (like cone, torus minor).
/// </summary>
public partial class DgnSphereDetail
    {
    /// <summary>
    /// Latitude values are in radians relative to this local frame.
    /// </summary>
    private DTransform3d m_localToWorld;            //!< Transform from natural sphere to world.  Latitude 0 is on the XY plane, z axis passes thru north/south pole.
    private double m_startLatitude;                 //!< Smallest latitude.
    private double m_latitudeSweep;                 //!< Size of latitude sweep.
    private bool m_capped;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="center">Center point of the sphere.</param>
    /// <param name="radius">Radius of the sphere.</param>
    public DgnSphereDetail(DPoint3d center, double radius)  
        {
        // Scaling the identity columns by radius gives a diagonal matrix. For example, radius 2
        // gives diag(2, 2, 2), placed at center.
        DTransform3d localToWorld;
        DMatrix3d axes = DMatrix3d.Identity;

        axes.ScaleColumnsInPlace (radius, radius, radius);
        localToWorld = DTransform3d.FromMatrixAndTranslation (axes, center);

        m_localToWorld = localToWorld;
        // A start of -π/2 with a sweep of π covers the south pole to the north pole, so this is a
        // full, capped sphere.
        m_startLatitude = -0.5 * Trig.PI();
        m_latitudeSweep = Trig.PI();
        m_capped = true;
        }
    /// <summary>
    /// Create a full (possibly elliptical) sphere whose axes are the given columns scaled by the radius.
    /// </summary>
    /// <param name="center">Center of sphere.</param>
    /// <param name="axes">Vectors to scale, sheared by the sphere axes.</param>
    /// <param name="radius">Radius of sphere.</param>
    public DgnSphereDetail(DPoint3d center, DMatrix3d axes , double radius)
        {
        // Each column of axes is scaled by the same radius, so unequal or sheared columns produce
        // an ellipsoid.
        axes.ScaleColumnsInPlace (radius, radius, radius);
        DTransform3d localToWorld = DTransform3d.FromMatrixAndTranslation (axes, center);

        m_localToWorld = localToWorld;
        m_startLatitude = - 0.5 * Trig.PI();
        m_latitudeSweep = Trig.PI();
        m_capped = true;
        }

    /// <summary>
    /// Return natural sphere to world transformation.  Latitude 0 is on the XY plane, z axis passes through north/south pole.
    /// </summary>
    public DTransform3d LocalToWorld {get {return m_localToWorld;}}

    /// <summary>
    /// Return the smallest latitude in radians.
    /// </summary>
    public double StartLatitude {get {return m_startLatitude;}}

    /// <summary>
    /// Return the size of latitude sweep.
    /// </summary>
    public double LatitudeSweep {get {return m_latitudeSweep;}}

    /// <summary>
    /// Return true if capped.
    /// </summary>
    public bool Capped {get {return m_capped;}}
    }
}

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// A SolidPrimitive whose IsStrongSolidType reports true.
    /// </summary>
    public class StronglyTypedSolidPrimitive : SolidPrimitive
        {
        public override bool IsStrongSolidType
            {
            get {return true;}
            }
        }
    }
