/*
 * Keeps one process-wide stack of cleanup handlers and runs them when the current application
 * domain unloads or the process exits. The static constructor creates the single instance, whose
 * constructor hooks both events to SingletonDomainUnload. AddHandler pushes a handler and that
 * method later calls each one, both under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Bentley.ECObjects.Instance
    {
    internal class ModuleUninitializer : System.Collections.Stack
        {
        /// <summary>
        /// Shared by AddHandler and SingletonDomainUnload so a push cannot interleave with the
        /// unload pass.
        /// </summary>
        static object @lock = new object();
        internal static ModuleUninitializer _ModuleUninitializer;

        [System.Security.SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
            {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
                {
                RuntimeHelpers.PrepareConstrainedRegions();
                // Monitor.Enter sets lockTaken only once the lock is held, so the finally block
                // exits only a lock that was acquired.
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler ahead of time so it can be called inside the constrained
                // region during unload.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
                }
            finally
                {
                if (lockTaken)
                    Monitor.Exit(@lock);
                }
            }

        [System.Security.SecurityCritical]
        static ModuleUninitializer()
            {
            _ModuleUninitializer = new ModuleUninitializer();
            }

        [System.Security.SecuritySafeCritical]
        ModuleUninitializer()
            {
            // One delegate serves both events.
            EventHandler handler = new EventHandler(this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
            }

        [System.Runtime.ConstrainedExecution.PrePrepareMethod]
        [System.Security.SecurityCritical]
        void SingletonDomainUnload(object source, EventArgs arguments)
            {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
                {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // A Stack enumerates from the top, so handlers run newest first: if A then B were
                // added, B runs before A.
                foreach (EventHandler handler in this)
                    {
                    handler(source, arguments);
                    }
                }
            finally
                {
                if (lockTaken)
                    Monitor.Exit(@lock);
                }
            }

        }
    }
