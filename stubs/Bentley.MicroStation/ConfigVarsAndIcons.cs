// Stands in for the pieces of the CAD host's add-in API that the RSS add-in (179) calls: configuration variables
// (read from the process environment, where the host's configuration would hand them over), the key-in queue, the
// add-in's application type and design-file exit event, the WinForms adapter's host members and the host's icons
// (blank placeholders of the asked size: the host's icon resources are not here).
using System;
using System.Drawing;

namespace Bentley.Internal.MicroStation
    {
    public static partial class Environment
        {
        /// <summary>The value of a configuration variable, or "" when it is not defined.</summary>
        public static string ExpandVariable (string name)
            {
            return System.Environment.GetEnvironmentVariable (name) ?? string.Empty;
            }
        }
    }

namespace Bentley.Internal.MicroStation.Interop
    {
    public static partial class MdlConfigVar
        {
        public static string GetExpandedConfigVar (string name)
            {
            return Bentley.Internal.MicroStation.Environment.ExpandVariable (name);
            }
        }
    }

namespace Bentley.MicroStation
    {
    public enum MdlApplicationType
        {
        Command = 0,
        Application = 1,
        Hybrid = 2,
        }

    public partial class AddIn
        {
        public delegate void EventHandler (AddIn sender, EventArgs eventArgs);

        /// <summary>Raised when the active design file is about to be closed (the stand-in host never closes one while add-ins run).</summary>
        public event EventHandler ExitDesignFileStateEvent;

        public MdlApplicationType ApplicationType { get; set; }
        }

    public partial class Session
        {
        public enum InputSource
            {
            Unassigned = 0,
            LocateQueueFirstOpen = 1,
            }

        /// <summary>Queues a key-in; the stand-in host has no queue of its own and runs it at once.</summary>
        public void EnqueueKeyinFrom (string keyin, InputSource source, bool atFront)
            {
            if (!Keyin (keyin))
                Console.WriteLine ("Unknown command: " + keyin.Trim ());
            }
        }
    }

namespace Bentley.MicroStation.WinForms
    {
    public partial class Adapter
        {
        /// <summary>Raised when the host window that parents the form goes away (the stand-in host parents none).</summary>
        public event System.EventHandler OnHostDestroyedEvent;

        public bool UseHostSize { get; set; }

        public bool NETDockable { get; set; }

        /// <summary>Whether the host shows the form as a modal dialog (the caller then uses ShowDialog).</summary>
        public new bool Modal { get; set; }

        public void SetHelpInfo (string helpNamespace, string topic)
            {
            }

        public void DetachTopLevelForm ()
            {
            }
        }

    public enum IconType
        {
        SmallResolution = 0,
        LargeResolution = 1,
        // The built-in icon table the interference manager add-in (154) names.
        BuiltinIcon2 = 2,
        // The application icon table the markup manager (166) names.
        MDLApplication = 3,
        }

    public enum IconStyle
        {
        Color = 0,
        Monochrome = 1,
        // The style flags and named styles the template manager add-in (112) asks for.
        StyleFlag_Icon = 0x100,
        StyleFlag_Disabled = 0x200,
        Normal = StyleFlag_Icon,
        Default = StyleFlag_Icon,
        DEFAULT = StyleFlag_Icon,
        Standard = StyleFlag_Icon,
        Small = StyleFlag_Icon | 0x10,
        Dialog = StyleFlag_Icon | 0x20,
        Dialog_Dark = StyleFlag_Icon | 0x40,
        Disabled = StyleFlag_Icon | StyleFlag_Disabled,
        DisabledComog = Disabled | 0x10,
        DisabledFlat = Disabled | 0x20,
        GrayedOut = Disabled | 0x40,
        // The coloured style the interference manager add-in (154) asks for.
        Colored = Color,
        // The style the markup manager (166) asks for.
        ColorNormal = Color,
        }

    public enum ColorIndex
        {
        None = 0,
        // The tint the interference manager add-in (154) asks for.
        Azure = 1,
        // The default tint the markup manager (166) asks for.
        Default = None,
        }

    /// <summary>An icon of the host's icon resources by name: a blank placeholder of the asked size.</summary>
    public partial class Icon : IDisposable
        {
        private readonly Size m_size;

        public Icon (string name, IconType type, IconStyle style, ColorIndex color, ref Size size)
            {
            m_size = size;
            }

        public System.Drawing.Icon GetIcon ()
            {
            using (Bitmap bitmap = new Bitmap (m_size.Width, m_size.Height))
                return System.Drawing.Icon.FromHandle (bitmap.GetHicon ());
            }

        public void Dispose ()
            {
            }
        }
    }

namespace Bentley.MicroStation
    {
    /// <summary>The host's per-process singleton map, which the host records with the switchboard at its start.</summary>
    public partial class ProcessSingletonMap : Bentley.General.ISingletonMap
        {
        private readonly System.Collections.Hashtable m_data = System.Collections.Hashtable.Synchronized (new System.Collections.Hashtable ());

        public void SetData (object key, object value) { m_data[key] = value; }

        public object GetData (object key) { return m_data[key]; }
        }
    }
