using System.Collections.Generic;

namespace Bentley.DgnPlatformNET.FileIO
    {
    /// <summary>
    /// Represents the DgnAttachments that reference a certain model.
    /// </summary>
    /// <group>Dgn DataBase</group>
    /// <seealso cref="Bentley.DgnPlatformNET.DgnAttachment"/>
    [System.Reflection.DefaultMemberAttribute("Item")]
    public class ReferencedByCollection : System.Collections.ObjectModel.ReadOnlyCollection<DgnAttachment>
        {
        /// <summary>
        /// Wraps the given list without copying it, so the caller's later changes to it are visible
        /// here.
        /// </summary>
        internal ReferencedByCollection (IList<DgnAttachment> attachments) : base (attachments) { }
        }
    }
