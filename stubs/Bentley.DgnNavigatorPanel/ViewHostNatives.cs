// Stand-in for the native half of the DgnNavigator's view host (the DGN EC plug-in's view host overrides, C++): the
// host block that the managed DgnViewHost (114) creates, and the status bar that platform messages go to while a file
// is shown. The block stands for the host; nothing is read from it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnECPluginViewHost { }

    public static unsafe class DgnECPluginViewHostNatives
        {
        private static readonly Dictionary<IntPtr, object> s_statusBars = new Dictionary<IntPtr, object> ();

        /// <summary>A new host-overrides block of the given size.</summary>
        public static void* NewDgnHostOverrides (int size)
            {
            IntPtr block = Marshal.AllocHGlobal (Math.Max (size, 16));
            for (int i = 0; i < Math.Max (size, 16); i++)
                ((byte*) block)[i] = 0;
            return (void*) block;
            }

        /// <summary>The platform host made from the overrides: the same block, adopted by the calling thread.</summary>
        public static DgnECPluginViewHost* CreateDgnPlatLibHost (DgnECPluginViewHost* overrides)
            {
            HostNatives.Adopt ((DgnPlatformLib.Host*) overrides);
            return overrides;
            }

        public static void RegisterStatusBar (DgnECPluginViewHost* host, object control)
            {
            lock (s_statusBars)
                s_statusBars[(IntPtr) host] = control;
            }

        public static void UnregisterStatusBar (DgnECPluginViewHost* host)
            {
            lock (s_statusBars)
                s_statusBars.Remove ((IntPtr) host);
            }

        /// <summary>The status bar registered for the host, or null.</summary>
        public static object GetStatusBar (DgnECPluginViewHost* host)
            {
            object control;
            lock (s_statusBars)
                return s_statusBars.TryGetValue ((IntPtr) host, out control) ? control : null;
            }

        public static void DeleteDgnHost (DgnECPluginViewHost* host)
            {
            if (null == host)
                return;
            UnregisterStatusBar (host);
            if (HostNatives.Current == (DgnPlatformLib.Host*) host)
                HostNatives.Forget ();
            Marshal.FreeHGlobal ((IntPtr) host);
            }
        }
    }

namespace Bentley.DgnPlatform
    {
    /// <summary>The plug-in's native viewport (a platform viewport).</summary>
    public unsafe partial struct DgnECPluginViewport { }

    /// <summary>The item-view override engine's types.</summary>
    public static class ItemView
        {
        public unsafe partial struct ItemViewContext { }
        }
    }
