/*
 * Wraps a Bentley ISM 2D shape so that ZensaTia code gets ZensaTia interface types in and out.
 * Every member forwards to the one wrapped object in mIIsmShape2D. Arguments are unwrapped through
 * their GetInterface methods before the call. Any non-null shape or surface that comes back is
 * wrapped in a fresh CIIsmShape2D or CIIsmSurface2D, so null stays null and two calls never return
 * the same wrapper instance.
 */
using ZensaTia;
using System;
using Bentley.Structural.Ism.Api_5_0;
using System.Runtime.InteropServices;
namespace ZensaTia
{
    [ComVisible(false)]
    public class CIIsmShape2D: ITypeCast, IIsmShape2D, IIsmGeometric2D, IIsmGeometric
    {
        /// <summary>
        /// Set once in the constructor and never reassigned, and every member reads through it. The
        /// constructor does not check for null, so a null here makes each member throw
        /// NullReferenceException on first use.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmShape2D mIIsmShape2D;
        public CIIsmShape2D(Bentley.Structural.Ism.Api_5_0.IIsmShape2D IIsmShape2D)
        {
            mIIsmShape2D = IIsmShape2D;
        }

        /// <summary>
        /// This is an explicit implementation, so ShapeType is reachable only through a ZensaTia
        /// IIsmShape2D reference, not through a CIIsmShape2D variable.
        /// </summary>
        IsmShape2DType IIsmShape2D.ShapeType
        {
            get { return this.mIIsmShape2D.ShapeType; }
        }

        public int SurfaceCount
        {
            get { return this.mIIsmShape2D.SurfaceCount; }
        }

        public double Area
        {
            get { return this.mIIsmShape2D.Area; }
        }

        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmShape2D GetInterface()
        {
            return this.mIIsmShape2D;
        }

        /// <summary>
        /// Unqualified IIsmShape2D resolves to the ZensaTia interface, because names in the
        /// enclosing namespace win over the using directive; that is why the inner types are fully
        /// qualified. A null otherShape throws NullReferenceException at GetInterface before the
        /// inner call runs.
        /// </summary>
        IIsmShape2D IIsmShape2D.Union(IIsmShape2D otherShape)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D var_Ret_Val = this.mIIsmShape2D.Union(otherShape.GetInterface());
            return (var_Ret_Val == null ? null : new CIIsmShape2D(var_Ret_Val));
        }

        IIsmShape2D IIsmShape2D.Intersection(IIsmShape2D otherShape)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D var_Ret_Val = this.mIIsmShape2D.Intersection(otherShape.GetInterface());
            return (var_Ret_Val == null ? null : new CIIsmShape2D(var_Ret_Val));
        }

        IIsmShape2D IIsmShape2D.Subtract(IIsmShape2D otherShape)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D var_Ret_Val = this.mIIsmShape2D.Subtract(otherShape.GetInterface());
            return (var_Ret_Val == null ? null : new CIIsmShape2D(var_Ret_Val));
        }

        /// <summary>
        /// index is passed on unchecked, so handling of an out-of-range index is left to the inner
        /// Surface.
        /// </summary>
        IIsmSurface2D IIsmShape2D.Surface(int index)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSurface2D var_Ret_Val = this.mIIsmShape2D.Surface(index);
            return (var_Ret_Val == null ? null : new CIIsmSurface2D(var_Ret_Val));
        }

        IIsmShape2D IIsmShape2D.Offset(IIsmPoint2D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D var_Ret_Val = this.mIIsmShape2D.Offset(distance.GetInterface());
            return (var_Ret_Val == null ? null : new CIIsmShape2D(var_Ret_Val));
        }

        IIsmShape2D IIsmShape2D.RotatedAbout(IIsmPoint2D center, double angle)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D var_Ret_Val = this.mIIsmShape2D.RotatedAbout(center.GetInterface(), angle);
            return (var_Ret_Val == null ? null : new CIIsmShape2D(var_Ret_Val));
        }

        IIsmShape2D IIsmShape2D.Rotated(double angle)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D var_Ret_Val = this.mIIsmShape2D.Rotated(angle);
            return (var_Ret_Val == null ? null : new CIIsmShape2D(var_Ret_Val));
        }

        IIsmShape2D IIsmShape2D.MirroredAboutYAxis()
        {
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D var_Ret_Val = this.mIIsmShape2D.MirroredAboutYAxis();
            return (var_Ret_Val == null ? null : new CIIsmShape2D(var_Ret_Val));
        }

        bool IIsmShape2D.Equals(IIsmShape2D other, double proportionalTolerance, double absoluteTolerance)
        {
            return this.mIIsmShape2D.Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// The cast to the Bentley IIsmGeometric selects that interface's Equals, which takes a
        /// geometric argument rather than a shape; both tolerances pass through unchanged.
        /// </summary>
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)this.mIIsmShape2D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// Both explicit GetInterface methods return the same reference as the public one, typed
        /// only as the base interface the caller went through.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D IIsmGeometric2D.GetInterface()
        {
            return this.mIIsmShape2D;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return this.mIIsmShape2D;
        }

        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmShape2D;
        }
    }
}
