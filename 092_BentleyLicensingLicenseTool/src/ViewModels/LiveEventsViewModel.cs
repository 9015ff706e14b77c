/*
 * Collects license events pushed by an event receiver into an observable list and can export them
 * to a CSV file. The receiver's NewEventReceived handler appends each item and re-evaluates the
 * save command, so saving is enabled only once at least one event exists. Saving asks for a path,
 * writes on a background task, then shows a confirmation through the UI dispatcher. ShowJsonData
 * sends a messenger request for a modal window showing an event's JSON.
 */
using Bentley.Licensing.LicenseTool.LicenseEvents;
using Bentley.Licensing.LicenseTool.Messages;
using Bentley.Licensing.LicenseTool.Properties;
using Bentley.Licensing.LicenseTool.Utils;
using Bentley.Licensing.LicenseTool.Views;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;

namespace Bentley.Licensing.LicenseTool.ViewModels
{
    /// <summary>
    /// ViewModel of the live events log view.
    /// </summary>
    public class LiveEventsViewModel : ViewModelBase
    {
        private TaskFactory uiFactory;
        private ObservableCollection<LicenseEventItem> m_licenseEventItems = new ObservableCollection<LicenseEventItem>();

        private ILicenseEventReceiver m_licenseEventReceiver;

        /// <summary>
        /// Write log to CSV file.
        /// </summary>
        public RelayCommand SaveToCSVCommand { get; private set; }

        /// <summary>
        /// SaveToCSVCommand execution can execute.
        /// </summary>
        /// <returns></returns>
        public bool CanSaveToCSVCommandExecute()
        {
            return m_licenseEventItems.Count > 0;
        }

        /// <summary>
        /// When Write to CSV button is clicked.
        /// </summary>
        private void OnSaveToCSVCommand()
        {
            SaveFileDialog saveFile = new SaveFileDialog
            {
                FileName = @"Events",
                DefaultExt = ".csv",
                Filter = "CSV documents (.csv)|*.csv"
            };

            // ShowDialog returns a nullable bool; the save continues only on an explicit true,
            // when the user has confirmed a file name.
            if (saveFile.ShowDialog() == true)
            {
                string filename = saveFile.FileName;

                Task.Factory.StartNew(() =>
                {
                    if (filename != null)
                    {
                        SaveEventsToCSVfile(filename);
                    }

                    // Runs only after the write returns. The message box goes through the
                    // dispatcher because this code runs on a pool thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show(Application.Current.MainWindow, string.Format(Resources.Events_SavedToFile, filename), string.Empty, MessageBoxButton.OK);
                    });
                });

            }
        }

        /// <summary>
        /// Keeps a list of the License Events
        /// </summary>
        public ObservableCollection<LicenseEventItem> LicenseEventItems
        {
            get { return m_licenseEventItems; }
            private set
            {
                m_licenseEventItems = value;
                RaisePropertyChanged(() => LicenseEventItems);
            }
        }

        public void ShowJsonData(string json)
        {
            var msg = new OpenWindowMessage
            {
                Content = new JsonDataView(json),
                IsModal = true,
                WindowTitle = Resources.EventWindow_Title,
                Parent = typeof(LogViewerViewModel)
            };

            MessengerInstance.Send<OpenWindowMessage>(msg);
        }

        private void Init()
        {
            // FromCurrentSynchronizationContext throws on a thread without a synchronization
            // context, so both constructors must run on the UI thread.
            uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());

            // Initialize Commands             
            SaveToCSVCommand = new RelayCommand(OnSaveToCSVCommand, CanSaveToCSVCommandExecute);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LiveEventsViewModel()
        {
            // Without a receiver no events arrive, so the list stays empty and the save command
            // stays disabled.
            Init();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LiveEventsViewModel(ILicenseEventReceiver licenseEventReceiver)
        {
            Init();

            m_licenseEventReceiver = licenseEventReceiver;
            m_licenseEventReceiver.NewEventReceived += (s, e) =>
            {
                m_licenseEventItems.Add(e.Item);
                // Needed because CanSaveToCSVCommandExecute depends on the item count; without it
                // the command would stay disabled after the first event.
                SaveToCSVCommand.RaiseCanExecuteChanged();
            };
        }

        /// <summary>
        /// Writes the licensing events to a CSV file at the specified file path.
        /// </summary>
        /// <param name="csvFilePath">The CSV file path.</param>
        private void SaveEventsToCSVfile(string csvFilePath)
        {
            // Each line holds the timestamp in the sortable "s" format, the event name, and the
            // data in double quotes with inner quotes doubled. For example, data a"b becomes
            // "a""b". No header row is written.
            IEnumerable<string> records = m_licenseEventItems.Select((e) =>
                        $"{e.DateTime.ToString("s")},{e.Value.GetLicenseEventName()},\"{Regex.Replace(e.Data, "\"", "\"\"")}\""
                );

            // WriteAllLines creates the file or overwrites an existing one.
            File.WriteAllLines(csvFilePath, records);
        }
    }
}
