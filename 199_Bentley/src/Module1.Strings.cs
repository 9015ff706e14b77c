using System;
using System.Runtime.InteropServices;

// Module1's string helpers, moved out of Module1.cs so they build while that file is left out.
internal partial class Module1
{
    internal static unsafe char* NativeStringBuffer;

    /// <summary>
    /// A null pointer maps to a null string rather than an empty one, so callers can tell "no
    /// value" from "empty value".
    /// </summary>
    internal static unsafe string ReadNativeString(char* pi_string)
    {
        if (pi_string == null)
        {
            return null;
        }
        return Marshal.PtrToStringUni((IntPtr)pi_string);
    }

    /// <summary>
    /// Publishes a managed string to the native side through a single shared unmanaged buffer. Each
    /// call frees the buffer handed out by the previous call, so a pointer returned earlier is
    /// invalid as soon as this runs again; native code must copy the text before the next call.
    /// </summary>
    internal static unsafe void SetNativeString(string value, char** target)
    {
        // Freed first on every path, including the null path, so at most one buffer is ever held
        // and a null value also releases the last published string.
        if (NativeStringBuffer != null)
        {
            Marshal.FreeHGlobal((IntPtr)NativeStringBuffer);
            NativeStringBuffer = null;
        }

        // A null value clears the target instead of publishing an empty string; the pointer
        // already in the target is released with FreeMemory, not FreeHGlobal.
        if (value == null)
        {
            char* current = *target;
            if (current != null)
            {
                FreeMemory(current);
                *target = null;
            }
        }
        else
        {
            // StringToHGlobalUni yields a UTF-16, null-terminated copy, which matches the char*
            // the native side reads. The buffer stays owned here, so the native side must not free
            // it.
            NativeStringBuffer = (char*)Marshal.StringToHGlobalUni(value);
            *target = NativeStringBuffer;
        }
    }
}
