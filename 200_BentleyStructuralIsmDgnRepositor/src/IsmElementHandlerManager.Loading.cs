namespace Bentley.Structural.Ism.DgnRepository.Support
  {
  public partial class IsmElementHandlerManager
    {
    /// <summary>
    /// Registers the ISM element handlers with the host once a process. The host stand-in dispatches to no element
    /// handlers, so only the flag is kept.
    /// </summary>
    public static void LoadHandlers ()
      {
      if (s_handlersLoaded)
        return;
      s_handlersLoaded = true;
      }
    }
  }
