using System.Collections.Generic;
using System.Text;

namespace Bentley.Markup
{
    public partial class MarkupAddin
    {
        // Created by the host's AddIn.Load from Main; the one instance the add-in hands out.
        private MarkupAddin(System.IntPtr mdlDesc) : base(mdlDesc)
        {
            s_instance = this;
        }

        // The host's add-in base asks every add-in for Run; this one does all its start-up in Main, before Load.
        public override int Run(string[] commandLine)
        {
            return 0;
        }

        /// <summary>The edit a markup data change stands for (MarkupData.GetActionName), named by GetCommandName.</summary>
        internal enum EditActionType { NoChange, Title, Description, PriorityChange, StatusChange, Assign, Approve, Template, DueDate, Review, User1, User2, User3, Generic }

        /// <summary>The undo-able command name of an edit action.</summary>
        internal static string GetCommandName(int action)
        {
            return ((EditActionType)action).ToString();
        }

        /// <summary>The arguments of a key-in: words split at blanks, a double-quoted argument kept whole (quotes dropped).</summary>
        internal static string[] GetStringArgs(string unparsed)
        {
            List<string> args = new List<string>();
            StringBuilder arg = null;
            bool quoted = false;
            foreach (char c in unparsed ?? string.Empty)
            {
                if ('"' == c)
                {
                    quoted = !quoted;
                    arg = arg ?? new StringBuilder();
                }
                else if (!quoted && char.IsWhiteSpace(c))
                {
                    if (null != arg)
                        args.Add(arg.ToString());
                    arg = null;
                }
                else
                    (arg = arg ?? new StringBuilder()).Append(c);
            }
            if (null != arg)
                args.Add(arg.ToString());
            return args.ToArray();
        }
    }
}
