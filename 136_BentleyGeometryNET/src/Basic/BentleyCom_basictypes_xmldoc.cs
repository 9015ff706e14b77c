/*
 * Collects geometry data for adjacent surface patches, B-spline curves and B-spline surfaces by
 * appending items one call at a time, then hands the items back as lazy sequences in insertion
 * order. Each list field starts null and is created on its first Add call, so every count method
 * returns 0 and every enumerator yields nothing until something is added. Setters and Add methods
 * store values unchanged and return true, and ValidateConstruction returns true, so nothing here
 * checks orders, counts, knots or weights against each other. DispatchToDDHandler casts the object
 * to its read interface and passes it to the handler's matching DDHandle overload, so a handler
 * can act by geometry kind.
 */
using System;
using System.Collections.Generic;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET.Basic
{
    /// <summary>
    /// Holds ISurfacePatch references in the order they were added; duplicate and null references
    /// are stored like any other.
    /// </summary>
    [Serializable]
    public class AdjacentSurfacePatches : IAdjacentSurfacePatchesConstruction
        {
        /// <summary>
        /// Stays null until the first AddPatch, which is why the count and enumerator test for null
        /// instead of assuming a list exists.
        /// </summary>
        List<ISurfacePatch> Patch = null;

        public AdjacentSurfacePatches ()
            {
            }

        /// <summary>
        /// Creates the list on first use and then appends; the return value is true in every case,
        /// so callers cannot learn of a failure from it.
        /// </summary>
        public bool AddPatch (ISurfacePatch patch)
            {
            if (Patch == null)
                Patch = new List<ISurfacePatch> ();
            Patch.Add (patch);
            return true;
            }

        public int GetPatchCount ()
            {
            if(Patch != null)
                return Patch.Count;
            return 0;
            }

        /// <summary>
        /// This is a deferred iterator, so the null test runs on the first MoveNext, not when
        /// Patchs is called; adding a patch while an enumeration over an existing list is in
        /// progress makes the List enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerable<ISurfacePatch> Patchs ()
            {
            if(Patch != null)
            {
                foreach (ISurfacePatch patch in Patch)
                    {
                    yield return patch;
                    }
            }
            }
        /// <summary>
        /// Returns true for any state, including an object with no patches.
        /// </summary>
        public bool ValidateConstruction ()
            {
            //-------------------------------------------------------------------------------------
            // No validation yet
            //-------------------------------------------------------------------------------------
            return true;
            }
        /// <summary>
        /// The cast picks the DDHandle overload for IAdjacentSurfacePatches at compile time; being
        /// virtual, a subclass can route to a different overload.
        /// </summary>
        public virtual void DispatchToDDHandler (AbstractDDHandler handler) { handler.DDHandle ((IAdjacentSurfacePatches)this); }
        }
    
    /// <summary>
    /// Stores a curve's order, closed flag, control points, weights and knots exactly as supplied,
    /// with no relation enforced between them.
    /// </summary>
    [Serializable]
    public class BsplineCurve : IBsplineCurveConstruction
        {
        /// <summary>
        /// Defaults to 0 and false until SetOrder or SetClosed is called.
        /// </summary>
        int mOrder;
        bool mClosed;

        /// <summary>
        /// Each list is null until its own first Add, and the lists fill independently: adding 4
        /// control points and no weights gives GetControlPointCount 4 and GetWeightCount 0.
        /// </summary>
        List<DPoint3d> mControlPoint = null;
        List<double> mWeight = null;
        List<double> mKnot = null;

        public BsplineCurve ()
            {
            }

        public int GetOrder()
            {
            return mOrder;
            }

        /// <summary>
        /// Any int is stored, including zero or negative values; the result is true regardless.
        /// </summary>
        public bool SetOrder (int order)
            {
            mOrder = order;
            return true;
            }

        public bool GetClosed ()
            {
            return mClosed;
            }

        public bool SetClosed (bool closed)
            {
            mClosed = closed;
            return true;
            }

        /// <summary>
        /// Points are appended in call order, which is the order ControlPoints later yields them.
        /// </summary>
        public bool AddControlPoint (DPoint3d controlPoint)
            {
            if (mControlPoint == null)
                mControlPoint = new List<DPoint3d> ();
            mControlPoint.Add (controlPoint);
            return true;
            }

        public int GetControlPointCount ()
            {
            if(mControlPoint != null)
                return mControlPoint.Count;
            return 0;
            }

        public IEnumerable<DPoint3d> ControlPoints()
            {
            if(mControlPoint != null)
                {
                foreach(DPoint3d point in mControlPoint)
                    {
                    yield return point;
                    }
                }
            }

        /// <summary>
        /// Weights are kept in their own list; nothing here pairs weight i with control point i or
        /// requires the two counts to match.
        /// </summary>
        public bool AddWeight (double weight)
            {
            if (mWeight == null)
                mWeight = new List<double> ();
            mWeight.Add (weight);
            return true;
            }

        public int GetWeightCount ()
            {
            if (mWeight != null)
                return mWeight.Count;
            return 0;
            }

        public IEnumerable<double> Weights ()
            {
            if (mWeight != null)
                {
                foreach (double weight in mWeight)
                    {
                    yield return weight;
                    }
                }
            }

        /// <summary>
        /// Knots are stored as given, without sorting or checking for non-decreasing values: adding
        /// 1 and then 0 makes Knots yield 1 then 0.
        /// </summary>
        public bool AddKnot (double knot)
            {
            if (mKnot == null)
                mKnot = new List<double> ();
            mKnot.Add (knot);
            return true;
            }

        public int GetKnotCount ()
            {
            if (mKnot != null)
                return mKnot.Count;
            return 0;
            }

        public IEnumerable<double> Knots ()
            {
            if (mKnot != null)
                {
                foreach (double knot in mKnot)
                    {
                    yield return knot;
                    }
                }
            }

        /// <summary>
        /// Returns true whatever the order, point, weight and knot counts are.
        /// </summary>
        public bool ValidateConstruction ()
            {
            //-------------------------------------------------------------------------------------
            // No validation yet
            //-------------------------------------------------------------------------------------
            return true;
            }
        /// <summary>
        /// The cast selects the DDHandle overload for IBsplineCurve.
        /// </summary>
        public virtual void DispatchToDDHandler (AbstractDDHandler handler) { handler.DDHandle ((IBsplineCurve)this); }
        }

    /// <summary>
    /// Stores a surface's order, closed flag and declared control point count per direction, with
    /// one shared control point list, one weight list, and a separate knot list for each direction.
    /// </summary>
    [Serializable]
    public class BsplineSurface : IBsplineSurfaceConstruction
        {
        int mOrderU;
        bool mClosedU;
        /// <summary>
        /// These counts are plain values set by the caller, not derived from mControlPoint: after
        /// SetNumUControlPoint(3), SetNumVControlPoint(4) and five AddControlPoint calls, the
        /// getters return 3 and 4 while GetControlPointCount returns 5.
        /// </summary>
        int mNumUControlPoint;
        int mOrderV;
        bool mClosedV;
        int mNumVControlPoint;

        /// <summary>
        /// A single flat list for all points of both directions; this class does not define how its
        /// entries map to U and V.
        /// </summary>
        List<DPoint3d> mControlPoint = null;
        List<double> mWeight = null;
        List<double> mKnotU = null;
        List<double> mKnotV = null;


        public BsplineSurface ()
            {
            }


        public int GetOrderU ()
            {
            return mOrderU;
            }

        public bool SetOrderU (int orderU)
            {
            mOrderU = orderU;
            return true;
            }

        public bool GetClosedU ()
            {
            return mClosedU;
            }

        public bool SetClosedU (bool closedU)
            {
            mClosedU = closedU;
            return true;
            }

        public int GetNumUControlPoint ()
            {
            return mNumUControlPoint;
            }

        /// <summary>
        /// Nothing compares this value with the points actually added.
        /// </summary>
        public bool SetNumUControlPoint (int numUControlPoint)
            {
            mNumUControlPoint = numUControlPoint;
            return true;
            }

        public int GetOrderV ()
            {
            return mOrderV;
            }

        public bool SetOrderV (int orderV)
            {
            mOrderV = orderV;
            return true;
            }

        public bool GetClosedV ()
            {
            return mClosedV;
            }

        public bool SetClosedV (bool closedV)
            {
            mClosedV = closedV;
            return true;
            }

        public int GetNumVControlPoint ()
            {
            return mNumVControlPoint;
            }

        public bool SetNumVControlPoint (int numVControlPoint)
            {
            mNumVControlPoint = numVControlPoint;
            return true;
            }


        public bool AddControlPoint (DPoint3d controlPoint)
            {
            if (mControlPoint == null)
                mControlPoint = new List<DPoint3d> ();
            mControlPoint.Add (controlPoint);
            return true;
            }

        public int GetControlPointCount ()
            {
            if(mControlPoint != null)
                return mControlPoint.Count;
            return 0;
            }

        public IEnumerable<DPoint3d> ControlPoints()
            {
            if(mControlPoint != null)
                {
                foreach(DPoint3d point in mControlPoint)
                    {
                    yield return point;
                    }
                }
            }

        /// <summary>
        /// Weights are stored apart from the points, so matching their counts is left to the
        /// caller.
        /// </summary>
        public bool AddWeight (double weight)
            {
            if (mWeight == null)
                mWeight = new List<double> ();
            mWeight.Add (weight);
            return true;
            }

        public int GetWeightCount ()
            {
            if (mWeight != null)
                return mWeight.Count;
            return 0;
            }

        public IEnumerable<double> Weights ()
            {
            if (mWeight != null)
                {
                foreach (double weight in mWeight)
                    {
                    yield return weight;
                    }
                }
            }

        /// <summary>
        /// U knots go to their own list, so adding a U knot never changes GetKnotVCount.
        /// </summary>
        public bool AddKnotU (double knotU)
            {
            if (mKnotU == null)
                mKnotU = new List<double> ();
            mKnotU.Add (knotU);
            return true;
            }

        public int GetKnotUCount ()
            {
            if (mKnotU != null)
                return mKnotU.Count;
            return 0;
            }

        public IEnumerable<double> KnotUs ()
            {
            if (mKnotU != null)
                {
                foreach (double knot in mKnotU)
                    {
                    yield return knot;
                    }
                }
            }

        /// <summary>
        /// V knots are appended independently of U knots, each in call order.
        /// </summary>
        public bool AddKnotV (double knotV)
            {
            if (mKnotV == null)
                mKnotV = new List<double> ();
            mKnotV.Add (knotV);
            return true;
            }

        public int GetKnotVCount ()
            {
            if (mKnotV != null)
                return mKnotV.Count;
            return 0;
            }

        public IEnumerable<double> KnotVs ()
            {
            if (mKnotV != null)
                {
                foreach (double knot in mKnotV)
                    {
                    yield return knot;
                    }
                }
            }


        /// <summary>
        /// Returns true even when the declared U and V counts disagree with the stored lists.
        /// </summary>
        public bool ValidateConstruction ()
            {
            //-------------------------------------------------------------------------------------
            // No validation yet
            //-------------------------------------------------------------------------------------
            return true;
            }
        /// <summary>
        /// The cast selects the DDHandle overload for IBsplineSurface.
        /// </summary>
        public virtual void DispatchToDDHandler (AbstractDDHandler handler) { handler.DDHandle ((IBsplineSurface)this); }
        }
    }
