/*
 * Wraps points from the ISM API so they can be used through the ZensaTia point interfaces and
 * handed back to that API. Each wrapper holds one API object and forwards every property and
 * operation to it. Before each call it turns ZensaTia arguments back into API objects with
 * GetInterface. Results that are points are wrapped again in a new wrapper, and a null result
 * stays null. The two array classes hold raw API arrays and wrap or unwrap one element on each
 * indexer access.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using System.Runtime.InteropServices;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Most operations are explicit interface members, so they can be reached only through a
    /// ZensaTia interface reference; on a CIIsmPoint2D variable only X, Y, GetInterface and
    /// GetOriginalObject are visible.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmPoint2D : ITypeCast, IIsmPoint2D
    {
        /// <summary>
        /// Set only by the constructor and never reassigned, so one wrapper stands for one API
        /// object for its whole lifetime.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmPoint2D mIIsmPoint2D;

        /// <summary>
        /// There is no null check: a null argument is stored, and every later member call then
        /// throws NullReferenceException instead of failing here.
        /// </summary>
        public CIIsmPoint2D(Bentley.Structural.Ism.Api_5_0.IIsmPoint2D IIsmPoint2D)
        {
            mIIsmPoint2D = IIsmPoint2D;
        }

        public double X { get { return mIIsmPoint2D.X; } }
        public double Y { get { return mIIsmPoint2D.Y; } }
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmPoint2D GetInterface()
        {
            return mIIsmPoint2D;
        }
        /// <summary>
        /// The argument is unwrapped before forwarding, so a null other throws
        /// NullReferenceException at other.GetInterface() before the API is reached; the other
        /// two-point operations below follow the same rule.
        /// </summary>
        double IIsmPoint2D.DotProduct(IIsmPoint2D other)
        {
            return mIIsmPoint2D.DotProduct((other.GetInterface()));
        }

        double IIsmPoint2D.CrossProduct(IIsmPoint2D other)
        {
            return mIIsmPoint2D.CrossProduct((other.GetInterface()));
        }

        double IIsmPoint2D.Distance(IIsmPoint2D other)
        {
            return mIIsmPoint2D.Distance((other.GetInterface()));
        }

        /// <summary>
        /// A new wrapper is allocated on each call, so comparing result wrappers by reference says
        /// nothing about the points they hold.
        /// </summary>
        IIsmPoint2D IIsmPoint2D.Plus(IIsmPoint2D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D ret = mIIsmPoint2D.Plus((other.GetInterface()));
            // This check keeps a null API result as null rather than producing a wrapper whose
            // members would all throw.
            if (ret == null) { return null; }
            return new CIIsmPoint2D(ret);
        }

        IIsmPoint2D IIsmPoint2D.Minus(IIsmPoint2D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D ret = mIIsmPoint2D.Minus((other.GetInterface()));
            if (ret == null) { return null; }
            return new CIIsmPoint2D(ret);
        }

        IIsmPoint2D IIsmPoint2D.Times(double scaleFactor)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D ret = mIIsmPoint2D.Times(scaleFactor);
            if (ret == null) { return null; }
            return new CIIsmPoint2D(ret);
        }

        double IIsmPoint2D.Magnitude()
        {
            return mIIsmPoint2D.Magnitude();
        }

        IIsmPoint2D IIsmPoint2D.UnitVector()
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D ret = mIIsmPoint2D.UnitVector();
            if (ret == null) { return null; }
            return new CIIsmPoint2D(ret);
        }

        /// <summary>
        /// Although it is named distance, the parameter is a point wrapper and is unwrapped like
        /// the other arguments.
        /// </summary>
        IIsmPoint2D IIsmPoint2D.Offset(IIsmPoint2D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D ret = mIIsmPoint2D.Offset((distance.GetInterface()));
            if (ret == null) { return null; }
            return new CIIsmPoint2D(ret);
        }

        IIsmPoint2D IIsmPoint2D.RotatedAbout(IIsmPoint2D center, double angle)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D ret = mIIsmPoint2D.RotatedAbout((center.GetInterface()), angle);
            if (ret == null) { return null; }
            return new CIIsmPoint2D(ret);
        }

        IIsmPoint2D IIsmPoint2D.Rotated(double angle)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D ret = mIIsmPoint2D.Rotated(angle);
            if (ret == null) { return null; }
            return new CIIsmPoint2D(ret);
        }

        IIsmPoint2D IIsmPoint2D.MirroredAboutYAxis()
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint2D ret = mIIsmPoint2D.MirroredAboutYAxis();
            if (ret == null) { return null; }
            return new CIIsmPoint2D(ret);
        }

        /// <summary>
        /// This overload is separate from object.Equals, which the class does not override, so
        /// collections that use object.Equals or GetHashCode compare wrappers by reference.
        /// </summary>
        bool IIsmPoint2D.Equals(IIsmPoint2D other)
        {
            return mIIsmPoint2D.Equals((other.GetInterface()));
        }

        bool IIsmPoint2D.Equals(IIsmPoint2D other, double proportionalTolerance, double absoluteTolerance)
        {
            return mIIsmPoint2D.Equals((other.GetInterface()), proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// The cast to the API's IIsmGeometric selects that interface's three-argument Equals.
        /// Because other is unwrapped through IIsmGeometric.GetInterface, it can be any geometric
        /// wrapper, not only a point.
        /// </summary>
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric) mIIsmPoint2D).Equals((other.GetInterface()), proportionalTolerance, absoluteTolerance);
        }
        /// <summary>
        /// The GetInterface variants return the same field under different API interface types,
        /// which compiles only because the API point type converts to both IIsmGeometric2D and
        /// IIsmGeometric.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D IIsmGeometric2D.GetInterface()
        {
            return mIIsmPoint2D;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmPoint2D;
        }
        /// <summary>
        /// Returns the same reference as GetInterface, typed as object for ITypeCast callers.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmPoint2D;
        }
      
    }
    /// <summary>
    /// Adapts a raw API array to ZensaTia.IIsmPoint2D_Array without copying it; wrapping happens
    /// only when an element is read.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmPoint2D_Array : ZensaTia.IIsmPoint2D_Array
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPoint2D[] mArray;

        /// <summary>
        /// A length of 3 gives slots 0 to 2, all null, so the getter returns null for each slot
        /// until it is set; a negative length throws OverflowException.
        /// </summary>
        public CIIsmPoint2D_Array(int Length)
        {
            mArray = new Bentley.Structural.Ism.Api_5_0.IIsmPoint2D[Length];
        }

        /// <summary>
        /// Keeps the caller's array reference, so setter writes appear in that array and outside
        /// changes appear here. A null array makes Length and the indexer throw
        /// NullReferenceException.
        /// </summary>
        public CIIsmPoint2D_Array(Bentley.Structural.Ism.Api_5_0.IIsmPoint2D[] Array)
        {
            mArray = Array;
        }

        public ZensaTia.IIsmPoint2D this[int Index]
        {
            // Each read allocates a new wrapper, so two reads of one slot give different objects
            // over the same API point. An index outside 0 to Length-1 throws
            // IndexOutOfRangeException.
            get { return mArray[Index] == null ? null : new CIIsmPoint2D(mArray[Index]); }
            // Only the unwrapped API object is stored. Assigning null throws
            // NullReferenceException, so a slot can be cleared only through the raw array returned
            // by GetInterface.
            set { mArray[Index] = (value.GetInterface()); }
        }

        public int Length
        {
            get { return mArray.Length; }
        }
        /// <summary>
        /// Returns the live backing array, not a copy, so changes made through it are seen by the
        /// indexer.
        /// </summary>
        public Bentley.Structural.Ism.Api_5_0.IIsmPoint2D[] GetInterface()
        {
            return mArray;
        }
    }
    /// <summary>
    /// Follows the same forwarding and re-wrapping pattern as the 2D wrapper, adding Z and
    /// conversions between coordinate systems.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmPoint3D : ITypeCast, IIsmPoint3D
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPoint3D mIIsmPoint3D;

        public CIIsmPoint3D(Bentley.Structural.Ism.Api_5_0.IIsmPoint3D IIsmPoint3D)
        {
            mIIsmPoint3D = IIsmPoint3D;
        }

        public double X { get { return mIIsmPoint3D.X; } }
        public double Y { get { return mIIsmPoint3D.Y; } }
        public double Z { get { return mIIsmPoint3D.Z; } }
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmPoint3D GetInterface()
        {
            return mIIsmPoint3D;
        }
        bool IIsmPoint3D.Equals(IIsmPoint3D other)
        {
            return mIIsmPoint3D.Equals((other.GetInterface()));
        }

        bool IIsmPoint3D.Equals(IIsmPoint3D other, double proportionalTolerance, double absoluteTolerance)
        {
            return mIIsmPoint3D.Equals((other.GetInterface()), proportionalTolerance, absoluteTolerance);
        }

        double IIsmPoint3D.Magnitude()
        {
            return mIIsmPoint3D.Magnitude();
        }

        /// <summary>
        /// Unlike the 2D version, which returns a double, the cross product here is a point, so it
        /// is wrapped and its null result is passed through.
        /// </summary>
        IIsmPoint3D IIsmPoint3D.CrossProduct(IIsmPoint3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D ret = mIIsmPoint3D.CrossProduct((other.GetInterface()));
            if (ret == null) { return null; }
            return new CIIsmPoint3D(ret);
        }

        double IIsmPoint3D.DotProduct(IIsmPoint3D other)
        {
            return mIIsmPoint3D.DotProduct((other.GetInterface()));
        }

        double IIsmPoint3D.Distance(IIsmPoint3D other)
        {
            return mIIsmPoint3D.Distance((other.GetInterface()));
        }

        IIsmPoint3D IIsmPoint3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D ret = mIIsmPoint3D.Offset((distance.GetInterface()));
            if (ret == null) { return null; }
            return new CIIsmPoint3D(ret);
        }

        IIsmPoint3D IIsmPoint3D.Plus(IIsmPoint3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D ret = mIIsmPoint3D.Plus((other.GetInterface()));
            if (ret == null) { return null; }
            return new CIIsmPoint3D(ret);
        }

        IIsmPoint3D IIsmPoint3D.Minus(IIsmPoint3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D ret = mIIsmPoint3D.Minus((other.GetInterface()));
            if (ret == null) { return null; }
            return new CIIsmPoint3D(ret);
        }

        IIsmPoint3D IIsmPoint3D.Times(double scaleFactor)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D ret = mIIsmPoint3D.Times(scaleFactor);
            if (ret == null) { return null; }
            return new CIIsmPoint3D(ret);
        }

        IIsmPoint3D IIsmPoint3D.UnitVector()
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D ret = mIIsmPoint3D.UnitVector();
            if (ret == null) { return null; }
            return new CIIsmPoint3D(ret);
        }

        /// <summary>
        /// Returns the API's boolean unchanged; no wrapping is needed.
        /// </summary>
        bool IIsmPoint3D.HasStandardRAxisDirection()
        {
            return mIIsmPoint3D.HasStandardRAxisDirection();
        }

        bool IIsmPoint3D.HasStandardTAxisDirection()
        {
            return mIIsmPoint3D.HasStandardTAxisDirection();
        }

        /// <summary>
        /// The coordinate system is unwrapped the same way as point arguments, so a null system
        /// throws before the API is called; the three conversions below do the same.
        /// </summary>
        IIsmPoint3D IIsmPoint3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D ret = mIIsmPoint3D.InLocalCoordinates((coordinateSystem.GetInterface()));
            if (ret == null) { return null; }
            return new CIIsmPoint3D(ret);
        }

        IIsmPoint3D IIsmPoint3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D ret = mIIsmPoint3D.InGlobalCoordinates((coordinateSystem.GetInterface()));
            if (ret == null) { return null; }
            return new CIIsmPoint3D(ret);
        }

        IIsmPoint3D IIsmPoint3D.InLocalVectorCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D ret = mIIsmPoint3D.InLocalVectorCoordinates((coordinateSystem.GetInterface()));
            if (ret == null) { return null; }
            return new CIIsmPoint3D(ret);
        }

        IIsmPoint3D IIsmPoint3D.InGlobalVectorCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D ret = mIIsmPoint3D.InGlobalVectorCoordinates((coordinateSystem.GetInterface()));
            if (ret == null) { return null; }
            return new CIIsmPoint3D(ret);
        }

        /// <summary>
        /// The cast picks the API's IIsmGeometric three-argument Equals, and other may be any
        /// geometric wrapper that exposes its API object.
        /// </summary>
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric) mIIsmPoint3D).Equals((other.GetInterface()), proportionalTolerance, absoluteTolerance);
        }
        /// <summary>
        /// All GetInterface variants return the same field, typed for the interface being asked
        /// for.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
        {
            return mIIsmPoint3D;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmPoint3D;
        }
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmPoint3D;
        }
      
    }
    /// <summary>
    /// Mirrors the 2D array adapter: the raw API array is shared, not copied, and elements are
    /// wrapped on read.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmPoint3D_Array : ZensaTia.IIsmPoint3D_Array
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPoint3D[] mArray;

        public CIIsmPoint3D_Array(int Length)
        {
            mArray = new Bentley.Structural.Ism.Api_5_0.IIsmPoint3D[Length];
        }

        /// <summary>
        /// Shares the caller's array, so writes through the indexer change that array as well.
        /// </summary>
        public CIIsmPoint3D_Array(Bentley.Structural.Ism.Api_5_0.IIsmPoint3D[] Array)
        {
            mArray = Array;
        }

        public ZensaTia.IIsmPoint3D this[int Index]
        {
            // A new wrapper is created on each read, and null slots come back as null.
            get { return mArray[Index] == null ? null : new CIIsmPoint3D(mArray[Index]); }
            // Assigning null throws NullReferenceException at value.GetInterface(), before the
            // slot is touched.
            set { mArray[Index] = (value.GetInterface()); }
        }

        public int Length
        {
            get { return mArray.Length; }
        }
        public Bentley.Structural.Ism.Api_5_0.IIsmPoint3D[] GetInterface()
        {
            return mArray;
        }
    }
}
