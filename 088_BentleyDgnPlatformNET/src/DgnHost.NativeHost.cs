// The host side of DgnPlatformLib and DgnHost that their callers use: each managed host has one native host, which a
// thread adopts (DgnPlatformLib.AdoptHost / Initialize) and which leads back to the managed host.
using System;
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET
    {
    public partial class DgnHost
        {
        static readonly Dictionary<IntPtr, DgnHost> s_hosts = new Dictionary<IntPtr, DgnHost> ();

        internal static unsafe void AssociateHosts (Bentley.DgnPlatform.DgnPlatformLib.Host* native, DgnHost managed)
            {
            lock (s_hosts)
                s_hosts[(IntPtr)native] = managed;
            }

        internal static unsafe DgnHost GetManagedDgnHost (Bentley.DgnPlatform.DgnPlatformLib.Host* native)
            {
            DgnHost host;
            lock (s_hosts)
                return null != native && s_hosts.TryGetValue ((IntPtr)native, out host) ? host : null;
            }

        /// <summary>The native host of a managed one, made when first asked for.</summary>
        internal static unsafe Bentley.DgnPlatform.DgnPlatformLib.Host* GetNativeHostP (DgnHost managed)
            {
            if (null == managed)
                return null;
            if (null == managed.m_native)
                managed.SetNativeHost (Bentley.DgnPlatform.HostNatives.New ());
            return managed.m_native;
            }

        internal partial class ThreadHostAdopter
            {
            /// <summary>Gives the thread back the host it had before.</summary>
            unsafe void ReleaseOnDispose ()
                {
                if (!m_restore)
                    return;
                m_restore = false;
                if (null == m_native)
                    DgnPlatformNetLib.ForgetHost ();
                else
                    DgnPlatformNetLib.AdoptHost (m_native);
                }
            }
        }

    public static partial class DgnPlatformLib
        {
        /// <summary>Readies the platform for the adopted host; there is nothing more for the stand-in core to load.</summary>
        internal static unsafe BentleyStatus Initialize ()
            {
            return null == Bentley.DgnPlatform.DgnPlatformLib.GetHost () ? BentleyStatus.Error : BentleyStatus.Success;
            }
        }

    /// <summary>The native platform library's host adoption.</summary>
    internal unsafe partial class DgnPlatformNetLib : global::DgnPlatformNativeModule
        {
        internal static void AdoptHost (Bentley.DgnPlatform.DgnPlatformLib.Host* host) { Bentley.DgnPlatform.HostNatives.Adopt (host); }
        internal static void AdoptHost (Bentley.DgnPlatform.DgnPlatformLib.Host* host, bool loadResources, bool initialize) { Bentley.DgnPlatform.HostNatives.Adopt (host); }
        internal static void ForgetHost () { Bentley.DgnPlatform.HostNatives.Forget (); }
        }
    }
