/*
 * Supplies a single search toolbar to the EC UI when the caller's extended parameters say ad hoc
 * queries are supported. The constructor builds the toolbar list and loads its image once. Each
 * GetToolBars call then puts that image into the caller's parameters and attaches those parameters
 * to the shared command item before returning the same array.
 */
using Bentley.EC.AbstractUI;
using Bentley.Collections;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using System.Text;
using System.Drawing;

namespace Bentley.ConfigurableECPlugin
{
    /// <summary>
    /// A provider for context sensitive toolbar ids.
    /// </summary>
    [ECExtension]
    public class ToolBarProvider : IECToolBarProvider
    {
        public const string CONFIGURABLE_FOCUS_NODE   = "ConfigurableFocusNode";
        /// <summary>
        /// Built once and returned on every supported call, so all callers share these objects.
        /// </summary>
        private AUICommandItemList[]    m_instanceToolBar;
        private AUICommandItem          m_newSearchCommandItem = null;
        private Image                   m_image = null;

        public ToolBarProvider()
        {
            //Create the instance node toolbar.
            m_instanceToolBar = new AUICommandItemList[1];
            AUICommandItemList firstToolBar = new AUICommandItemList (MenuConstants.TOOLBAR_MENU_ID,      ConfigurableECPluginResource.ResourceManager.GetString(Constants.LSID_MenuProviderToolbarListLabel));
            m_newSearchCommandItem = new AUICommandItem (MenuConstants.COMMAND_CREATENEW, null, ConfigurableECPluginResource.ResourceManager.GetString(Constants.LSID_MenuProviderToolbarLabel), ConfigurableECPluginResource.ResourceManager.GetString (Constants.LSID_MenuProviderToolbarDescription), MenuConstants.SEARCH_TOOLBAR_IMAGE_ID, false, true, true);
            firstToolBar.Add (m_newSearchCommandItem);
            m_instanceToolBar[0] = firstToolBar;

            m_image = GetImage(MenuConstants.SEARCH_TOOLBAR_IMAGE_ID);
        }

        #region IECToolBarProvider Members
        public AUICommandItemList[] GetToolBars(ECSession session, IExtendedParameters extendedParameters)
        {
            if  (null == extendedParameters)
            {
                return null;
            }
            
            if (!IsSupported (extendedParameters))
            {
                return null;
            }

            // Writes into the caller's parameter set, so the image travels with the command
            // arguments set on the next line.
            extendedParameters[MenuConstants.SEARCH_TOOLBAR_IMAGE_ID] = m_image;
            // The item is shared, so its CommandArgs always reflect the parameters of the most
            // recent supported call.
            m_newSearchCommandItem.CommandArgs = extendedParameters;
            return m_instanceToolBar;
        }

        private static bool IsSupported (IExtendedParameters extendedParameters)
        {
            if (!extendedParameters.ContainsKey(MenuConstants.SUPPORTS_ADHOCQUERY_KEY))
            {
                return false;
            }

            bool retVal = false;
            // The value is converted with ToString and parsed with bool.TryParse, so "True" or
            // "true" enable the toolbar while "1" or "yes" count as false.
            if (bool.TryParse ((extendedParameters[MenuConstants.SUPPORTS_ADHOCQUERY_KEY]).ToString(), out retVal))
            {
                return retVal;
            }

            return false;
        }
        #endregion

        private static Image GetImage (string imageId)
        {
            // Looks up the image under the current resource culture; a missing resource or one
            // that is not an Image yields null, which GetToolBars still puts into the parameters.
            object resource = ConfigurableECPluginResource.ResourceManager.GetObject (imageId, ConfigurableECPluginResource.Culture);
            if (null == resource)
            {
                return null;
            }

            Image image = resource as Image;
            return image;
        }
    }
}
