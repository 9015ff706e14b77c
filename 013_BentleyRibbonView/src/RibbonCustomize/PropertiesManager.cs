/*
 * Connects ribbon component specs to their property-grid objects in both directions.
 * CreateInstanceForPropertyGrid chooses the editor class from the spec's component type and, for
 * plain components, from the type of its source definition. SavePropertyChanges takes that same
 * object back and calls the save method of whichever editor class it is. The object given to the
 * grid is meant to be the one passed back in for saving.
 */
using System.ComponentModel;

using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;

namespace Bentley.RibbonView.RibbonCustomize
    {
    internal class PropertiesManager
        {
        /// <summary>
        /// A null item or an object of none of the eight editor types returns false; otherwise the
        /// result is that editor's dirty state.
        /// </summary>
        public static bool SavePropertyChanges (RibbonComponentSpec item, object instance)
            {
            if (item == null)
                return false;

            WorkflowProperties workflow = instance as WorkflowProperties;
            if (workflow != null)
                return workflow.SavePropertyChanges (item);

            TabProperties tab = instance as TabProperties;
            if (tab != null)
                return tab.SavePropertyChanges(item);

            GroupProperties group = instance as GroupProperties;
            if (group != null)
                return group.SavePropertyChanges(item);
            
            PanelProperties panel = instance as PanelProperties;
            if (panel != null)
                return panel.SavePropertyChanges(item);

            ButtonProperties button = instance as ButtonProperties;
            if (button != null)
                return button.SavePropertyChanges(item);

            ComboProperties combo = instance as ComboProperties;
            if (combo != null)
                return combo.SavePropertyChanges(item);
            
            GalleryProperties gallery = instance as GalleryProperties;
            if (gallery != null)
                return gallery.SavePropertyChanges(item);

            MenuItemProperties mi = instance as MenuItemProperties;
            if (mi != null)
                return mi.SavePropertyChanges(item);
            return false;
            }
        /// <summary>
        /// Item must be non-null; an unrecognized component type returns null. isQATItem is only
        /// passed on to buttons.
        /// </summary>
        public static object CreateInstanceForPropertyGrid(RibbonComponentSpec item, bool isQATItem)
            {
            if (item.RibbonComponentType == RibbonComponentType.Workflow)
                return WorkflowProperties.Create (item);
            if (item.RibbonComponentType == RibbonComponentType.Tab)
                return TabProperties.Create (item);
            if (item.RibbonComponentType == RibbonComponentType.Group)
                return GroupProperties.Create (item);
            if (item.RibbonComponentType == RibbonComponentType.Panel)
                return PanelProperties.Create (item);
            if (item.RibbonComponentType == RibbonComponentType.MenuItem || item.RibbonComponentType == RibbonComponentType.SubMenuItem)
                return MenuItemProperties.Create(item);
            // A component whose source is not a button, combo box or gallery definition falls
            // through and returns null.
            if (item.RibbonComponentType == RibbonComponentType.Component)
                {
                // Both button definitions and button references are edited with ButtonProperties.
                if (item.Source is RibbonButtonDefinitionBase || item.Source is RibbonButtonReferenceBase)
                    return ButtonProperties.Create(item, isQATItem);
                if (item.Source is RibbonComboBoxDefinition)
                    return ComboProperties.Create(item);
                if (item.Source is RibbonGalleryDefinition)
                    return GalleryProperties.Create(item);
                }
            return null;
            }
        }//class PropertiesManager
    }//namespace Bentley.RibbonView.RibbonCustomize
