/*
 * Parses the setup tool's command line with docopt against the usage text in USAGE and exposes the
 * result as typed properties. The constructor parses once and keeps the dictionary; each property
 * reads one entry by a key that must match a name written in the usage text.
 */
using DocoptNet;
using System.Collections.Generic;

namespace Bentley.Licensing.ServerModeSetup
{
    public class MainArgs
    {
        /// <summary>
        /// Docopt builds its parser from this text, so edits change which keys exist; -c
        /// &lt;ccport&gt; and -l &lt;licport&gt; share one bracket, so they are given together or
        /// not at all.
        /// </summary>
        public const string USAGE = @"Enables Server Mode for the CONNECT Licensing.

Usage:
  ServerModeSetup [-c <ccport> -l <licport>] [--clear] [--skipRestart] [--permissions]
  
Options:
 -c --ccport    CONNECTION Client API port for Server Mode.
 -l --licport   Licensing API Port for Server Mode.
 --clear        Clear server mode settings.
 --skipRestart  Skip the restarting the License Service and the CONNECTION Client
                after enabling Server Mode. 
                (*WARNING*: A restart of the services is REQUIRED for them to operate properly in server mode.)
--permissions   If you want to reset folder permissions and nothing else for servermode folders.

Explanation:
 This program will either set the local machine to run CONNECT licensing in server-mode, or clear the settings to run as normal. When running in server-mode prompts may not be shown.";

        private readonly IDictionary<string, ValueObject> _args;

        public MainArgs(ICollection<string> argv, bool help = true, object version = null, bool optionsFirst = false, bool exit = false)
        {
            _args = new Docopt().Apply(USAGE, argv, help, version, optionsFirst, exit);
        }

        public IDictionary<string, ValueObject> Args { get { return _args; } }
        public bool OptCcport { get { return _args["--ccport"].IsTrue; } }
        /// <summary>
        /// Null-conditional access yields null rather than a string when the entry holds null.
        /// </summary>
        public string ArgCcport { get { return _args["<ccport>"]?.ToString(); } }
        public bool OptLicport { get { return _args["--licport"].IsTrue; } }
        public string ArgLicport { get { return _args["<licport>"]?.ToString(); } }
        public bool OptClear { get { return _args["--clear"].IsTrue; } }
        public bool OptSkiprestart { get { return _args["--skipRestart"].IsTrue; } }
        public bool OptPermissions { get { return _args["--permissions"].IsTrue; } }
    }
}
