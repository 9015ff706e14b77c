/*
 * Picks the small icon shown for each ribbon customization item in a WPF binding, and turns plain
 * icon names into images. RibbonItemToImageConverter loads every icon once in its constructor and
 * keeps it in fields, so Convert only chooses among stored images and never loads one. Convert
 * branches on the item's component type and, for some components, on the wrapped ribbon item's
 * type. It then reads the item's customization flags, through UseLockIcon or GetImageSource, to
 * pick the normal image or a locked one. IconNameToImageConverter keeps no state and asks
 * ImageCacher for an image on every call.
 */
using System;
using System.Drawing;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.GUI;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.RibbonView.Views;

namespace Bentley.RibbonView.RibbonCustomize
    {
    /// <summary>
    /// Converts a RibbonComponentSpec to an image source
    /// </summary>
    public class RibbonItemToImageConverter : System.Windows.Data.IValueConverter
        {
        /// <summary>
        /// Normal images, one per kind of component that has no image of its own; each has a locked
        /// partner declared below.
        /// </summary>
        private System.Windows.Media.ImageSource _imageGroup;
        private System.Windows.Media.ImageSource _imageTab;
        private System.Windows.Media.ImageSource _imageToolbox;
        private System.Windows.Media.ImageSource _imageTasks;
        private System.Windows.Media.ImageSource _workflowTasks;
        private System.Windows.Media.ImageSource _imageMenuItem;
        private System.Windows.Media.ImageSource _tabCollection;
        private System.Windows.Media.ImageSource _imageButton;
        private System.Windows.Media.ImageSource _imageComboBox;
        private System.Windows.Media.ImageSource _imageRadioButton;
        private System.Windows.Media.ImageSource _imageToggleButton;
        private System.Windows.Media.ImageSource _imageSplitButton;
        private System.Windows.Media.ImageSource _imageDropDownButton;
        private System.Windows.Media.ImageSource _imagePanel;
        private System.Windows.Media.ImageSource _imageDropDownPanel;
        /// <summary>
        /// Locked variants, built from the same base icon names as the normal images with the
        /// TopRightLockOverlay overlay; they are returned when an item carries a lock flag.
        /// </summary>
        private System.Windows.Media.ImageSource _imageGroupLocked;
        private System.Windows.Media.ImageSource _imageTabLocked;
        private System.Windows.Media.ImageSource _imageToolboxLocked;
        private System.Windows.Media.ImageSource _imageTasksLocked;
        private System.Windows.Media.ImageSource _workflowTasksLocked;
        private System.Windows.Media.ImageSource _imageMenuItemLocked;
        private System.Windows.Media.ImageSource _tabCollectionLocked;
        private System.Windows.Media.ImageSource _imageButtonLocked;
        private System.Windows.Media.ImageSource _imageComboBoxLocked;
        private System.Windows.Media.ImageSource _imageRadioButtonLocked;
        private System.Windows.Media.ImageSource _imageToggleButtonLocked;
        private System.Windows.Media.ImageSource _imageSplitButtonLocked;
        private System.Windows.Media.ImageSource _imageDropDownButtonLocked;
        private System.Windows.Media.ImageSource _imagePanelLocked;
        private System.Windows.Media.ImageSource _imageDropDownPanelLocked;
        /// <summary>
        /// Contents-locked variants, built with RibbonContainerLockOverlay instead; only container
        /// kinds (tab collection, tab, group, panel, split button, drop-down button) have one,
        /// because only GetImageSource picks between two kinds of lock.
        /// </summary>
        private System.Windows.Media.ImageSource _imageTabCollectionContentsLocked;
        private System.Windows.Media.ImageSource _imageTabContentsLocked;
        private System.Windows.Media.ImageSource _imageGroupContentsLocked;
        private System.Windows.Media.ImageSource _imagePanelContentsLocked;
        private System.Windows.Media.ImageSource _imageSplitButtonContentsLocked;
        private System.Windows.Media.ImageSource _imageDropDownButtonContentsLocked;

        /// <summary>
        /// Create RibbonItemToImageConverter
        /// </summary>
        public RibbonItemToImageConverter()
            {
            // All images are requested at 16x16 with IconStyle.Normal20x20, so every converted
            // icon comes out the same size whatever the component kind.
            _imageGroup = ImageCacher.GetImageByIconNameAndSize("RibbonGroup", new Size(16, 16), IconStyle.Normal20x20);
            _imageTab = ImageCacher.GetImageByIconNameAndSize("RibbonTab", new Size(16, 16), IconStyle.Normal20x20);
            _imageToolbox = ImageCacher.GetImageByIconNameAndSize("Toolbox", new Size(16, 16), IconStyle.Normal20x20);
            _imageTasks = ImageCacher.GetImageByIconNameAndSize("Task", new Size(16, 16), IconStyle.Normal20x20);
            _workflowTasks = ImageCacher.GetImageByIconNameAndSize("Workflow", new Size(16, 16), IconStyle.Normal20x20);
            _imageMenuItem = ImageCacher.GetImageByIconNameAndSize("Menu", new Size(16, 16), IconStyle.Normal20x20);
            _tabCollection = ImageCacher.GetImageByIconNameAndSize("RibbonTabCollection", new Size(16, 16), IconStyle.Normal20x20);
            _imageButton = ImageCacher.GetImageByIconNameAndSize("RibbonButton", new Size(16, 16), IconStyle.Normal20x20);
            _imageComboBox = ImageCacher.GetImageByIconNameAndSize("RibbonComboBox", new Size(16, 16), IconStyle.Normal20x20);
            _imageRadioButton = ImageCacher.GetImageByIconNameAndSize("RibbonRadioButton", new Size(16, 16), IconStyle.Normal20x20);
            _imageToggleButton = ImageCacher.GetImageByIconNameAndSize("RibbonToggleButton", new Size(16, 16), IconStyle.Normal20x20);
            _imageSplitButton = ImageCacher.GetImageByIconNameAndSize("RibbonSplitButton", new Size(16, 16), IconStyle.Normal20x20);
            _imageDropDownButton = ImageCacher.GetImageByIconNameAndSize("RibbonDropDownButton", new Size(16, 16), IconStyle.Normal20x20);
            _imagePanel = ImageCacher.GetImageByIconNameAndSize("RibbonPanel", new Size(16, 16), IconStyle.Normal20x20);
            _imageDropDownPanel = ImageCacher.GetImageByIconNameAndSize("RibbonDropDownMenu", new Size(16, 16), IconStyle.Normal20x20);

            // Each combined image is passed three names: the first starts with "Locked", the
            // second is the base icon used for the matching normal image, and the third names the
            // overlay.
            _imageGroupLocked = ImageCacher.GetCombinedImageByIconNameAndSize(@"LockedRibbonGroup", @"RibbonGroup", @"TopRightLockOverlay", new Size(16, 16));
            _imageTabLocked = ImageCacher.GetCombinedImageByIconNameAndSize(@"LockedRibbonTab", @"RibbonTab", @"TopRightLockOverlay", new Size(16, 16));
            _imageToolboxLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedToolbox", "Toolbox", @"TopRightLockOverlay", new Size(16, 16));
            _imageTasksLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedTask", "Task", @"TopRightLockOverlay", new Size(16, 16));
            _workflowTasksLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedWorkflow", "Workflow", @"TopRightLockOverlay", new Size(16, 16));
            _imageMenuItemLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedMenu", "Menu", @"TopRightLockOverlay", new Size(16, 16));
            _tabCollectionLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonTabCollection", "RibbonTabCollection", @"TopRightLockOverlay", new Size(16, 16));
            _imageButtonLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonButton", "RibbonButton", @"TopRightLockOverlay", new Size(16, 16));
            _imageComboBoxLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonComboBox", "RibbonComboBox", @"TopRightLockOverlay", new Size(16, 16));
            _imageRadioButtonLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonRadioButton", "RibbonRadioButton", @"TopRightLockOverlay", new Size(16, 16));
            _imageToggleButtonLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonToggleButton", "RibbonToggleButton", @"TopRightLockOverlay", new Size(16, 16));
            _imageSplitButtonLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonSplitButton", "RibbonSplitButton", @"TopRightLockOverlay", new Size(16, 16));
            _imageDropDownButtonLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonDropDownButton", "RibbonDropDownButton", @"TopRightLockOverlay", new Size(16, 16));
            _imagePanelLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonPanel", "RibbonPanel", @"TopRightLockOverlay", new Size(16, 16));
            _imageDropDownPanelLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonDropDownMenu", "RibbonDropDownMenu", @"TopRightLockOverlay", new Size(16, 16));

            // The same base icons as above, paired with the container overlay rather than the
            // corner lock overlay, so a locked container and a container with locked contents get
            // different icons.
            _imageTabCollectionContentsLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonTabCollection", "RibbonTabCollection", @"RibbonContainerLockOverlay", new Size(16, 16));
            _imageTabContentsLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonTabContainer", "RibbonTab", @"RibbonContainerLockOverlay", new Size(16, 16));
            _imageGroupContentsLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonGroupContainer", "RibbonGroup", @"RibbonContainerLockOverlay", new Size(16, 16));
            _imagePanelContentsLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonPanelContainer", "RibbonPanel", @"RibbonContainerLockOverlay", new Size(16, 16));
            _imageSplitButtonContentsLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonSplitButtonContainer", "RibbonSplitButton", @"RibbonContainerLockOverlay", new Size(16, 16));
            _imageDropDownButtonContentsLocked = ImageCacher.GetCombinedImageByIconNameAndSize("LockedRibbonDropDownButtonContainer", "RibbonDropDownButton", @"RibbonContainerLockOverlay", new Size(16, 16));
            }

        /// <summary>
        /// Gets image to use if item is locked
        /// </summary>
        /// <param name="ribbonItem">item being tested</param>
        /// <param name="componentLockedImage">image to user if the component itself is locked</param>
        /// <param name="componentContentsLockedImage">image to use if the component contents are locked</param>
        /// <param name="normalImage">default image</param>
        private System.Windows.Media.ImageSource GetImageSource(RibbonComponentSpec ribbonItem, System.Windows.Media.ImageSource componentLockedImage, System.Windows.Media.ImageSource componentContentsLockedImage, System.Windows.Media.ImageSource normalImage)
            {
            // IconOverlayLocked is tested before ContainerLocked, so an item with both flags gets
            // the component-locked image; for example, a group with only ContainerLocked gets
            // _imageGroupContentsLocked, and with both it gets _imageGroupLocked.
            if (RibbonHelper.CustomizationFlagSet(ribbonItem.CustomizationFlags, CustomizationProcessingFlags.IconOverlayLocked))
                return componentLockedImage;
            // There is no null check here; every caller in Convert has already made sure
            // ribbonItem is not null.
            if (RibbonHelper.CustomizationFlagSet(ribbonItem.CustomizationFlags, CustomizationProcessingFlags.ContainerLocked))
                return componentContentsLockedImage;
            // With neither flag set the caller's normal image comes back unchanged.
            return normalImage;
            }

        /// <summary>
        /// Determines if the lock icon is to be used based on flags set in the item being tested
        /// </summary>
        /// <param name="ribbonItem">item being tested</param>
        private bool UseLockIcon(RibbonComponentSpec ribbonItem)
            {
            // A null item counts as unlocked, so the caller falls back to the normal image.
            if (ribbonItem == null)
                return false;
            // Either lock flag returns true, so leaf components show one locked icon whether the
            // item itself or its container is locked; unlike GetImageSource, this cannot tell the
            // two cases apart.
            if (RibbonHelper.CustomizationFlagSet(ribbonItem.CustomizationFlags, CustomizationProcessingFlags.IconOverlayLocked))
                return true;
            if (RibbonHelper.CustomizationFlagSet(ribbonItem.CustomizationFlags, CustomizationProcessingFlags.ContainerLocked))
                return true;
            return false;
            }

        /// <summary>
        /// Convert IconName to image source.
        /// </summary>
        /// <param name="value">icon name or null</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>Image source</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
            // A null binding value yields no image instead of an error.
            if (value == null)
                return null;

            // A non-null value that is not a RibbonComponentSpec becomes null here, and the next
            // check then throws ArgumentNullException naming "value".
            RibbonComponentSpec ribbonItem = (value as RibbonComponentSpec);

            if (ribbonItem == null)
                throw new ArgumentNullException("value");

            // The component type decides whether the item's own Image is used or one of the cached
            // type icons.
            switch (ribbonItem.RibbonComponentType)
                {
                // A plain component uses a type icon only when it has no image of its own and
                // wraps a ribbon item.
                case RibbonComponentType.Component:
                    {
                    // When Image is set, or there is no wrapped ribbon item, control skips to the
                    // return below, which gives back Image (possibly null).
                    if ((ribbonItem.Image == null) && (ribbonItem.RibbonItem != null))
                        {
                        // The cast throws InvalidCastException if the wrapped ribbon item does not
                        // implement ISupportsRibbonItemType. For example, a button with no Image
                        // and ContainerLocked set returns _imageButtonLocked.
                        switch (((ISupportsRibbonItemType)ribbonItem.RibbonItem).ItemType)
                            {
                            case RibbonItemType.Button:
                                if (!UseLockIcon(ribbonItem))
                                    return _imageButton;
                                return _imageButtonLocked;
                            // Only the combo box type with an unlocked edit field has an icon; any
                            // other item type ends at the default and shows no image.
                            case RibbonItemType.ComboBoxWithUnLockedEditField:
                                if (!UseLockIcon(ribbonItem))
                                    return _imageComboBox;
                                return _imageComboBoxLocked;
                            case RibbonItemType.RadioButton:
                                if (!UseLockIcon(ribbonItem))
                                    return _imageRadioButton;
                                return _imageRadioButtonLocked;
                            case RibbonItemType.ToggleButton:
                                if (!UseLockIcon(ribbonItem))
                                    return _imageToggleButton;
                                return _imageToggleButtonLocked;
                            // Split and drop-down buttons can hold other items, so they go through
                            // GetImageSource and can show the contents-locked icon; the other item
                            // types here use UseLockIcon and only have a single locked icon.
                            case RibbonItemType.SplitButton:
                                return GetImageSource(ribbonItem, _imageSplitButtonLocked, _imageSplitButtonContentsLocked, _imageSplitButton);
                            case RibbonItemType.DropDownButton:
                                return GetImageSource(ribbonItem, _imageDropDownButtonLocked, _imageDropDownButtonContentsLocked, _imageDropDownButton);
                            case RibbonItemType.DropDownMenu:
                                if (!UseLockIcon(ribbonItem))
                                    return _imageDropDownPanel;
                                return _imageDropDownPanelLocked;
                            // An item type with no cached icon returns null even though the
                            // component's own Image is null too.
                            default:
                                return null;
                            }
                        }

                    // Reached when the item has its own image or wraps no ribbon item.
                    return ribbonItem.Image;
                    }
                // Menu items, tools, tasks and commands always show their own Image, whatever
                // their lock flags say.
                case RibbonComponentType.CustomMenuItem:
                case RibbonComponentType.MenuItem:
                case RibbonComponentType.NamedTool:
                case RibbonComponentType.MainTask:
                case RibbonComponentType.Tool:
                case RibbonComponentType.Task:
                case RibbonComponentType.NamedCommand:
                    return ribbonItem.Image;
                // Custom menus always use the menu icon, swapped for its locked form if either
                // lock flag is set.
                case RibbonComponentType.CustomMenu:
                    if (!UseLockIcon(ribbonItem))
                        return _imageMenuItem;
                    return _imageMenuItemLocked;
                // Groups, tabs, workflows and panels are containers, so each gets three possible
                // images through GetImageSource.
                case RibbonComponentType.Group:
                    return GetImageSource(ribbonItem, _imageGroupLocked, _imageGroupContentsLocked, _imageGroup);
                case RibbonComponentType.Tab:
                    return GetImageSource(ribbonItem, _imageTabLocked, _imageTabContentsLocked, _imageTab);
                case RibbonComponentType.Workflow:
                    // Workflow components use the tab collection icons.
                    return GetImageSource(ribbonItem, _tabCollectionLocked, _imageTabCollectionContentsLocked, _tabCollection);
                case RibbonComponentType.Panel:
                    return GetImageSource(ribbonItem, _imagePanelLocked, _imagePanelContentsLocked, _imagePanel);
                // A Tasks component shows the workflow icon or the task icon depending on
                // IsWorkflowTask, and each of these has its own locked form.
                case RibbonComponentType.Tasks:
                    if (ribbonItem.IsWorkflowTask)
                        {
                        if (!UseLockIcon(ribbonItem))
                            return _workflowTasks;
                        return _workflowTasksLocked;
                        }
                    if (!UseLockIcon(ribbonItem))
                        return _imageTasks;
                    return _imageTasksLocked;
                case RibbonComponentType.ToolBox:
                    if (!UseLockIcon(ribbonItem))
                        return _imageToolbox;
                    return _imageToolboxLocked;
                // Component types not listed above get no image.
                default:
                    return null;
                }
            }

        /// <summary>
        /// ConvertBack - not supported for this class.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used</param>
        /// <returns>Not used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
            // Conversion is one-way only; a binding that pushes a value back into the source will
            // hit this exception.
            throw new NotSupportedException();
            }
        }

    /// <summary>
    /// Converts an IconName to an image.
    /// </summary>
    public class IconNameToImageConverter : System.Windows.Data.IValueConverter
        {
        /// <summary>
        /// Convert IconName to image source.
        /// </summary>
        /// <param name="value">icon name or null</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>Image source</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
            // A null icon name yields no image.
            if (value == null)
                {
                return null;
                }

            // A non-string value returns null here, unlike RibbonItemToImageConverter, which
            // throws on a value of the wrong type.
            string iconName = value as string;
            if (iconName == null)
                {
                return null;
                }

            // The size comes from ImageHelper.SmallIconSize rather than the fixed 16x16 used
            // above, and the lookup runs on every conversion because nothing is stored in fields.
            return ImageCacher.GetImageByIconNameAndSize(iconName, ImageHelper.SmallIconSize, IconStyle.Normal20x20);
            }

        /// <summary>
        /// ConvertBack - not supported for this class.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used</param>
        /// <returns>Not used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
            // As with RibbonItemToImageConverter, only one-way bindings can use this converter.
            throw new NotSupportedException();
            }
        }
    }
