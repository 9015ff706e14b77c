using System.Diagnostics;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Raised when the user asks for help on a dialog; a hook that shows help for the tag handles
    /// it, else the dialog's own help runs.
    /// </summary>
    public class HelpRequestedEvent : AUIEvent
        {
        public static readonly new string APPLICATION = "Bentley.EC.Controls.HelpRequestedEvent";
        public const int EVENTCODE = 1;

        public HelpRequestedEvent (ECSession session, object source, string helpTag) : base(source, null)
            {
            Session = session;
            HelpTag = helpTag;
            }

        public override string Application { [DebuggerStepThrough] get { return APPLICATION; } }

        public override int EventCode { [DebuggerStepThrough] get { return EVENTCODE; } }

        public new ECSession Session { get; private set; }

        /// <summary>The help topic of the dialog.</summary>
        public string HelpTag { get; private set; }
        }
    }
