using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Member that represents spanning members as supports; the link mirrors RepresentedBySupports
    /// on the spanning member.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("39D926C2-20C2-4EF2-934C-2CF3D9ECC042")]
    public interface IIsmSupportMember : IIsmMember
    {
        /// <summary>
        /// Gets or sets the members this support is representing.
        /// </summary>
        IList_IIsmSpanningMember_ RepresentedMembers { get; set; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSupportMember GetInterface();

        /// <summary>
        /// Adds an relation to a spanning member to the RepresentedMembers property.
        /// </summary>
        /// <param name='member'>
        /// The spanning member to add to the RepresentedMembers property.
        /// </param>
        bool AddRepresentedMember(IIsmSpanningMember member);

        /// <summary>
        /// Removes an relation to a spanning member from the RepresentedMembers property.
        /// </summary>
        /// <param name='member'>
        /// The spanning member to remove from the RepresentedMembers property.
        /// </param>
        bool RemoveRepresentedMember(IIsmSpanningMember member);

        #endregion Methods
    }
}
