namespace Bentley.EC.Controls {
    using System.Collections.Generic;
    using System.Drawing;
    using Bentley.EC.AbstractUI;
    using Bentley.ECSystem.Session;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Instance;
    using Bentley.EC.Presentation;

    /// <summary>
    /// A method of rendering a CustomCriterion in a QueryControl and customizing the behavior of the QueryControl based
    /// on the user's interaction with that CustomCriterion
    /// </summary>
    public interface ICustomCriterionRenderer {
        #region Properties

        /// <summary>
        /// Name names the renderer, while CriterionName names the criterion it handles.
        /// </summary>
        string Name { get; }

        string CriterionName { get; }

        string Label { get; }
        
        string Description { get; }

        Image Image { get; }

        #endregion

        #region Methods

        // Most of these methods are the same semantically as ISearchRenderers, so see that interface for more information on
        // the specifics

        bool CanDisplay(IEnumerable<IECClass> classes);

        /// <summary>
        /// Called when the query class changes, so the renderer can update its UI state.
        /// </summary>
        void OnClassChanged(QueryControl parent);

        void OnEditCriterion(QueryControl parent, ICustomCriterion customCriterion);

        /// <summary>
        /// Builds the criterion that will be added to the query.
        /// </summary>
        ICustomCriterion OnAddCriterion();

        /// <summary>
        /// Returns true if the edit can be accepted.
        /// </summary>
        bool OnAccept();

        void OnCancel();
        #endregion
    }
}
