/*
 * Copies a geometry tree by walking it node by node and building a matching new tree through a
 * factory. Each typed Handle override reads one source node's data and runs every component
 * through an abstract per-value Handle tagged with a ScaleMode. It then feeds the results into a
 * new node made by the factory. Handlers that build through a construction object recurse into
 * nested geometry and wrap their work in PushCopyState and PopCopyState, using the mode their
 * parent passed in; handlers that build with one factory call do neither. Copy starts the walk
 * with the factory last given to SetFactory, and ExtendedDataCopy decides whether each node's
 * extended data is carried across.
 */
using System;
using System.Collections.Generic;
using Bentley.GeometryNET;
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
    {
/// <summary>
/// Abstract base for copiers. Subclasses supply the copy-state hooks and the per-value Handle
/// overloads, and this class supplies the structural walk for each geometry kind overridden below.
/// The three type arguments match the IGeometry result, the ScaleMode argument and the factory
/// argument that every override here takes. A subclass therefore controls what happens to each
/// number, point, vector, angle, name and placement, but not which values are visited or in what
/// order.
/// </summary>
public abstract class AbstractCopier :
    AbstractHandler<IGeometry, ScaleMode, Bentley.GeometryNET.Common.AbstractFactory>
    {

    #region Constructor
    /// <summary>
    /// Chooses what CopyExtendedData does. None leaves the new node's extended data as the factory
    /// created it. CopyReferences adds each key and value found on the source node to the new node.
    /// </summary>
    public enum ExtendedDataCopyMode {
                                        None,
                                        CopyReferences,
                                       }
    /// <summary>
    /// CopyExtendedData reads this property afresh for every node, so a change made while a walk is
    /// running affects only the nodes copied after that change.
    /// </summary>
    public  ExtendedDataCopyMode ExtendedDataCopy {get{return mExtendedDataCopy;} set{mExtendedDataCopy=value;}}
    /// <summary>
    /// Defaults to CopyReferences, so a newly made copier carries extended data across unless it is
    /// set to None first.
    /// </summary>
    private ExtendedDataCopyMode mExtendedDataCopy = ExtendedDataCopyMode.CopyReferences;

    /// <summary>
    /// Protected so only subclasses can be created. It leaves mFactory unset, and Copy passes
    /// mFactory straight into the walk where every construction-based handler calls a New method on
    /// it, so SetFactory is expected before the first Copy.
    /// </summary>
    protected AbstractCopier() {}

    /// <summary>
    /// Chooses the factory whose New methods create every node of the copy, since Copy threads this
    /// one instance down through each nested Handle call.
    /// </summary>
    public void SetFactory( Bentley.GeometryNET.Common.AbstractFactory factory)
       {
       // The argument is stored first and the stored field is then checked, so the fallback below
       // overwrites the null in place.
       mFactory = factory;
       if (null == mFactory)
         mFactory = Bentley.GeometryNET.Common.Factory.DefaultFactory;
       }

    //! Passing null factory causes Common.Factory.DefaultFactory to be used.
    protected Bentley.GeometryNET.Common.AbstractFactory mFactory;
    #endregion

    #region Copy Geometry
       /// <summary>
       /// Entry point for a whole-tree copy. It hands the root to the base class's IGeometry
       /// overload of Handle, with Container as the mode and the stored factory. The typed
       /// overrides below each build one node and call Handle again for nested geometry, so this
       /// one factory and the Container mode reach the first level, and each level chooses the mode
       /// for the next.
       /// </summary>
       public IGeometry Copy( IGeometry g)
          {
          return this.Handle( g, ScaleMode.Container, mFactory);
          }
        /// <summary>
        /// Called by each construction-based handler before it creates its new node, with the mode
        /// its own parent passed in. Calls nest like the tree. For a group holding a line string,
        /// the order is push(group's mode), push(Container), then the line string's points, pop,
        /// then pop.
        /// </summary>
        internal abstract void    PushCopyState( ScaleMode dimensionFromParent);
        /// <summary>
        /// Ends the state opened by the matching PushCopyState. Each construction-based handler
        /// calls it once, after every member of the new node is set and just before returning that
        /// node.
        /// </summary>
        internal abstract void    PopCopyState();
        /// <summary>
        /// Per-value hooks: every plain value read from a source node passes through one of these,
        /// and the returned value is what goes into the copy. For doubles, the handlers below pass
        /// Length for distance-like values in placed solids, arcs and text, InverseLength for
        /// spiral curvatures, and None for weights, knots and active fractions.
        /// </summary>
        internal abstract double  Handle(double a,                     ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory);
        /// <summary>
        /// Loop types appear only in parametric surface patches, always with None.
        /// </summary>
        internal abstract LoopType Handle(LoopType a,                 ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory);
        /// <summary>
        /// Transforms are handled whole, with Length, by shared group instances and transformed
        /// geometry.
        /// </summary>
        internal abstract DTransform3d Handle(DTransform3d T0 , ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory);
        /// <summary>
        /// Point calls in this class pass Length, whether the point is a mesh coordinate, a line
        /// string vertex, a curve end or a solid's defining point.
        /// </summary>
        internal abstract DPoint3d Handle(DPoint3d a,                  ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory);
        /// <summary>
        /// Vectors mostly go with Length: vector geometry, interpolating end vectors, extrusion and
        /// axis vectors, and the direction vectors of the Dgn solids. Mesh normals and colors,
        /// which are also DVector3d values, go with None.
        /// </summary>
        internal abstract DVector3d Handle(DVector3d a,                ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory);
        /// <summary>
        /// Two-dimensional points appear only as mesh parameters, always with None.
        /// </summary>
        internal abstract DPoint2d Handle(DPoint2d a,                  ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory);
        /// <summary>
        /// Flags such as reversed, closed and capped, and the trailing boolean of each solid,
        /// always go with None.
        /// </summary>
        internal abstract bool    Handle(bool a,                       ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory);
        /// <summary>
        /// Integers are orders, control point counts, codes, text values and mesh indices, and each
        /// call here passes None.
        /// </summary>
        internal abstract int     Handle(int a,                        ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory);
        /// <summary>
        /// Placements go with Length in every handler that reads one: text, arcs, disks and the
        /// placed solids.
        /// </summary>
        internal abstract IPlacement Handle(IPlacement placement,      ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory);
        /// <summary>
        /// Angles (arc sweeps, bearings, torus and sphere angles, sweep angles) always go with
        /// None.
        /// </summary>
        internal abstract Angle Handle(Angle a,                        ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory);
        /// <summary>
        /// Strings are names, group names, spiral types and text, always passed with None.
        /// </summary>
        internal abstract string Handle(string a,                      ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory);
    #endregion

      #region Optional Extended Data Copying
       /// <summary>
       /// Carries extended data from a source node to its copy. Construction-based handlers call it
       /// right after the factory creates the empty node, before any members are added. Single-call
       /// handlers call it right after the factory returns the finished node. It does nothing when
       /// either node is null, when the mode is None, or when either node does not implement
       /// IExtendable.
       /// </summary>
       internal void CopyExtendedData( IGeometry gOld, IGeometry gNew)
            {
            if (  (null == gOld) || (null == gNew)  )
              return;
            // Only CopyReferences does work. None, or any other value cast into the enum, returns
            // without touching the new node.
            if ( ExtendedDataCopyMode.CopyReferences == this.ExtendedDataCopy ) // copy reference
              {
              // Either node may lack extended data support; the as casts give null in that case,
              // and the copy is skipped without any error.
              var oldEx = gOld as Collections.IExtendable;
              var newEx = gNew as Collections.IExtendable;
              if ( null != oldEx && null != newEx )
                 {
                 var oldNVRemove = oldEx.ExtendedData;  // IReadAndRemoveNamedValues<TValue>
                 var newNVSetter = newEx.ExtendedDataValueSetter; // note that ExtendedDataValueSetter is only IAddAndSetNamedValues
                 // Each key and value is passed to Add as read from the source. Values are not run
                 // through this copier's Handle methods, so no ScaleMode applies to them, and a
                 // geometry stored as a value is not rebuilt. Entries are added in the source's
                 // enumeration order.
                 foreach ( KeyValuePair<String,object> KVP in oldNVRemove as IEnumerable<KeyValuePair<String,object>> )
                    newNVSetter.Add(KVP.Key, KVP.Value);
                 }
              }
            }
        #endregion

    #region Copy AbstractHandler Overrides

    /// <summary>
    /// Copies a point chain. Each point is a nested geometry node rather than a plain value, so
    /// each one goes through the full geometry Handle with Container and pushes its own copy state.
    /// Copied points are appended in source order. A copy that is not an ISinglePoint is added as
    /// null because of the as cast.
    /// </summary>
    public override IGeometry Handle( IPointChain g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.IPointChainConstruction construction = factory.NewPointChain();
            // The construction object is also the node that is returned, so copying extended data
            // onto it here puts the data on the result before any points are attached.
            CopyExtendedData(g, construction);
      foreach ( var o in g.Points())
          { construction.AddPoint(  this.Handle( o, ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ISinglePoint);}
      // The pop comes only after the last point, so every nested point handler runs inside this
      // chain's state.
      this.PopCopyState();
      return construction;
        }

    /// <summary>
    /// Copies a shared group instance: the group name goes with None and the transform with Length.
    /// The named group definition itself is not visited here; only its name passes through Handle,
    /// so whatever it refers to is resolved by name, not copied.
    /// </summary>
    public override IGeometry Handle( ISharedGroupInstance g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.ISharedGroupInstanceConstruction construction = factory.NewSharedGroupInstance();
            CopyExtendedData(g, construction);
            string vGetSharedGroupName   = this.Handle( g.GetSharedGroupName(), ScaleMode.None, factory);
            construction.SetSharedGroupName(vGetSharedGroupName);
            DTransform3d vGetTransform   = this.Handle( g.GetTransform(), ScaleMode.Length, factory);
            construction.SetTransform(vGetTransform);

      this.PopCopyState();
      return construction;
        }

    /// <summary>
    /// The transform (Length) is copied before the wrapped geometry (Container). A subclass
    /// therefore sees this node's transform before the nested node pushes its own state.
    /// </summary>
    public override IGeometry Handle( ITransformedGeometry g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.ITransformedGeometryConstruction construction = factory.NewTransformedGeometry();
            CopyExtendedData(g, construction);
            DTransform3d vGetTransform   = this.Handle( g.GetTransform(), ScaleMode.Length, factory);
            construction.SetTransform(vGetTransform);
            IGeometry vGetGeometry     = this.Handle( g.GetGeometry(), ScaleMode.Container, factory);
            construction.SetGeometry(vGetGeometry);

      this.PopCopyState();
      return construction;
        }

    /// <summary>
    /// Single-call handler: there is no push and no pop, and the incoming mode is not used, because
    /// each component gets its own mode. The point is read through an out parameter, handled with
    /// Length, and passed to NewCoordinate. Extended data then goes onto the finished node.
    /// </summary>
    public override IGeometry Handle( ICoordinate g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            DPoint3d vGetCoordinate;
        g.GetCoordinate(out vGetCoordinate);
        vGetCoordinate               = this.Handle( vGetCoordinate, ScaleMode.Length, factory);
            ICoordinate construction = factory.NewCoordinate(vGetCoordinate);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// All six values are read in one call and passed to NewSingleLineText in the same order. The
    /// placement and both doubles go with Length, while the two strings and the integer go with
    /// None.
    /// </summary>
    public override IGeometry Handle( ISingleLineText g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            IPlacement vGetSingleLineText0;
            string vGetSingleLineText1;
            string vGetSingleLineText2;
            Double vGetSingleLineText3;
            Double vGetSingleLineText4;
            int vGetSingleLineText5;
        g.GetSingleLineText(   out vGetSingleLineText0, out vGetSingleLineText1, out vGetSingleLineText2, out vGetSingleLineText3, out vGetSingleLineText4, out vGetSingleLineText5);
        vGetSingleLineText0          = this.Handle( vGetSingleLineText0, ScaleMode.Length, factory);
        vGetSingleLineText1          = this.Handle( vGetSingleLineText1, ScaleMode.None, factory);
        vGetSingleLineText2          = this.Handle( vGetSingleLineText2, ScaleMode.None, factory);
        vGetSingleLineText3          = this.Handle( vGetSingleLineText3, ScaleMode.Length, factory);
        vGetSingleLineText4          = this.Handle( vGetSingleLineText4, ScaleMode.Length, factory);
        vGetSingleLineText5          = this.Handle( vGetSingleLineText5, ScaleMode.None, factory);
            ISingleLineText construction = factory.NewSingleLineText(   vGetSingleLineText0, vGetSingleLineText1, vGetSingleLineText2, vGetSingleLineText3, vGetSingleLineText4, vGetSingleLineText5);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// Both the point and the vector go with Length, unlike mesh normals, which go with None.
    /// </summary>
    public override IGeometry Handle( IVector g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            DPoint3d vGetVector0;
            DVector3d vGetVector1;
        g.GetVector(   out vGetVector0, out vGetVector1);
        vGetVector0                  = this.Handle( vGetVector0, ScaleMode.Length, factory);
        vGetVector1                  = this.Handle( vGetVector1, ScaleMode.Length, factory);
            IVector construction = factory.NewVector(   vGetVector0, vGetVector1);
            CopyExtendedData(g, construction);
            return construction;
        }
      #endregion

    /// <summary>
    /// Copies the reversed flag, then walks the parent curve again as a nested node with Container.
    /// If that copy is not an ICurve, the as cast stores null as the new reference's parent.
    /// </summary>
    public override IGeometry Handle( ICurveReference g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.ICurveReferenceConstruction construction = factory.NewCurveReference();
            CopyExtendedData(g, construction);
            bool vGetReversed            = this.Handle( g.GetReversed(), ScaleMode.None, factory);
            construction.SetReversed(vGetReversed);
            ICurve vGetParentCurve     = this.Handle( g.GetParentCurve(), ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ICurve;
            construction.SetParentCurve(vGetParentCurve);

      this.PopCopyState();
      return construction;
      }

    /// <summary>
    /// Copies each primitive curve in source order. Each child pushes None as its mode, not the
    /// Container most other nested children receive. If a copy is not an IPrimitiveCurve, the as
    /// cast appends null in its place.
    /// </summary>
    public override IGeometry Handle( ICurveChain g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            var construction = factory.NewCurveChain();
            CopyExtendedData(g, construction);
      foreach ( IPrimitiveCurve o in g.Curves())
        {
        var item = this.Handle( o,  ScaleMode.None, factory) as Bentley.GeometryNET.Common.IPrimitiveCurve;
        construction.AddCurve( item);
        }
      this.PopCopyState();
      return construction;
      }

    /// <summary>
    /// Order and closure are set before any control points. Control points (Length), weights (None)
    /// and knots (None) are then each appended in source order, so each list keeps its length and
    /// its position-by-position match with the source. Example: an order-4 open curve with 5
    /// control points, 5 weights and 9 knots comes out with 5, 5 and 9 entries in the same order.
    /// </summary>
    public override IGeometry Handle( IBsplineCurve g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            var construction = factory.NewBsplineCurve();
            CopyExtendedData(g, construction);
            int vGetOrder                = this.Handle( g.GetOrder(), ScaleMode.None, factory);
            construction.SetOrder(vGetOrder);
            bool vGetClosed              = this.Handle( g.GetClosed(), ScaleMode.None, factory);
            construction.SetClosed(vGetClosed);

         foreach ( var o in g.ControlPoints())
             construction.AddControlPoint(  this.Handle( o, ScaleMode.Length, factory));
         foreach ( var o in g.Weights())
             construction.AddWeight(  this.Handle( (Double)o, ScaleMode.None, factory));
         foreach ( var o in g.Knots())
             construction.AddKnot(  this.Handle( (Double)o, ScaleMode.None, factory));

      this.PopCopyState();
      return construction;
      }

    /// <summary>
    /// The placement and the double go with Length and both angles with None. All four reach
    /// NewCircularArc in the order GetCircularArc returned them.
    /// </summary>
    public override IGeometry Handle( ICircularArc g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            IPlacement vGetCircularArc0;
            Double vGetCircularArc1;
            Angle vGetCircularArc2;
            Angle vGetCircularArc3;
        g.GetCircularArc(   out vGetCircularArc0, out vGetCircularArc1, out vGetCircularArc2, out vGetCircularArc3);
        vGetCircularArc0             = this.Handle( vGetCircularArc0, ScaleMode.Length, factory);
        vGetCircularArc1             = this.Handle( vGetCircularArc1, ScaleMode.Length, factory);
        vGetCircularArc2             = this.Handle( vGetCircularArc2, ScaleMode.None, factory);
        vGetCircularArc3             = this.Handle( vGetCircularArc3, ScaleMode.None, factory);
            ICircularArc construction = factory.NewCircularArc(   vGetCircularArc0, vGetCircularArc1, vGetCircularArc2, vGetCircularArc3);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// The spiral type goes first with None. Each end then gets its point (Length), bearing (None)
    /// and curvature (InverseLength), and the nested geometry comes last with Container. These two
    /// curvatures are the only values tagged InverseLength anywhere here; the transition spiral's
    /// radii go with Length instead.
    /// </summary>
    public override IGeometry Handle( ISpiral g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.ISpiralConstruction construction = factory.NewSpiral();
            CopyExtendedData(g, construction);
            string vGetSpiralType        = this.Handle( g.GetSpiralType(), ScaleMode.None, factory);
            construction.SetSpiralType(vGetSpiralType);
            DPoint3d vGetStartPoint      = this.Handle( g.GetStartPoint(), ScaleMode.Length, factory);
            construction.SetStartPoint(vGetStartPoint);
            Angle vGetStartBearing       = this.Handle( g.GetStartBearing(), ScaleMode.None, factory);
            construction.SetStartBearing(vGetStartBearing);
            double vGetStartCurvature    = this.Handle( g.GetStartCurvature(), ScaleMode.InverseLength, factory);
            construction.SetStartCurvature(vGetStartCurvature);
            DPoint3d vGetEndPoint        = this.Handle( g.GetEndPoint(), ScaleMode.Length, factory);
            construction.SetEndPoint(vGetEndPoint);
            Angle vGetEndBearing         = this.Handle( g.GetEndBearing(), ScaleMode.None, factory);
            construction.SetEndBearing(vGetEndBearing);
            double vGetEndCurvature      = this.Handle( g.GetEndCurvature(), ScaleMode.InverseLength, factory);
            construction.SetEndCurvature(vGetEndCurvature);
            IGeometry vGetGeometry       = this.Handle( g.GetGeometry(), ScaleMode.Container, factory);
            construction.SetGeometry(vGetGeometry);

      this.PopCopyState();
      return construction;
        }
    /// <summary>
    /// Spiral type, placement, bearings and radii are set in that order: the placement and both
    /// radii with Length, the bearings and both active fractions with None. The nested geometry
    /// with Container comes last, so it is copied after every scalar of this node is set.
    /// </summary>
    public override IGeometry Handle( ITransitionSpiral g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.ITransitionSpiralConstruction construction = factory.NewTransitionSpiral();
            CopyExtendedData(g, construction);
            string vGetSpiralType        = this.Handle( g.GetSpiralType(), ScaleMode.None, factory);
            construction.SetSpiralType(vGetSpiralType);
            IPlacement vGetPlacement     = this.Handle( g.GetPlacement(), ScaleMode.Length, factory);
            construction.SetPlacement(vGetPlacement);
            Angle vGetStartBearing       = this.Handle( g.GetStartBearing(), ScaleMode.None, factory);
            construction.SetStartBearing(vGetStartBearing);
            double vGetStartRadius       = this.Handle( g.GetStartRadius(), ScaleMode.Length, factory);
            construction.SetStartRadius(vGetStartRadius);
            Angle vGetEndBearing         = this.Handle( g.GetEndBearing(), ScaleMode.None, factory);
            construction.SetEndBearing(vGetEndBearing);
            double vGetEndRadius         = this.Handle( g.GetEndRadius(), ScaleMode.Length, factory);
            construction.SetEndRadius(vGetEndRadius);
            double vGetActiveStartFraction = this.Handle( g.GetActiveStartFraction(), ScaleMode.None, factory);
            construction.SetActiveStartFraction(vGetActiveStartFraction);
            double vGetActiveEndFraction = this.Handle( g.GetActiveEndFraction(), ScaleMode.None, factory);
            construction.SetActiveEndFraction(vGetActiveEndFraction);
            IGeometry vGetGeometry       = this.Handle( g.GetGeometry(), ScaleMode.Container, factory);
            construction.SetGeometry(vGetGeometry);

      this.PopCopyState();
      return construction;
        }
    /// <summary>
    /// Same steps as the curve reference handler, but the copied parent must be an IPrimitiveCurve,
    /// or the as cast stores null.
    /// </summary>
    public override IGeometry Handle( IPrimitiveCurveReference g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.IPrimitiveCurveReferenceConstruction construction = factory.NewPrimitiveCurveReference();
            CopyExtendedData(g, construction);
            bool vGetReversed            = this.Handle( g.GetReversed(), ScaleMode.None, factory);
            construction.SetReversed(vGetReversed);
            IPrimitiveCurve vGetParentCurve = this.Handle( g.GetParentCurve(), ScaleMode.Container, factory) as Bentley.GeometryNET.Common.IPrimitiveCurve;
            construction.SetParentCurve(vGetParentCurve);

      this.PopCopyState();
      return construction;
    }
    /// <summary>
    /// The placement and both doubles go with Length and the two angles with None, in the order
    /// GetEllipticArc returned them.
    /// </summary>
    public override IGeometry Handle( IEllipticArc g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            IPlacement vGetEllipticArc0;
            double vGetEllipticArc1;
            double vGetEllipticArc2;
            Angle vGetEllipticArc3;
            Angle vGetEllipticArc4;
        g.GetEllipticArc(   out vGetEllipticArc0, out vGetEllipticArc1, out vGetEllipticArc2, out vGetEllipticArc3, out vGetEllipticArc4);
        vGetEllipticArc0             = this.Handle( vGetEllipticArc0, ScaleMode.Length, factory);
        vGetEllipticArc1             = this.Handle( vGetEllipticArc1, ScaleMode.Length, factory);
        vGetEllipticArc2             = this.Handle( vGetEllipticArc2, ScaleMode.Length, factory);
        vGetEllipticArc3             = this.Handle( vGetEllipticArc3, ScaleMode.None, factory);
        vGetEllipticArc4             = this.Handle( vGetEllipticArc4, ScaleMode.None, factory);
            IEllipticArc construction = factory.NewEllipticArc(   vGetEllipticArc0, vGetEllipticArc1, vGetEllipticArc2, vGetEllipticArc3, vGetEllipticArc4);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// Both end points go with Length and reach NewLineSegment in their original order.
    /// </summary>
    public override IGeometry Handle( ILineSegment g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            DPoint3d vGetLineSegment0;
            DPoint3d vGetLineSegment1;
        g.GetLineSegment(   out vGetLineSegment0, out vGetLineSegment1);
        vGetLineSegment0             = this.Handle( vGetLineSegment0, ScaleMode.Length, factory);
        vGetLineSegment1             = this.Handle( vGetLineSegment1, ScaleMode.Length, factory);
            ILineSegment construction = factory.NewLineSegment(   vGetLineSegment0, vGetLineSegment1);
            CopyExtendedData(g, construction);
            return construction;
        }

    /// <summary>
    /// Each point goes straight through the point Handle with Length and is appended in source
    /// order. Unlike the point chain above, these points are plain values, so no per-point push
    /// happens.
    /// </summary>
    public override IGeometry Handle( ILineString g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            var construction = factory.NewLineString();
            CopyExtendedData(g, construction);
      foreach ( var o in g.Points())
          { construction.AddPoint(  this.Handle( o, ScaleMode.Length, factory)); }
      this.PopCopyState();
      return construction;
      }

    /// <summary>
    /// The end condition and knot codes (None) and the start and end vectors (Length) are set
    /// before any points. Points (Length) and knots (None) are then appended, each in source order.
    /// </summary>
    public override IGeometry Handle( IInterpolatingCurve g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.IInterpolatingCurveConstruction construction = factory.NewInterpolatingCurve();
            CopyExtendedData(g, construction);
            int vGetEndConditionCode     = this.Handle( g.GetEndConditionCode(), ScaleMode.None, factory);
            construction.SetEndConditionCode(vGetEndConditionCode);
            int vGetKnotCode             = this.Handle( g.GetKnotCode(), ScaleMode.None, factory);
            construction.SetKnotCode(vGetKnotCode);
            DVector3d vGetStartVector    = this.Handle( g.GetStartVector(), ScaleMode.Length, factory);
            construction.SetStartVector(vGetStartVector);
            DVector3d vGetEndVector      = this.Handle( g.GetEndVector(), ScaleMode.Length, factory);
            construction.SetEndVector(vGetEndVector);

         foreach ( var o in g.Points())
             construction.AddPoint(  this.Handle( o, ScaleMode.Length, factory));
         foreach ( var o in g.Knots())
             construction.AddKnot(  this.Handle( (Double)o, ScaleMode.None, factory));

      this.PopCopyState();
      return construction;
        }

    /// <summary>
    /// Copies each patch in order as a nested node. Each patch pushes None as its mode, and a copy
    /// that is not an ISurfacePatch is added as null.
    /// </summary>
    public override IGeometry Handle( IAdjacentSurfacePatches g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.IAdjacentSurfacePatchesConstruction construction = factory.NewAdjacentSurfacePatches();
            CopyExtendedData(g, construction);
      foreach ( ISurfacePatch o in g.Patchs())
        {
        var item = this.Handle( o,  ScaleMode.None, factory) as Bentley.GeometryNET.Common.ISurfacePatch;
        construction.AddPatch( item);
        }
      this.PopCopyState();
      return construction;
      }

    /// <summary>
    /// The loop type comes first, then the surface with Container, then each curve chain. The
    /// chains receive Parametric, the only use of that mode here, so each chain handler pushes
    /// Parametric and copies its own curves inside that state, while those curves push None.
    /// </summary>
    public override IGeometry Handle( IParametricSurfacePatch g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.IParametricSurfacePatchConstruction construction = factory.NewParametricSurfacePatch();
            CopyExtendedData(g, construction);
            LoopType vGetLoopType        = this.Handle( g.GetLoopType(), ScaleMode.None, factory);
            construction.SetLoopType(vGetLoopType);
            IParametricSurface vGetSurface = this.Handle( g.GetSurface(), ScaleMode.Container, factory) as Bentley.GeometryNET.Common.IParametricSurface;
            construction.SetSurface(vGetSurface);

      foreach ( ICurveChain o in g.CurveChains())
        {
        var item = this.Handle( o,  ScaleMode.Parametric, factory) as Bentley.GeometryNET.Common.ICurveChain;
        construction.AddCurveChain( item);
        }
      this.PopCopyState();
      return construction;
    }

    /// <summary>
    /// Same steps as the line string: points go through the point Handle with Length and are
    /// appended in source order, with no per-point push.
    /// </summary>
    public override IGeometry Handle( IPolygon g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            var construction = factory.NewPolygon();
            CopyExtendedData(g, construction);
      foreach ( var o in g.Points())
          { construction.AddPoint(  this.Handle( o, ScaleMode.Length, factory)); }
      this.PopCopyState();
      return construction;
      }

    /// <summary>
    /// The placement and the double both go with Length.
    /// </summary>
    public override IGeometry Handle( ICircularDisk g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            IPlacement vGetCircularDisk0;
            Double vGetCircularDisk1;
        g.GetCircularDisk(   out vGetCircularDisk0, out vGetCircularDisk1);
        vGetCircularDisk0            = this.Handle( vGetCircularDisk0, ScaleMode.Length, factory);
        vGetCircularDisk1            = this.Handle( vGetCircularDisk1, ScaleMode.Length, factory);
           ICircularDisk construction = factory.NewCircularDisk(   vGetCircularDisk0, vGetCircularDisk1);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// The placement and both doubles go with Length.
    /// </summary>
    public override IGeometry Handle( IEllipticDisk g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            IPlacement vGetEllipticDisk0;
            Double vGetEllipticDisk1;
            Double vGetEllipticDisk2;
        g.GetEllipticDisk(   out vGetEllipticDisk0, out vGetEllipticDisk1, out vGetEllipticDisk2);
        vGetEllipticDisk0            = this.Handle( vGetEllipticDisk0, ScaleMode.Length, factory);
        vGetEllipticDisk1            = this.Handle( vGetEllipticDisk1, ScaleMode.Length, factory);
        vGetEllipticDisk2            = this.Handle( vGetEllipticDisk2, ScaleMode.Length, factory);
            IEllipticDisk construction = factory.NewEllipticDisk(   vGetEllipticDisk0, vGetEllipticDisk1, vGetEllipticDisk2);
            CopyExtendedData(g, construction);
            return construction;
        }

    /// <summary>
    /// The base geometry is copied before the rail curve. Both are nested with Container, and both
    /// copies must be ICurve, or the as cast stores null.
    /// </summary>
    public override IGeometry Handle( ISurfaceBySweptCurve g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.ISurfaceBySweptCurveConstruction construction = factory.NewSurfaceBySweptCurve();
            CopyExtendedData(g, construction);
            ICurve vGetBaseGeometry    = this.Handle( g.GetBaseGeometry(), ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ICurve;
            construction.SetBaseGeometry(vGetBaseGeometry);
            ICurve vGetRailCurve       = this.Handle( g.GetRailCurve(), ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ICurve;
            construction.SetRailCurve(vGetRailCurve);

      this.PopCopyState();
      return construction;
        }
    /// <summary>
    /// Each section is copied in source order as a nested node, but pushes Length as its mode. The
    /// Dgn ruled sweep's contours use Container instead. A copy that is not an ISweepable is added
    /// as null.
    /// </summary>
    public override IGeometry Handle( ISurfaceByRuledSweep g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            var construction = factory.NewSurfaceByRuledSweep();
            CopyExtendedData(g, construction);
      foreach ( var o in g.Sections())
        {
        var item = this.Handle( o,  ScaleMode.Length, factory) as Bentley.GeometryNET.Common.ISweepable;
        construction.AddSection( item);
        }
      this.PopCopyState();
      return construction;
    }
    /// <summary>
    /// The exterior loop is copied first with Container, then each hole loop in order with None.
    /// Exterior and holes are therefore copied under different pushed modes, although both must
    /// come back as ICurveChain.
    /// </summary>
    public override IGeometry Handle( ISurfacePatch g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            var construction = factory.NewSurfacePatch();
            CopyExtendedData(g, construction);
            ICurveChain vGetExteriorLoop = this.Handle( g.GetExteriorLoop(), ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ICurveChain;
            construction.SetExteriorLoop(vGetExteriorLoop);

      foreach ( var o in g.HoleLoops())
        {
        var item = this.Handle( o,  ScaleMode.None, factory) as Bentley.GeometryNET.Common.ICurveChain;
        construction.AddHoleLoop( item);
        }
      this.PopCopyState();
      return construction;
    }

    /// <summary>
    /// All six header values (two orders, two closures and two control point counts) are set before
    /// any list is filled. Control points, weights and both knot lists then follow in source order.
    /// Example: a grid of 4 by 3 control points arrives as 12 points in the source's flat order, so
    /// the counts 4 and 3 set earlier still describe the copied list.
    /// </summary>
    public override IGeometry Handle( IBsplineSurface g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            var construction = factory.NewBsplineSurface();
            CopyExtendedData(g, construction);
            int vGetOrderU               = this.Handle( g.GetOrderU(), ScaleMode.None, factory);
            construction.SetOrderU(vGetOrderU);
            bool vGetClosedU             = this.Handle( g.GetClosedU(), ScaleMode.None, factory);
            construction.SetClosedU(vGetClosedU);
            int vGetNumUControlPoint     = this.Handle( g.GetNumUControlPoint(), ScaleMode.None, factory);
            construction.SetNumUControlPoint(vGetNumUControlPoint);
            int vGetOrderV               = this.Handle( g.GetOrderV(), ScaleMode.None, factory);
            construction.SetOrderV(vGetOrderV);
            bool vGetClosedV             = this.Handle( g.GetClosedV(), ScaleMode.None, factory);
            construction.SetClosedV(vGetClosedV);
            int vGetNumVControlPoint     = this.Handle( g.GetNumVControlPoint(), ScaleMode.None, factory);
            construction.SetNumVControlPoint(vGetNumVControlPoint);

         foreach ( var o in g.ControlPoints())
             construction.AddControlPoint(  this.Handle( o, ScaleMode.Length, factory));
         foreach ( var o in g.Weights())
             construction.AddWeight(  this.Handle( (Double)o, ScaleMode.None, factory));
         foreach ( var o in g.KnotUs())
             construction.AddKnotU(  this.Handle( (Double)o, ScaleMode.None, factory));
         foreach ( var o in g.KnotVs())
             construction.AddKnotV(  this.Handle( (Double)o, ScaleMode.None, factory));

      this.PopCopyState();
      return construction;
      }

    /// <summary>
    /// Copies eight lists in a fixed order: coordinates (Length), then coordinate indices,
    /// parameters, parameter indices, normals, normal indices, colors and color indices (all None).
    /// Each list keeps its source order and length. An index value of 2 in the copied coordinate
    /// indices therefore still names the third copied coordinate, as long as the index Handle
    /// returns it unchanged.
    /// </summary>
    public override IGeometry Handle( IIndexedMesh g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            var construction = factory.NewIndexedMesh();
            CopyExtendedData(g, construction);

      foreach ( DPoint3d o in g.Coords())
        {
        var item = this.Handle( o,  ScaleMode.Length, factory);
        construction.AddCoord( item);
        }

      foreach ( int o in g.CoordIndexs())
        {
        var item = this.Handle( o,  ScaleMode.None, factory);
        construction.AddCoordIndex( item);
        }

      foreach ( DPoint2d o in g.Params())
        {
        var item = this.Handle( o,  ScaleMode.None, factory);
        construction.AddParam( item);
        }

      foreach ( int o in g.ParamIndexs())
        {
        var item = this.Handle( o,  ScaleMode.None, factory);
        construction.AddParamIndex( item);
        }

      foreach ( DVector3d o in g.Normals())
        {
        var item = this.Handle( o,  ScaleMode.None, factory);
        construction.AddNormal( item);
        }

      foreach ( int o in g.NormalIndexs())
        {
        var item = this.Handle( o,  ScaleMode.None, factory);
        construction.AddNormalIndex( item);
        }

      foreach ( DVector3d o in g.Colors())
        {
        var item = this.Handle( o,  ScaleMode.None, factory);
        construction.AddColor( item);
        }

      foreach ( int o in g.ColorIndexs())
        {
        var item = this.Handle( o,  ScaleMode.None, factory);
        construction.AddColorIndex( item);
        }

      this.PopCopyState();
      return construction;
        }

    /// <summary>
    /// The boundary type code goes first with None. Each member is then copied in order as a nested
    /// node pushing None, and a copy that is not an IDgnCurveVectorMember is added as null.
    /// </summary>
    public override IGeometry Handle( IDgnCurveVector g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.IDgnCurveVectorConstruction construction = factory.NewDgnCurveVector();
            CopyExtendedData(g, construction);
            int vGetBoundaryType         = this.Handle( g.GetBoundaryType(), ScaleMode.None, factory);
            construction.SetBoundaryType(vGetBoundaryType);

      foreach ( IDgnCurveVectorMember o in g.Members())
        {
        var item = this.Handle( o,  ScaleMode.None, factory) as Bentley.GeometryNET.Common.IDgnCurveVectorMember;
        construction.AddMember( item);
        }
      this.PopCopyState();
      return construction;
      }
    /// <summary>
    /// The placement and both points go with Length and the flag with None, in the order GetBlock
    /// returned them.
    /// </summary>
    public override IGeometry Handle( IBlock g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            IPlacement vGetBlock0;
            DPoint3d vGetBlock1;
            DPoint3d vGetBlock2;
            Boolean vGetBlock3;
        g.GetBlock(   out vGetBlock0, out vGetBlock1, out vGetBlock2, out vGetBlock3);
        vGetBlock0                   = this.Handle( vGetBlock0, ScaleMode.Length, factory);
        vGetBlock1                   = this.Handle( vGetBlock1, ScaleMode.Length, factory);
        vGetBlock2                   = this.Handle( vGetBlock2, ScaleMode.Length, factory);
        vGetBlock3                   = this.Handle( vGetBlock3, ScaleMode.None, factory);
            IBlock construction = factory.NewBlock(   vGetBlock0, vGetBlock1, vGetBlock2, vGetBlock3);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// The placement and all three doubles go with Length and the flag with None.
    /// </summary>
    public override IGeometry Handle( ICircularCone g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            IPlacement vGetCircularCone0;
            Double vGetCircularCone1;
            Double vGetCircularCone2;
            Double vGetCircularCone3;
            Boolean vGetCircularCone4;
        g.GetCircularCone(   out vGetCircularCone0, out vGetCircularCone1, out vGetCircularCone2, out vGetCircularCone3, out vGetCircularCone4);
        vGetCircularCone0            = this.Handle( vGetCircularCone0, ScaleMode.Length, factory);
        vGetCircularCone1            = this.Handle( vGetCircularCone1, ScaleMode.Length, factory);
        vGetCircularCone2            = this.Handle( vGetCircularCone2, ScaleMode.Length, factory);
        vGetCircularCone3            = this.Handle( vGetCircularCone3, ScaleMode.Length, factory);
        vGetCircularCone4            = this.Handle( vGetCircularCone4, ScaleMode.None, factory);
            ICircularCone construction = factory.NewCircularCone(   vGetCircularCone0, vGetCircularCone1, vGetCircularCone2, vGetCircularCone3, vGetCircularCone4);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// The placement and both doubles go with Length and the flag with None.
    /// </summary>
    public override IGeometry Handle( ICircularCylinder g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            IPlacement vGetCircularCylinder0;
            Double vGetCircularCylinder1;
            Double vGetCircularCylinder2;
            Boolean vGetCircularCylinder3;
        g.GetCircularCylinder(   out vGetCircularCylinder0, out vGetCircularCylinder1, out vGetCircularCylinder2, out vGetCircularCylinder3);
        vGetCircularCylinder0        = this.Handle( vGetCircularCylinder0, ScaleMode.Length, factory);
        vGetCircularCylinder1        = this.Handle( vGetCircularCylinder1, ScaleMode.Length, factory);
        vGetCircularCylinder2        = this.Handle( vGetCircularCylinder2, ScaleMode.Length, factory);
        vGetCircularCylinder3        = this.Handle( vGetCircularCylinder3, ScaleMode.None, factory);
            ICircularCylinder construction = factory.NewCircularCylinder(   vGetCircularCylinder0, vGetCircularCylinder1, vGetCircularCylinder2, vGetCircularCylinder3);
            CopyExtendedData(g, construction);
            return construction;
        }

    /// <summary>
    /// The base must copy to an ISurface and the rail to an ICurve. Both are nested with Container,
    /// and the base is copied first.
    /// </summary>
    public override IGeometry Handle( ISolidBySweptSurface g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.ISolidBySweptSurfaceConstruction construction = factory.NewSolidBySweptSurface();
            CopyExtendedData(g, construction);
            ISurface vGetBaseGeometry  = this.Handle( g.GetBaseGeometry(), ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ISurface;
            construction.SetBaseGeometry(vGetBaseGeometry);
            ICurve vGetRailCurve       = this.Handle( g.GetRailCurve(), ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ICurve;
            construction.SetRailCurve(vGetRailCurve);

      this.PopCopyState();
      return construction;
        }
    /// <summary>
    /// Same steps as the surface ruled sweep: sections in source order, each pushing Length, each
    /// expected to copy to ISweepable.
    /// </summary>
    public override IGeometry Handle( ISolidByRuledSweep g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            var construction = factory.NewSolidByRuledSweep();
            CopyExtendedData(g, construction);
      foreach ( var o in g.Sections())
        {
        var item = this.Handle( o,  ScaleMode.Length, factory) as Bentley.GeometryNET.Common.ISweepable;
        construction.AddSection( item);
        }
      this.PopCopyState();
      return construction;
    }
    /// <summary>
    /// The placement, the point and both doubles go with Length and the flag with None.
    /// </summary>
    public override IGeometry Handle( ISkewedCone g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            IPlacement vGetSkewedCone0;
            DPoint3d vGetSkewedCone1;
            Double vGetSkewedCone2;
            Double vGetSkewedCone3;
            Boolean vGetSkewedCone4;
        g.GetSkewedCone(   out vGetSkewedCone0, out vGetSkewedCone1, out vGetSkewedCone2, out vGetSkewedCone3, out vGetSkewedCone4);
        vGetSkewedCone0              = this.Handle( vGetSkewedCone0, ScaleMode.Length, factory);
        vGetSkewedCone1              = this.Handle( vGetSkewedCone1, ScaleMode.Length, factory);
        vGetSkewedCone2              = this.Handle( vGetSkewedCone2, ScaleMode.Length, factory);
        vGetSkewedCone3              = this.Handle( vGetSkewedCone3, ScaleMode.Length, factory);
        vGetSkewedCone4              = this.Handle( vGetSkewedCone4, ScaleMode.None, factory);
            ISkewedCone construction = factory.NewSkewedCone(   vGetSkewedCone0, vGetSkewedCone1, vGetSkewedCone2, vGetSkewedCone3, vGetSkewedCone4);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// The placement and the double both go with Length.
    /// </summary>
    public override IGeometry Handle( ISphere g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            IPlacement vGetSphere0;
            Double vGetSphere1;
        g.GetSphere(   out vGetSphere0, out vGetSphere1);
        vGetSphere0                  = this.Handle( vGetSphere0, ScaleMode.Length, factory);
        vGetSphere1                  = this.Handle( vGetSphere1, ScaleMode.Length, factory);
            ISphere construction = factory.NewSphere(   vGetSphere0, vGetSphere1);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// The placement and both doubles go with Length; both angles and the flag go with None.
    /// </summary>
    public override IGeometry Handle( ITorusPipe g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            IPlacement vGetTorusPipe0;
            Double vGetTorusPipe1;
            Double vGetTorusPipe2;
            Angle vGetTorusPipe3;
            Angle vGetTorusPipe4;
            Boolean vGetTorusPipe5;
        g.GetTorusPipe(   out vGetTorusPipe0, out vGetTorusPipe1, out vGetTorusPipe2, out vGetTorusPipe3, out vGetTorusPipe4, out vGetTorusPipe5);
        vGetTorusPipe0               = this.Handle( vGetTorusPipe0, ScaleMode.Length, factory);
        vGetTorusPipe1               = this.Handle( vGetTorusPipe1, ScaleMode.Length, factory);
        vGetTorusPipe2               = this.Handle( vGetTorusPipe2, ScaleMode.Length, factory);
        vGetTorusPipe3               = this.Handle( vGetTorusPipe3, ScaleMode.None, factory);
        vGetTorusPipe4               = this.Handle( vGetTorusPipe4, ScaleMode.None, factory);
        vGetTorusPipe5               = this.Handle( vGetTorusPipe5, ScaleMode.None, factory);
            ITorusPipe construction = factory.NewTorusPipe(   vGetTorusPipe0, vGetTorusPipe1, vGetTorusPipe2, vGetTorusPipe3, vGetTorusPipe4, vGetTorusPipe5);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// Copies one nested surface with Container. If the copy is not an ISurface, the new solid's
    /// bounding surface is null.
    /// </summary>
    public override IGeometry Handle( IShelledSolid g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.IShelledSolidConstruction construction = factory.NewShelledSolid();
            CopyExtendedData(g, construction);
            ISurface vGetBoundingSurface = this.Handle( g.GetBoundingSurface(), ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ISurface;
            construction.SetBoundingSurface(vGetBoundingSurface);

      this.PopCopyState();
      return construction;
    }

    /// <summary>
    /// Nine values are read in one call: two points, two vectors and four doubles go with Length,
    /// and the flag with None. They reach NewDgnBox in the same order.
    /// </summary>
    public override IGeometry Handle( IDgnBox g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      DPoint3d vGetDgnBox0;
      DPoint3d vGetDgnBox1;
      DVector3d vGetDgnBox2;
      DVector3d vGetDgnBox3;
      Double vGetDgnBox4;
      Double vGetDgnBox5;
      Double vGetDgnBox6;
      Double vGetDgnBox7;
      Boolean vGetDgnBox8;
        g.GetDgnBox(   out vGetDgnBox0, out vGetDgnBox1, out vGetDgnBox2, out vGetDgnBox3, out vGetDgnBox4, out vGetDgnBox5, out vGetDgnBox6, out vGetDgnBox7, out vGetDgnBox8);
        vGetDgnBox0                  = this.Handle( vGetDgnBox0, ScaleMode.Length, factory);
        vGetDgnBox1                  = this.Handle( vGetDgnBox1, ScaleMode.Length, factory);
        vGetDgnBox2                  = this.Handle( vGetDgnBox2, ScaleMode.Length, factory);
        vGetDgnBox3                  = this.Handle( vGetDgnBox3, ScaleMode.Length, factory);
        vGetDgnBox4                  = this.Handle( vGetDgnBox4, ScaleMode.Length, factory);
        vGetDgnBox5                  = this.Handle( vGetDgnBox5, ScaleMode.Length, factory);
        vGetDgnBox6                  = this.Handle( vGetDgnBox6, ScaleMode.Length, factory);
        vGetDgnBox7                  = this.Handle( vGetDgnBox7, ScaleMode.Length, factory);
        vGetDgnBox8                  = this.Handle( vGetDgnBox8, ScaleMode.None, factory);
            IDgnBox construction = factory.NewDgnBox(   vGetDgnBox0, vGetDgnBox1, vGetDgnBox2, vGetDgnBox3, vGetDgnBox4, vGetDgnBox5, vGetDgnBox6, vGetDgnBox7, vGetDgnBox8);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// The point, both vectors and both doubles go with Length; both angles and the flag go with
    /// None.
    /// </summary>
    public override IGeometry Handle( IDgnSphere g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            DPoint3d vGetDgnSphere0;
            DVector3d vGetDgnSphere1;
            DVector3d vGetDgnSphere2;
            Double vGetDgnSphere3;
            Double vGetDgnSphere4;
            Angle vGetDgnSphere5;
            Angle vGetDgnSphere6;
            Boolean vGetDgnSphere7;
        g.GetDgnSphere(   out vGetDgnSphere0, out vGetDgnSphere1, out vGetDgnSphere2, out vGetDgnSphere3, out vGetDgnSphere4, out vGetDgnSphere5, out vGetDgnSphere6, out vGetDgnSphere7);
        vGetDgnSphere0               = this.Handle( vGetDgnSphere0, ScaleMode.Length, factory);
        vGetDgnSphere1               = this.Handle( vGetDgnSphere1, ScaleMode.Length, factory);
        vGetDgnSphere2               = this.Handle( vGetDgnSphere2, ScaleMode.Length, factory);
        vGetDgnSphere3               = this.Handle( vGetDgnSphere3, ScaleMode.Length, factory);
        vGetDgnSphere4               = this.Handle( vGetDgnSphere4, ScaleMode.Length, factory);
        vGetDgnSphere5               = this.Handle( vGetDgnSphere5, ScaleMode.None, factory);
        vGetDgnSphere6               = this.Handle( vGetDgnSphere6, ScaleMode.None, factory);
        vGetDgnSphere7               = this.Handle( vGetDgnSphere7, ScaleMode.None, factory);
            IDgnSphere construction = factory.NewDgnSphere(   vGetDgnSphere0, vGetDgnSphere1, vGetDgnSphere2, vGetDgnSphere3, vGetDgnSphere4, vGetDgnSphere5, vGetDgnSphere6, vGetDgnSphere7);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// Both points, both vectors and both doubles go with Length, and the flag with None.
    /// </summary>
    public override IGeometry Handle( IDgnCone g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            DPoint3d vGetDgnCone0;
            DPoint3d vGetDgnCone1;
            DVector3d vGetDgnCone2;
            DVector3d vGetDgnCone3;
            Double vGetDgnCone4;
            Double vGetDgnCone5;
            Boolean vGetDgnCone6;
        g.GetDgnCone(   out vGetDgnCone0, out vGetDgnCone1, out vGetDgnCone2, out vGetDgnCone3, out vGetDgnCone4, out vGetDgnCone5, out vGetDgnCone6);
        vGetDgnCone0                 = this.Handle( vGetDgnCone0, ScaleMode.Length, factory);
        vGetDgnCone1                 = this.Handle( vGetDgnCone1, ScaleMode.Length, factory);
        vGetDgnCone2                 = this.Handle( vGetDgnCone2, ScaleMode.Length, factory);
        vGetDgnCone3                 = this.Handle( vGetDgnCone3, ScaleMode.Length, factory);
        vGetDgnCone4                 = this.Handle( vGetDgnCone4, ScaleMode.Length, factory);
        vGetDgnCone5                 = this.Handle( vGetDgnCone5, ScaleMode.Length, factory);
        vGetDgnCone6                 = this.Handle( vGetDgnCone6, ScaleMode.None, factory);
            IDgnCone construction = factory.NewDgnCone(   vGetDgnCone0, vGetDgnCone1, vGetDgnCone2, vGetDgnCone3, vGetDgnCone4, vGetDgnCone5, vGetDgnCone6);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// The point, both vectors and both doubles go with Length; the angle and the flag go with
    /// None.
    /// </summary>
    public override IGeometry Handle( IDgnTorusPipe g, ScaleMode dimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
            DPoint3d vGetDgnTorusPipe0;
            DVector3d vGetDgnTorusPipe1;
            DVector3d vGetDgnTorusPipe2;
            Double vGetDgnTorusPipe3;
            Double vGetDgnTorusPipe4;
            Angle vGetDgnTorusPipe5;
            Boolean vGetDgnTorusPipe6;
        g.GetDgnTorusPipe(   out vGetDgnTorusPipe0, out vGetDgnTorusPipe1, out vGetDgnTorusPipe2, out vGetDgnTorusPipe3, out vGetDgnTorusPipe4, out vGetDgnTorusPipe5, out vGetDgnTorusPipe6);
        vGetDgnTorusPipe0            = this.Handle( vGetDgnTorusPipe0, ScaleMode.Length, factory);
        vGetDgnTorusPipe1            = this.Handle( vGetDgnTorusPipe1, ScaleMode.Length, factory);
        vGetDgnTorusPipe2            = this.Handle( vGetDgnTorusPipe2, ScaleMode.Length, factory);
        vGetDgnTorusPipe3            = this.Handle( vGetDgnTorusPipe3, ScaleMode.Length, factory);
        vGetDgnTorusPipe4            = this.Handle( vGetDgnTorusPipe4, ScaleMode.Length, factory);
        vGetDgnTorusPipe5            = this.Handle( vGetDgnTorusPipe5, ScaleMode.None, factory);
        vGetDgnTorusPipe6            = this.Handle( vGetDgnTorusPipe6, ScaleMode.None, factory);
            IDgnTorusPipe construction = factory.NewDgnTorusPipe(   vGetDgnTorusPipe0, vGetDgnTorusPipe1, vGetDgnTorusPipe2, vGetDgnTorusPipe3, vGetDgnTorusPipe4, vGetDgnTorusPipe5, vGetDgnTorusPipe6);
            CopyExtendedData(g, construction);
            return construction;
        }
    /// <summary>
    /// The extrusion vector (Length) and capped flag (None) are set before the base geometry is
    /// copied with Container. If the copied base is not an ISweepable, null is stored instead.
    /// </summary>
    public override IGeometry Handle( IDgnExtrusion g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.IDgnExtrusionConstruction construction = factory.NewDgnExtrusion();
            CopyExtendedData(g, construction);
            DVector3d vGetExtrusionVector = this.Handle( g.GetExtrusionVector(), ScaleMode.Length, factory);
            construction.SetExtrusionVector(vGetExtrusionVector);
            bool vGetCapped              = this.Handle( g.GetCapped(), ScaleMode.None, factory);
            construction.SetCapped(vGetCapped);
            ISweepable vGetBaseGeometry  = this.Handle( g.GetBaseGeometry(), ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ISweepable;
            construction.SetBaseGeometry(vGetBaseGeometry);

      this.PopCopyState();
      return construction;
        }
    /// <summary>
    /// The center and axis go with Length, and the sweep angle and capped flag with None. The base
    /// geometry is copied last with Container and must come back as an ISweepable.
    /// </summary>
    public override IGeometry Handle( IDgnRotationalSweep g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.IDgnRotationalSweepConstruction construction = factory.NewDgnRotationalSweep();
            CopyExtendedData(g, construction);
            DPoint3d vGetCenter          = this.Handle( g.GetCenter(), ScaleMode.Length, factory);
            construction.SetCenter(vGetCenter);
            DVector3d vGetAxis           = this.Handle( g.GetAxis(), ScaleMode.Length, factory);
            construction.SetAxis(vGetAxis);
            Angle vGetSweepAngle         = this.Handle( g.GetSweepAngle(), ScaleMode.None, factory);
            construction.SetSweepAngle(vGetSweepAngle);
            bool vGetCapped              = this.Handle( g.GetCapped(), ScaleMode.None, factory);
            construction.SetCapped(vGetCapped);
            ISweepable vGetBaseGeometry  = this.Handle( g.GetBaseGeometry(), ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ISweepable;
            construction.SetBaseGeometry(vGetBaseGeometry);

      this.PopCopyState();
      return construction;
        }
    /// <summary>
    /// The capped flag is set first. Each contour is then copied in source order with Container and
    /// added through an as cast to ISweepable.
    /// </summary>
    public override IGeometry Handle( IDgnRuledSweep g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.IDgnRuledSweepConstruction construction = factory.NewDgnRuledSweep();
            CopyExtendedData(g, construction);
            bool vGetCapped              = this.Handle( g.GetCapped(), ScaleMode.None, factory);
            construction.SetCapped(vGetCapped);

      foreach ( var o in g.Contours())
        {
        var item = this.Handle( o,  ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ISweepable;
        construction.AddContour( item);
        }
      this.PopCopyState();
      return construction;
    }
    /// <summary>
    /// The name goes with None, then the contained geometry with Container. This is the node a
    /// shared group instance refers to only by name.
    /// </summary>
    public override IGeometry Handle( ISharedGroupDef g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.ISharedGroupDefConstruction construction = factory.NewSharedGroupDef();
            CopyExtendedData(g, construction);
            string vGetName              = this.Handle( g.GetName(), ScaleMode.None, factory);
            construction.SetName(vGetName);
            IGeometry vGetGeometry       = this.Handle( g.GetGeometry(), ScaleMode.Container, factory);
            construction.SetGeometry(vGetGeometry);

      this.PopCopyState();
      return construction;
        }

    /// <summary>
    /// Each member is copied with Container and added without any cast, so whatever geometry the
    /// nested walk returns is accepted, including null.
    /// </summary>
    public override IGeometry Handle( IGroup g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            var construction = factory.NewGroup();
            CopyExtendedData(g, construction);
      foreach ( var o in g.Members())
          { construction.AddMember(  this.Handle( o, ScaleMode.Container, factory)); }
      this.PopCopyState();
      return construction;
      }
    /// <summary>
    /// Each curve is copied with Container in order; a copy that is not an ICurve is added as null.
    /// </summary>
    public override IGeometry Handle( ICurveGroup g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.ICurveGroupConstruction construction = factory.NewCurveGroup();
            CopyExtendedData(g, construction);
      foreach ( ICurve o in g.Curves())
        {
        var item = this.Handle( o,  ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ICurve;
        construction.AddCurve( item);
        }
      this.PopCopyState();
      return construction;
    }
    /// <summary>
    /// Each point member is copied with Container in order; a copy that is not an IPoint is added
    /// as null.
    /// </summary>
    public override IGeometry Handle( IPointGroup g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.IPointGroupConstruction construction = factory.NewPointGroup();
            CopyExtendedData(g, construction);

      foreach ( IPoint o in g.Members())
        {
        var item = this.Handle( o,  ScaleMode.Container, factory) as Bentley.GeometryNET.Common.IPoint;
        construction.AddMember( item);
        }
      this.PopCopyState();
      return construction;
    }
    /// <summary>
    /// Each surface is copied with Container in order; a copy that is not an ISurface is added as
    /// null.
    /// </summary>
    public override IGeometry Handle( ISurfaceGroup g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.ISurfaceGroupConstruction construction = factory.NewSurfaceGroup();
            CopyExtendedData(g, construction);
      foreach ( ISurface o in g.Surfaces())
        {
        var item = this.Handle( o,  ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ISurface;
        construction.AddSurface( item);
        }
      this.PopCopyState();
      return construction;
    }
    /// <summary>
    /// Each solid is copied with Container in order; a copy that is not an ISolid is added as null.
    /// </summary>
    public override IGeometry Handle( ISolidGroup g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.ISolidGroupConstruction construction = factory.NewSolidGroup();
            CopyExtendedData(g, construction);
      foreach ( ISolid o in g.Solids())
        {
        var item = this.Handle( o,  ScaleMode.Container, factory) as Bentley.GeometryNET.Common.ISolid;
        construction.AddSolid( item);
        }
      this.PopCopyState();
      return construction;
    }
    /// <summary>
    /// The name goes first with None. The members are then copied with Container in source order
    /// and added without a cast, as in the plain group handler.
    /// </summary>
    public override IGeometry Handle( IOperation g, ScaleMode parentDimension, Bentley.GeometryNET.Common.AbstractFactory factory) {
      if (null == g) {return null;}
      this.PushCopyState( parentDimension);
            Bentley.GeometryNET.Common.IOperationConstruction construction = factory.NewOperation();
            CopyExtendedData(g, construction);
            string vGetName              = this.Handle( g.GetName(), ScaleMode.None, factory);
            construction.SetName(vGetName);

      foreach ( var o in g.Members())
          { construction.AddMember(  this.Handle( o, ScaleMode.Container, factory)); }
      this.PopCopyState();
      return construction;
    }
  }

}
