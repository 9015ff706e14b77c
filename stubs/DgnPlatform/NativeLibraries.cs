// Stands in for the CAD platform's native libraries DgnPlatformNET and MstnPlatformDotNetNative that Bentley.DgnPlatformNET
// (088) binds with DllImport: those are the small C libraries built from native/*.c (libDgnPlatformNET.so,
// libMstnPlatformDotNetNative.so), whose entry points forward to the managed implementations registered here. Every
// public static function of DgnPlatformNativeModule whose name and signature match an entry point is registered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatform.Native
    {
    public static class NativeLibraries
        {
        [DllImport ("DgnPlatformNET", CharSet = CharSet.Ansi)]
        static extern int DgnPlatformNET_Register (string name, IntPtr fn);
        [DllImport ("MstnPlatformDotNetNative", CharSet = CharSet.Ansi)]
        static extern int MstnPlatformDotNetNative_Register (string name, IntPtr fn);

        static readonly List<Delegate> s_registered = new List<Delegate> ();
        static bool s_done;

        /// <summary>The entry points registered (false when the native libraries are not beside the program).</summary>
        public static int Count { get { return s_registered.Count; } }

        /// <summary>Hands each native entry point its managed implementation; runs once.</summary>
        public static bool Register ()
            {
            lock (s_registered)
                {
                if (s_done)
                    return s_registered.Count > 0;
                s_done = true;
                foreach (Type t in typeof (NativeLibraries).Assembly.GetTypes ().Where (x => x.Namespace == typeof (NativeLibraries).Namespace && x.IsSubclassOf (typeof (MulticastDelegate))))
                    {
                    int split = t.Name.IndexOf ("__", StringComparison.Ordinal);
                    string lib = t.Name.Substring (0, split), name = t.Name.Substring (split + 2);
                    MethodInfo invoke = t.GetMethod ("Invoke");
                    MethodInfo impl = typeof (DgnPlatformNativeModule).GetMethod (name, BindingFlags.Public | BindingFlags.Static, null,
                        invoke.GetParameters ().Select (p => p.ParameterType).ToArray (), null);
                    if (null == impl || impl.ReturnType != invoke.ReturnType)
                        continue;
                    Delegate d = Delegate.CreateDelegate (t, impl);
                    IntPtr fn = Marshal.GetFunctionPointerForDelegate (d);
                    try
                        {
                        if ("DgnPlatformNET" == lib)
                            DgnPlatformNET_Register (name, fn);
                        else
                            MstnPlatformDotNetNative_Register (name, fn);
                        }
                    catch (DllNotFoundException)
                        {
                        continue;
                        }
                    s_registered.Add (d);
                    }
                return s_registered.Count > 0;
                }
            }
        }
    }
