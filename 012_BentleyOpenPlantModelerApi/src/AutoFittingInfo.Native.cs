// The native half of AutoFittingInfo and ElementHandleHolder (not shipped), written from their callers: an
// auto-fitting end is the port of the component nearest the picked point, with native point buffers for its point,
// direction, orientation, intersection and original point; the holder frees the element handle it holds.
using System;
using System.Runtime.InteropServices;
using Bentley.Building.Mechanical.Components;
using DPoint3d = Bentley.DPoint3d;

namespace Bentley.OpenPlant.Modeler.Api
    {
    partial class AutoFittingInfo
        {
        public unsafe AutoFittingInfo (BMECObject component, DPoint3d* pPoint)
            {
            _object = component;
            _pt = Alloc (); _dir = Alloc (); _orientation = Alloc (); _intersectPt = Alloc (); _originalPt = Alloc ();
            if (null != pPoint)
                *_pt = *_intersectPt = *_originalPt = *pPoint;
            Port port = component.FindClosestPort (pPoint);
            _closest = null == port ? 0 : Math.Max (0, component.Ports.IndexOf (port));
            if (null != port)
                {
                _pt->x = port.Location.X; _pt->y = port.Location.Y; _pt->z = port.Location.Z;
                component.GetNthPointDirection (_dir, _closest);
                component.GetNthPointOrientation (_orientation, _closest);
                _endPrep = port.EndPreparation;
                _resolver = new DimensionResolver (port);
                }
            }

        static unsafe DPoint3d* Alloc ()
            {
            DPoint3d* p = (DPoint3d*)Marshal.AllocHGlobal (sizeof (DPoint3d));
            *p = default (DPoint3d);
            return p;
            }

        /// <summary>Forgets the points.</summary>
        public unsafe void Clear ()
            {
            foreach (IntPtr p in new[] { (IntPtr)_pt, (IntPtr)_dir, (IntPtr)_orientation, (IntPtr)_intersectPt, (IntPtr)_originalPt })
                if (IntPtr.Zero != p)
                    *(DPoint3d*)p = default (DPoint3d);
            _originalPointSaved = false;
            }

        unsafe void FreeNativeResources (bool disposing)
            {
            foreach (IntPtr p in new[] { (IntPtr)_pt, (IntPtr)_dir, (IntPtr)_orientation, (IntPtr)_intersectPt, (IntPtr)_originalPt })
                if (IntPtr.Zero != p)
                    Marshal.FreeHGlobal (p);
            _pt = _dir = _orientation = _intersectPt = _originalPt = null;
            }
        }

    internal partial class ElementHandleHolder
        {
        unsafe void FreeNativeResources (bool disposing)
            {
            MdlInterop.FreeEditElementHandle (_elementHandle);
            _elementHandle = null;
            }
        }
    }
