namespace Bentley.EC.Controls
{
    /// <summary>
    /// Base of the commands: a label, and the two ways to run (with and without an argument).
    /// </summary>
    public abstract class CommandBase : ICommand
    {
        public string Label { get; set; }

        public abstract void Execute();

        public abstract void Execute(object aobject);
    }
}
