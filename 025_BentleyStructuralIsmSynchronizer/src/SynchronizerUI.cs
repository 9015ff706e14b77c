using System.Windows.Forms;

namespace Bentley.Structural.Ism.SynchronizerUI
{
    /// <summary>
    /// The synchronizer's interactive start (called by the synchronizer program): with no argument it shows the task
    /// menu; otherwise its first argument names the task, which runs with the arguments after it. A word that names
    /// no task is refused with the usage message.
    /// </summary>
    public static class SynchronizerUI
    {
        public static void Show(string[] args)
        {
            if (null == args || 0 == args.Length)
            {
                using (var menu = new IsmTaskMenu())
                {
                    Application.Run(menu);
                }
                return;
            }

            SynchronizerUITaskBase task = SynchronizerUITaskFactory.GetInstance().GetTask(args[0]);
            if (null == task)
            {
                HelpTask.ShowUsageHelp(string.Format(Resources.Error_UnknownTask, args[0]));
                return;
            }

            task.ExecuteFromCommandLine(args, 1);
        }
    }
}
