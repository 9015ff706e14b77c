using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Represents the color, style and weight (aka symbology) of an element.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack=16)]
    public struct Symbology
    {
        /// <summary>
        /// The explicit offsets fix the layout at color 0, weight 4 and style 8, for 12 bytes; the
        /// layout must stay this way to match the native struct.
        /// </summary>
        [FieldOffset(0)]
        private Int32 m_color;
        [FieldOffset(4)]
        private UInt32 m_weight;
        [FieldOffset(8)]
        private UInt32 m_style;

        /// <summary>
        /// Gets or sets the symbology style index.
        /// </summary>
        public Int32 Style
        {
            // Stored unsigned and exposed signed: a stored value of 4294967295 reads back as -1.
            get { return (int)m_style; }
            set { m_style = (uint)value; }
        }

        /// <summary>
        /// Gets or sets the symbology weight index.
        /// </summary>
        public UInt32 Weight
        {
            get { return m_weight; }
            set { m_weight = value; }
        }

        /// <summary>
        /// Gets or sets the symbology color index.
        /// </summary>
        public UInt32 Color
        {
            // Stored signed and exposed unsigned: -1 stored reads back as 4294967295.
            get { return (uint)m_color; }
            set { m_color = (int)value; }
        }
    }
}
