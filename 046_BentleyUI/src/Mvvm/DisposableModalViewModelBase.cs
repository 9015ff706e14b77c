namespace Bentley.UI.Mvvm
{
    using System;

    /// <summary>
    /// Base class for a disposable modal view model.
    /// </summary>
    public class DisposableModalViewModelBase : DisposableViewModelBase
    {
        #region Event Handlers

        /// <summary>
        /// Event that is raised when the modal window should be closed.
        /// </summary>
        public event EventHandler<ModalCloseRequestEventArgs> ModalCloseRequest;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the dialog result of the modal.
        /// </summary>
        /// <value>The result of the dialog.  True or False.</value>
        public bool DialogResult
        {
            get
            {
                return _dialogResult;
            }

            // Every assignment raises ModalCloseRequest, even one that repeats the current value,
            // and false requests a close too. The property change is raised first so bindings see
            // the result before a handler closes the window.
            set
            {
                _dialogResult = value;
                NotifyOfPropertyChange(() => DialogResult);
                if (ModalCloseRequest != null)
                {
                    ModalCloseRequest(this, new ModalCloseRequestEventArgs(_dialogResult));
                }
            }
        }
        #endregion

        #region Data Type Members

        private bool _dialogResult;

        #endregion
    }
}
