using System;
using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.Geometry.Common
    {
    /// <summary>
    /// Abstract helper base class to support copying IGeometry objects.
    /// </summary>
    public abstract class AbstractCopier : AbstractHandler<IGeometry, ScaleMode, AbstractFactory>
        {
        /// <summary>
        /// Dimension unaware factory.
        /// </summary>
        protected AbstractFactory mFactory;

        /// <summary>
        /// Push state.
        /// </summary>
        /// <param name="dimensionFromParent">dimension from parent.</param>
        internal abstract void PushCopyState(ScaleMode dimensionFromParent);

        /// <summary>
        /// Pop state.
        /// </summary>
        internal abstract void PopCopyState();

        #region geometry construction property handler methods

        /// <summary>
        /// Each overload returns the value the copy will hold; the ScaleMode says how the value
        /// scales, so a Length value can be rescaled while a None value such as a count, flag,
        /// index or name is expected to pass through as is.
        /// </summary>
        internal abstract double Handle(double a, ScaleMode dimension, AbstractFactory factory);
        internal abstract LoopType Handle(LoopType a, ScaleMode dimension, AbstractFactory factory);
        internal abstract DTransform3d Handle(DTransform3d T0, ScaleMode dimension, AbstractFactory factory);
        internal abstract DPoint3d Handle(DPoint3d a, ScaleMode dimension, AbstractFactory factory);
        internal abstract DVector3d Handle(DVector3d a, ScaleMode dimension, AbstractFactory factory);
        internal abstract DPoint2d Handle(DPoint2d a, ScaleMode dimension, AbstractFactory factory);
        internal abstract bool Handle(bool a, ScaleMode dimension, AbstractFactory factory);
        internal abstract int Handle(int a, ScaleMode dimension, AbstractFactory factory);
        internal abstract IPlacement Handle(IPlacement placement, ScaleMode dimension, AbstractFactory factory);
        internal abstract Angle Handle(Angle a, ScaleMode dimension, AbstractFactory factory);
        internal abstract string Handle(string a, ScaleMode dimension, AbstractFactory factory);

        #endregion

        /// <summary>
        /// Set factory related to this handler.
        /// </summary>
        /// <param name="factory">The factory used for Operation.</param>
        public void SetFactory(AbstractFactory factory)
            {
            // A null factory falls back to Factory.DefaultFactory, so mFactory is never null after
            // this call.
            this.mFactory = factory;
            if (this.mFactory == null)
                {
                this.mFactory = Factory.DefaultFactory;
                }
            }

        /// <summary>
        /// Invoke copy for given object.
        /// </summary>
        /// <param name="g">The object to copy.</param>
        /// <returns>The copy result.</returns>
        public IGeometry Copy(IGeometry g)
            {
            // The root object is copied as a Container, the same mode that parents pass for nested
            // whole objects, so a top-level object and a nested one go through the same path.
            return base.Handle(g, ScaleMode.Container, this.mFactory);
            }

        /// <summary>
        /// Gets or sets extended data copy mode.
        /// </summary>
        public ExtendedDataCopyMode ExtendedDataCopy
            {
            get { return this.mExtendedDataCopy; }
            set { this.mExtendedDataCopy = value; }
            }

        /// <summary>
        /// Copies extended data.
        /// </summary>
        /// <param name="gOld">old object</param>
        /// <param name="gNew">new object</param>
        internal void CopyExtendedData(IGeometry gOld, IGeometry gNew)
            {
            // Either object being null makes this a no-op rather than an error, so callers need
            // not check before calling.
            if (null == gOld || null == gNew)
                {
                return;
                }

            // Only CopyReferences copies anything. The values themselves are added as they are, so
            // the old and new objects hold the same value instances and mutating one is visible
            // through the other.
            if (ExtendedDataCopyMode.CopyReferences == this.ExtendedDataCopy)
                {
                IReadAndRemoveNamedValues<object> vals = gOld.ExtendedData;

                // Keys are added with Add, which is called once for each source entry, so how a
                // key already on the new object is treated depends on the collection behind
                // ExtendedDataValueSetter.
                foreach (KeyValuePair<string, object> pair in (IEnumerable<KeyValuePair<string, object>>)vals)
                    {
                    ((IAddAndSetNamedValues<object>)gNew.ExtendedDataValueSetter).Add(pair.Key, pair.Value);
                    }
                }
            }

        /// <summary>
        /// Extended data copy.
        /// </summary>
        public enum ExtendedDataCopyMode
            {
            /// <summary>
            /// Does not copy.
            /// </summary>
            None = 0,

            /// <summary>
            /// Copy references only.
            /// </summary>
            CopyReferences
            }

        /// <summary>
        /// Extended data is carried over by default; set this to None to copy geometry only.
        /// </summary>
        private ExtendedDataCopyMode mExtendedDataCopy = ExtendedDataCopyMode.CopyReferences;

        #region AbstractHandler methods

        /// <summary>
        /// Copies IPointChain object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IPointChain g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            // Push and pop bracket every composite copy so that an override can keep per-level
            // state keyed on the parent's dimension. An exception thrown between them skips
            // PopCopyState, so that state stays pushed.
            this.PushCopyState(parentDimension);

            IPointChainConstruction newObj = factory.NewPointChain();
            // Extended data is copied onto the new object before any child is built, so children
            // copied later cannot see it through the parent.
            this.CopyExtendedData(g, newObj);

            foreach (ISinglePoint itemSet in g.Points())
                {
                // Each point is copied through the base dispatcher as a whole object. The result
                // is cast with "as", so a copy that is not an ISinglePoint is added as null.
                newObj.AddPoint(base.Handle((IGeometry)itemSet, ScaleMode.Container, factory) as ISinglePoint);
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies ISharedGroupInstance object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ISharedGroupInstance g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ISharedGroupInstanceConstruction newObj = factory.NewSharedGroupInstance();
            this.CopyExtendedData(g, newObj);

            // get name
            string a0 = this.Handle(g.GetSharedGroupName(), ScaleMode.None, factory);
            newObj.SetSharedGroupName(a0);

            // get transform
            DTransform3d a1 = this.Handle(g.GetTransform(), ScaleMode.Length, factory);
            newObj.SetTransform(a1);

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies ITransformedGeometry object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ITransformedGeometry g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ITransformedGeometryConstruction newObj = factory.NewTransformedGeometry();
            this.CopyExtendedData(g, newObj);

            // The transform is set before the inner geometry is copied. The inner geometry is a
            // separate whole object and is dispatched as a Container.
            DTransform3d a0 = this.Handle(g.GetTransform(), ScaleMode.Length, factory);
            newObj.SetTransform(a0);
            IGeometry a1 = base.Handle(g.GetGeometry(), ScaleMode.Container, factory);
            newObj.SetGeometry(a1);

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies ICoordinate object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ICoordinate g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            DPoint3d a0;
            g.GetCoordinate(out a0);
            // The coordinate is a position, so it goes through the Length hook. This is a leaf
            // type, so no copy state is pushed.
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            ICoordinate newObj = factory.NewCoordinate(a0);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        /// <summary>
        /// Copies ISingleLineText object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ISingleLineText g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            IPlacement a0;
            string a1;
            string a2;
            double a3;
            double a4;
            int a5;
            // The placement and both double sizes scale as Length. The two strings and the int are
            // passed with None, so they are carried over unscaled.
            g.GetSingleLineText(out a0, out a1, out a2, out a3, out a4, out a5);
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            a1 = this.Handle(a1, ScaleMode.None, factory);
            a2 = this.Handle(a2, ScaleMode.None, factory);
            a3 = this.Handle(a3, ScaleMode.Length, factory);
            a4 = this.Handle(a4, ScaleMode.Length, factory);
            a5 = this.Handle(a5, ScaleMode.None, factory);
            ISingleLineText newObj = factory.NewSingleLineText(a0, a1, a2, a3, a4, a5);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        /// <summary>
        /// Copies ICurveReference object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ICurveReference g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ICurveReferenceConstruction newObj = factory.NewCurveReference();
            this.CopyExtendedData(g, newObj);

            // get reversed
            bool a0 = this.Handle(g.GetReversed(), ScaleMode.None, factory);
            newObj.SetReversed(a0);

            // get curve
            ICurve a1 = base.Handle((IGeometry)g.GetParentCurve(), ScaleMode.Container, factory) as ICurve;
            newObj.SetParentCurve(a1);

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies ICurveChain object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ICurveChain g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ICurveChainConstruction newObj = factory.NewCurveChain();
            this.CopyExtendedData(g, newObj);

            foreach (IPrimitiveCurve itemSet in g.Curves())
                {
                // The member curves are passed with ScaleMode.None, not Container as other groups
                // do, so the hooks see each curve with the None dimension.
                newObj.AddCurve(base.Handle((IGeometry)itemSet, ScaleMode.None, factory) as IPrimitiveCurve);
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IBsplineCurve object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IBsplineCurve g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            IBsplineCurveConstruction newObj = factory.NewBsplineCurve();
            this.CopyExtendedData(g, newObj);

            // get order
            int a0 = this.Handle(g.GetOrder(), ScaleMode.None, factory);
            newObj.SetOrder(a0);

            // get closed
            bool a1 = this.Handle(g.GetClosed(), ScaleMode.None, factory);
            newObj.SetClosed(a1);

            // Control points, weights and knots are added in source order, each in its own pass.
            // The construction object is relied on to pair them up by position.
            foreach (DPoint3d itemSet in g.ControlPoints())
                {
                newObj.AddControlPoint(this.Handle(itemSet, ScaleMode.Length, factory));
                }

            foreach (double itemSet in g.Weights())
                {
                // The cast is a no-op on an already-double value; u0 only names the value passed
                // to the hook.
                double u0 = (double)itemSet;
                newObj.AddWeight(this.Handle(u0, ScaleMode.None, factory));
                }

            foreach (double itemSet in g.Knots())
                {
                double u0 = (double)itemSet;
                newObj.AddKnot(this.Handle(u0, ScaleMode.None, factory));
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies ICircularArc object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ICircularArc g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            IPlacement a0;
            double a1;
            Angle a2;
            Angle a3;
            g.GetCircularArc(out a0, out a1, out a2, out a3);
            // The radius scales with the placement as Length, while the start and sweep angles are
            // passed with None.
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            a1 = this.Handle(a1, ScaleMode.Length, factory);
            a2 = this.Handle(a2, ScaleMode.None, factory);
            a3 = this.Handle(a3, ScaleMode.None, factory);
            ICircularArc newObj = factory.NewCircularArc(a0, a1, a2, a3);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        /// <summary>
        /// Copies ISpiral object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ISpiral g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ISpiralConstruction newObj = factory.NewSpiral();
            this.CopyExtendedData(g, newObj);

            // get spiral type
            string a0 = this.Handle(g.GetSpiralType(), ScaleMode.None, factory);
            newObj.SetSpiralType(a0);

            // get start point
            DPoint3d a1 = this.Handle(g.GetStartPoint(), ScaleMode.Length, factory);
            newObj.SetStartPoint(a1);

            // get start bearing
            Angle a2 = this.Handle(g.GetStartBearing(), ScaleMode.None, factory);
            newObj.SetStartBearing(a2);

            // get start curvature
            double a3 = this.Handle(g.GetStartCurvature(), ScaleMode.InverseLength, factory);
            newObj.SetStartCurvature(a3);

            // get end point
            DPoint3d a4 = this.Handle(g.GetEndPoint(), ScaleMode.Length, factory);
            newObj.SetEndPoint(a4);

            // get end bearing
            Angle a5 = this.Handle(g.GetEndBearing(), ScaleMode.None, factory);
            newObj.SetEndBearing(a5);

            // get end curvature
            double a6 = this.Handle(g.GetEndCurvature(), ScaleMode.InverseLength, factory);
            newObj.SetEndCurvature(a6);

            // get geometry
            IGeometry a7 = base.Handle(g.GetGeometry(), ScaleMode.Container, factory);
            newObj.SetGeometry(a7);

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies ITransitionSpiral object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ITransitionSpiral g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ITransitionSpiralConstruction newObj = factory.NewTransitionSpiral();
            this.CopyExtendedData(g, newObj);

            // get spiral type
            string a0 = this.Handle(g.GetSpiralType(), ScaleMode.None, factory);
            newObj.SetSpiralType(a0);

            // get placement
            IPlacement a1 = this.Handle(g.GetPlacement(), ScaleMode.Length, factory);
            newObj.SetPlacement(a1);

            // get start bearing
            Angle a2 = this.Handle(g.GetStartBearing(), ScaleMode.None, factory);
            newObj.SetStartBearing(a2);

            // get start radius
            double a3 = this.Handle(g.GetStartRadius(), ScaleMode.Length, factory);
            newObj.SetStartRadius(a3);

            // get end bearing
            Angle a4 = this.Handle(g.GetEndBearing(), ScaleMode.None, factory);
            newObj.SetEndBearing(a4);

            // get end radius
            double a5 = this.Handle(g.GetEndRadius(), ScaleMode.Length, factory);
            newObj.SetEndRadius(a5);

            // get active start fraction
            double a6 = this.Handle(g.GetActiveStartFraction(), ScaleMode.None, factory);
            newObj.SetActiveStartFraction(a6);

            // get active end fraction
            double a7 = this.Handle(g.GetActiveEndFraction(), ScaleMode.None, factory);
            newObj.SetActiveEndFraction(a7);

            // get geometry
            IGeometry a8 = base.Handle(g.GetGeometry(), ScaleMode.Container, factory);
            newObj.SetGeometry(a8);

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IPrimitiveCurveReference object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IPrimitiveCurveReference g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            IPrimitiveCurveReferenceConstruction newObj = factory.NewPrimitiveCurveReference();
            this.CopyExtendedData(g, newObj);

            // get reversed
            bool a0 = this.Handle(g.GetReversed(), ScaleMode.None, factory);
            newObj.SetReversed(a0);

            // get curve
            IPrimitiveCurve a1 = base.Handle((IGeometry)g.GetParentCurve(), ScaleMode.Container, factory) as IPrimitiveCurve;
            newObj.SetParentCurve(a1);

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IEllipticArc object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IEllipticArc g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            IPlacement a0;
            double a1;
            double a2;
            Angle a3;
            Angle a4;
            g.GetEllipticArc(out a0, out a1, out a2, out a3, out a4);
            // The placement and both axis lengths scale as Length, and both angles are passed with
            // None.
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            a1 = this.Handle(a1, ScaleMode.Length, factory);
            a2 = this.Handle(a2, ScaleMode.Length, factory);
            a3 = this.Handle(a3, ScaleMode.None, factory);
            a4 = this.Handle(a4, ScaleMode.None, factory);
            IEllipticArc newObj = factory.NewEllipticArc(a0, a1, a2, a3, a4);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        /// <summary>
        /// Copies ILineSegment object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ILineSegment g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            DPoint3d a0;
            DPoint3d a1;
            g.GetLineSegment(out a0, out a1);
            // Both endpoints go through the Length hook in the order start, end, which is the
            // order the factory expects.
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            a1 = this.Handle(a1, ScaleMode.Length, factory);
            ILineSegment newObj = factory.NewLineSegment(a0, a1);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        /// <summary>
        /// Copies ILineString object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ILineString g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ILineStringConstruction newObj = factory.NewLineString();
            this.CopyExtendedData(g, newObj);

            foreach (DPoint3d itemSet in g.Points())
                {
                // Points keep their source order; an empty source gives an empty line string.
                newObj.AddPoint(this.Handle(itemSet, ScaleMode.Length, factory));
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IInterpolatingCurve object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IInterpolatingCurve g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            IInterpolatingCurveConstruction newObj = factory.NewInterpolatingCurve();
            this.CopyExtendedData(g, newObj);

            // get end condition code
            int a0 = this.Handle(g.GetEndConditionCode(), ScaleMode.None, factory);
            newObj.SetEndConditionCode(a0);

            // get knot code
            int a1 = this.Handle(g.GetKnotCode(), ScaleMode.None, factory);
            newObj.SetKnotCode(a1);

            // get start vector
            DVector3d a2 = this.Handle(g.GetStartVector(), ScaleMode.Length, factory);
            newObj.SetStartVector(a2);

            // get end vector
            DVector3d a3 = this.Handle(g.GetEndVector(), ScaleMode.Length, factory);
            newObj.SetEndVector(a3);

            foreach (DPoint3d itemSet in g.Points())
                {
                newObj.AddPoint(this.Handle(itemSet, ScaleMode.Length, factory));
                }

            // Knots are passed with None, so they are never rescaled.
            foreach (double itemSet in g.Knots())
                {
                double u0 = (double)itemSet;
                newObj.AddKnot(this.Handle(u0, ScaleMode.None, factory));
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IAdjacentSurfacePatches object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IAdjacentSurfacePatches g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            IAdjacentSurfacePatchesConstruction newObj = factory.NewAdjacentSurfacePatches();
            this.CopyExtendedData(g, newObj);

            foreach (ISurfacePatch itemSet in g.Patchs())
                {
                // The patches are dispatched through this class's Handle overloads with None. Any
                // copy that is not an ISurfacePatch is added as null.
                newObj.AddPatch(this.Handle(itemSet, ScaleMode.None, factory) as ISurfacePatch);
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IParametricSurfacePatch object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IParametricSurfacePatch g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            IParametricSurfacePatchConstruction newObj = factory.NewParametricSurfacePatch();
            this.CopyExtendedData(g, newObj);

            // get loop type
            LoopType a0 = this.Handle(g.GetLoopType(), ScaleMode.None, factory);
            newObj.SetLoopType(a0);

            // get surface
            IParametricSurface a1 = base.Handle((IGeometry)g.GetSurface(), ScaleMode.Container, factory) as IParametricSurface;
            newObj.SetSurface(a1);

            foreach (ICurveChain itemSet in g.CurveChains())
                {
                // Trimming chains are passed as Parametric because they live in the surface's
                // parameter space rather than in model space.
                newObj.AddCurveChain(this.Handle(itemSet, ScaleMode.Parametric, factory) as ICurveChain);
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IPolygon object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IPolygon g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            IPolygonConstruction newObj = factory.NewPolygon();
            this.CopyExtendedData(g, newObj);

            foreach (DPoint3d itemSet in g.Points())
                {
                // Polygon vertices scale as Length and keep their source order.
                newObj.AddPoint(this.Handle(itemSet, ScaleMode.Length, factory));
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies ICircularDisk object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ICircularDisk g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            IPlacement a0;
            double a1;
            g.GetCircularDisk(out a0, out a1);
            // The placement and the radius both scale as Length.
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            a1 = this.Handle(a1, ScaleMode.Length, factory);
            ICircularDisk newObj = factory.NewCircularDisk(a0, a1);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        /// <summary>
        /// Copies IEllipticDisk object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IEllipticDisk g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            IPlacement a0;
            double a1;
            double a2;
            g.GetEllipticDisk(out a0, out a1, out a2);
            // The placement and both radii scale as Length.
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            a1 = this.Handle(a1, ScaleMode.Length, factory);
            a2 = this.Handle(a2, ScaleMode.Length, factory);
            IEllipticDisk newObj = factory.NewEllipticDisk(a0, a1, a2);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        /// <summary>
        /// Copies ISurfaceBySweptCurve object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ISurfaceBySweptCurve g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ISurfaceBySweptCurveConstruction newObj = factory.NewSurfaceBySweptCurve();
            this.CopyExtendedData(g, newObj);

            // get base geometry
            ICurve a0 = base.Handle((IGeometry)g.GetBaseGeometry(), ScaleMode.Container, factory) as ICurve;
            newObj.SetBaseGeometry(a0);

            // get rail curve
            ICurve a1 = base.Handle((IGeometry)g.GetRailCurve(), ScaleMode.Container, factory) as ICurve;
            newObj.SetRailCurve(a1);

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies ISurfacePatch object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ISurfacePatch g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ISurfacePatchConstruction newObj = factory.NewSurfacePatch();
            this.CopyExtendedData(g, newObj);

            // get exterior loop
            ICurveChain a0 = this.Handle(g.GetExteriorLoop(), ScaleMode.Container, factory) as ICurveChain;
            newObj.SetExteriorLoop(a0);

            foreach (ICurveChain itemSet in g.HoleLoops())
                {
                newObj.AddHoleLoop(this.Handle(itemSet, ScaleMode.None, factory) as ICurveChain);
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IBsplineSurface object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IBsplineSurface g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            IBsplineSurfaceConstruction newObj = factory.NewBsplineSurface();
            this.CopyExtendedData(g, newObj);

            // get orderU
            int a0 = this.Handle(g.GetOrderU(), ScaleMode.None, factory);
            newObj.SetOrderU(a0);

            // get closedU
            bool a1 = this.Handle(g.GetClosedU(), ScaleMode.None, factory);
            newObj.SetClosedU(a1);

            // get numUControlPoint
            int a2 = this.Handle(g.GetNumUControlPoint(), ScaleMode.None, factory);
            newObj.SetNumUControlPoint(a2);

            // get orderV
            int a3 = this.Handle(g.GetOrderV(), ScaleMode.None, factory);
            newObj.SetOrderV(a3);

            // get closedV
            bool a4 = this.Handle(g.GetClosedV(), ScaleMode.None, factory);
            newObj.SetClosedV(a4);

            // get numVControlPoint
            int a5 = this.Handle(g.GetNumVControlPoint(), ScaleMode.None, factory);
            newObj.SetNumVControlPoint(a5);

            // Control points are added as a flat list in source order. The U and V counts above
            // say how that list is split into a grid.
            foreach (DPoint3d itemSet in g.ControlPoints())
                {
                newObj.AddControlPoint(this.Handle(itemSet, ScaleMode.Length, factory));
                }

            foreach (double itemSet in g.Weights())
                {
                double u0 = (double)itemSet;
                newObj.AddWeight(this.Handle(u0, ScaleMode.None, factory));
                }

            // The U and V knot vectors are copied in separate passes so that each keeps its own
            // order and length.
            foreach (double itemSet in g.KnotUs())
                {
                double u0 = (double)itemSet;
                newObj.AddKnotU(this.Handle(u0, ScaleMode.None, factory));
                }

            foreach (double itemSet in g.KnotVs())
                {
                double u0 = (double)itemSet;
                newObj.AddKnotV(this.Handle(u0, ScaleMode.None, factory));
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IIndexedMesh object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IIndexedMesh g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            IIndexedMeshConstruction newObj = factory.NewIndexedMesh();
            this.CopyExtendedData(g, newObj);

            // Coordinates are the only mesh data passed as Length. Indices, parameters, normals
            // and colors go through with None, so the index lists still point at the same
            // positions in the copied arrays.
            foreach (DPoint3d itemSet in g.Coords())
                {
                newObj.AddCoord(this.Handle(itemSet, ScaleMode.Length, factory));
                }

            foreach (int itemSet in g.CoordIndexs())
                {
                newObj.AddCoordIndex(this.Handle(itemSet, ScaleMode.None, factory));
                }

            foreach (DPoint2d itemSet in g.Params())
                {
                newObj.AddParam(this.Handle(itemSet, ScaleMode.None, factory));
                }

            foreach (int itemSet in g.ParamIndexs())
                {
                newObj.AddParamIndex(this.Handle(itemSet, ScaleMode.None, factory));
                }

            // Normals are direction vectors and are passed with None rather than Length.
            foreach (DVector3d itemSet in g.Normals())
                {
                newObj.AddNormal(this.Handle(itemSet, ScaleMode.None, factory));
                }

            foreach (int itemSet in g.NormalIndexs())
                {
                newObj.AddNormalIndex(this.Handle(itemSet, ScaleMode.None, factory));
                }

            // Colors are held as DVector3d but are not geometry, so they are passed with None and
            // never rescaled.
            foreach (DVector3d itemSet in g.Colors())
                {
                newObj.AddColor(this.Handle(itemSet, ScaleMode.None, factory));
                }

            foreach (int itemSet in g.ColorIndexs())
                {
                newObj.AddColorIndex(this.Handle(itemSet, ScaleMode.None, factory));
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IBlock object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IBlock g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            IPlacement a0;
            DPoint3d a1;
            DPoint3d a2;
            bool a3;
            // The placement and both corner points scale as Length; the bool is passed as None.
            g.GetBlock(out a0, out a1, out a2, out a3);
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            a1 = this.Handle(a1, ScaleMode.Length, factory);
            a2 = this.Handle(a2, ScaleMode.Length, factory);
            a3 = this.Handle(a3, ScaleMode.None, factory);
            IBlock newObj = factory.NewBlock(a0, a1, a2, a3);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        /// <summary>
        /// Copies ICircularCone object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ICircularCone g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            IPlacement a0;
            double a1;
            double a2;
            double a3;
            bool a4;
            g.GetCircularCone(out a0, out a1, out a2, out a3, out a4);
            // The placement and the three doubles scale as Length; the trailing bool is passed as
            // None.
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            a1 = this.Handle(a1, ScaleMode.Length, factory);
            a2 = this.Handle(a2, ScaleMode.Length, factory);
            a3 = this.Handle(a3, ScaleMode.Length, factory);
            a4 = this.Handle(a4, ScaleMode.None, factory);
            ICircularCone newObj = factory.NewCircularCone(a0, a1, a2, a3, a4);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        /// <summary>
        /// Copies ICircularCylinder object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ICircularCylinder g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            IPlacement a0;
            double a1;
            double a2;
            bool a3;
            g.GetCircularCylinder(out a0, out a1, out a2, out a3);
            // The placement and both doubles scale as Length; the bool is passed as None.
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            a1 = this.Handle(a1, ScaleMode.Length, factory);
            a2 = this.Handle(a2, ScaleMode.Length, factory);
            a3 = this.Handle(a3, ScaleMode.None, factory);
            ICircularCylinder newObj = factory.NewCircularCylinder(a0, a1, a2, a3);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        /// <summary>
        /// Copies ISolidBySweptSurface object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ISolidBySweptSurface g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ISolidBySweptSurfaceConstruction newObj = factory.NewSolidBySweptSurface();
            this.CopyExtendedData(g, newObj);

            // get base geometry
            ISurface a0 = base.Handle((IGeometry)g.GetBaseGeometry(), ScaleMode.Container, factory) as ISurface;
            newObj.SetBaseGeometry(a0);

            // get rail curve
            ICurve a1 = base.Handle((IGeometry)g.GetRailCurve(), ScaleMode.Container, factory) as ICurve;
            newObj.SetRailCurve(a1);

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies ISkewedCone object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ISkewedCone g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            IPlacement a0;
            DPoint3d a1;
            double a2;
            double a3;
            bool a4;
            g.GetSkewedCone(out a0, out a1, out a2, out a3, out a4);
            // The placement, the point and both doubles scale as Length; the bool is passed as
            // None.
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            a1 = this.Handle(a1, ScaleMode.Length, factory);
            a2 = this.Handle(a2, ScaleMode.Length, factory);
            a3 = this.Handle(a3, ScaleMode.Length, factory);
            a4 = this.Handle(a4, ScaleMode.None, factory);
            ISkewedCone newObj = factory.NewSkewedCone(a0, a1, a2, a3, a4);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        /// <summary>
        /// Copies ISphere object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ISphere g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            IPlacement a0;
            double a1;
            g.GetSphere(out a0, out a1);
            // The sphere radius scales as Length together with its placement.
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            a1 = this.Handle(a1, ScaleMode.Length, factory);
            ISphere newObj = factory.NewSphere(a0, a1);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        /// <summary>
        /// Copies ITorusPipe object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ITorusPipe g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            IPlacement a0;
            double a1;
            double a2;
            Angle a3;
            Angle a4;
            bool a5;
            g.GetTorusPipe(out a0, out a1, out a2, out a3, out a4, out a5);
            // Both radii scale as Length, both angles are passed with None, and the bool is passed
            // as None.
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            a1 = this.Handle(a1, ScaleMode.Length, factory);
            a2 = this.Handle(a2, ScaleMode.Length, factory);
            a3 = this.Handle(a3, ScaleMode.None, factory);
            a4 = this.Handle(a4, ScaleMode.None, factory);
            a5 = this.Handle(a5, ScaleMode.None, factory);
            ITorusPipe newObj = factory.NewTorusPipe(a0, a1, a2, a3, a4, a5);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        /// <summary>
        /// Copies IShelledSolid object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IShelledSolid g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            IShelledSolidConstruction newObj = factory.NewShelledSolid();
            this.CopyExtendedData(g, newObj);

            // get bounding surface
            ISurface a0 = base.Handle((IGeometry)g.GetBoundingSurface(), ScaleMode.Container, factory) as ISurface;
            newObj.SetBoundingSurface(a0);

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies ISharedGroupDef object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ISharedGroupDef g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ISharedGroupDefConstruction newObj = factory.NewSharedGroupDef();
            this.CopyExtendedData(g, newObj);

            // get name
            string a0 = this.Handle(g.GetName(), ScaleMode.None, factory);
            newObj.SetName(a0);

            // get geometry
            IGeometry a1 = base.Handle(g.GetGeometry(), ScaleMode.Container, factory);
            newObj.SetGeometry(a1);

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IGroup object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IGroup g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            IGroupConstruction newObj = factory.NewGroup();
            this.CopyExtendedData(g, newObj);

            // Members are added in source order, each deep-copied as a Container. A member whose
            // copy is null is still added.
            foreach (IGeometry itemSet in g.Members())
                {
                newObj.AddMember(base.Handle(itemSet, ScaleMode.Container, factory));
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies ICurveGroup object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ICurveGroup g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ICurveGroupConstruction newObj = factory.NewCurveGroup();
            this.CopyExtendedData(g, newObj);

            foreach (ICurve itemSet in g.Curves())
                {
                // A curve copy that is not an ICurve is added as null, which keeps the member
                // count equal to the source.
                newObj.AddCurve(base.Handle((IGeometry)itemSet, ScaleMode.Container, factory) as ICurve);
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IPointGroup object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IPointGroup g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            IPointGroupConstruction newObj = factory.NewPointGroup();
            this.CopyExtendedData(g, newObj);

            foreach (IPoint itemSet in g.Members())
                {
                // The points are cast to IPoint; any other result is added as null.
                newObj.AddMember(base.Handle((IGeometry)itemSet, ScaleMode.Container, factory) as IPoint);
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies ISurfaceGroup object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ISurfaceGroup g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ISurfaceGroupConstruction newObj = factory.NewSurfaceGroup();
            this.CopyExtendedData(g, newObj);

            foreach (ISurface itemSet in g.Surfaces())
                {
                // The surfaces are cast to ISurface; any other result is added as null.
                newObj.AddSurface(base.Handle((IGeometry)itemSet, ScaleMode.Container, factory) as ISurface);
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies ISolidGroup object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(ISolidGroup g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            ISolidGroupConstruction newObj = factory.NewSolidGroup();
            this.CopyExtendedData(g, newObj);

            foreach (ISolid itemSet in g.Solids())
                {
                // The solids are cast to ISolid; any other result is added as null.
                newObj.AddSolid(base.Handle((IGeometry)itemSet, ScaleMode.Container, factory) as ISolid);
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IOperation object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="parentDimension">Dimension from parent.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IOperation g, ScaleMode parentDimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            this.PushCopyState(parentDimension);

            IOperationConstruction newObj = factory.NewOperation();
            this.CopyExtendedData(g, newObj);

            // get name
            string a0 = this.Handle(g.GetName(), ScaleMode.None, factory);
            newObj.SetName(a0);

            foreach (IGeometry itemSet in g.Members())
                {
                newObj.AddMember(base.Handle(itemSet, ScaleMode.Container, factory));
                }

            this.PopCopyState();

            return newObj;
            }

        /// <summary>
        /// Copies IVector object.
        /// </summary>
        /// <param name="g">Object to copy.</param>
        /// <param name="dimension">Dimension of the object.</param>
        /// <param name="factory">Factory used for construction.</param>
        /// <returns>Object construct result.</returns>
        public override IGeometry Handle(IVector g, ScaleMode dimension, AbstractFactory factory)
            {
            if (null == g)
                {
                return null;
                }

            DPoint3d a0;
            DVector3d a1;
            g.GetVector(out a0, out a1);
            // The origin and the direction both scale as Length, so the vector's magnitude changes
            // with the scale.
            a0 = this.Handle(a0, ScaleMode.Length, factory);
            a1 = this.Handle(a1, ScaleMode.Length, factory);
            IVector newObj = factory.NewVector(a0, a1);
            this.CopyExtendedData(g, newObj);
            return newObj;
            }

        #endregion
        }
    }
