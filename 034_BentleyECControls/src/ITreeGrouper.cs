/*
 * Internal contract for a group of tree definitions: add, remove or clear trees, each removal with
 * a dispose flag, plus one settable active tree and an event for when it changes.
 */
namespace Bentley.EC.Controls {
    using System;

    internal interface ITreeGrouper {
        #region Events

        event EventHandler<ActiveTreeChangedEventArgs> ActiveTreeChanged;
        #endregion

        #region Methods

        void AddTree(TreeDefinition tree);
        void RemoveTree(TreeDefinition tree, bool dispose);
        void ClearAll(bool dispose);

        #endregion

        #region Properties

        TreeDefinition ActiveTree { get; set; }

        #endregion
    }
}
