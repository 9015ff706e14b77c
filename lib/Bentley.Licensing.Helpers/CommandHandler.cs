using System;
using System.Windows.Input;

namespace Bentley.Licensing.Helpers
{
    /// <summary>
    /// A command that runs an action; whether it may run is set by its owner (SetCanExecute), which tells the
    /// bound controls.
    /// </summary>
    public class CommandHandler : ICommand
    {
        private readonly Action _action;
        private bool _canExecute;

        public CommandHandler(Action action, bool canExecute)
        {
            _action = action;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute;
        }

        public void Execute(object parameter)
        {
            _action();
        }

        public void SetCanExecute(bool canExecute)
        {
            _canExecute = canExecute;
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
