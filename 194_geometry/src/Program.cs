using System;
using handler;

namespace handler
{
    /// <summary>
    /// What every handler of the console start is: called once with no arguments, it reports whether it ran.
    /// </summary>
    public interface BaseHandler
    {
        bool op_FunctionCall();
    }
}

namespace info
{
    // The console start, which the native main held: the first argument names the action, the others are
    // -i=input and -o=output for the file handlers.
    internal partial struct Program
    {
        private static int Main(string[] args)
        {
            icm.Log.Init();
            icm.Log.Access(args);
            return Handler(args).op_FunctionCall() ? 0 : 1;
        }

        // file.icm.dgn and file.xml both give file.
        private static string BaseName(string path)
        {
            const string icm = ".icm.dgn";
            return path.EndsWith(icm, StringComparison.OrdinalIgnoreCase) ? path.Substring(0, path.Length - icm.Length) : System.IO.Path.ChangeExtension(path, null);
        }

        internal static BaseHandler Handler(string[] args)
        {
            if (args.Length < 1)
                return new InvalidHandler(arg.Help.Base() + "error: the action is required");
            string action = args[0];
            if (HelpHandler.Is(action)) return new HelpHandler();
            if (VersionHandler.Is(action)) return new VersionHandler();
            FileHandler file;
            string ext;
            switch (action)
            {
                case "import": file = new ImportHandler(); ext = ".icm.dgn"; break;
                case "export": file = new ExportHandler(); ext = ".xml"; break;
                case "dump": file = new DumpHandler(); ext = ".dump"; break;
                default: return new InvalidHandler(arg.Help.Base() + string.Format("error: invalid action '{0}'", action));
            }
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i].StartsWith("-i=")) file.SetInputFile(args[i].Substring(3));
                else if (args[i].StartsWith("-o=")) file.SetOutputFile(args[i].Substring(3));
                else return new InvalidHandler(arg.Help.Base() + string.Format("error: unrecognized argument '{0}'", args[i]));
            }
            if (file.InputFile == null)
                return new InvalidHandler(arg.Help.Base() + "error: the argument -i is required");
            if (file.OutputFile == null)
                file.SetOutputFile(BaseName(file.InputFile) + ext);
            return file;
        }
    }
}
