using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.MarkupManager
    {
    /// <summary>
    /// AppStatusWindow provides a ListBox control used display status messages.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal sealed class AppStatusWindow
        {
        #region private

        #region data

        /// <summary>
        /// This holds the most recently constructed window. It stays null until the first
        /// constructor runs.
        /// </summary>
        private static AppStatusWindow s_this = null;
        private MarkupManagerForm m_parentForm;
        private ListBox m_listBoxCtl;
        private Splitter m_splitter;

        #endregion

        #endregion

        #region public

        #region methods

        /// <summary>
        /// Constructor
        /// </summary>
        public AppStatusWindow(MarkupManagerForm parentForm, ListBox listBoxCtl, Splitter splitter)
            {
            // This check only runs in debug builds. In release a null form fails at the event
            // subscription below.
            Debug.Assert(parentForm != null, "Null reference to MarkupManagerForm");

            // Each new instance replaces the previous one as the one GetInstance returns.
            s_this = this;
            m_parentForm = parentForm;
            m_listBoxCtl = listBoxCtl;
            m_splitter = splitter;
            // A new window always starts with an empty list.
            DeleteContents();

            // The list height is saved when the form closes. See FormIsClosingHandler.
            m_parentForm.FormIsClosing += FormIsClosingHandler;
            }

        /// <summary>
        /// Get the Instance of this class
        /// </summary>
        public static AppStatusWindow GetInstance()
            {
            return s_this;
            }

        /// <summary>
        /// Called just before the dialog is closing so that the dialogs behavior can
        /// be saved.
        /// </summary>
        public void FormIsClosingHandler(object sender, EventArgs e)
            {
            // The list box may be null. Every method then does nothing.
            if (m_listBoxCtl == null)
                return;

            // The height is saved only when the sender is a MarkupManagerForm, and the handler
            // unsubscribes at the same time.
            if (sender is MarkupManagerForm)
                {
                MarkupManagerAddIn.MainForm.FormIsClosing -= FormIsClosingHandler;
                MarkupManagerAddIn.PersistentSettings.SetIntValue(PersistentSettingsKey.AppStatusWindowHeight, m_listBoxCtl.Height);
                }
            }

        /// <summary>
        /// Initializes the listbox with the properities saved in the persistent settings.
        /// </summary>
        public void Initialize()
            {
            if (m_listBoxCtl == null)
                return;

            // The saved height wins. The current height is the default when nothing has been
            // saved.
            m_listBoxCtl.Height = MarkupManagerAddIn.PersistentSettings.GetIntValue(PersistentSettingsKey.AppStatusWindowHeight, m_listBoxCtl.Height);
            }

        /// <summary>
        /// adds a message to the current dialog
        /// </summary>
        public void AddMessage(string message)
            {
            if (m_listBoxCtl == null)
                return;

            m_listBoxCtl.Items.Add(message);
            // This scrolls so the newest entry is visible.
            m_listBoxCtl.TopIndex = m_listBoxCtl.Items.Count - 1;
            // Pumping pending window messages lets the list repaint while a long operation holds
            // the UI thread. Other queued UI events can also run here.
            Application.DoEvents();
            }

        /// <summary>
        /// display a message on the current dialog
        /// </summary>
        public void DisplayMessage(string message)
            {
            if (m_listBoxCtl == null)
                return;

            // From another thread the add is posted asynchronously. The caller returns before the
            // entry appears.
            if (m_listBoxCtl.InvokeRequired)
                m_listBoxCtl.BeginInvoke(new AddMessageDelegate(this.AddMessage), new object[] { message });
            else
                this.AddMessage(message);
            }

        /// <summary>
        /// deletes contents of the current dialog
        /// </summary>
        public void DeleteContents()
            {
            if (m_listBoxCtl == null)
                return;

            m_listBoxCtl.Items.Clear();
            }

       #endregion

        #region delegates

        private delegate void AddMessageDelegate(string message);

        #endregion

        #endregion
        }
    }
