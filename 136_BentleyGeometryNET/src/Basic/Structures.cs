/*
 * Holds the geometry definitions Operation, ParametricSurfacePatch, PointChain, PointGroup and
 * Polygon as mutable builders. Each class keeps its items in a list that is created only on the
 * first add, so a null list stands for "no items": counts then return 0 and enumerations yield
 * nothing. Every add and set method stores what it is given and returns true, and every
 * ValidateConstruction accepts any state. DispatchToDDHandler casts to the class's read interface
 * so that the matching DDHandle overload on the handler is chosen. Polygon also gives views with
 * and without a repeated closing point.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Basic
    {
    //==========================================================================  
    // Operation implementation class
    //==========================================================================  
    [Serializable]
    public class Operation : Common.IOperationConstruction
        {
        /// <summary>
        /// Stays null until SetName is called, so GetName returns null on a fresh instance.
        /// </summary>
        string mName;
        /// <summary>
        /// Created lazily by AddMember; every reader checks for null before touching it.
        /// </summary>
        List<Common.IGeometry> mMembers;

        //==========================================================================  
        // Constructor
        //==========================================================================  
        public Operation ()
            {
            }

        //==========================================================================  
        // IOperation Implementation
        //==========================================================================  
        public string GetName ()
            {
            return mName;
            }

        /// <summary>
        /// Overwrites any earlier name, accepts null, and always reports success.
        /// </summary>
        public bool SetName (string name)
            {
            mName = name;
            return true;
            }

        /// <summary>
        /// Null and duplicate members are appended as given, and Members yields them in the order
        /// they were added.
        /// </summary>
        public bool AddMember (Common.IGeometry member)
            {
            if (null == mMembers)
                {
                mMembers = new List<Common.IGeometry> ();
                }

            mMembers.Add (member);
            return true;
            }

        public int GetMemberCount ()
            {
            if (null != mMembers)
                {
                return mMembers.Count;
                }
            return 0;
            }

        /// <summary>
        /// Runs lazily over the live list, so adding a member while a caller is still enumerating
        /// makes the List enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerable<Common.IGeometry> Members ()
            {
            if (null != mMembers)
                {
                foreach (var member in mMembers)
                    {
                    yield return member;
                    }
                }
            yield break;
            }

        /// <summary>
        /// Returns true even with no name and no members.
        /// </summary>
        public bool ValidateConstruction ()
            {
			return true;
			}
	  
        /// <summary>
        /// The cast makes the compiler pick the DDHandle overload for IOperation instead of one
        /// taking the concrete type; the method is virtual, so a subclass can dispatch as a
        /// different interface.
        /// </summary>
        public virtual void DispatchToDDHandler (Common.AbstractDDHandler handler)
            {
            handler.DDHandle ((Common.IOperation) this);
            }
        };

    //==========================================================================  
    // ParametricSurfacePatch implementation class
    //==========================================================================  
    [Serializable]
    public class ParametricSurfacePatch : Common.IParametricSurfacePatchConstruction
        {
        /// <summary>
        /// Holds the enum's default value until SetLoopType is called.
        /// </summary>
        Common.LoopType                             mLoopType;
        /// <summary>
        /// Null until SetSurface is called.
        /// </summary>
        Common.IParametricSurface                   mSurface;
        /// <summary>
        /// Boundary chains, created lazily by AddCurveChain and kept in the order they were added.
        /// </summary>
        List<Common.ICurveChain>                    mLoops;

        //==========================================================================  
        // Constructor
        //==========================================================================  
        public ParametricSurfacePatch ()
            {
            }

        //==========================================================================  
        // ParametricSurfacePatch Implementation
        //==========================================================================  
        public Common.LoopType GetLoopType ()
            {
            return mLoopType;
            }

        public bool SetLoopType (Common.LoopType loopType)
            {
            mLoopType = loopType;
            return true;
            }

        public Common.IParametricSurface GetSurface ()
            {
            return mSurface;
            }

        /// <summary>
        /// Replaces any earlier surface without checking it and always returns true.
        /// </summary>
        public bool SetSurface (Common.IParametricSurface surface)
            {
            mSurface = surface;
            return true;
            }

        /// <summary>
        /// Nothing checks how the chains relate to the surface or to each other; they are only
        /// collected.
        /// </summary>
        public bool AddCurveChain (Common.ICurveChain loop)
            {
            if (null == mLoops)
                {
                mLoops = new List<Common.ICurveChain> ();
                }

            mLoops.Add (loop);
            return true;
            }

        public int GetCurveChainCount ()
            {
            if (null != mLoops)
                {
                return mLoops.Count;
                }
            return 0;
            }

        public IEnumerable<Common.ICurveChain> CurveChains ()
            {
            if (null != mLoops)
                {
                foreach (var loop in mLoops)
                    {
                    yield return loop;
                    }
                }
            yield break;
            }

        /// <summary>
        /// Returns true even with no surface and no loops.
        /// </summary>
        public bool ValidateConstruction ()
            {
			return true;
			}
      
        public virtual void DispatchToDDHandler (Common.AbstractDDHandler handler)
            {
            // The cast selects the DDHandle overload for IParametricSurfacePatch.
            handler.DDHandle ((Common.IParametricSurfacePatch) this);
            }
        };

    //==========================================================================  
    // PointChain implementation class
    //==========================================================================  
    [Serializable]
    public class PointChain : Common.IPointChainConstruction
        {
        /// <summary>
        /// Ordered points of the chain, created lazily by AddPoint.
        /// </summary>
        List<Common.ISinglePoint>   mPoint;

        //==========================================================================  
        // Constructor
        //==========================================================================  
        public PointChain ()
            {
            }

        //==========================================================================  
        // PointChain Implementation
        //==========================================================================  
        public bool AddPoint (Common.ISinglePoint Point)
            {
            if (null == mPoint)
                {
                mPoint = new List<Common.ISinglePoint> ();
                }

            mPoint.Add (Point);
            return true;
            }

        public int GetPointCount ()
            {
            if (null != mPoint)
                {
                return mPoint.Count;
                }
            return 0;
            }

        /// <summary>
        /// Yields points in the order they were added, and nothing when none were added.
        /// </summary>
        public IEnumerable<Common.ISinglePoint> Points ()
            {
            if (null != mPoint)
                {
                foreach (var point in mPoint)
                    {
                    yield return point;
                    }
                }
            yield break;
            }

        public bool ValidateConstruction ()
            {
			return true;
			}

        public virtual void DispatchToDDHandler (Common.AbstractDDHandler handler)
            {
            // The cast selects the DDHandle overload for IPointChain.
            handler.DDHandle ((Common.IPointChain) this);
            }
        };

    //==========================================================================  
    // PointGroup implementation class
    //==========================================================================  
    [Serializable]
    public class PointGroup : Common.IPointGroupConstruction
        {
        /// <summary>
        /// Unordered-by-intent group of IPoint members, but stored and enumerated in the order they
        /// were added.
        /// </summary>
        List<Common.IPoint>   mMember;

        //==========================================================================  
        // Constructor
        //==========================================================================  
        public PointGroup ()
            {
            }

        //==========================================================================  
        // PointGroup Implementation
        //==========================================================================  
        public bool AddMember (Common.IPoint member)
            {
            if (null == mMember)
                {
                mMember = new List<Common.IPoint> ();
                }

            mMember.Add (member);
            return true;
            }

        public int GetMemberCount ()
            {
            if (null != mMember)
                {
                return mMember.Count;
                }
            return 0;
            }

        public IEnumerable<Common.IPoint> Members ()
            {
            if (null != mMember)
                {
                foreach (var member in mMember)
                    {
                    yield return member;
                    }
                }
            yield break;
            }

        public bool ValidateConstruction ()
            {
			return true;
			}

        public virtual void DispatchToDDHandler (Common.AbstractDDHandler handler)
            {
            // The cast selects the DDHandle overload for IPointGroup.
            handler.DDHandle ((Common.IPointGroup) this);
            }
        };

    //==========================================================================  
    // Polygon implementation class
    //==========================================================================  
    [Serializable]
    public class Polygon : Common.IPolygonConstruction
        {
        /// <summary>
        /// Raw vertices exactly as added; the last one may or may not repeat the first, and the
        /// closure-aware members below handle both layouts.
        /// </summary>
        List<DPoint3d>   mPoint;

        //==========================================================================  
        // Constructor
        //==========================================================================  
        public Polygon ()
            {
            }

        //==========================================================================  
        // Polygon Implementation
        //==========================================================================  
        public bool AddPoint (DPoint3d point)
            {
            if (null == mPoint)
                {
                mPoint = new List<DPoint3d> ();
                }

            // Appends even if the point equals the previous one or the first one.
            mPoint.Add (point);
            return true;
            }

        public int GetPointCount ()
            {
            if (null != mPoint)
                {
                return mPoint.Count;
                }
            return 0;
            }

        public IEnumerable<DPoint3d> Points ()
            {
            if (null != mPoint)
                {
                foreach (var point in mPoint)
                    {
                    yield return point;
                    }
                }
            yield break;
            }

        public bool ValidateConstruction ()
            {
			return true;
			}

        public virtual void DispatchToDDHandler (Common.AbstractDDHandler handler)
            {
            // The cast selects the DDHandle overload for IPolygon.
            handler.DDHandle ((Common.IPolygon) this);
            }

        /// <summary>
        /// Needs more than two points, so A,A or A,B,A is never treated as closed, while A,B,C,A
        /// is; the ends are compared with DPoint3d.Equals.
        /// </summary>
        public bool HasClosurePoint()
            {
            int n = GetPointCount ();

            if(n > 2)
                {
                DPoint3d point = mPoint[n-1];
                return mPoint[0].Equals (point);
                }
            return false;
            }


        // Polygon not necessarily stored with opening and closing points equal ... 
        public IEnumerable<DSegment3d> Edges()
            {
            // Despite its name, this is the stored point count, not a segment count.
            int segmentCount = GetPointCount ();
            bool hasClosurePoint = this.HasClosurePoint();
            // Only the test nFullEdges > 0 uses this value, and it holds whenever at least one
            // point is stored.
            int nFullEdges = hasClosurePoint ? segmentCount  -1 : segmentCount;
            DPoint3d xyzA, xyzB, polygonClosureXYZ;

            if (nFullEdges > 0)
                {
                polygonClosureXYZ = mPoint [0];
                xyzA = polygonClosureXYZ;
                // Pairs each stored point with the next. For A,B,C,A this gives AB, BC and CA,
                // with the stored closure supplying the last edge. For A,B,C it gives AB and BC,
                // and the closing CA is added after the loop.
                for (int i = 1; i < segmentCount; i++)
                    {
                    xyzB = mPoint [i];
                    // A new segment is built for each pair, so callers receive copies of the
                    // endpoints.
                    yield return (new DSegment3d(xyzA, xyzB));
                    xyzA = xyzB;
                    }
                // If there is no known closure the other end of the stored points needs to close ...
                if (!hasClosurePoint)
                    yield return new DSegment3d (xyzA, polygonClosureXYZ);
                }
            yield break;
            }

        public int EdgeCount()
            {
            // Agrees with how many segments Edges yields. A,B,C and A,B,C,A both give 3. A single
            // point gives 1, because Edges then yields one segment from the point back to itself.
            return this.GetPointCount () - (this.HasClosurePoint () ? 1 : 0);
            }


        /// <summary>
        /// Always ends on the first point. A,B,C yields A,B,C,A, and A,B,C,A is yielded unchanged;
        /// an empty polygon yields nothing.
        /// </summary>
        public IEnumerable<DPoint3d> PointsWithClosure()
            {
            int n = GetPointCount ();
            bool hasClosurePoint = this.HasClosurePoint ();
            if (n > 0)
                {
                for (int i = 0; i < n; i++)
                    yield return mPoint [i];
                // The first point is appended only when it is not already stored at the end.
                if (!hasClosurePoint)
                    yield return mPoint [0];
                }
            yield break;
            }

        public int PointCountWithClosure()
            {
            // Adds one for the appended first point, so A,B,C gives 4 and A,B,C,A stays 4.
            return GetPointCount () + (HasClosurePoint () ? 0 : 1);
            }


        /// <summary>
        /// Drops a stored closing duplicate, so A,B,C,A yields A,B,C. A,B,A is left whole, because
        /// HasClosurePoint needs more than two points.
        /// </summary>
        public IEnumerable<DPoint3d> PointsNoClosure ()
            {
            int n = GetPointCount ();
            if (this.HasClosurePoint ())
                n--;
            for (int i = 0; i < n; i++)
                yield return mPoint [i];
            yield break;
            }

        public int PointCountNoClosure ()
            {
            // Matches the number of points PointsNoClosure yields, and equals EdgeCount for the
            // same polygon.
            return GetPointCount () - (HasClosurePoint () ? 1 : 0);
            }

        };
    }
