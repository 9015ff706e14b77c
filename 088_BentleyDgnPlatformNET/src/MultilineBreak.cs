using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Diagnostics.CodeAnalysis;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// 
/// </summary>
/// <product>Framework SS5</product>
public partial class MultilineBreak : IDisposable
    {
    /// <summary>
    /// Native break pointer; InsertBreak reads it through GetNativeP.
    /// </summary>
    private unsafe Bentley.DgnPlatform.MultilineBreak* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;

    /// <summary>
    /// 
    /// </summary>
    /// <product>Framework SS5</product>
    public unsafe Bentley.DgnPlatform.MultilineBreak* GetNativeP()
        {
        return m_native;
        }


    /// <summary>
    /// Disposes this instance
    /// </summary>
    /// <param name="disposing"></param>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        // Unmanaged_Dispose runs on explicit dispose and Unmanaged_Finalize on finalization.
        if (disposing)
            Unmanaged_Dispose ();
        else
            {
            Unmanaged_Finalize ();
            }
        }
        
    /// <summary>
    /// Dispose the current MultilineBreak instance
    /// </summary>
    /// <product>Framework SS5</product>
    public void Dispose ()
        {
        try
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }
        catch
            {
            throw;
            }
        }
    }
} // end of Bentley.DgnPlatformNET namespace
