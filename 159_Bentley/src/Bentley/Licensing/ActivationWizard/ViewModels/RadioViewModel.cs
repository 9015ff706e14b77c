using System.Collections.Generic;
using Bentley.Licensing.ActivationWizard.Properties;
using Bentley.Licensing.Common;

namespace Bentley.Licensing.ActivationWizard.ViewModels
{
    /// <summary>
    /// The wizard's first page: what to do, as the index of the page that comes next.
    /// </summary>
    internal class RadioViewModel : BaseViewModel
    {
        private int _selectedNextPageIndex = 2;

        public RadioViewModel(BaseViewModel parentViewModel, string title, string description)
            : base(parentViewModel, title, description)
        {
            // The named access key is offered only where App (after its administrator check) has opened its form.
            if (MachineConfiguration.NamedAccessKeyFormAccessible)
                Choices.Add(4, Resources.Choice_NamedAccessKey);
        }

        /// <summary>The choices this wizard has pages for, by page index.</summary>
        public Dictionary<int, string> Choices { get; } = new Dictionary<int, string>
        {
            { 2, Resources.Choice_ImportPolicy },
            { 3, Resources.Choice_RegisterServer },
        };

        public int SelectedNextPageIndex
        {
            get { return _selectedNextPageIndex; }
            set
            {
                _selectedNextPageIndex = value;
                RaisePropertyChanged(() => SelectedNextPageIndex);
            }
        }
    }
}
