using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Bentley.UI.Mvvm
{
    /// <summary>Base of objects that notify property changes by name.</summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises PropertyChanged for the named property.</summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>Raises PropertyChanged for the property the expression reads, as in () => Name.</summary>
        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        protected void NotifyOfPropertyChange<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(property);
        }
    }

    /// <summary>Base of view models.</summary>
    public class ViewModelBase : ObservableObject
    {
    }

    /// <summary>A command that runs an action.</summary>
    public class RelayCommand : ICommand
    {
        private readonly Action m_execute;
        private readonly Func<bool> m_canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            m_execute = execute;
            m_canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) { return m_canExecute == null || m_canExecute(); }

        public void Execute(object parameter) { m_execute(); }
    }

    /// <summary>A command that runs an action on its parameter.</summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> m_execute;
        private readonly Predicate<T> m_canExecute;

        public RelayCommand(Action<T> execute, Predicate<T> canExecute = null)
        {
            m_execute = execute;
            m_canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) { return m_canExecute == null || m_canExecute((T)parameter); }

        public void Execute(object parameter) { m_execute((T)parameter); }
    }
}
