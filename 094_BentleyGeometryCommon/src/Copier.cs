using System;
using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.Geometry.Common
{
    /// <summary>
    /// Base type for factory serializers (things that copy structural data)
    /// The copiers do not have one-class-per-interface methods.     Instead they have
    /// a smaller list of methods which handle each kind of quantity, and they recurse from
    /// top down.
    /// </summary>
    public abstract class Copier : AbstractCopier
    {
        /// <summary>
        /// Copier itself is a pure identity copy: the state hooks keep nothing, so nested
        /// containers need no save and restore of context.
        /// </summary>
        internal override void PushCopyState (ScaleMode dimensionFromParent)
            {
            }

        internal override void PopCopyState ()
            {
            }

        /// <summary>
        /// Every scalar comes back unchanged whatever its ScaleMode, so Length and InverseLength
        /// quantities keep their input values.
        /// </summary>
        internal
        override double Handle(double a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
        override LoopType Handle(LoopType a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
        override DTransform3d Handle(DTransform3d T0, ScaleMode dimension, AbstractFactory factory)
            {
            return T0;
            }
        internal
            override DPoint3d Handle(DPoint3d a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
            override DVector3d Handle(DVector3d a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
            override DPoint2d Handle(DPoint2d a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
            override bool Handle(bool a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
            override int Handle(int a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
        override IPlacement Handle(IPlacement placement, ScaleMode dimension, AbstractFactory factory)
            {
            // The placement is rebuilt with an origin scale of 1.0 rather than returned as is, so
            // the copy does not share the input placement object; a null placement stays null.
            if (placement == null)
                return null;
            return placement.CopyWithScaledOrigin (1.0);
            }

        internal
            override Angle Handle(Angle a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
            override string Handle(string a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }
        }




    #region CopyWithTransform
    /// <summary>
    /// Context and methods for copying structure with a transform applied to all quantities.
    /// </summary>
    public class CopyWithTransform : AbstractCopier
        {
        // Structure to track descent through "containers" as part of recursion.
        /// <summary>
        /// Transform state for one level of recursion.
        /// </summary>
        protected struct TransformData
            {
            /// <summary>
            /// transform maps points; matrixPart is its linear part and is used for vectors, so
            /// vectors ignore the translation.
            /// </summary>
            internal DTransform3d transform;
            internal DMatrix3d matrixPart;
            /// <summary>
            /// Length of the transformed x column, taken as the single scale for scalar lengths. It
            /// is exact only when the matrix scales uniformly.
            /// </summary>
            internal double xScale;
            /// <summary>
            /// Signed cube root of the determinant, as worked in SetTransform.
            /// </summary>
            internal double cubicMeanScale;
            /// <summary>
            /// This is valid only when bHasInverse is true. GetSplitTransform reads it only under
            /// that condition.
            /// </summary>
            internal DTransform3d inverse;
            internal bool   bHasInverse;
            }

        /// <summary>
        /// Choice parameter for behavior at TransformedGeometry node.
        /// </summary>
        public enum TransformPolicyMode
            {
            /// <summary>
            /// Enum constant indicating the TransformedGeometry node is to apply a split transformation doing
            /// inverse of container transform, then applying the new transform locally.
            /// </summary>
            AtLeaves,
            /// <summary>
            /// Enum constant indicating the TransformedGeometry node is to apply the new transform as its local
            /// transformation, without needing inverse of container transform (useful if inverse is not known).
            ///</summary>
            AtTransform
            }
        TransformPolicyMode mTransformPolicy;

        private TransformData mFrame;

        /// <summary>
        /// This is created lazily on the first push, so PopCopyState before any push would fail on
        /// a null stack.
        /// </summary>
        Stack<TransformData> mStack;

        /// <summary>
        /// Closest child handler explicit control of transform policy.
        /// (All handler methods recurse. Actual user (transform) policy is set at
        /// the TransformedGeometry handler.)
        /// </summary>
        public TransformPolicyMode
        TransformPolicy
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

        internal
        override void PushCopyState (ScaleMode parentDimension)
            {
            if (mStack == null)
                mStack = new Stack<TransformData> ();
            // The whole frame is saved by value, so the later SetTransform calls for children do
            // not disturb the parent's frame.
            mStack.Push (this.mFrame);
            // Children of a parametric quantity live in parameter space, so they must be copied
            // without the transform.
            if (parentDimension == ScaleMode.Parametric)
                SetTransform (DTransform3d.Identity);
            }

        internal
        override void PopCopyState ()
            {
            // This must pair with a PushCopyState, or the frame for the rest of the parent is
            // lost.
            this.mFrame = mStack.Pop ();
            }

        /// <summary>
        /// Mutator for the transform for direct children.
        /// </summary>
        /// <param name="transform"></param>
        public void
        SetTransform(DTransform3d transform)
            {
            mFrame.transform = transform;
            mFrame.matrixPart = transform.Matrix;
            // Example: a uniform scale of 2 gives xScale 2; a matrix diag(2,1,1) also gives 2, so
            // y and z stretch are ignored for scalars.
            mFrame.xScale = mFrame.matrixPart.ColumnX.Magnitude;
            // If the matrix is singular, bHasInverse is false and GetSplitTransform then uses the
            // non-split path.
            mFrame.bHasInverse = mFrame.inverse.InverseOf (ref transform);
            double d = mFrame.matrixPart.Determinant ();
            // Math.Pow returns NaN for a negative base, so the cube root is taken of the absolute
            // value and the sign is restored after. Example: determinant -8 gives -2; determinant
            // 8 gives 2.
            double s = Math.Pow (Math.Abs (d), 1.0 / 3.0);
            if (d < 0.0)
                s = -s;
            mFrame.cubicMeanScale = s;
            }

        /// <summary>
        /// Retrieve the transform for direct children.
        /// </summary>
        public DTransform3d Transform { get { return mFrame.transform; } }

        /// <summary>
        /// Apply a transform at a level that does not require a transformed geometry part.
        /// </summary>
        /// <param name="transform"></param>
        public
        CopyWithTransform(DTransform3d transform)
            {
            mFactory = Factory.DefaultFactory;
            SetTransform(transform);
            }

        ///<summary>Full constructor with transform and factory.</summary>
        public
        CopyWithTransform
            (
            DTransform3d transform,
            AbstractFactory factory
            )
            {
            SetTransform(transform);
            SetFactory(factory);
            }


        #region Dimensional details
        /// <summary>
        /// Example with xScale 2: a Length of 3 becomes 6, an InverseLength (such as a curvature)
        /// of 3 becomes 1.5, and a Length2 area of 3 becomes 12. Other modes pass through
        /// unchanged. An xScale of 0 makes InverseLength divide by zero.
        /// </summary>
        internal bool ApplyChange(ref double a, ScaleMode dimension)
            {
            if (dimension == ScaleMode.Length)
                a *= mFrame.xScale;
            else if (dimension == ScaleMode.InverseLength)
                a /= mFrame.xScale;
            else if (dimension == ScaleMode.Length2)
                a *= mFrame.xScale * mFrame.xScale;

            return true;
            }

        private bool ApplyChange(ref DPoint3d a, ScaleMode dimension)
            {
            // The full transform is used, including translation, because this is a point.
            a.ProductOf(ref mFrame.transform, ref a);
            return true;
            }

        private bool ApplyChange(ref DVector3d a, ScaleMode dimension)
            {
            // Only the matrix part is used, because a vector has no position.
            a.ProductOf(ref mFrame.matrixPart, ref a);
            return true;
            }

        private bool ApplyChange(ref DPoint2d a, ScaleMode dimension)
            {
            // The point is lifted to z = 0, so it takes the transform's z-plane translation and
            // rotation effects; the resulting z is then dropped.
            DPoint3d xyz = new DPoint3d (a.x, a.y, 0);
            this.ApplyChange (ref xyz, dimension);
            a.x = xyz.x;
            a.y = xyz.y;
            return true;
            }
        internal
        override double Handle(double a, ScaleMode dimension, AbstractFactory factory)
            {
            double b = a;
            ApplyChange(ref b, dimension);
            return b;
            }

        internal
        override LoopType Handle(LoopType a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
        override DTransform3d Handle(DTransform3d T0, ScaleMode dimension, AbstractFactory factory)
            {
            // The frame transform is applied on the left: the child's own transform acts first,
            // then the frame transform.
            return DTransform3d.FromProductOf(ref mFrame.transform, ref T0);
            }
        internal
        override DPoint3d Handle(DPoint3d a, ScaleMode dimension, AbstractFactory factory)
            {
            ApplyChange(ref a, dimension);
            return a;
            }

        internal
        override DVector3d Handle(DVector3d a, ScaleMode dimension, AbstractFactory factory)
            {
            ApplyChange (ref a, dimension);
            return a;
            }

        internal
        override DPoint2d Handle(DPoint2d a, ScaleMode dimension, AbstractFactory factory)
            {
            ApplyChange (ref a, dimension);
            return a;
            }

        internal
        override bool Handle(bool a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
        override int Handle(int a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
        override IPlacement Handle(IPlacement placement, ScaleMode dimension, AbstractFactory factory)
            {
            // A null placement falls back to the world frame, so the result is the frame transform
            // applied at the origin. If GetNormalizedFrame fails, its out value is used as it
            // stands.
            DTransform3d localToWorld = DTransform3d.Identity;
            if (placement != null)
                placement.GetNormalizedFrame (out localToWorld);
            DPoint3d xyz = localToWorld.Translation;
            DVector3d localX = localToWorld.ColumnX;
            DVector3d localY = localToWorld.ColumnY;
            // The z axis is rebuilt as the cross product of the transformed x and y axes. This
            // keeps the frame consistent under shear or mirroring, where the transformed z column
            // would not be perpendicular.
            DVector3d localZ = DVector3d.Zero;

            xyz.ProductOf (ref mFrame.transform, ref xyz);
            localX.ProductOf (ref mFrame.matrixPart, ref localX);
            localY.ProductOf (ref mFrame.matrixPart, ref localY);
            localZ.CrossProduct (ref localX, ref localY);

            // PlacementZX stores z first and then x; the axes are not normalized here, so any
            // scale stays in the vectors.
            return new PlacementZX (xyz, localZ, localX);
            }

        internal
        override Angle Handle(Angle a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
        override string Handle(string a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }
        #endregion
        /// <summary>
        /// Test if 'g' should have its geometry copied with
        /// combined transform as single operation, or with
        /// split operation (inverse!!! used as local operation, new transform in override
        /// at TransformedGeometry)
        /// </summary>
        /// <param name="g"></param>
        /// <param name="parentDimension"></param>
        /// <param name="T"></param>
        /// <param name="A0"></param>
        /// <param name="A1"></param>
        /// <returns></returns>
        public
        bool
        GetSplitTransform
            (
            IGeometry g,
            ScaleMode parentDimension,
            DTransform3d T,
            out DTransform3d A0,
            out DTransform3d A1
            )
            {
            // Both branches always return true. With a conjugated A0, A1 carries the frame
            // transform to the children; otherwise A1 = Identity.
            if (TransformPolicy == TransformPolicyMode.AtLeaves && this.mFrame.bHasInverse)
                {
                A0 = DTransform3d.FromProductOf (ref this.mFrame.transform, ref T);
                // Example: a frame translation by t and a node rotation R give A0 = t*R*t^-1,
                // which is the rotation about the moved origin.
                A0 = DTransform3d.FromProductOf (ref A0, ref this.mFrame.inverse);
                A1 = this.mFrame.transform;
                }
            else
                {
                A0 = DTransform3d.FromProductOf (ref this.mFrame.transform, ref T);
                A1 = DTransform3d.Identity;
                }

            return true;
            }


        /// <summary>
        /// Handler for a geometry node that is a known subtype of TransformedGeometry
        /// </summary>
        /// <param name="g">Geometry to operate on.</param>
        /// <param name="factory">Factory to use for creating an instance</param>
        /// <param name="parentDimension"></param>
        /// <returns></returns>
        public
        override IGeometry
        Handle
            (
            ITransformedGeometry g,
            ScaleMode parentDimension,
            AbstractFactory factory
            )
            {
            IGeometry output = null;
            if (g == null)
                return null;
            // Parametric parents skip the split logic and use the base handler, because transforms
            // do not apply in parameter space.
            if (parentDimension == ScaleMode.Parametric)
                output = base.Handle (g, parentDimension, factory);
            else
                {
                DTransform3d A0, A1;
                DTransform3d T = g.GetTransform ();

                // With the AtLeaves policy and a known inverse:
                //      A0 = this * T * (inverse of this) is the local effect to be applied
                // otherwise A0 = this * T.  A1 is the effect propagated below.
                if (this.GetSplitTransform (g, parentDimension, T, out A0, out A1))
                    {
                    ITransformedGeometryConstruction tg = factory.NewTransformedGeometry ();

                    // Recurse down
                    PushCopyState (parentDimension);
                    tg.SetTransform (A0);
                    // The child geometry is then copied under A1, so together with A0 the
                    // outer transform is applied exactly once.
                    SetTransform (A1);

                    IGeometry c2 = Handle (g.GetGeometry (), ScaleMode.Container, factory);
                    tg.SetGeometry (c2);

                    output = tg;
                    PopCopyState ();
                    }
                }
            return output;
            }
        }
    #endregion

    #region CopyWithScale
    /// <summary>
    /// Handler that performs a scale, to metadata scale from document/containing scale.
    ///  So all i-units are spread to modelR-units based on this scale.  This can e.g.
    /// copy from meters to modelR (for GIS) or i-units to modelR (for old designs)
    /// </summary>
    public class CopyWithScale : AbstractCopier
        {
        /// <summary>
        /// One scale factor for all lengths. Unlike CopyWithTransform, this applies no rotation and
        /// no translation.
        /// </summary>
        double mScale;
        Stack<double> mStack;

        /// <summary>
        /// Constructor with scale
        /// </summary>
        /// <param name="s">Scale (factor) to apply during copy</param>
        public
        CopyWithScale(double s)
            {
            mScale = s;
            SetFactory (Factory.DefaultFactory);
            }

        /// <summary>
        /// Constructor with scale and factoru
        /// </summary>
        /// <param name="s">Scale to apply during copy</param>
        /// <param name="factory">Construction factory (defines class of result geometry)</param>
        public
        CopyWithScale(double s, AbstractFactory factory)
            {
            mScale = s;
            SetFactory (factory);
            }

        /// <summary>
        /// Save the current scale.  If "parentDimension" is Parametric,
        /// children are copied with unit scale.
        /// Otherwise let the current scale continue through.
        /// </summary>
        /// <param name="parentDimension"></param>
        internal
        override void
        PushCopyState(ScaleMode parentDimension)
            {
            if (mStack == null)
                mStack = new Stack<double> ();
            mStack.Push (this.mScale);
            // Parametric children keep their raw values; the outer scale is restored in
            // PopCopyState.
            if (parentDimension == ScaleMode.Parametric)
                mScale = 1.0;
            
            }

        internal
        override void PopCopyState()
            {
            mScale = mStack.Pop();
            }


        internal bool ApplyChange(ref double a, ScaleMode dimension)
            {
            // Example with scale 10: a Length of 2 becomes 20, an InverseLength of 2 becomes 0.2,
            // and a Length2 of 2 becomes 200. A scale of 0 makes InverseLength divide by zero.
            if (dimension == ScaleMode.Length)
                a *= mScale;
            else if (dimension == ScaleMode.InverseLength)
                a /= mScale;
            else if (dimension == ScaleMode.Length2)
                a *= mScale * mScale;
            
            return true;
            }
        /// <summary>
        /// Each coordinate is scaled with the caller's dimension, so a point passed in with a
        /// non-length mode stays unchanged.
        /// </summary>
        internal bool ApplyChange(ref DPoint3d a, ScaleMode dimension)
            {
            ApplyChange (ref a.x, dimension);
            ApplyChange (ref a.y, dimension);
            ApplyChange (ref a.z, dimension);
            return true;
            }
        internal
        bool
        ApplyChange(ref DVector3d a, ScaleMode dimension)
            {
            ApplyChange (ref a.x, dimension);
            ApplyChange (ref a.y, dimension);
            ApplyChange (ref a.z, dimension);
            return true;
            }
        internal
        bool
        ApplyChange(ref DPoint2d a, ScaleMode dimension)
            {
            ApplyChange (ref a.x, dimension);
            ApplyChange (ref a.y, dimension);
            return true;
            }

        internal
        override double Handle(double a, ScaleMode dimension, AbstractFactory factory)
            {
            double b = a;
            ApplyChange(ref b, dimension);
            return b;
            }

        internal
        override LoopType Handle(LoopType a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
        override DTransform3d Handle(DTransform3d T0, ScaleMode dimension, AbstractFactory factory)
            {
            // This is a uniform scale matrix applied on the left, so both the child's translation
            // and its matrix are scaled.
            DTransform3d tA = new DTransform3d (mScale);
            DTransform3d T1 = DTransform3d.Identity;
            T1.ProductOf (ref tA, ref T0);
            return T1;
            }
        internal
        override DPoint3d Handle(DPoint3d a, ScaleMode dimension, AbstractFactory factory)
            {
            ApplyChange (ref a, dimension);
            return a;
            }

        internal
        override DVector3d Handle(DVector3d a, ScaleMode dimension, AbstractFactory factory)
            {
            ApplyChange (ref a, dimension);
            return a;
            }

        internal
        override DPoint2d Handle(DPoint2d a, ScaleMode dimension, AbstractFactory factory)
            {
            ApplyChange (ref a, dimension);
            return a;
            }

        internal
        override bool Handle(bool a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
        override int Handle(int a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
        override IPlacement Handle(IPlacement placement, ScaleMode dimension, AbstractFactory factory)
            {
            if (placement == null)
                return null;
            else
                return placement.CopyWithScaledOrigin (mScale);
            }

        internal
        override Angle Handle(Angle a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }

        internal
        override string Handle(string a, ScaleMode dimension, AbstractFactory factory)
            {
            return a;
            }
        
        }
    #endregion
    }
