/*
 * Declares an XmlDocument subclass that adds no behaviour of its own and serves as the shared
 * holder of string constants naming the elements and attributes of a configuration document.
 * Because it is an XmlDocument, the inherited load and node-selection methods are used to read it,
 * and the constants give element names such as Application and Extension and attribute names such
 * as title, class or the mask and menu attributes a single spelling.
 */
using System.Xml;

namespace Bentley.Axe
{
	/// <summary>
	/// ConfigFile extends XmlDocument and defines Configuration File properties.
	/// </summary>
	public class ConfigFile : XmlDocument
	{
		/// <summary>
		/// The document starts empty; content must be loaded through the inherited XmlDocument
		/// methods before any named element or attribute can be read.
		/// </summary>
		public ConfigFile() {}

		/// <summary>
		/// Defines Configuration attributes.
		/// </summary>
		public const string 
			APPLICATION_ELEMENT     = "Application",
			EXTENSION_ELEMENT       = "Extension",
			TITLE_ATTRIBUTE         = "title",
			ICON_ATTRIBUTE          = "icon",
			IMAGE_ATTRIBUTE			= "image",
			TOOLBAR_IMAGE_ATTRIBUTE = "toolbar-image",
			TOOLBAR_TRANS_ATTRIBUTE = "toolbar-trans",
			TOOLBAR_TEXT_ATTRIBUTE  = "toolbar-text",
			TOOLBAR_TIP_ATTRIBUTE   = "toolbar-tip",

			ASSEMBLY_ATTRIBUTE		= "assembly",
			ASSEMBLY_PATH_ATTRIBUTE = "path",
			CLASS_ATTRIBUTE			= "class",
			PRIORITY_ATTRIBUTE      = "priority",
			RENDER_MASK_ATTRIBUTE	= "render-mask",
			CHANGE_MASK_ATTRIBUTE	= "change-mask",
			CONCEAL_MASK_ATTRIBUTE	= "conceal-mask",
			VIEW_MASK_ATTRIBUTE		= "view-mask",
			SHORTCUT_ATTRIBUTE		= "shortcut",
			NAVIGATOR_MENU_ATTRIBUTE= "navigator-menu",
			NAVIGATOR_POPUP_ATTRIBUTE= "navigator-popup",
			VIEW_MENU_ATTRIBUTE		= "view-menu",
			VIEW_POPUP_ATTRIBUTE	= "view-popup",
			MENU_ATTRIBUTE			= "menu",
			POPUP_ATTRIBUTE			= "popup",
			VIEW_NAME_ATTRIBUTE		= "view-name",
			VIEW_NAME_GENERATED_ATTRIBUTE = "view-name-generated",
			NAVIGATOR_NAME_ATTRIBUTE= "navigator-name",
			TOOLTIP_ATTRIBUTE		= "tooltip",
			ENABLE_MASK_ATTRIBUTE	= "enable-mask",
			SHOW_MASK_ATTRIBUTE     = "show-mask",
			COMMAND_NAME_ATTRIBUTE	= "command-name",
			XSLT_ATTRIBUTE			= "xslt",
			AUTO_HIDE_ATTRIBUTE     = "auto-hide",
            TOKEN_ATTRIBUTE         = "token",
            SHOW_IMAGES_ATTRIBUTE   = "show-images",
            PROMPT_ATTRIBUTE        = "prompt";

	}
}
