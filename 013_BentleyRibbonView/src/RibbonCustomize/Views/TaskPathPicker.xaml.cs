/*
 * A dropdown button whose popup holds a task tree: selecting a single task node stores that node's
 * full path in the TaskPath dependency property, and the dropdown closes. The property's change
 * callback then shows the path as the button's content. The tree is bound to a view model that the
 * control creates for itself.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using Bentley.RibbonView.RibbonCustomize.ViewModels;
using Bentley.RibbonView.ViewModels;
using Telerik.Windows.Controls;

namespace Bentley.RibbonView.RibbonCustomize.Views
    {
    /// <summary>
    /// This is a customized for Task Path Picker dropdown that contains TreeView for task selection
    /// </summary>
    public partial class TaskPathPicker : RadDropDownButton
        {
        private TaskPathPickerViewModel m_viewModel;

        public TaskPathPicker()
            {
            m_viewModel = new TaskPathPickerViewModel();

            InitializeComponent();
            // The named tree view field is only assigned during InitializeComponent, so the data
            // context must be set after it.
            taskPathPickerTreeView.DataContext = m_viewModel;
            }

        /// <summary>
        /// TaskPath is the dependency property corresponds to the <see cref="TaskPath"/> below
        /// </summary>
        public static readonly DependencyProperty TaskPathProperty =
            DependencyProperty.Register ("TaskPath", typeof (string), typeof (TaskPathPicker),
                                         new FrameworkPropertyMetadata (OnTaskPathPropertyChanged));

        /// <summary>
        /// WPF calls this after the new value is stored, so the comparison normally finds them
        /// equal and skips the setter; the content is refreshed on every change, including to null.
        /// </summary>
        protected static void OnTaskPathPropertyChanged (DependencyObject sender, DependencyPropertyChangedEventArgs e)
            {
            var customTaskPicker = (TaskPathPicker) sender;
            var newTaskPath = (string) e.NewValue;

            if (newTaskPath != customTaskPicker.TaskPath)
                {
                customTaskPicker.TaskPath = newTaskPath;
                }

            customTaskPicker.Content = newTaskPath;
            }

        /// <summary>
        /// TaskPath is the selected task displayed in the <see cref="TaskPathPicker"/>
        /// </summary>
        public string TaskPath
            {
            get { return (string) GetValue (TaskPathProperty); }
            set { SetValue (TaskPathProperty, value); }
            }

        private void taskPathPickerTreeView_SelectionChanged (object sender, SelectionChangedEventArgs e)
            {
            // Other node types or multiple selections leave the path unchanged and the dropdown
            // open.
            if (e.AddedItems.Count == 1 && e.AddedItems [0] is TaskNodeViewModel)
                {
                var node = e.AddedItems [0] as TaskNodeViewModel;

                // This triggers OnTaskPathPropertyChanged, which updates the displayed content.
                this.TaskPath = node.TaskDataTreeNode.FullPath;
                this.IsOpen = false;
                }
            }            
        }
    }
