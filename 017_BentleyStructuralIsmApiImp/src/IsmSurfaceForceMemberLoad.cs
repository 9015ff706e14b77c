/*
 * Implements a surface force load on a member: a closed, planar Location curve that carries
 * forces, and optionally moments, given at three reference points. The static constructor
 * registers each stored property in one shared IsmPropertyHolderInfo, and each typed property
 * reads and writes that store by its registered name through GetProperty and SetProperty.
 * SetUniformForceAndMoment picks reference points from the Location control points and gives all
 * three the same force and moment. SetReferencePointsAndAdjustLoads moves the reference points and
 * re-evaluates the existing loads at the new positions.
 * CopyCompatibleShadowReferencePointsAndAdjustAll supplies that method with the points of the
 * model's shadow object, and it can also be reached as a string command; three explicit interface
 * regions expose the same members to the 3.0, 4.0 and 5.0 API interfaces.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.PropertyCatalog;
using IIsmSurfaceForceMemberLoad_3_0 = Bentley.Structural.Ism.Api_3_0.IIsmSurfaceForceMemberLoad;
using IIsmSurfaceForceMemberLoad_4_0 = Bentley.Structural.Ism.Api_4_0.IIsmSurfaceForceMemberLoad;
using IIsmSurfaceForceMemberLoad_5_0 = Bentley.Structural.Ism.Api_5_0.IIsmSurfaceForceMemberLoad;
using IIsmPoint3D_3_0 = Bentley.Structural.Ism.Api_3_0.IIsmPoint3D;
using IIsmPoint3D_4_0 = Bentley.Structural.Ism.Api_4_0.IIsmPoint3D;
using IIsmPoint3D_5_0 = Bentley.Structural.Ism.Api_5_0.IIsmPoint3D;
using IIsmCurve3D_3_0 = Bentley.Structural.Ism.Api_3_0.IIsmCurve3D;
using IIsmCurve3D_4_0 = Bentley.Structural.Ism.Api_4_0.IIsmCurve3D;
using IIsmCurve3D_5_0 = Bentley.Structural.Ism.Api_5_0.IIsmCurve3D;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// IsmSurfaceForceMemberLoad
    /// </summary>
    public class IsmSurfaceForceMemberLoad : IsmForceMemberLoad, IIsmSurfaceForceMemberLoad_3_0, IIsmSurfaceForceMemberLoad_4_0, IIsmSurfaceForceMemberLoad_5_0
    {
        #region Property Holder Info

        /// <summary>
        /// Holds the property descriptions shared by every instance of this type;
        /// PropertyHolderInfo returns it, and it is filled once, by the static constructor.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.SurfaceForceMemberLoad, "IsmSurfaceForceMemberLoad");

        /// <summary>
        /// Runs once, before the type is first used, so the property descriptions exist before any
        /// instance reads or writes a property by name.
        /// </summary>
        static IsmSurfaceForceMemberLoad()
        {
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// InitializeClass
        /// </summary>
        public static void InitializeClass()
        {
        }

        /// <summary>
        /// InitializePropertyHolderInfo
        /// </summary>
        /// <param name="info"></param>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            // Base properties are registered first and the ten added here follow, so a subclass
            // that chains to this method gets both sets, in that order.
            IsmForceMemberLoad.InitializePropertyHolderInfo(info);
            // Location is a Curve3D in global coordinates with unit kind L; StandardsCheck later
            // requires it to be set, closed and planar.
            info.AddEcGeometryProperty("Location", Api.V1, Api.V5, typeof(IsmCurve3D), PropertyGeometryType.Curve3D, PropertyCoordinateSystem.Global, PropertyEditability.Editable, "L");
            // Forces are stored as Point3D values in the GlobalVector system with unit kind
            // F_PER_L2, so each is a vector rather than a position; force n pairs with reference
            // point n.
            info.AddEcGeometryProperty("Force0", Api.V1, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable, "F_PER_L2");
            info.AddEcGeometryProperty("Force1", Api.V1, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable, "F_PER_L2");
            info.AddEcGeometryProperty("Force2", Api.V1, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable, "F_PER_L2");
            // Moments follow the same pattern as the forces but use unit kind F_PER_L; they are
            // optional as a group, and StandardsCheck does not require them.
            info.AddEcGeometryProperty("Moment0", Api.V1, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable, "F_PER_L");
            info.AddEcGeometryProperty("Moment1", Api.V1, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable, "F_PER_L");
            info.AddEcGeometryProperty("Moment2", Api.V1, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable, "F_PER_L");
            // Reference points are positions in the Global system with unit kind L; the force and
            // the moment with the same index are the load values tied to that point.
            info.AddEcGeometryProperty("ReferencePoint0", Api.V1, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.Global, PropertyEditability.Editable, "L");
            info.AddEcGeometryProperty("ReferencePoint1", Api.V1, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.Global, PropertyEditability.Editable, "L");
            info.AddEcGeometryProperty("ReferencePoint2", Api.V1, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.Global, PropertyEditability.Editable, "L");
        }
        #endregion

        #region Constructors/Destructors
        /// <summary>
        /// The class has no instance fields of its own, and its properties all go through
        /// GetProperty and SetProperty, so the constructor only passes its arguments to the base.
        /// </summary>
        public IsmSurfaceForceMemberLoad(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        {
        }
        #endregion
        #region Operations
        /// <summary>
        /// Returns the shared static description rather than building a new one, so every instance
        /// sees the same registered properties.
        /// </summary>
        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        /// <summary>
        /// Handles one string command here and passes every other command, with its parameters, to
        /// the base. For this command the parameters array is ignored and apiVersion is not
        /// checked; the version limit is what SupportsCommand reports.
        /// </summary>
        protected override object DoCommand(string command, object[] parameters, Api apiVersion)
        {
            if (command == "CopyCompatibleShadowReferencePointsAndAdjustAll")
                return CopyCompatibleShadowReferencePointsAndAdjustAll();
            return base.DoCommand(command, parameters, apiVersion);
        }

        /// <summary>
        /// Reports the shadow-copy command as supported only under Api.V1 and Api.V2; for example,
        /// under Api.V3 this returns false. Other commands are answered by the base.
        /// </summary>
        public override bool SupportsCommand(string command, Api apiVersion)
        {
            switch (command)
            {
                case "CopyCompatibleShadowReferencePointsAndAdjustAll":
                    return (apiVersion == Api.V1 || apiVersion == Api.V2);
            }
            return base.SupportsCommand(command, apiVersion);
        }
        #endregion
        #region IIsmStandardsCheckable Operations
        /// <summary>
        /// Standards Check
        /// </summary>
        /// <param name="checkResults"></param>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            // The base checks run first, so inherited rules are reported before this type's own
            // rules.
            base.StandardsCheck(checkResults);

            // Location must exist, form a closed curve and lie in one plane; each condition is
            // reported under its own rule name.
            checkResults.CheckNonNull("Location.Required", this, Location, "Location must be set.");
            checkResults.CheckBoundaryClosed("Location.Closed", this, Location, "Location must be a closed curve.");
            checkResults.CheckBoundaryPlanar("Location.Planar", this, Location, "Location must be planar.");
            // All three forces and all three reference points are required, but moments are not
            // checked, because a load may carry no moments at all.
            checkResults.CheckNonNull("Force0.Required", this, Force0, "Force0 must be set.");
            checkResults.CheckNonNull("Force1.Required", this, Force1, "Force1 must be set.");
            checkResults.CheckNonNull("Force2.Required", this, Force2, "Force2 must be set.");
            checkResults.CheckNonNull("ReferencePoint0.Required", this, ReferencePoint0, "ReferencePoint0 must be set.");
            checkResults.CheckNonNull("ReferencePoint1.Required", this, ReferencePoint1, "ReferencePoint1 must be set.");
            checkResults.CheckNonNull("ReferencePoint2.Required", this, ReferencePoint2, "ReferencePoint2 must be set.");
            checkResults.CheckBoundaryClosed("Location.Closed", this, Location, "Location must be a closed curve.");
        }
        #endregion

        #region Operations

        /// <summary>
        /// Moves the three reference points to new positions and re-evaluates the forces and
        /// moments there, returning true on success. It proceeds only when the current points and
        /// forces are set, the moments are all set or all unset, and each current point lies within
        /// one millimetre of the plane through the new points. Every false return before the second
        /// try block happens before any property is written.
        /// </summary>
        private bool SetReferencePointsAndAdjustLoads(IsmPoint3D newPoint0, IsmPoint3D newPoint1, IsmPoint3D newPoint2)
        {
            // The current points are read once into locals, because they define the existing load
            // field and are used after the reference point properties are overwritten.
            IsmPoint3D point0 = ReferencePoint0;
            IsmPoint3D point1 = ReferencePoint1;
            IsmPoint3D point2 = ReferencePoint2;
            // Without three current reference points there is no field to re-evaluate, so the
            // method returns false and nothing changes.
            if (point0 == null || point1 == null || point2 == null)
            {
                return false;
            }

            try
            {
                // The plane passes through the new points, and each current point is measured
                // against it. Example: if the new points span the plane z = 0 and a current point
                // sits at z = 2 mm, that distance exceeds the 1 mm tolerance and the method
                // returns false.
                IsmPlane3D oldPlane = new IsmPlane3D(newPoint0, newPoint1, newPoint2);
                // The tolerance is one millimetre expressed in API units, so the test uses the
                // same units as the point coordinates.
                double tolerance = IsmUnits.OneMmInApiUnits();
                if (oldPlane.DistanceFromPoint(point0) > tolerance ||
                    oldPlane.DistanceFromPoint(point1) > tolerance ||
                    oldPlane.DistanceFromPoint(point2) > tolerance)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Any exception raised while building the plane or measuring the distances is
                // reported as a false result instead of being passed on.
                return false;
            }

            IsmPoint3D force0 = Force0;
            IsmPoint3D force1 = Force1;
            IsmPoint3D force2 = Force2;
            // Forces are required at all three points because they are the values from which the
            // force field below is built.
            if (force0 == null || force1 == null || force2 == null)
            {
                return false;
            }

            IsmPoint3D moment0 = Moment0;
            IsmPoint3D moment1 = Moment1;
            IsmPoint3D moment2 = Moment2;

            // Moments must be all present or all absent. Example: if Moment0 is set while Moment1
            // is null, both flags are false and the method returns false.
            bool hasNoMoments = (moment0 == null && moment1 == null && moment2 == null);
            bool hasMoments = (moment0 != null && moment1 != null && moment2 != null);

            if (!hasNoMoments && !hasMoments)
            {
                return false;
            }

            // Both fields start as null; the moment field stays null when the load has no moments,
            // and that null later decides whether moments are rewritten.
            IsmPlanarValue3D forcePlanarValue = null;
            IsmPlanarValue3D momentPlanarValue = null;

            try
            {
                // Both fields are built from the old points and the old values before any property
                // is written, so they describe the load as it was before the move.
                forcePlanarValue = new IsmPlanarValue3D(point0, point1, point2, force0, force1, force2);
                if (!hasNoMoments)
                {
                    momentPlanarValue = new IsmPlanarValue3D(point0, point1, point2, moment0, moment1, moment2);
                }

                // From here on, properties change. The loads below are evaluated from the fields
                // built above, not from the reference point properties being written here.
                ReferencePoint0 = newPoint0;
                ReferencePoint1 = newPoint1;
                ReferencePoint2 = newPoint2;

                // Each new force is the old force field evaluated at the matching new point, so
                // force n still pairs with reference point n after the move.
                Force0 = forcePlanarValue.ValueForPoint(newPoint0);
                Force1 = forcePlanarValue.ValueForPoint(newPoint1);
                Force2 = forcePlanarValue.ValueForPoint(newPoint2);

                // Moments are rewritten only when the load had them, so a load without moments
                // stays without moments.
                if (momentPlanarValue != null)
                {
                    Moment0 = momentPlanarValue.ValueForPoint(newPoint0);
                    Moment1 = momentPlanarValue.ValueForPoint(newPoint1);
                    Moment2 = momentPlanarValue.ValueForPoint(newPoint2);
                }
            }
            catch (Exception)
            {
                // A failure while building or evaluating the fields becomes a false result instead
                // of an exception.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adopts the reference points of this object's shadow in the model and re-evaluates this
        /// load's own forces and moments at those points; the shadow's forces and moments are not
        /// copied.
        /// </summary>
        public bool CopyCompatibleShadowReferencePointsAndAdjustAll()
        {
            // The shadow is looked up by this object's Id and must be of this same type; a missing
            // shadow, or one of another type, yields false.
            IsmSurfaceForceMemberLoad shadow = Model.FindShadowObject(Id) as IsmSurfaceForceMemberLoad;
            if (shadow == null)
            {
                return false;
            }

            IsmPoint3D newPoint0 = shadow.ReferencePoint0;
            IsmPoint3D newPoint1 = shadow.ReferencePoint1;
            IsmPoint3D newPoint2 = shadow.ReferencePoint2;
            // A shadow that lacks any of its three reference points gives nothing to copy, so the
            // method returns false without changing anything.
            if (newPoint0 == null || newPoint1 == null || newPoint2 == null)
            {
                return false;
            }
            // The result of the move is returned unchanged, including a false from its plane
            // tolerance test.
            return SetReferencePointsAndAdjustLoads(newPoint0, newPoint1, newPoint2);
        }

        /// <summary>
        /// Force
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IsmPoint3D Force(int index)
        {
            // Maps index 0, 1 or 2 onto the matching property; any other index, such as -1 or 3,
            // goes to the invalid-argument helper.
            switch (index)
            {
                case 0:
                    {
                        return Force0;
                    }
                case 1:
                    {
                        return Force1;
                    }
                case 2:
                    {
                        return Force2;
                    }
            }
            IsmExceptionHelper.ThrowArgumentInvalid("index", "index must be 0, 1 or 2.");
            // Gives the method a return value on the path after the helper call.
            return null;
        }

        /// <summary>
        /// Force0
        /// </summary>
        public IsmPoint3D Force0
        {
            // Reads the value stored under the name Force0 and casts it to IsmPoint3D; this name
            // must match the one registered in InitializePropertyHolderInfo, or the property will
            // not resolve.
            get { return (IsmPoint3D)GetProperty("Force0"); }
            set { SetProperty("Force0", value); }
        }

        /// <summary>
        /// Force1
        /// </summary>
        public IsmPoint3D Force1
        {
            // Uses the same name-based storage as Force0; renaming a property means changing both
            // the accessor string and its registration.
            get { return (IsmPoint3D)GetProperty("Force1"); }
            set { SetProperty("Force1", value); }
        }

        /// <summary>
        /// Force2
        /// </summary>
        public IsmPoint3D Force2
        {
            get { return (IsmPoint3D)GetProperty("Force2"); }
            set { SetProperty("Force2", value); }
        }

        /// <summary>
        /// IsUniformForceAndMoment
        /// </summary>
        /// <returns></returns>
        public bool IsUniformForceAndMoment()
        {
            // A missing force counts as non-uniform. Moments are all-or-none: a load without
            // moments is uniform when its three forces are equal.
            if (Force0 == null || Force1 == null || Force2 == null)
            {
                // A missing force returns false before any Equals call is made on a force, so a
                // null force is never used as the target of that call.
                return false;
            }

            // The forces are compared as a chain, Force0 against Force1 and then Force1 against
            // Force2. For the moments, a null Moment0 requires the other two to be null as well;
            // otherwise the same chained Equals test applies to the moments.
            return (Force0.Equals(Force1) && Force1.Equals(Force2) &&
                    (Moment0 == null ? Moment1 == null && Moment2 == null : Moment0.Equals(Moment1) && Moment1.Equals(Moment2)));
        }

        /// <summary>
        /// Location
        /// </summary>
        public IsmCurve3D Location
        {
            // Location is read and written through the property store under the name registered
            // above as a Curve3D.
            get { return (IsmCurve3D)GetProperty("Location"); }
            set { SetProperty("Location", value); }
        }

        /// <summary>
        /// Moment
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IsmPoint3D Moment(int index)
        {
            // Uses the same index mapping as Force, over the moments; a null result means that
            // moment is not set.
            switch (index)
            {
                case 0:
                    {
                        return Moment0;
                    }
                case 1:
                    {
                        return Moment1;
                    }
                case 2:
                    {
                        return Moment2;
                    }
            }
            IsmExceptionHelper.ThrowArgumentInvalid("index", "index must be 0, 1 or 2.");
            return null;
        }

        /// <summary>
        /// Moment0
        /// </summary>
        public IsmPoint3D Moment0
        {
            // Moment properties may hold null, which is how a load without moments is stored.
            get { return (IsmPoint3D)GetProperty("Moment0"); }
            set { SetProperty("Moment0", value); }
        }

        /// <summary>
        /// Moment1
        /// </summary>
        public IsmPoint3D Moment1
        {
            get { return (IsmPoint3D)GetProperty("Moment1"); }
            set { SetProperty("Moment1", value); }
        }

        /// <summary>
        /// Moment2
        /// </summary>
        public IsmPoint3D Moment2
        {
            get { return (IsmPoint3D)GetProperty("Moment2"); }
            set { SetProperty("Moment2", value); }
        }

        /// <summary>
        /// ReferencePoint
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public IsmPoint3D ReferencePoint(int index)
        {
            // Uses the same index mapping as Force, over the reference points.
            switch (index)
            {
                case 0:
                    {
                        return ReferencePoint0;
                    }
                case 1:
                    {
                        return ReferencePoint1;
                    }
                case 2:
                    {
                        return ReferencePoint2;
                    }
            }
            IsmExceptionHelper.ThrowArgumentInvalid("index", "index must be 0, 1 or 2.");
            return null;
        }

        /// <summary>
        /// ReferencePoint0
        /// </summary>
        public IsmPoint3D ReferencePoint0
        {
            // Setting a single reference point does not re-evaluate any load;
            // SetReferencePointsAndAdjustLoads does that for all three points at once.
            get { return (IsmPoint3D)GetProperty("ReferencePoint0"); }
            set { SetProperty("ReferencePoint0", value); }
        }

        /// <summary>
        /// ReferencePoint1
        /// </summary>
        public IsmPoint3D ReferencePoint1
        {
            get { return (IsmPoint3D)GetProperty("ReferencePoint1"); }
            set { SetProperty("ReferencePoint1", value); }
        }

        /// <summary>
        /// ReferencePoint2
        /// </summary>
        public IsmPoint3D ReferencePoint2
        {
            get { return (IsmPoint3D)GetProperty("ReferencePoint2"); }
            set { SetProperty("ReferencePoint2", value); }
        }

        /// <summary>
        /// SetForce
        /// </summary>
        /// <param name="index"></param>
        /// <param name="force"></param>
        public void SetForce(int index, IsmPoint3D force)
        {
            // Writes only the force at the given index; any other index goes to the
            // invalid-argument helper, and nothing is written.
            switch (index)
            {
                case 0:
                    {
                        Force0 = force;
                        return;
                    }
                case 1:
                    {
                        Force1 = force;
                        return;
                    }
                case 2:
                    {
                        Force2 = force;
                        return;
                    }
            }

            IsmExceptionHelper.ThrowArgumentInvalid("index", "index must be 0, 1 or 2.");
        }

        /// <summary>
        /// SetMoment
        /// </summary>
        /// <param name="index"></param>
        /// <param name="moment"></param>
        public void SetMoment(int index, IsmPoint3D moment)
        {
            // Moments are treated as all-or-none elsewhere, so setting only one of them can leave
            // a load that SetReferencePointsAndAdjustLoads refuses to move.
            switch (index)
            {
                case 0:
                    {
                        Moment0 = moment;
                        return;
                    }
                case 1:
                    {
                        Moment1 = moment;
                        return;
                    }
                case 2:
                    {
                        Moment2 = moment;
                        return;
                    }
            }

            IsmExceptionHelper.ThrowArgumentInvalid("index", "index must be 0, 1 or 2.");
        }

        /// <summary>
        /// SetReferencePoint
        /// </summary>
        /// <param name="index"></param>
        /// <param name="referencePoint"></param>
        public void SetReferencePoint(int index, IsmPoint3D referencePoint)
        {
            // Follows the same single-index write pattern for reference points, with no plane or
            // tolerance check here.
            switch (index)
            {
                case 0:
                    {
                        ReferencePoint0 = referencePoint;
                        return;
                    }
                case 1:
                    {
                        ReferencePoint1 = referencePoint;
                        return;
                    }
                case 2:
                    {
                        ReferencePoint2 = referencePoint;
                        return;
                    }
            }

            IsmExceptionHelper.ThrowArgumentInvalid("index", "index must be 0, 1 or 2.");
        }

        /// <summary>
        /// SetUniformForceAndMoment
        /// </summary>
        /// <param name="force"></param>
        /// <param name="moment"></param>
        public void SetUniformForceAndMoment(IsmPoint3D force, IsmPoint3D moment)
        {
            // The reference points are taken from the Location control points, so Location must be
            // set before this method is called.
            if (Location == null)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Location needs to be set before calling SetUniformForceAndMoment.");
            }

            IsmPoint3D point0;
            IsmPoint3D point1;
            IsmPoint3D point2;
            // Passes the Location control points to FindMaximumAreaTrianglePoints, which returns
            // three of them through the out parameters; the area test below decides whether they
            // can be used.
            IsmMath.FindMaximumAreaTrianglePoints(Location.ControlPoints(), out point0, out point1, out point2);
            double area = IsmMath.ThreePointArea(point0, point1, point2);
            // A zero area, as when every control point lies on one line, means the three points
            // cannot anchor the loads, so the operation is refused.
            if (area <= 0)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot calculate reference point locations when all the Location points are colinear");
            }
            // Points, forces and moments are written only after the area test passes. Passing null
            // as the moment sets all three moments to null, which is the no-moment state the other
            // methods accept.
            ReferencePoint0 = point0;
            ReferencePoint1 = point1;
            ReferencePoint2 = point2;
            // The same force value goes to all three indices, which makes the load uniform across
            // its reference points.
            Force0 = force;
            Force1 = force;
            Force2 = force;
            Moment0 = moment;
            Moment1 = moment;
            Moment2 = moment;

        }
        #endregion
        #region IIsmSurfaceForceMemberLoad_3_0 Members

        /// <summary>
        /// The explicit 3.0 members forward to the public members above. Getters return the
        /// IsmPoint3D and IsmCurve3D values directly as the versioned interfaces, which those types
        /// implement, while setters and parameters go through SC.Cast first.
        /// </summary>
        IIsmPoint3D_3_0 IIsmSurfaceForceMemberLoad_3_0.Force(int index)
        {
            return Force(index);
        }

        IIsmPoint3D_3_0 IIsmSurfaceForceMemberLoad_3_0.Force0
        {
            get { return Force0; }
            set { Force0 = SC.Cast(value); }
        }

        IIsmPoint3D_3_0 IIsmSurfaceForceMemberLoad_3_0.Force1
        {
            get { return Force1; }
            set { Force1 = SC.Cast(value); }
        }

        IIsmPoint3D_3_0 IIsmSurfaceForceMemberLoad_3_0.Force2
        {
            get { return Force2; }
            set { Force2 = SC.Cast(value); }
        }

        bool IIsmSurfaceForceMemberLoad_3_0.IsUniformForceAndMoment()
        {
            return IsUniformForceAndMoment();
        }

        IIsmCurve3D_3_0 IIsmSurfaceForceMemberLoad_3_0.Location
        {
            get { return Location; }
            set { Location = SC.Cast(value); }
        }

        IIsmPoint3D_3_0 IIsmSurfaceForceMemberLoad_3_0.Moment(int index)
        {
            return Moment(index);
        }

        IIsmPoint3D_3_0 IIsmSurfaceForceMemberLoad_3_0.Moment0
        {
            get { return Moment0; }
            set { Moment0 = SC.Cast(value); }
        }

        IIsmPoint3D_3_0 IIsmSurfaceForceMemberLoad_3_0.Moment1
        {
            get { return Moment1; }
            set { Moment1 = SC.Cast(value); }
        }

        IIsmPoint3D_3_0 IIsmSurfaceForceMemberLoad_3_0.Moment2
        {
            get { return Moment2; }
            set { Moment2 = SC.Cast(value); }
        }

        IIsmPoint3D_3_0 IIsmSurfaceForceMemberLoad_3_0.ReferencePoint(int index)
        {
            return ReferencePoint(index);
        }

        IIsmPoint3D_3_0 IIsmSurfaceForceMemberLoad_3_0.ReferencePoint0
        {
            get { return ReferencePoint0; }
            set { ReferencePoint0 = SC.Cast(value); }
        }

        IIsmPoint3D_3_0 IIsmSurfaceForceMemberLoad_3_0.ReferencePoint1
        {
            get { return ReferencePoint1; }
            set { ReferencePoint1 = SC.Cast(value); }
        }

        IIsmPoint3D_3_0 IIsmSurfaceForceMemberLoad_3_0.ReferencePoint2
        {
            get { return ReferencePoint2; }
            set { ReferencePoint2 = SC.Cast(value); }
        }

        void IIsmSurfaceForceMemberLoad_3_0.SetForce(int index, IIsmPoint3D_3_0 force)
        {
            SetForce(index, SC.Cast(force));
        }

        void IIsmSurfaceForceMemberLoad_3_0.SetMoment(int index, IIsmPoint3D_3_0 moment)
        {
            SetMoment(index, SC.Cast(moment));
        }

        void IIsmSurfaceForceMemberLoad_3_0.SetReferencePoint(int index, IIsmPoint3D_3_0 referencePoint)
        {
            SetReferencePoint(index, SC.Cast(referencePoint));
        }

        void IIsmSurfaceForceMemberLoad_3_0.SetUniformForceAndMoment(IIsmPoint3D_3_0 force, IIsmPoint3D_3_0 moment)
        {
            SetUniformForceAndMoment(SC.Cast(force), SC.Cast(moment));
        }

        /// <summary>
        /// Gives 3.0 callers access to the private move-and-adjust method; outside this class it is
        /// reachable only through the interfaces.
        /// </summary>
        bool IIsmSurfaceForceMemberLoad_3_0.SetReferencePointsAndAdjustLoads(IIsmPoint3D_3_0 newPoint0, IIsmPoint3D_3_0 newPoint1, IIsmPoint3D_3_0 newPoint2)
        {
            return SetReferencePointsAndAdjustLoads(SC.Cast(newPoint0), SC.Cast(newPoint1), SC.Cast(newPoint2));
        }

        /// <summary>
        /// Forwards directly, with no apiVersion check; the Api.V1 and Api.V2 limit in
        /// SupportsCommand applies only to the string command path.
        /// </summary>
        bool IIsmSurfaceForceMemberLoad_3_0.CopyCompatibleShadowReferencePointsAndAdjustAll()
        {
            return CopyCompatibleShadowReferencePointsAndAdjustAll();
        }

        #endregion

        #region IIsmSurfaceForceMemberLoad_4_0 Members

        /// <summary>
        /// The 4.0 region repeats the 3.0 forwarding against the 4.0 interface types, so both
        /// versions read and write the same stored properties.
        /// </summary>
        IIsmPoint3D_4_0 IIsmSurfaceForceMemberLoad_4_0.Force(int index)
        {
            return Force(index);
        }

        IIsmPoint3D_4_0 IIsmSurfaceForceMemberLoad_4_0.Force0
        {
            get { return Force0; }
            set { Force0 = SC.Cast(value); }
        }

        IIsmPoint3D_4_0 IIsmSurfaceForceMemberLoad_4_0.Force1
        {
            get { return Force1; }
            set { Force1 = SC.Cast(value); }
        }

        IIsmPoint3D_4_0 IIsmSurfaceForceMemberLoad_4_0.Force2
        {
            get { return Force2; }
            set { Force2 = SC.Cast(value); }
        }

        bool IIsmSurfaceForceMemberLoad_4_0.IsUniformForceAndMoment()
        {
            return IsUniformForceAndMoment();
        }

        IIsmCurve3D_4_0 IIsmSurfaceForceMemberLoad_4_0.Location
        {
            get { return Location; }
            set { Location = SC.Cast(value); }
        }

        IIsmPoint3D_4_0 IIsmSurfaceForceMemberLoad_4_0.Moment(int index)
        {
            return Moment(index);
        }

        IIsmPoint3D_4_0 IIsmSurfaceForceMemberLoad_4_0.Moment0
        {
            get { return Moment0; }
            set { Moment0 = SC.Cast(value); }
        }

        IIsmPoint3D_4_0 IIsmSurfaceForceMemberLoad_4_0.Moment1
        {
            get { return Moment1; }
            set { Moment1 = SC.Cast(value); }
        }

        IIsmPoint3D_4_0 IIsmSurfaceForceMemberLoad_4_0.Moment2
        {
            get { return Moment2; }
            set { Moment2 = SC.Cast(value); }
        }

        IIsmPoint3D_4_0 IIsmSurfaceForceMemberLoad_4_0.ReferencePoint(int index)
        {
            return ReferencePoint(index);
        }

        IIsmPoint3D_4_0 IIsmSurfaceForceMemberLoad_4_0.ReferencePoint0
        {
            get { return ReferencePoint0; }
            set { ReferencePoint0 = SC.Cast(value); }
        }

        IIsmPoint3D_4_0 IIsmSurfaceForceMemberLoad_4_0.ReferencePoint1
        {
            get { return ReferencePoint1; }
            set { ReferencePoint1 = SC.Cast(value); }
        }

        IIsmPoint3D_4_0 IIsmSurfaceForceMemberLoad_4_0.ReferencePoint2
        {
            get { return ReferencePoint2; }
            set { ReferencePoint2 = SC.Cast(value); }
        }

        void IIsmSurfaceForceMemberLoad_4_0.SetForce(int index, IIsmPoint3D_4_0 force)
        {
            SetForce(index, SC.Cast(force));
        }

        void IIsmSurfaceForceMemberLoad_4_0.SetMoment(int index, IIsmPoint3D_4_0 moment)
        {
            SetMoment(index, SC.Cast(moment));
        }

        void IIsmSurfaceForceMemberLoad_4_0.SetReferencePoint(int index, IIsmPoint3D_4_0 referencePoint)
        {
            SetReferencePoint(index, SC.Cast(referencePoint));
        }

        void IIsmSurfaceForceMemberLoad_4_0.SetUniformForceAndMoment(IIsmPoint3D_4_0 force, IIsmPoint3D_4_0 moment)
        {
            SetUniformForceAndMoment(SC.Cast(force), SC.Cast(moment));
        }

        /// <summary>
        /// As in 3.0, this reaches the private move method, and its false result covers every case
        /// in which the move is refused.
        /// </summary>
        bool IIsmSurfaceForceMemberLoad_4_0.SetReferencePointsAndAdjustLoads(IIsmPoint3D_4_0 newPoint0, IIsmPoint3D_4_0 newPoint1, IIsmPoint3D_4_0 newPoint2)
        {
            return SetReferencePointsAndAdjustLoads(SC.Cast(newPoint0), SC.Cast(newPoint1), SC.Cast(newPoint2));
        }

        bool IIsmSurfaceForceMemberLoad_4_0.CopyCompatibleShadowReferencePointsAndAdjustAll()
        {
            return CopyCompatibleShadowReferencePointsAndAdjustAll();
        }

        #endregion

        #region IIsmSurfaceForceMemberLoad_5_0 Members

        /// <summary>
        /// The 5.0 region forwards in the same way against the 5.0 interface types, again onto the
        /// same stored properties.
        /// </summary>
        IIsmPoint3D_5_0 IIsmSurfaceForceMemberLoad_5_0.Force(int index)
        {
            return Force(index);
        }

        IIsmPoint3D_5_0 IIsmSurfaceForceMemberLoad_5_0.Force0
        {
            get { return Force0; }
            set { Force0 = SC.Cast(value); }
        }

        IIsmPoint3D_5_0 IIsmSurfaceForceMemberLoad_5_0.Force1
        {
            get { return Force1; }
            set { Force1 = SC.Cast(value); }
        }

        IIsmPoint3D_5_0 IIsmSurfaceForceMemberLoad_5_0.Force2
        {
            get { return Force2; }
            set { Force2 = SC.Cast(value); }
        }

        bool IIsmSurfaceForceMemberLoad_5_0.IsUniformForceAndMoment()
        {
            return IsUniformForceAndMoment();
        }

        IIsmCurve3D_5_0 IIsmSurfaceForceMemberLoad_5_0.Location
        {
            get { return Location; }
            set { Location = SC.Cast(value); }
        }

        IIsmPoint3D_5_0 IIsmSurfaceForceMemberLoad_5_0.Moment(int index)
        {
            return Moment(index);
        }

        IIsmPoint3D_5_0 IIsmSurfaceForceMemberLoad_5_0.Moment0
        {
            get { return Moment0; }
            set { Moment0 = SC.Cast(value); }
        }

        IIsmPoint3D_5_0 IIsmSurfaceForceMemberLoad_5_0.Moment1
        {
            get { return Moment1; }
            set { Moment1 = SC.Cast(value); }
        }

        IIsmPoint3D_5_0 IIsmSurfaceForceMemberLoad_5_0.Moment2
        {
            get { return Moment2; }
            set { Moment2 = SC.Cast(value); }
        }

        IIsmPoint3D_5_0 IIsmSurfaceForceMemberLoad_5_0.ReferencePoint(int index)
        {
            return ReferencePoint(index);
        }

        IIsmPoint3D_5_0 IIsmSurfaceForceMemberLoad_5_0.ReferencePoint0
        {
            get { return ReferencePoint0; }
            set { ReferencePoint0 = SC.Cast(value); }
        }

        IIsmPoint3D_5_0 IIsmSurfaceForceMemberLoad_5_0.ReferencePoint1
        {
            get { return ReferencePoint1; }
            set { ReferencePoint1 = SC.Cast(value); }
        }

        IIsmPoint3D_5_0 IIsmSurfaceForceMemberLoad_5_0.ReferencePoint2
        {
            get { return ReferencePoint2; }
            set { ReferencePoint2 = SC.Cast(value); }
        }

        void IIsmSurfaceForceMemberLoad_5_0.SetForce(int index, IIsmPoint3D_5_0 force)
        {
            SetForce(index, SC.Cast(force));
        }

        void IIsmSurfaceForceMemberLoad_5_0.SetMoment(int index, IIsmPoint3D_5_0 moment)
        {
            SetMoment(index, SC.Cast(moment));
        }

        void IIsmSurfaceForceMemberLoad_5_0.SetReferencePoint(int index, IIsmPoint3D_5_0 referencePoint)
        {
            SetReferencePoint(index, SC.Cast(referencePoint));
        }

        /// <summary>
        /// Forwards to SetUniformForceAndMoment, which still requires Location to be set before it
        /// is called.
        /// </summary>
        void IIsmSurfaceForceMemberLoad_5_0.SetUniformForceAndMoment(IIsmPoint3D_5_0 force, IIsmPoint3D_5_0 moment)
        {
            SetUniformForceAndMoment(SC.Cast(force), SC.Cast(moment));
        }

        bool IIsmSurfaceForceMemberLoad_5_0.SetReferencePointsAndAdjustLoads(IIsmPoint3D_5_0 newPoint0, IIsmPoint3D_5_0 newPoint1, IIsmPoint3D_5_0 newPoint2)
        {
            return SetReferencePointsAndAdjustLoads(SC.Cast(newPoint0), SC.Cast(newPoint1), SC.Cast(newPoint2));
        }

        /// <summary>
        /// Uses the same forwarding as the 3.0 and 4.0 versions, so all three interface calls end
        /// in the one public method.
        /// </summary>
        bool IIsmSurfaceForceMemberLoad_5_0.CopyCompatibleShadowReferencePointsAndAdjustAll()
        {
            return CopyCompatibleShadowReferencePointsAndAdjustAll();
        }

        #endregion
    }
}
