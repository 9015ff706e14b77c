using System.ComponentModel;
using Bentley.Collections;

namespace Bentley.Geometry.Common
{
    /**
    This is the interface for shelled solids that allows construction.
    @see IShelledSolid
    */
    public interface IShelledSolidConstruction : IShelledSolid, ISolid
    {
        /**
        Sets the bounding surface of the shelled solid.
        @param BoundingSurface the bounding surface.
        */
        bool SetBoundingSurface (ISurface BoundingSurface);
        /// <summary>
        /// Setting the bounding surface returns its own result. This call checks the construction
        /// as a whole once it is done.
        /// </summary>
        bool ValidateConstruction ();
    }

    /** Interface for single-line text and annotation. */
    public interface ISingleLineText : ISinglePoint
    {
        /**
        Get the defining geometry and attributes.
        */
        void GetSingleLineText(
            [Description("Center and orientation")] out IPlacement placement,
            [Description("text string.")] out string textString,
            [Description("Font Name")] out string fontName,
            [Description("character width.")] out double characterXSize,
            [Description("character height.")] out double characterYSize,
            [Description("Justification code..")] out int justification);
        }
    /** Interface for a skewed cone analytic geometry.
    @bsimethod
    */
    public interface ISkewedCone : IAnalyticSolid
        {
        /** Get defining geometry
        @bsimethod
        */
        void GetSkewedCone(
            [Description("Center and orientation")] out IPlacement placement,
            [Description("center at final cross section")] out DPoint3d centerB,
            [Description("radius in xy plane at origin.")] out double radiusA,
            [Description("radius parallel to xy plane at centerB")] out double radiusB,
            [Description("true for closed caps")] out bool bSolidFlag);
        }
    /**
    This is the interface for solids swept from a surface.
    @see ISolid
    */
    public interface ISolidBySweptSurface : ISolid
    {
        /**
        Gets the base geometry of the swept solid.
        @returns the base geometry of the swept solid.
        */
        ISurface GetBaseGeometry ();
        /**
        Gets the rail curve (a.k.a. profile curve) of the swept solid.
        @returns the rail curve of the swept solid.
        */
        ICurve GetRailCurve ();
    }
    /**
    This is the interface for solids swept from a surface that allows construction.
    @see ISolidBySweptSurface
    */
    public interface ISolidBySweptSurfaceConstruction : ISolidBySweptSurface
    {
        /// <summary>
        /// The base surface and the rail curve are set separately, in either order. Only
        /// ValidateConstruction judges whether the pair forms a solid.
        /// </summary>
        bool SetBaseGeometry (ISurface baseGeometry);
        bool SetRailCurve(ICurve railCurve);
        bool ValidateConstruction();
    }
    /** Interface for solid that is a collection of solids. */
    public interface ISolidGroup : IAggregate, ISolid
    {
        /** Get the number of solids in the group.*/
        int GetSolidCount ();
        /** Return enumerable for the solids in the group.*/
        System.Collections.Generic.IEnumerable<ISolid> Solids();
        }

    /** Interface for solid that is a collection of solids. */
    public interface ISolidGroupConstruction : ISolidGroup
    {
        /// <summary>
        /// Solids are added one at a time. The interface has no call to remove one, so
        /// GetSolidCount can only go up through this interface.
        /// </summary>
        bool AddSolid (ISolid solid);
        bool ValidateConstruction();
    }
    /**
    This is the interface for a sphere solid.
    @see ISphereConstruction
    @see ISphereConstraint
    */
    public interface ISphere : IAnalyticSolid
    {
        /**
        Finds the center, axes and radius of the sphere.
        @param placement a coordinate system whose origin is the center of the sphere
        and whose x, y and z axes are the radial directions of the sphere.
        @param  radius the radius of the sphere
        */
        void GetSphere
        (
        [Description("Center and orientation")] out IPlacement placement,
        [Description("Sphere radius.")] out double radius
        );
    }
    /**
    This is the abstract interface for spiral-form 3d curves.
    @see ISpiralConstruction
    @see ISpiralConstraint
    */
    public interface ISpiral : IPrimitiveCurve
        {
        /**
        Gets the type name for the spiral.
        @returns name of type
        */
        string GetSpiralType ();
        /**
        Returns the start point of the spiral.
        @returns the start point of this spiral.
        */
        DPoint3d GetStartPoint();
        /**
        Returns the start bearing of the spiral.
        @returns the start bearing of this spiral.
        */
        Angle GetStartBearing ();
        /**
        Returns the start curvature of the spiral.
        @returns the start curvature of this spiral.
        */
        double GetStartCurvature ();
        /**
        Returns the end point of the spiral.
        @returns the end point of this spiral.
        */
        DPoint3d GetEndPoint();
        /**
        Returns the end bearing of the spiral.
        @returns the end bearing of this spiral.
        */
        Angle GetEndBearing();
        /**
        Returns the end curvature of the spiral.
        @returns the end curvature of this spiral.
        */
        double GetEndCurvature();
        /**
        Returns the point string.
        @returns the linear representation of the spiral.
        */
        IGeometry GetGeometry ();
        }
    /**
    This is the interface for spiral-form 3d curves that allows construction.
    @see ISpiral
    @see ISpiralConstraint
    */
    public interface ISpiralConstruction : ISpiral
    {
        /// <summary>
        /// The type is a free-form string with no fixed list here, so an unknown name can only be
        /// rejected through the false return.
        /// </summary>
        bool SetSpiralType (string spiralType);
        bool SetStartPoint(DPoint3d startPoint);
        bool SetStartBearing (Angle startBearing);
        bool SetStartCurvature (double startCurvature);
        bool SetEndPoint(DPoint3d endPoint);
        bool SetEndBearing (Angle endBearing);
        bool SetEndCurvature (double endCurvature);
        /// <summary>
        /// The stored linear geometry is set apart from the start and end values above. Nothing
        /// here forces the two to agree until ValidateConstruction is called.
        /// </summary>
        bool SetGeometry (IGeometry geometry);
        bool ValidateConstruction ();
    }

    /**
    This service can be called by various algorithms,
    and makes an intermediate packet of points.  This packet can
    be used for linear, area, and volume queries.
    */
    public interface IStrokeCollector
    {
        /// <summary>
        /// The fraction goes with each point, so a collector can place points along the primitive
        /// without measuring distance itself.
        /// </summary>
        void AddPoint (DPoint3d xyz, double fraction);
        /// <summary>
        /// The tangent overloads carry more data for the same point. A single tangent suits a
        /// smooth point.
        /// </summary>
        void AddPoint(DPoint3d xyz, double fraction, DVector3d tangent);
        /// <summary>
        /// A corner can have different inbound and outbound directions, so this overload takes both
        /// tangents.
        /// </summary>
        void AddPoint(DPoint3d xyz, double fraction, DVector3d inboundTangent, DVector3d outboundTangent);
        /// <summary>
        /// Distance comes by its own call rather than with a point. A collector that does not ask
        /// for distances through NeedDistances may never receive it.
        /// </summary>
        void AddDistance (double distance);

        /// <summary>
        /// Each start call has a matching end call that takes the geometry. A collector can use the
        /// pair to group the points that arrive between them under one primitive.
        /// </summary>
        void AnnounceStartPrimitive (IGeometry g);
        void AnnounceEndPrimitive (IGeometry g);

        /// <summary>
        /// Chains have their own start and end calls, separate from primitives and loops. This lets
        /// a collector tell an open sequence apart from a closed one.
        /// </summary>
        void AnnounceStartChain(IGeometry g);
        void AnnounceEndChain(IGeometry g);

        /// <summary>
        /// A loop is bracketed the same way as a chain. Area or volume queries on the packet depend
        /// on knowing where a closed loop begins and ends.
        /// </summary>
        void AnnounceStartLoop (IGeometry g);
        void AnnounceEndLoop (IGeometry g);
        /// <summary>
        /// The collector, not the caller, owns these flags, and they are read-only here. A producer
        /// can check them before it fills in tangents or distances.
        /// </summary>
        bool NeedTangents { get; }
        bool NeedDistances { get; }
    }

    /** This interface defines the parameters that are used by stroking algorithms to determine 
    the density of points generated from a curve or surface.
    Strokes are sampling points evaluated on the curve or surface.

    @remarks The point density is normally to satisfy several
    different criteria.  They are not as logically independent as the names suggest.
    Here are some of the ideas:
    @list bullet Each density algorithm has a HARD minimum EdgesInFullConvexLoop.

        The curve stepping algorithms all start off dividing the
    primitive (e.g. a full circle) into a polygon with this number of edges.
    Setting surface stroke count to 1 results in linear results.
    @bullet The MinEdgesInSmoothInterval and MaxEdgesInSmoothInterval values
    are used by most, but (unfortunately) not all algorithms as a constraint
    on the final number of edges.  Hence the subsequent criteria are not
    guaranteed to be satisfied.
    @bullet MaxEdgeLength may be ignored.
    @bullet MaxChordError does not apply to all edges.
    @bullet MaxAngle applies only to some surfaces.
    @endlist
    @bsiclass
    */
    public interface IStrokeOptions
    {
        /** @return Minimum number of edges in a converted partial interval of a smooth surface.*/
        int MinEdgesInSmoothInterval { get; }
        /** @return Maxmimum number of edges in a converted partial interval of a smooth surface.*/
        int MaxEdgesInSmoothInterval { get; }
        /** @return Maxmimum distance by which the chord of an edge may differ from the surface within the length of the edge. */
        double MaxChordError { get; }
        /** @return Maxmimum angular change in direction across an edge. */
        Angle MaxAngle { get; }
        /** @return Maximum length of an edge. */
        double MaxEdgeLength { get; }
        }
    /**
    This is the interface for surfaces swept from a curve.
    @see ISurface
    */
    public interface ISurfaceBySweptCurve : ISurface
    {
        /**
        Gets the base geometry of the swept surface.
        @returns the base geometry of the swept surface.
        */
        ICurve GetBaseGeometry ();
        /**
        Gets the rail curve (a.k.a. profile curve) of the swept surface.
        @returns the rail curve of the swept surface.
        */
        ICurve GetRailCurve ();
    }
    /**
    This is the interface for surfaces swept from a curve that allows construction.
    @see ISurfaceBySweptCurve
    */
    public interface ISurfaceBySweptCurveConstruction : ISurfaceBySweptCurve
    {
        /// <summary>
        /// The curve-swept surface follows the same order as the swept solid: set base and rail,
        /// then validate.
        /// </summary>
        bool SetBaseGeometry (ICurve baseGeometry);
        bool SetRailCurve(ICurve railCurve);
        bool ValidateConstruction();
    }
    /** Interface for surface that is a collection of surfaces. */
    public interface ISurfaceGroup : IAggregate, ISurface
    {
        /** Get the number of surfaces in the group.*/
        int GetSurfaceCount ();
        /** Return enumerable for the surfaces in the group.*/
        System.Collections.Generic.IEnumerable<ISurface> Surfaces();
        }

    /** Interface for surface that is a collection of surfaces. */
    public interface ISurfaceGroupConstruction : ISurfaceGroup
    {
        /// <summary>
        /// Surfaces are added one at a time, with no call to remove one.
        /// </summary>
        bool AddSurface (ISurface surface);
        bool ValidateConstruction();
    }
    /**
    This is the interface for a surface patch, defined by a closed boundary.
    @see ISurfacePatchConstruction
    @see ISurfacePatchConstraint
    */
    public interface ISurfacePatch : ISurface
    {
        /**
        Returns the exterior boundary.
        */
        ICurveChain GetExteriorLoop ();
        /**
        Returns the number of hole loops.
        */
        int GetHoleLoopCount();
        /**
        Returns IEnumerable for the hole loops.
        */
        System.Collections.Generic.IEnumerable<ICurveChain> HoleLoops();
        }
    /**
    This is the interface for a surface patch, defined by a closed boundary, that allows construction.
    @see ISurfacePatch
    */
    public interface ISurfacePatchConstruction : ISurfacePatch
    {
        /**
        Sets the exterior loop of the patch.
        @param exteriorLoop the exterior loop.
        */
        bool SetExteriorLoop(ICurveChain exteriorLoop);
        /**
        Adds a hole loop to the patch.
        @param holeLoop the hole loop.
        */
        bool AddHoleLoop(ICurveChain holeLoop);
        /// <summary>
        /// The exterior loop and the hole loops are supplied separately. Any rule between them is
        /// left to this check.
        /// </summary>
        bool ValidateConstruction();
    }
    /**
    This is the interface for a pipe torus.
    @see ITorusPipeConstruction
    @see ITorusPipeConstraint
    */
    public interface ITorusPipe : IAnalyticSolid
    {
        /**
        Finds the parameters that were used in the construction of this torus.
        This returns the stored parameters from initial construction, NOT coordinates
        derived from other points.
        @param placement the coordinate system.
        @param radiusA the elbow radius.
        @param radiusB the pipe cross section radius.
        @param startAngle Start angle in XY plane.
        @param sweepAngle Sweep angle in XY plane.
        @param solidFlag true for closed caps.
        */
        void GetTorusPipe(
            [Description("Center and orientation")] out IPlacement placement,
            [Description("Elbow radius")] out double radiusA,
            [Description("Pipe radius")] out double radiusB,
            [Description("Start angle in xy plane")] out Angle startAngle,
            [Description("Sweep angle in xy plane")] out Angle sweepAngle,
            [Description("true for closed caps")] out bool bSolidFlag
                );
        }

    /**
    This is the interface for non-point geometry that has a location (e.g. text)
    and can be transformed by a general affine transform.
    This general interface does not define any properties -- just geometry.
    */
    public interface ITransformedGeometry : ISinglePoint
    {
        /** Get defining data for the class. */
        DTransform3d GetTransform ();
        /** Get defining data for the class. */
        IGeometry GetGeometry ();
    }
    /** Interface for non-point geometry that has a location (e.g. text)
    and can be transformed by a general affine transform.*/
    public interface  ITransformedGeometryConstruction : ITransformedGeometry
        {
        /** Set defining data for the class. */
        bool SetTransform(DTransform3d transform);
        /** Set defining data for the class. */
        bool SetGeometry(IGeometry geometry);
        /// <summary>
        /// The transform and the geometry are set independently and checked together here.
        /// </summary>
        bool ValidateConstruction();
        }
    /** Interface for transition spiral geometry that is tied as an interpolating structure known by in-house
    dgnspiral3d.cs from v7.13 of RoadRailBeta.  Direct constructors are deemed not useful outside those
    algorithms.  Hence this interface is read-only.
    @see Geometry
    @bsimethod
    */
    public interface ITransitionSpiral : IPrimitiveCurve
        {
        /** Get definining data.
        @bsimethod
        */
        string GetSpiralType ();
        /**
        Return the placement for the inverse compound spiral.

        Returns the placement for the inverse compound spiral which connects the *.../+++
        portion of the model curve points.  If no model curve is available, this is the
        placement created from points computed at the floating point ends of that compoundCurve.

        @param return the identical placement for which GetTransitionSpiralPointAndFractionAtLength3d
        evaluates local 3d points.
        @bsimethod
        */
        IPlacement GetPlacement ();


        /// <summary>
        /// Bearings and radii are read as separate values at each end. The stored geometry is
        /// returned apart from them by GetGeometry.
        /// </summary>
        Angle GetStartBearing ();
        double GetStartRadius ();
        Angle GetEndBearing ();
        double GetEndRadius ();
        /// <summary>
        /// The active start and end fractions pick out the part of the spiral that is in use.
        /// Nothing in this interface relates them to each other, so a caller should read both
        /// rather than assume an order between them.
        /// </summary>
        double GetActiveStartFraction ();
        double GetActiveEndFraction ();
        IGeometry GetGeometry ();
        }

    /** Interface for transition spiral geometry that is tied to in-house
    dgnspiral3d.cs from v7.13 of RoadRailBeta, that allows construction.
    @see Geometry
    @bsimethod
    */
    public interface ITransitionSpiralConstruction : ITransitionSpiral
        {
        /** Set definining data.
        @bsimethod
        */
        bool SetSpiralType (string spiralType);
        /// <summary>
        /// The placement set here is the frame for the local points of the spiral. Changing it
        /// moves the spiral without changing its other defining values.
        /// </summary>
        bool SetPlacement (IPlacement placement);

        bool SetStartBearing (Angle startBearing);
        bool SetStartRadius (double startRadius);
        bool SetEndBearing (Angle endBearing);
        bool SetEndRadius (double endRadius);
        /// <summary>
        /// The active fractions are set one at a time and each returns its own result. A pair that
        /// fits together is only judged as a whole by ValidateConstruction.
        /// </summary>
        bool SetActiveStartFraction (double activeStartFraction);
        bool SetActiveEndFraction (double activeEndFraction);
        bool SetGeometry (IGeometry geometry);
        /// <summary>
        /// Setters each report success on their own value. This call is the only member here that
        /// speaks for the whole set of values together, so call it after the last setter.
        /// </summary>
        bool ValidateConstruction ();
        }

    /**
    A vector, with two parts:
    a point to define the vector effective origin, and the
    vector data (applied with respect to the origin).
    */
    public interface IVector : ISinglePoint
    {
        /**
        Get defining data.  The reference point is
        the first point.  This is followed by the vecto payload.
        @param vector the vector
        @param xyz the reference point.
        */
        void GetVector(
            [Description("Reference point")] out DPoint3d xyz,
            [Description("Vector data")] out DVector3d vector
            );
    }


    /** Options for how loops define regions: by parity, or with the interior to the left.
    */
    public enum LoopType
        {
        /// <summary>
        /// The explicit values fix the integer behind each member. Casting an int gives 0 for
        /// Parity and 1 for InteriorToLeft, and any other int gives a value with no name here.
        /// </summary>
        Parity = 0,
        InteriorToLeft = 1
        }

    /** Options for algorithms about whether a point is INSIDE, ON, or OUTSIDE a polygon or region.
    */
    public enum InOnOut
        {
        /// <summary>
        /// Unknown is 0, the default value of the enum. A field that is never assigned reads as
        /// Unknown, not as In, On or Out.
        /// </summary>
        Unknown = 0,            //!< Unknown
        In  = 1,                //!< In
        On  = 2,                //!< On
        Out  = 3,               //!< Out
        }

    /** Options for scale modes.
    */
    public enum ScaleMode
        {
         /// <summary>
         /// None is 0, so a ScaleMode that is never assigned reads as None. The other values run 1
         /// to 5, and keeping those numbers keeps the meaning of any int cast to this enum.
         /// </summary>
         None = 0,              //!< None
         Container = 1,         //!< Container
         Parametric = 2,        //!< Parametric
         Length = 3,            //!< Length
         InverseLength = 4,     //!< InverseLength
         Length2 = 5            //!< Length2
        }
    }
