// The add-in's start (the host's abstract Run): it becomes the add-in instance the dialogs and the active linker use.
namespace Bentley.ScheduleLinker
{
    public sealed partial class ScheduleLinkerAddIn
    {
        public override int Run(string[] commandLine)
        {
            s_application = this;
            return 0;
        }
    }
}
