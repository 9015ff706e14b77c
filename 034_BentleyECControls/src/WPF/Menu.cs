/*
 * Builds Telerik context menu items from an AUICommandItem tree and keeps each item in step with
 * its command. CreateContextMenuStrip recurses through each command's Items, wrapping every
 * command in a CommandMenuItem and attaching the results as sub-items. Each CommandMenuItem copies
 * label, state, visibility and icon from its command when it is built, and again whenever the
 * command raises Updated.
 */
using System;
using System.Collections.ObjectModel;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.Repository;
using System.Windows.Controls;
using System.Drawing;
using Telerik.Windows.Controls;
using Bentley.EC.Presentation.Image;
using System.Windows;
using Bentley.Collections;
using Binding = System.Windows.Data.Binding;

namespace Bentley.EC.Controls.WPF
{
    internal class ECMenuHelper
    {
        public static ObservableCollection<CommandMenuItem> CreateContextMenuStrip(AUICommandItemList list)
        {
            ObservableCollection<CommandMenuItem> menuItems = new ObservableCollection<CommandMenuItem>();
            foreach (AUICommandItem item in list)
            {
                CommandMenuItem menuItem = new CommandMenuItem(item);
                // Recursion ends at commands whose Items list is empty.
                ObservableCollection<CommandMenuItem> subItems = CreateContextMenuStrip(item.Items);
                foreach (CommandMenuItem subItem in subItems)
                {
                    menuItem.Items.Add(subItem);
                }
               
                menuItems.Add(menuItem);
            }

            return menuItems;
        }
    }

    internal class CommandMenuItem : RadMenuItem
    {
        private AUICommandItem _commandItem;
        public CommandMenuItem(AUICommandItem commandItem)
        {
            _commandItem = commandItem;
            _commandItem.Updated += new AUICommandItem.UpdatedEventHandler(OnUpdated);
            Update();
        }

        public AUICommandItem CommandItem
        {
            get
            {
                return _commandItem;
            }
            set
            {
                if (_commandItem != value)
                {
                    _commandItem = value;
                    Update();
                }
            }
        }

        public void OnUpdated(AUICommandItem item)
        {
            Update();
        }

        private void Update()
        {
            // A separator takes none of the other settings, so label, state and icon are left as
            // they are.
            if (_commandItem.IsSeparator)
            {
                IsSeparator = true;
                return;
            }
            Header = _commandItem.Label;
            IsEnabled = _commandItem.Enabled;
            IsChecked = _commandItem.Checked;
            // Hidden rather than Collapsed, so an invisible item still takes up its space in the
            // menu.
            Visibility = _commandItem.Visible ? Visibility.Visible : Visibility.Hidden;

            // The image must be a Bitmap or this cast throws. When no image is found, any earlier
            // icon stays in place.
            Bitmap bmp = (Bitmap)GetImage(_commandItem);
            if (bmp != null)
            {
                Icon = new System.Windows.Controls.Image() { Source = ImageHelper.Convert(bmp), Width = 16, Height = 16 };
            }
        }

        private static System.Drawing.Image GetImage(AUICommandItem commandItem)
        {
           if (string.IsNullOrEmpty(commandItem.ImageID))
                return null;

            // An image stored in CommandArgs under the ImageID key takes priority over the image
            // service.
            if (commandItem.CommandArgs != null && commandItem.CommandArgs.ContainsKey(commandItem.ImageID))
                return (System.Drawing.Image)commandItem.CommandArgs[commandItem.ImageID]; // search Command Arguments for custom icon

            // Otherwise the image service is asked, with no repository connection.
            ECImage ecImage = ImageServiceFactory.GetService().GetImage((RepositoryConnection) null, new ImageKey(commandItem.ImageID));
            if (ecImage != null)
                return ecImage.Image;

            return null;
        }
    }
}
