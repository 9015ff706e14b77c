// Stands in for the CAD host's start of an add-in: an add-in of mixed (native and managed) origin has a native
// entry Main(int argc, sbyte** argv), which the host calls with the MDL command line; Main hands the managed
// arguments and its MDL descriptor back through AddIn.Load, which creates the [AddIn] class and calls Run. Any other
// add-in is created through ctor(IntPtr mdlDesc) and run directly.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Bentley.MicroStation
    {
    public partial class Session
        {
        private Type m_startingType;
        private LoadedAddIn m_starting;

        /// <summary>The MDL descriptor of the add-in the host is starting (what the native core gives as the current one), or zero.</summary>
        public IntPtr CurrentMdlDescriptor { get; private set; }

        private int StartAddIn (Type type, LoadedAddIn loaded, string[] commandLine)
            {
            try
                {
                return StartAddIn (type, loaded, commandLine, new IntPtr (m_nextDescriptor++));
                }
            catch
                {
                // An add-in that could not be created or started is not loaded.
                m_addIns.Remove (loaded);
                throw;
                }
            }

        private unsafe int StartAddIn (Type type, LoadedAddIn loaded, string[] commandLine, IntPtr mdlDesc)
            {
            MethodInfo main = type.GetMethod ("Main", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof (int), typeof (sbyte**) }, null);
            if (null == main)
                return CreateAndRun (type, loaded, commandLine, mdlDesc);
            // The argument strings stay allocated for the session: the add-in may keep argv.
            sbyte** argv = (sbyte**)Marshal.AllocHGlobal (IntPtr.Size * (commandLine.Length + 1));
            for (int i = 0; i < commandLine.Length; i++)
                argv[i] = (sbyte*)Marshal.StringToHGlobalAnsi (commandLine[i]);
            argv[commandLine.Length] = null;
            m_startingType = type;
            m_starting = loaded;
            CurrentMdlDescriptor = mdlDesc;
            try
                {
                // Mono takes a pointer argument of reflection as an IntPtr (it refuses a boxed Pointer).
                return (int)main.Invoke (null, new object[] { commandLine.Length, (IntPtr)argv });
                }
            catch (TargetInvocationException e)
                {
                throw e.InnerException;
                }
            finally
                {
                m_startingType = null;
                m_starting = null;
                CurrentMdlDescriptor = IntPtr.Zero;
                }
            }

        private static int CreateAndRun (Type type, LoadedAddIn loaded, string[] commandLine, IntPtr mdlDesc)
            {
            loaded.AddIn = Activator.CreateInstance (type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { mdlDesc }, null);
            return (int)type.GetMethod ("Run", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof (string[]) }, null).Invoke (loaded.AddIn, new object[] { commandLine });
            }

        /// <summary>Creates and runs the add-in whose Main the host is calling; -1 when no start is under way.</summary>
        internal int Load (string[] arguments, IntPtr mdlDesc)
            {
            if (null == m_starting)
                return -1;
            return CreateAndRun (m_startingType, m_starting, arguments, mdlDesc);
            }
        }

    public abstract partial class AddIn
        {
        /// <summary>Called by an add-in's native entry Main: creates its [AddIn] class with the descriptor and calls Run with the arguments.</summary>
        public static int Load (string[] arguments, IntPtr mdlDesc)
            {
            return Session.Instance.Load (arguments, mdlDesc);
            }
        }
    }
