using System;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>
    /// Provides methods for editing the XAttribute data on an element.
    /// </summary>
    public interface IEditElementHandleXAttribute
        {
        /// <summary>
        /// Gets the XAttribute of the specified type from the element.
        /// </summary>
        /// <param name="element">Element to get attribute from</param>
        /// <param name="hId">xAttributeHandlerId tuple to identify attribute</param>
        /// <param name="id">A xAttributeId which identifies this instance of the XAttribute.</param>
        /// <param name="index">Index used to identify a specific instance of xAttributeId</param>
        /// <param name="dataSize">Size of the xAttribute in bytes</param>
        /// <param name="xAttributeHandle">
        /// On successful completion of the function, handle to the XAttribute.
        /// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames",
            MessageId = "int", Justification = "Mimics native MicroStation native triplet Id, Num and Seqno.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "id",
            Justification = "Mimics native MicroStation function argument names")]
        UInt32 TryGetXAttribute(Element element, XAttributeHandlerId hId, uint id, int index, Int32 dataSize, out XAttributeHandle xAttributeHandle);

        /// <summary>
        /// Looks for an XAttribute with the specified ID and creates it if the element does not have it.
        /// </summary>
        /// <param name="element">Element to get attribute from</param>
        /// <param name="hId">xAttributeHandlerId tuple to identify attribute</param>
        /// <param name="id">A xAttributeId which identifies this instance of the XAttribute.</param>
        /// <param name="index">Index used to identify a specific instance of xAttributeId</param>
        /// <param name="dataSize">Size of the xAttribute in bytes</param>
        /// <param name="xAttributeHandle">
        /// On successful completion of the function, handle to the XAttribute.
        /// </param>
        UInt32 FindOrCreateXAttribute(Element element, XAttributeHandlerId hId, uint id, int index, Int32 dataSize, out XAttributeHandle xAttributeHandle);
        }
    }
