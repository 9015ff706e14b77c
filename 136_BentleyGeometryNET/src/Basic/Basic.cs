using System;
using System.Collections.Generic;
using Bentley.GeometryNET.Common;


namespace Bentley.GeometryNET.Basic
    {
    /// <summary>
    /// Marked serializable, so each field, including the list and every stored curve, is written by
    /// the serializer; a null list round-trips as null and still reads as zero curves.
    /// </summary>
    [System.Serializable()]
    /// <summary>
    /// Adopts the ICurveVectorMemberInterface.
    /// </summary>
    public class CurveChain : ICurveChainConstruction, ICurveChain
    {
        /// <summary>
        /// Stays null until the first AddCurve, so an unused chain allocates no list; every reader
        /// must treat null as an empty chain.
        /// </summary>
        List <IPrimitiveCurve> m_curve;

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveChain"/> class.
        /// </summary>
        public CurveChain
            (
            )
            {
            }

        /// <summary>
        /// Add a Primitive curve to the chain.
        /// </summary>
        /// <param name="curve">The primitive curve.</param>
        /// <returns>Returns true if the curve is added successfully.</returns>
        public bool AddCurve
            (
            IPrimitiveCurve curve
            )
            {
            // The list is created on first use, so the chain keeps no list until a curve is added.
            if( null == m_curve )
                m_curve = new List<IPrimitiveCurve>();

            // Null and duplicate curves are accepted and stored as given; no check is made here or
            // in ValidateConstruction.
            m_curve.Add( curve );
            // Always true; the return value never signals a failed add.
            return true;
            }

        /// <summary>
        /// Return the number of Primitive curves in the chain.
        /// </summary>
        /// <returns>number of curves</returns>
        public int GetCurveCount()
            {
            // A null list means no curve was ever added, so the count is zero.
            if( null != m_curve)
                return m_curve.Count;
            else
                return 0;  //hopefully if its null, we have no curves...
            }

        /// <summary>
        /// Enumerates the Primitive curves in the chain.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IPrimitiveCurve> Curves
            (
            )
            {
            // An empty sequence is returned when nothing has been added, so callers can enumerate
            // without a null check.
            if( null == m_curve )
                yield break;

            // Curves are yielded lazily in insertion order; adding a curve while a caller is still
            // enumerating makes the List enumerator throw.
            foreach( IPrimitiveCurve curve in m_curve )
                yield return curve;
            }

        /// <summary>
        /// Test if the data is valid for a CurveChain.
        /// </summary>
        /// <returns>Returns true if the data are valid.</returns>
        public bool ValidateConstruction()
            {
            // Always reports valid, whatever the chain holds, including an empty chain.
            return true;
            }
        /// <summary>
        /// Dispatch this IGeometry to the specified IGeometryDDhandler.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The cast selects the DDHandle overload for ICurveChain at compile time; without it
            // overload resolution could pick a different or more general handler method.
            handler.DDHandle((ICurveChain)this);
            }
        }


    [System.Serializable()]
    /// <summary>
    /// Adopts the ICurveVectorMemberInterface.
    /// </summary>
    public class CurveGroup : ICurveGroupConstruction, ICurveGroup
    {
        /// <summary>
        /// Null until the first AddCurve; readers treat null as an empty group.
        /// </summary>
        List <ICurve> m_curve;

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveGroup"/> class.
        /// </summary>
        public CurveGroup
            (
            )
            {
            }

        /// <summary>
        /// Add a child curve to the group.
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>Returns true if the curve is added successfully.</returns>
        public bool AddCurve
            (
            ICurve curve
            )
            {
            if( null == m_curve )
                m_curve = new List<ICurve>();

            // Any ICurve is stored as given, including null or the same curve more than once, in
            // insertion order.
            m_curve.Add( curve );
            return true;
            }

        /// <summary>
        /// Return the number of child curves in the group.
        /// </summary>
        /// <returns>number of curves</returns>
        public int GetCurveCount()
            {
            if( null != m_curve)
                return m_curve.Count;
            else
                return 0;  //hopefully if its null, we have no curves...
            }

        /// <summary>
        /// Enumerates the curves in the group.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ICurve> Curves
            (
            )
            {
            // Yields nothing when no curve has been added.
            if( null == m_curve )
                yield break;

            foreach( ICurve curve in m_curve )
                yield return curve;
            }

        /// <summary>
        /// Test if the data is valid for a CurveGroup.
        /// </summary>
        /// <returns>Returns true if the data are valid.</returns>
        public bool ValidateConstruction()
            {
            // Always reports valid; no member is inspected.
            return true;
            }
        /// <summary>
        /// Dispatch this IGeometry to the specified IGeometryDDhandler.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The cast selects the ICurveGroup overload of DDHandle rather than a more general
            // one.
            handler.DDHandle((ICurveGroup)this);
            }
        }


    [System.Serializable()]
    /// <summary>
    /// Adopts the ICurveReferenceInterface.
    /// </summary>
    public class CurveReference : ICurveReferenceConstruction, ICurveReference
    {
        /// <summary>
        /// Defaults to false, so a new reference follows the stored direction of its curve.
        /// </summary>
        bool m_reversed;
        /// <summary>
        /// Null until SetParentCurve is called; GetParentCurve then returns null.
        /// </summary>
        ICurve m_parentCurve;
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveReference"/> class.
        /// </summary>
        public CurveReference
            (
            )
            {
            }

        /// <summary>
        /// Return whether or not the referenced curve should be traversed in its reversed, rather than stored, direction.
        /// </summary>
        /// <returns>boolean indicating reverse</returns>
        public bool GetReversed()
            {
            return m_reversed;
            }
        
        /// <summary>
        /// Specify whether the referenced curve should be traversed in its reversed, rather than stored, direction.
        /// </summary>
        /// <param name="reversed">Reverse flag.</param>
        /// <returns>Returns true if the reverse flag is specified successfully.</returns>
        public bool SetReversed
            (
            bool reversed
            )
            {
            m_reversed = reversed;
            return true;
            }

        /// <summary>
        /// Return the curve which is referenced.
        /// </summary>
        /// <returns>the parent curve</returns>
        public ICurve GetParentCurve()
            {
            return m_parentCurve;
            }
        /// <summary>
        /// Specify the curve which is referenced.
        /// </summary>
        /// <param name="parentCurve">The reference curve.</param>
        /// <returns>Returns true if the reference curve is specified successfully.</returns>
        public bool SetParentCurve(ICurve parentCurve)
            {
            // Null is accepted and clears the reference; the curve object is held by reference,
            // not copied.
            m_parentCurve = parentCurve;
            return true;
            }

        /// <summary>
        /// Test if the data is valid for a CurveReference.
        /// </summary>
        /// <returns>Returns true if the data are valid.</returns>
        public bool ValidateConstruction()
            {
            // Always reports valid, even with no parent curve set.
            return true;
            }
        /// <summary>
        /// Dispatch this IGeometry to the specified IGeometryDDhandler.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The cast selects the ICurveReference overload of DDHandle.
            handler.DDHandle((ICurveReference)this);
            }
        }

    [System.Serializable()]
    /// <summary>
    /// Adopts the IGroupInterface.
    /// </summary>
    public class Group : IGroupConstruction, IGroup
    {
        /// <summary>
        /// Null until the first AddMember; readers treat null as an empty group.
        /// </summary>
        List <IGeometry> m_member;

        /// <summary>
        /// Initializes a new instance of the <see cref="Group"/> class.
        /// </summary>
        public Group
            (
            )
            {
            }

        /// <summary>
        /// Add a member to the group.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <returns>Returns true if the member is added successfully.</returns>
        public bool AddMember
            (
            IGeometry member
            )
            {
            if( null == m_member )
                m_member = new List<IGeometry>();

            // Members may be any IGeometry, including other groups or null, kept in insertion
            // order.
            m_member.Add( member );
            return true;
            }

        /// <summary>
        /// Return the number of members in the group.
        /// </summary>
        /// <returns>number of members</returns>
        public int GetMemberCount()
            {
            if( null != m_member)
                return m_member.Count;
            else
                return 0;  //hopefully if its null, we have no member...
            }

        /// <summary>
        /// Enumerates the Members in the group.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IGeometry> Members
            (
            )
            {
            // Yields nothing when no member has been added.
            if( null == m_member )
                yield break;

            foreach( IGeometry member in m_member )
                yield return member;
            }

        /// <summary>
        /// Test if the data is valid for a Group.
        /// </summary>
        /// <returns>Returns true if the data are valid.</returns>
        public bool ValidateConstruction()
            {
            return true;
            }
        /// <summary>
        /// Dispatch this IGeometry to the specified IGeometryDDhandler.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The cast selects the IGroup overload of DDHandle.
            handler.DDHandle((IGroup)this);
            }
        }
        

    [System.Serializable()]
    /// <summary>
    /// Adopts the IInterpolatingCurveInterface.
    /// </summary>
    public class InterpolatingCurve : IInterpolatingCurveConstruction, IInterpolatingCurve
    {
        /// <summary>
        /// Both codes default to zero and are stored without any range check.
        /// </summary>
        int			m_endConditionCode;
        int			m_knotCode;
        /// <summary>
        /// The tangent vectors keep their default value until set; nothing records whether they
        /// were set.
        /// </summary>
        DVector3d m_startVector;
        DVector3d m_endVector;
        /// <summary>
        /// Points and knots are kept in separate lists that are filled independently; no relation
        /// between their counts is enforced.
        /// </summary>
        List <DPoint3d>  m_point;
        List <Double>  m_knot;

        /// <summary>
        /// Initializes a new instance of the <see cref="InterpolatingCurve"/> class.
        /// </summary>
        public InterpolatingCurve
            (
            )
            {
            }

        /// <summary>
        /// Return the end condition code.
        /// </summary>
        /// <returns>end condition code</returns>
        public int GetEndConditionCode()
            {
            return m_endConditionCode;
            }
        /// <summary>
        /// Specify the end condition code for the interpolating curve.
        /// </summary>
        /// <param name="endConditionCode">The end condition code.</param>
        /// <returns>Returns true if the end condition code is specified successfully.</returns>
        public bool SetEndConditionCode(int endConditionCode)
            {
            m_endConditionCode = endConditionCode;
            return true;
            }

        /// <summary>
        /// Return the knot code.
        /// </summary>
        /// <returns>knot code</returns>
        public int GetKnotCode()
            {
            return m_knotCode;
            }
        /// <summary>
        /// Specify the knot code for the interpolating curve.
        /// </summary>
        /// <param name="knotCode">The knot code.</param>
        /// <returns>Returns true if the knot code is specified successfully.</returns>
        public bool SetKnotCode(int knotCode)
            {
            m_knotCode = knotCode;
            return true;
            }

        /// <summary>
        /// Return the start vector.
        /// </summary>
        /// <returns>start vector</returns>
        public DVector3d GetStartVector()
            {
            return m_startVector;
            }
        /// <summary>
        /// Specify the tangent vector of the interpolating curve at its first point.
        /// </summary>
        /// <param name="startVector">The vector at start.</param>
        /// <returns>Returns true if the start vector is specified successfully.</returns>
        public bool SetStartVector
            (
            DVector3d startVector
            )
            {
            m_startVector = startVector;
            return true;
            }

        /// <summary>
        /// Return the end vector.
        /// </summary>
        /// <returns>end vector</returns>
        public DVector3d GetEndVector()
            {
            return m_endVector;
            }
        /// <summary>
        /// Specify the tangent vector of the interpolating curve at its last point.
        /// </summary>
        /// <param name="endVector">The vector at end.</param>
        /// <returns>Returns true if the end vector is specified successfully.</returns>
        public bool SetEndVector
            (
            DVector3d endVector
            )
            {
            m_endVector = endVector;
            return true;
            }

        /// <summary>
        /// Add a point to the interpolating curve.
        /// </summary>
        /// <param name="Point">The 3d position of a point to be added.</param>
        /// <returns>Returns true if the point is added successfully.</returns>
        public bool AddPoint
            (
            DPoint3d Point
            )
            {
            if( null == m_point )
                m_point = new List<DPoint3d>();

            // Points keep insertion order, which is the order they are yielded; duplicates are
            // kept.
            m_point.Add( Point );
            return true;
            }

        /// <summary>
        /// Return the number of points in the interpolating curve.
        /// </summary>
        /// <returns>number of points</returns>
        public int GetPointCount()
            {
            if( null != m_point)
                return m_point.Count;
            else
                return 0;  //hopefully if its null, we have no point...
            }

        /// <summary>
        /// Enumerates the points in the interpolating curve.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<DPoint3d> Points
            (
            )
            {
            if( null == m_point )
                yield break;

            foreach( DPoint3d point in m_point )
                yield return point;
            }

        /// <summary>
        /// Add a knot to the interpolating curve.
        /// </summary>
        /// <param name="Knot">The knot value of the knot to be added.</param>
        /// <returns>Returns true if the knot is added successfully.</returns>
        public bool AddKnot(double Knot)
            {
            if( null == m_knot )
                m_knot = new List<Double>();

            // Knots are stored as given, with no check on order, duplicates or NaN.
            m_knot.Add( Knot );
            return true;
            }

        /// <summary>
        /// Return the number of knots in the interpolating curve.
        /// </summary>
        /// <returns>number of knots</returns>
        public int GetKnotCount()
            {
            if( null != m_knot)
                return m_knot.Count;
            else
                return 0;  //hopefully if its null, we have no knot...
            }

        /// <summary>
        /// Enumerates the knots in the interpolating curve.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<double> Knots
            (
            )
            {
            if( null == m_knot )
                yield break;

            foreach( double knot in m_knot )
                yield return knot;
            }

        /// <summary>
        /// Test if the data is valid for a InterpolatingCurve.
        /// </summary>
        /// <returns>Returns true if the data are valid.</returns>
        public bool ValidateConstruction()
            {
            // Always reports valid; point count, knot count and codes are not checked against each
            // other.
            return true;
            }
        /// <summary>
        /// Dispatch this IGeometry to the specified IGeometryDDhandler.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The cast selects the IInterpolatingCurve overload of DDHandle.
            handler.DDHandle((IInterpolatingCurve)this);
            }
        }
        

    [System.Serializable()]
    /// <summary>
    /// Adopts the ICurvePrimitiveInterface.
    /// </summary>
    public class LineString : ILineStringConstruction, ILineString
    {
        /// <summary>
        /// Null until the first AddPoint; readers treat null as zero points.
        /// </summary>
        List <DPoint3d>  m_point;

        /// <summary>
        /// Initializes a new instance of the <see cref="LineString"/> class.
        /// </summary>
        public LineString
            (
            )
            {
            }

        /// <summary>
        /// Add a point to the line string.
        /// </summary>
        /// <param name="Point">The 3d position of a point to be added.</param>
        /// <returns>Returns true if the point is added successfully.</returns>
        public bool AddPoint
            (
            DPoint3d Point
            )
            {
            if( null == m_point )
                m_point = new List<DPoint3d>();

            // Points keep insertion order and duplicates; consecutive points are what the yielded
            // sequence pairs up as segments.
            m_point.Add( Point );
            return true;
            }
        /// <summary>
        /// Return the number of points in the line string.
        /// </summary>
        /// <returns>number of points</returns>
        public int GetPointCount()
            {
            if( null != m_point)
                return m_point.Count;
            else
                return 0;  //hopefully if its null, we have no points...
            }

        /// <summary>
        /// Enumerates the points in the linestring.
        /// </summary>
        /// <returns></returns>
        public IEnumerable< DPoint3d > Points
            (
            )
            {
            if( null == m_point )
                yield break;

            foreach( DPoint3d point in m_point )
                yield return point;
            }

        /// <summary>
        /// Test if the data is valid for a LineString.
        /// </summary>
        /// <returns>Returns true if the data are valid.</returns>
        public bool ValidateConstruction()
            {
            // Always reports valid, even with fewer than two points.
            return true;
            }
        /// <summary>
        /// Dispatch this IGeometry to the specified IGeometryDDhandler.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The cast selects the ILineString overload of DDHandle.
            handler.DDHandle((ILineString)this);
            }
        }


    } // Bentley.GeometryNET.Basic namespace
