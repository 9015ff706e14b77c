using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Bentley.General;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Manager for managing a stack of forms that are automatically (or manually) popped when certain conditions occur.
    /// </summary>
    public sealed class AutoPopManager
    {
        #region Constants

        /// <summary>
        /// The cursor is polled every 50 ms. The exit timer waits 400 ms after the cursor leaves
        /// before popping, so brief excursions are forgiven.
        /// </summary>
        private const int MOUSE_PING_TIMER_INTERVAL = 50;
        private const int MOUSE_EXIT_TIMER_INTERVAL = 400;

        #endregion

        #region Enums

        /// <summary>
        /// Controls how the forms will be popped off the stack during automatic popping.
        /// </summary>
        public enum FormPopType
        {
            /// <summary>
            /// Closes the form.
            /// </summary>
            Close,
            /// <summary>
            /// Hides the form.
            /// </summary>
            Hide
        }

        #endregion

        #region Private Fields

        private static AutoPopManager s_instance;

        private List<FormInfo> m_monitoredForms;

        private Timer m_mousePingTimer;
        private Timer m_mouseExitTimer;
        private bool m_isDisposed;
        private object m_lock;

        private bool m_pinned;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the one and only instance of the class.
        /// </summary>
        public static AutoPopManager Instance
        {
            get
            {
                // Created on first access; the shown code never resets it.
                if (s_instance == null)
                    s_instance = new AutoPopManager();
                return s_instance;
            }
        }

        /// <summary>
        /// Allows control of how the manager will pop the stack of forms when the top form is not "pinned."
        /// If the topmost form is pinned, the entire stack is pinned; if not, nothing is pinned.
        /// </summary>
        public bool Pinned
        {
            get { return this.m_pinned; }
            set
            {
                // Unpinning clears the top form's hover flag. The exit timer then leaves it open
                // until the mouse enters it and leaves again, rather than popping it at once.
                bool wasPinned = this.m_pinned;
                this.m_pinned = value;

                if (this.m_monitoredForms.Count > 0)
                {
                    if (wasPinned && !this.m_pinned)
                        this.m_monitoredForms[this.m_monitoredForms.Count - 1].m_wasMouseOver = false;
                }
            }
        }

        #endregion

        #region Constructors/Destructors

        private AutoPopManager()
        {
            this.m_monitoredForms = new List<FormInfo>();

            this.m_mousePingTimer = null;
            this.m_mouseExitTimer = null;
            this.m_isDisposed = false;
            this.m_lock = new object();

            this.m_pinned = false;

            // Only the ping timer is created here. The exit timer is created on first need in
            // MousePingTimer_Tick.
            this.m_mousePingTimer = new Timer();
            this.m_mousePingTimer.Interval = MOUSE_PING_TIMER_INTERVAL;
            this.m_mousePingTimer.Tick += new EventHandler(MousePingTimer_Tick);
        }

        ~AutoPopManager()
        {
            this.Dispose(false);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Releases the timers and clears the stack of forms. This method should be called when the manager is no longer needed.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Pushes the form onto the stack of monitored forms. The form will be <see cref="FormPopType.Close">closed</see>
        /// when it is popped off the stack and is monitored for automatic popping.
        /// </summary>
        /// <param name="frm">The form to push onto the stack.</param>
        public void PushMonitoredForm(Form frm)
        {
            this.PushMonitoredForm(frm, FormPopType.Close, true);
        }
        /// <summary>
        /// Pushes the form onto the stack of monitored forms.
        /// </summary>
        /// <param name="frm">The form to push onto the stack.</param>
        /// <param name="popType">The method to use to pop the form when it needs to be popped.</param>
        /// <param name="autoPop">Determines if the form is monitored for automatic popping. If <c>true</c>, the form is automatically popped when the mouse
        /// cursor is no longer over the form. The form is not automatically popped if this value is <c>false</c>.</param>
        public void PushMonitoredForm(Form frm, FormPopType popType, bool autoPop)
        {
            lock (this.m_lock)
            {
                this.m_monitoredForms.Add(new FormInfo(frm, popType, autoPop));

                if (!this.m_mousePingTimer.Enabled)
                    this.m_mousePingTimer.Start();
            }
        }

        /// <summary>
        /// Pops the form off of the stack. If the form is not currently being monitored, nothing happens.
        /// </summary>
        /// <param name="frm">The form to pop off the stack.</param>
        public void PopMonitoredForm(Form frm)
        {
            lock (this.m_lock)
            {
                if (!this.MonitoredFormsContains(frm))
                    return;

                // Pops from the top down to frm, so forms pushed after frm go too, in reverse push
                // order. Removing only at the end keeps indices i..j valid. A form pushed twice is
                // found at its first index.
                for (int i = this.MonitoredFormsIndexOf(frm), j = this.m_monitoredForms.Count - 1; j >= i; j--)
                {
                    // it is possible that the FormInfo object could be invalid so check first
                    if (!this.m_monitoredForms[j].m_form.IsDisposed)
                    {
                        try
                        {
                            switch (this.m_monitoredForms[j].m_popType)
                            {
                                case FormPopType.Close:
                                    this.m_monitoredForms[j].m_form.Close();
                                    break;
                                case FormPopType.Hide:
                                    this.m_monitoredForms[j].m_form.Hide();
                                    break;
                                default:
                                    throw new InvalidOperationException("Unknown FormPopType when popping form.");
                            }
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                    }

                    this.m_monitoredForms.RemoveAt(j);
                }

                // An empty stack stops both timers, so nothing polls while idle.
                if (this.m_monitoredForms.Count == 0)
                    this.StopMonitoring();
            }
        }

        /// <summary>
        /// Stops monitoring all forms. This removes any remaining forms from the stack.
        /// </summary>
        public void StopMonitoring()
        {
            lock (this.m_lock)
            {
                // Forms are dropped without being closed or hidden.
                this.m_monitoredForms.Clear();

                if (this.m_mouseExitTimer != null && this.m_mouseExitTimer.Enabled)
                    this.m_mouseExitTimer.Stop();

                if (this.m_mousePingTimer.Enabled)
                    this.m_mousePingTimer.Stop();
            }
        }

        #endregion

        #region Private Methods

        private void Dispose(bool alsoDisposeManagedResources)
        {
            if (!this.m_isDisposed)
            {
                // On the finalizer path, timers and the list are not touched, since they may
                // already have been finalized.
                if (alsoDisposeManagedResources)
                {
                    if (this.m_mouseExitTimer != null)
                    {
                        this.m_mouseExitTimer.Dispose();
                        this.m_mouseExitTimer = null;
                    }

                    if (this.m_mousePingTimer != null)
                    {
                        this.m_mousePingTimer.Dispose();
                        this.m_mousePingTimer = null;
                    }

                    if (this.m_monitoredForms != null)
                    {
                        this.m_monitoredForms.Clear();
                        this.m_monitoredForms = null;
                    }
                }

                this.m_isDisposed = true;
            }
        }

        private bool MonitoredFormsContains(Form frm)
        {
            foreach (FormInfo info in this.m_monitoredForms)
            {
                // Matching is by reference.
                if (info.m_form == frm)
                    return true;
            }

            return false;
        }

        private int MonitoredFormsIndexOf(Form frm)
        {
            for (int i = 0; i < this.m_monitoredForms.Count; i++)
            {
                if (this.m_monitoredForms[i].m_form == frm)
                    return i;
            }

            return -1;
        }

        private void MousePingTimer_Tick(object sender, EventArgs args)
        {
            lock (this.m_lock)
            {
                // nothing to do
                if (this.m_monitoredForms.Count == 0)
                    return;

                bool atLeastOneIsMouseOver = false;
                bool atLeastOneWasMouseOver = false;

                for (int i = this.m_monitoredForms.Count - 1; i >= 0; i--)
                {
                    FormInfo info = this.m_monitoredForms[i];
                    Form frm = info.m_form;

                    // handles the case of a form that was never removed; note that if one form does not meet its conditions,
                    //  it and all of its ancestors will all be popped
                    if (frm.IsDisposed || !frm.Visible)
                    {
                        this.PopMonitoredForm(frm);
                        // PopMonitoredForm also removes every form above this one, and it can
                        // empty the stack. Clamping keeps i within the list. Example: with 4 forms
                        // and index 2 hidden, forms 2 and 3 go, Count becomes 2 and i stays 2, so
                        // the loop goes on at index 1. The nested lock is taken again on the same
                        // thread, which Monitor allows.
                        i = Math.Min(i, this.m_monitoredForms.Count); // Form was disposed during call to PopMonitoredForm, the list must be adjusted
                        continue;
                    }

                    try
                    {
                        // Read before the flag is updated, so a form first entered on this tick
                        // counts through atLeastOneIsMouseOver instead.
                        atLeastOneWasMouseOver |= info.m_wasMouseOver;

                        // Client area only: the title bar and borders count as outside the form.
                        Rectangle dims = frm.RectangleToScreen(frm.ClientRectangle);
                        if (dims.Contains(NativeMethods.GetCursorPos()))
                        {
                            info.m_wasMouseOver = true;
                            atLeastOneIsMouseOver = true;
                        }
                    }
                    catch (ObjectDisposedException) // handles the case of a form that was disposed but never removed properly somewhere else
                    {
                        this.PopMonitoredForm(frm);
                        i = Math.Min(i, this.m_monitoredForms.Count); // Form was disposed during call to PopMonitoredForm, the list must be adjusted
                    }
                }

                // it is possible that all forms could've been popped
                if (this.m_monitoredForms.Count == 0)
                    return;

                Form topFrm = this.m_monitoredForms[this.m_monitoredForms.Count - 1].m_form;
                // Over the top form, any pending pop is cancelled. Otherwise the exit timer runs
                // only once some form has been hovered. A freshly shown popup therefore stays open
                // until the mouse has entered it at least once.
                bool topFormIsMouseOver = topFrm.RectangleToScreen(topFrm.ClientRectangle).Contains(NativeMethods.GetCursorPos());
                if (topFormIsMouseOver && this.m_mouseExitTimer != null)
                    this.m_mouseExitTimer.Stop(); // don't bother putting in a condition on whether or not the form was pinned; if it's pinned, it doesn't matter if it's the top form or not
                else if (atLeastOneIsMouseOver || atLeastOneWasMouseOver)
                {
                    if (this.m_mouseExitTimer == null)
                    {
                        this.m_mouseExitTimer = new Timer();
                        this.m_mouseExitTimer.Interval = MOUSE_EXIT_TIMER_INTERVAL;
                        this.m_mouseExitTimer.Tick += new EventHandler(this.MouseExitTimer_Tick);
                    }

                    this.m_mouseExitTimer.Start();
                }
            }
        }

        private void MouseExitTimer_Tick(object sender, EventArgs args)
        {
            lock (this.m_lock)
            {
                // Nothing is popped while pinned or while any mouse button is held, so a click or
                // drag that strays outside does not close the stack.
                if (this.m_monitoredForms.Count == 0 || this.m_pinned || Control.MouseButtons != MouseButtons.None)
                    return;

                int i;
                // This scans from the top down and stops at the first form that was never hovered
                // or that holds the cursor. Everything above that form has been left. Example:
                // with stack A, B, C, the cursor over B and C hovered earlier, the loop breaks at
                // i = 1 and C is popped. If nothing stops the loop, i ends at -1 and the whole
                // stack is popped.
                for (i = this.m_monitoredForms.Count - 1; i >= 0; i--)
                {
                    FormInfo info = this.m_monitoredForms[i];
                    Form frm = info.m_form;

                    // handles the case of a form that was never removed; note that if one form does not meet its conditions,
                    //  it and all of its ancestors will all be popped
                    if (frm.IsDisposed || !frm.Visible)
                    {
                        this.PopMonitoredForm(frm);
                        i = Math.Min(i, this.m_monitoredForms.Count); // it is possible that the call to PopMonitoredForm actually disposed the form
                        continue;
                    }

                    try
                    {
                        if (!info.m_wasMouseOver || frm.RectangleToScreen(frm.ClientRectangle).Contains(NativeMethods.GetCursorPos()))
                            break;
                    }
                    catch (ObjectDisposedException) // handles the case of a form that was disposed but never removed properly somewhere else
                    {
                        this.PopMonitoredForm(frm);
                        i = Math.Min(i, this.m_monitoredForms.Count); // it is possible that the call to PopMonitoredForm actually disposed the form
                    }
                }

                // automatically pop only if the top form is specified for automatic popping
                if (i < this.m_monitoredForms.Count - 1 && this.m_monitoredForms[i + 1].m_autoPop)
                {
                    this.PopMonitoredForm(this.m_monitoredForms[i + 1].m_form);
                    // After a pop, the timer waits until the next ping tick finds the cursor away
                    // again.
                    this.m_mouseExitTimer.Stop();
                }
            }
        }

        #endregion

        #region Private Structures

        /// <summary>
        /// m_wasMouseOver becomes true the first time the cursor is seen over the form. Only
        /// unpinning clears it.
        /// </summary>
        private class FormInfo
        {
            public Form m_form;
            public FormPopType m_popType;
            public bool m_autoPop;
            public bool m_wasMouseOver;

            public FormInfo(Form form, FormPopType popType, bool autoPop)
            {
                this.m_form = form;
                this.m_popType = popType;
                this.m_autoPop = autoPop;
                this.m_wasMouseOver = false;
            }
        }

        #endregion
    }
}
