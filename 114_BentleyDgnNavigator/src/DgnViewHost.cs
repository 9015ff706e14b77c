using System;
using System.Windows.Forms;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Elements;
using Bentley.EC.Controls;


namespace Bentley.DgnNavigator
    {  
public partial class DgnViewHost : Bentley.DgnPlatformNET.Host, IDisposable
{    
    /// <summary>
    /// Raw pointer to the unmanaged host object; it is set in the constructor and every status-bar
    /// call passes it straight to native code.
    /// </summary>
    private unsafe DgnECPluginViewHost*     m_host;

/// <summary>
/// _RegisterStatusBar
/// <param name="control"></param>
/// Registers the DgnPlatform Status Bar.
/// </summary>
	public unsafe void         RegisterStatusBar (Bentley.EC.Controls.IMessageControl control)
		{
        // Hands the managed message control to the unmanaged host, which then routes platform
        // status messages to it until UnregisterStatusBar is called.
        mdlDgnHostOverrides_registerStatusBar (m_host, control);
		}

/// <summary>
/// _UnregisterStatusBar
/// Unregisters the DgnPlatform Status Bar.
/// </summary>
	public unsafe void         UnregisterStatusBar ()
		{
        mdlDgnHostOverrides_unregisterStatusBar (m_host);
		}
  
    /// <summary>
    /// C# Class that maps to an Unmanaged C++ DgnHost code</summary>
    public unsafe DgnViewHost ()
        {
        // The host is built in two steps: first the overrides object is allocated, then the
        // platform host is created from it, and the pointer returned by the second call replaces
        // the first.
        m_host = (DgnECPluginViewHost*)MdlDgnHostOverrides_newDgnHostOverrides (656);
        m_host = (DgnECPluginViewHost*)     MdlDgnHostOverrides_createDgnPlatLibHost (m_host);
        }
        /// <returns>
        /// pointer to an unmanaged C++ DgnHost</returns>
        public virtual unsafe Bentley.DgnPlatform.DgnPlatformLib.Host*     DgnHostR { get { return (Bentley.DgnPlatform.DgnPlatformLib.Host*) m_host; } }

        /// <summary>
        /// Both paths end in Dispose_finalizing, so unmanaged cleanup runs whether this is called
        /// from Dispose or from a finalizer.
        /// </summary>
        protected virtual void                  Dispose (bool             disposing)
    {
    if (disposing)
        Dispose_disposing ();
    else
        Dispose_finalizing ();
    }
    private void                            Dispose_disposing ()
        {
        Dispose_finalizing ();
        }
    /// <summary>
    /// Dispose of the unmanaged resources</summary>
    public void      Dispose ()
        {
        Dispose (true);
        // Cleanup has already run, so the finalizer is suppressed to keep it from running a second
        // time.
        GC.SuppressFinalize (this);
        }

        }
}
