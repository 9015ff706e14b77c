using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Xml;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Microsoft.Win32;
using System.ServiceModel;
using System.Windows.Threading;
using System.ServiceProcess;


namespace DgnIndexer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Uses a framework element to access a resource within xaml.
        /// Sets the Window's DataSource to the resource.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Get Xml Provider.
            XmlDataProvider xdp = FindResource("ConfigFileProvider") as XmlDataProvider;
            if (null == xdp)
                return;

            // Find the Manager Associated with the window.
            StatusManager status = FindResource("statusHelper") as StatusManager;
            if(null == status)
                return;

            // Set location of the Configuration File.
            xdp.Document = status.GetServerConfigFile();

            // Receive Status updates from the Server.
            status.StartRefresh(5000);

        }


        /// <summary>
        /// Save configuration file when closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Get Xml Provider.
            XmlDataProvider xdp = FindResource("ConfigFileProvider") as XmlDataProvider;
            // If either resource is missing, the configuration is not saved.
            if (null == xdp)
                return;

            // Find the Manager Associated with the window.
            StatusManager status = FindResource("statusHelper") as StatusManager;
            if(null == status)
                return;

            // Save Configuration File.
            status.SaveConfigFile(xdp.Document);
        }


        #region Command Handling

        /// <summary>
        /// Checks a new file type for allowed characters and for duplicates
        /// of the items already in the list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileTypeListView_CanAddItem(object sender, CanExecuteRoutedEventArgs e)
        {
            // If the sender is not the ListView, the event stays unhandled and can bubble to
            // another binding.
            ListView target = sender as ListView;
            if (null == target)
                return;

            // Do not Allow Multiple Check styled events to Occur.
            e.Handled = true;

            // Find the Manager Associated with the window.
            StatusManager status = FindResource("statusHelper") as StatusManager;
            // The parameter is the text of NewTypeTextBox, bound through the Add button's
            // CommandParameter.
            string fileType = e.Parameter as string;
            if (null != fileType)
                fileType.Trim();

            // If no elements can be determined, quit Here.
            if (null == status || string.IsNullOrEmpty(fileType))
            {
                e.CanExecute = false;
                return;
            }

            // Disallow everything other than alphanumeric characters.
            Regex regex = new Regex(@"^[a-zA-Z0-9\s,]*$");
            if (!regex.IsMatch(fileType)) 
            {
                e.CanExecute = false;
                return;
            }

            // Check for any existing, duplicate items.
            e.CanExecute = true;

            // Items are XmlElements from the //Extension XPath, and the comparison is exact and
            // case-sensitive, so "DGN" and "dgn" both count as new.
            foreach(XmlElement element in target.Items)
            {
                if (element.InnerText == fileType)
                {
                    e.CanExecute = false;
                    break;
                }
            }
        }


        /// <summary>
        /// Add the new file type through the status manager.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileTypeListView_AddItem(object sender, ExecutedRoutedEventArgs e)
        {
            ListView target = sender as ListView;
            if (null == target)
                return;

            // Find the Manager Associated with the window.
            StatusManager status = FindResource("statusHelper") as StatusManager;
            if(null == status)
                return;

            status.AddFileType(e.Parameter as string);

            // Clear out text for new text item.
            TextBox tb       = FindName("NewTypeTextBox") as TextBox;
            // Emptying the box makes CanExecute fail on the next query, which disables Add until
            // new text is typed.
            tb.Text = string.Empty;
        }


        /// <summary>
        /// Check for the existance of a selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileTypeListView_CanRemoveItem(object sender, CanExecuteRoutedEventArgs e)
        {
            ListView target = sender as ListView;
            if (null == target)
                return;

            // Do not Allow Multiple Check styled events to Occur.
            e.Handled = true;

            // Can Execute is just a check if anything is selected.
            StatusManager status = FindResource("statusHelper") as StatusManager;

            // What Items we have selected.
            IList<object> selectedList = target.SelectedItems as IList<object>;

            // Determine if we can safely Execute.
            e.CanExecute = (null != status && null != selectedList && 0 != selectedList.Count);
        }


        /// <summary>
        /// Remove the selected file types through the status manager.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileTypeListView_RemoveItem(object sender, ExecutedRoutedEventArgs e)
        {
            ListView target = sender as ListView;
            if(null == target)
                return;

            // Find the Manager Associated with the window.
            StatusManager status = FindResource("statusHelper") as StatusManager;
            if(null == status)
                return;

            // Build List of Extensions to Remove.
            List<string> extList = new List<string>();

            // What Items we have selected.
            IList<object> selectedList = target.SelectedItems as IList<object>;
            // Each selected item is an Extension element; only its text is sent on.
            foreach(XmlElement element in selectedList)
            {
                extList.Add(element.InnerText);
            }

            // This is the Actual method that is fired when the RemoveExtension Event is triggered.
            status.RemoveFileType(extList);
        }

        /// <summary>
        /// Can't Reindex if we don't have a Status Manager to control it!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_CanReIndex(object sender, CanExecuteRoutedEventArgs e)
        {
            // Find the Manager Associated with the window.
            StatusManager status = FindResource("statusHelper") as StatusManager;

            // Do not Allow Multiple Check styled events to Occur.
            e.Handled = true;
            // Handled is set before the null check here, so a missing manager disables the command
            // instead of letting the query bubble.
            e.CanExecute = ( null != status );
        }


        /// <summary>
        /// Fire routine to reindex.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_ExecuteReIndex(object sender, ExecutedRoutedEventArgs e)
        {
            // Find the Manager Associated with the window.
            StatusManager status = FindResource("statusHelper") as StatusManager;
            if(null == status)
                return;

            status.ReIndex();
        }


        /// <summary>
        /// If we have a status helper, ask it whether a rescan is possible.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_CanReScan(object sender, CanExecuteRoutedEventArgs e)
        {
            // Find the Manager Associated with the window.
            StatusManager status = FindResource("statusHelper") as StatusManager;
            // With no manager the event stays unhandled and CanExecute keeps its default of false.
            if(null == status)
                return;

            // Do not Allow Multiple Check styled events to Occur.
            e.Handled = true;
            e.CanExecute = status.CanRescan;
        }



        /// <summary>
        /// Rescan the directory list through the status manager.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_ExecuteReScan(object sender, ExecutedRoutedEventArgs e)
        {
            // Find the Manager Associated with the window.
            StatusManager status = FindResource("statusHelper") as StatusManager;
            if(null == status)
                return;

            // The rescan covers whatever directory list the manager returns at the moment of the
            // click.
            status.Rescan(status.GetDirectoryList());
        }



        #endregion

        void Button_Click(object sender, RoutedEventArgs e)
        {
            

            // File Dialog box for getting database location.
            Microsoft.Win32.OpenFileDialog openFileSdf = new Microsoft.Win32.OpenFileDialog();
            openFileSdf.DefaultExt = ".sdf";

            // Find the Manager Associated with the window.
            StatusManager status = FindResource("statusHelper") as StatusManager;

            // Determine Default directory and file names.
            if(null != status)
            {
                // Try to Find a File.
                string fileToFind = status.DbLocation;

                // Use file to find.
                if(!string.IsNullOrEmpty(fileToFind))
                {
                    openFileSdf.FileName = fileToFind;
                }

                // Getting directory from file.
                string directoryToFind = string.IsNullOrEmpty(fileToFind) ? null : System.IO.Path.GetDirectoryName(fileToFind);
                if(!string.IsNullOrEmpty(directoryToFind))
                {
                    // Check for the existence of the directory.
                    if(!System.IO.Directory.Exists(directoryToFind))
                        System.IO.Directory.CreateDirectory(directoryToFind);

                    // Set directoryto open.
                    openFileSdf.InitialDirectory = directoryToFind;
                }
            }

            // Set Filter Conditions
            openFileSdf.ValidateNames = false;

            // Launch Dialog.
            Nullable<bool> result = openFileSdf.ShowDialog();

            // Validate Results.
            if(!result.HasValue || !result.Value)
                return;

            status.DbLocation = openFileSdf.FileName;
        }



        private void CommandBinding_CanToggleServiceState(object sender, CanExecuteRoutedEventArgs e)
        {
            // Find the Manager Associated with the window.
            StatusManager status = FindResource("statusHelper") as StatusManager;
            if(null == status)
                return;

            // Do not Allow Multiple Check styled events to Occur.
            e.Handled = true;

            // Check Current Service Status.
            string serviceStatus = status.IndexingServiceStatus;
            // Only the settled Running and Stopped states enable the toggle; pending states
            // disable it. The status string must match the enum names exactly, as the XAML
            // DataTrigger also compares against "Running" to switch the button label.
            e.CanExecute = (serviceStatus == ServiceControllerStatus.Running.ToString() || serviceStatus == ServiceControllerStatus.Stopped.ToString());
        }


        private void CommandBinding_ExecuteToggleServiceState(object sender, ExecutedRoutedEventArgs e)
        {
            // Find the Manager Associated with the window.
            StatusManager status = FindResource("statusHelper") as StatusManager;
            if(null == status)
                return;

            status.ToggleServiceState();
        }
    }


    /// <summary>
    /// Custom TreeView.  Creates custom tree view items as containers.
    /// </summary>
    [StyleTypedPropertyAttribute(Property = "ItemContainerStyle", StyleTargetType = typeof(DIExplorerTreeViewItem))]
    class DIExplorerTreeView : TreeView
    {
        /// <summary>
        /// Returning the subclass makes top-level nodes DIExplorerTreeViewItem, which the
        /// ItemContainerStyle targets.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DIExplorerTreeViewItem();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
        }
    }


    /// <summary>
    /// Custom TreeView Item.  This is needed to get the Style Property.
    /// </summary>
    [StyleTypedPropertyAttribute(Property = "ItemContainerStyle", StyleTargetType = typeof(DIExplorerTreeViewItem))]
    class DIExplorerTreeViewItem : TreeViewItem
    {
        /// <summary>
        /// Nested levels also get DIExplorerTreeViewItem, so every depth shares the same container
        /// type and style.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DIExplorerTreeViewItem();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
        }
    }

    public class DIVirtualizingStackPanel : VirtualizingStackPanel
    {
        /// <summary>
        /// BringIndexIntoView is protected; this wrapper makes it callable from elsewhere in the
        /// assembly.
        /// </summary>
        internal void BringIntoView(int index)
        {
            this.BringIndexIntoView(index);
        }
    }



    /// <summary>
    /// Simple Command Class.
    /// </summary>
    public static class CommandLibrary
    {
        /// <summary>
        /// Each command is a single shared instance; the XAML bindings and the buttons match by
        /// this object reference.
        /// </summary>
        private static RoutedUICommand m_add                 = new RoutedUICommand("Add", "Add", typeof(CommandLibrary));
        private static RoutedUICommand m_remove              = new RoutedUICommand("Remove", "Remove", typeof(CommandLibrary));
        private static RoutedCommand m_reindex               = new RoutedUICommand("Reindex", "Reindex", typeof(CommandLibrary));
        private static RoutedCommand m_rescan                = new RoutedUICommand("Rescan", "Rescan", typeof(CommandLibrary));
        private static RoutedUICommand m_toggleServiceState  = new RoutedUICommand("ToggleServiceState", "ToggleServiceState", typeof(CommandLibrary));

        public static RoutedUICommand AddListItem
        {
            get{ return(m_add); }
        }

        public static RoutedUICommand RemoveListItem
        {
            get { return (m_remove); }
        }

        public static RoutedCommand ReIndex
        {
            get { return (m_reindex); }
        }

        public static RoutedCommand ReScan
        {
            get { return (m_rescan); }
        }

        public static RoutedCommand ToggleServiceState
        {
            get { return (m_toggleServiceState); }
        }
    }



}
