using System;
using System.Collections.Generic;
using System.Resources;
using Bentley.Collections;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using Bentley.EC.AbstractUI;
using System.Reflection;
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.Engine
{

/*=================================================================================**//**
    /// <summary>
    /// AbstractUI IsmDnC Command Manager Extension.
    /// </summary>
+===============+===============+===============+===============+===============+======*/

    [ECExtension]
    public class IsmDncCommandManagerExtension : IAUIMultiItemCommandManagerExtension
    {
        const string DISPLAY_ITEMS_KEY = "DisplayItemsKey";
        private ResourceManager m_resourceManager;
        /// <summary>
        /// Loads the "Bentley.Structural.Ism.Engine.Resources" resources from the assembly that
        /// defines IsmEngine, so icon lookups work whichever assembly hosts this extension.
        /// </summary>
        public IsmDncCommandManagerExtension()
        {
            // Resource manager is used to access icons.
            Assembly executingAssembly = Assembly.GetAssembly(typeof(IsmEngine));
            m_resourceManager = new ResourceManager("Bentley.Structural.Ism.Engine.Resources", executingAssembly);
        }

        /// <summary>
        /// Returns the command list for the multi-item command manager.
        /// </summary>
        /// <param name="session">The active session</param>
        /// <param name="selectionControl">The SelectionControl that has the selected items.</param>
        /// <param name="context">Extended parameters supplied by UI framework.</param>
        public AUICommandItemList GetCommandItems(ECSession session, IAUISelectionControl selectionControl, IExtendedParameters context)
        {
            // Without a session or a selection there is nothing to act on, so no commands are
            // offered.
            if ((null == session) || (null == selectionControl))
                return null;

            // Copy the selected display items to the extendedParameters.
            IList<AUIDisplayItem> displayItems = new List<AUIDisplayItem>();
            foreach (AUIDisplayItem item in selectionControl.SelectedDisplayItems)
            {
                displayItems.Add(item);
            }
            // A null context from the UI framework is replaced with a new one, so the selection
            // can always be passed on under DISPLAY_ITEMS_KEY.
            if (null == context)
                context = Bentley.Collections.ExtendedParameters.Create();
            // The command items are built after this step because CreateCommandItems reads the
            // selection from the context under this key.
            context.Add(DISPLAY_ITEMS_KEY, displayItems);

            var toolbarCommands = IsmDncToolbarProvider.CreateCommandItems(context);
            // Each command's image is added to the same context, keyed by its ImageID, so the
            // toolbar can resolve its icons.
            foreach (AUICommandItem commandItem in toolbarCommands)
                IsmDncToolbarProvider.AddToolbarImageToExtendedData(m_resourceManager, context, commandItem.ImageID);
            return toolbarCommands;
        }

    }

/*=================================================================================**//**
    /// <summary>
    /// Used to specify what transparency and color to show
    /// </summary>
+===============+===============+===============+===============+===============+======*/
    public class IsmViewHandler : Bentley.DesignSync.DesignViewer.Support.ViewHandler
    {
        /// <summary>
        /// Used only when ApplyStatusColorTransparency is on; otherwise the transparency override
        /// is cleared to null.
        /// </summary>
        const int TRANSPARENCY_PERCENT=50;

        int m_ismSchemaMajorVer = 0;

        IEnumerable<DesignSync.Interfaces.InstanceViewOverrides> m_instanceViewOverrides;
        /// <summary>
        /// Holds the transparency value last applied to the overrides, so a change to
        /// ApplyStatusColorTransparency can be detected when the display status colors change.
        /// </summary>
        bool m_lastApplyStatusColorTransparency = false;

        public bool ApplyStatusColorTransparency { get; set; }

        /// <summary>
        /// Constructs a new <c>ViewHandler</c> using a specific
        /// <c>IDgnNavigatorControlAdapter</c> as its adapter
        /// and the schema of the connection
        /// for which this ViewHandler is constructed.
        /// </summary>
        /// <param name="adapter">The adapter for the DgnNavigatorControl.</param>
        /// <param name="connectionSchema">The connection's schema.</param>
        public IsmViewHandler(Bentley.DesignSync.Interfaces.DifferencingControlInterfaces.IDgnNavigatorControlAdapter adapter, Bentley.ECObjects.Schema.IECSchema connectionSchema)
            : base(adapter)
        {
            // Kept so that selection events know whether sync keys must be rebuilt for schema
            // major version 1.
            m_ismSchemaMajorVer = connectionSchema.VersionMajor;
            this.DisplayStatusColorsChanging += IsmViewHandler_DisplayStatusColorsChanging;
        }

        /// <summary>
        /// Called when instances are selected in the DgnNavigatorControl.
        /// </summary>
        /// <param name="e">Arguments for this event.</param>
        protected override void OnInstancesSelected(Bentley.DesignSync.Interfaces.InstancesSelectedEventArgs e)
        {
            // The selected instances are rewrapped so that SyncKeys follows the schema version of
            // this connection.
            base.OnInstancesSelected(new IsmInstancesSelectedEventArgs(e.Instances, m_ismSchemaMajorVer));
        }

        /// <summary>
        /// Colorize given instances based on change information supplied
        /// with each component's object set instance (e.g. AddedElements etc.)
        /// </summary>
        /// <param name="instanceViewOverrides">A list of instances that need colorizing plus the corresponding color.</param>
        public override void ColorCodeComponents(IEnumerable<Bentley.DesignSync.Interfaces.InstanceViewOverrides> instanceViewOverrides)
        {
            // The overrides are stored so they can be applied again later with different
            // transparency, without the caller passing them again.
            m_instanceViewOverrides = instanceViewOverrides;
            RefreshColorCodedComponents(this.ApplyStatusColorTransparency);
        }

        /// <summary>
        /// Refresh color-coded component overrides.
        /// This is required when the value is changed for ApplyStatusColorTransparency
        /// </summary>
        public void RefreshColorCodedComponents(bool transparency)
        {
            // Both the property and the last-applied value are set together, so the change handler
            // sees no mismatch and does not refresh again.
            this.ApplyStatusColorTransparency = m_lastApplyStatusColorTransparency = transparency;

            // Until ColorCodeComponents has stored the overrides there is nothing to refresh; the
            // transparency kept above is applied when they arrive.
            if (m_instanceViewOverrides == null)
                return;
            foreach (DesignSync.Interfaces.InstanceViewOverrides instanceViewOverrides in m_instanceViewOverrides)
            {
                // Cleared first so that turning transparency off removes an earlier 50 percent
                // value instead of leaving it in place.
                instanceViewOverrides.TransparencyPercentage = null;
                if (transparency)
                    instanceViewOverrides.TransparencyPercentage = TRANSPARENCY_PERCENT;
            }
            base.ColorCodeComponents(m_instanceViewOverrides);
        }

        /// <summary>
        /// Refreshes the overrides when ApplyStatusColorTransparency no longer matches the last applied value.
        /// </summary>
        private void IsmViewHandler_DisplayStatusColorsChanging(bool oldValue, bool newValue)
        {
            if (this.m_lastApplyStatusColorTransparency != this.ApplyStatusColorTransparency)
            {
                RefreshColorCodedComponents(this.ApplyStatusColorTransparency);
            }
        }
    }

    /// <summary>
    /// Selection event arguments that, for schema major version 1, build sync keys from each
    /// instance's "Id" property.
    /// </summary>
    public class IsmInstancesSelectedEventArgs : Bentley.DesignSync.Interfaces.InstancesSelectedEventArgs
    {
        private bool m_upgradeSyncKeys;

        public IsmInstancesSelectedEventArgs(
            IEnumerable<Bentley.ECObjects.Instance.IECInstance> instances, int schemaMajorVer)
            : base(instances)
        {
            // Only major version 1 gets rebuilt keys; all other versions use the base class keys
            // unchanged.
            if (schemaMajorVer == 1)
                m_upgradeSyncKeys = true;
        }

        /// <summary>
        /// Method to provide sync ids of the selected instances that the item is connected to.
        /// The value returned can be anything, so long as it is passed to the connected item
        /// and the connected item can correctly identify the instances based on that value.
        /// </summary>
        /// <returns>The sync ids of the selected instances.</returns>
        public override IList<Bentley.ECObjects.Instance.IECKey> SyncKeys()
        {
            if (!m_upgradeSyncKeys)
                return base.SyncKeys();

            if (Instances == null)
                return null;

            IList<Bentley.ECObjects.Instance.IECKey> keys = new List<Bentley.ECObjects.Instance.IECKey>();

            try
            {
                foreach (Bentley.ECObjects.Instance.IECInstance rowData in Instances)
                {
                    // Key value example: class "Beam" with Id "42" gives the key "Beam-42", in the
                    // instance's own schema and class.
                    Bentley.ECObjects.Instance.IECKey key = new Bentley.ECObjects.Instance.ECKey(rowData.ClassDefinition.Schema.Name, rowData.ClassDefinition.Name, rowData.ClassDefinition.Name + "-" + rowData["Id"].StringValue);
                    keys.Add(key);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return keys;
        }
    }
}
