// Stands in for the pieces of the CAD host's API that the publish add-in (057) calls: the host's message center
// (messages written to standard output), the status-bar help text of controls, the preferred icon size and the
// host's icons by name (blank placeholders of the asked size: the host's icon resources are not here).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.MicroStation.Application
    {
    public static partial class MessageCenter
        {
        /// <summary>Shows an information message (brief and detailed text); the stand-in host writes the brief one.</summary>
        public static void ShowInfoMessage (string brief, string detailed, bool openAlertBox)
            {
            Console.WriteLine ("Info: " + brief);
            }

        public static void ShowErrorMessage (string brief, string detailed, bool openAlertBox)
            {
            Console.WriteLine ("Error: " + brief);
            }
        }
    }

namespace Bentley.MicroStation
    {
    /// <summary>Keeps the help text the host shows in its status bar while the pointer is over a control.</summary>
    public partial class HelpTextController
        {
        private readonly Dictionary<Control, string> m_texts = new Dictionary<Control, string> ();

        public void SetHelpTextForControl (Control control, string text)
            {
            m_texts[control] = text;
            }

        public void SetHelpTextForControl (ToolStripItem item, string text)
            {
            }
        }
    }

namespace Bentley.MicroStation.WinForms.Controls
    {
    public static partial class MSWinFormUtilities
        {
        public static Bitmap GetMSIconFromNameAsBitmap (string name, Size size)
            {
            return new Bitmap (size.Width, size.Height);
            }
        }
    }

namespace Bentley.Internal.MicroStation
    {
    public partial class Session
        {
        private static readonly Session s_instance = new Session ();

        public static Session Instance { get { return s_instance; } }

        /// <summary>The icon size the user prefers for tool bars.</summary>
        public int PreferredIconWidth { get { return 24; } }

        public int PreferredIconHeight { get { return 24; } }
        }
    }
