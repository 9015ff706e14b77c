// Stands in for the element handle members and the handler id the schedule linker add-in (150) uses: an element's
// model ref and element ref, and an XAttribute handler id given as one value (major in the high 16 bits).
namespace Bentley.Ustn.Element
    {
    public unsafe partial struct ElemHandle
        {
        public DgnModelRef* ModelRef { get { return modelRef; } }
        public Bentley.IElementRef* IElementRef { get { return elementRef; } }
        }

    public partial struct XAttributeHandlerId
        {
        public XAttributeHandlerId (int id) : this (id >> 16, id & 0xFFFF) { }
        }
    }
