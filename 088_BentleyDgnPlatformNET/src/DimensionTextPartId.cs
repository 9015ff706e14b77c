using Bentley.GeometryNET;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// A DimensionTextPartId identifies a text part in a dimension element. It extends TextPartId with a specific set of PartType and PartSubType values.
    /// <para>When the part type in a DimensionTextPartId is TextPartType::PrimaryText, then the segment ID and/or the PartSubType identifies the specific symbol part.</para>
    /// <para>When the part type in a DimensionTextPartId is TextPartType::DeepStack, then the segment ID identifies the specific symbol stack part and the PartSubType identifies the specific symbol that was used to create it.</para>
    /// </summary>
    public class DimensionTextPartId : TextPartId
        {
        /// <summary>
        /// Returns the base class's native pointer, reinterpreted as a dimension part id; this is
        /// valid only because the constructor always stores a DimensionTextPartId pointer.
        /// </summary>
        internal unsafe DgnPlatform.DimensionTextPartId* GetNativeDimensionTextPartIdP()
            {
            return (DgnPlatform.DimensionTextPartId*)this.m_native;
            }

        /// <summary>
        /// The container is passed to the base class along with the peer, so the id cannot outlive
        /// the object that owns the native part.
        /// </summary>
        internal unsafe DimensionTextPartId(DgnPlatform.DimensionTextPartId* peer, object container)
            : base((DgnPlatform.ITextPartId*)peer, container)
            {}

        /// <summary>
        /// Gets the segment ID that this part belongs to.
        /// </summary>
        public unsafe uint PartSegment { get { return DgnPlatform.DimensionTextPartId.GetPartSegment((DgnPlatform.DimensionTextPartId*)m_native); } }

        /// <summary>
        /// Gets the specific type of part this id identifies.
        /// </summary>
        public unsafe DimensionTextPartType PartType { get { return (DimensionTextPartType)DgnPlatform.DimensionTextPartId.GetPartType((DgnPlatform.DimensionTextPartId*)m_native); } }

        /// <summary>
        /// Gets the specific sub-type of part this id identifies.
        /// </summary>
        public unsafe DimensionTextPartSubType PartSubType { get { return (DimensionTextPartSubType)DgnPlatform.DimensionTextPartId.GetPartSubType((DgnPlatform.DimensionTextPartId*)m_native); } }
        }
    }
