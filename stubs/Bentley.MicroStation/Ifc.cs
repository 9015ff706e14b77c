// Stands in for the element id of the CAD host's internal managed element wrapper, as Bentley.IfcIO (172) reads it
// when it maps an EC instance to the element that carries it.
using System;

namespace Bentley.Internal.MicroStation.Elements
    {
    public partial class Element
        {
        private readonly ulong m_elementId;

        /// <summary>An element whose id is known when it is wrapped (such as one just added to a model).</summary>
        public Element (IntPtr elementRef, IntPtr modelRef, ulong elementId) : this (elementRef, modelRef)
            {
            m_elementId = elementId;
            }

        /// <summary>The element's id in its file; 0 when it was wrapped without one.</summary>
        public ulong ElementID { get { return m_elementId; } }
        }
    }
