// Stands in for the native geometry core (BentleyGeom) that Bentley.GeometryNET calls into:
// solid primitives, kept as their type, capped flag, defining scalars and base curves.
using System;
using Bentley;

namespace Bentley
    {
    public unsafe partial struct ISolidPrimitive
        {
        /// <summary>A solid of the given type from its defining scalars (at most 24).</summary>
        public static ISolidPrimitive* Create (int type, double[] data, bool capped)
            {
            ISolidPrimitive* p = NativeHeap.New<ISolidPrimitive> ();
            p->type = type;
            p->capped = capped;
            for (int i = 0; i < data.Length && i < 24; i++)
                p->data[i] = data[i];
            return p;
            }

        public static ISolidPrimitive* Clone (ISolidPrimitive* source)
            {
            ISolidPrimitive* p = Create (source->type, GetData (source), source->capped);
            for (int i = 0; i < GetCurveCount (source); i++)
                {
                CurveVector* curve = CurveVector.Clone (GetCurve (source, i));
                AddCurve (p, curve);
                NativeHeap.Release (curve);
                }
            return p;
            }

        /// <summary>Replaces the defining scalars.</summary>
        public static void SetData (ISolidPrimitive* p, double[] data)
            {
            for (int i = 0; i < data.Length && i < 24; i++)
                p->data[i] = data[i];
            }

        /// <summary>Removes the base curves.</summary>
        public static void ClearCurves (ISolidPrimitive* p) { Bentley.GeometryNET.FfiHelpers.DllExtern.norlaniaCurveVector_empty (&p->curves); }

        /// <summary>Appends a base curve (extrusion profile, sweep profile, ruled contour).</summary>
        public static void AddCurve (ISolidPrimitive* p, CurveVector* curve)
            {
            ICurvePrimitive* child = ICurvePrimitive.CreateChildCurveVector (curve);
            p->curves.v.Add (new CurvePrimitivePtr { ptr = child });
            }

        public static double[] GetData (ISolidPrimitive* p)
            {
            double[] data = new double[24];
            for (int i = 0; i < 24; i++)
                data[i] = p->data[i];
            return data;
            }

        public static bool GetCapped (ISolidPrimitive* p) { return p->capped; }
        public static int GetCurveCount (ISolidPrimitive* p) { return (int)p->curves.v.Count; }
        public static CurveVector* GetCurve (ISolidPrimitive* p, int i) { return p->curves.v.At ((uint)i)->ptr->child; }

        public static int bmdlDgnGeomTypeAdapter_solidPrimitiveType_toInt (ISolidPrimitive* p) { return p->type; }

        public static bool bmdlDgnGeomAdapter_isSameStructure (ISolidPrimitive* a, ISolidPrimitive* b)
            {
            if (a->type != b->type || a->curves.v.Count != b->curves.v.Count)
                return false;
            for (uint i = 0; i < a->curves.v.Count; i++)
                if (!CurveVector.IsSameStructure (a->curves.v.At (i)->ptr->child, b->curves.v.At (i)->ptr->child))
                    return false;
            return true;
            }

        public static bool bmdlDgnGeomAdapter_isSameStructureAndGeometry (ISolidPrimitive* a, ISolidPrimitive* b, double tolerance)
            {
            if (!bmdlDgnGeomAdapter_isSameStructure (a, b) || a->capped != b->capped)
                return false;
            for (int i = 0; i < 24; i++)
                if (Math.Abs (a->data[i] - b->data[i]) > tolerance)
                    return false;
            for (uint i = 0; i < a->curves.v.Count; i++)
                if (!CurveVector.IsSameStructureAndGeometry (a->curves.v.At (i)->ptr->child, b->curves.v.At (i)->ptr->child, tolerance))
                    return false;
            return true;
            }
        }
    }

public unsafe partial class NativeModule
    {
    public static void SolidPrimitive_SetCapped (ISolidPrimitive* p, bool capped) { p->capped = capped; }
    }
