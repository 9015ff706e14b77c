/*
 * Copies geometry while scaling it uniformly about the origin by one factor. Each Handle override
 * receives a value with its ScaleMode, and ApplyChange scales it by the factor, its reciprocal or
 * its square; angles, counts, flags, loop types and strings pass through. PushCopyState and
 * PopCopyState bracket each nested level, saving the factor on a stack and setting it to 1.0 under
 * a parametric parent so parameter values stay unscaled.
 */
using System.Collections.Generic;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// A structure for copying IGeometry with uniform scaling.
    /// </summary>
    public class CopyWithScale : AbstractCopier
        {
        /// <summary>
        /// Factor used by the scaling handlers at the current nesting level; it changes only
        /// through PushCopyState and PopCopyState.
        /// </summary>
        double mScale;          // scaling to be applied at parameter copy operations dimension.
        Stack<double> mStack;   // For handling of nested transformed geometries.
        /// <summary>
        /// Constructor with scale factor, default geometry factory.
        /// </summary>
        /// <param name="s"></param>
        public CopyWithScale (double s)
            {
            mScale = s;
            SetFactory (Factory.DefaultFactory);
            }
        /// <summary>
        /// Constructor with scale factor and factory.
        /// </summary>
        /// <param name="s">scale factor</param>
        /// <param name="factory">factory used to build new geometry.</param>
        public CopyWithScale (double s, AbstractFactory factory)
            {
            mScale = s;
            SetFactory (factory);
            }

        internal override void PushCopyState (ScaleMode parentDimension)
            {
            if (mStack == null)
                mStack = new Stack<double> ();

            // Saving before the reset lets PopCopyState restore the outer level's factor; pushes
            // and pops must pair up, since a pop with nothing saved fails.
            mStack.Push (mScale);
            if (parentDimension == ScaleMode.Parametric)
                mScale = 1.0;
            }
        internal override void PopCopyState ()
            {
            mScale = mStack.Pop ();
            }

        /// <summary>
        /// The mode selects the power of the factor: with factor 2 and value 3, Length gives 6,
        /// InverseLength gives 1.5 and Length2 gives 12; any other mode leaves the value as is.
        /// Always reports true.
        /// </summary>
        internal bool ApplyChange (ref double a, ScaleMode dimension)
            {
            if (dimension == ScaleMode.Length)
                a *= mScale;
            else if (dimension == ScaleMode.InverseLength)
                a /= mScale;
            else if (dimension == ScaleMode.Length2)
                a *= mScale * mScale;
            return true;
            }

        /// <summary>
        /// Each coordinate is scaled by the same rule, so with factor 2 and Length the point (1, 2,
        /// 3) becomes (2, 4, 6), a scaling about the origin.
        /// </summary>
        internal bool ApplyChange (ref DPoint3d a, ScaleMode dimension)
            {
            double q = a.X;
            if (ApplyChange (ref q, dimension))
                a.X = q;
            q = a.Y;
            if (ApplyChange (ref q, dimension))
                a.Y = q;
            q = a.Z;
            if (ApplyChange (ref q, dimension))
                a.Z = q;
            return true;
            }

        internal bool ApplyChange (ref DVector3d a, ScaleMode dimension)
            {
            double q = a.X;
            if (ApplyChange (ref q, dimension))
                a.X = q;
            q = a.Y;
            if (ApplyChange (ref q, dimension))
                a.Y = q;
            q = a.Z;
            if (ApplyChange (ref q, dimension))
                a.Z = q;
            return true;
            }
        internal bool ApplyChange (ref DPoint2d a, ScaleMode dimension)
            {
            double q = a.X;
            if (ApplyChange (ref q, dimension))
                a.X = q;
            q = a.Y;
            if (ApplyChange (ref q, dimension))
                a.Y = q;
            return true;
            }

        internal override double Handle (double a, ScaleMode dimension, AbstractFactory factory)
            {
            double newA = a;
            ApplyChange (ref newA, dimension);
            return  newA;
            }
        internal override LoopType Handle (LoopType a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }
        /// <summary>
        /// The scale is composed on the left, so a point is first mapped by T0 and then scaled;
        /// under a parametric parent the factor is 1.0 and T0 comes back unchanged. The mode
        /// argument is not consulted.
        /// </summary>
        internal override DTransform3d Handle (DTransform3d T0, ScaleMode dimension, AbstractFactory factory)
            {
            DTransform3d S = DTransform3d.Scale (mScale);
            DTransform3d T1 = DTransform3d.Identity;
            T1 = S * T0;
            return  T1;
            }
        internal override DPoint3d Handle (DPoint3d a, ScaleMode dimension, AbstractFactory factory)
            {
            ApplyChange (ref a, dimension);
            return  a;
            }
        internal override DVector3d Handle (DVector3d a, ScaleMode dimension, AbstractFactory factory)
            {
            ApplyChange (ref a, dimension);
            return  a;
            }
        internal override DPoint2d Handle (DPoint2d a, ScaleMode dimension, AbstractFactory factory)
            {
            ApplyChange (ref a, dimension);
            return  a;
            }
        internal override bool Handle (bool a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }
        internal override int Handle (int a,ScaleMode dimension,AbstractFactory factory)
            {
            return  a;
            }
        internal override IPlacement Handle (IPlacement placement, ScaleMode dimension, AbstractFactory factory)
            {
            // A null placement yields null; otherwise the placement is copied with its origin
            // scaled by the current factor.
            if (placement == null)
                return null;
            return placement.CopyWithScaledOrigin (mScale);
            }

        /// <summary>
        /// Uniform scaling keeps angles unchanged, so they are returned as given.
        /// </summary>
        internal override Angle Handle (Angle a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }
        internal override string Handle (string a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }
        }  // end CopyWithScale
    }
