/*
 * Groups the backward relationships of each target that an IfcSwizzler returns by relationship
 * class and passes each group to SwizzleBackRelationships, stopping at the first nonzero status.
 * The rest are standalone helpers: name cleanup for identifiers, EC attribute and class checks,
 * and a recursive walk over element descriptor chains. There are also B-spline parameter utilities
 * and 2D point, polygon and seam-buffer routines that work on raw pointers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Bentley.Interop.MicroStationDGN;
using Bentley.Exceptions;
using Bentley.DGNECPlugin;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using Bentley.Geometry;
using Bentley.Ustn;
using Bentley.ECSystem;
using Bentley.EC.Persistence;
using Bentley;
using System.Collections;

    internal unsafe partial class Module1
        {
        /// <summary>
        /// Returns the first nonzero status from ProcessBackwardRelationships and skips the
        /// remaining targets; returns 0 when the target list is null or empty.
        /// </summary>
        public static unsafe int ProcessBackwardTargets (IfcSwizzler swizzler, DgnModelRef* pModelRef)
            {
            int                         status = 0;
            List<IECInstance> backTargets = swizzler.GetBackwardTargets ();
            if (null != backTargets)
                {
                foreach (IECInstance backTarget in backTargets)
                    {
                    if (0 != (status = ProcessBackwardRelationships (backTarget, swizzler, pModelRef)))
                        break;
                    };
                }
            return status;
            }
        /// <summary>
        /// A null target yields 0 without querying the swizzler, so a null target is not treated as
        /// a failure.
        /// </summary>
        public static unsafe int ProcessBackwardRelationships (IECInstance target, IfcSwizzler swizzler, DgnModelRef* pModelRef)
            {
            int                         status = 0;
            List<IECRelationshipInstance> relInstances = null;
            Dictionary<IECRelationshipClass, List<IECRelationshipInstance>> relationships;

            if (null == target) return (0);
            List<IECRelationshipInstance> backwardRelationships = swizzler.GetBackwardRelationships (target);

            // Buckets relationships by their class so that each call to SwizzleBackRelationships
            // receives only instances of one relationship class.
            relationships = new Dictionary<IECRelationshipClass, List<IECRelationshipInstance>> ();

            foreach (IECRelationshipInstance relationship in backwardRelationships)
                {
                IECRelationshipClass    relClass = (IECRelationshipClass)relationship.ClassDefinition;
                relInstances = null;
                // On a miss TryGetValue leaves relInstances null, which the next check uses to
                // create and register the bucket.
                relationships.TryGetValue (relClass, out relInstances);
                if (null == relInstances)
                    {
                    relInstances = new List<IECRelationshipInstance> ();
                    relationships[relClass] = relInstances;
                    }
                relInstances.Add (relationship);
                }

            // Now process 'related' objects by their relationship
            foreach (IECRelationshipClass relClass in relationships.Keys)
                {
                // Groups are visited in the dictionary's enumeration order, not in a sorted order,
                // and the first nonzero status ends the loop.
                if (0 != (status = SwizzleBackRelationships (relationships[relClass], swizzler, pModelRef)))
                    break;
                };

            return status;
            }

        /// <summary>
        /// Example: "Pset_Wall-Common" loses "Pset" to become "_Wall-Common", and then '-' becomes
        /// '_', giving "_Wall_Common". Only the three listed casings are removed, so "PSET" stays.
        /// </summary>
        public static string ToIdentifier (string stringName)
            {
            StringBuilder name = new StringBuilder (stringName);

            name.Replace ("PSet", "");
            name.Replace ("Pset", "");
            name.Replace ("pset", "");

            for (int i = 0; i < name.Length; i++)
                {
                char c = name[i];
                // Any character outside ASCII letters, digits and underscore is overwritten in
                // place, so the length never changes here.
                if ((c < '0' || c > '9') && (c < 'A' || c > 'Z') && (c < 'a' || c > 'z') && c != '_')
                    name[i] = '_';
                }

            // A leading digit gets an underscore prefix, so "3D Box" becomes "3D_Box" and then
            // "_3D_Box".
            if (name.Length > 0 && name[0] >= '0' && name[0] <= '9')
                name.Insert (0, "_");

            return name.ToString ();
            }

        /// <summary>
        /// Occurrences are removed anywhere in the string, not just at the start.
        /// </summary>
        public static string StripPsetPrefix (string stringName)
            {
            StringBuilder name = new StringBuilder (stringName);

            // Each underscore form is removed before its bare form, so "Pset_Door" becomes "Door";
            // in the reverse order it would become "_Door".
            name.Replace ("PSet_", "");
            name.Replace ("PSet", "");
            name.Replace ("Pset_", "");
            name.Replace ("Pset", "");
            name.Replace ("pset_", "");
            name.Replace ("pset", "");

            return name.ToString ();
            }

        public static int CountChangeSetInstances (ChangeSet changeSet)
            {
            int count = 0;
            // Counts by enumerating the whole change set with the default flags, so the cost grows
            // with the number of instances.
            IEnumerator<IECInstance> instances = changeSet.GetEnumerator (default (ChangeSetEnumeratorFlags));
            while (instances.MoveNext ())
                count++;

            return count;
            }

        /// <summary>
        /// Returns false only when an OPTIONAL custom attribute is present and its Value is 0. A
        /// null container or a missing attribute counts as visible.
        /// </summary>
        public static bool IsOptionalAttributeVisible (IECCustomAttributeContainer ecClass, IECSchema schema)
            {
            if (null != ecClass)
                {
                IECInstance optional = ecClass.GetCustomAttributes (schema.GetClass ("OPTIONAL"));
                if (null != optional && optional["Value"].IntValue == 0)
                    return false;
                }

            return true;
            }

        public static bool IsTypeInstance (IECInstance ecInstance)
            {
            if (null == ecInstance)
                return false;

            IECClass ecClass = ecInstance.ClassDefinition;
            while (null != ecClass)
                {
                if (ecClass.Name == "TYPE")
                    return true;

                // Only the first base class is followed, so the search walks a single inheritance
                // chain and ends when BaseClasses is null.
                ecClass = (null != ecClass.BaseClasses) ? ecClass.BaseClasses[0] : null;
                }

            return false;
            }

        /// <summary>
        /// Walks the sibling chain through h.next. Type 2 descends into the first child's chain
        /// recursively, and type 35 is passed to ProcessSharedCell. Other types are skipped, and
        /// the result is always 0.
        /// </summary>
        public static unsafe int ProcessElementDescriptors (msElementDescr* pEd, uint levelId, DgnModelRef* pModelRef)
            {
            for (; null != pEd; pEd = pEd->h.next)
                {
                int type = pEd->el.ehdr.type;

                if (2 == type)
                    ProcessElementDescriptors (pEd->h.firstElem, levelId, pModelRef);
                else if (35 == type)
                    ProcessSharedCell (&pEd->el, levelId, pModelRef);
                }

            return 0;
            }

        public unsafe static void HandleErrorCode (int err)
            {
            }

        public unsafe static void AddUniqueString (List<string> strings, string @string)
            {
            if (null == strings || null == @string)
                return;

            foreach (var existing in strings)
                {
                if (@string == existing)
                    return;
                }

            strings.Add (@string);
            }

        public static unsafe void mdlBspline_extractParameterRange
            (
            double*       minP,
            double*       maxP,
            double*       knotP,
            bSplineParam* paramP
            )
            {
            // Nothing is written unless both outputs are non-null. paramP is dereferenced only
            // when knots are supplied.
            if (minP != null && maxP != null)
                {
                if (knotP != null)
                    {
                    *minP   = knotP [ paramP->order - 1 ];
                    *maxP   = (paramP->closed != 0) ? knotP [ paramP->order - 1 + paramP->numPoles ] : knotP [ paramP->numPoles ];
                    }
                else
                    {
                    *minP   = 0.0;
                    *maxP   = 1.0;
                    }
                }
            }
        /// <summary>
        /// Closed curves wrap by whole periods, so 2.3 becomes 0.3 and -0.25 becomes 0.75, while
        /// exactly 1.0 stays 1.0. Open curves keep values up to 1+1e-8 unchanged, set larger ones
        /// to 1.0 and set negatives to 0.0.
        /// </summary>
        public static double NormalizeParameter (double value, int closed)
            {
            const double     PARAM_BIAS = 0.00000001;

            if (closed != 0)
                {
                while (value > 1.0) value = value - 1.0;
                while (value < 0.0) value = value + 1.0;
                }
            else
                {
                if (value > 1.0 + PARAM_BIAS) value = 1.0;
                else if (value < 0.0) value = 0.0;
                }

            return value;
            }
        /// <summary>
        /// Returns 1 when both coordinates differ by less than 1e-8 in absolute terms, and 0
        /// otherwise.
        /// </summary>
        public static unsafe int PointsEqual2d (_dPoint2d* point1P, _dPoint2d* point2P)
            {
            if (System.Math.Abs(point1P->x - point2P->x) < 1e-8 && System.Math.Abs(point1P->y - point2P->y) < 1e-8)
                return 1;
            else
                return 0;
            }
        /// <summary>
        /// Sums (y1+y0)(x0-x1) over every edge, including the closing edge from the last point back
        /// to the first. The result is twice the signed area, not halved. Example: the unit square
        /// (0,0),(1,0),(1,1),(0,1) gives 2.
        /// </summary>
        public static unsafe double ComputePolygonArea (_dPoint2d* points, int nPoints)
            {
            _dPoint2d*  point1P;
            // nPoints must be at least 1, because last is computed from nPoints-1 and the loop
            // runs up to and including it.
            _dPoint2d*  last   = &points[nPoints-1];
            _dPoint2d*  point0P;
            double      area   = 0.0;

            for (point0P = points; point0P <= last; point0P++)
                {
                point1P = (point0P == last) ? points : (point0P + 1);

                area += ( point1P->y + point0P->y) * (point0P->x - point1P->x);
                }

            return  area;
            }
        /// <summary>
        /// Index of the first coordinate in an interleaved pair of doubles, used by
        /// ClampUnitParameters.
        /// </summary>
        public const int X              = 0;
        /// <summary>
        /// Appends to the growable buffer through mdlBuffer_typeDpoint2d, which receives the
        /// buffer, its size and its count by pointer.
        /// </summary>
        public static unsafe void AppendSeamLinkPoints
            (
            _dPoint2d**   seamPPtr,
            int*          bufferSizePtr,
            int*          nSeamPoints,
            seamLink*     link,
            _dPoint2d*    uvPoints,
            int           nPoints
            )
            {
            _dPoint2d*   current    = uvPoints + nPoints;

            // link->start is added only when it differs from the point at startPrev, so no
            // duplicate point is appended at the join.
            if (0 == PointsEqual2d (&link -> start, link -> startPrev))
                mdlBuffer_typeDpoint2d (seamPPtr, bufferSizePtr, nSeamPoints, &link -> start);

            // Treats uvPoints as a ring of nPoints and wraps from one past the end back to the
            // first point. link->end must lie in that ring, or the loop never stops.
            for (_dPoint2d* pt = link -> startPrev; ; pt++)
                {
                if (pt == current)
                    pt = uvPoints;

                mdlBuffer_typeDpoint2d (seamPPtr, bufferSizePtr, nSeamPoints, pt);
                if (pt == link -> end)
                    break;
                }

            mdlBuffer_typeDpoint2d (seamPPtr, bufferSizePtr, nSeamPoints, link -> end);

            // endNext is appended only when it differs from end, for the same reason as at the
            // start.
            if (0 == PointsEqual2d (&link -> endNext, link -> end))
                mdlBuffer_typeDpoint2d (seamPPtr, bufferSizePtr, nSeamPoints, &link -> endNext);
            }  

        public static unsafe void ClampUnitParameters
            (
            double*  pointP,
            int      nPoints
            )
            {
            double*  last   = pointP + nPoints * 2; // this calculates 'nPoints*2*sizeof(double)'
            double*  curr;

            // Steps over pairs of doubles and examines only the X value of each. Any X above
            // 1-1e-6 is set to 0.0, so 0.9999995 becomes 0.0 while 0.999998 stays unchanged.
            for (curr = pointP; curr < last; curr += 2)
                {
                if (curr[X] > 1-1e-6)
                    curr[X] = 0.0;
                }
            }
        }
