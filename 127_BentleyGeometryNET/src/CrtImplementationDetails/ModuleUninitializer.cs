/*
 * Keeps one shared stack of cleanup handlers and runs them when the application domain unloads or
 * the process exits. The static constructor creates the single instance, and that instance's
 * constructor subscribes to both events. AddHandler pushes handlers, and adding and running both
 * happen under the same lock.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Collections;

namespace CrtImplementationDetails
{
    /// <summary>
    /// Adds event-handling methods to clean up unmanaged state when Domains
    /// are unloaded or the process exits.
    /// </summary>
    class ModuleUninitializer : Stack
    {
        private static object _lock = new object();

        [SecurityCritical]
        static ModuleUninitializer()
        {
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = SingletonDomainUnload;

            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical, PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            lock (_lock)
            {
                // Enumerating a Stack yields the most recently pushed item first, so handlers run
                // in reverse order of registration.
                foreach (EventHandler each in this)
                {
                    each(source, arguments);
                }
            }
        }

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            lock (_lock)
            {
                // Prepares the delegate in advance so it is ready to run later during unload.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
        }

        internal static ModuleUninitializer _ModuleUninitializer;
    }

}
