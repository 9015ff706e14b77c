// Stand-in for the CAD host program (ustation.exe), which is not part of the project: it does the host's part
// of loading an add-in and no more.
//   ustation [-f FILE] [-S<script>] [-wa<app>] [ADDIN.dll ...]
// -f opens a design file of the stand-in's own format as the active file; each ADDIN.dll (and each -wa
// start-up application, looked for beside the host by name) is loaded: its [AddIn] class is created through
// ctor(IntPtr mdlDesc) and Run is called. Then key-ins are read one a line from the -S script, else from
// standard input, and run through the host's own commands (MDL LOAD app, RD=file[,model], EXIT) or the key-in
// tables of the loaded add-ins; any other key-in is refused with "Unknown command: <text>" and the run goes on.
// The rest of the host's command line (-I job id, -wr/-wu/-wp workspace) stays for the add-ins to read.
// While a window of an add-in is open, the host pumps its messages between key-ins.
using System;
using System.Collections.Generic;
using System.IO;
using Bentley.MicroStation;

static class Program
{
    static int Main(string[] args)
    {
        string designFile = null, script = null;
        List<string> addIns = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            string arg = args[i];
            if (arg == "-f" && i + 1 < args.Length)
                designFile = args[++i];
            else if (arg == "-S" && i + 1 < args.Length)
                script = args[++i];
            else if (arg.StartsWith("-S", StringComparison.Ordinal))
                script = arg.Substring(2);
            else if (arg.StartsWith("-wa", StringComparison.Ordinal))
                addIns.Add(arg.Substring(3));
            else if (arg.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                addIns.Add(arg);
        }

        Bentley.General.Switchboard.RecordProcessSingletonMapInCurrentAppDomain(new ProcessSingletonMap());
        Session session = Session.Instance;
        try
        {
            if (null != designFile)
                session.OpenDesignFile(designFile);
            foreach (string addIn in addIns)
                session.LoadAddIn(addIn);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e.Message);
            return 1;
        }

        TextReader input = null == script ? Console.In : new StreamReader(script);
        using (input)
        {
            string line;
            while (!session.ExitRequested && null != (line = ReadLine (input)))
            {
                try
                {
                    if (!session.Keyin(line))
                        Console.WriteLine("Unknown command: " + line.Trim());
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error in key-in " + line.Trim() + ": " + e.Message);
                }
            }
        }
        session.UnloadAll();
        return 0;
    }

    /// <summary>
    /// The next key-in; while an add-in's window is open, or whenever there is a display (an add-in's timers may be
    /// due to open one), the host's message loop runs until it comes.
    /// </summary>
    static string ReadLine(TextReader input)
    {
        if (0 == System.Windows.Forms.Application.OpenForms.Count && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            return input.ReadLine();
        System.Threading.Tasks.Task<string> read = System.Threading.Tasks.Task.Run(() => input.ReadLine());
        while (!read.Wait(20))
            System.Windows.Forms.Application.DoEvents();
        return read.Result;
    }
}
