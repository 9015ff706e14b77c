/*
 * Holds the currently chosen level filter on an icon button and opens a LevelFilterForm drop-down
 * when the button is clicked. A second click closes the drop-down. On close, the choice is copied
 * back only if the form accepted it. ToggleState is set on open and flipped back on close so the
 * button shows its pressed state while the list is up. SelectedValueChanged fires only when the
 * stored filter actually changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Bentley.MicroStation.WinForms.Controls;
using Bentley.UI.Controls.WinForms;

namespace Bentley.ClashDetection
{
    internal class LevelFilterPopup : MSIconPopup
    {
        private LevelFilter m_Value;
        private LevelFilterForm m_Popup;

        private void OpenPopup()
        {
            ToggleState |= PopupToggleState.Both;
            m_Popup = new LevelFilterForm(this);
            m_Popup.FormClosing += PopupClosing;
            // Seeds the drop-down with the current value so the active filter is highlighted.
            m_Popup.SelectedValue = SelectedValue;
            m_Popup.Show();
        }

        private void ClosePopup()
        {
            if (null != m_Popup)
            {
                if (false == m_Popup.IsDisposed)
                {
                    m_Popup.Close();
                }

                // Close normally raises FormClosing, which already clears the field; clearing it
                // here also covers a form that was disposed without closing.
                m_Popup = null;
            }
        }

        private void PopupClosing(object sender, FormClosingEventArgs e)
        {
            LevelFilterForm form = m_Popup;
            if (form.ValueAccepted)
            {
                SelectedValue = form.SelectedValue;
            }

            m_Popup = null;
            // The XOR undoes the bits that OpenPopup set, returning the button to its unpressed
            // state.
            ToggleState ^= PopupToggleState.Both;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick (e);

            LevelFilterForm form = m_Popup;
            if (null != form && !form.IsDisposed)
            {
                ClosePopup ();
            }
            else
            {
                OpenPopup ();
            }
        }

        public LevelFilterPopup()
        {
            bool fSuccess = false;

            try
            {
                Size iconSize = Utility.GetPreferredIconSize();
                ButtonIcon = MSWinFormUtilities.GetMSIconFromNameAsBitmap("Filter", iconSize);

                // The first assignment always passes the change test because no value is stored
                // yet, so the button text starts as the "none" name.
                SelectedValue = LevelFilterForm.GetNoneFilter();

                fSuccess = true;
            }
            finally
            {
                if (false == fSuccess)
                {
                    Dispose(true);
                }
            }
        }
        public event EventHandler SelectedValueChanged;

        public LevelFilter SelectedValue
        {
            set
            {
                LevelFilter currentValue = m_Value;
                // A value counts as new when its name or Id differs; reassigning an equal filter
                // neither raises the event nor rewrites the text.
                if (null == currentValue || currentValue.Name.Equals(value.Name) == false || m_Value.Id != value.Id)
                {
                    m_Value = value;
                    ButtonText = value.Name;

                    EventHandler handler = SelectedValueChanged;
                    if (null != handler)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }

            get
            {
                return m_Value;
            }
        }
    }
}
