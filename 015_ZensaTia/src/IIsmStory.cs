using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM view of a building story, holding its grids, reference elevation and the members on it.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("5774A676-3832-4F22-8A0A-AC29521DBD96")]
    public interface IIsmStory : IIsmObject
    {
        /// <summary>
        /// Gets all the grids that lie within this story.
        /// </summary>
        IList_IIsmGrid_ Grids { get; set; }

        /// <summary>
        /// Gets the reference elevation of the story.
        /// </summary>
        INullableDouble ReferenceElevation { get; }

        /// <summary>
        /// Gets the list of surface members on this story.
        /// </summary>
        IList_IIsmMember_ MembersOn { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmStory GetInterface();

        /// <summary>
        /// Sets ShadowId from a shadow object that matches by name, and returns whether one was
        /// found.
        /// </summary>
        bool CopyShadowIdByName();

        /// <summary>
        /// Adds a grid to this story and returns whether it was added.
        /// </summary>
        bool AddGrid(IIsmGrid grid);

        /// <summary>
        /// Removes a grid from this story and returns whether it was removed.
        /// </summary>
        bool RemoveGrid(IIsmGrid grid);

        /// <summary>
        /// Assigns this story to the substructure. The flags choose whether its grids and the
        /// members on it are assigned too.
        /// </summary>
        void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeGrids, bool includeMembersOn);

        #endregion Methods
    }
}
