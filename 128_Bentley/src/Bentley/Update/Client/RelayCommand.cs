using System;
using System.Windows.Input;

namespace Bentley.Update.Client
    {
    /// <summary>
    /// ICommand that delegates to an action, with an optional availability check.
    /// </summary>
    public class RelayCommand : ICommand
        {
        #region Constructors
        public RelayCommand(Action methodToExecute, Func<bool> canExecuteEvaluator)
            {
            this.methodToExecute = methodToExecute;
            this.canExecuteEvaluator = canExecuteEvaluator;
            }
        public RelayCommand(Action methodToExecute):this(methodToExecute, null)
            {
            }
        #endregion

        #region Public
        /// <summary>
        /// The event that will fire whenever the pre-requisites for the command should be checked.
        /// We are delegating this to the static CommandManager.RequerySuggested event which can be
        /// fired by WPF when it detects conditions where requery is suggested.
        /// </summary>
        public event EventHandler CanExecuteChanged
            {
            // Requery is driven by WPF's global CommandManager, so CanExecute is re-evaluated only
            // when WPF suggests it, not when the evaluator's inputs change.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }

        //Can Execute
        public bool                 CanExecute (object parameter)
            {
            // Without an evaluator the command is always enabled.
            if(this.canExecuteEvaluator == null)
                return true;
            else
                {
                var result = this.canExecuteEvaluator.Invoke();
                return result;
                }
            }

        //Execute
        public void                 Execute(object parameter)
            {
            methodToExecute();
            }

        #endregion

        #region Fields

        private readonly Action         methodToExecute;
        private readonly Func<bool>     canExecuteEvaluator;

        #endregion
        }
    }
