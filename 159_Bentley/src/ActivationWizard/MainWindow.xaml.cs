/*
 * Window code-behind that handles its own minimize, exit and close buttons, lets the user drag the
 * window only from a strip along its top, and undoes maximizing by setting the window back to
 * normal whenever its state changes.
 */
using System;
using System.Windows;
using System.Windows.Input;


namespace ActivationWizard
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            StateChanged += OnStateChanged;
        }
        private void OnStateChanged(object sender, EventArgs eventArgs)
        {
            // Any switch to maximized is reverted here, so the window can only be normal or
            // minimized.
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
            }
        }

        private void MinimizeButon_OnClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void ExitButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Shutdown ends the whole application, while the handler below closes only this
            // window.
            Application.Current.Shutdown();
        }

        private void MainWindow_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only presses within 30 units of the window's top start a drag; Y = 29.7 truncates to
            // 29 and drags, while Y = 30.2 truncates to 30 and does not.
            if ((int)e.GetPosition(this).Y < 30)
                 DragMove();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
