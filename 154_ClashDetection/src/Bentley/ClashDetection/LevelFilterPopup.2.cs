/*
 * Provides the filter button that opens and closes a LevelFilterForm and holds the chosen
 * LevelFilter. Opening marks the button toggled and passes the current value into the form. On
 * closing, PopupClosing copies back an accepted value and clears the toggled state. The
 * SelectedValue setter updates the button text and raises SelectedValueChanged only when the name
 * or Id actually changes.
 */
using System;
using System.Drawing;

using Bentley.MicroStation.WinForms.Controls;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Popup button to filter
    /// </summary>
    internal class LevelFilterPopup : MSIconPopup
    {
        private void OpenPopup()
        {
            // This OR sets the Toggled flag, and the XOR in PopupClosing clears it again when the
            // form closes.
            ToggleState |= Bentley.UI.Controls.WinForms.PopupToggleState.Toggled;
            m_Popup = new LevelFilterForm(this);
            // The handler is attached before Show, so every way the form can close returns through
            // PopupClosing.
            m_Popup.FormClosing += PopupClosing;
            m_Popup.SelectedValue = this.SelectedValue;
            m_Popup.Show();
        }

        private void ClosePopup()
        {
            // The field is copied to a local because Close runs PopupClosing, which sets m_Popup
            // to null during the call.
            LevelFilterForm popup = m_Popup;
            if (null != popup)
            {
                if (!popup.IsDisposed)
                {
                    m_Popup.Close();
                }

                m_Popup = null;
            }
        }

        private void PopupClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            LevelFilterForm popup = m_Popup;

            // The value is copied back only when the user accepted a row, so Escape leaves the
            // previous value in place.
            if (popup.ValueAccepted)
            {
                this.SelectedValue = popup.SelectedValue;
            }

            m_Popup = null;
            ToggleState ^= Bentley.UI.Controls.WinForms.PopupToggleState.Toggled;
        }

        /// <summary>
        /// Makes the popup
        /// </summary>
        protected override void OnClick(System.EventArgs e)
        {
            // A click while the form is open and not disposed closes it; any other click opens a
            // new one.
            base.OnClick(e);
            LevelFilterForm popup = m_Popup;
            if ((null != popup) && (!popup.IsDisposed))
            {
                ClosePopup();
            }
            else
            {
                // Open the popup
                OpenPopup();
            }
        }

        public LevelFilterPopup()
        {
            bool result = false;
            try
            {
                Size smallIcon = Utility.GetPreferredIconSize();

                // Loads the icon named "Filter" at the preferred small icon size.
                ButtonIcon = MSWinFormUtilities.GetMSIconFromNameAsBitmap("Filter", smallIcon);
                // Starts on the "None" filter; because m_Value is still null here, the setter
                // assigns it and raises SelectedValueChanged.
                SelectedValue = LevelFilterForm.GetNoneFilter();
                result = true;
            }
            finally
            {
                if (!result)
                    Dispose(true);
            }
        }

        public event EventHandler SelectedValueChanged;
        protected void raise_SelectedValueChanged(Object sender, EventArgs e)
        {
            EventHandler handler = SelectedValueChanged;
            if (null != handler)
            {
                handler(sender, e);
            }
        }

        public LevelFilter SelectedValue
        {
            get
            {
                return m_Value;
            }
            set
            {
                LevelFilter old = m_Value;
                // Assigning a value with the same name and Id as the current one does nothing, so
                // reselecting "None" raises no event.
                if ((null == old)
                    || (!old.Name.Equals(value.Name))
                    || (m_Value.Id != value.Id))
                {
                    m_Value = value;
                    ButtonText = value.Name;
                    raise_SelectedValueChanged(this, EventArgs.Empty);
                }
            }
        }

        private LevelFilterForm m_Popup;
        private LevelFilter m_Value;
    }
}
