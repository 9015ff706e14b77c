/*
 * A settings panel that lets the user check products in a Windows Forms tree, change a refresh
 * rate and a pop-up option, and read the displayEntire checkbox through DisplayEntire. Each of
 * these changes reveals the apply note and enables the update button. Checking or unchecking a
 * node carries the same state down through all of its descendants, and each change in check state
 * switches the node's image between index 0 and 1. The close button only raises CloseButtonClicked
 * for the host to handle.
 */
using Bentley.Connect.Advisor.Logging;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using UserControl = System.Windows.Controls.UserControl;
namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Interaction logic for RSSSettings.xaml
    /// </summary>
    public partial class RssSettings : UserControl
    {
        private ImageList m_imageList;

        public RssSettings()
        {
            InitializeImageList();
            InitializeComponent();
        }

        private void InitializeImageList()
        {
            m_imageList = new ImageList();
        }

         //Set the status for child nodes
        private void SetChildNodeStatus(TreeNode node, bool isChecked) 
        {
             if( 0 < node.Nodes.Count )
             {
                 foreach( TreeNode childNode in node.Nodes )
                 {
                     childNode.Checked = isChecked;
                     SetChildNodeStatus(childNode,isChecked);
                 }
             }
        }

        /// <summary>
        /// IsChecked is nullable, so an indeterminate (null) checkbox reads as false.
        /// </summary>
        public  bool DisplayEntire
        {
            get
            {
                if (displayEntire.IsChecked != null)
                    return (bool)displayEntire.IsChecked;
                else
                    return false;
            }
            set
            {
                displayEntire.IsChecked = value;
            }
        }

        [Browsable(true)]
        public event EventHandler CloseButtonClicked;

        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no subscribers nothing happens. An exception thrown by a subscriber is
                // logged rather than passed on.
                if (CloseButtonClicked != null)
                    CloseButtonClicked(this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                CALogger.Instance.Error("rssSettings CloseButton_Click", exception);
            }
        }
          
        /// <summary>
        /// Unchecked nodes show image 0 and checked nodes show image 1. This holds for user clicks
        /// and for nodes checked in code alike, because setting Checked programmatically also
        /// raises AfterCheck.
        /// </summary>
        private void ProductTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {

                if (e.Node.Checked)
                {
                    e.Node.ImageIndex = 1;
                    e.Node.SelectedImageIndex = 1;
                }
                else
                {
                    e.Node.ImageIndex = 0;
                    e.Node.SelectedImageIndex = 0;
                }
            }
            catch (Exception exception)
            {
                CALogger.Instance.Error("rssSettings ProductTree_AfterCheck", exception);
            }
        }

        private void ProductTreeNode_Click(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                productTree.SelectedNode = e.Node;
                // Only a click in the 16 pixels just left of the node's label counts as a checkbox
                // click. For example, with Bounds.X at 40, X from 25 to 39 toggles the node, while
                // X at 24 or 40 only selects it.
                if (e.Node.Bounds.X - 16 < e.X)
                {
                    if (e.X < e.Node.Bounds.X)
                    {
                        if (!e.Node.Checked)
                        {
                            e.Node.Checked = true;
                            // Children are set here and SetChildNodeStatus covers their
                            // descendants, so the whole subtree follows the clicked node.
                            foreach (TreeNode childNode in productTree.SelectedNode.Nodes)
                            {
                                childNode.Checked = true;
                                SetChildNodeStatus(childNode, true);
                            }
                        }
                        else
                        {
                            e.Node.Checked = false;
                            foreach (TreeNode childNode in productTree.SelectedNode.Nodes)
                            {
                                childNode.Checked = false;
                                SetChildNodeStatus(childNode, false);
                            }
                        }
                        // The toggle is only staged; the visible note and the enabled update
                        // button prompt the user to apply it.
                        textBlock_ApplyNote.Visibility = Visibility.Visible;
                        RssSettings_UpdateButton.IsEnabled = true;
                    }
                }
            }
            catch (Exception exception)
            {
                CALogger.Instance.Error("rssSettings ProductTreeNode_Click", exception);
            }
        }

        /// <summary>
        /// A refresh rate change, like a tree toggle or a pop-up click, marks the settings as
        /// pending by showing the apply note and enabling the update button.
        /// </summary>
        private void RefreshRateNumericUpDown_ValueChanged(Object sender, RoutedEventArgs e)
        {
            try
            {
                textBlock_ApplyNote.Visibility = Visibility.Visible;
                RssSettings_UpdateButton.IsEnabled = true;
            }
            catch (Exception exception)
            {
                CALogger.Instance.Error("rssSettings RefreshRateNumericUpDown_ValueChanged", exception);
            }
        }

        private void EnablePopUpCheckBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                textBlock_ApplyNote.Visibility = Visibility.Visible;
                RssSettings_UpdateButton.IsEnabled = true;
            }
            catch (Exception exception)
            {
                CALogger.Instance.Error("rssSettings EnablePopUpCheckBox_Click", exception);
            }
        }    
    }
}
