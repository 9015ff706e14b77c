// Stands in for the CAD platform's native core: the host that a thread has adopted (DgnPlatformLib::AdoptHost / GetHost).
// A native host is a block that stands for the managed host object (088's DgnHost); nothing is read from it.
using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatform
    {
    public static unsafe class HostNatives
        {
        [ThreadStatic] static IntPtr t_current;

        /// <summary>The host adopted by the calling thread, or null.</summary>
        public static DgnPlatformLib.Host* Current { get { return (DgnPlatformLib.Host*)t_current; } }

        public static void Adopt (DgnPlatformLib.Host* host) { t_current = (IntPtr)host; }
        public static void Forget () { t_current = IntPtr.Zero; }

        /// <summary>A new native host block.</summary>
        public static DgnPlatformLib.Host* New ()
            {
            IntPtr p = Marshal.AllocHGlobal (16);
            *(long*)p = 0;
            *((long*)p + 1) = 0;
            return (DgnPlatformLib.Host*)p;
            }
        }
    }
