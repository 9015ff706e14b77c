using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Breadcrumb;

using Bentley.EC.Presentation.Navigation;
using Bentley.ECSystem;
using Bentley.Collections;

namespace Bentley.EC.Controls.WPF
{
    /// <summary>
    /// User control that corresponds to breadcrumb control in mainbar.
    /// </summary>
    public partial class ECBreadcrumbControl : System.Windows.Controls.UserControl, IDisposable
    {
        /// <summary>
        /// Passed to GetChildren on each first load, so a new value affects only nodes whose
        /// children have not been loaded yet.
        /// </summary>
        private IExtendedParameters m_extendedParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="ECBreadcrumbControl"/> class.
        /// </summary>
        public ECBreadcrumbControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the parameters used to construct the Breadcrumb.
        /// </summary>
        /// <value>The extended parameters.</value>
        public IExtendedParameters ExtendedParameters
        {
            get
            {
                return m_extendedParameters;
            }
            set
            {
                m_extendedParameters = value;
            }
        }

        /// <summary>
        /// Handles the DropDownOpening event of the SplitButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        void SplitButton_DropDownOpening(object sender, RoutedEventArgs e)
        {
            RadSplitButton splitButton = sender as RadSplitButton;
            if (null == splitButton)
                return;

            // The split button lives inside the bar item's template, so the owning item is found
            // by walking up from the button.
            RadBreadcrumbBarItem barItem = splitButton.ParentOfType<RadBreadcrumbBarItem>();
            if (null == barItem)
                return;

            // Maps the bar item container back to its data item; only NavNodeViewModel items get
            // their children loaded here.
            NavNodeViewModel vm = breadcrumb.ItemContainerGenerator.ItemFromContainer(barItem) as NavNodeViewModel;
            if (null == vm)
                return;

            // Load the children of this nav node the first time its drop down is opened.
            if (0 == vm.Items.Count)
            {
                // The child fetch below runs synchronously on the UI thread, so a wait cursor is
                // shown until it is cleared below.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                // Refresh the children of this node so that any recent properties
                // that have changed on it are reflect properly by the user.
                PageableContainer<NavNode> children = NavigationServiceFactory.GetService().GetChildren(vm.Connection, vm.NavNode, -1, m_extendedParameters) as PageableContainer<NavNode>;

                // Setup the reacdrubm with the new children.
                for (int i = 0; i < children.Count; i++)
                {
                    // Each child view model is built from the container plus an index, so the
                    // container must stay alive as long as these view models; it is disposed only
                    // when this control is disposed.
                    NavNodeViewModel childVM = new NavNodeViewModel(children, i) as NavNodeViewModel;
                    vm.Items.Add(childVM);
                }

                // Track the pageable container so we can dispose it later.
                m_pageableContainers.Add(children, vm);

                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        #region Event Redispatch

        /// <summary>
        /// Occurs after a TreeViewItem is generated for the specified Item.
        /// </summary>
        public event EventHandler<RadTreeViewItemPreparedEventArgs> ItemPrepared;
        /// <summary>
        /// The sender passed on is the inner tree view, not this control.
        /// </summary>
        void treeView_ItemPrepared2(object sender, RadTreeViewItemPreparedEventArgs e)
        {
            // The handler is copied first so that an unsubscribe between the null check and the
            // call cannot make the call fail.
            EventHandler<RadTreeViewItemPreparedEventArgs> eh = ItemPrepared;
            if (null != eh)
                eh(sender, e);
        }

        /// <summary>
        /// Occurs when the CurrentItem property changes.
        /// </summary>
        public event EventHandler<RadRoutedEventArgs> CurrentItemChanged;
        void breadcrumb_CurrentItemChanged(object sender, RadRoutedEventArgs e)
        {
            // Same local copy as above, for the same reason.
            EventHandler<RadRoutedEventArgs> eh = CurrentItemChanged;
            if (null != eh)
                eh(sender, e);
        }

        #endregion

        #region Treeview Event Handlers

        /// <summary>
        /// Handles the PreviewMouseLeftButtonDown event of the tree view.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void treeViewPresenter_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement feParent = e.OriginalSource as FrameworkElement;
            while (feParent != null)
            {
                RadTreeViewItem treeViewItem = feParent as RadTreeViewItem;
                if (null != treeViewItem)
                {
                    // Clear the selection of the tree view item that was clicked.
                    treeViewItem.IsSelected = false;
                    // Stops at the nearest tree view item, so only the clicked item is deselected,
                    // never its ancestors.
                    return;
                }
                // The original source is often an inner element of the item, so the walk goes up
                // the visual tree and stops at the first non-FrameworkElement parent.
                feParent = VisualTreeHelper.GetParent(feParent) as FrameworkElement;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Nulling the dictionary makes a second Dispose a no-op; with disposing false nothing
            // is released.
            if (disposing && m_pageableContainers != null)
            {
                foreach (PageableContainer<NavNode> p in m_pageableContainers.Keys)
                    p.Dispose();
                m_pageableContainers = null;
            }
        }

        /// <summary>
        /// Dictionary used to keep track of PageableContainers for later Disposing.
        /// </summary>
        private IDictionary<PageableContainer<NavNode>, NavNodeViewModel> m_pageableContainers = new Dictionary<PageableContainer<NavNode>, NavNodeViewModel>();

        #endregion
    }
}
