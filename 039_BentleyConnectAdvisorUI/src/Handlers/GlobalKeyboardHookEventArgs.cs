/*
 * Carries one low-level key event from KeyboardHandler to its subscribers. Because it is a
 * HandledEventArgs, a handler that sets Handled makes the hook return 1 instead of calling the
 * next hook.
 */
using System.ComponentModel;

namespace Bentley.Connect.Advisor.UI.Handlers
{
    internal class GlobalKeyboardHookEventArgs : HandledEventArgs
    {
        public KeyboardHandler.KeyboardState KeyboardState { get; private set; }
        public KeyboardHandler.LowLevelKeyboardInputEvent KeyboardData { get; private set; }

        public GlobalKeyboardHookEventArgs(KeyboardHandler.LowLevelKeyboardInputEvent keyboardData,
            KeyboardHandler.KeyboardState keyboardState)
        {
            KeyboardData = keyboardData;
            KeyboardState = keyboardState;
        }
    }
}
