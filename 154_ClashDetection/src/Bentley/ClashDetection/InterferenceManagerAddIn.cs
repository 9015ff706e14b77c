/*
 * Registers the clash detection task with the host and keeps a static reference to the running
 * add-in. The host calls Run, which stores this instance so GetInstance can return it; before Run,
 * GetInstance returns null.
 */
using System;
using Bentley.MicroStation;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Interference Manager task
    /// </summary>
    [AddIn(MdlTaskID = "ClashDetection", KeyinTree = "InterferenceManager.Commands.xml")]
    public sealed class InterferenceManagerAddIn : AddIn
    {
        private InterferenceManagerAddIn(IntPtr mdlDesc) : base(mdlDesc) { }

        public static InterferenceManagerAddIn GetInstance()
        {
            return s_Application;
        }

        /// <summary>The host starts the task here: the add-in becomes the session's instance.</summary>
        public override int Run(string[] commandLine)
        {
            s_Application = this;
            return 0;
        }

        protected override void OnUnloaded(AddIn.UnloadedEventArgs eventArgs)
        {
            base.OnUnloaded(eventArgs);
        }

        /// <summary>
        /// Stays null until Run sets it; OnUnloaded does not reset it.
        /// </summary>
        private static InterferenceManagerAddIn s_Application = null;
    }
}
