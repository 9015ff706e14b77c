/*
 * Serves as an EC deserialization filter that accepts every schema but no class or property, while
 * tracking occurrences of the class held in a RemoveCallbackArg. Matching on schema and class
 * names decides whether the stored index is counted down or a removal is marked. Cleanup goes
 * through ReleaseResources from both Dispose and the finalizer.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.ECXAttributes;
using Bentley.Ustn;

using ElementReference = Bentley.IElementRef;
using XAttributeIterRef = Bentley.Ustn.Element.ElemHandle.XAttributeIter;

internal unsafe partial class InstanceRemoveFilter : 
    IECDeserializationFilter,
    IXAttributeTraverseFilter,
    IDisposable
{
    private ElementReference* m_elementRef;
    private int m_handlerMajorId;
    private int m_handlerMinorId;
    private uint m_xAttributeId;
    private RemoveCallbackArg m_removeCallbackArg;
    private bool m_disposed;

    public InstanceRemoveFilter(RemoveCallbackArg removeCallbackArg)
    {
        m_xAttributeId = uint.MaxValue;
#pragma warning disable 612,618
        m_removeCallbackArg = removeCallbackArg;
#pragma warning restore 612,618
        m_disposed = false;
    }

    #region IECDeserializationFilter Members

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual Boolean AcceptableSchema(IECSchema schema)
    {
        // Every schema passes, so each class name is still offered to AcceptableClass for
        // matching.
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual Boolean AcceptableClass(IECSchema schema, string className)
    {
        // A match needs both the schema name and the class name to equal those of the target
        // class.
        if (schema.Name.Equals(m_removeCallbackArg.m_class.Schema.Name) && className.Equals(m_removeCallbackArg.m_class.Name))
        {
#pragma warning disable 612,618
            RemoveCallbackArg arg = m_removeCallbackArg;
#pragma warning restore 612,618
            Int32 index = arg.m_index;

            // An index of zero or less sets m_removed on arg; otherwise the index drops by one, so
            // a starting index of 2 becomes 1 on the first match.
            if (0 >= index)
            {
                arg.m_removed = true;
            }
            else
            {
                arg.m_index = --index;
            }
        }

        // False is returned whether or not the class matched.
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual Boolean AcceptableProperty(IECNamedValueContainer container, string propertyName)
    {
        return false;
    }

    #endregion

    #region IDispose Members

    /// <summary>
    /// Performs final cleanup before reclamation by garbage collection.
    /// </summary>
    ~InstanceRemoveFilter()
    {
        Dispose(false);
    }

    private void Destroy()
    {
        ReleaseResources();
    }

    /// <summary>
    /// Frees all resources used by this instance.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        // The finalizer is suppressed so ReleaseResources is not reached again after an explicit
        // Dispose.
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]Boolean disposing)
    {
        // Both branches call ReleaseResources, so cleanup is the same for Dispose and the
        // finalizer.
        if (disposing)
        {
            ReleaseResources();
        }
        else
        {
            ReleaseResources();
        }
    }

    #endregion
}
