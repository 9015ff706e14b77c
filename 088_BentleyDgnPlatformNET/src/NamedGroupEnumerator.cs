using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Diagnostics.CodeAnalysis;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{


/// <summary>
/// Enumerator for NamedGroupCollection
/// </summary>
/// <product>v8.11 SS3 (4.13.1.377)</product>
public partial class NamedGroupEnumerator : IEnumerator<NamedGroup>
    {
    /// <summary>
    /// Native collection whose peer reference is released through m_marshaller on finalization.
    /// </summary>
    private unsafe Bentley.DgnPlatform.NamedGroupCollection* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;
    private unsafe NamedGroupEnumeratorImpl* m_impl;

    /// <summary>
    /// Cached result of GetMember after each MoveNext; Current returns this field rather than
    /// calling native code.
    /// </summary>
    NamedGroup m_currentMember;

    void SetCurrentMember()
        {
        this.m_currentMember = GetMember();
        }


    [return:MarshalAs(UnmanagedType.U1)]
    public virtual bool MoveNext()
        {
        // Advances first, then caches the member even when the move fails, so Current reflects the
        // end state.
        bool retVal = MoveNextInternal();

        SetCurrentMember();

        return retVal;
        }

    /// <summary>
    /// Reset
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public virtual void Reset()
        {
        // Drops the cached member and the native iteration state; the next MoveNext starts over.
        m_currentMember = null;
        FreeImpl();
        }


    /// <summary>
    /// Explicit implementation of non-generic interface is required to make Current used here become generic Current<NamedGroup>()
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    object System.Collections.IEnumerator.Current 
        {
        get 
            {
            return this.m_currentMember; 
            }
        }


    /// <summary>
    /// 
    /// </summary>
    public virtual NamedGroup Current 
        {
        get 
            {
            return this.m_currentMember; 
            }
        }


    private unsafe void Unmanaged_Finalize()
        {
        // Frees the iteration state before releasing the collection peer it walks.
        FreeImpl();
        Module1.ReleaseMarshaller_ReleasePeer(m_marshaller, (IRefCounted*) m_native);
        }

    /// <summary>
    /// Disposes this instance
    /// </summary>
    /// <param name="disposing"></param>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        // On explicit dispose, Unmanaged_Dispose does the cleanup; the finalizer path frees the
        // impl and then releases the peer.
        if (disposing)
            Unmanaged_Dispose ();
        else
            {
            Unmanaged_Finalize ();
            }
        }


    /// <summary>
    /// Dispose the current NamedGroupEnumerator instance
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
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

    } // class NamedGroupEnumerator
} // end of Bentley.DgnPlatformNET namespace
