using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// Shares information of a mouse event related to the objects location.
    /// </summary>
    public class MouseHandledEventArgs : MouseEventArgs
        {
        #region Instance Fields

        /// <summary>
        /// False until a handler sets it. The constructor passes every argument straight to
        /// MouseEventArgs, so coordinates mean whatever the raiser supplied.
        /// </summary>
        private bool m_Handled;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseHandledEventArgs"/> class.
        /// </summary>
        public MouseHandledEventArgs( MouseButtons buttons, int clicks, int x, int y, int delta )
            : base( buttons, clicks, x, y, delta )
            {
            }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the handled.
        /// </summary>
        /// <value>The handled.</value>
        public bool Handled
            {
            get { return m_Handled; }
            set { m_Handled = value; }
            }

        #endregion
        }
    }
