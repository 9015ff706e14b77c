/*
 * Code-behind for a registration window that creates its own view model and handles the email text
 * box. The view model can close the window through its CloseAction delegate. When the window
 * becomes visible, focus moves to the email box with its text selected. When the box loses focus,
 * the address is checked and the border named Bd in the box's template turns red, or back to grey.
 * Each UI change is queued on the dispatcher at ContextIdle priority, so it runs after layout and
 * input work already pending.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Bentley.Connect.Client.ViewModel;

namespace Bentley.Connect.Client.Views
{
    /// <summary>
    /// Interaction logic for IMSUserRegistration.xaml
    /// </summary>
    public partial class IMSUserRegistration : Window
    {
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the IMSUserRegistration class.
        /// </summary>
        public IMSUserRegistration()
        {
            InitializeComponent();

            // Subscribing after InitializeComponent means txtEmailAddress already exists when the
            // handler runs.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(LoginControlViewModel_IsVisibleChanged);

            IMSUserRegistrationViewModel model = new IMSUserRegistrationViewModel();
            this.DataContext = model;

            // A close action is set only if the view model has none, so one it supplies is kept.
            if (model.CloseAction == null)
            {
                model.CloseAction = () => this.Close();
            }
        }

        #endregion Constructors 

        #region Event Handlers (3) 

        // Private Methods (3) 

        /// <summary>
        /// Close the dialog box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void LoginControlViewModel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible is acted on; hiding the window leaves focus alone.
            if ((bool)e.NewValue == true)
            {
                // ContextIdle defers focus and selection until queued layout and rendering work
                // has run.
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate()
                {
                    this.txtEmailAddress.Focus();
                    this.txtEmailAddress.SelectAll();
                }));
            }
        }

        /// <summary>
        /// IMSUserRegistration emailAddress Lost Focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IMSUserRegistration_emailAddressLostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // The address is lowered before validation, so letter case never affects the result.
            if (!Utils.IsEmailAddressValid(this.txtEmailAddress.Text.ToLower()))
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate()
                {
                    ControlTemplate template = this.txtEmailAddress.Template;
                    // Bd is looked up with the text box as templated parent, so this box's own
                    // copy of the border is changed.
                    Border textBoxBorder = (Border)template.FindName("Bd", this.txtEmailAddress);
                    textBoxBorder.BorderBrush = Brushes.Red;
                    // Focus is pulled back to the box so an invalid address is corrected before
                    // moving on.
                    this.txtEmailAddress.Focus();
                    this.txtEmailAddress.UpdateLayout();
                }));
            }
            else
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate()
                {
                    ControlTemplate template = this.txtEmailAddress.Template;
                    Border textBoxBorder = (Border)template.FindName("Bd", this.txtEmailAddress);
                    // The grey border is set again on valid input, clearing red left by an earlier
                    // failed check.
                    Color color = (Color)ColorConverter.ConvertFromString("#C7CCD1");
                    textBoxBorder.BorderBrush = new SolidColorBrush(color);
                    this.txtEmailAddress.UpdateLayout();
                }));
            }
        }

        #endregion Event Handlers 
    }
}
