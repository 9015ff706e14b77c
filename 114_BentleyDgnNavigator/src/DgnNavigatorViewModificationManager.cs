using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Elements;
using Bentley.DgnPlatform.ElementHandler;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Configuration;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Queries;
using System.Windows.Forms;
using Bentley.ECNavigation.Interop;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.DgnNavigator
{
    /// <summary>
    /// This class handle enabling/disabling visibility, color and transparency modifications
    /// </summary>
    internal partial class DgnNavigatorViewModificationManager : IDisposable
        {
        /// <summary>
        /// Pointer to the plugin's own override context; every call below passes it so that only
        /// this plugin's overrides are touched.
        /// </summary>
        unsafe ItemView.ItemViewContext * m_pItemViewContext;   // Manages an override context that is specific to this plugin
        private DgnPlatformNET.ViewFlags m_oldViewFlags;        // The viewflags that were present when this plugin created the current view
        /// <summary>
        /// Guards m_oldViewFlags, because a struct field cannot show by itself whether it has been
        /// captured yet.
        /// </summary>
        private bool                    m_haveOldViewFlags;     // True if we have setup m_oldViewFlags

        /// <summary>
        /// Clear any color/transparency overrides in the view. </summary>
        /// <remarks>
        /// This method should only clear overrides/features in its own overrides
        /// and not other overriders that are layered on top </remarks>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        internal unsafe void RemoveColorAndTransparencyOverrides()
            {
            // Updates are suspended around each change so the view redraws once at the end instead
            // of after every step; each true must be matched by a false or the view stays frozen.
            itemView_suspendViewUpdates(true, m_pItemViewContext);
            itemView_clearFeatured(m_pItemViewContext);
            itemView_suspendViewUpdates(false, m_pItemViewContext); // indicates the end the batch of overrides
            }

        /// <summary>
        /// Enable color and transparency </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        internal unsafe void              EnableColorAndTransparencyOverrides(DgnECPluginViewport* pViewport)
            {
            // The view is bound to the context before the context is activated, so the overrides
            // take effect on the correct viewport.
            itemView_suspendViewUpdates(true, m_pItemViewContext);
            itemView_setView((DgnPlatform.Viewport*) pViewport, true, m_pItemViewContext);
            itemView_activateContext(m_pItemViewContext);
            itemView_suspendViewUpdates(false, m_pItemViewContext); // indicates the end the batch of overrides
            }

        /// <summary>
        /// Disable color and transparency overrides </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        internal unsafe void                DisableColorAndTransparencyOverrides(DgnECPluginViewport* pViewport)
            {
            // This is the reverse of enabling: the view is detached first and the context is then
            // deactivated, all inside one suspended batch.
            itemView_suspendViewUpdates(true, m_pItemViewContext);
            itemView_setView((DgnPlatform.Viewport*) pViewport, false, m_pItemViewContext);
            itemView_deactivateContext(m_pItemViewContext);
            itemView_suspendViewUpdates(false, m_pItemViewContext); // indicates the end the batch of overrides
            }


        /// <summary>
        /// Get the display style assocated with the provided viewport </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        internal unsafe DisplayStyle* GetDisplayStyleForViewport(DgnECPluginViewport* pViewport)
            {
            // The viewport pointer is cast to the platform type; this assumes DgnECPluginViewport
            // shares its layout with DgnPlatform.Viewport.
            return (dpv_displayStyle((DgnPlatform.Viewport*)pViewport));
            }

        /// <summary>
        /// Set the display style associated with the provided viewport </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        internal unsafe void SetDisplayStyleForViewport(DgnECPluginViewport* pViewport, DisplayStyle* displayStyle)
            {
            ds_setForViewport(displayStyle, (DgnPlatform.Viewport*)pViewport);
            }
        

        /// <summary>
        /// given a list of IECInstances derived from the dgn_ECNavigationNodesElement element's
        /// AssociatedInstance ECProperty, turn that list into a list of ElementIds and then
        /// return a agenda full of Elements for those ElementIds.
        /// </summary>
        /// <param name="agenda">The output - should be new'ed by caller</param>
        /// <param name="ecInstances">The list of IECInstance to convert</param>
        /// <param name="pViewport">The viewport to use to search for elements if SearchType is ECINSTANCE</param>
        private unsafe void GetElementsFromECInstances(ElementAgenda* agenda, IEnumerable<IECInstance> ecInstances, DgnECPluginViewport* pViewport)
            {
            // A null sequence is treated as empty, which leaves the agenda unchanged.
            if (null != ecInstances)
                {
                foreach (IECInstance instance in ecInstances)
                    {
                    AddToElementAgendaById(agenda, instance, pViewport);
                    }
                }
            }


        /// <summary>
        /// C# Dispose pattern Method that frees unmanaged resources and cleans up
        /// other managed objects and unregisters events.
        /// </summary>
        /// <param name="disposing">if true, frees managed objects</param>
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool        disposing)
            {
            // Only the disposing path does any cleanup; when called with false, nothing is
            // released here.
            if (disposing)
                Dispose_disposing ();
            }
		/// <summary>
        /// Interface for Disposablel
        /// </summary>
		public void                          Dispose ()
			{
			Dispose (true);
			GC.SuppressFinalize (this);
			}
        }
}
