/*
 * Enumerates Paragraph objects by driving a native enumerator that the m_impl pointer owns.
 * MoveNext clears the cached current paragraph and then advances the native enumerator; both
 * Current properties return through GetMember. Reset is not supported and throws. Disposing or
 * finalizing deletes the native enumerator and clears the pointer.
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
public partial class ParagraphIterator : IEnumerator<Paragraph>
{
    /// <summary>
    /// Native enumerator. It is deleted, and then set to null, on either dispose path.
    /// </summary>
    private unsafe ParagraphEnumeratorImpl* m_impl;
    private object m_container;
    /// <summary>
    /// Cached current paragraph. It is cleared on every MoveNext so that no Paragraph from an
    /// earlier position stays in this field.
    /// </summary>
    private Paragraph m_current;
    
    private unsafe void Unmanaged_Dispose()
        {
        // The size passed to delete must match the size the native enumerator was allocated with.
        Module1.delete (m_impl, 40ul);
        m_impl = null;
        }

    private unsafe void Unmanaged_Finalize()
        {
        Module1.delete (m_impl, 40ul);
        m_impl = null;
        }

    [return:MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool MoveNext()
        {
        // Clears the cache before advancing so the next read of Current reflects the new position.
        m_current = null;
        
        // A false result means the native enumerator has no more paragraphs.
        return Module1.ParagraphEnumeratorImpl_MoveNext (m_impl);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    public virtual void Reset ()
        {
        // Throws through ThrowingPolicy, so the exception thrown depends on that policy.
        throw ThrowingPolicy.Apply (new DgnPlatformNetException ("Reset not implemented"));
        }

    /// <summary>
    /// Explicit implementation of non-generic interface is required to make Current used here become generic Current<Paragraph>()
    /// </summary>
    /// <product>v10.09.00.10</product>
    object System.Collections.IEnumerator.Current
        {
        // Routes the non-generic Current through the same GetMember call as the typed property.
        get {return GetMember ();}
        }
    
    /// <summary>
    /// 
    /// </summary>
    public virtual Paragraph Current
        {
        get {return GetMember ();}
        }

    
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        // True comes from Dispose(); false is the finalizer path.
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
            // Skips finalization because the native enumerator has already been released.
            GC.SuppressFinalize (this);
            }
        catch
            {
            // A bare rethrow keeps the original stack trace.
            throw;
            }
        }
    }
    
} // Bentley.DgnPlatformNET namespace
