// Stands in for the CAD host's session of the newer API (Bentley.MstnPlatformNET.Session): the host session's active
// design file and model (stubs/Bentley.MicroStation), handed out as Bentley.DgnPlatformNET's DgnFile and DgnModel over
// the native core stand-in's blocks of the same store objects.
using System;
using System.Reflection;
using Host = Bentley.MicroStation.Session;

namespace Bentley.MstnPlatformNET
    {
    public partial class Session
        {
        private static readonly Session s_instance = new Session ();

        public static Session Instance { get { return s_instance; } }

        /// <summary>The active design file, or null when none is open.</summary>
        public unsafe DgnPlatformNET.DgnFile GetActiveDgnFile ()
            {
            if (null == Host.Instance.ActiveDesignFile)
                return null;
            return (DgnPlatformNET.DgnFile)Managed (typeof (DgnPlatformNET.DgnFile), "GetManagedDgnFile", (IntPtr)Bentley.DgnPlatform.NativeStore.FileP (Host.Instance.ActiveDesignFile));
            }

        /// <summary>The active model, or null when no design file is open.</summary>
        public unsafe DgnPlatformNET.DgnModel GetActiveDgnModel ()
            {
            if (null == Host.Instance.ActiveModel)
                return null;
            return (DgnPlatformNET.DgnModel)Managed (typeof (DgnPlatformNET.DgnModel), "GetManagedDgnModel", (IntPtr)Bentley.DgnPlatform.NativeStore.ModelP (Host.Instance.ActiveModel));
            }

        // The platform makes (or finds) the managed wrapper of a native object itself; the host calls it as the
        // platform's own code does.
        private static object Managed (Type type, string factory, object native)
            {
            return type.GetMethod (factory, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke (null, new[] { native });
            }
        }
    }
