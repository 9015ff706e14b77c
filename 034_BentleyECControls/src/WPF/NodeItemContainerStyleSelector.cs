/*
 * Chooses the container style for a tree item by its view-model type: NavNodeStyle for navigation
 * nodes, FolderStyle for folders, and null for anything else.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bentley.EC.Controls.WPF
{
    internal class NodeItemContainerStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is NavNodeViewModel)
                return NavNodeStyle;

            if (item is FolderViewModel)
                return FolderStyle;

            return null;
        }

        public Style NavNodeStyle { get; set; }
        public Style FolderStyle { get; set; }
    }
}
