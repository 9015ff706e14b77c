// Written from its callers (Program, App, the sign-in and web views): the program's command line, parsed once
// ("-name" or "/name", "-name:value"), and whether it starts minimised.
using System;
using System.Linq;
using Bentley.Cloud.ThickClient.Util.YACLAP;

namespace Bentley.Connect.Client
{
    internal static class Globals
    {
        static readonly Lazy<ArgParser> s_arguments = new Lazy<ArgParser>(() => new ArgParser(Environment.GetCommandLineArgs().Skip(1).ToArray()));

        public static ArgParser Arguments
        {
            get { return s_arguments.Value; }
        }

        /// <summary>Whether the windows stay hidden after sign-in: the MinimizeOnSignIn setting (the preferences' option, or the MinimizeOnSignInTrue argument).</summary>
        public static bool MinimizeOnStartup
        {
            get { return ApplicationSettings.GetBoolSetting("MinimizeOnSignIn"); }
        }
    }
}
