/*
 * Backs the feedback dialog, whose view state lives in a FeedbackFormViewModel created in the
 * constructor and set as DataContext. The code-behind handles focus and the comment-length
 * warning. Cancel clears the get-in-touch flag on the view model before closing. Send here only
 * moves focus back to the comment box.
 */
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.UI.ViewModels;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Bentley.Connect.Advisor.UI.Views
{
    /// <summary>
    /// Interaction logic for FeedbackForm.xaml
    /// </summary>
    public partial class FeedbackForm : Window
    {
        private static ILog Logger = LogManager.GetLogger(typeof(FeedbackForm));
        public int value;

        public FeedbackForm()
        {
            // Setup failures are logged and swallowed, so the form can still be shown partly
            // initialized.
            try
            {
                InitializeComponent();
                Icon = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisorIcon)));
                FeedbackFormViewModel viewModel = new FeedbackFormViewModel();
                this.DataContext = viewModel;
                // The comment box gets initial focus.
                FocusManager.SetFocusedElement(this, TextComment);
            }
            catch (Exception ex)
            {
                Logger.Error(" Feedback Form Initialize contains Exception ", ex);
            }
        }
        private void Button_CancelClick(object sender, System.Windows.RoutedEventArgs e)
        {
            FeedbackFormViewModel model = (FeedbackFormViewModel)this.DataContext;
            model.IsGetInTouchMessage = false;
            FeedbackWindow.Close();
        }

        private void TextChangedEventHandler(object sender, TextChangedEventArgs args)
        {
            FeedbackFormViewModel model = (FeedbackFormViewModel)this.DataContext;
            // This is a warning, not a cap: at 500 characters or more a red limit message appears,
            // and dropping back to 499 hides and clears it.
            if (TextComment.Text.Length >= 500)
            {
                model.IsMessageVisible = true;
                model.MessageColor = System.Windows.Media.Brushes.Red;
                model.MessageContent = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.feedbackLimit;
            }
            else
            {
                model.IsMessageVisible = false;
                model.MessageContent = "";
            }
        }

        private void getInTouch_CheckedChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Moves focus to the email box each time this handler is raised, whatever the new
                // checked state is.
                FocusManager.SetFocusedElement(this, emailTextBox);
            }
            catch (Exception ex)
            {
                Logger.Error(" Feedback Form Get In Touch Checkbox Exception ", ex);
            }
        }

        private void Button_SendClick(object sender, RoutedEventArgs e)
        {
            try
            {
                FocusManager.SetFocusedElement(this, this.TextComment);
            }
            catch (Exception ex)
            {
                Logger.Error(" Feedback Form Send Button CLick Checkbox Exception ", ex);
            }
        }
    }
}
