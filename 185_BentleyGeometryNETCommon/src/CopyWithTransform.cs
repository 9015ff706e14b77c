using System;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// A structure for copying IGeometry with non-uniform scales and optional rotation.
    /// </summary>
    public class CopyWithTransform : AbstractCopier
        {
        /// <summary>
        /// Policy to select how transforms are applied at ITransformedGeometry.
        /// <list type = "bullet">
        /// <item> AtLeaves:  (default behavior)
        /// When the current transform is invertible, the transformed geometry receives the conjugated transform.</item>
        /// <item>AtTransform:
        /// The current transform is composed onto the transformed geometry's own transform.</item>
        /// </list>
        /// </summary>
        public enum TransformPolicyMode
            {
            /// <summary>
            /// Conjugate the transform of each ITransformedGeometry by the current transform when it is invertible.
            /// </summary>
            AtLeaves,
            /// <summary>
            /// Compose the current transform onto the transform of each ITransformedGeometry.
            /// </summary>
            AtTransform
            }
        private TransformPolicyMode mTransformPolicy;
        protected struct TransformData
            {
            /// <summary>
            /// The fields below are derived from transform by SetTransform and must only be changed
            /// through it so they stay consistent.
            /// </summary>
            internal DTransform3d transform;         // transform to apply.
            internal DMatrix3d matrixPart;           // transform matrix part
            /// <summary>
            /// Length-dimensioned scalars use only the X column length, so under a non-uniform
            /// scale a radius follows the X stretch; for a scale of (2,3,1), xScale is 2.
            /// </summary>
            internal double xScale;                  // X magnitude of the transform.
            /// <summary>
            /// Signed so that a mirroring transform gives a negative mean; for a determinant of -8
            /// this is -2.
            /// </summary>
            internal double cubicMeanScale;          // (signed) cube root of the matrix determinant.
            internal DTransform3d inverse;           // inverse of transform, if available.
            internal bool bHasInverse;               // true if inverse is well defined.
            }
        TransformData mFrame;               // working frame for the transform.
        Stack<TransformData> mStack;        // For handling of nested transformed geometries.
        /// <summary>The current transform policy. Setting this is part of configuring the CopyWithTransform structure</summary>
        public TransformPolicyMode TransformPolicy
            {
            get
                {
                return mTransformPolicy;
                }

            set
                {
                mTransformPolicy = value;
                }
            }

        /// <summary>
        /// Saves the current frame so PopCopyState can restore it; every push must be matched by
        /// exactly one pop.
        /// </summary>
        internal override void PushCopyState (ScaleMode parentDimension)
            {
            if (mStack == null)
                mStack = new Stack<TransformData> ();

            mStack.Push (mFrame);
            // Parametric content is copied under the identity, so curve parameters are not moved
            // by the spatial transform.
            if (parentDimension == ScaleMode.Parametric)
                SetTransform (Bentley.GeometryNET.DTransform3d.Identity);
            }
        internal override void PopCopyState ()
            {
            // Throws if called without a matching PushCopyState, because the stack is created only
            // by the first push.
            mFrame = mStack.Pop ();
            }
        /// <summary>
        /// Set the transform to apply during the copy.
        /// (This also updates the pre-allocated matrix part, scales, inverse, etc ...
        /// </summary>
        /// <param name="transform"></param>
        public void SetTransform (Bentley.GeometryNET.DTransform3d transform)
            {
            mFrame.transform = transform;
            mFrame.matrixPart = transform.Matrix;
            mFrame.xScale = mFrame.matrixPart.ColumnX.Magnitude;
            // When the matrix is singular, bHasInverse is false and GetSplitTransform falls back
            // to plain composition.
            mFrame.bHasInverse = transform.TryInvert (out mFrame.inverse);
            // Find the determinant and its signed cube root.
            double detM = mFrame.matrixPart.Determinant ();
            // Math.Pow returns NaN for a negative base with a fractional exponent, so the cube
            // root is taken of the absolute value and the sign is restored afterwards. For a
            // determinant of 27 this gives 3.
            double unsignedMean = System.Math.Pow (System.Math.Abs (detM), 1.0 / 3.0);
            double meanScale = detM < 0.0 ? -unsignedMean : unsignedMean;
            mFrame.cubicMeanScale = meanScale;
            }
        /// <summary>
        /// Accessor for the current transform.
        /// </summary>
        public Bentley.GeometryNET.DTransform3d Transform
            {
            get
                {
                return mFrame.transform;
                }
            }
        /// <summary>
        /// Constructor with transform whose scale factors may be non-uniform and whose rotation may be non-trivial.
        /// </summary>
        /// <param name="transform"></param>
        public CopyWithTransform (Bentley.GeometryNET.DTransform3d transform)
            {
            mFactory = Factory.DefaultFactory;
            SetTransform (transform);
            }
        /// <summary>
        /// Constructor with both the transform whose scale factors may be non-uniform and whose rotation may be non-trivial plus a factory.
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="factory">factory to be used in the construction of new geometries.</param>
        public CopyWithTransform (Bentley.GeometryNET.DTransform3d transform, AbstractFactory factory)
            {
            // Unlike the one-argument constructor, the factory is set through SetFactory here.
            SetTransform (transform);
            SetFactory (factory);
            }
        /// <summary>
        /// Apply the transform at user-supplied dimension.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="dimension"></param>
        /// <returns></returns>
        internal bool ApplyChange (ref double a, ScaleMode dimension)
            {
            // Other dimensions, such as parametric or dimensionless ones, are returned unchanged.
            // Example: with xScale 2, a length of 5 becomes 10, an inverse length of 5 becomes
            // 2.5, and a Length2 value of 5 becomes 20.
            if (dimension == ScaleMode.Length)
                a *= mFrame.xScale;
            else if (dimension == ScaleMode.InverseLength)
                a /= mFrame.xScale;
            else if (dimension == ScaleMode.Length2)
                a *= mFrame.xScale * mFrame.xScale;
            return true;
            }
        private bool ApplyChange (ref DPoint3d a, ScaleMode dimension)
            {
            a = mFrame.transform * a;
            return true;
            }
        private bool ApplyChange (ref DVector3d a, ScaleMode dimension)
            {
            // Vectors take only the matrix part, so translation never moves them.
            a = mFrame.matrixPart * a;
            return true;
            }
        private bool ApplyChange (ref DPoint2d a, ScaleMode dimension)
            {
            // The 2D point is lifted to z = 0 and the transformed z is dropped, so any
            // out-of-plane result is lost.
            DPoint3d xyz = new DPoint3d (a.X, a.Y, 0.0);
            ApplyChange (ref xyz, dimension);
            a.X = xyz.X;
            a.Y = xyz.Y;
            return true;
            }

        internal override double Handle (double a, ScaleMode dimension, AbstractFactory factory)
            {
            double newA = a;
            ApplyChange (ref newA, dimension);
            return newA;
            }
        internal override LoopType Handle (LoopType a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }
        internal override DTransform3d Handle (DTransform3d T0, ScaleMode dimension, AbstractFactory factory)
            {
            // Composes the copier transform on the left, so the copy's transform first applies T0
            // and then the copier transform.
            return  mFrame.transform * T0;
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
            // A null placement is treated as the identity frame at the origin.
            DTransform3d frame = Bentley.GeometryNET.DTransform3d.Identity;
                if (placement != null)
                        placement.GetNormalizedFrame (out frame);
            DPoint3d origin = frame.Translation;
            DVector3d primaryAxis = frame.ColumnX;
            DVector3d secondaryAxis = frame.ColumnY;
            // The normal is recomputed from the transformed axes instead of transforming the old
            // normal, which keeps it perpendicular under non-uniform scaling; a mirroring
            // transform flips its side.
            DVector3d normal = DVector3d.Zero;
            origin = mFrame.transform * origin;
            primaryAxis = mFrame.matrixPart * primaryAxis;
            secondaryAxis = mFrame.matrixPart * secondaryAxis;
            normal = primaryAxis.CrossProduct (secondaryAxis);
            return new PlacementZX(origin, normal, primaryAxis);
            }
        internal override Angle Handle (Angle a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }
        internal override string Handle (string a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }


/// <summary>
/// Determine a transform split that distributes the transform over before/after parts.
/// </summary>
/// <param name="g"></param>
/// <param name="parentDimension"></param>
/// <param name="T"></param>
/// <param name="A0"></param>
/// <param name="A1"></param>
/// <returns></returns>
        public bool GetSplitTransform (IGeometry g, ScaleMode parentDimension, DTransform3d T,
            out DTransform3d A0, out DTransform3d A1)
            {
            // Conjugating, transform * T * inverse, expresses T in the transformed space. The
            // child is then copied under transform, so the result equals transform * T applied to
            // the original leaves.
            if (TransformPolicy == TransformPolicyMode.AtLeaves && mFrame.bHasInverse)
                {
                A0 = mFrame.transform * T * mFrame.inverse;
                A1 = mFrame.transform;
                }
            else
                {
                // Without a usable inverse, or under the AtTransform policy, the whole current
                // transform is folded into A0.
                A0 = mFrame.transform * T;
                A1 = DTransform3d.Identity;
                }
            return true;
            }
        /// <summary>
        /// Split the transform of the transformedGeometry struct.
        /// Then build a new transformed geometry on the outside, with the copied content as its content.
        /// </summary>
        /// <param name="g">the (possibly qualifying) ITransformedGeometry</param>
        /// <param name="parentDimension"></param>
        /// <param name="factory"></param>
        /// <returns></returns>
        public override IGeometry Handle(ITransformedGeometry g, ScaleMode parentDimension, AbstractFactory factory)
            {
            // A null transformed geometry copies to null.
            if (g == null)
                return null;
            IGeometry cloned = null;
            if (parentDimension == ScaleMode.Parametric)
                {
                // Curve parameters are not transformed, so copy through the base handling.
                cloned = base.Handle (g, parentDimension, factory);
                }
            else
                {
                // The first part of the split goes into the new transformed geometry,
                // the second part is applied while copying the child.
                DTransform3d A0, A1;
                DTransform3d T0 = g.GetTransform ();
                // GetSplitTransform always returns true here, so the else path of this test is
                // never taken.
                if (GetSplitTransform (g, parentDimension, T0,  out A0, out A1))
                    {
                    ITransformedGeometryConstruction newTG = factory.NewTransformedGeometry ();
                    // The push must happen before SetTransform(A1) so that the outer frame is
                    // restored by PopCopyState after the child is copied.
                    PushCopyState (parentDimension);
                    newTG.SetTransform (A0);
                    SetTransform (A1);
                    // The child is copied as a container under A1, which carries the outer
                    // transform when A0 is conjugated.
                    IGeometry child = Handle (g.GetGeometry (), ScaleMode.Container, factory);
                    newTG.SetGeometry (child);
                    cloned = newTG;
                    PopCopyState ();
                    }
                }
            return cloned;
            }
        }
    }
