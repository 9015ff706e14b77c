using System;
using Bentley.ECSystem.Extensibility;

namespace Bentley.EC.PluginBuilder
  {
  /// <summary>
  /// ECStartupShutdownHandler is a convenience class for loading/unloading plugins using DgnPlatform.
  /// This class can be extended to automatically create and add an instance of a particular ECAwarePlugin derived class using
  /// the location of the derived assembly.
  /// </summary>
  public abstract class ECStartupShutdownHandler : IEventHookHandler, IRefreshOnExtensionRegistration, ILoadSharedInstanceOnStartup
    {
    /// <summary>
    /// Guards Startup so it runs once, whichever of the hook or extension registration comes first.
    /// </summary>
    private volatile bool m_initialized;

    /// <summary>
    /// Implemented in derived class. Called when an application has started up.
    /// </summary>
    protected abstract void Startup();

    public string[] ApplicationTypes
      {
      // Only events for this application are routed to EventCallback.
      get { return new string[] {ExtensionDirectoryEvent.APPLICATION}; }
      }

    public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
      {
      if (string.Equals (application, ExtensionDirectoryEvent.APPLICATION, StringComparison.Ordinal))
        {
        // Hook code 0 starts the plugin and 1 shuts it down; any other code returns false.
        if (hookCode == 0)
          {
          // Locking on this object is shared with OnExtensionRegistered so that Startup cannot run
          // twice at the same time.
          lock (this)
            {
            if (!m_initialized)
              {
              // The flag is set before Startup, so an exception from Startup is not retried on a
              // later event.
              m_initialized = true;
              Startup();
              }
            }
          return true;
          }
        if (hookCode == 1)
          {
          // Shutdown does not clear m_initialized, so a later startup event will not run Startup
          // again.
          Shutdown();
          return true;
          }
        }
      return false;
      }

    /// <summary>
    /// Implemented in derived class. Called when an application is shutting down.
    /// </summary>
    protected virtual void Shutdown()
      {
      }

    public void OnExtensionRegistered()
      {
      lock (this)
        {
        if (!m_initialized)
          {
          m_initialized = true; // when our shared instance is used for WindowStart, we've essentially already been initialized (just not via DgnPlatform).
          Startup();
          }
        }
      }

    public void OnLoaded()
      {
      // ILoadSharedInstanceOnStartup just loads the assembly and gives us a chance to register our events
      // (as opposed to waiting for the application to send init to set up our events.
      }
    }
  }
