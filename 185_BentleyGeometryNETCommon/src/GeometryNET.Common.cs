/*
 * Holds the parameters of solid and curve-vector geometry as plain data, without validating or
 * computing anything. Some classes store the values passed to their constructor and return them
 * unchanged through a matching Get method whose out parameters follow the constructor's order. The
 * construction-style classes start empty and are filled through Set and Add calls, and every such
 * setter, adder and ValidateConstruction returns true. Each class's DispatchToDDHandler passes the
 * object to the handler cast to one interface, which fixes the DDHandle overload the compiler
 * binds. The Proxy classes wrap another object of the same interface, forward each Get call to it,
 * and dispatch themselves, so a handler reads values back through the proxy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Marked serializable, so runtime binary serialization writes the private fields by name,
    /// including the member list. Renaming or retyping a field changes the serialized shape, and
    /// every stored member object must also be serializable for that to succeed.
    /// </summary>
    [global::System.Serializable()]
    public class DgnCurveVector : NullGeometry, IDgnCurveVectorConstruction
        {
        /// <summary>
        /// Stored exactly as given to SetBoundaryType with no range check. It stays 0, the Int32
        /// default, until a value is set.
        /// </summary>
        private System.Int32 mBoundaryType;
        /// <summary>
        /// Null until the first AddMember call. GetMemberCount and Members both treat null as an
        /// empty collection, so callers never see the null.
        /// </summary>
        private System.Collections.Generic.List<IDgnCurveVectorMember> mMember;

        /// <summary>
        /// Leaves both fields at their defaults, boundary type 0 and no list, so a fresh instance
        /// reports zero members and yields nothing.
        /// </summary>
        public DgnCurveVector ()
            {
            }

        public System.Int32 GetBoundaryType ()
            {
            return mBoundaryType;
            }

        /// <summary>
        /// Overwrites any earlier value and reports success for every input, including negative or
        /// repeated values.
        /// </summary>
        public System.Boolean SetBoundaryType (System.Int32 boundaryType)
            {
            mBoundaryType = boundaryType;
            return true;
            }

        /// <summary>
        /// Creates the list on first use, then appends, so members keep insertion order. Null and
        /// duplicate references are stored as they are. Example: adding a, then b, then a again
        /// gives a count of 3, and Members yields a, b, a.
        /// </summary>
        public System.Boolean AddMember (IDgnCurveVectorMember member)
            {
            if (mMember == null)
                {
                mMember = new System.Collections.Generic.List<IDgnCurveVectorMember>();
                }

            mMember.Add (member);
            return true;
            }

        /// <summary>
        /// Returns 0 instead of throwing when nothing has been added, because in that state the
        /// list has not been created.
        /// </summary>
        public System.Int32 GetMemberCount ()
            {
            if (mMember != null)
                {
                return mMember.Count;
                }

            return 0;
            }

        /// <summary>
        /// An iterator, so its body runs only when the sequence is enumerated, not when Members is
        /// called. Members added between the call and the start of enumeration are included. An
        /// AddMember during a foreach over a non-null list changes the List and makes the next step
        /// of the enumeration throw InvalidOperationException.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IDgnCurveVectorMember> Members ()
            {
            if (mMember != null)
                {
                foreach (var aMember in mMember)
                    {
                    yield return aMember;
                    }
                }
            }

        /// <summary>
        /// Returns true without reading the boundary type or the members, so an instance with zero
        /// members also passes.
        /// </summary>
        public System.Boolean ValidateConstruction ()
            {
            return true;
            }

        /// <summary>
        /// The cast decides at compile time which DDHandle overload is bound. Changing or removing
        /// it can send this object to a different overload.
        /// </summary>
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((IDgnCurveVector)this);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// The placement is held through an interface, so for binary serialization of a Block to
    /// succeed, the object behind it must also be serializable.
    /// </summary>
    [global::System.Serializable()]
    public class Block : NullGeometry, IBlock
        {
        private IPlacement mPlacement;
        private Bentley.GeometryNET.DPoint3d mCornerA;
        private Bentley.GeometryNET.DPoint3d mCornerB;
        private System.Boolean mbSolidFlag;

        /// <summary>
        /// Stores the four arguments as given. It does not check that the corners differ or that
        /// placement is non-null.
        /// </summary>
        public Block (
            [Description ("Origin and orientation")]
            IPlacement placement,
            [Description ("Corner points in local coordinates")]
            Bentley.GeometryNET.DPoint3d cornerA,
            [Description ("Opposite corner point in local coordinates")]
            Bentley.GeometryNET.DPoint3d cornerB,
            [Description ("true for closed ends")]
            System.Boolean bSolidFlag
            )
            {
            mPlacement = placement;
            mCornerA = cornerA;
            mCornerB = cornerB;
            mbSolidFlag = bSolidFlag;
            }

        /// <summary>
        /// Reports the constructor's values unchanged. The out order matches the constructor, so
        /// the results can be passed straight into a new Block to rebuild one with the same values.
        /// </summary>
        public void GetBlock (
            [Description ("Origin and orientation")]
            out IPlacement placement,
            [Description ("Corner points in local coordinates")]
            out Bentley.GeometryNET.DPoint3d cornerA,
            [Description ("Opposite corner point in local coordinates")]
            out Bentley.GeometryNET.DPoint3d cornerB,
            [Description ("true for closed ends")]
            out System.Boolean bSolidFlag
            )
            {
            placement = mPlacement;
            cornerA = mCornerA;
            cornerB = mCornerB;
            bSolidFlag = mbSolidFlag;
            }

        /// <summary>
        /// Casting to IBlock makes the compiler bind the IBlock overload of DDHandle, and the
        /// handler receives this object through that interface.
        /// </summary>
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((IBlock)this);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Holds no geometry of its own. The wrapped IBlock goes to the base class, and each read is
    /// forwarded to it when made, so the proxy shows whatever the client reports at that moment.
    /// </summary>
    public class BlockProxy : GeometryProxy<IBlock>, IBlock
        {
        public BlockProxy (IBlock client) : base (client)
            {
            }

        /// <summary>
        /// Dispatches the proxy itself rather than the client, so a handler that calls GetBlock on
        /// what it receives goes back through this forwarding.
        /// </summary>
        public void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((IBlock)this);
            }

        public void GetBlock (
            [Description ("Origin and orientation")]
            out IPlacement placement,
            [Description ("Corner points in local coordinates")]
            out Bentley.GeometryNET.DPoint3d cornerA,
            [Description ("Opposite corner point in local coordinates")]
            out Bentley.GeometryNET.DPoint3d cornerB,
            [Description ("true for closed ends")]
            out System.Boolean bSolidFlag
            )
            {
            // Fills all four out parameters directly from the client's GetBlock. Nothing is cached
            // or altered here.
            Client.GetBlock (out placement, out cornerA, out cornerB, out bSolidFlag);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    [global::System.Serializable()]
    public class CircularCone : NullGeometry, ICircularCone
        {
        private IPlacement mPlacement;
        private System.Double mHeight;
        private System.Double mRadiusA;
        private System.Double mRadiusB;
        private System.Boolean mbSolidFlag;

        /// <summary>
        /// Takes a height and two radii with no sign or range checks. According to the
        /// descriptions, radiusA applies at the placement origin and radiusB at the opposite end,
        /// so swapping them changes which end gets which radius.
        /// </summary>
        public CircularCone (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("height along z axis")]
            System.Double height,
            [Description ("radius in xy plane at origin.")]
            System.Double radiusA,
            [Description ("radius parallel to xy plane at opposite end")]
            System.Double radiusB,
            [Description ("true for closed caps")]
            System.Boolean bSolidFlag
            )
            {
            mPlacement = placement;
            mHeight = height;
            mRadiusA = radiusA;
            mRadiusB = radiusB;
            mbSolidFlag = bSolidFlag;
            }

        /// <summary>
        /// Returns the stored values with height before both radii, in the same order the
        /// constructor takes them.
        /// </summary>
        public void GetCircularCone (
            [Description ("Center and orientation")]
            out IPlacement placement,
            [Description ("height along z axis")]
            out System.Double height,
            [Description ("radius in xy plane at origin.")]
            out System.Double radiusA,
            [Description ("radius parallel to xy plane at opposite end")]
            out System.Double radiusB,
            [Description ("true for closed caps")]
            out System.Boolean bSolidFlag
            )
            {
            placement = mPlacement;
            height = mHeight;
            radiusA = mRadiusA;
            radiusB = mRadiusB;
            bSolidFlag = mbSolidFlag;
            }

        /// <summary>
        /// The ICircularCone cast selects that DDHandle overload at compile time.
        /// </summary>
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((ICircularCone)this);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Follows the same forwarding pattern as BlockProxy, for ICircularCone.
    /// </summary>
    public class CircularConeProxy : GeometryProxy<ICircularCone>, ICircularCone
        {
        public CircularConeProxy (ICircularCone client) : base (client)
            {
            }

        /// <summary>
        /// Passes the proxy, not the client, so a handler's later GetCircularCone calls are
        /// forwarded through this object.
        /// </summary>
        public void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((ICircularCone)this);
            }

        public void GetCircularCone (
            [Description ("Center and orientation")]
            out IPlacement placement,
            [Description ("height along z axis")]
            out System.Double height,
            [Description ("radius in xy plane at origin.")]
            out System.Double radiusA,
            [Description ("radius parallel to xy plane at opposite end")]
            out System.Double radiusB,
            [Description ("true for closed caps")]
            out System.Boolean bSolidFlag
            )
            {
            // Each call asks the client again, so values are never stale relative to the client.
            Client.GetCircularCone (out placement, out height, out radiusA, out radiusB, out bSolidFlag);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    [global::System.Serializable()]
    public class CircularCylinder : NullGeometry, ICircularCylinder
        {
        private IPlacement mPlacement;
        private System.Double mHeight;
        private System.Double mRadius;
        private System.Boolean mbSolidFlag;

        /// <summary>
        /// Unlike CircularCone, it has one radius for the whole height. All four arguments are
        /// stored as given without checks.
        /// </summary>
        public CircularCylinder (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("height along z axis")]
            System.Double height,
            [Description ("radius in xy plane.")]
            System.Double radius,
            [Description ("true for closed caps")]
            System.Boolean bSolidFlag
            )
            {
            mPlacement = placement;
            mHeight = height;
            mRadius = radius;
            mbSolidFlag = bSolidFlag;
            }

        /// <summary>
        /// Out parameters follow the constructor's order: placement, height, radius, flag.
        /// </summary>
        public void GetCircularCylinder (
            [Description ("Center and orientation")]
            out IPlacement placement,
            [Description ("height along z axis")]
            out System.Double height,
            [Description ("radius in xy plane.")]
            out System.Double radius,
            [Description ("true for closed caps")]
            out System.Boolean bSolidFlag
            )
            {
            placement = mPlacement;
            height = mHeight;
            radius = mRadius;
            bSolidFlag = mbSolidFlag;
            }

        /// <summary>
        /// Casting to ICircularCylinder binds that DDHandle overload.
        /// </summary>
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((ICircularCylinder)this);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Wraps an ICircularCylinder and forwards reads to it, with the same behavior as the other
    /// proxies.
    /// </summary>
    public class CircularCylinderProxy : GeometryProxy<ICircularCylinder>, ICircularCylinder
        {
        public CircularCylinderProxy (ICircularCylinder client) : base (client)
            {
            }

        /// <summary>
        /// Dispatches itself, so the handler's reads pass through the proxy.
        /// </summary>
        public void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((ICircularCylinder)this);
            }

        public void GetCircularCylinder (
            [Description ("Center and orientation")]
            out IPlacement placement,
            [Description ("height along z axis")]
            out System.Double height,
            [Description ("radius in xy plane.")]
            out System.Double radius,
            [Description ("true for closed caps")]
            out System.Boolean bSolidFlag
            )
            {
            // Copies nothing locally. All four outputs come from the client on each call.
            Client.GetCircularCylinder (out placement, out height, out radius, out bSolidFlag);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Built empty and filled through SetBaseGeometry and SetRailCurve. Until each is set, its
    /// getter returns null rather than throwing.
    /// </summary>
    [global::System.Serializable()]
    public class SolidBySweptSurface : NullGeometry, ISolidBySweptSurfaceConstruction
        {
        private ISurface mBaseGeometry;
        private ICurve mRailCurve;

        public SolidBySweptSurface ()
            {
            }

        public ISurface GetBaseGeometry ()
            {
            return mBaseGeometry;
            }

        /// <summary>
        /// Replaces any earlier surface, and a null argument clears it. The two setters are
        /// independent and may be called in either order.
        /// </summary>
        public System.Boolean SetBaseGeometry (ISurface baseGeometry)
            {
            mBaseGeometry = baseGeometry;
            return true;
            }

        public ICurve GetRailCurve ()
            {
            return mRailCurve;
            }

        /// <summary>
        /// Replaces any earlier rail curve and returns true for every argument, including null.
        /// </summary>
        public System.Boolean SetRailCurve (ICurve railCurve)
            {
            mRailCurve = railCurve;
            return true;
            }

        /// <summary>
        /// Returns true even when neither the base geometry nor the rail curve has been set.
        /// </summary>
        public System.Boolean ValidateConstruction ()
            {
            return true;
            }

        /// <summary>
        /// Casts to ISolidBySweptSurface rather than to the construction interface the class
        /// declares, so the DDHandle overload for ISolidBySweptSurface is the one bound.
        /// </summary>
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((ISolidBySweptSurface)this);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    [global::System.Serializable()]
    public class SolidByRuledSweep : NullGeometry, ISolidByRuledSweepConstruction
        {
        /// <summary>
        /// Sections in the order they were added. The field is null until the first AddSection and
        /// is handled the same lazy way as DgnCurveVector's members.
        /// </summary>
        private System.Collections.Generic.List<ISweepable> mSection;

        public SolidByRuledSweep ()
            {
            }

        /// <summary>
        /// Creates the list on first use and appends. It accepts null and repeated sections, so two
        /// calls with the same section give a count of 2.
        /// </summary>
        public System.Boolean AddSection (ISweepable Section)
            {
            if (mSection == null)
                {
                mSection = new System.Collections.Generic.List<ISweepable>();
                }

            mSection.Add (Section);
            return true;
            }

        /// <summary>
        /// Returns 0 when no section has been added, because the list does not exist yet.
        /// </summary>
        public System.Int32 GetSectionCount ()
            {
            if (mSection != null)
                {
                return mSection.Count;
                }

            return 0;
            }

        /// <summary>
        /// Deferred like DgnCurveVector.Members. It yields sections first to last, and adding a
        /// section while enumerating a non-null list makes the enumeration throw.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ISweepable> Sections ()
            {
            if (mSection != null)
                {
                foreach (var aSection in mSection)
                    {
                    yield return aSection;
                    }
                }
            }

        /// <summary>
        /// Returns true regardless of how many sections exist, including none.
        /// </summary>
        public System.Boolean ValidateConstruction ()
            {
            return true;
            }

        /// <summary>
        /// The ISolidByRuledSweep cast fixes the DDHandle overload.
        /// </summary>
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((ISolidByRuledSweep)this);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    [global::System.Serializable()]
    public class SkewedCone : NullGeometry, ISkewedCone
        {
        private IPlacement mPlacement;
        private Bentley.GeometryNET.DPoint3d mCenterB;
        private System.Double mRadiusA;
        private System.Double mRadiusB;
        private System.Boolean mbSolidFlag;

        /// <summary>
        /// The far end is fixed by the point centerB rather than by a height along z, as in
        /// CircularCone. The descriptions allow that point to sit anywhere, and the constructor
        /// stores it without checking.
        /// </summary>
        public SkewedCone (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("center at final cross section")]
            Bentley.GeometryNET.DPoint3d centerB,
            [Description ("radius in xy plane at origin.")]
            System.Double radiusA,
            [Description ("radius parallel to xy plane at centerB")]
            System.Double radiusB,
            [Description ("true for closed caps")]
            System.Boolean bSolidFlag
            )
            {
            mPlacement = placement;
            mCenterB = centerB;
            mRadiusA = radiusA;
            mRadiusB = radiusB;
            mbSolidFlag = bSolidFlag;
            }

        /// <summary>
        /// Returns the stored values in constructor order, with centerB where CircularCone has
        /// height.
        /// </summary>
        public void GetSkewedCone (
            [Description ("Center and orientation")]
            out IPlacement placement,
            [Description ("center at final cross section")]
            out Bentley.GeometryNET.DPoint3d centerB,
            [Description ("radius in xy plane at origin.")]
            out System.Double radiusA,
            [Description ("radius parallel to xy plane at centerB")]
            out System.Double radiusB,
            [Description ("true for closed caps")]
            out System.Boolean bSolidFlag
            )
            {
            placement = mPlacement;
            centerB = mCenterB;
            radiusA = mRadiusA;
            radiusB = mRadiusB;
            bSolidFlag = mbSolidFlag;
            }

        /// <summary>
        /// Casting to ISkewedCone binds that DDHandle overload.
        /// </summary>
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((ISkewedCone)this);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Forwards ISkewedCone reads to the wrapped client.
    /// </summary>
    public class SkewedConeProxy : GeometryProxy<ISkewedCone>, ISkewedCone
        {
        public SkewedConeProxy (ISkewedCone client) : base (client)
            {
            }

        /// <summary>
        /// Passes the proxy itself, so handler reads go back through the forwarding below.
        /// </summary>
        public void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((ISkewedCone)this);
            }

        public void GetSkewedCone (
            [Description ("Center and orientation")]
            out IPlacement placement,
            [Description ("center at final cross section")]
            out Bentley.GeometryNET.DPoint3d centerB,
            [Description ("radius in xy plane at origin.")]
            out System.Double radiusA,
            [Description ("radius parallel to xy plane at centerB")]
            out System.Double radiusB,
            [Description ("true for closed caps")]
            out System.Boolean bSolidFlag
            )
            {
            // All five outputs come directly from the client on each call.
            Client.GetSkewedCone (out placement, out centerB, out radiusA, out radiusB, out bSolidFlag);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    [global::System.Serializable()]
    public class Sphere : NullGeometry, ISphere
        {
        private IPlacement mPlacement;
        private System.Double mRadius;

        /// <summary>
        /// Unlike the other placed solids here, it has no solid flag. Only the placement and the
        /// radius are stored, with no check that the radius is positive.
        /// </summary>
        public Sphere (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("Sphere radius.")]
            System.Double radius
            )
            {
            mPlacement = placement;
            mRadius = radius;
            }

        /// <summary>
        /// Returns the two stored values in constructor order.
        /// </summary>
        public void GetSphere (
            [Description ("Center and orientation")]
            out IPlacement placement,
            [Description ("Sphere radius.")]
            out System.Double radius
            )
            {
            placement = mPlacement;
            radius = mRadius;
            }

        /// <summary>
        /// The ISphere cast selects that DDHandle overload.
        /// </summary>
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((ISphere)this);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Forwards ISphere reads to the wrapped client.
    /// </summary>
    public class SphereProxy : GeometryProxy<ISphere>, ISphere
        {
        public SphereProxy (ISphere client) : base (client)
            {
            }

        /// <summary>
        /// Dispatches the proxy rather than the client.
        /// </summary>
        public void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((ISphere)this);
            }

        public void GetSphere (
            [Description ("Center and orientation")]
            out IPlacement placement,
            [Description ("Sphere radius.")]
            out System.Double radius
            )
            {
            // Both outputs come from the client on each call.
            Client.GetSphere (out placement, out radius);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    [global::System.Serializable()]
    public class TorusPipe : NullGeometry, ITorusPipe
        {
        private IPlacement mPlacement;
        private System.Double mRadiusA;
        private System.Double mRadiusB;
        private Bentley.GeometryNET.Angle mStartAngle;
        private Bentley.GeometryNET.Angle mSweepAngle;
        private System.Boolean mbSolidFlag;

        /// <summary>
        /// According to the descriptions, radiusA is the elbow radius and radiusB the pipe radius.
        /// Both angles are stored as the Angle values passed in, without normalizing, so a sweep
        /// given here comes back from GetTorusPipe exactly as given.
        /// </summary>
        public TorusPipe (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("Elbow radius")]
            System.Double radiusA,
            [Description ("Pipe radius")]
            System.Double radiusB,
            [Description ("Start angle in xy plane")]
            Bentley.GeometryNET.Angle startAngle,
            [Description ("Sweep angle in xy plane")]
            Bentley.GeometryNET.Angle sweepAngle,
            [Description ("true for closed caps")]
            System.Boolean bSolidFlag
            )
            {
            mPlacement = placement;
            mRadiusA = radiusA;
            mRadiusB = radiusB;
            mStartAngle = startAngle;
            mSweepAngle = sweepAngle;
            mbSolidFlag = bSolidFlag;
            }

        /// <summary>
        /// Out parameters follow the constructor's order: the two radii come before the start and
        /// sweep angles.
        /// </summary>
        public void GetTorusPipe (
            [Description ("Center and orientation")]
            out IPlacement placement,
            [Description ("Elbow radius")]
            out System.Double radiusA,
            [Description ("Pipe radius")]
            out System.Double radiusB,
            [Description ("Start angle in xy plane")]
            out Bentley.GeometryNET.Angle startAngle,
            [Description ("Sweep angle in xy plane")]
            out Bentley.GeometryNET.Angle sweepAngle,
            [Description ("true for closed caps")]
            out System.Boolean bSolidFlag
            )
            {
            placement = mPlacement;
            radiusA = mRadiusA;
            radiusB = mRadiusB;
            startAngle = mStartAngle;
            sweepAngle = mSweepAngle;
            bSolidFlag = mbSolidFlag;
            }

        /// <summary>
        /// Casting to ITorusPipe binds that DDHandle overload.
        /// </summary>
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((ITorusPipe)this);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Forwards ITorusPipe reads to the wrapped client.
    /// </summary>
    public class TorusPipeProxy : GeometryProxy<ITorusPipe>, ITorusPipe
        {
        public TorusPipeProxy (ITorusPipe client) : base (client)
            {
            }

        /// <summary>
        /// Passes the proxy, so the handler reads values through it.
        /// </summary>
        public void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((ITorusPipe)this);
            }

        public void GetTorusPipe (
            [Description ("Center and orientation")]
            out IPlacement placement,
            [Description ("Elbow radius")]
            out System.Double radiusA,
            [Description ("Pipe radius")]
            out System.Double radiusB,
            [Description ("Start angle in xy plane")]
            out Bentley.GeometryNET.Angle startAngle,
            [Description ("Sweep angle in xy plane")]
            out Bentley.GeometryNET.Angle sweepAngle,
            [Description ("true for closed caps")]
            out System.Boolean bSolidFlag
            )
            {
            // All six outputs are taken from the client on each call, with no local copy.
            Client.GetTorusPipe (out placement, out radiusA, out radiusB, out startAngle, out sweepAngle, out bSolidFlag);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    [global::System.Serializable()]
    public class ShelledSolid : NullGeometry, IShelledSolidConstruction
        {
        /// <summary>
        /// Null until SetBoundingSurface is called, and GetBoundingSurface returns that null.
        /// </summary>
        private ISurface mBoundingSurface;

        public ShelledSolid ()
            {
            }

        public ISurface GetBoundingSurface ()
            {
            return mBoundingSurface;
            }

        /// <summary>
        /// Overwrites the surface and returns true for every argument, including null.
        /// </summary>
        public System.Boolean SetBoundingSurface (ISurface BoundingSurface)
            {
            mBoundingSurface = BoundingSurface;
            return true;
            }

        /// <summary>
        /// Returns true whether or not a bounding surface has been set.
        /// </summary>
        public System.Boolean ValidateConstruction ()
            {
            return true;
            }

        /// <summary>
        /// The IShelledSolid cast selects that DDHandle overload.
        /// </summary>
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((IShelledSolid)this);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    [global::System.Serializable()]
    public class DgnBox : NullGeometry, IDgnBox
        {
        /// <summary>
        /// It has no IPlacement. The base and top rectangles each have their own origin and sizes,
        /// while vectorX and vectorY give one edge-direction pair that both share.
        /// </summary>
        private Bentley.GeometryNET.DPoint3d mBaseOrigin;
        private Bentley.GeometryNET.DPoint3d mTopOrigin;
        private Bentley.GeometryNET.DVector3d mVectorX;
        private Bentley.GeometryNET.DVector3d mVectorY;
        private System.Double mBaseX;
        private System.Double mBaseY;
        private System.Double mTopX;
        private System.Double mTopY;
        private System.Boolean mCapped;

        /// <summary>
        /// Stores all nine values as passed. Nothing normalizes vectorX or vectorY or checks that
        /// they are independent, and base and top sizes may differ. Example: baseX 2, baseY 2, topX
        /// 1, topY 1 keeps all four numbers, and GetDgnBox returns the same four.
        /// </summary>
        public DgnBox (
            [Description ("origin of base rectangle")]
            Bentley.GeometryNET.DPoint3d baseOrigin,
            [Description ("origin of top rectangle")]
            Bentley.GeometryNET.DPoint3d topOrigin,
            [Description ("direction of rectangle X edge")]
            Bentley.GeometryNET.DVector3d vectorX,
            [Description ("direction of rectangle Y edge")]
            Bentley.GeometryNET.DVector3d vectorY,
            [Description ("x size at base")]
            System.Double baseX,
            [Description ("y size at base")]
            System.Double baseY,
            [Description ("x size at top")]
            System.Double topX,
            [Description ("y size at top")]
            System.Double topY,
            [Description ("true for closed ends")]
            System.Boolean capped
            )
            {
            mBaseOrigin = baseOrigin;
            mTopOrigin = topOrigin;
            mVectorX = vectorX;
            mVectorY = vectorY;
            mBaseX = baseX;
            mBaseY = baseY;
            mTopX = topX;
            mTopY = topY;
            mCapped = capped;
            }

        /// <summary>
        /// Returns the nine values in the constructor's order, so a DgnBox can be rebuilt from the
        /// outputs.
        /// </summary>
        public void GetDgnBox (
            [Description ("origin of base rectangle")]
            out Bentley.GeometryNET.DPoint3d baseOrigin,
            [Description ("origin of top rectangle")]
            out Bentley.GeometryNET.DPoint3d topOrigin,
            [Description ("direction of rectangle X edge")]
            out Bentley.GeometryNET.DVector3d vectorX,
            [Description ("direction of rectangle Y edge")]
            out Bentley.GeometryNET.DVector3d vectorY,
            [Description ("x size at base")]
            out System.Double baseX,
            [Description ("y size at base")]
            out System.Double baseY,
            [Description ("x size at top")]
            out System.Double topX,
            [Description ("y size at top")]
            out System.Double topY,
            [Description ("true for closed ends")]
            out System.Boolean capped
            )
            {
            baseOrigin = mBaseOrigin;
            topOrigin = mTopOrigin;
            vectorX = mVectorX;
            vectorY = mVectorY;
            baseX = mBaseX;
            baseY = mBaseY;
            topX = mTopX;
            topY = mTopY;
            capped = mCapped;
            }

        /// <summary>
        /// Casting to IDgnBox binds that DDHandle overload.
        /// </summary>
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((IDgnBox)this);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Forwards IDgnBox reads to the wrapped client.
    /// </summary>
    public class DgnBoxProxy : GeometryProxy<IDgnBox>, IDgnBox
        {
        public DgnBoxProxy (IDgnBox client) : base (client)
            {
            }

        /// <summary>
        /// Dispatches the proxy itself, so a handler's GetDgnBox call is forwarded.
        /// </summary>
        public void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((IDgnBox)this);
            }

        public void GetDgnBox (
            [Description ("origin of base rectangle")]
            out Bentley.GeometryNET.DPoint3d baseOrigin,
            [Description ("origin of top rectangle")]
            out Bentley.GeometryNET.DPoint3d topOrigin,
            [Description ("direction of rectangle X edge")]
            out Bentley.GeometryNET.DVector3d vectorX,
            [Description ("direction of rectangle Y edge")]
            out Bentley.GeometryNET.DVector3d vectorY,
            [Description ("x size at base")]
            out System.Double baseX,
            [Description ("y size at base")]
            out System.Double baseY,
            [Description ("x size at top")]
            out System.Double topX,
            [Description ("y size at top")]
            out System.Double topY,
            [Description ("true for closed ends")]
            out System.Boolean capped
            )
            {
            // All nine outputs come from the client on each call.
            Client.GetDgnBox (out baseOrigin, out topOrigin, out vectorX, out vectorY, out baseX, out baseY, out topX, out topY, out capped);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    [global::System.Serializable()]
    public class DgnSphere : NullGeometry, IDgnSphere
        {
        private Bentley.GeometryNET.DPoint3d mCenter;
        private Bentley.GeometryNET.DVector3d mVectorX;
        private Bentley.GeometryNET.DVector3d mVectorZ;
        /// <summary>
        /// The equator and polar radii are stored separately, so they can differ, and no relation
        /// between them is enforced.
        /// </summary>
        private System.Double mRadiusXY;
        private System.Double mRadiusZ;
        private Bentley.GeometryNET.Angle mStartLatitude;
        private Bentley.GeometryNET.Angle mLatitudeSweep;
        private System.Boolean mCapped;

        /// <summary>
        /// Stores the center, two direction vectors, two radii, two latitude angles and the capped
        /// flag as given. The latitudes are not clamped or normalized, and the vectors are not
        /// checked.
        /// </summary>
        public DgnSphere (
            [Description ("sphere center")]
            Bentley.GeometryNET.DPoint3d center,
            [Description ("vector to equator")]
            Bentley.GeometryNET.DVector3d vectorX,
            [Description ("vector to north pole")]
            Bentley.GeometryNET.DVector3d vectorZ,
            [Description ("equator radius")]
            System.Double radiusXY,
            [Description ("polar radius")]
            System.Double radiusZ,
            [Description ("latitude for start cut plane")]
            Bentley.GeometryNET.Angle startLatitude,
            [Description ("latitude sweep to end cut plane")]
            Bentley.GeometryNET.Angle latitudeSweep,
            [Description ("true for closed ends")]
            System.Boolean capped
            )
            {
            mCenter = center;
            mVectorX = vectorX;
            mVectorZ = vectorZ;
            mRadiusXY = radiusXY;
            mRadiusZ = radiusZ;
            mStartLatitude = startLatitude;
            mLatitudeSweep = latitudeSweep;
            mCapped = capped;
            }

        /// <summary>
        /// Returns the eight stored values in constructor order.
        /// </summary>
        public void GetDgnSphere (
            [Description ("sphere center")]
            out Bentley.GeometryNET.DPoint3d center,
            [Description ("vector to equator")]
            out Bentley.GeometryNET.DVector3d vectorX,
            [Description ("vector to north pole")]
            out Bentley.GeometryNET.DVector3d vectorZ,
            [Description ("equator radius")]
            out System.Double radiusXY,
            [Description ("polar radius")]
            out System.Double radiusZ,
            [Description ("latitude for start cut plane")]
            out Bentley.GeometryNET.Angle startLatitude,
            [Description ("latitude sweep to end cut plane")]
            out Bentley.GeometryNET.Angle latitudeSweep,
            [Description ("true for closed ends")]
            out System.Boolean capped
            )
            {
            center = mCenter;
            vectorX = mVectorX;
            vectorZ = mVectorZ;
            radiusXY = mRadiusXY;
            radiusZ = mRadiusZ;
            startLatitude = mStartLatitude;
            latitudeSweep = mLatitudeSweep;
            capped = mCapped;
            }

        /// <summary>
        /// The IDgnSphere cast selects that DDHandle overload.
        /// </summary>
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((IDgnSphere)this);
            }
        }
    }

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Forwards IDgnSphere reads to the wrapped client.
    /// </summary>
    public class DgnSphereProxy : GeometryProxy<IDgnSphere>, IDgnSphere
        {
        public DgnSphereProxy (IDgnSphere client) : base (client)
            {
            }

        /// <summary>
        /// Passes the proxy, not the client, to the handler.
        /// </summary>
        public void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((IDgnSphere)this);
            }

        public void GetDgnSphere (
            [Description ("sphere center")]
            out Bentley.GeometryNET.DPoint3d center,
            [Description ("vector to equator")]
            out Bentley.GeometryNET.DVector3d vectorX,
            [Description ("vector to north pole")]
            out Bentley.GeometryNET.DVector3d vectorZ,
            [Description ("equator radius")]
            out System.Double radiusXY,
            [Description ("polar radius")]
            out System.Double radiusZ,
            [Description ("latitude for start cut plane")]
            out Bentley.GeometryNET.Angle startLatitude,
            [Description ("latitude sweep to end cut plane")]
            out Bentley.GeometryNET.Angle latitudeSweep,
            [Description ("true for closed ends")]
            out System.Boolean capped
            )
            {
            // All eight outputs are taken from the client each time this is called.
            Client.GetDgnSphere (out center, out vectorX, out vectorZ, out radiusXY, out radiusZ, out startLatitude, out latitudeSweep, out capped);
            }
        }
    }
