/*
 * Declares a parameterless, void callback type for running a command.
 */
namespace Bentley.EC.Controls {
    public delegate void CommandDelegate();
}
