/*
 * Shows a progress window bound to the same view model as the open recommend-to-others dialog, so
 * both reflect one shared state; closing it also closes that dialog and brings the main window to
 * the front.
 */
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.ViewModels;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.Connect.Advisor.UI.Views
{
    /// <summary>
    /// Interaction logic for RecommendToOthersProgress.xaml
    /// </summary>
    public partial class RecommendToOthersProgress : Window
    {
        public RecommendToOthersProgress()
        {
            InitializeComponent();
            this.Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisor)));
            // Requires ScriptingHelper.recommendToOthers to be set and bound to a
            // RecommendToOthersViewModel before this window is built.
            RecommendToOthersViewModel viewModel = ScriptingHelper.recommendToOthers.DataContext as RecommendToOthersViewModel;
            this.DataContext = viewModel;            
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RecommendToOthersViewModel viewModel = this.DataContext as RecommendToOthersViewModel;
            // Clears the recipient list on the shared view model before the dialog that uses it is
            // closed.
            viewModel.RecipientItemSource = null;
            
            ScriptingHelper.recommendToOthers.Close();
            UIController.ConnectAdvisorMainWindow.Activate();
        }
    }
}
