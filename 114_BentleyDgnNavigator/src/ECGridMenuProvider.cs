/*
 * Builds a grid context menu with three toggle entries: highlight, zoom and isolate, in that
 * order. Each entry's Checked flag is read from the DgnECBToolbar lists in the session, the same
 * lists DgnCommandExecutor updates when these toggles run, so the menu mirrors the current toolbar
 * state. The multi-item overload needs a session, a context and a non-empty selection; the
 * single-item overload needs only a session.
 */
using System;

using Bentley.Collections;

using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;

using Bentley.EC.AbstractUI;

namespace Bentley.DgnNavigator
    {
    [ECExtension]
    internal class ECGridMenuProvider : IAUICommandManagerExtension, IAUIMultiItemCommandManagerExtension
        {
        /// <summary>
        /// Used as the list id, while the list title is empty.
        /// </summary>
        private static String PROVIDER_NAME = "Bentley.DGNECPlugin.ECGridMenuProvider";

        /// <summary>
        /// For each entry, the incoming parameters and that entry's image id go to
        /// GetParametersWithImage to build its arguments. Strings come from the LocalizableStrings
        /// resources, loaded anew on each call.
        /// </summary>
        private static AUICommandItemList CreateCommandList (ECSession session, IExtendedParameters extendedParameters)
            {
            System.Resources.ResourceManager m_resourceManager;

            System.Reflection.Assembly a = System.Reflection.Assembly.GetAssembly (typeof (DgnToolBarProvider));

            m_resourceManager = new System.Resources.ResourceManager ("LocalizableStrings", a);

            AUICommandItemList itemList = new AUICommandItemList (PROVIDER_NAME, "");

            AUICommandItem isolateItem = new AUICommandItem (
                commandId: DgnToolBarProvider.COMMAND_ID_HIGHLIGHTITEMS,
                commandArgs: DgnToolBarProvider.GetParametersWithImage (extendedParameters, DgnToolBarProvider.IMAGE_ID_HIGHLIGHTITEMS, m_resourceManager, null, null),
                label: m_resourceManager.GetString ("Toolbar_Highlight"),
                description: m_resourceManager.GetString ("ToolTip_Highlight"),
                imageID: DgnToolBarProvider.IMAGE_ID_HIGHLIGHTITEMS,
                isSeparator: false,
                enabled: true,
                visible: true
                );
            // A toggle with no stored state appears unchecked, because the getter returns false
            // when the session holds no matching item, for example before the toolbar exists.
            isolateItem.Checked = DgnCommandExecutor.GetCommandItemCheckedState (session, "DgnECBToolbar", DgnToolBarProvider.COMMAND_ID_HIGHLIGHTITEMS);

            itemList.Add (isolateItem);

            AUICommandItem zoomItem = new AUICommandItem (
                commandId: DgnToolBarProvider.COMMAND_ID_ZOOMITEMS,
                commandArgs: DgnToolBarProvider.GetParametersWithImage (extendedParameters, DgnToolBarProvider.IMAGE_ID_ZOOMITEMS, m_resourceManager, null, null),
                label: m_resourceManager.GetString ("Toolbar_ZoomItems"),
                description: m_resourceManager.GetString ("ToolTip_ZoomItems"),
                imageID: DgnToolBarProvider.IMAGE_ID_ZOOMITEMS,
                isSeparator: false,
                enabled: true,
                visible: true
                );
            zoomItem.Checked = DgnCommandExecutor.GetCommandItemCheckedState (session, "DgnECBToolbar", DgnToolBarProvider.COMMAND_ID_ZOOMITEMS);
            itemList.Add (zoomItem);

            // Third entry carries the isolate command and image.
            AUICommandItem highlightItem = new AUICommandItem (
                commandId: DgnToolBarProvider.COMMAND_ID_ISOLATEITEMS,
                commandArgs: DgnToolBarProvider.GetParametersWithImage (extendedParameters, DgnToolBarProvider.IMAGE_ID_ISOLATEITEMS, m_resourceManager, null, null),
                label: m_resourceManager.GetString ("Toolbar_Isolate"),
                description: m_resourceManager.GetString ("ToolTip_Isolate"),
                imageID: DgnToolBarProvider.IMAGE_ID_ISOLATEITEMS,
                isSeparator: false,
                enabled: true,
                visible: true
                );
            highlightItem.Checked = DgnCommandExecutor.GetCommandItemCheckedState (session, "DgnECBToolbar", DgnToolBarProvider.COMMAND_ID_ISOLATEITEMS);
            itemList.Add (highlightItem);
            return itemList;
            }
        #region IAUIMultiItemCommandManagerExtension Members

        /// <summary>
        /// A null context returns null here, unlike the single-item overload.
        /// </summary>
        public virtual AUICommandItemList GetCommandItems (ECSession session, IAUISelectionControl selectionControl, IExtendedParameters context)
            {
            if (null == session || null == context)
                return null;

            if (null != selectionControl && selectionControl.SelectedDisplayItemsCount > 0)
                {
                return CreateCommandList (session, context);
                }
            return null;
            }

        #endregion

        #region IAUICommandManagerExtension Members

        /// <summary>
        /// The display item is not inspected, so any item gets the menu as long as a session
        /// exists; the context may be null here.
        /// </summary>
        public virtual AUICommandItemList GetCommandItems (ECSession session, AUIDisplayItem displayItem, IExtendedParameters context)
            {
            if (null == session)
                return null;
            return CreateCommandList (session, context);
            }

        #endregion

        }
    }
