// The C++/CLI module start-up types that the decompiled module functions (Bentley/_C_.cs, Module1.cs) name.
// Under this build no native module is loaded, so nothing raises them; they stand only so those functions compile.
namespace Startup
    {
    internal class ModuleLoadException : System.Exception
        {
        public ModuleLoadException (string message) : base (message) { }
        public ModuleLoadException (string message, System.Exception inner) : base (message, inner) { }
        }
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
        {
        public System.Exception NestedException;
        public ModuleLoadExceptionHandlerException (string message, System.Exception inner, System.Exception nested) : base (message, inner) { NestedException = nested; }
        }
    internal enum Progress { NotStarted, Started, Finished }
    internal struct LanguageSupport { private long m_opaque; }
    internal static class ThisModule { }
    /// <summary>Runs the module's clean-up handlers when the application domain unloads.</summary>
    internal class ModuleUninitializer
        {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer ();
        internal void AddHandler (System.EventHandler handler)
            {
            System.AppDomain.CurrentDomain.DomainUnload += handler;
            System.AppDomain.CurrentDomain.ProcessExit += handler;
            }
        }
    }
namespace bc__rw
    {
    internal struct NativeReadWriteHandle { private long m_opaque; }
    }
