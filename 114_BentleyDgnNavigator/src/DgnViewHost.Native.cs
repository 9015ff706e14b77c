// More of DgnViewHost: the calls into its native half (stubs/Bentley.DgnNavigatorPanel, ViewHostNatives.cs) in the form
// the class makes them, its finalizing clean-up, and the members the navigator control calls.
using Bentley.DgnPlatform;

namespace Bentley.DgnNavigator
    {
    public partial class DgnViewHost
        {
        private static unsafe void* MdlDgnHostOverrides_newDgnHostOverrides (int size)
            {
            return DgnECPluginViewHostNatives.NewDgnHostOverrides (size);
            }

        private static unsafe DgnECPluginViewHost* MdlDgnHostOverrides_createDgnPlatLibHost (DgnECPluginViewHost* overrides)
            {
            return DgnECPluginViewHostNatives.CreateDgnPlatLibHost (overrides);
            }

        private static unsafe void mdlDgnHostOverrides_registerStatusBar (DgnECPluginViewHost* host, Bentley.EC.Controls.IMessageControl control)
            {
            DgnECPluginViewHostNatives.RegisterStatusBar (host, control);
            }

        private static unsafe void mdlDgnHostOverrides_unregisterStatusBar (DgnECPluginViewHost* host)
            {
            DgnECPluginViewHostNatives.UnregisterStatusBar (host);
            }

        private unsafe void Dispose_finalizing ()
            {
            DgnECPluginViewHostNatives.DeleteDgnHost (m_host);
            m_host = null;
            }

        ~DgnViewHost ()
            {
            Dispose (false);
            }

        /// <summary>The status bar that platform messages go to, or null.</summary>
        public unsafe Bentley.EC.Controls.IMessageControl StatusBar
            {
            get { return DgnECPluginViewHostNatives.GetStatusBar (m_host) as Bentley.EC.Controls.IMessageControl; }
            }

        /// <summary>Whether the viewer may export the items it lists.</summary>
        public bool ExportAllowed { get; set; } = true;

        /// <summary>Forgets the file's viewer: its status bar.</summary>
        public void Reset ()
            {
            UnregisterStatusBar ();
            }
        }
    }
