/*
 * Answers the differencing control's questions about what the user may do, using flags fixed at
 * construction: whether objects and properties can be selected and whether an always-reject option
 * is offered. It also exposes the application settings it was given and stores a component view
 * handler that a caller sets and later reads back.
 */
using Bentley.DesignSync.Interfaces;
using System;

namespace Bentley.DesignSync.DesignViewer.Starter
{
    class HostManagerDSDifferencing : IHostAppDifferencingControl
    {
        bool m_allowObjectsSelection;
        bool m_allowPropertiesSelection;
        bool m_alwaysRejectOptionEnabled;
        /// <summary>
        /// Never reassigned, so GetDisplayOptions always reports None.
        /// </summary>
        DifferencingControlDisplayOptions m_diffControlDisplayOptions = DifferencingControlDisplayOptions.None;
        IApplicationSettings<String, Object> m_appSettings;
        /// <summary>
        /// Null until SetComponentViewHandler has been called.
        /// </summary>
        IComponentViewHandler m_viewHandler;

        /// <summary>
        /// Program passes true, true and false with the loaded viewer settings.
        /// </summary>
        public HostManagerDSDifferencing(bool allowObjectsSelectionFlag, bool allowPropertiesSelectionFlag, bool alwaysRejectOptionEnabled, IApplicationSettings<String, Object> applicationSettings)
        {
            m_allowObjectsSelection = allowObjectsSelectionFlag;
            m_allowPropertiesSelection = allowPropertiesSelectionFlag;
            m_alwaysRejectOptionEnabled = alwaysRejectOptionEnabled;
            m_appSettings = applicationSettings;
        }

        public override IComponentViewHandler GetComponentViewHandler()
        {
            return m_viewHandler;
        }

        public override void SetComponentViewHandler(IComponentViewHandler viewHandler)
        {
            m_viewHandler = viewHandler;
        }

        public override bool AlwaysRejectOptionEnabled()
        {
            return m_alwaysRejectOptionEnabled;
        }

        public override bool AllowObjectsSelection()
        {
            return m_allowObjectsSelection;
        }

        public override bool AllowPropertiesSelection()
        {
            return m_allowPropertiesSelection;
        }

        public override DifferencingControlDisplayOptions GetDisplayOptions()
        {
            return m_diffControlDisplayOptions;
        }

        public override IApplicationSettings<String, Object> Settings
        {
            get { return m_appSettings; }
        }
    }
}
