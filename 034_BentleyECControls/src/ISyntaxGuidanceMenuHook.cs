/*
 * Exposes one event carrying SyntaxGuidanceMenuEventArgs through the generic EventHandler type.
 */
namespace Bentley.EC.Controls {
    using System;

    public interface ISyntaxGuidanceMenuHook {
        #region Events

        event EventHandler<SyntaxGuidanceMenuEventArgs> SyntaxGuidanceMenuRequested;
        #endregion
    }
}
