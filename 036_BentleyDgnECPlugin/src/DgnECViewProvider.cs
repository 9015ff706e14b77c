/*
 * Supplies the EC view for a selection in a DGN repository connection. A request whose display
 * type is "CustomForm" gets one content group for a DGN viewport with two toolbars. Any other
 * request is built by the configurable base provider and then adjusted. In that adjustment, each
 * property pane for composed instances has its buttons attribute set to false when the selected
 * node's instance is read-only, or, when no instance is selected, when the connection's DGN model
 * is read-only. A lazily created shared instance is exposed beside the public constructor, and
 * each provider returns the identifier it built in its constructor.
 */
#region Using directives

using System;
using System.Collections.Generic;

using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

using Bentley.EC.Presentation.View;
using Bentley.EC.Presentation.Navigation;
using AUI = Bentley.EC.AbstractUI;
using Bentley.Collections;

using Bentley.Exceptions;
using Bentley.ConfigurableECPlugin;
using Bentley.DgnPlatformNET;

#endregion


namespace Bentley.DgnECPlugin
{
    [CLSCompliant(false)]
    [ECExtension]
    public class DgnECViewProvider : ConfigurableViewProvider
    {
        #region Private Variables
        /// <summary>
        /// Backing field for Instance, created on the first read and reused by every later read.
        /// </summary>
        private static DgnECViewProvider s_instance;
        private ECPluginIdentifier m_ecpluginIdentifier;

        #endregion Private Variables

        #region Public
        /// <summary>
        /// Constructor
        /// </summary>
        public DgnECViewProvider()
        {
            // Built once per provider; GetECPluginIdentifier hands back this same object for every
            // session.
            m_ecpluginIdentifier = new ECPluginIdentifier("Bentley.DgnECPlugin3", "Dgn");
        }

        public static DgnECViewProvider Instance
        {
            get
            {
                if (null == s_instance)
                {
                    s_instance = new DgnECViewProvider();
                }

                return s_instance;
            }
        }

        /// <summary>
        /// The session argument is not consulted; the result is always the identifier built in the
        /// constructor.
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier(ECSession session)
        {
            return m_ecpluginIdentifier;
        }

        public override void GetView(RepositoryConnection connection, ECView ecView, AUI.IAUISelectionControl selectionControl, string[] requiredFields, string preferredDisplayType, IExtendedParameters extendedParameters)
        {
            // Only the first selected display item is used, and navNode is null when that item is
            // not a NavNode; the read-only check near the end of the method depends on it.
            NavNode navNode = AUI.AUISelectionControlAdapter.GetFirstSelectedDisplayItem(selectionControl) as NavNode;
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            // When this check returns false the method returns without touching ecView, so the
            // caller gets the view exactly as it passed it in.
            if (!DgnECRepositoryConnectionProvider.ExpectOpenIfConnectedToDgn(connection))
                return;

            string displayType = null;
            // Only the exact value "CustomForm" gets the viewport. A missing key or any other
            // value falls through to the base view.
            // The built view service passes the display type as its own argument; older callers put it in the parameters.
            if (preferredDisplayType == "CustomForm" || (extendedParameters.TryGetValueAs<string>("DisplayType", out displayType) && displayType == "CustomForm"))
            {
                ecView.Label = "Displays DGN graphics";
                ecView.Description = "Displays DGN graphics";
                ecView.Id = "DgnViewport";
                // Any content groups ecView already had are replaced, so the viewport view always
                // ends with exactly one group.
                ecView.ContentGroups = new List<ContentGroup>();

                ContentGroup contentGroup = new ContentGroup();

                // Both toolbars dock left and stretch; the DGN toolbar also shows a search bar,
                // while the markup toolbar starts hidden.
                AUI.ECToolBarInfo[] toolBarInfo = new AUI.ECToolBarInfo[]{
                    new AUI.ECToolBarInfo("Bentley.DGNECPlugin.DgnToolBarProvider")
                    {
                        Dock = AUI.DockLocation.Left,
                        Stretch = true,
                        SearchBar = true
                    },
                    new AUI.ECToolBarInfo("Bentley.DGNECPlugin.MarkupToolBarProvider")
                    {
                        Dock = AUI.DockLocation.Left,
                        Stretch = true,
                        Visible = false
                    }
                };

                // The toolbar list reaches the presentation layer as a custom attribute keyed
                // "IECToolBarProviders" on the content group.
                contentGroup.CustomAttributes["IECToolBarProviders"] = toolBarInfo;

                // The public constant is used here so other code can match this group by its
                // display type.
                contentGroup.DisplayType = DISPLAY_TYPE_DGNVIEWPORT;
                contentGroup.Name = "DgnViewPort";
                contentGroup.Label = "Dgn View Port";

                ecView.ContentGroups.Add(contentGroup);

                // Returning here skips both the base view and the read-only pass below.
                return;
            }

            // Every other display type, including a null one with no matching parameter, is built
            // by the base provider before the read-only pass runs.
            base.GetView(connection, ecView, selectionControl, requiredFields, preferredDisplayType, extendedParameters);

            if(ecView != null && ecView.ContentGroups != null)
            {
                foreach(var contentGroup in ecView.ContentGroups)
                {
                    // Only composed-instance property panes are adjusted; every other group keeps
                    // what the base provider set.
                    if(contentGroup.DisplayType == "Propertypane_For_ComposedInstances")
                    {
                        // A selected instance decides on its own: a read-only instance in a
                        // writable model still hides the buttons, and a writable one leaves the
                        // attribute as the base set it.
                        if(navNode != null && navNode.IECInstance != null)
                        {
                            if (navNode.IECInstance.IsReadOnly)
                            {
                                contentGroup.CustomAttributes["ShowPropertyPaneButtons "] = false;
                            }
                        }
                        else
                        {
                            // With no selected instance the model behind the connection decides;
                            // when the connection is not a DGN connection the group is left
                            // unchanged.
                            DgnRepositoryConnection dgnConnection;
                            if (DgnECRepositoryConnectionProvider.TryGetDgnRepositoryConnection(connection, out dgnConnection))
                            {
                                if (dgnConnection.DgnModel.IsReadOnly)
                                {
                                    contentGroup.CustomAttributes["ShowPropertyPaneButtons "] = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion Public
        
        #region Constants
        /// <summary>
        /// Display type written into the viewport content group built by GetView.
        /// </summary>
        public const string DISPLAY_TYPE_DGNVIEWPORT = "DgnViewPortDisplayType";

        #endregion Constants
    }
}
