using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Bentley.Licensing.Common;

namespace Bentley.Licensing.ActivationWizard.ViewModels
{
    /// <summary>
    /// Base of the wizard's pages and of the health check's view model: property change notification, the page's
    /// title and description, its parent (the main view model), and the page steps the main view model calls
    /// when it moves from one page to the next.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>The page this one was entered from.</summary>
        protected BaseViewModel _prevViewModel;
        private bool _isBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        public BaseViewModel()
        {
        }

        public BaseViewModel(BaseViewModel parentViewModel, string title, string description)
        {
            ParentViewModel = parentViewModel;
            Title = title;
            Description = description;
        }

        public BaseViewModel ParentViewModel { get; }

        public string Title { get; }

        public string Description { get; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetBusy(value); }
        }

        /// <summary>Whether the wizard may leave this page for the next.</summary>
        public virtual bool CanAdvance => true;

        public virtual void OnEnterFromPrev(object data)
        {
        }

        /// <summary>The message handed to the next page.</summary>
        public virtual object OnExitToNext()
        {
            return null;
        }

        protected void SetBusy(bool busy)
        {
            _isBusy = busy;
            OnPropertyChanged(nameof(IsBusy));
        }

        /// <summary>
        /// Runs the work on a worker thread while the page shows itself busy, when the main view model shows busy
        /// work; else (or with no main view model) at once on this thread.
        /// </summary>
        protected Task BusyWork(Action work)
        {
            if (!(ParentViewModel is MainViewModel main && main.ShowBusyWork))
            {
                work();
                SetBusy(false);
                return Task.CompletedTask;
            }
            SetBusy(true);
            return Task.Run(work).ContinueWith(t => SetBusy(false));
        }

        /// <summary>
        /// Whether a user is signed in to the connection client (never in server mode, where the login client
        /// signs in).
        /// </summary>
        protected bool IsLoggedIn()
        {
            if (MachineConfiguration.ServerModeEnabled)
                return false;
            using (var client = new Bentley.FENLERIO.Licensing.Client.CCLicenseClient())
            {
                try
                {
                    return client.IsDesktopClientApiInstalled() && client.IsUserSessionActive();
                }
                catch
                {
                    return false;
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}
