/*
 * Walks text runs through a native enumerator held in m_impl and exposes them as IEnumerator<Run>.
 * MoveNext advances the native cursor, and Current builds the run for the current position through
 * GetMember on each read. Dispose and the finalizer both free the native enumerator, so the
 * iterator cannot be used afterwards.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Bentley.Exceptions;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{

/// <summary>
/// 
/// </summary>
/// <product>v10.09.00.10</product>
public partial class RunIterator : IEnumerator<Run>
{
    /// <summary>
    /// Native run enumerator that this iterator owns and frees on dispose or finalize.
    /// </summary>
    private unsafe RunEnumeratorImpl* m_impl;
    private object m_container;
    private Run m_current;
    
    private unsafe void Unmanaged_Dispose()
        {
        // The size goes to the native delete together with the pointer; nulling m_impl afterwards
        // leaves no dangling pointer.
        Module1.delete (m_impl, 104ul);
        m_impl = null;
        }

    private unsafe void Unmanaged_Finalize()
        {
        Module1.delete (m_impl, 104ul);
        m_impl = null;
        }

    [return:MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool MoveNext()
        {
        // Drops the run from the previous position before the native cursor advances.
        m_current = null;
        
        // Returns false when the native enumerator has run out of runs.
        return Module1.RunEnumeratorImpl_MoveNext (m_impl);
        }

    /// <summary>
    /// Explicit implementation of non-generic interface is required to make Current used here become generic Current<Run>()
    /// </summary>
    /// <product>v10.09.00.10</product>
    object System.Collections.IEnumerator.Current
        {
        // The non-generic Current shares GetMember with the typed Current.
        get {return GetMember ();}
        }
    
    /// <summary>
    /// 
    /// </summary>
    public virtual Run Current
        {
        get {return GetMember ();}
        }

    
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        if (disposing)
            {
            Unmanaged_Dispose ();
            }
        else
            {
            Unmanaged_Finalize ();
            }
        }
        
    public void Dispose ()
        {
        try
            {
            Dispose (true);
            // Frees the native enumerator now and stops the finalizer from freeing it a second
            // time.
            GC.SuppressFinalize (this);
            }
        catch
            {
            throw;
            }
        }
    }
    
} // Bentley.DgnPlatformNET namespace
