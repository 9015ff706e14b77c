// Stands in for the CAD host's internal managed wrappers that Bentley.ECXAttributes (103) takes and hands out:
// a model reference and an element, each around the host's native pointer (Bentley.Ustn's DgnModelRef* and
// IElementRef*, as IntPtr).
using System;

namespace Bentley.Internal.MicroStation
    {
    /// <summary>A model of an open design file, around its native model ref.</summary>
    public partial class ModelReference
        {
        private readonly IntPtr m_dgnModelRef;

        public ModelReference (IntPtr dgnModelRef) { m_dgnModelRef = dgnModelRef; }

        public IntPtr DgnModelRefPtr { get { return m_dgnModelRef; } }
        }
    }

namespace Bentley.Internal.MicroStation.Elements
    {
    /// <summary>An element of a model, around its native element ref and the model ref it was found through.</summary>
    public partial class Element
        {
        private readonly IntPtr m_elementRef;
        private readonly IntPtr m_modelRef;

        public Element (IntPtr elementRef, IntPtr modelRef)
            {
            m_elementRef = elementRef;
            m_modelRef = modelRef;
            }

        public IntPtr ElementRef { get { return m_elementRef; } }
        public IntPtr ModelRef { get { return m_modelRef; } }
        }
    }
