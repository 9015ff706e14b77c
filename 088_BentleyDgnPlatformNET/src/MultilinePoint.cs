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
public partial class MultilinePoint : IDisposable
    {
    /// <summary>
    /// Native multiline point; its release goes through m_marshaller.
    /// </summary>
    private unsafe Bentley.DgnPlatform.MultilinePoint* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;

    /// <summary>
    /// 
    /// </summary>
    /// <product>Framework SS5</product>
    public unsafe Bentley.DgnPlatform.MultilinePoint* GetNativeP()
        {
        return m_native;
        }


    /// <summary>
    /// 
    /// </summary>
    /// <product>Framework SS5</product>
    public unsafe bool IsAssociative
        {
        // The native bool result is marshalled as a single byte.
        [return:MarshalAs(UnmanagedType.U1)]
        get { return Module1.MultilinePoint_IsAssociative (m_native); }
        }

    /// <summary>
    /// Disposes this instance
    /// </summary>
    /// <param name="disposing"></param>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        // Unmanaged_Dispose handles explicit dispose and Unmanaged_Finalize handles finalization.
        if (disposing)
            Unmanaged_Dispose ();
        else
            {
            Unmanaged_Finalize ();
            }
        }
        
    /// <summary>
    /// Dispose the current MultilinePoint instance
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
