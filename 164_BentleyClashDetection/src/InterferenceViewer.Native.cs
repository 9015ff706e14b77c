using System;
using System.Runtime.InteropServices;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// The viewer's native half: it hands the selected clashes to the host's view modifiers (hilite, neighbourhood,
    /// zoom), which are the host's and draw nothing in its stand-in.
    /// </summary>
    public sealed partial class InterferenceViewer
    {
        public unsafe InterferenceViewer()
        {
            m_viewModifier = (ViewModifier*)Alloc(sizeof(ViewModifier));
            m_viewZoomer = (ViewZoomer*)Alloc(sizeof(ViewZoomer));
            m_viewClipModifierContext = (ViewClipModifierContext*)Alloc(sizeof(ViewClipModifierContext));
            m_viewHiliteModifierContext = (ViewHiliteModifierContext*)Alloc(sizeof(ViewHiliteModifierContext));
            m_neighborhoodViewModifierContext = (NeighborhoodViewModifierContext*)Alloc(sizeof(NeighborhoodViewModifierContext));
        }

        private static unsafe void* Alloc(int size)
        {
            byte* p = (byte*)Marshal.AllocHGlobal(size);
            for (int i = 0; i < size; i++) p[i] = 0;
            return p;
        }

        /// <summary>Hilites the clashing elements of the selection (two a clash).</summary>
        public unsafe void Show(ClashSelectionSet selectionSet, InterferenceViewerSettings settings, string jobInstanceId)
        {
            CheckDisposed();
            InterferenceResult[] results = selectionSet.GetAllNestedClashes();
            if (!SelectedResultsChanged(results))
                return;
            ClearViewHiliteModifierContext();
            ClearNeighborhoodViewModifierContext();
            m_viewHiliteModifierContext->HiliteCount = 2 * results.Length;
            m_viewModifier->Applied++;
        }

        /// <summary>Zooms the views to the selected clashes.</summary>
        public unsafe void Zoom(ClashSelectionSet selectionSet, InterferenceViewerSettings settings, bool selectedViewOnly)
        {
            CheckDisposed();
            _dRange3d range;
            EvaluateZoomRange(&range, selectionSet.GetAllNestedClashes(), settings.ZoomExtent);
            m_viewZoomer->Range = range;
            m_viewZoomer->ZoomCount++;
        }

        /// <summary>Takes the viewer's hilites and neighbourhood off the views.</summary>
        public void Clear()
        {
            CheckDisposed();
            ClearViewHiliteModifierContext();
            ClearNeighborhoodViewModifierContext();
            m_previouslySelectedResults = null;
        }

        private unsafe void FreeResources()
        {
            if (m_isDisposed)
                return;
            m_isDisposed = true;
            Marshal.FreeHGlobal((IntPtr)m_viewModifier);
            Marshal.FreeHGlobal((IntPtr)m_viewZoomer);
            Marshal.FreeHGlobal((IntPtr)m_viewClipModifierContext);
            Marshal.FreeHGlobal((IntPtr)m_viewHiliteModifierContext);
            Marshal.FreeHGlobal((IntPtr)m_neighborhoodViewModifierContext);
        }

        /// <summary>
        /// The range of the results' locations widened by zoomExtent percent of its size; false, with a huge volume,
        /// when no result has a location.
        /// </summary>
        private unsafe static bool EvaluateZoomRange(_dRange3d* zoomRange, InterferenceResult[] results, int zoomExtent)
        {
            bool found = false;
            foreach (InterferenceResult result in results)
            {
                _dPoint3d p;
                if (!result.TryGetLocation(&p))
                    continue;
                if (!found) { zoomRange->low = p; zoomRange->high = p; found = true; continue; }
                zoomRange->low.x = Math.Min(zoomRange->low.x, p.x); zoomRange->low.y = Math.Min(zoomRange->low.y, p.y); zoomRange->low.z = Math.Min(zoomRange->low.z, p.z);
                zoomRange->high.x = Math.Max(zoomRange->high.x, p.x); zoomRange->high.y = Math.Max(zoomRange->high.y, p.y); zoomRange->high.z = Math.Max(zoomRange->high.z, p.z);
            }
            double huge = 1e10;
            if (!found)
            {
                zoomRange->low.x = zoomRange->low.y = zoomRange->low.z = -huge;
                zoomRange->high.x = zoomRange->high.y = zoomRange->high.z = huge;
                return false;
            }
            double margin = zoomExtent / 100.0 * Math.Max(1.0, Math.Max(zoomRange->high.x - zoomRange->low.x, Math.Max(zoomRange->high.y - zoomRange->low.y, zoomRange->high.z - zoomRange->low.z)));
            zoomRange->low.x -= margin; zoomRange->low.y -= margin; zoomRange->low.z -= margin;
            zoomRange->high.x += margin; zoomRange->high.y += margin; zoomRange->high.z += margin;
            return true;
        }
    }
}
