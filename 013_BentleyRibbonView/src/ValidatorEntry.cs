using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.UI.WpfComponents;

namespace Bentley.RibbonView
    {
    /// <summary>
    /// Class containing entry information for each ribbon item being validated
    /// </summary>
    internal class ValidatorEntry
        {
        /// <summary>
        /// Normally only one of RibbonItem and MenuItem is set, depending on which constructor was
        /// used; the properties below check RibbonItem first.
        /// </summary>
        internal IRibbonItem RibbonItem { get; set; }
        internal IMenuItemDefinition MenuItem { get; set; }
        internal string Path { get; set; }

        /// <summary>
        /// The type label for a menu entry: a submenu is reported before a separator; "Unknown" is
        /// used when neither item is set.
        /// </summary>
        internal string ItemType
            {
            get
                {
                if (RibbonItem != null)
                    return RibbonItem.ItemType.ToString();
                if (MenuItem != null)
                    {
                    if (MenuItem.IsSubMenu)
                        return "SubMenuItem";
                    if (MenuItem.IsSeparator)
                        return "MenuItemSeparator";
                    return "MenuItem";
                    }

                return "Unknown";
                }
            }

        /// <summary>
        /// Returns "Unknown" rather than null when neither item is set, so callers can always show
        /// a string.
        /// </summary>
        internal string Name
            {
            get
                {
                if (RibbonItem != null)
                    return RibbonItem.Name;
                if (MenuItem != null)
                    return MenuItem.Name;

                return "Unknown";
                }
            }

        /// <summary>
        /// Returns the AccessText provider for this ValidatorEntry, whether it is a RibbonItem
        /// or a MenuItem, or null if it wasn't possible
        /// </summary>
        internal ISupportsAccessText AccessTextProvider
            {
            get
                {
                if (RibbonItem != null)
                    return RibbonItem as ISupportsAccessText;
                if (MenuItem != null)
                    return MenuItem as ISupportsAccessText;

                return null;
                }
            }

        /// <summary>
        /// Returns the PopupAccessText provider for this ValidatorEntry or null if it wasn't possible
        /// NOTE that only RibbonItem objects support the PopupAccessTextProvider interface
        /// </summary>
        internal ISupportsPopupAccessText PopupAccessTextProvider
            {
            get
                {
                if (RibbonItem != null)
                    return RibbonItem as ISupportsPopupAccessText;

                return null;
                }
            }

        // Convenience accessor to return the PopupAccessText for this ValidatorEntry or empty string
        internal string PopupAccessText
            {
            get
                {
                var provider = this.PopupAccessTextProvider;
                if (provider != null)
                    return provider.PopupAccessText;

                return string.Empty;
                }
            }

        // Convenience accessor to return the AccessText for this ValidatorEntry or empty string
        internal string AccessText
            {
            get
                {
                var provider = this.AccessTextProvider;
                if (provider != null)
                    return provider.AccessText;

                return string.Empty;
                }
            }

        internal ValidatorEntry (IRibbonItem ribbonItem, string path)
            {
            RibbonItem = ribbonItem;
            Path = path;
            }

        internal ValidatorEntry (IMenuItemDefinition menuItem, string path)
            {
            MenuItem = menuItem;
            Path = path;
            }
        }
    }
