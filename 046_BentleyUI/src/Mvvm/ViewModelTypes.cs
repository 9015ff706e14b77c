using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Bentley.UI.Mvvm
{
    /// <summary>
    /// A command that can also be told to raise CanExecuteChanged.
    /// </summary>
    public interface IDelegateCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Base of view models that notify property changes and release resources when disposed.
    /// </summary>
    public class DisposableViewModelBase : INotifyPropertyChanged, IDisposable
    {
        private bool _disposed;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises PropertyChanged for the named property.</summary>
        protected virtual void NotifyOfPropertyChange(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Raises PropertyChanged for the property the expression reads, as in () => Name.</summary>
        protected void NotifyOfPropertyChange<T>(Expression<Func<T>> property)
        {
            NotifyOfPropertyChange(property.GetMemberInfo().Name);
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            Dispose(true);
            _disposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>Releases what the view model holds; overrides call the base.</summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// Carries the dialog result with which a modal view model asks its window to close.
    /// </summary>
    public class ModalCloseRequestEventArgs : EventArgs
    {
        public ModalCloseRequestEventArgs(bool dialogResult)
        {
            DialogResult = dialogResult;
        }

        public bool DialogResult { get; private set; }
    }
}
