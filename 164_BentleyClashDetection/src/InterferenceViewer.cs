using System;
using System.Runtime.InteropServices;
using Bentley.MstnPlatformNET;


namespace Bentley.ClashDetection
{
	/// <summary>
	/// Class used to display clashing elements in a design file viewer.
	/// </summary>
	public sealed partial class InterferenceViewer : IDisposable
    {
        #region Members
        private bool m_isDisposed = false;
        /// <summary>
        /// Holds the last selection passed to SelectedResultsChanged; null until the first call, so
        /// that call always reports a change.
        /// </summary>
        InterferenceResult[] m_previouslySelectedResults = null;
        unsafe ViewModifier* m_viewModifier;
        unsafe ViewZoomer* m_viewZoomer;
		unsafe ViewClipModifierContext* m_viewClipModifierContext;
		unsafe ViewHiliteModifierContext* m_viewHiliteModifierContext;
		unsafe NeighborhoodViewModifierContext* m_neighborhoodViewModifierContext;
        #endregion Members
        /// <summary>
        /// IDispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Finalizer
        /// </summary>
		~InterferenceViewer()
        {
            Dispose(false);
        }
        /// <summary>
        /// ClearViewHiliteModifierContext
        /// </summary>
        private unsafe void ClearViewHiliteModifierContext()
        {
            m_viewHiliteModifierContext->ClearHilites();
        }
        /// <summary>
        /// ClearNeighborhoodViewModifierContext
        /// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool ClearNeighborhoodViewModifierContext()
        {
            m_neighborhoodViewModifierContext->GetNeighborhoodToModify()->Clear();
            m_neighborhoodViewModifierContext->GetNewNeighborhood()->Clear();
            return true;
        }

		/// <summary>
		/// Helper method to get a huge volume when no hit is found.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe static bool EvaluateZoomRange(_dRange3d* zoomRange, InterferenceResult result, int zoomExtent)
		{
			// Wraps the single result in an array so both overloads share one zoom evaluation.
			InterferenceResult[] results = { result };
			return EvaluateZoomRange(zoomRange, results, zoomExtent);
		}

        /// <summary>
        /// Helper method to detect changes in the selection.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
		private bool SelectedResultsChanged(InterferenceResult[] selectedResults)
		{
			InterferenceResult[] cachedResults = m_previouslySelectedResults;
			// The new selection is cached before comparing, so each call compares against the call
			// just before it, whatever the outcome.
			m_previouslySelectedResults = selectedResults;

			if (null == cachedResults)
				return true;

			// A null selectedResults after a non-null cache throws here.
			int resultCount = selectedResults.Length;
			if (cachedResults.Length != resultCount)
				return true;

			for (int index = 0; index < resultCount; index++)
			{
				// The comparison is by reference and by position, so the same results in a
				// different order count as a change.
				if (cachedResults[index] != selectedResults[index])
					return true;
			}
			return false;
		}

        private void CheckDisposed()
        {
            if (m_isDisposed)
                throw new ObjectDisposedException("InterferenceJob");
        }
		/// <summary>
		/// Releases resources; checks for a previous disposal when called explicitly.
		/// </summary>
		protected void Dispose([param: MarshalAs(UnmanagedType.U1)]bool disposing)
        {
			// As in the settings class, only an explicit Dispose rejects a repeated disposal.
			if (disposing)
			{
				CheckDisposed();
				FreeResources();
			}
			else
			{
				FreeResources();
			}
		}
	}
}
