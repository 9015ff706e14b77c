using System;

using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Diagnostics.CodeAnalysis;

using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// This is the root interface for the DgnPlatform library.
    /// Initialize must be called before any calls to the DgnPlatform library.
    /// </summary>
    public static partial class DgnPlatformLib
        {
        /// <summary>
        /// Points the dgnplatform.dll at your host object. No calls should be made into
        /// the DgnPlatform library prior to calling Initialize.
        /// </summary>
        internal static unsafe StatusInt AdoptHost (Bentley.DgnPlatformNET.DgnHost host)
            {
            // A null host or one with no native peer yields -1 and leaves the native library
            // untouched.
            if (null == host)
                return new StatusInt (/*ERROR*/-1);

            Bentley.DgnPlatform.DgnPlatformLib.Host* host2 = DgnHost.GetNativeHostP (host);
            if (null == host2)
                return new StatusInt (/*ERROR*/-1);

            DgnPlatformNetLib.AdoptHost (host2);
            // Keeps the managed host reachable until the native side has taken its pointer.
            System.GC.KeepAlive (host);

            return new StatusInt (/*SUCCESS*/0);
            }

        internal static void ForgetHost()
            {
            DgnPlatformNetLib.ForgetHost();
            }

        /// <summary>
        /// Allocates and fully initializes the DgnPlatform library. Returns an error if a host has already been adopted.
        /// </summary>
        /// <param name="host">An instance of the Host object.</param>
        /// <param name="loadRscFiles">Whether resource files should be loaded.</param>
        [SuppressMessage ("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        public static unsafe BentleyStatus Initialize(Host host, [MarshalAs(UnmanagedType.U1)] bool loadRscFiles)
            {
            // Only one host may be adopted per process; a second call returns Error without
            // touching the existing host.
            if (null != Bentley.DgnPlatform.DgnPlatformLib.GetHost())  // Has a host already been adopted?
                return BentleyStatus.Error;

            // The adopt result is ignored; the status returned comes only from the parameterless
            // Initialize.
            DgnPlatformNetLib.AdoptHost (DgnHost.GetNativeHostP (host), loadRscFiles, true);
            BentleyStatus status = Initialize();

            // The host must stay alive until initialization has used its native pointer.
            System.GC.KeepAlive (host);
            return status;
            }
        };
    };
