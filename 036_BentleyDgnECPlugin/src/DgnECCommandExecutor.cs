/*
 * Registers a command executor extension that adds nothing of its own and takes all behavior from
 * its base class.
 */
namespace Bentley.DgnECPlugin
{

    [System.CLSCompliant(false)]
    [Bentley.ECSystem.Extensibility.ECExtension()]
    public class DgnECCommandExecutor : ConfigurableECPlugin.CommandExecutor
    {

    }

}
