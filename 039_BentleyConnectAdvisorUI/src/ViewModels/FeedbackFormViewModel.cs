/*
 * A view model for the feedback form exposes bindable properties that raise change notifications,
 * and commands that wrap private click handlers. The send command checks that the comment is not
 * blank and, only when get-in-touch is ticked, that the email parses exactly. It then calls
 * SendFeedback, which stores the HTML-encoded feedback on a worker thread and passes the outcome
 * back to the UI dispatcher. On success the form is cleared; on failure a red message is shown and
 * the inputs are kept. Two checkboxes drive other state through their setters: IsChecked sets
 * IsButtonEnabled, and IsCheckedGetInTouch sets IsEnabledTextBox.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.DataManagers;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Diagnostics;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public class FeedbackFormViewModel : ViewModelBase
    {
        /// <summary>
        /// The enum is stored and sent as its name string ("Suggestion" or "Problem"), not as its
        /// number.
        /// </summary>
        private enum FeedbackType
        {
            Suggestion = 0,
            Problem = 1
        }
        /// <summary>
        /// A new form starts as "Suggestion".
        /// </summary>
        private string _selectedFeedbackType = Convert.ToString(FeedbackType.Suggestion);
        public string SelectedFeedbackType
        {
            get { return _selectedFeedbackType; }
            set
            {
                _selectedFeedbackType = value;
                RaisePropertyChanged("SelectedFeedbackType");
            }
        }

        #region Private fields
        private string _emailGetInTouch = string.Empty;
        private string _comment = string.Empty;
        private bool _isButtonEnabled;
        private bool _isMessageVisible;
        private bool _isGetInTouchMessage;
        private bool _isChecked;
        private bool _isEnabledTextBox;
        private bool _isCheckedGetInTouch;
        private string _messageContent = string.Empty;
        private Brush _messageColor;
        #endregion
        #region Public Properties
        /// <summary>
        /// A comment longer than 500 characters is still stored in full; only MessageContent is
        /// changed here, and IsMessageVisible is not set by this setter.
        /// </summary>
        public string Comments
        {
            get { return _comment; }
            set
            {
                _comment = value;
                if (_comment.Length > 500)
                {
                    MessageContent = Resources.feedbackLimit;
                }
                RaisePropertyChanged("Comments");
            }
        }

        public bool IsButtonEnabled
        {
            get { return _isButtonEnabled; }
            set
            {
                _isButtonEnabled = value;
                RaisePropertyChanged("IsButtonEnabled");
            }
        }

        public bool IsMessageVisible
        {
            get { return _isMessageVisible; }
            set
            {
                _isMessageVisible = value;
                RaisePropertyChanged("IsMessageVisible");
            }
        }

        public bool IsGetInTouchMessage
        {
            get { return _isGetInTouchMessage; }
            set
            {
                _isGetInTouchMessage = value;
                RaisePropertyChanged("IsGetInTouchMessage");
            }
        }

        /// <summary>
        /// Setting this also sets IsButtonEnabled to the same value, so the button's enabled state
        /// follows this checkbox.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                IsButtonEnabled = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        public string EmailGetInTouch
        {
            get { return _emailGetInTouch; }
            set
            {
                _emailGetInTouch = value;
                RaisePropertyChanged("EmailGetInTouch");
            }
        }

        public bool IsEnabledTextBox
        {
            get { return _isEnabledTextBox; }
            set
            {
                _isEnabledTextBox = value;
                RaisePropertyChanged("IsEnabledTextBox");
            }
        }

        /// <summary>
        /// Setting this also sets IsEnabledTextBox, so the email box is enabled only while
        /// get-in-touch is ticked.
        /// </summary>
        public bool IsCheckedGetInTouch
        {
            get { return _isCheckedGetInTouch; }
            set
            {
                _isCheckedGetInTouch = value;
                IsEnabledTextBox = value;
                RaisePropertyChanged("IsCheckedGetInTouch");
            }
        }

        public string MessageContent
        {
            get { return _messageContent; }
            set
            {
                _messageContent = value;
                RaisePropertyChanged("MessageContent");
            }
        }

        public Brush MessageColor
        {
            get { return _messageColor; }
            set
            {
                _messageColor = value;
                RaisePropertyChanged("MessageColor");
            }
        }
        #endregion
        #region Validate Email
        /// <summary>
        /// This method validates Email
        /// </summary>
        /// <returns></returns>
        private bool validateEmail()
        {
            try
            {
                MailAddress email = new MailAddress(EmailGetInTouch);
                if (email.Address == EmailGetInTouch)
                {
                    return true;
                }
                return false;
            }
            catch (Exception exception)
            {
                Logger.Error("User Feedback failed with exception.", exception);
                return false;
            }
        }
        #endregion
        #region Sendfeedback
        /// <summary>
        /// This method sends user feedback
        /// </summary>
        private void SendFeedback()
        {
            try
            {
                // Task.Run returns at once, so the surrounding try/catch only covers scheduling
                // the work. Exceptions thrown inside the task are not caught here, and the
                // properties are read on the worker thread.
                Task.Run(() =>
                {
                    // Both values are HTML-encoded before storing, e.g. "a<b" becomes "a&lt;b".
                    string encodedComments = System.Web.HttpUtility.HtmlEncode(Comments);
                    string encodedEmail = System.Web.HttpUtility.HtmlEncode(EmailGetInTouch);

                    // The returned flag alone decides which message the user sees.
                    bool isUpdated = UserFeedbackDataManager.AddFeedback(encodedComments, encodedEmail, SelectedFeedbackType);


                     // The results go back through the dispatcher because these properties are
                     // bound to UI elements and must change on the UI thread.
                     Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                     {
                         if (isUpdated)
                         {
                             // Clearing the checkboxes through their setters also disables the
                             // button and the email box.
                             Comments = "";
                             EmailGetInTouch = "";
                             IsCheckedGetInTouch = false;
                             IsChecked = false;
                             IsMessageVisible = true;
                             MessageColor = Brushes.Green;
                             MessageContent = Resources.FeedbackSuccessFul;
                         }
                         else
                         {
                             // On failure the comment and email are kept, so the user can send
                             // again without retyping.
                             IsMessageVisible = true;
                             MessageColor = Brushes.Red;
                             MessageContent = Resources.FeedbackFail;
                         }
                     }));
                });
            }
            catch (Exception ex)
            {
                Logger.Error("FeedbackViewModel exception in seendfeedback", ex);
            }
        }
        #endregion
        #region GetInTouch Clicked
        /// <summary>
        /// This method toggles the get in touch message on CheckBoxClick
        /// </summary>
        /// <param name="sender"></param>
        private void GetInTouchClick(object sender)
        {
            // Flips the flag on each click, so it stays in step with the checkbox only if both
            // start out equal.
            if (IsGetInTouchMessage)
            {
                IsGetInTouchMessage = false;
            }
            else
            {
                IsGetInTouchMessage = true;
            }
        }
        #endregion
        #region TermsLink Click
        /// <summary>
        /// Opens Terms Of Use
        /// </summary>
        /// <param name="sender"></param>
        private void TermsLinkClick(object sender)
        {
            try
            {
                // The URL is checked first and the network second. An invalid URL only logs and
                // returns silently; with no network the user gets a message box and nothing is
                // opened.
                if (!Validations.ValidateUrl(Business.Common.Utilities.TermsOfUseUrl))
                {
                    Logger.Debug("Incorrect url: " + Business.Common.Utilities.TermsOfUseUrl);
                    return;
                }
                else if (!Utilities.IsNetworkAvailable(true))
                {
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                Logger.Debug("Opening url: " + Business.Common.Utilities.TermsOfUseUrl);
                // The URL is handed to Process.Start, which opens it in the system handler; any
                // failure is logged by the catch below.
                ProcessStartInfo startInfo = new ProcessStartInfo(Business.Common.Utilities.TermsOfUseUrl);
                startInfo.WindowStyle = ProcessWindowStyle.Maximized;
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                Logger.Error("FeedbackViewModel TermsOfUse Contains exception", ex);
            }
        }
        #endregion
        #region Policy Link Click
        /// <summary>
        /// Opens Privacy Policy URL 
        /// </summary>
        /// <param name="sender"></param>
        private void PolicyLinkClick(object sender)
        {
            try
            {
                // Follows the same order as TermsLinkClick: URL check, network check, then
                // Process.Start.
                if (!Validations.ValidateUrl(Business.Common.Utilities.PrivacyPolicyUrl))
                {
                    Logger.Debug("Incorrect url: " + Business.Common.Utilities.PrivacyPolicyUrl);
                    return;
                }
                else if (!Utilities.IsNetworkAvailable(true))
                {
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                Logger.Debug("Opening url: " + Business.Common.Utilities.PrivacyPolicyUrl);
                ProcessStartInfo startInfo = new ProcessStartInfo(Business.Common.Utilities.PrivacyPolicyUrl);
                startInfo.WindowStyle = ProcessWindowStyle.Maximized;
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                Logger.Error("FeedbackViewModel PrivacyPolicy Contains exception", ex);
            }
        }
        #endregion
        #region Send FeedbackButton Clicked
        /// <summary>
        /// This method is called on send button clicked
        /// </summary>
        /// <param name="sender"></param>
        private void SendButton_Click(object sender)
        {
            try
            {
                // Only the text is cleared here; IsMessageVisible keeps its earlier value until a
                // branch below sets it.
                MessageContent = "";
                // Trimming means a whitespace-only comment such as "   " counts as empty and shows
                // TextValidFeedback.
                if (Comments.Trim().Length != 0)
                {
                    // The email is validated only when get-in-touch is ticked. Otherwise
                    // EmailGetInTouch is sent as it stands, possibly empty.
                    if (IsCheckedGetInTouch)
                    {
                        if (validateEmail())
                        {
                            SendFeedback();
                        }
                        else
                        {
                            IsMessageVisible = true;
                            MessageColor = Brushes.Red;
                            MessageContent = Resources.EmailValidation;
                        }
                    }
                    else
                    {
                        SendFeedback();
                    }
                }
                else
                {
                    IsMessageVisible = true;
                    MessageColor = Brushes.Red;
                    MessageContent = Resources.TextValidFeedback;
                }
            }

            catch (Exception exception)
            {
                Logger.Error("User Feedback failed with exception.", exception);
            }
        }

        private void ChangeFeedbackType(object obj)
        {
            // The parse ignores case and accepts numbers, so "problem" and "1" both become
            // "Problem". Any other text makes Enum.Parse throw ArgumentException, which this
            // method does not catch.
            this.SelectedFeedbackType = (Enum.Parse(typeof(FeedbackType), Convert.ToString(obj), true)).ToString();
        }


        #endregion
        #region Commands

        /// <summary>
        /// Each read of a command property builds a new RelayCommand instance.
        /// </summary>
        public ICommand ChangeFeedbackTypeCommand {
            get {
                return new RelayCommand<object>((obj) =>
                {
                    ChangeFeedbackType(obj);
                });
            }
        }



        public ICommand SendButtonClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    SendButton_Click(obj);
                });
            }
        }

        public ICommand TermsAndCondionsCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    TermsLinkClick(obj);
                });
            }
        }

        public ICommand PrivacyPolicyCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    PolicyLinkClick(obj);
                });
            }
        }

        public ICommand GetInTouchCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    GetInTouchClick(obj);
                });
            }
        }

        #endregion

    }
}
