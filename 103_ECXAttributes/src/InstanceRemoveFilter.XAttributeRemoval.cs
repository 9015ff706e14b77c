using System;
using Bentley.Ustn;
using Bentley.Ustn.Element;

using ElementReference = Bentley.IElementRef;
using XAttributeIterRef = Bentley.Ustn.Element.ElemHandle.XAttributeIter;

internal unsafe partial class InstanceRemoveFilter
    {
    /// <summary>
    /// Remembers the XAttribute whose instance is read next; once a match has been marked removed, no further
    /// XAttribute is read, so the remembered one is the one to remove.
    /// </summary>
    public virtual bool AcceptableXAttribute (ElementReference* elementRef, XAttributeIterRef* xAttribute)
        {
        if (m_removeCallbackArg.m_removed)
            return false;
        XAttributeHandle* handle = UstnNativeModule.GetXAttributeHandle (xAttribute);
        if (null == handle)
            return false;
        XAttributeHandlerId handlerId = UstnNativeModule.xAttr_getHandlerId (handle);
        m_elementRef = elementRef;
        m_handlerMajorId = handlerId.major;
        m_handlerMinorId = handlerId.minor;
        m_xAttributeId = UstnNativeModule.xAttr_getId (handle);
        return true;
        }

    /// <summary>Removes the XAttribute of the instance marked removed, once the traversal is over.</summary>
    private void ReleaseResources ()
        {
        if (m_disposed)
            return;
        m_disposed = true;
        if (!m_removeCallbackArg.m_removed || null == m_elementRef)
            return;
        XAttributeHandle* handle = UstnNativeModule.xAttr_find (m_elementRef, new XAttributeHandlerId (m_handlerMajorId, m_handlerMinorId), m_xAttributeId);
        // A match that could not be deleted (a read-only file) does not count as removed.
        if (null == handle || 0 != UstnNativeModule.DeleteXAttribute (UstnNativeModule.GetCurrentTransaction (), handle))
            m_removeCallbackArg.m_removed = false;
        }
    }
