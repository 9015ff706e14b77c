using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Bentley.Licensing.ActivationWizard.Properties;
using Bentley.Licensing.Helpers;

namespace Bentley.Licensing.ActivationWizard.ViewModels
{
    /// <summary>
    /// The wizard's main window: the choice page first, then the page chosen there, then the final message.
    /// Pages are made when first shown (the server pages ask the licensing service as they are made).
    /// </summary>
    internal class MainViewModel : BaseViewModel
    {
        /// <summary>The choice page's indices: 2 import policy files, 3 register this server, 4 named access key.</summary>
        private static readonly Dictionary<int, Type> s_choices = new Dictionary<int, Type>
        {
            { 2, typeof(ImportPolicyViewModel) },
            { 3, typeof(RegisterServerMachineViewModel) },
            { 4, typeof(GenerateNamedAccessKeyViewModel) },
        };

        private readonly Dictionary<Type, Func<BaseViewModel>> _makers;
        private readonly Dictionary<Type, BaseViewModel> _pages = new Dictionary<Type, BaseViewModel>();
        private BaseViewModel _activeViewModel;
        private bool _showBusyWork = true;

        public MainViewModel()
            : base(null, Resources.Main_Title, Resources.Main_AppTitle)
        {
            _makers = new Dictionary<Type, Func<BaseViewModel>>
            {
                { typeof(RadioViewModel), () => new RadioViewModel(this, Resources.Radio_Title, Resources.Radio_Content) },
                { typeof(ImportPolicyViewModel), () => new ImportPolicyViewModel(this, Resources.Import_Title, Resources.Choice_ImportPolicy) },
                { typeof(RegisterServerMachineViewModel), () => new RegisterServerMachineViewModel(this, Resources.RegisterServer_Title, Resources.Choice_RegisterServer) },
                { typeof(GenerateNamedAccessKeyViewModel), () => new GenerateNamedAccessKeyViewModel(this, Resources.GenerateNamedAccessKey_Title, Resources.Choice_NamedAccessKey) },
                { typeof(FinalMessageOnlyViewModel), () => new FinalMessageOnlyViewModel(this, Resources.FinalView_Title, string.Empty) },
            };
            _activeViewModel = FindPage(typeof(RadioViewModel));
            NextCommand = new CommandHandler(NextCmd, true);
            PrevCommand = new CommandHandler(PrevCmd, true);
        }

        public ICommand NextCommand { get; }

        public ICommand PrevCommand { get; }

        public BaseViewModel ActiveViewModel
        {
            get { return _activeViewModel; }
            private set
            {
                _activeViewModel = value;
                OnPropertyChanged(nameof(ActiveViewModel));
            }
        }

        /// <summary>Whether pages do their busy work on a worker thread behind the busy indicator.</summary>
        public bool ShowBusyWork
        {
            get { return _showBusyWork; }
            set
            {
                _showBusyWork = value;
                OnPropertyChanged(nameof(ShowBusyWork));
            }
        }

        /// <summary>The wizard's page of the given type, made on first use; null for a type that is no page.</summary>
        public BaseViewModel FindPage(Type pageType)
        {
            if (!_pages.TryGetValue(pageType, out BaseViewModel page) && _makers.TryGetValue(pageType, out Func<BaseViewModel> make))
                _pages[pageType] = page = make();
            return page;
        }

        /// <summary>
        /// Leaves the active page when it may advance, handing what it returns to the next page: the chosen page
        /// after the choice page, the final message after any other; the final page has no next.
        /// </summary>
        public void NextCmd()
        {
            BaseViewModel current = ActiveViewModel;
            Type nextType;
            if (current is RadioViewModel radio)
            {
                if (!s_choices.TryGetValue(radio.SelectedNextPageIndex, out nextType))
                    return;
            }
            else if (current is FinalMessageOnlyViewModel)
            {
                return;
            }
            else
            {
                nextType = typeof(FinalMessageOnlyViewModel);
            }
            if (!current.CanAdvance)
                return;

            object data = current.OnExitToNext();
            // A page that answers false (the named access key page with a blank name) stays.
            if (data is false)
                return;
            BaseViewModel next = FindPage(nextType);
            ActiveViewModel = next;
            next.OnEnterFromPrev(data);
        }

        /// <summary>Back to the choice page.</summary>
        public void PrevCmd()
        {
            ActiveViewModel = FindPage(typeof(RadioViewModel));
        }
    }
}
