using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Bentley.UI.Controls.Wpf    {
    /// <summary>
    /// Implements a <see cref="Slider"/> that executes the specified <see cref="ICommand"/>
    /// when its value changes.
    /// </summary>
    [ComVisible(false)]
    public class CommandSlider : Slider, ICommandSource    {
        /// <summary>
        /// Identifies the <see cref="Command"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandSlider), new PropertyMetadata((ICommand)null, CommandChanged));

        /// <summary>
        /// Identifies the <see cref="CommandTarget"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(CommandSlider), new PropertyMetadata((IInputElement)null));

        /// <summary>
        /// Identifies the <see cref="CommandParameter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(Object), typeof(CommandSlider), new PropertyMetadata((Object)null));

        /// <summary/>
        private EventHandler canExecuteChangedHandler;

        /// <summary>
        /// Created a new instance of <see cref="CommandSlider"/>.
        /// </summary>
        public CommandSlider() {
        }

        /// <summary>
        /// Gets or sets an <see cref="ICommand"/> bound to this <see cref="ICommandSource"/>.
        /// </summary>
        public ICommand Command {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets an <see cref="IInputElement"/> which can be used to calculate the state of a command,
        /// or to redirect the <see cref="Command"/>to when performed.
        /// </summary>
        public IInputElement CommandTarget {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        /// <summary>
        /// Gets or sets a user-defined datatype that passed as a parameter in the <see cref="Command"/>.
        /// </summary>
        public Object CommandParameter {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        private static void CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var cs = (CommandSlider)d;
            // This runs on every change of Command, including being set to null.
            cs.HookUpCommand((ICommand)e.OldValue, (ICommand)e.NewValue);
        }

        private void HookUpCommand(ICommand oldCommand, ICommand newCommand) {
            // If oldCommand is not null, then we need to remove the handlers.
            if (oldCommand != null) {
                // The handler is detached from the old command before one is attached to the new
                // command.
                RemoveCommand(oldCommand, newCommand);
            }
            AddCommand(oldCommand, newCommand);
        }

        // Remove a command_CanExecuteChanged event handler from the command.
        private void RemoveCommand(ICommand oldCommand, ICommand newCommand) {
            // A new delegate for the same method and instance compares equal to the one added in
            // AddCommand, so this removes it.
            EventHandler handler = CanExecuteChanged;
            oldCommand.CanExecuteChanged -= handler;
        }

        // Add a command_CanExecuteChanged event handler to the command.
        private void AddCommand(ICommand oldCommand, ICommand newCommand) {
            var handler = new EventHandler(CanExecuteChanged);
            // RoutedCommand forwards CanExecuteChanged to CommandManager.RequerySuggested, which
            // holds handlers weakly. Keeping a reference here stops the handler being collected.
            canExecuteChangedHandler = handler;
            if (newCommand != null) {
                newCommand.CanExecuteChanged += canExecuteChangedHandler;
            }
        }

        private void CanExecuteChanged(object sender, EventArgs e) {
            // With no command, IsEnabled is left as it is.
            if (Command != null) {
                var command = Command as RoutedCommand;
                // If a RoutedCommand.
                if (command != null) {
                    // With a null CommandTarget, a RoutedCommand is checked against the element
                    // with keyboard focus.
                    if (command.CanExecute(CommandParameter, CommandTarget)) {
                        IsEnabled = true;
                    }
                    else {
                        IsEnabled = false;
                    }
                }
                // If a not RoutedCommand.
                else {
                    if (Command.CanExecute(CommandParameter)) {
                        IsEnabled = true;
                    }
                    else {
                        IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="Slider.ValueChanged"/> event and executes the <see cref="Command"/>.
        /// </summary>
        /// <param name="oldValue">Old value</param>
        /// <param name="newValue">New value</param>
        protected override void OnValueChanged(double oldValue, double newValue) {
            // The base call comes first, so ValueChanged handlers run before the command.
            base.OnValueChanged(oldValue, newValue);
            // The command runs for every value change, including ones set in code or by binding,
            // and CanExecute is not checked first. Dragging the thumb can run it many times.
            if (Command != null) {
                var command = Command as RoutedCommand;
                // If a RoutedCommand.
                if (command != null) {
                    command.Execute(CommandParameter, CommandTarget);
                }
                // If a not RoutedCommand.
                else {
                    Command.Execute(CommandParameter);
                }
            }
        }
    }
}
