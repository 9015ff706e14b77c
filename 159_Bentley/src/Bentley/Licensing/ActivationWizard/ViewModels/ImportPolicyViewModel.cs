using System.Collections.ObjectModel;
using System.Linq;
using Bentley.Licensing.ActivationWizard.Messages;
using Bentley.Licensing.ActivationWizard.Utils.Model;
using Bentley.Licensing.Client.API.V1;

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
        }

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
