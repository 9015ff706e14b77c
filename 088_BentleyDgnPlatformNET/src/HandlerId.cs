/*
 * Handler identifiers pair a 16-bit major id with a 16-bit minor id. Subclasses only name the kind
 * of handler, and their parameterless constructors use 0 and 0.
 */
namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Identifies XAttribute and Element handlers.
    /// </summary>
    public class HandlerId
        {
        ushort m_majorId;
        ushort m_minorId;
        public HandlerId(ushort major, ushort minor)
            {
            m_majorId = major;
            m_minorId = minor;
            }
        /// <summary>
        /// Puts the major id in the high 16 bits and the minor id in the low 16. For example, major
        /// 1 and minor 2 give 0x00010002, which is 65538.
        /// </summary>
        public uint Id { get { return (uint)(m_majorId<<16 | m_minorId); } }
        public ushort MajorId { get { return m_majorId; } }
        public ushort MinorId { get { return m_minorId; } }
        public bool IsValid { get { return true; } }
        };

    /// <summary>
    /// Identifies element handlers.
    /// </summary>
    public class ElementHandlerId : HandlerId
        {
        public ElementHandlerId (ushort major, ushort minor)  : base(major,minor) { }
        /// <summary>
        /// With major 0 and minor 0, Id is 0.
        /// </summary>
        public ElementHandlerId() : base(0,0) { }
        };

    /// <summary>
    /// Identifies xattribute handlers.
    /// </summary>
    public class XAttributeHandlerId : HandlerId
        {
        public XAttributeHandlerId (ushort major, ushort minor)  : base(major,minor) { }
        public XAttributeHandlerId() : base(0,0) { }
        }
    }
