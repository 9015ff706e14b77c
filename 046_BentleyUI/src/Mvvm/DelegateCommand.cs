using System;
using System.Windows.Input;

namespace Bentley.UI.Mvvm
{
    /// <summary>
    /// Execute and CanExecute call the stored delegates directly.
    /// </summary>
    public class DelegateCommand : IDelegateCommand, ICommand
    {
        private Action<object> _execute;
        private Func<object, bool> _canExecute;

        private void init(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }
        
        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            init(execute, canExecute);
        }
        
        public DelegateCommand(Action<object> execute)
        {
            // Without a predicate the command is always enabled.
            init(execute, this.AlwaysCanExecute);
        }

        /// <summary>
        /// Adds <see cref="EventHandler"/> to event.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Invokes execution
        /// </summary>
        /// <param name="parameter">Parameter passed to the execute delegate.</param>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// Method CanExecute
        /// </summary>
        /// <param name="parameter">Parameter passed to the can-execute delegate.</param>
        /// <returns>The result of the can-execute delegate.</returns>
        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }

        /// <summary>
        /// CanExecuteChanged is never raised automatically. Callers must call this when the
        /// predicate's answer may have changed; the sender is this command.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if ( CanExecuteChanged != null )
                CanExecuteChanged(this, System.EventArgs.Empty);
        }
        
        private bool AlwaysCanExecute( object param )
        {
            return true;
        }
    }
}
