using System.Windows;
using System.Windows.Controls;
using Bentley.EC.Controls.WPF;
using Bentley.EC.Presentation.Navigation;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Picks a breadcrumb item's template by its navigation node: a search node that merges the
    /// results of several queries gets MergeNodeTemplate, a node that stands for no instance (a grouping
    /// node) GroupNodeTemplate, any other NormalNodeTemplate.
    /// </summary>
    public class ECBreadcrumbItemDataTemplateSelector : DataTemplateSelector
        {
        public DataTemplate NormalNodeTemplate { get; set; }
        public DataTemplate GroupNodeTemplate { get; set; }
        public DataTemplate MergeNodeTemplate { get; set; }

        public override DataTemplate SelectTemplate (object item, DependencyObject container)
            {
            NavNodeViewModel viewModel = item as NavNodeViewModel;
            if (null == viewModel || null == viewModel.NavNode)
                return NormalNodeTemplate;
            SearchNavNode searchNode = viewModel.NavNode as SearchNavNode;
            if (null != searchNode && null != searchNode.Queries && searchNode.Queries.Count > 1)
                return MergeNodeTemplate ?? NormalNodeTemplate;
            if (null == viewModel.NavNode.IECInstance)
                return GroupNodeTemplate ?? NormalNodeTemplate;
            return NormalNodeTemplate;
            }
        }
    }
