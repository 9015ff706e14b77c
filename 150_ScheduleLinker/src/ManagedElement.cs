/*
 * Holds raw pointers to an element's model reference and element reference, both copied from an
 * ElemHandle when the struct is built. The struct exposes them read-only and never frees them.
 */
using Bentley.Ustn;
using Bentley.Ustn.Element;
using Bentley.ECSystem.Repository;

/// <summary>
/// ManagedElement is a structure to encapsulate a read only element.
/// </summary>
internal unsafe struct ManagedElement
{
    unsafe public ManagedElement (Bentley.Ustn.Element.ElemHandle* element)
    {
        m_model = element->ModelRef;
        m_element = element->IElementRef;
    }

    unsafe public DgnModelRef* Model
    {
        get { return m_model; }
    }

    unsafe public Bentley.IElementRef* Element
    {
        get { return m_element; }
    }

    unsafe private Bentley.Ustn.DgnModelRef* m_model;
    unsafe private Bentley.IElementRef* m_element;
}
