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
public class RunRange : IDisposable
    {
    /// <summary>
    /// Native run range of 16 bytes; GetNativeP exposes it without transferring ownership.
    /// </summary>
    private unsafe Bentley.DgnPlatform.RunRange* m_native;
    private object m_container;

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    public unsafe Bentley.DgnPlatform.RunRange* GetNativeP()
        {
        return m_native;
        }


    /// <summary>
    /// Creation of a RunRange
    /// </summary>
    /// <param name="begin">
    /// Beginning of range
    /// </param>
    /// <param name="end">
    /// End of range
    /// </param>
    /// <product>v10.09.00.10</product>
    internal unsafe RunRange (Caret begin, Caret end)
        {
        StatusHandler.VerifyNotNull(begin, "begin");
        StatusHandler.VerifyNotNull(end, "end");
        // Keeps the begin caret referenced so the data it points into stays reachable while this
        // range lives.
        m_container = begin;
        Bentley.DgnPlatform.RunRange* allocated = (Bentley.DgnPlatform.RunRange*) Module1.@new(16ul);
        // Guards the raw allocation: if the native constructor throws, the finally block deletes
        // the 16 bytes.
        bool constructed = false;
        try
            {
            // A null allocation leaves m_native null, and later destroy calls skip it.
            m_native = (allocated != null) ? Module1.RunRange_constructors_2 (allocated, Caret.GetNativeCaretP(begin, false), Caret.GetNativeCaretP(end, false)) : null;
            constructed = true;
            }
        finally
            {
            if (!constructed)
                Module1.delete (allocated, 16ul);
            }
        // Stops the GC from collecting the carets before the native constructor has used their
        // pointers.
        System.GC.KeepAlive (begin);
        System.GC.KeepAlive (end);
        }

    /// <summary>
    /// Creates a RunRange object from a TextBlock
    /// </summary>
    /// <param name="value">
    /// The TextBlock from which to create a RunRange
    /// </param>
    /// <product>v10.09.00.10</product>
    internal unsafe RunRange (TextBlock value)
        {
        StatusHandler.VerifyNotNull(value, "value");
        // Retains the TextBlock because the native range refers into it.
        m_container = value;
        Bentley.DgnPlatform.RunRange* allocated = (Bentley.DgnPlatform.RunRange*) Module1.@new(16ul);
        bool constructed = false;
        try
            {
            // Null from the allocator gives a null m_native and no constructor call.
            m_native = (allocated != null) ? Module1.RunRange_constructors_1 (allocated, TextBlock.GetNativeTextBlockP(value, false)) : null;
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
        // Destroys only a non-null pointer; the field is reset afterwards, so a repeated dispose
        // does nothing.
        Bentley.DgnPlatform.RunRange* you = m_native;
        if (you != null)
        {
            m_native = null;
            Module1.RunRange_destroy (you, 1u);
        }
        }
    
    private unsafe void Unmanaged_Finalize ()
        {
        Bentley.DgnPlatform.RunRange* you = m_native;
        if (you != null)
        {
            Module1.RunRange_destroy (you, 1u);
        }
        }
    
    
    
    /// <summary>
    /// Returns the Caret at the start of this range
    /// </summary>
    /// <product>v10.09.00.10</product>
    public unsafe Caret GetStartCaret ()
        {
        // This range is passed as the container, so the caret keeps the range alive.
        return Convert.CaretToManaged (Module1.RunRange_GetStartCaret (m_native), this);
        }
    
    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    public unsafe Caret GetEndCaret ()
        {
        return Convert.CaretToManaged (Module1.RunRange_GetEndCaret (m_native), this);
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
            GC.SuppressFinalize (this);
            }
        catch
            {
            throw;
            }
        }
    }   // class RunRange  
    
} // Bentley.DgnPlatformNET namespace
