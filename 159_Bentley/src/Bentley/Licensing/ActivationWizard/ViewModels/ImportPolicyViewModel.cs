using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Bentley.Licensing.ActivationWizard.Messages;
using Bentley.Licensing.ActivationWizard.Utils.Model;
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.Helpers;

namespace Bentley.Licensing.ActivationWizard.ViewModels
{
    /// <summary>
    /// Imports licence policy files (.belic, or .zip of them) through the licensing service; the service checks
    /// each file (signature, expiry, machine) and answers a status for it.
    /// </summary>
    internal class ImportPolicyViewModel : BaseViewModel
    {
        private ObservableCollection<string> _fileNames = new ObservableCollection<string>();

        public ImportPolicyViewModel(BaseViewModel parentViewModel, string title, string description)
            : base(parentViewModel, title, description)
        {
            AddPoliciesCommand = new CommandHandler(AddPolicies, true);
            RemoveSelectedPoliciesCommand = new CommandHandler(() => FileNames.Remove(SelectedFileName), true);
        }

        public ICommand AddPoliciesCommand { get; }

        public ICommand RemoveSelectedPoliciesCommand { get; }

        public string SelectedFileName { get; set; }

        public ObservableCollection<string> FileNames
        {
            get { return _fileNames; }
            set
            {
                _fileNames = value;
                RaisePropertyChanged(() => FileNames);
            }
        }

        public override bool CanAdvance => FileNames.Any();

        /// <summary>Adds the licence files that the user picks to those given on the command line.</summary>
        private void AddPolicies()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "*.belic;*.zip|*.belic;*.zip", Multiselect = true };
            if (dialog.ShowDialog() == true)
                foreach (string file in dialog.FileNames.Except(FileNames).ToList())
                    FileNames.Add(file);
        }

        /// <summary>Each file's import statuses, handed on as the page's result.</summary>
        public override object OnExitToNext()
        {
            using (var client = new ServiceClientAPI())
            {
                var statuses = FileNames.SelectMany(file => client.ImportPolicyFile(file).Cast<ImportPolicyStatus>()).ToList();
                return new DataMessage { Data = statuses, RequestType = WizardRequest.ImportReserved, Sender = this };
            }
        }
    }
}
