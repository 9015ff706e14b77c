// Stands in for the CAD host's native functions that the plant modeller API calls (mdlModelRef_*, mdlVec_*, the
// element scan, undo and selection): they work on the CAD host stand-in's in-memory design file
// (stubs/DgnPlatform's Store), whose model and element blocks (NativeStore) are the DgnModelRef* and ElementRefBase*
// the API holds. What drives the host's screen (transients, view state, key-ins) does nothing here.
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using GDPoint3d = Bentley.GeometryNET.DPoint3d;
using Host = Bentley.MicroStation.Session;

namespace Bentley.OpenPlant.Modeler.Api
    {
    /// <summary>The host's native functions over the design-file store.</summary>
    internal static unsafe partial class Mstn
        {
        /// <summary>Master units per design-file unit: the stand-in's design files are in master units.</summary>
        internal const double UorPerUnit = 1.0;

        internal static ModelData Model (DgnModelRef* modelRef) { return NativeStore.Model ((DgnModel*)modelRef); }
        internal static DgnModelRef* Ref (ModelData model) { return (DgnModelRef*)NativeStore.ModelP (model); }
        internal static ElementData Element (ElementRefBase* elementRef) { return NativeStore.Element ((PersistentElementRef*)elementRef); }
        internal static ElementRefBase* Ref (ElementData element) { return (ElementRefBase*)NativeStore.ElementP (element); }

        /// <summary>The active model of the host session, or null when no design file is open.</summary>
        internal static DgnModelRef* mdlModelRef_getActive () { return Ref (Host.Instance.ActiveModel); }
        internal static bool mdlModelRef_isReadOnly (DgnModelRef* modelRef) { ModelData m = Model (modelRef); return null == m || m.File.ReadOnly; }
        internal static bool mdlModelRef_isActiveModel (DgnModelRef* modelRef) { return null != modelRef && Model (modelRef) == Host.Instance.ActiveModel; }
        /// <summary>A model of another file than the active one is a reference.</summary>
        internal static bool mdlModelRef_isReference (DgnModelRef* modelRef) { ModelData m = Model (modelRef); return null != m && null != Host.Instance.ActiveDesignFile && m.File != Host.Instance.ActiveDesignFile; }
        internal static double mdlModelRef_getUorPerSub (DgnModelRef* modelRef) { return UorPerUnit; }
        internal static double mdlModelRef_getSubPerMaster (DgnModelRef* modelRef) { return 1.0; }
        internal static DgnModel* mdlModelRef_getDgnModel (DgnModelRef* modelRef) { return (DgnModel*)modelRef; }
        internal static ElementRefBase* dgnModel_findElemByID (DgnModel* model, ulong id)
            {
            ModelData m = NativeStore.Model (model);
            return null == m ? null : Ref (m.FindElement (id));
            }
        internal static bool mdlElementRef_isEffectivelyLocked (DgnModelRef* modelRef, ElementRefBase* elementRef, bool checkModel) { return false; }

        internal static double mdlVec_getComponent (Bentley.DPoint3d* v, int index) { return 0 == index ? v->x : 1 == index ? v->y : v->z; }
        internal static void mdlVec_setComponent (Bentley.DPoint3d* v, double value, int index)
            {
            if (0 == index) v->x = value; else if (1 == index) v->y = value; else v->z = value;
            }
        internal static bool mdlVec_pointEqualUOR (Bentley.DPoint3d* a, Bentley.DPoint3d* b)
            {
            return Math.Abs (a->x - b->x) < 1e-6 && Math.Abs (a->y - b->y) < 1e-6 && Math.Abs (a->z - b->z) < 1e-6;
            }

        /// <summary>The element nearest the point whose range holds it, skipping the given element; null when none.</summary>
        internal static ElementRefBase* ScanElementAtPoint (ElementRefBase* skip, DgnModelRef* modelRef, Bentley.DPoint3d* point, std.ElementTypeVector* typesToSkip)
            {
            ModelData m = Model (modelRef);
            if (null == m || null == point)
                return null;
            ElementData skipped = Element (skip);
            Bentley.DPoint3d p = *point;
            foreach (ElementData e in m.LiveElements)
                if (e != skipped && 0 != e.EcInstances.Count && Holds (e.Range, p))
                    return Ref (e);
            return null;
            }

        static bool Holds (double[] r, Bentley.DPoint3d p)
            {
            const double tol = 1e-6;
            return p.x >= r[0] - tol && p.y >= r[1] - tol && p.z >= r[2] - tol && p.x <= r[3] + tol && p.y <= r[4] + tol && p.z <= r[5] + tol;
            }

        // ---- the host's session: undo, selection, states and key-ins drive its user interface
        internal static void mdlUndo_setActive (bool active) { }
        internal static void mdlUndo_startGroup () { }
        internal static void mdlUndo_endGroup () { }
        internal static void mdlSelect_freeAll () { }
        internal static void mdlState_clear () { }
        internal static void mdlState_startDefaultCommand () { }
        internal static char* mdlVersion_getProductVersionString () { return NativeStore.String (typeof (Mstn), "version", "1.0"); }
        }

    /// <summary>The host's native functions under the name the API's C# half uses for them.</summary>
    internal static unsafe class NativeMethods
        {
        internal static DgnModelRef* mdlModelRef_getActive () { return Mstn.mdlModelRef_getActive (); }
        internal static bool mdlVec_pointEqualUOR (Bentley.DPoint3d* a, Bentley.DPoint3d* b) { return Mstn.mdlVec_pointEqualUOR (a, b); }
        internal static ElementRefBase* ScanElementAtPoint (ElementRefBase* skip, DgnModelRef* modelRef, Bentley.DPoint3d* point, std.ElementTypeVector* typesToSkip)
            {
            return Mstn.ScanElementAtPoint (skip, modelRef, point, typesToSkip);
            }
        /// <summary>Nozzles of the older equipment format: templated equipment has none (see its caller).</summary>
        internal static IECInstance ConvertNozzleInstance (IECInstance oldNozzle) { return null; }
        /// <summary>Smart solids are the host's solid modeller: not available (non-zero status).</summary>
        internal static int GenerateSmartSolid (EditElementHandle* source, EditElementHandle* target) { return 1; }
        }
    }
