// The host calls of Utility (its C++ half, not shipped): messages to the host's message center, key-ins queued to the
// host, and configuration variables.
using System;

namespace Bentley.ScheduleLinker
{
    internal sealed partial class Utility
    {
        /// <summary>Shows a message in the host's message center (with an alert box when showDialog is true).</summary>
        public static void ShowMessage(string brief, string detailed, bool showDialog, OutputMessagePriority priority)
        {
            Module1.mdlOutput_messageCenter(priority.ToString(), brief, detailed, showDialog);
        }

        /// <summary>Runs a key-in through the host, as if typed.</summary>
        public static void SendSynchronizedKeyin(string keyin)
        {
            Bentley.MicroStation.Session.Instance.EnqueueKeyinFrom(keyin, Bentley.MicroStation.Session.InputSource.Unassigned, false);
        }

        /// <summary>The value of a configuration variable; empty when it is not defined.</summary>
        public static string GetCfgVar(string name)
        {
            return Bentley.Internal.MicroStation.Environment.ExpandVariable(name);
        }
    }
}
