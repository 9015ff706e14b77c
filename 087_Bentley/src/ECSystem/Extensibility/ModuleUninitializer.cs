/*
 * Keeps a process-wide stack of shutdown callbacks and runs them when the AppDomain unloads or the
 * process exits. AddHandler pushes a handler under a static lock. The single instance is created
 * by a static field initializer, and its constructor subscribes SingletonDomainUnload to both
 * events. Both adding and running handlers take the lock with Monitor.Enter(ref acquired) inside a
 * constrained region, so the finally block releases it only if it was actually taken.
 */
using System;

using System.Collections;
using Microsoft.Win32;

namespace Bentley.ECSystem.Extensibility
    {
    internal class ModuleUninitializer : Stack
        {
        #region "Class Variables"

        /// <summary>
        /// The one guard shared by AddHandler and SingletonDomainUnload, so a handler cannot be
        /// pushed while the stack is being walked.
        /// </summary>
        private static object @lock = new Object();
        /// <summary>
        /// Created once, when the type initializes, which is also when the unload and exit
        /// subscriptions are made.
        /// </summary>
        internal  static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        [System.Security.SecuritySafeCritical]
         internal void AddHandler(EventHandler handler)
            {
            Boolean acquired = false;
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
                {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(@lock, ref acquired);
                // Prepares the handler ahead of time, so it can run during unload without first
                // needing preparation.
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
                }

            finally
                {
                if (acquired)
                    {
                    System.Threading.Monitor.Exit(@lock);
                    }
                }
            }

        #endregion

        #region Constructors

        // Static constructor to prepare `Singleton' for AppDomain unloading
        [System.Security.SecurityCritical]
         static ModuleUninitializer()
            {
            }

        [System.Security.SecuritySafeCritical]
         private ModuleUninitializer()
            {
            EventHandler  singletonDomainUnloadDelegate = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += singletonDomainUnloadDelegate;
            AppDomain.CurrentDomain.ProcessExit  += singletonDomainUnloadDelegate;
            }

        #endregion
        /// <summary>
        /// Performs Singleton cleanup. This method is referenced by a delegate handler
        /// added to the static initialized Singleton instance.
        /// </summary>
        [System.Security.SecurityCritical]
        [System.Runtime.ConstrainedExecution.PrePrepareMethod]
        private  void SingletonDomainUnload(Object source, EventArgs arguments)
            {
            Boolean acquired = false;
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
                {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(@lock, ref acquired);
                // Enumerating a Stack runs the handlers last-in first-out, so if A is pushed and
                // then B, B runs before A.
                foreach (EventHandler shutdownDelegate in this)
                    {
                    // If a handler throws, the remaining handlers are skipped, and the finally
                    // block still releases the lock.
                    shutdownDelegate(source, arguments);
                    }
               }
            finally
                {
          		if (acquired)
                    {
                   	System.Threading.Monitor.Exit(@lock);
                    }
                }
            }
        }

    }
