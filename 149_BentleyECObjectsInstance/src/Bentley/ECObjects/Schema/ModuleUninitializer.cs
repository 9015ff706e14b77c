/*
 * Keeps a process-wide stack of EventHandler callbacks and runs them when the current AppDomain
 * unloads or the process exits. The static constructor creates the lock before the single
 * instance, whose constructor subscribes SingletonDomainUnload to both events. AddHandler prepares
 * a handler with PrepareDelegate and pushes it under the lock. SingletonDomainUnload takes the
 * same lock and invokes each handler with the event's sender and arguments; Stack enumeration runs
 * the most recently added handler first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace Bentley.ECObjects.Schema
    {
    internal class ModuleUninitializer : Stack
        {
        [SecurityCritical]
        static ModuleUninitializer ()
            {
            s_lock                          = new object ();
            _ModuleUninitializer            = new ModuleUninitializer ();
            }

        [SecuritySafeCritical]
        private ModuleUninitializer ()
            {
            EventHandler singletonDomainUnload  = SingletonDomainUnload;
            AppDomain.CurrentDomain.DomainUnload        += singletonDomainUnload;
            AppDomain.CurrentDomain.ProcessExit         += singletonDomainUnload;
            }

        [SecuritySafeCritical]
        internal void AddHandler (EventHandler handler)
            {
            bool lockTaken  = false;

            RuntimeHelpers.PrepareConstrainedRegions ();
            try
                {
                RuntimeHelpers.PrepareConstrainedRegions ();
                // Monitor.Enter with lockTaken lets the finally block release the lock only if it
                // was actually acquired.
                Monitor.Enter (s_lock, ref lockTaken);

                RuntimeHelpers.PrepareDelegate (handler);

                Push (handler);
                }
            finally
                {
                if (lockTaken)
                    Monitor.Exit (s_lock);
                }
            }

        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload (object source, EventArgs arguments)
            {
            bool lockTaken  = false;

            RuntimeHelpers.PrepareConstrainedRegions ();
            try
                {
                RuntimeHelpers.PrepareConstrainedRegions ();
                Monitor.Enter (s_lock, ref lockTaken);

                foreach (EventHandler handler in this)
                    handler (source, arguments);
                }
            finally
                {
                if (lockTaken)
                    Monitor.Exit (s_lock);
                }
            }

        #region Private Member Variables

        private static object s_lock;
        /// <summary>
        /// The single instance through which AddHandler is reached.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer;

        #endregion Private Member Variables
        }
    }
