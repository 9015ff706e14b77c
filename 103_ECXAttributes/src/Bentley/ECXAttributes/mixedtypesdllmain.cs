using System;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.Interop.MicroStationDGN;

namespace Bentley.ECXAttributes
{
internal class MixedDllInitializer
    {
    /*=================================================================================**//**
    * This class is used to run initializers and terminator for the C runtime startup/shutdown.
    +===============+==============+==============+==============+==============+======*/
    private MixedDllInitializer() { }
    /*---------------------------------------------------------------------------------**//**
    * The initializers in the C runtime startup are run the first time one of our mixed C++/CLI
    * assemblies are loaded. Calling this method runs the initializers for all other mixed 
    * C++/CLI assemblies that happen to be loaded at the time. Subsequent assemblies that are
    * loaded run their own initializers.
    * @remarks It is OK to call this function multiple times.
    +---------------+---------------+---------------+---------------+---------------+------*/
    public static Int32 Initialize()
        {
        Int32   status = 1;
        try 
            {
            // The native status is returned unchanged; 1 is seen only if this call fails, and then
            // the exception is rethrown instead.
            status = NativeMethods.__crt_dll_initialize ();
            }
        catch (System.Exception e)
            {
            System.Console.WriteLine (e.Message);
            // The message is written out, then the original exception is rethrown with its stack
            // trace intact, so the caller still sees the failure.
            throw;
            }
        return  status;
        }
    /*---------------------------------------------------------------------------------**//**
    * Terminates C runtime startup/shutdown.
    * @remarks It is OK to call this function multiple times.
    +---------------+---------------+---------------+---------------+---------------+------*/
    /// <summary>
    /// Terminates the C runtime.
    /// </summary>
    public static Int32 Terminate()
        {
        Int32 status = 1;
        try
            {
            // Terminate runs the same pattern as Initialize, returning the native status or
            // rethrowing.
            status = NativeMethods.__crt_dll_terminate ();
            }
        catch (System.Exception e)
            {
            System.Console.WriteLine (e.Message);
            throw;
            }
        return status;
        }
 
    } // MixedDllInitializer

// ============================================================================
//  Marshaler Class
//
//  This class defines custom marshalers
// ============================================================================
public class Marshaler
    {
    /// <summary>
    /// Native scan routines take the callback as a field of this struct, so it crosses into native
    /// code as a raw function pointer. The delegate instance must stay referenced on the managed
    /// side while native code may still call it, or it can be collected.
    /// </summary>
    public unsafe struct MdlScanElemRefDelegateUnsafeMarshalHelper
        {
        /// <summary>
        /// FunctionPtr makes the marshaler pass the delegate as an unmanaged function pointer
        /// rather than as a managed object.
        /// </summary>
        [MarshalAs (UnmanagedType.FunctionPtr)]
        public MdlScanElemRefDelegateUnsafe m_delegate;
        } // MdlScanElemRefDelegateUnsafeMarshalHelper
    } // Marshaler (class)

} // Bentley.ECXAttributes
