using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Diagnostics.CodeAnalysis;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{


/// <summary>
/// A collection of NamedGroups that are associated with a DgnProject.
/// </summary>
/// <product>v8.11 SS3 (4.13.1.377)</product>
public partial class NamedGroupCollection : IEnumerable<NamedGroup>, IDisposable
    {
    /// <summary>
    /// Native collection pointer; m_marshaller manages releasing the peer.
    /// </summary>
    private unsafe Bentley.DgnPlatform.NamedGroupCollection* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;

    /// <summary>
    /// Gets the DgnModelRef that contains the NamedGroups assocaited with this NamedGroupCollection.
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe DgnModelRef GetModelRef ()
        {
        return Convert.ModelRefToManaged (Module1.NamedGroupCollection_GetModelRef (m_native));
        }
    
    //<summary>
    //Get an IEnumerator that enumerates the NamedGroups associated with this NamedGroupCollection.
    //</summary>
    //<product>v8.11 SS3 (4.13.1.377)</product>
    public virtual System.Collections.IEnumerator RawGetEnumerator()
        {
        // Routes the non-generic enumerator to the generic GetEnumerator, so both return a
        // NamedGroupEnumerator.
        return GetEnumerator ();
        }

    /// <summary>
    /// Get an IEnumerator that enumerates the NamedGroups associated with this NamedGroupCollection.
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    // added for proper inheritance from IEnumerable<>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
        return this.RawGetEnumerator();
        }

    /// <summary>
    /// Get an IEnumerator that enumerates the NamedGroups associated with this NamedGroupCollection.
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public virtual unsafe IEnumerator<NamedGroup> GetEnumerator ()
        {
        // Each call builds an independent enumerator over the same native collection; callers
        // should dispose it.
        return new NamedGroupEnumerator (m_native);
        }

    /// <summary>
    /// Disposes this instance
    /// </summary>
    /// <param name="disposing"></param>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        if (disposing)
            Unmanaged_Dispose ();
        else
            {
            Unmanaged_Finalize ();
            }
        }
        
    /// <summary>
    /// Dispose the current NamedGroupCollection instance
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
    }    // class NamedGroupCollection
} // end of Bentley.DgnPlatformNET namespace
