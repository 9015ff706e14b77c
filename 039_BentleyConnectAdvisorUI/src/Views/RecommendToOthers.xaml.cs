/*
 * Shows the recommend-to-others dialog with a fresh RecommendToOthersViewModel as its data context
 * and keeps keyboard focus on the auto-complete box. Once the native window exists, it removes the
 * title bar's Maximize button through Win32. The button handler simply closes the window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.ViewModels;
using Bentley.Connect.Advisor.Entity;
using Telerik.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.Connect.Advisor.UI.Views
{
    /// <summary>
    /// Interaction logic for RecommendToOthers.xaml
    /// </summary>
    public partial class RecommendToOthers : Window
    {
        public RecommendToOthersViewModel ViewModel { get; set; }
        private const int GWL_STYLE      = -16;    //Win32 index of the window style
        private const int WS_MAXIMIZEBOX = 0x10000; //Win32 style flag for the title bar's Maximize button
        public RecommendToOthers()
        {
            InitializeComponent();
            this.Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisor)));            
            RecommendToOthersViewModel viewModel = new RecommendToOthersViewModel();            
            this.DataContext = viewModel;
            autoCompleteBox.Focus();
        }
        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        /// <summary>
        /// Runs on SourceInitialized because the HWND only exists from then on; reading and
        /// rewriting GWL_STYLE before that point would have no handle to act on.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            var helper = new WindowInteropHelper((Window)sender).Handle;
            var value = GetWindowLong(helper, GWL_STYLE);
            // Clears only the Maximize bit: a style of 0x16CF0000 & ~0x10000 gives 0x16CE0000,
            // leaving every other flag unchanged.
            SetWindowLong(helper, GWL_STYLE, value & ~WS_MAXIMIZEBOX);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();            
        }
        public void SetAutoCompleteBoxFocus()
        {
            autoCompleteBox.Focus();
        }

        /// <summary>
        /// Forces focus onto the box on a left click, as the constructor and
        /// SetAutoCompleteBoxFocus also do.
        /// </summary>
        private void autoCompleteBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            autoCompleteBox.Focus();
            
        }
    }
}
