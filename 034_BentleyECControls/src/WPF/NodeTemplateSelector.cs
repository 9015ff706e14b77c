/*
 * Chooses the data template for a tree item by its view-model type: NavNodeTemplate for navigation
 * nodes, FolderTemplate for folders, and null for any other item, with the NavNodeViewModel test
 * made first.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bentley.EC.Controls.WPF
{
    internal class NodeTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is NavNodeViewModel)
                return NavNodeTemplate;

            if (item is FolderViewModel)
                return FolderTemplate;

            return null;
        }

        public DataTemplate NavNodeTemplate { get; set; }
        public DataTemplate FolderTemplate { get; set; }
    }
}
