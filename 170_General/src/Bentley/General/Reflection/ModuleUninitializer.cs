/*
 * Keeps a process-wide stack of EventHandler callbacks and runs them when the current AppDomain
 * unloads or the process exits. The single static instance subscribes itself to both events in its
 * private constructor. AddHandler pushes under a shared lock, and the unload handler walks the
 * stack under the same lock.
 */
namespace Bentley.General.Reflection {
  using System;
  using System.Security.Permissions;
  using System.Collections;
  using System.Runtime.CompilerServices;
  using System.Threading;
  using System.Runtime.ConstrainedExecution;


  class ModuleUninitializer : Stack {
    static readonly object _lock = new object();
    internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();
    [System.Security.SecuritySafeCritical]
    internal void AddHandler(EventHandler handler) {
      bool lockTaken = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try {
        RuntimeHelpers.PrepareConstrainedRegions();
          Monitor.Enter(_lock, ref lockTaken);
        // Prepares the handler ahead of time so it can be called while the domain unloads.
        RuntimeHelpers.PrepareDelegate( handler);
        this.Push(handler);
      } finally {
        if (lockTaken) {
          Monitor.Exit(_lock);
        }
      }
    }

    [System.Security.SecuritySafeCritical]
    private ModuleUninitializer() {
      EventHandler handler = new EventHandler( SingletonDomainUnload);

      AppDomain.CurrentDomain.DomainUnload += handler;
      AppDomain.CurrentDomain.ProcessExit += handler;
    }

    [PrePrepareMethod]
    [System.Security.SecurityCritical]
    private void SingletonDomainUnload(Object source, EventArgs arguments) {
      bool lockTaken = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try {
        RuntimeHelpers.PrepareConstrainedRegions();
          Monitor.Enter(_lock, ref lockTaken);
        // A Stack enumerates from top to bottom, so the handler added most recently runs first.
        foreach (EventHandler handler in this) {
          handler( source, arguments);
        }
      } finally {
        if (lockTaken) {
          Monitor.Exit(_lock);
        }
      }
    }
  }
} // namespace Bentley.General.Reflection
