/*
 * A labeled, disposable model whose Commit returns an int and which reports an IsDirty flag.
 */
namespace Bentley.EC.Controls {
    using System;

    public interface ICommitModel : ILabeled, System.IDisposable {
        #region Methods

        int Commit();

        #endregion

        #region Properties

        bool IsDirty { get; }

        #endregion
    }
}
