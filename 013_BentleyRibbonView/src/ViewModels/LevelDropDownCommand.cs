using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Bentley.UI.Mvvm;
using Telerik.Windows.Controls;

namespace Bentley.RibbonView.ViewModels
    {
    /// <summary>
    /// Represent a custom ICommand.
    /// </summary>
    public class LevelDropDownCommand : ICommand
        {
        Bentley.MstnPlatformNET.WPF.MstnRelayCommand m_relayCmd;

        /// <summary>
        /// Gets or sets the parent button.
        /// </summary>
        public RadRibbonDropDownButton ParentButton
            {
            get;
            set;
            }

        /// <summary>
        /// Initializes an instance of the <see cref="LevelDropDownCommand"/> class.
        /// </summary>
        /// <param name="relayCmd">The Mstn RelayCommand.</param>
        public LevelDropDownCommand (Bentley.MstnPlatformNET.WPF.MstnRelayCommand relayCmd)
            {
            m_relayCmd = relayCmd;
            }

        /// <summary>
        /// Detemines if the parent button can execute.
        /// </summary>
        /// <param name="parameter">The parameter is not used.</param>
        /// <returns>A bool. True if the command can proceed, otherwise false.</returns>
        public bool CanExecute(object parameter)
            {
            return m_relayCmd.CanExecute (parameter);
            }

        /// <summary>
        /// Executes the parent button's command.
        /// </summary>
        /// <param name="parameter">The parameter is not used</param>
        public void Execute(object parameter)
            {
            // Run the command first, then close the drop-down; without ParentButton it behaves
            // like the bare relay command.
            m_relayCmd.Execute (parameter);
            if (null != ParentButton)
                {
                if (ParentButton.IsOpen)
                    ParentButton.IsOpen = false;
                }
            }
        
        /// <summary>
        /// Represents the method that is called to when determining if the command egligible.
        /// </summary>
        public event EventHandler CanExecuteChanged
            {
            // Requery follows WPF's CommandManager, not the wrapped command's own change
            // notifications.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }

        /// <summary>
        /// Gets the small image from the relay command.
        /// </summary>
        public ImageSource SmallImage
            {
            get { return m_relayCmd.SmallImage; }
            }
        }
    }
