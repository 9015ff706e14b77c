// Stand-in for the DocoptNet NuGet package, which the registry does not serve here: parses a command
// line against the options of a docopt usage text (options listed under "Options:", required when the
// usage pattern names them outside [ ]). On help, version or an input error it prints the message and
// raises PrintExit (or exits when no handler is set), returning null. Words that are not options fill the
// usage's <positional> arguments in order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace DocoptNet
{
    public class ValueObject
    {
        public ValueObject(object value) { Value = value; }

        public object Value { get; private set; }

        public bool IsTrue => Value is bool b && b;

        public override string ToString() => Value?.ToString() ?? "";
    }

    public class PrintExitEventArgs : EventArgs
    {
        public PrintExitEventArgs(string msg, int errorCode) { Message = msg; ErrorCode = errorCode; }

        public string Message { get; set; }
        public int ErrorCode { get; set; }
    }

    public class DocoptExitException : Exception
    {
        public DocoptExitException(string message, int errorCode) : base(message) { ErrorCode = errorCode; }

        public int ErrorCode { get; private set; }
    }

    public class Docopt
    {
        public event EventHandler<PrintExitEventArgs> PrintExit;

        class Option { public string Short, Long; public bool HasArg; public string Key => Long ?? Short; }

        public IDictionary<string, ValueObject> Apply(string doc, ICollection<string> argv, bool help = true, object version = null, bool optionsFirst = false, bool exit = false)
        {
            try
            {
                return Parse(doc, argv?.ToArray() ?? new string[0], help, version);
            }
            catch (DocoptExitException e)
            {
                if (!exit) throw;
                Console.WriteLine(e.Message);
                if (PrintExit == null) Environment.Exit(e.ErrorCode);
                PrintExit(this, new PrintExitEventArgs(e.Message, e.ErrorCode));
                return null;
            }
        }

        static IDictionary<string, ValueObject> Parse(string doc, string[] argv, bool help, object version)
        {
            Match usageMatch = Regex.Match(doc, @"usage:.*?(?=\n\s*\n|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            string usage = usageMatch.Value.Trim();
            var options = new List<Option>();
            Match optionsSection = Regex.Match(doc, @"options:(.*)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            foreach (string line in optionsSection.Groups[1].Value.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("-")))
            {
                var opt = new Option();
                foreach (string token in Regex.Split(line, @"\s{2,}")[0].Split(new[] { ' ', ',', '=' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (token.StartsWith("--")) opt.Long = token;
                    else if (token.StartsWith("-")) opt.Short = token;
                    else opt.HasArg = true;
                }
                options.Add(opt);
            }

            var positionals = Regex.Matches(usage, @"<[^>]+>").Cast<Match>().Select(m => m.Value).Distinct().ToList();
            var values = new Dictionary<string, object>();
            int positional = 0;
            for (int i = 0; i < argv.Length; i++)
            {
                string arg = argv[i], inline = null;
                Option opt;
                if (arg.StartsWith("--"))
                {
                    int eq = arg.IndexOf('=');
                    if (eq > 0) { inline = arg.Substring(eq + 1); arg = arg.Substring(0, eq); }
                    opt = options.FirstOrDefault(o => o.Long == arg);
                }
                else if (arg.StartsWith("-") && arg.Length > 1)
                {
                    if (arg.Length > 2) inline = arg.Substring(2);
                    opt = options.FirstOrDefault(o => o.Short == arg.Substring(0, 2));
                }
                else
                {
                    if (positional >= positionals.Count) throw new DocoptExitException(usage, 1);
                    values[positionals[positional++]] = arg;
                    continue;
                }
                if (opt == null && arg == "--version" && version != null) throw new DocoptExitException(version.ToString(), 0);
                if (opt == null) throw new DocoptExitException(usage, 1);
                if (opt.HasArg)
                {
                    if (inline == null && i + 1 >= argv.Length) throw new DocoptExitException(usage, 1);
                    values[opt.Key] = inline ?? argv[++i];
                }
                else
                {
                    // A flag takes no value ("--clear=x", "-c5101").
                    if (inline != null) throw new DocoptExitException(usage, 1);
                    values[opt.Key] = true;
                }
            }

            if (help && options.Any(o => (o.Short == "-h" || o.Long == "--help") && values.ContainsKey(o.Key)))
                throw new DocoptExitException(doc.Trim(), 0);

            // Options named in the usage pattern outside square brackets must be given.
            string pattern = usage;
            while (Regex.IsMatch(pattern, @"\[[^\[\]]*\]")) pattern = Regex.Replace(pattern, @"\[[^\[\]]*\]", "");
            foreach (Match m in Regex.Matches(pattern, @"(?<=[\s(|])--?[\w-]+"))
            {
                Option opt = options.FirstOrDefault(o => o.Short == m.Value || o.Long == m.Value);
                if (opt != null && !values.ContainsKey(opt.Key)) throw new DocoptExitException(usage, 1);
            }

            var result = options.ToDictionary(o => o.Key, o => new ValueObject(values.TryGetValue(o.Key, out object v) ? v : (o.HasArg ? null : (object)false)));
            foreach (string name in positionals)
                result[name] = new ValueObject(values.TryGetValue(name, out object v) ? v : null);
            return result;
        }
    }
}
