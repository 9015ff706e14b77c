/*
 * Wraps a native paragraph range built either from two carets or from a whole TextBlock. Each
 * constructor allocates raw native memory, constructs the range in it, and frees the block if
 * construction throws. GetStartCaret and GetEndCaret convert native carets into managed Carets and
 * pass this object as their owner. Dispose destroys the native range once and clears the pointer;
 * the finalizer path only destroys it.
 */
using StatusHandler = Bentley.GeometryNET.StatusHandler;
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
/// <product>v10.09.00.10</product>
public class ParagraphRange : IDisposable
    {
    private unsafe Bentley.DgnPlatform.ParagraphRange* m_native;
    /// <summary>
    /// Holds the caret or TextBlock the range was built from, so that source stays reachable as
    /// long as this object is.
    /// </summary>
    private object m_container;

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    public unsafe ParagraphRange (Caret begin, Caret end)
        {
        // Both carets are checked for null before any native memory is allocated, so a null
        // argument leaks nothing.
        StatusHandler.VerifyNotNull(begin, "begin");
        StatusHandler.VerifyNotNull(end, "end");
        m_container = begin;
        Bentley.DgnPlatform.ParagraphRange* allocated = (Bentley.DgnPlatform.ParagraphRange*) Module1.@new(16ul);
        // Tracks whether construction finished. If the native constructor throws, this stays false
        // and the finally block frees the raw allocation. If allocation returns null, m_native
        // becomes null and nothing is freed.
        bool constructed = false;
        try
            {
            // Both native caret pointers are taken before the call. The false argument is passed
            // the same way for begin and end.
            m_native = (allocated != null) ? Module1.ParagraphRange_constructors_2 (allocated, Caret.GetNativeCaretP(begin, false), Caret.GetNativeCaretP(end, false)) : null;
            constructed = true;
            }
        finally
            {
            if (!constructed)
                Module1.delete (allocated, 16ul);
            }
        // Keeps begin and end alive until after the native constructor has used their pointers.
        System.GC.KeepAlive (begin);
        System.GC.KeepAlive (end);
        }

    //<summary>
    //</summary>
    //<product>v10.09.00.10</product>
    public unsafe ParagraphRange (TextBlock value)
        {
        StatusHandler.VerifyNotNull(value, "value");
        // Stores the TextBlock so the text that the native range refers to stays reachable.
        m_container = value;
        Bentley.DgnPlatform.ParagraphRange* allocated = (Bentley.DgnPlatform.ParagraphRange*) Module1.@new(16ul);
        bool constructed = false;
        try
            {
            // Builds the range over the whole TextBlock and follows the same allocate, construct
            // and free-on-failure steps as the caret constructor.
            m_native = (allocated != null) ? Module1.ParagraphRange_constructors_1 (allocated, TextBlock.GetNativeTextBlockP(value, false)) : null;
            constructed = true;
            }
        finally
            {
            if (!constructed)
                Module1.delete (allocated, 16ul);
            }
        }

    
    private unsafe void Unmanaged_Dispose ()
        {
        // Destroy runs only for a non-null pointer; m_native is cleared afterwards, so a repeated
        // dispose does nothing.
        Bentley.DgnPlatform.ParagraphRange* you = m_native;
        if (you != null)
        {
            m_native = null;
            Module1.ParagraphRange_destroy (you, 1u);
        }
        }
    
    private unsafe void Unmanaged_Finalize ()
        {
        // Destroys the native range on the finalizer path when it is still set.
        Bentley.DgnPlatform.ParagraphRange* you = m_native;
        if (you != null)
        {
            Module1.ParagraphRange_destroy (you, 1u);
        }
        }
    
    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    public unsafe Caret GetStartCaret ()
        {
        // Passing this as the owner ties the returned Caret to this range.
        return Convert.CaretToManaged (Module1.ParagraphRange_GetStartCaret (m_native), this);
        }
    
    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    public unsafe Caret GetEndCaret ()
        {
        // Works like GetStartCaret but returns the native end caret.
        return Convert.CaretToManaged (Module1.ParagraphRange_GetEndCaret (m_native), this);
        }
    
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        // True comes from Dispose(), which clears m_native; false is the finalizer path.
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
            // Finalization is suppressed only after Dispose(true) returns. If disposal throws, the
            // finalizer can still run later.
            GC.SuppressFinalize (this);
            }
        catch
            {
            throw;
            }
        }
    }   // class ParagraphRange
    
} // Bentley.DgnPlatformNET namespace
