/*
 * Code-behind for the main window: it runs the view model's load command on the first Loaded,
 * blocks maximizing, and wires up the custom minimize, exit and drag behaviour.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Bentley.Licensing.LicenseTool.ViewModels;

namespace Bentley.Licensing.LicenseTool.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Static, so the load command runs once per process even if Loaded fires again or another
        /// MainWindow is created.
        /// </summary>
        private static bool _hasLoaded;

        public MainWindow()
        {
            InitializeComponent();

            Loaded += OnLoaded;
            StateChanged += OnStateChanged;
        }

        private void OnStateChanged(object sender, EventArgs eventArgs)
        {
            // Make sure it stays no bigger than the default size
            if (WindowState == WindowState.Maximized)
                WindowState = WindowState.Normal;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            if (!_hasLoaded)
                (DataContext as MainWindowViewModel).CommandLoad.Execute(null);
            // Set after the first call either way, so every later Loaded event skips the command.
            _hasLoaded = true;
        }

        private void MinimizeButon_OnClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void ExitButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, not just this window.
            Application.Current.Shutdown();
        }

        private void MainWindow_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // allow dragging the window around for the menu space only
            if (e.GetPosition(this).Y < 30)
            {
                DragMove();
            }
        }
    }
}
