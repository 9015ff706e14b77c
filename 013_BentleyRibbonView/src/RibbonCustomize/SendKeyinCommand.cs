/*
 * WPF command that is always enabled and passes its string parameter to Session.Instance.Keyin as
 * a key-in.
 */
using System;
using System.Windows.Input;
using Bentley.MstnPlatformNET;

namespace Bentley.RibbonView.RibbonCustomize
{
    class SendKeyinCommand : ICommand
    {
        public SendKeyinCommand()
        {
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        
        public void Execute(object parameter)
        {
            // A null or non-string parameter is ignored rather than sent.
            if (parameter == null || !(parameter is String))
                return;

            Session.Instance.Keyin(parameter as String);
        }
    }
}
