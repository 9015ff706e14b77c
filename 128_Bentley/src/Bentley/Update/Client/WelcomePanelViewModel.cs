/*
 * Drives a WPF welcome panel that lets the user start an update check and shows its progress, the
 * last check time and any error. The constructor subscribes to three events on the shared
 * UpdateClientModel.Model, and Dispose removes them so the model stops holding this instance.
 * CheckUpdateBegin clears the error and shows the progress indicator. CheckUpdateComplete re-reads
 * the last checked date from Database.INSTANCE.Settings, chooses a message from the HTTP status,
 * and restores the check button. Capability changes set the enabled flag that the command's
 * can-execute delegate reads.
 */
using Bentley.Update.Data;
using System;
using System.Net;
using System.Windows;

namespace Bentley.Update.Client
{
    /// <summary>
    /// this class is used to handle information on the view and completes the setup to check for updates
    /// </summary>
    internal class WelcomePanelViewModel : NotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Backs IsCheckButtonEnabled and is also read by the CheckUpdatesCommand can-execute
        /// delegate; it starts true, so a check is allowed before any capability event arrives.
        /// </summary>
        private bool m_isCheckUpdateEnabled = true;
        private bool m_isDisposed;
        private string m_checkUpdateErrorMessage;
        private RelayCommand m_checkUpdatesCommand;
        private Visibility m_errorMessageVisibility = Visibility.Collapsed;
        private string m_lastCheckedUpdateDate;
        private Visibility m_lastCheckedDateVisible = Visibility.Hidden;
        private Visibility m_lastCheckedMessageUpdateVisible = Visibility.Hidden;
        /// <summary>
        /// Holds a Visibility for the progress indicator, not a bool; SetCheckingUpdates keeps it
        /// opposite to m_checkButtonVisibility.
        /// </summary>
        private Visibility m_isCheckingUpdate = Visibility.Collapsed;
        private Visibility m_checkButtonVisibility;

        public WelcomePanelViewModel()
        {
            // Each subscription keeps this instance reachable from the shared model until Dispose
            // removes it.
            UpdateClientModel.Model.CheckUpdateCapabilityChanged += CheckUpdateCapabilityChange;
            UpdateClientModel.Model.CheckUpdateBegin += Model_CheckUpdateBegin;
            UpdateClientModel.Model.CheckUpdateComplete += Model_CheckUpdateComplete;

            // Going through the property rather than the field also collapses the error text,
            // because the setter derives ErrorMessageVisibility from whether the message is empty.
            CheckUpdateErrorMessage = string.Empty;

            // Sets both visibility values to the idle state first, so they are defined even when
            // the check below is allowed.
            SetCheckingUpdates(false);

            // When a check is not allowed at construction because one is already running, the panel
            // opens in the checking state until CheckUpdateComplete switches it back.
            if (!UpdateClientModel.Model.IsCheckUpdateAllowed)
            {
                SetCheckingUpdates(true);
            }

            // DateTime.MinValue means no check has been recorded, and the date stays hidden.
            // Otherwise it is shown with a two-digit day, the full month name and a four-digit
            // year, followed by 12-hour time with AM or PM in parentheses, using the current
            // culture.
            if (Database.INSTANCE.Settings.LastCheckedDate != DateTime.MinValue)
            {
                LastCHeckedDateVisible = Visibility.Visible;
                LastCheckedUpdateDate = Database.INSTANCE.Settings.LastCheckedDate.ToString("dd MMMM, yyyy (h:mm tt)");
            }
        }

        /// <summary>
        /// Shows either the progress indicator or the check button, never both.
        /// </summary>
        private void SetCheckingUpdates(bool checkingUpdates)
        {
            if (checkingUpdates)
            {
                IsCheckingUpdate = Visibility.Visible;
                CheckUpdateButtonVisibility = Visibility.Collapsed;
            }
            else
            {
                IsCheckingUpdate = Visibility.Collapsed;
                CheckUpdateButtonVisibility = Visibility.Visible;
            }
        }

        private void Model_CheckUpdateBegin(object sender, CheckBeginArgs e)
        {
            // Clears the previous check's message so it is not shown while the new check runs.
            CheckUpdateErrorMessage = string.Empty;
            SetCheckingUpdates(true);
        }

        private void Model_CheckUpdateComplete(object sender, CheckCompleteArgs e)
        {
            // The date comes from the stored settings, not from the event arguments, so the panel
            // shows whatever the model saved.
            if (Database.INSTANCE.Settings.LastCheckedDate != DateTime.MinValue)
            {
                LastCHeckedDateVisible = Visibility.Visible;
                LastCheckedUpdateDate = Database.INSTANCE.Settings.LastCheckedDate.ToString("dd MMMM, yyyy (h:mm tt)");
            }

            if (e.StatusCode == HttpStatusCode.OK)
            {
                // An OK status with results leaves the message empty, as Model_CheckUpdateBegin
                // cleared it. The "no new updates" text appears only when both lists are empty.
                if (e.Updates.Count == 0 && e.Products.Count == 0)
                {
                    CheckUpdateErrorMessage = Properties.Resource.WelcomePanel_Error_NoNewUpdatesFound;
                }
            }
            else if (e.StatusCode == HttpStatusCode.Unauthorized)
            {
                CheckUpdateErrorMessage = Properties.Resource.WelcomePanel_Error_UserNotAuthorized;
            }
            else
            {
                // Any other status is inserted into the format string by its enum name, for
                // example "NotFound" or "InternalServerError".
                CheckUpdateErrorMessage = string.Format(Properties.Resource.WelcomePanel_Error_HttpError, e.StatusCode.ToString());
            }

            // Runs after every status branch, so the button always returns whatever message was
            // chosen.
            SetCheckingUpdates(false);
        }

        public void Dispose()
        {
            // Later calls do nothing.
            if (m_isDisposed)
            {
                return;
            }

            UpdateClientModel.Model.CheckUpdateCapabilityChanged -= CheckUpdateCapabilityChange;
            UpdateClientModel.Model.CheckUpdateBegin -= Model_CheckUpdateBegin;
            UpdateClientModel.Model.CheckUpdateComplete -= Model_CheckUpdateComplete;

            // If CheckUpdatesCommand is read after this, the getter builds a new command.
            m_checkUpdatesCommand = null;

            m_isDisposed = true;
        }

        public bool IsCheckButtonEnabled
        {
            get
            {
                return m_isCheckUpdateEnabled;
            }

            set
            {
                m_isCheckUpdateEnabled = value;
                // The command's can-execute delegate reads the same field, so it sees the new
                // value the next time it is evaluated.
                RaisePropertyChanged("IsCheckButtonEnabled");
            }
        }

        public string CheckUpdateErrorMessage
        {
            get
            {
                return m_checkUpdateErrorMessage;
            }

            set
            {
                m_checkUpdateErrorMessage = value;
                RaisePropertyChanged("CheckUpdateErrorMessage");
                // Null and empty messages both count as no error and collapse the text.
                if (!string.IsNullOrEmpty(m_checkUpdateErrorMessage))
                {
                    ErrorMessageVisibility = Visibility.Visible;
                }
                else
                {
                    ErrorMessageVisibility = Visibility.Collapsed;
                }
                
            }
        }

        public Visibility ErrorMessageVisibility
        {
            get
            {
                return m_errorMessageVisibility;
            }

            set
            {
                m_errorMessageVisibility = value;
                RaisePropertyChanged("ErrorMessageVisibility");
            }
        }

        public RelayCommand CheckUpdatesCommand
        {
            get
            {
                // Created on the first read and reused after that.
                if (m_checkUpdatesCommand == null)
                {
                    m_checkUpdatesCommand = new RelayCommand(
                        () =>
                            {
                                // Starts a session with the stored settings only if none is
                                // running yet; later checks reuse it.
                                if (!UpdateClientModel.Model.IsSessionStarted)
                                {
                                    UpdateClientModel.Model.StartSession(Database.INSTANCE.Settings);
                                }

                                UpdateClientModel.Model.CheckUpdates();
                            },
                        () =>
                            {
                                return m_isCheckUpdateEnabled;
                            });
                }

                return m_checkUpdatesCommand;
            }
        }

        private void CheckUpdateCapabilityChange(object sender, CheckUpdateCapabilityArgs e)
        {
            // The event arguments say whether a check may start now; that one value drives both
            // the button binding and the command.
            IsCheckButtonEnabled = e.CheckUpdateAllowed;
        }

        public Visibility LastCHeckedDateVisible
        {
            get
            {
                return m_lastCheckedDateVisible;
            }

            set
            {
                m_lastCheckedDateVisible = value;
                // The property name keeps the capital H. Bindings must match this exact string, or
                // they will not update.
                RaisePropertyChanged("LastCHeckedDateVisible");
            }
        }

        public string LastCheckedUpdateDate
        {
            get
            {
                return m_lastCheckedUpdateDate;
            }

            set
            {
                m_lastCheckedUpdateDate = value;
                RaisePropertyChanged("LastCheckedUpdateDate");
            }
        }

        public Visibility LastCheckedUpdateMessageVisible
        {
            get
            {
                return m_lastCheckedMessageUpdateVisible;
            }

            set
            {
                m_lastCheckedMessageUpdateVisible = value;
                RaisePropertyChanged("LastCheckedUpdateMessageVisible");
            }
        }

        public Visibility IsCheckingUpdate
        {
            get
            {
                return m_isCheckingUpdate;
            }

            set
            {
                m_isCheckingUpdate = value;
                RaisePropertyChanged("IsCheckingUpdate");
            }
        }

        public Visibility CheckUpdateButtonVisibility
        {
            get
            {
                return m_checkButtonVisibility;
            }

            set
            {
                m_checkButtonVisibility = value;
                RaisePropertyChanged("CheckUpdateButtonVisibility");
            }
        }
    }
}
