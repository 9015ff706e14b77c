using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace Bentley.Geometry.Common
    {
    //! An axis-aligned parallelepiped.
    [Serializable]
    public class Block:NullGeometry, IBlock
        {
        /// <summary>
        /// The placement is held by reference, so a block shares it with whatever supplied it; the
        /// corners are DPoint3d values expressed in that placement's local frame.
        /// </summary>
        IPlacement mPlacement;
        DPoint3d   mCornerA;
        DPoint3d   mCornerB;
        bool mbSolidFlag;

        //----------------------
        // IBlock implementation
        //----------------------
        //! Constructor
        //! @param[in] placement origin and orientation
        //! @param[in] cornerA first corner in local coordinates
        //! @param[in] cornerB corner opposite cornerA, in local coordinates
        //! @param[in] bSolidFlag true for closed (solid) end caps
        public Block (
        [Description ("Origin and orientation")]
                IPlacement placement,
        [Description ("Corner points in local coordinates")]
                DPoint3d cornerA,
        [Description ("Opposite corner point in local coordinates")]
                DPoint3d cornerB,
        [Description ("true for closed ends")]
                bool bSolidFlag
        )
            {
            // Fields are stored exactly as given; no ordering of cornerA and cornerB is imposed,
            // so either corner may hold the smaller coordinates.
            mPlacement = placement;
            mCornerA   = cornerA;
            mCornerB   = cornerB;
            mbSolidFlag = bSolidFlag;
            }

        //! Query origin, orientation, edge lengths.
        //! @param[out] placement coordinate system in which the block is constructed
        //! @param[out] cornerA first corner in local coordinates
        //! @param[out] cornerB corner opposite cornerA, in local coordinates
        //! @param[out] bSolidFlag true for closed (solid) end caps
        public void GetBlock (
        [Description ("Origin and orientation")]
                    out IPlacement placement,
        [Description ("Corner points in local coordinates")]
                    out DPoint3d cornerA,
        [Description ("Opposite corner point in local coordinates")]
                    out DPoint3d cornerB,
        [Description ("true for closed ends")]
                    out bool bSolidFlag
        )
            {
            // Returns the same placement reference passed to the constructor, not a copy.
            placement = mPlacement;
            cornerA   = mCornerA;
            cornerB   = mCornerB;
            bSolidFlag = mbSolidFlag;
            }
        }

    //! IBlock proxy
    public class BlockProxy : GeometryProxy<IBlock>, IBlock
        {
        //! Constructor
        public BlockProxy (IBlock client)
            : base (client) {}
        //! Query origin, orientation, edge lengths.
        //! @param[out] placement coordinate system in which the block is constructed
        //! @param[out] cornerA first corner in local coordinates
        //! @param[out] cornerB corner opposite cornerA, in local coordinates
        //! @param[out] bSolidFlag true for closed (solid) end caps
        public void GetBlock (
        [Description ("Origin and orientation")]
                    out IPlacement placement,
        [Description ("Corner points in local coordinates")]
                    out DPoint3d cornerA,
        [Description ("Opposite corner point in local coordinates")]
                    out DPoint3d cornerB,
        [Description ("true for closed ends")]
                    out bool bSolidFlag
        )
            {
            // Every output comes straight from the wrapped client; the proxy keeps no state of its
            // own.
            Client.GetBlock (out placement, out cornerA, out cornerB, out bSolidFlag);
            }
        }


    //! A cone, truncated cone, or cylinder with round cross section.
    [Serializable]
    public class CircularCone:NullGeometry,ICircularCone
        {
        /// <summary>
        /// Height runs along the placement's local z axis; radiusA applies at z=0 and radiusB at
        /// z=height. For example, radiusA 2, radiusB 0 and height 5 describe a pointed cone 5 units
        /// tall.
        /// </summary>
        IPlacement mPlacement;
        double mHeight;
        double mRadiusA;
        double mRadiusB;
        bool mbSolidFlag;
        //! Constructor
        //! @param [in]  placement origin and orientation
        //! @param [in]  height height along z axis
        //! @param [in]  radiusA radius in plane z=0
        //! @param [in]  radiusB distance from axis to point in plane z=height, parallel to xy axes.
        //! @param [in]  bSolidFlag true for closed caps
        public CircularCone (
        [Description ("Center and orientation")]
                IPlacement placement,
        [Description ("height along z axis")]
                double height,
        [Description ("radius in xy plane at origin.")]
                double radiusA,
        [Description ("radius parallel to xy plane at opposite end")]
                double radiusB,
        [Description ("true for closed caps")]
                bool bSolidFlag
        )
            {
            // No check is made on the signs or zero values of height and radii; they are stored as
            // given.
            mPlacement = placement;
            mHeight  = height;
            mRadiusA = radiusA;
            mRadiusB = radiusB;
            mbSolidFlag = bSolidFlag;
            }
        //! @copydoc ICircularCone::GetCircularCone
        public void GetCircularCone (
        [Description ("Center and orientation")]
                    out IPlacement placement,
        [Description ("height along z axis")]
                    out double height,
        [Description ("radius in xy plane at origin.")]
                    out double radiusA,
        [Description ("radius parallel to xy plane at opposite end")]
                    out double radiusB,
        [Description ("true for closed caps")]
                    out bool bSolidFlag
        )
            {
            placement = mPlacement;
            height    = mHeight;
            radiusA   = mRadiusA;
            radiusB   = mRadiusB;
            bSolidFlag = mbSolidFlag;
            }
        }    
    //! ICircularCone proxy
    public class CircularConeProxy : GeometryProxy<ICircularCone>, ICircularCone
        {
        //! Constructor
        public CircularConeProxy (ICircularCone client)
            : base (client) { }
        //! @copydoc ICircularCone::GetCircularCone
        public void GetCircularCone (
        [Description ("Center and orientation")]
                    out IPlacement placement,
        [Description ("height along z axis")]
                    out double height,
        [Description ("radius in xy plane at origin.")]
                    out double radiusA,
        [Description ("radius parallel to xy plane at opposite end")]
                    out double radiusB,
        [Description ("true for closed caps")]
                    out bool bSolidFlag
        )
            {
            // Delegates fully to the client, so the results reflect the client's current state at
            // each call.
            Client.GetCircularCone (out placement, out height, out radiusA, out radiusB, out bSolidFlag);
            }
        }




    //! A right cylinder.
    [Serializable]
    public class CircularCylinder : NullGeometry, ICircularCylinder
        {
        /// <summary>
        /// The radius applies at both ends, so this carries the same shape as a CircularCone with
        /// radiusA equal to radiusB.
        /// </summary>
        IPlacement mPlacement;
        double mHeight;
        double mRadius;
        bool mbSolidFlag;
        //! Constructor
        //! @param[in]  placement center and orientation
        //! @param[in]  height height along z axis
        //! @param[in]  radius cylinder radius
        //! @param[in]  bSolidFlag true for closed caps
        public CircularCylinder (
        [Description ("Center and orientation")]
                IPlacement placement,
        [Description ("height along z axis")]
                double height,
        [Description ("radius in xy plane.")]
                double radius,
        [Description ("true for closed caps")]
                bool bSolidFlag
        )
            {
            // Values are stored unchecked, so zero or negative heights and radii pass through to
            // callers.
            mPlacement = placement;
            mHeight  = height;
            mRadius = radius;
            mbSolidFlag = bSolidFlag;
            }
        //! Query origin, orientation, height and radius.
        //! @param[out] placement frame in which the sweep cylinder is constructed.
        //! @param[out] height sweep distance along z axis
        //! @param[out] radius cylinder radius
        //! @param[out] bSolidFlag true for closed caps
        public void GetCircularCylinder (
        [Description ("Center and orientation")]
                    out IPlacement placement,
        [Description ("height along z axis")]
                    out double height,
        [Description ("radius in xy plane.")]
                    out double radius,
        [Description ("true for closed caps")]
                    out bool bSolidFlag
        )
            {
            placement = mPlacement;
            height    = mHeight;
            radius    = mRadius;
            bSolidFlag = mbSolidFlag;
            }
        }    
    //! ICircularCylinder proxy
    public class CircularCylinderProxy : GeometryProxy<ICircularCylinder>, ICircularCylinder
        {
        //! Constructor
        public CircularCylinderProxy (ICircularCylinder client)
            : base (client) { }
        //! @copydoc ICircularCylinder::GetCircularCylinder
        public void GetCircularCylinder (
        [Description ("Center and orientation")]
                    out IPlacement placement,
        [Description ("height along z axis")]
                    out double height,
        [Description ("radius in xy plane.")]
                    out double radius,
        [Description ("true for closed caps")]
                    out bool bSolidFlag
        )
            {
            // All outputs come from the client; the proxy adds no conversion.
            Client.GetCircularCylinder (out placement, out height, out radius, out bSolidFlag);
            }
        }




    //! A solid formed by sweeping a base surface along a rail curve.
    [Serializable]
    public class SolidBySweptSurface : NullGeometry, ISolidBySweptSurfaceConstruction
        {
        /// <summary>
        /// Both fields stay null until the matching setter is called, so the getters return null
        /// for a solid whose construction is incomplete.
        /// </summary>
        ISurface mBaseGeometry;
        ICurve mRailCurve;
        //! Constructor
        //! This starts a solid with nothing specified.   Call member functions to supply the required geometry
        //! (base and sweep).
        public SolidBySweptSurface ()
            {
            }
        /// @copydoc ISolidBySweptSurface::GetBaseGeometry
        public ISurface GetBaseGeometry ()
            {
            return mBaseGeometry;
            }
        /// @copydoc ISolidBySweptSurfaceConstruction::SetBaseGeometry
        public bool SetBaseGeometry (ISurface baseGeometry)
            {
            // The reference is stored, not copied; later changes made through the caller's object
            // show up in this solid.
            mBaseGeometry = baseGeometry;
            return true;
            }
        /// @copydoc ISolidBySweptSurface::GetRailCurve
        public ICurve GetRailCurve ()
            {
            return mRailCurve;
            }
        /// @copydoc ISolidBySweptSurfaceConstruction::SetRailCurve
        public bool SetRailCurve (ICurve railCurve)
            {
            // Stored by reference, as with the base geometry; passing null clears a previously set
            // rail curve.
            mRailCurve = railCurve;
            return true;
            }
        /// @copydoc NullGeometry::ValidateConstruction
        public bool ValidateConstruction ()
            {
            // Reports success whether or not the base geometry and rail curve have been supplied,
            // so callers cannot rely on it to detect missing parts.
            return true;
            }
        }

    //! A cone between two circular cross sections in parallel planes, with possibly skewed axis.
    [Serializable]
    public class SkewedCone:NullGeometry, ISkewedCone
        {
        /// <summary>
        /// centerB is in the placement's local coordinates. When its x and y are both zero the axis
        /// is upright and the shape matches a CircularCone of height centerB.z.
        /// </summary>
        IPlacement mPlacement;
        DPoint3d mCenterB;
        double mRadiusA;
        double mRadiusB;
        bool mbSolidFlag;
        //! Constructor
        //! @param [in] placement origin and orientation
        //! @param [in] centerB center of second (z=constant) surface
        //! @param [in]  radiusA radius in plane z=centerA.z
        //! @param [in]  radiusB distance from centerB to point in plane z=centerB.z, parallel to xy axes.
        //! @param [in]  bSolidFlag true for closed caps
        public SkewedCone (
        [Description ("Center and orientation")]
                IPlacement placement,
        [Description ("center at final cross section")]
                DPoint3d centerB,
        [Description ("radius in xy plane at origin.")]
                double radiusA,
        [Description ("radius parallel to xy plane at centerB")]
                double radiusB,
        [Description ("true for closed caps")]
                bool bSolidFlag
        )
            {
            // Values are stored as given, with no check that the two cross sections lie in
            // distinct planes.
            mPlacement = placement;
            mCenterB  = centerB;
            mRadiusA = radiusA;
            mRadiusB = radiusB;
            mbSolidFlag = bSolidFlag;
            }
        //! @copydoc ISkewedCone::GetSkewedCone
        public void GetSkewedCone (
        [Description ("Center and orientation")]
                    out IPlacement placement,
        [Description ("center at final cross section")]
                    out DPoint3d centerB,
        [Description ("radius in xy plane at origin.")]
                    out double radiusA,
        [Description ("radius parallel to xy plane at centerB")]
                    out double radiusB,
        [Description ("true for closed caps")]
                    out bool bSolidFlag
        )
            {
            placement = mPlacement;
            centerB     = mCenterB;
            radiusA    = mRadiusA;
            radiusB   = mRadiusB;
            bSolidFlag = mbSolidFlag;
            }
        }    
    //! ISkewedCone proxy
    public class SkewedConeProxy : GeometryProxy<ISkewedCone>, ISkewedCone
        {
        //! Constructor
        public SkewedConeProxy (ISkewedCone client)
            : base (client) { }
        //! @copydoc ISkewedCone::GetSkewedCone
        public void GetSkewedCone (
        [Description ("Center and orientation")]
                    out IPlacement placement,
        [Description ("center at final cross section")]
                    out DPoint3d centerB,
        [Description ("radius in xy plane at origin.")]
                    out double radiusA,
        [Description ("radius parallel to xy plane at centerB")]
                    out double radiusB,
        [Description ("true for closed caps")]
                    out bool bSolidFlag
        )
            {
            // Forwards directly to the wrapped skewed cone.
            Client.GetSkewedCone (out placement, out centerB, out radiusA, out radiusB, out bSolidFlag);
            }
        }



    //! A Sphere.
    [Serializable]
    public class Sphere : NullGeometry, ISphere
        {
        /// <summary>
        /// The center and orientation come only from the placement; the radius is the single size
        /// parameter.
        /// </summary>
        IPlacement mPlacement;
        double mRadius;
        //! Constructor
        //! @param [in] placement center and orientation
        //! @param [in] radius radius
        public Sphere (
        [Description ("Center and orientation")]
                IPlacement placement,
        [Description ("Sphere radius.")]
                double radius
        )
            {
            // The radius is stored without a sign or zero check.
            mPlacement = placement;
            mRadius = radius;
            }
        //! Query center, orientation, radius.
        //! @param[out] placement frame location and orientation
        //! @param[out] radius sphere radius.
        public void GetSphere (
        [Description ("Center and orientation")]
                    out IPlacement placement,
        [Description ("Sphere radius.")]
                    out double radius
        )
            {
            placement = mPlacement;
            radius = mRadius;
            }
        }    
    //! ISphere proxy
    public class SphereProxy : GeometryProxy<ISphere>, ISphere
        {
        //! Constructor
        public SphereProxy (ISphere client)
            : base (client) { }
        //! Query center, orientation, radius.
        //! @param[out] placement frame location and orientation
        //! @param[out] radius sphere radius.
        public void GetSphere (
        [Description ("Center and orientation")]
                    out IPlacement placement,
        [Description ("Sphere radius.")]
                    out double radius
        )
            {
            // Forwards to the client; the proxy holds no copy of the sphere.
            Client.GetSphere (out placement, out radius);
            }
        }





    //! A torus.
    [Serializable]
    public class TorusPipe : NullGeometry, ITorusPipe
        {
        /// <summary>
        /// radiusA is the elbow radius and radiusB the pipe radius. For example, radiusA 10 and
        /// radiusB 1 give a pipe of diameter 2 bent around a circle of radius 10.
        /// </summary>
        IPlacement mPlacement;
        double mRadiusA;
        double mRadiusB;
        /// <summary>
        /// The start and sweep angles are measured in the placement's xy plane; Angle values are
        /// kept as given, so a full ring or a reversed sweep is not prevented here.
        /// </summary>
        Angle mStartAngle;
        Angle mSweepAngle;
        bool mbSolidFlag;
        //! Constructor
        //! @param[in]  placement placement of arc
        //! @param[in]  radiusA elbow radius
        //! @param[in]  radiusB   pipe radius
        //! @param[in]  startAngle   angle of the start arc
        //! @param[in]  sweepAngle   sweep of the arc
        //! @param[in]  bSolidFlag true for closed caps
        public TorusPipe (
        [Description ("Center and orientation")]
                IPlacement placement,
        [Description ("Elbow radius")]
                double radiusA,
        [Description ("Pipe radius")]
                double radiusB,
        [Description ("Start angle in xy plane")]
                Angle startAngle,
        [Description ("Sweep angle in xy plane")]
                Angle sweepAngle,
        [Description ("true for closed caps")]
                bool bSolidFlag
        )
            {
            // No check that radiusB is smaller than radiusA is made; any values are stored.
            mPlacement = placement;
            mRadiusA   = radiusA;
            mRadiusB   = radiusB;
            mStartAngle = startAngle;
            mSweepAngle = sweepAngle;
            mbSolidFlag = bSolidFlag;
            }
        //! Query origin, radius, angles
        //! @param[out] placement placement of arc
        //! @param[out] radiusA elbow radius
        //! @param[out] radiusB   pipe radius
        //! @param[out] startAngle   angle of the start arc
        //! @param[out] sweepAngle   sweep of the arc
        //! @param[out] bSolidFlag true for closed caps
        public void GetTorusPipe (
        [Description ("Center and orientation")]
                    out IPlacement placement,
        [Description ("Elbow radius")]
                    out double radiusA,
        [Description ("Pipe radius")]
                    out double radiusB,
        [Description ("Start angle in xy plane")]
                    out Angle startAngle,
        [Description ("Sweep angle in xy plane")]
                    out Angle sweepAngle,
        [Description ("true for closed caps")]
                    out bool bSolidFlag
        )
            {
            placement = mPlacement;
            radiusA = mRadiusA;
            radiusB   = mRadiusB;
            startAngle = mStartAngle;
            sweepAngle = mSweepAngle;
            bSolidFlag = mbSolidFlag;
            }
        }    
    //! ITorusPipe proxy
    public class TorusPipeProxy : GeometryProxy<ITorusPipe>, ITorusPipe
        {
        //! Constructor
        public TorusPipeProxy (ITorusPipe client)
            : base (client) { }
        //! @copydoc ITorusPipe::GetTorusPipe
        public void GetTorusPipe (
        [Description ("Center and orientation")]
                    out IPlacement placement,
        [Description ("Elbow radius")]
                    out double radiusA,
        [Description ("Pipe radius")]
                    out double radiusB,
        [Description ("Start angle in xy plane")]
                    out Angle startAngle,
        [Description ("Sweep angle in xy plane")]
                    out Angle sweepAngle,
        [Description ("true for closed caps")]
                    out bool bSolidFlag
        )
            {
            // All six outputs come from the client in one call.
            Client.GetTorusPipe (out placement, out radiusA, out radiusB, out startAngle, out sweepAngle, out bSolidFlag);
            }
        }
//! A solid with single-surface boundary representation
    [Serializable]
    public class ShelledSolid : NullGeometry, IShelledSolidConstruction
        {
        /// <summary>
        /// Null until SetBoundingSurface is called; GetBoundingSurface returns null in that state.
        /// </summary>
        ISurface mBoundingSurface;

        //! Constructor
        //! This starts a solid with nothing specified.   Call member functions to supply the required geometry
        //! (bounding surface).
        public ShelledSolid ()
            {
            }

        /// @copydoc IShelledSolid::GetBoundingSurface
        public ISurface GetBoundingSurface ()
            {
            return mBoundingSurface;
            }

        /// @copydoc IShelledSolidConstruction::SetBoundingSurface
        public bool SetBoundingSurface (ISurface BoundingSurface)
            {
            // Stored by reference; null is accepted and clears any earlier surface.
            mBoundingSurface = BoundingSurface;
            return true;
            }
        /// @copydoc NullGeometry::ValidateConstruction
        public bool ValidateConstruction ()
            {
            // Returns true even when no bounding surface has been set.
            return true;
            }
        }    

    //! A shared group definition entity.
    [Serializable]
    public class SharedGroupDef : NullGeometry, ISharedGroupDefConstruction
        {
        /// <summary>
        /// Name and geometry both start as null and remain so until their setters run.
        /// </summary>
        string mName;     // definition name
        IGeometry mGeometry;    // the geometry
        //! Constructor
        //! This starts a definition with nothing specified.   Call member functions to supply the
        //! name and geometry.
        public SharedGroupDef ()
            {
            }
        /// @copydoc ISharedGroupDef::GetName
        public string GetName ()
            {
            return mName;
            }
        /// @copydoc ISharedGroupDefConstruction::SetName
        public bool SetName (string name)
            {
            // Any string is accepted, including null or empty; no uniqueness among definitions is
            // enforced here.
            mName = name;
            return true;
            }
        /// @copydoc ISharedGroupDef::GetGeometry
        public IGeometry GetGeometry ()
            {
            return mGeometry;
            }
        /// @copydoc ISharedGroupDefConstruction::SetGeometry
        public bool SetGeometry (IGeometry geometry)
            {
            // The geometry is held by reference, so the same object may be shared with other
            // holders.
            mGeometry = geometry;
            return true;
            }
        /// @copydoc NullGeometry::ValidateConstruction
        public bool ValidateConstruction ()
            {
            // Returns true regardless of whether a name or geometry has been supplied.
            return true;
            }
        }    

    //! A group.
    [Serializable]
    public class Group: NullGeometry, IGroupConstruction
        {
        /// <summary>
        /// The list stays null until the first AddMember, so a group that never receives a member
        /// holds no list; every reader below must test for null before touching it.
        /// </summary>
        List<IGeometry> mMember;
        //! Constructor
        //! This starts an empty group.   Call member functions to add members.
        public Group ()
            {
            }
        /// @copydoc IGroup::AddMember
        public bool AddMember (IGeometry member)
            {
            // The list is created lazily here; null members and duplicates are accepted and stored
            // as given, and insertion order is kept.
            if (mMember == null)
                mMember = new List<IGeometry> ();
            mMember.Add (member);
            return true;
            }
        /// @copydoc IGroup::GetMemberCount
        public int GetMemberCount ()
            {
            // Returns 0 for a group that has never had a member added, matching the empty sequence
            // from Members.
            if (mMember != null)
                return mMember.Count;
            return 0;
            }
        /// @copydoc IGroup::Members
        public IEnumerable<IGeometry> Members ()
            {
            // A group with no members yields an empty sequence rather than null, so callers can
            // always iterate the result.
            if (mMember != null)
                {
                // Members are yielded lazily from the live list; calling AddMember while a caller
                // is still iterating makes the List enumerator throw InvalidOperationException on
                // its next step.
                foreach (IGeometry g in mMember)
                    yield return g;
                }
            yield break;
            }
        /// @copydoc NullGeometry::ValidateConstruction
        public bool ValidateConstruction ()
            {
            return true;
            }
        }




    //! Group whose member geometry are all curves.
    [Serializable]
    public class CurveGroup : NullGeometry, ICurveGroupConstruction
        {
        /// <summary>
        /// Null until the first AddCurve; GetCurveCount and Curves treat null as an empty group.
        /// </summary>
        List<ICurve> mCurve;
        //! Constructor
        //! This starts an empty group.   Call member functions to add curves.
        public CurveGroup ()
            {
            }
        /// @copydoc ICurveGroup::AddCurve
        public bool AddCurve (ICurve curve)
            {
            // Null curves and repeated curves are appended unchanged, and order of addition is
            // preserved.
            if (mCurve == null)
                mCurve = new List<ICurve> ();
            mCurve.Add (curve);
            return true;
            }
        /// @copydoc ICurveGroup::GetCurveCount
        public int GetCurveCount ()
            {
            if (mCurve != null)
                return mCurve.Count;
            return 0;
            }
        /// @copydoc ICurveGroup::Curves
        public IEnumerable<ICurve> Curves ()
            {
            if (mCurve != null)
                {
                // Enumeration runs over the live list, so adding curves during iteration causes
                // the List enumerator to throw.
                foreach (ICurve g in mCurve)
                    yield return g;
                }
            yield break;
            }

        /// @copydoc NullGeometry::ValidateConstruction
        public bool ValidateConstruction ()
            {
            return true;
            }
        }    
    //! Group whose member geometry are all points.
    [Serializable]
    public class PointGroup : NullGeometry, IPointGroupConstruction
        {
        /// <summary>
        /// Null until the first AddMember; the count and enumeration below report an empty group in
        /// that state.
        /// </summary>
        List<IPoint> mMember;
        //! Constructor
        //! This starts an empty group.   Call member functions to add members.
        public PointGroup ()
            {
            }
        /// @copydoc IPointGroup::AddMember
        public bool AddMember (IPoint member)
            {
            // Any point, including null or one already present, is appended in call order.
            if (mMember == null)
                mMember = new List<IPoint> ();
            mMember.Add (member);
            return true;
            }
        /// @copydoc IPointGroup::GetMemberCount
        public int GetMemberCount ()
            {
            if (mMember != null)
                return mMember.Count;
            return 0;
            }
        /// @copydoc IPointGroup::Members
        public IEnumerable<IPoint> Members ()
            {
            if (mMember != null)
                {
                // Yields from the live list; adding members mid-iteration makes the enumerator
                // throw.
                foreach (IPoint g in mMember)
                    yield return g;
                }
            yield break;
            }
        /// @copydoc NullGeometry::ValidateConstruction
        public bool ValidateConstruction ()
            {
            return true;
            }
        }
    //! Manage a group of member surfaces as a list.
    [Serializable]
    public class SurfaceGroup : NullGeometry, ISurfaceGroupConstruction
        {
        /// <summary>
        /// Null until the first AddSurface; readers report zero surfaces and an empty sequence in
        /// that state.
        /// </summary>
        List<ISurface> mSurface;
        //! Constructor
        //! This starts an empty group.   Call member functions to add surfaces.
        public SurfaceGroup ()
            {
            }
        /// @copydoc ISurfaceGroup::AddSurface
        public bool AddSurface (ISurface surface)
            {
            // The list is created on first use; surfaces are appended as given, with no check for
            // null or duplicates.
            if (mSurface == null)
                mSurface = new List<ISurface> ();
            mSurface.Add (surface);
            return true;
            }
        /// @copydoc ISurfaceGroup::GetSurfaceCount
        public int GetSurfaceCount ()
            {
            if (mSurface != null)
                return mSurface.Count;
            return 0;
            }
        /// @copydoc ISurfaceGroup::Surfaces
        public IEnumerable<ISurface> Surfaces ()
            {
            if (mSurface != null)
                {
                // Enumeration reads the live list, so AddSurface during iteration makes the
                // enumerator throw.
                foreach (ISurface g in mSurface)
                    yield return g;
                }
            yield break;
            }
        /// @copydoc NullGeometry::ValidateConstruction
        public bool ValidateConstruction ()
            {
            return true;
            }
        }    
    }
