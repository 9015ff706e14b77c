/*
 * Shows a wait form only when an operation runs longer than one second. ShowWaitForm starts a
 * timer. If the timer elapses before the helper is disposed, ShowForm stops the timer, records
 * that the form is up and shows it with the given label. Disposing unhooks and drops the timer,
 * and closes the form only if it was shown, so quick operations never display it.
 */
using System;
using System.Timers;
using Bentley.UI.Controls.WinForms;
using Bentley.Exceptions;
namespace Bentley.EC.Controls {
    internal class WaitFormHelper : IDisposable {
        private string m_label;
        private Timer m_timer;
        private bool m_waitFormShown;
        private WaitFormHelper (string label) {
            if (string.IsNullOrEmpty(label)) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("label"));
            }
            m_label = label;
            m_timer = new Timer();
            // System.Timers interval is in milliseconds, so this is a one-second delay.
            m_timer.Interval = 1000;
            m_timer.Enabled = true;
            m_timer.Elapsed += ShowForm;
            m_timer.Start();
        }
        public static WaitFormHelper ShowWaitForm (string label) {
            return new WaitFormHelper(label);
        }
        private void ShowForm (object sender, EventArgs e) {
            m_waitFormShown = true;
            m_timer.Stop();
            WaitForm.ShowForm(LocalizedStrings.PleaseWait, m_label);
        }
        private void CloseForm() {
            if (m_waitFormShown) {
                WaitForm.CloseForm();
            }
            m_waitFormShown = false;
        }
        public void Dispose () {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose (bool disposing) {
            // Setting m_timer to null below makes any later Dispose call do nothing.
            if (m_timer != null) {
                m_timer.Elapsed -= ShowForm;
                m_timer.Dispose();
                m_timer = null;
                CloseForm();
            }
        }
    }
}
