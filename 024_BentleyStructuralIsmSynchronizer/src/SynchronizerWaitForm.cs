namespace Bentley.Structural.Ism.SynchronizerSupport
{
    using System;
    using Bentley.UI.Controls.WinForms;

    /// ======================================================================================================
    /// <summary>
    /// Shows a generic wait form for the user.
    /// </summary>
    public class SynchronizerWaitForm : IDisposable
    {
        /// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// Shows this instance.
        /// </summary>
        /// ------------------------------------------------------------------------------------------------
        public static void ShowForm(string label)
        {
            // For example, a short name of "ISM" and a title resource of "Please wait" give "ISM -
            // Please wait".
            var title = string.Format("{0} - {1}", SynchronizerUiUtils.GetProductNameShort(), Resources.WaitForm_Title);
            ShowForm(title, label);
        }

        /// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// Shows this instance.
        /// </summary>
        /// ------------------------------------------------------------------------------------------------
        public static void ShowForm(string title, string label)
        {
            // All showing and closing goes through the static WaitForm, so there is one shared
            // wait form. Overlapping instances share it, and the first Dispose closes it for all
            // of them.
            WaitForm.ShowForm(title, label);
        }

        /// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// Closes the form.
        /// </summary>
        /// ------------------------------------------------------------------------------------------------
        public static void CloseForm()
        {
            WaitForm.CloseForm();
        }

        /// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizerWaitForm"/> class.
        /// </summary>
        /// <param name="label">The label text.</param>
        /// ------------------------------------------------------------------------------------------------
        public SynchronizerWaitForm(string label)
        {
            ShowForm(label);
        }

        /// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizerWaitForm"/> class.
        /// </summary>
        /// <param name="title">The title bar text.</param>
        /// <param name="label">The label text.</param>
        /// ------------------------------------------------------------------------------------------------
        public SynchronizerWaitForm(string title, string label)
        {
            ShowForm(title, label);
        }

        #region IDisposable Members

        /// ------------------------------------------------------------------------------------------------
        public void Dispose()
        {
            // Dispose only closes the form and holds no other resources. Calling it twice calls
            // CloseForm twice.
            CloseForm();
        }

        #endregion
    }
}
