/*
 * Carries the result of a memory check to event handlers. The constructor fixes whether memory
 * sufficed and seeds the error message from a localized string. Handlers may then cancel the
 * event, mark it handled, change the messages or replace the options menu. The args own a context
 * menu, so disposing them releases it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    public class MemoryValidatedEventArgs : CancelEventArgs, IDisposable
        {
        private string m_errorMsg;
        private bool m_handled;
        private bool m_sufficient;
        private string m_insufficientMemoryMessage = string.Empty;
        /// <summary>
        /// Created with every instance, even when memory is sufficient.
        /// </summary>
        private ContextMenuStrip m_infoBarOptionsMenu = new ContextMenuStrip();

        /// <summary>
        /// MemorySufficient has no setter, so handlers cannot change the result passed here.
        /// </summary>
        public MemoryValidatedEventArgs(bool sufficient)
            {
            m_sufficient = sufficient;
            m_errorMsg = LocalizedStrings.InsufficientMemory;
            }

        public string ErrorMessage
            {
            get { return m_errorMsg; }
            set { m_errorMsg = value; }
            }

        public bool Handled
            {
            get { return m_handled; }
            set { m_handled = value; }
            }

        public bool MemorySufficient
            {
            get { return m_sufficient; }
            }

        public string InsufficientMemoryMessage
            {
            get { return m_insufficientMemoryMessage; }
            set { m_insufficientMemoryMessage = value; }
            }

        public ContextMenuStrip InsufficientMemoryOptionsMenu
            {
            get { return m_infoBarOptionsMenu; }
            set { m_infoBarOptionsMenu = value; }
            }

        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        protected virtual void Dispose(bool disposing)
            {
            // The field is nulled afterwards, so a second Dispose does nothing and the menu
            // property then returns null.
            if (disposing && m_infoBarOptionsMenu != null && !m_infoBarOptionsMenu.Disposing)
                {
                m_infoBarOptionsMenu.Dispose();
                m_infoBarOptionsMenu = null;
                }
            }
        }
    }
