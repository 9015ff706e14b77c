/*
 * Implements the help and ? commands by showing a message box that lists usage text for each
 * command. ShowUsageHelp is static, so other code can show the same text with an error message
 * prepended.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.SynchronizerUI
{
    class HelpTask : SynchronizerUITaskBase
    {
        public override SynchronizerUITask TaskType
        {
            get { return SynchronizerUITask.Help; }
        }

        public override string[] CommandLineOptions
        {
            get { return new string[]{"help", "?"}; }
        }

        /// <summary>
        /// This override is required. The base Execute calls ExecuteFromCommandLine, and this
        /// class's ExecuteFromCommandLine calls Execute, so without it the two would recurse
        /// forever.
        /// </summary>
        public override void Execute()
        {
            HelpTask.ShowUsageHelp(null);
        }

        public override void ExecuteFromCommandLine(string[] args, int startIndex)
        {
            // Any arguments after the help option are ignored.
            Execute();
        }

        //usageHelp
        public static void ShowUsageHelp(string errorText)
        {
            StringBuilder sb = new StringBuilder();

            if (errorText != null)
            {
                sb.Append(errorText);
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
            }

            sb.Append(Resources.ProgramUsage_NoAarguments);
            sb.Append(Environment.NewLine);

            sb.Append(Resources.ProgramUsage_View);
            sb.Append(Environment.NewLine);

            sb.Append(Resources.ProgramUsage_History);
            sb.Append(Environment.NewLine);

            sb.Append(Resources.ProgramUsage_Edit);
            sb.Append(Environment.NewLine);

            sb.Append(Resources.ProgramUsage_PublishIModel);
            sb.Append(Environment.NewLine);

            sb.Append(Resources.ProgramUsage_ExportIfc);
            sb.Append(Environment.NewLine);

            sb.Append(Resources.ProgramUsage_ImportIfc);
            sb.Append(Environment.NewLine);

            sb.Append(Environment.NewLine);
            sb.Append(Resources.ProgramUsage_Help);
            sb.Append(Environment.NewLine);

            // The dialog is modal, so the caller continues only after the user dismisses it.
            MessageBox.Show(sb.ToString(), Resources.DialogTitle_ProgramUsageAlert);
        }
    }
}
