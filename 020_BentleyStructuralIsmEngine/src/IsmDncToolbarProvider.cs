/*
 * Builds one toolbar holding a separator and three checkable commands for deck detail,
 * transparency and level display, and exposes each command's checked state as a property.
 * GetToolBars creates the items and loads each item's icon from the assembly resources into the
 * extended parameters as a bitmap, keyed by its image ID. It also records each item by command ID
 * in a dictionary. The Show...Checked properties read and write through that dictionary, so they
 * return false and ignore writes until GetToolBars has run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Resources;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECSystem.Session;
using Bentley.EC.AbstractUI;

namespace Bentley.Structural.Ism.Engine
{   
    public class IsmDncToolbarProvider : IECToolBarProvider, IECNamed
    {
        internal const string PROVIDER_NAME = "IsmEngine.DncToolbarProvider";

        internal const string COMMAND_ITEMS_KEY = "CommandItemsKey";
     
        internal const string COMMAND_ID_DETAIL = "DeckDetail";

        /// <summary>
        /// Each image ID reuses its command ID, so one string is the command key, the resource name
        /// and the extended-parameter key.
        /// </summary>
        internal const string TOOLBAR_IMAGE_ID_DETAIL = COMMAND_ID_DETAIL;
        
        internal const string COMMAND_ID_TRANSPARENCY = "Transparent";

        internal const string TOOLBAR_IMAGE_ID_TRANSPARENCY = COMMAND_ID_TRANSPARENCY;

        internal const string COMMAND_ID_LEVEL_DISPLAY = "LevelDisplay";

        internal const string TOOLBAR_IMAGE_ID_LEVEL_DISPLAY = COMMAND_ID_LEVEL_DISPLAY;

        /// <summary>
        /// Reads resources from the assembly that contains IsmEngine; only GetToolBars uses it, to
        /// fetch toolbar icons.
        /// </summary>
        private ResourceManager m_resourceManager;

        /// <summary>
        /// Emptied and refilled on every GetToolBars call, so after a rebuild lookups return the
        /// newest items and earlier items are no longer reachable.
        /// </summary>
        private Dictionary<string, AUICommandItem> m_commandItemsDict;

        public IsmDncToolbarProvider()
        {
            Assembly assembly = Assembly.GetAssembly(typeof(IsmEngine));

            // initialize the resource manager
            m_resourceManager = new ResourceManager("Bentley.Structural.Ism.Engine.Resources", assembly);

            // initialize command items dict
            m_commandItemsDict = new Dictionary<string, AUICommandItem>();
       }

        public AUICommandItem GetCommandItem(String commandID)
        {
            if (m_commandItemsDict == null)
            {
                return null;
            }

            AUICommandItem commandItem = null;
            // try to find the existing command item with the specified command ID
            m_commandItemsDict.TryGetValue(commandID, out commandItem);

            return (commandItem);
        }

        /// <summary>
        /// Reads false and drops writes while no deck detail item is registered, for example before
        /// the first GetToolBars call.
        /// </summary>
        public bool ShowDetailsChecked
        {
            get
            {
                AUICommandItem commandItem = GetCommandItem(IsmDncToolbarProvider.COMMAND_ID_DETAIL);
                return (commandItem == null) ? false : commandItem.Checked;
            }
            set
            {
                AUICommandItem commandItem = GetCommandItem(IsmDncToolbarProvider.COMMAND_ID_DETAIL);
                if (commandItem != null)
                {
                    commandItem.Checked = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as ShowDetailsChecked, applied to the transparency item.
        /// </summary>
        public bool ShowTransparentChecked
        {
            get
            {
                AUICommandItem commandItem = GetCommandItem(IsmDncToolbarProvider.COMMAND_ID_TRANSPARENCY);
                return (commandItem == null) ? false : commandItem.Checked;
            }
            set
            {
                AUICommandItem commandItem = GetCommandItem(IsmDncToolbarProvider.COMMAND_ID_TRANSPARENCY);
                if (commandItem != null)
                {
                    commandItem.Checked = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as ShowDetailsChecked, applied to the level display item.
        /// </summary>
        public bool ShowLevelDisplayChecked
        {
            get
            {
                AUICommandItem commandItem = GetCommandItem(IsmDncToolbarProvider.COMMAND_ID_LEVEL_DISPLAY);
                return (commandItem == null) ? false : commandItem.Checked;
            }
            set
            {
                AUICommandItem commandItem = GetCommandItem(IsmDncToolbarProvider.COMMAND_ID_LEVEL_DISPLAY);
                if (commandItem != null)
                {
                    commandItem.Checked = value;
                }
            }
        }

        /// <summary>
        /// Builds new item instances on every call, so checked states do not carry over from an
        /// earlier toolbar. When the parameter is null, one empty parameter set is created and
        /// shared by all three items.
        /// </summary>
        internal static AUICommandItemList CreateCommandItems(IExtendedParameters extendedParameters)
        {
            if (extendedParameters == null)
            {
                extendedParameters = ExtendedParameters.Create();
            }
            
            AUICommandItemList toolBar = new AUICommandItemList(IsmDncToolbarProvider.PROVIDER_NAME, IsmDncToolbarProvider.PROVIDER_NAME);

            //Group 1: Layer Display
            AUICommandItem command_separator1 = new AuiCommandSeparator();
            AUICommandItem command_deck_detail = new AUICommandItem(
                IsmDncToolbarProvider.COMMAND_ID_DETAIL,
                extendedParameters,
                Resources.MenuItem_Name_DeckDetail,
                Resources.MenuItem_Description_DeckDetail,
                IsmDncToolbarProvider.TOOLBAR_IMAGE_ID_DETAIL,
                false,
                true,
                true);
            AUICommandItem command_transparent = new AUICommandItem(
                IsmDncToolbarProvider.COMMAND_ID_TRANSPARENCY,
                extendedParameters,
                Resources.MenuItem_Name_Transparent,
                Resources.MenuItem_Description_Transparent,
                IsmDncToolbarProvider.TOOLBAR_IMAGE_ID_TRANSPARENCY,
                false,
                true,
                true);
            AUICommandItem command_LevelDisplay = new AUICommandItem(
                IsmDncToolbarProvider.COMMAND_ID_LEVEL_DISPLAY,
                extendedParameters,
                Resources.MenuItem_Name_LevelDisplay,
                Resources.MenuItem_Description_LevelDisplay,
                IsmDncToolbarProvider.TOOLBAR_IMAGE_ID_LEVEL_DISPLAY,
                false,
                true,
                true);
 
            // The separator is added first, so it sits ahead of the three commands in the toolbar.
            toolBar.Add(command_separator1);
            toolBar.Add(command_deck_detail);
            toolBar.Add(command_transparent);
            toolBar.Add(command_LevelDisplay);

            return toolBar;
        }

        /// <summary>
        /// Adds an icon only when its key is not already present, so an earlier image under the
        /// same name is kept. It returns silently when either argument is null or the resource is
        /// not found. The explicit cast throws InvalidCastException if the resource exists but is
        /// not an Icon.
        /// </summary>
        internal static void AddToolbarImageToExtendedData(ResourceManager resourceMgr, IExtendedParameters extendedParameters, string imageName)
        {
            if (resourceMgr == null || extendedParameters == null)
            {
                return;
            }

            if (!extendedParameters.ContainsKey(imageName))
            {
                Icon img = (Icon)resourceMgr.GetObject(imageName);
                if (img == null)
                {
                    return;
                }
                
                // Stores a Bitmap converted from the Icon, not the Icon itself, under the image
                // name.
                Image imageFileBitmapImage = img.ToBitmap();
                if (imageFileBitmapImage != null)
                {
                    extendedParameters.Add(imageName, imageFileBitmapImage);
                }
            }
        }

        public AUICommandItemList[] GetToolBars(ECSession session, IExtendedParameters extendedParameters)
        {
            // Clearing first matters because Add below throws on a key that is already present,
            // and every call re-adds the same command IDs.
            m_commandItemsDict.Clear();

            // if is null create new inst
            if (extendedParameters == null)
            {
                // The parameter set is created here rather than inside CreateCommandItems, so the
                // items and the loaded images share one instance.
                extendedParameters = ExtendedParameters.Create();
            }

            AUICommandItemList toolbarCommandList = CreateCommandItems(extendedParameters);
            foreach(AUICommandItem item in toolbarCommandList)
            {
                AddToolbarImageToExtendedData(m_resourceManager, extendedParameters, item.ImageID);
                // Registration comes after the image load, and items are keyed by CommandId, which
                // is what the properties look up.
                m_commandItemsDict.Add(item.CommandId, item);
            }
            
            List<AUICommandItemList> listResult = new List<AUICommandItemList>();
            listResult.Add(toolbarCommandList);

            // Always returns a one-element array holding the single toolbar.
            return listResult.ToArray();
        }

        #region IECNamed Members

        /// <summary>
        /// Both names are fixed to PROVIDER_NAME, and the setters discard any assigned value.
        /// </summary>
        public String DisplayLabel
        {
            get
            {
                return PROVIDER_NAME;
            }
            set
            {
                // Keep empty!
            }
        }

        public String Name
        {
            get
            {
                return PROVIDER_NAME;
            }
            set
            {
                // Keep empty!
            }
        }

        #endregion
    }
}
