/*
 * Provides a WinForms user control that edits one color through a color map, a vertical brightness
 * strip, and six rows of label, text box and scroll bar for red, green, blue, hue, saturation and
 * value. The color is held in m_selectedColor. Each input handler first rewrites that color from
 * its own control and then calls SynchronizeWithSelectedColor, passing itself as the source. That
 * method pushes the color out to the other controls and raises ValueChanged only for changes that
 * came from a control. While it runs, m_synchronizing and m_synchronizeSourceControl make the
 * handlers ignore the events that its own assignments trigger.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Bentley.UI.Drawing;
using System.Resources;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// True color picker control.
    /// </summary>
    public class TrueColorPicker : UserControl
    {
        /// <summary>Raised when the selected color changes.</summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// All the child controls display this value, and SelectedColor returns it directly.
        /// </summary>
        private Color m_selectedColor;           // current RGB color
        private ColorMap m_colorMapControl = null;
        private BrightnessMap m_brightnessControl = null;

        private Label m_redLabel = null;
        private Label m_greenLabel = null;
        private Label m_blueLabel = null;
        private Label m_hueLabel = null;
        private Label m_saturationLabel = null;
        private Label m_brightnessLabel = null;
        private TextBox m_redTextBox = null;
        private TextBox m_greenTextBox = null;
        private TextBox m_blueTextBox = null;
        private TextBox m_hueTextBox = null;
        private TextBox m_saturationTextBox = null;
        private TextBox m_brightnessTextBox = null;
        private HScrollBar m_redHScrollBar = null;
        private HScrollBar m_greenHScrollBar = null;
        private HScrollBar m_blueHScrollBar = null;
        private HScrollBar m_hueHScrollBar = null;
        private HScrollBar m_saturationHScrollBar = null;
        private HScrollBar m_brightnessHScrollBar = null;

        /// <summary>
        /// Set for the whole of SynchronizeWithSelectedColor. The handlers skip their update while
        /// it is set, so scroll bar ValueChanged events raised by that method's own Value
        /// assignments do not feed back into m_selectedColor.
        /// </summary>
        private bool m_synchronizing = false;                 // True if synchronizing is in progress
        /// <summary>
        /// Holds the dpi factor given to the constructor. Every Location, Size and Width below is
        /// passed through its DpiScaled.
        /// </summary>
        private DpiUtilities m_dpiUtils = null;
        /// <summary>
        /// Holds the control whose edit started the running synchronization. It is null when the
        /// change came from the constructor or the SelectedColor setter. Each handler returns at
        /// once if it is this control, and the field is reset to null when synchronization ends.
        /// </summary>
        private Control m_synchronizeSourceControl = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="currentColor">Selected color.</param>
        /// <param name="dpiFactor">DPI scale factor.</param>
        public TrueColorPicker(Color currentColor, double dpiFactor)
        {
            // Stored before any child exists; the last call in the constructor spreads it to all
            // of them.
            m_selectedColor = currentColor;
            m_dpiUtils = new DpiUtilities(dpiFactor);

            // The design size is 250 by 405, and the child positions below use the same unscaled
            // units before DpiScaled.
            Size = m_dpiUtils.DpiScaled(new Size(250, 405));
            BackColor = Color.FromKnownColor(KnownColor.Control);

            m_synchronizeSourceControl = null;
            m_synchronizing = false;
            // Every child starts enabled; SynchEnabledStateWithCheckbox can change that later.
            bool controlEnabled = true;

            m_colorMapControl = new ColorMap();
            m_colorMapControl.Location = m_dpiUtils.DpiScaled(new Point(5, 5));
            m_colorMapControl.TabIndex = 0;
            m_colorMapControl.Size = m_dpiUtils.DpiScaled(new Size(194, 194));
            // CreateBitmap is called only after Size has been assigned. The map's ForeColorChanged
            // event is what reports a newly picked color to this control.
            m_colorMapControl.CreateBitmap();
            m_colorMapControl.ForeColorChanged += new EventHandler(this.ColorMapColorChanged);
            m_colorMapControl.Enabled = controlEnabled;
            Controls.Add(m_colorMapControl);

            // Starts with a white base. The synchronization at the end of the constructor replaces
            // it with the current color at brightness 100.
            m_brightnessControl = new BrightnessMap(Color.White);
            m_brightnessControl.Location = m_dpiUtils.DpiScaled(new Point(209, 5));
            m_brightnessControl.TabIndex = 0;
            m_brightnessControl.Size = m_dpiUtils.DpiScaled(new Size(19, 194));
            m_brightnessControl.CreateBitmap();
            m_brightnessControl.ForeColorChanged += new EventHandler(this.BrightnessControlChanged);
            m_brightnessControl.Enabled = controlEnabled;
            Controls.Add(m_brightnessControl);

            // Label denoting red
            m_redLabel = new Label();
            m_redLabel.Location = m_dpiUtils.DpiScaled(new Point(1, 210));
            m_redLabel.Width = m_dpiUtils.DpiScaled(30);
            m_redLabel.Name = "redLabel";
            m_redLabel.Text = GetLocalizedString("Red");
            m_redLabel.TextAlign = ContentAlignment.MiddleCenter;
            m_redLabel.Enabled = controlEnabled;
            Controls.Add(m_redLabel);

            // Text box for red value
            m_redTextBox = new TextBox();
            m_redTextBox.Location = m_dpiUtils.DpiScaled(new Point(31, 210));
            m_redTextBox.Width = m_dpiUtils.DpiScaled(45);
            m_redTextBox.Name = "redTextBox";
            m_redTextBox.TabIndex = 1;
            // The box commits on LostFocus, not on each keystroke, so a partly typed number such
            // as 2 on the way to 200 never changes the color.
            m_redTextBox.LostFocus += new EventHandler(this.RedTextBox_TextChanged);
            m_redTextBox.Enabled = controlEnabled;
            Controls.Add(m_redTextBox);

            // Horizontal scroll bar for red value
            m_redHScrollBar = new HScrollBar();
            m_redHScrollBar.Location = m_dpiUtils.DpiScaled(new Point(86, 210));
            m_redHScrollBar.TabIndex = 1;
            m_redHScrollBar.Size = m_dpiUtils.DpiScaled(new Size(142, 19));
            // With LargeChange 16, Maximum becomes 255 + 16 - 1 = 270. A WinForms scroll bar can
            // only be moved up to Maximum - LargeChange + 1 = 255, so the user range is exactly 0
            // to 255.
            m_redHScrollBar.LargeChange = 16;
            m_redHScrollBar.Maximum = 255 + m_redHScrollBar.LargeChange - 1;
            m_redHScrollBar.Name = "trackBarRed";
            m_redHScrollBar.ValueChanged += new EventHandler(this.RedHScrollBar_ValueChanged);
            m_redHScrollBar.Enabled = controlEnabled;
            Controls.Add(m_redHScrollBar);

            // Label denoting green
            m_greenLabel = new Label();
            m_greenLabel.Location = m_dpiUtils.DpiScaled(new Point(1, 231));
            m_greenLabel.Width = m_dpiUtils.DpiScaled(30);
            m_greenLabel.Name = "greenLabel";
            m_greenLabel.Text = GetLocalizedString("Green");
            m_greenLabel.TextAlign = ContentAlignment.MiddleCenter;
            m_greenLabel.Enabled = controlEnabled;
            Controls.Add(m_greenLabel);

            // Text box for green value
            m_greenTextBox = new TextBox();
            m_greenTextBox.Location = m_dpiUtils.DpiScaled(new Point(31, 231));
            m_greenTextBox.Width = m_dpiUtils.DpiScaled(45);
            m_greenTextBox.Name = "greenTextBox";
            m_greenTextBox.TabIndex = 1;
            m_greenTextBox.LostFocus += new EventHandler(this.GreenTextBox_TextChanged);
            m_greenTextBox.Enabled = controlEnabled;
            Controls.Add(m_greenTextBox);

            // Horizontal scroll bar for green value
            m_greenHScrollBar = new HScrollBar();
            m_greenHScrollBar.Location = m_dpiUtils.DpiScaled(new Point(86, 231));
            m_greenHScrollBar.TabIndex = 2;
            m_greenHScrollBar.Size = m_dpiUtils.DpiScaled(new Size(142, 19));
            m_greenHScrollBar.LargeChange = 16;
            // Same formula as red, so green also covers 0 to 255.
            m_greenHScrollBar.Maximum = 255 + m_greenHScrollBar.LargeChange - 1;
            m_greenHScrollBar.Name = "greenHScrollBar";
            m_greenHScrollBar.ValueChanged += new EventHandler(this.GreenHScrollBar_ValueChanged);
            m_greenHScrollBar.Enabled = controlEnabled;
            Controls.Add(m_greenHScrollBar);

            // Label denoting blue
            m_blueLabel = new Label();
            m_blueLabel.Location = m_dpiUtils.DpiScaled(new Point(1, 252));
            m_blueLabel.Width = m_dpiUtils.DpiScaled(30);
            m_blueLabel.Name = "blueLabel";
            m_blueLabel.Text = GetLocalizedString("Blue");
            m_blueLabel.TextAlign = ContentAlignment.MiddleCenter;
            m_blueLabel.Enabled = controlEnabled;
            Controls.Add(m_blueLabel);

            // Text box for blue value
            m_blueTextBox = new TextBox();
            m_blueTextBox.Location = m_dpiUtils.DpiScaled(new Point(31, 252));
            m_blueTextBox.Width = m_dpiUtils.DpiScaled(45);
            m_blueTextBox.Name = "blueTextBox";
            m_blueTextBox.TabIndex = 1;
            m_blueTextBox.LostFocus += new EventHandler(this.BlueTextBox_TextChanged);
            m_blueTextBox.Enabled = controlEnabled;
            Controls.Add(m_blueTextBox);

            // Horizontal scroll bar for blue value
            m_blueHScrollBar = new HScrollBar();
            m_blueHScrollBar.Location = m_dpiUtils.DpiScaled(new Point(86, 252));
            m_blueHScrollBar.TabIndex = 3;
            m_blueHScrollBar.Size = m_dpiUtils.DpiScaled(new Size(142, 19));
            m_blueHScrollBar.LargeChange = 16;
            m_blueHScrollBar.Maximum = 255 + m_blueHScrollBar.LargeChange - 1;
            m_blueHScrollBar.Name = "blueHScrollBar";
            m_blueHScrollBar.ValueChanged += new EventHandler(this.BlueHScrollBar_ValueChanged);
            m_blueHScrollBar.Enabled = controlEnabled;
            Controls.Add(m_blueHScrollBar);

            // Label denoting hue
            m_hueLabel = new Label();
            m_hueLabel.Location = m_dpiUtils.DpiScaled(new Point(1, 283));
            m_hueLabel.Width = m_dpiUtils.DpiScaled(30);
            m_hueLabel.Name = "hueLabel";
            m_hueLabel.Text = GetLocalizedString("Hue");
            m_hueLabel.TextAlign = ContentAlignment.MiddleCenter;
            m_hueLabel.Enabled = controlEnabled;
            Controls.Add(m_hueLabel);

            // Text box for hue
            m_hueTextBox = new TextBox();
            m_hueTextBox.Location = m_dpiUtils.DpiScaled(new Point(31, 283));
            m_hueTextBox.Width = m_dpiUtils.DpiScaled(45);
            m_hueTextBox.Name = "hueTextBox";
            m_hueTextBox.TabIndex = 1;
            m_hueTextBox.LostFocus += new EventHandler(this.HueTextBox_TextChanged);
            m_hueTextBox.Enabled = controlEnabled;
            Controls.Add(m_hueTextBox);

            // Horizontal scroll bar for hue
            m_hueHScrollBar = new HScrollBar();
            m_hueHScrollBar.Location = m_dpiUtils.DpiScaled(new Point(86, 283));
            m_hueHScrollBar.TabIndex = 1;
            m_hueHScrollBar.Size = m_dpiUtils.DpiScaled(new Size(142, 19));
            m_hueHScrollBar.LargeChange = 16;
            // Maximum is 359 + 15 = 374, which gives a user range of 0 to 359. The hue text box
            // accepts up to 360.
            m_hueHScrollBar.Maximum = 359 + m_hueHScrollBar.LargeChange - 1;
            m_hueHScrollBar.Name = "hueHScrollBar";
            m_hueHScrollBar.ValueChanged += new EventHandler(this.HueHScrollBar_ValueChanged);
            m_hueHScrollBar.Enabled = controlEnabled;
            Controls.Add(m_hueHScrollBar);

            // Label denoting saturation
            m_saturationLabel = new Label();
            m_saturationLabel.Location = m_dpiUtils.DpiScaled(new Point(1, 304));
            m_saturationLabel.Width = m_dpiUtils.DpiScaled(30);
            m_saturationLabel.Name = "SaturationLabel";
            m_saturationLabel.Text = GetLocalizedString("Saturation");
            m_saturationLabel.TextAlign = ContentAlignment.MiddleCenter;
            m_saturationLabel.Enabled = controlEnabled;
            Controls.Add(m_saturationLabel);

            // Text box for saturation
            m_saturationTextBox = new TextBox();
            m_saturationTextBox.Location = m_dpiUtils.DpiScaled(new Point(31, 304));
            m_saturationTextBox.Width = m_dpiUtils.DpiScaled(45);
            m_saturationTextBox.Name = "SaturationTextBox";
            m_saturationTextBox.TabIndex = 1;
            m_saturationTextBox.LostFocus += new EventHandler(this.SaturationTextBox_TextChanged);
            m_saturationTextBox.Enabled = controlEnabled;
            Controls.Add(m_saturationTextBox);

            // Horizontal scroll bar for saturation
            m_saturationHScrollBar = new HScrollBar();
            m_saturationHScrollBar.Location = m_dpiUtils.DpiScaled(new Point(86, 304));
            m_saturationHScrollBar.TabIndex = 1;
            m_saturationHScrollBar.Size = m_dpiUtils.DpiScaled(new Size(142, 19));
            m_saturationHScrollBar.LargeChange = 16;
            // Maximum is 100 + 15 = 115, so the bar reaches 0 to 100.
            m_saturationHScrollBar.Maximum = 100 + m_saturationHScrollBar.LargeChange - 1;
            m_saturationHScrollBar.Name = "SaturationHScrollBar";
            m_saturationHScrollBar.ValueChanged += new EventHandler(this.SaturationHScrollBar_ValueChanged);
            m_saturationHScrollBar.Enabled = controlEnabled;
            Controls.Add(m_saturationHScrollBar);

            // Label denoting value
            m_brightnessLabel = new Label();
            m_brightnessLabel.Location = m_dpiUtils.DpiScaled(new Point(1, 325));
            m_brightnessLabel.Width = m_dpiUtils.DpiScaled(30);
            m_brightnessLabel.Name = "BrightnessLabel";
            // This row is labelled with the Value resource but drives the Brightness of BColor,
            // the V that ToHSV returns.
            m_brightnessLabel.Text = GetLocalizedString("Value");
            m_brightnessLabel.TextAlign = ContentAlignment.MiddleCenter;
            m_brightnessLabel.Enabled = controlEnabled;
            Controls.Add(m_brightnessLabel);

            // Text box for value
            m_brightnessTextBox = new TextBox();
            m_brightnessTextBox.Location = m_dpiUtils.DpiScaled(new Point(31, 325));
            m_brightnessTextBox.Width = m_dpiUtils.DpiScaled(45);
            m_brightnessTextBox.Name = "BrightnessTextBox";
            m_brightnessTextBox.TabIndex = 1;
            m_brightnessTextBox.LostFocus += new EventHandler(this.BrightnessTextBox_TextChanged);
            m_brightnessTextBox.Enabled = controlEnabled;
            Controls.Add(m_brightnessTextBox);

            // Horizontal scroll bar for value
            m_brightnessHScrollBar = new HScrollBar();
            m_brightnessHScrollBar.Location = m_dpiUtils.DpiScaled(new Point(86, 325));
            m_brightnessHScrollBar.TabIndex = 1;
            m_brightnessHScrollBar.Size = m_dpiUtils.DpiScaled(new Size(142, 19));
            m_brightnessHScrollBar.LargeChange = 16;
            m_brightnessHScrollBar.Maximum = 100 + m_brightnessHScrollBar.LargeChange - 1;
            m_brightnessHScrollBar.Name = "BrightnessHScrollBar";
            m_brightnessHScrollBar.ValueChanged += new EventHandler(this.BrightnessHScrollBar_ValueChanged);
            m_brightnessHScrollBar.Enabled = controlEnabled;
            Controls.Add(m_brightnessHScrollBar);
            
            // Load the given current color
            SynchronizeWithSelectedColor(null);
        }

        /// <summary>
        /// Gets and sets the selected color.
        /// </summary>
        /// <returns> The selected colour.</returns>
        public Color SelectedColor
        {
            get { return m_selectedColor; }
            // Setting the color from code refreshes all controls, but with a null source it does
            // not raise ValueChanged.
            set { m_selectedColor = value; SynchronizeWithSelectedColor(null); }
        }

        /// <summary>
        /// Enables/disables this control based on the checkbox state.
        /// </summary>
        /// <param name="state">True if checked.</param>
        public void SynchEnabledStateWithCheckbox(bool state)
        {
            // Each control is checked for null before use. Once the constructor has run, all of
            // them are assigned, so each one takes the given state.
            if (m_colorMapControl != null)
            {
                m_colorMapControl.Enabled = state;
            }
            if (m_brightnessControl != null)
            {
                m_brightnessControl.Enabled = state;
            }
            if (m_redLabel != null)
            {
                m_redLabel.Enabled = state;
            }
            if (m_greenLabel != null)
            {
                m_greenLabel.Enabled = state;
            }
            if (m_blueLabel != null)
            {
                m_blueLabel.Enabled = state;
            }
            if (m_hueLabel != null)
            {
                m_hueLabel.Enabled = state;
            }
            if (m_saturationLabel != null)
            {
                m_saturationLabel.Enabled = state;
            }
            if (m_brightnessLabel != null)
            {
                m_brightnessLabel.Enabled = state;
            }
            if (m_redTextBox != null)
            {
                m_redTextBox.Enabled = state;
            }
            if (m_greenTextBox != null)
            {
                m_greenTextBox.Enabled = state;
            }
            if (m_blueTextBox != null)
            {
                m_blueTextBox.Enabled = state;
            }
            if (m_hueTextBox != null)
            {
                m_hueTextBox.Enabled = state;
            }
            if (m_saturationTextBox != null)
            {
                m_saturationTextBox.Enabled = state;
            }
            if (m_brightnessTextBox != null)
            {
                m_brightnessTextBox.Enabled = state;
            }
            if (m_redHScrollBar != null)
            {
                m_redHScrollBar.Enabled = state;
            }
            if (m_greenHScrollBar != null)
            {
                m_greenHScrollBar.Enabled = state;
            }
            if (m_blueHScrollBar != null)
            {
                m_blueHScrollBar.Enabled = state;
            }
            if (m_hueHScrollBar != null)
            {
                m_hueHScrollBar.Enabled = state;
            }
            if (m_saturationHScrollBar != null)
            {
                m_saturationHScrollBar.Enabled = state;
            }
            if (m_brightnessHScrollBar != null)
            {
                m_brightnessHScrollBar.Enabled = state;
            }
        }

        /// <summary>
        /// Runs when the red box loses focus. The text is parsed as an integer. Empty text,
        /// non-numbers (FormatException), numbers too large for Int32 (OverflowException) and
        /// values outside 0 to 255 are all ignored; the color is unchanged and the typed text stays
        /// in place.
        /// </summary>
        private void RedTextBox_TextChanged(Object sender, EventArgs e)
        {
            // Returns when this box started the running synchronization, so an update cannot
            // re-enter through its own source.
            if (m_redTextBox == m_synchronizeSourceControl)
                return;

            string input = m_redTextBox.Text;

            try
            {
                // Empty text is ignored, so clearing the box and tabbing away keeps the current
                // color.
                if (input.Length > 0)
                {
                    int n = 0;
                    n = Int32.Parse(input);
                    if (0 <= n && n <= 255)
                    {
                        // Skips the update while another synchronization is running.
                        if (!m_synchronizing)
                        {
                            // Only the red channel is replaced. Color.FromArgb with three
                            // arguments yields a fully opaque color, so any alpha in the previous
                            // color is not carried over.
                            m_selectedColor = Color.FromArgb(n, m_selectedColor.G, m_selectedColor.B);
                            // With this box as the source, the synchronization still rewrites its
                            // text, which normalizes it; for example, 007 comes back as 7.
                            SynchronizeWithSelectedColor(m_redTextBox);
                        }
                    }
                }
            }
            catch (FormatException) { }
            catch (OverflowException) { };
        }

        /// <summary>
        /// Also fires when SynchronizeWithSelectedColor assigns Value; the two guards below filter
        /// those calls out. The bar cannot leave 0 to 255 because of its Maximum and LargeChange,
        /// so the value is applied without a range check.
        /// </summary>
        private void RedHScrollBar_ValueChanged(Object sender, EventArgs e)
        {
            if (m_redHScrollBar == m_synchronizeSourceControl)
                return;

            int n = m_redHScrollBar.Value;

            if (!m_synchronizing)
            {
                m_selectedColor = Color.FromArgb(n, m_selectedColor.G, m_selectedColor.B);
                SynchronizeWithSelectedColor(m_redHScrollBar);
            }
        }

        /// <summary>
        /// Same steps as the red box, but a valid 0 to 255 entry replaces only the green channel.
        /// </summary>
        private void GreenTextBox_TextChanged(Object sender, EventArgs e)
        {
            if (m_greenTextBox == m_synchronizeSourceControl)
                return;

            string input = m_greenTextBox.Text;

            try
            {
                if (input.Length > 0)
                {
                    int n = 0;
                    n = Int32.Parse(input);
                    if (0 <= n && n <= 255)
                    {
                        if (!m_synchronizing)
                        {
                            m_selectedColor = Color.FromArgb(m_selectedColor.R, n, m_selectedColor.B);
                            SynchronizeWithSelectedColor(m_greenTextBox);
                        }
                    }
                }
            }
            catch (FormatException) { }
            catch (OverflowException) { };
        }

        /// <summary>
        /// Same as the red bar, applied to the green channel.
        /// </summary>
        private void GreenHScrollBar_ValueChanged(Object sender, EventArgs e)
        {
            if (m_greenHScrollBar == m_synchronizeSourceControl)
                return;

            int n = m_greenHScrollBar.Value;

            if (!m_synchronizing)
            {
                m_selectedColor = Color.FromArgb(m_selectedColor.R, n, m_selectedColor.B);
                SynchronizeWithSelectedColor(m_greenHScrollBar);
            }

        }

        /// <summary>
        /// Same steps as the red box, applied to the blue channel.
        /// </summary>
        private void BlueTextBox_TextChanged(Object sender, EventArgs e)
        {
            if (m_blueTextBox == m_synchronizeSourceControl)
                return;

            string input = m_blueTextBox.Text;
            try
            {
                if (input.Length > 0)
                {
                    int n = 0;
                    n = Int32.Parse(input);
                    if (0 <= n && n <= 255)
                    {
                        if (!m_synchronizing)
                        {
                            m_selectedColor = Color.FromArgb(m_selectedColor.R, m_selectedColor.G, n);
                            SynchronizeWithSelectedColor(m_blueTextBox);
                        }
                    }
                }
            }
            catch (FormatException) { }
            catch (OverflowException) { };
        }

        /// <summary>
        /// Same as the red bar, applied to the blue channel.
        /// </summary>
        private void BlueHScrollBar_ValueChanged(Object sender, EventArgs e)
        {
            if (m_blueHScrollBar == m_synchronizeSourceControl)
                return;

            int n = m_blueHScrollBar.Value;

            if (!m_synchronizing)
            {
                m_selectedColor = Color.FromArgb(m_selectedColor.R, m_selectedColor.G, n);
                SynchronizeWithSelectedColor(m_blueHScrollBar);
            }
        }

        /// <summary>
        /// Accepts 0 to 360 and sets BColor.Hue, keeping the saturation and brightness obtained by
        /// converting the current color. The result is then converted back to a Color.
        /// </summary>
        private void HueTextBox_TextChanged(Object sender, EventArgs e)
        {
            if (m_hueTextBox == m_synchronizeSourceControl)
                return;

            string input = m_hueTextBox.Text;

            try
            {
                if (input.Length > 0)
                {

                    int n = 0;
                    n = Int32.Parse(input);
                    if (0 <= n && n <= 360)
                    {
                        if (!m_synchronizing)
                        {

                            // After a hue edit, the stored color is whatever RGB BColor.Color
                            // produces. The numbers shown afterwards are recomputed from that RGB
                            // rather than copied from the typed value.
                            BColor hsl = (BColor)m_selectedColor;
                            hsl.Hue = n;
                            m_selectedColor = hsl.Color;

                            SynchronizeWithSelectedColor(m_hueTextBox);
                        }
                    }
                }
            }
            catch (FormatException) { }
            catch (OverflowException) { };
        }

        /// <summary>
        /// The bar delivers 0 to 359, which is applied as the hue in the same way as the text box
        /// path.
        /// </summary>
        private void HueHScrollBar_ValueChanged(Object sender, EventArgs e)
        {
            if (m_hueHScrollBar == m_synchronizeSourceControl)
                return;

            int n = m_hueHScrollBar.Value;

            if (!m_synchronizing)
            {
                BColor hsl = (BColor)m_selectedColor;
                hsl.Hue = n;
                m_selectedColor = hsl.Color;

                SynchronizeWithSelectedColor(m_hueHScrollBar);

            }
        }

        /// <summary>
        /// Same parsing and guards as the other text boxes, but the result goes to
        /// BColor.Saturation.
        /// </summary>
        private void SaturationTextBox_TextChanged(Object sender, EventArgs e)
        {
            if (m_saturationTextBox == m_synchronizeSourceControl)
                return;

            string input = m_saturationTextBox.Text;

            try
            {
                if (input.Length > 0)
                {
                    int n = 0;
                    n = Int32.Parse(input);
                    // The check is 0 < n, so only 1 to 100 is applied; a typed 0 is ignored just
                    // like a non-number.
                    if (0 < n && n <= 100)
                    {
                        if (!m_synchronizing)
                        {
                            BColor hsl = (BColor)m_selectedColor;
                            hsl.Saturation = n;
                            m_selectedColor = hsl.Color;

                            SynchronizeWithSelectedColor(m_saturationTextBox);
                        }
                    }
                }
            }
            catch (FormatException) { }
            catch (OverflowException) { };
        }

        private void SaturationHScrollBar_ValueChanged(Object sender, EventArgs e)
        {
            if (m_saturationHScrollBar == m_synchronizeSourceControl)
                return;

            int n = m_saturationHScrollBar.Value;

            // A bar position of 0 is not applied, so saturation changes from the bar only for 1 to
            // 100.
            if (0 < n)
            {
                if (!m_synchronizing)
                {
                    BColor hsl = (BColor)m_selectedColor;
                    hsl.Saturation = n;
                    m_selectedColor = hsl.Color;

                    SynchronizeWithSelectedColor(m_saturationHScrollBar);
                }
            }
        }

        /// <summary>
        /// Follows the saturation pattern: 1 to 100 sets Brightness, while 0, out-of-range values
        /// and non-numbers are ignored.
        /// </summary>
        private void BrightnessTextBox_TextChanged(Object sender, EventArgs e)
        {
            if (m_brightnessTextBox == m_synchronizeSourceControl)
                return;

            string input = m_brightnessTextBox.Text;

            try
            {
                if (input.Length > 0)
                {
                    int n = 0;
                    n = Int32.Parse(input);
                    if (0 < n && n <= 100)
                    {
                        if (!m_synchronizing)
                        {
                            BColor hsl = (BColor)m_selectedColor;
                            hsl.Brightness = n;
                            m_selectedColor = hsl.Color;

                            SynchronizeWithSelectedColor(m_brightnessTextBox);
                        }
                    }
                }
            }
            catch (FormatException) { }
            catch (OverflowException) { };
        }

        private void BrightnessHScrollBar_ValueChanged(Object sender, EventArgs e)
        {
            if (m_brightnessHScrollBar == m_synchronizeSourceControl)
                return;

            int n = m_brightnessHScrollBar.Value;

            // Position 0 is skipped, so the bar applies brightness only for 1 to 100.
            if (0 < n)
            {
                if (!m_synchronizing)
                {
                    BColor hsl = (BColor)m_selectedColor;
                    hsl.Brightness = n;
                    m_selectedColor = hsl.Color;

                    SynchronizeWithSelectedColor(m_brightnessHScrollBar);
                }
            }
        }

        /// <summary>
        /// Reached through the map's ForeColorChanged event; the map's SelectedColor becomes the
        /// new color.
        /// </summary>
        private void ColorMapColorChanged(Object sender, EventArgs e)
        {
            if (m_colorMapControl == m_synchronizeSourceControl)
                return;

            if (!m_synchronizing)
            {
                m_selectedColor = m_colorMapControl.SelectedColor;
                SynchronizeWithSelectedColor(m_colorMapControl);
            }
        }

        /// <summary>
        /// Takes the strip's SelectedColor as the new color. With the strip as the source, the
        /// synchronization leaves hue, saturation and the map untouched.
        /// </summary>
        private void BrightnessControlChanged(Object sender, EventArgs e)
        {
            if (m_brightnessControl == m_synchronizeSourceControl)
                return;

            if (!m_synchronizing)
            {
                m_selectedColor = m_brightnessControl.SelectedColor;
                SynchronizeWithSelectedColor(m_brightnessControl);
            }
        }


        /// <summary>
        /// Synchronize the dialog controls with the selected color
        /// </summary>
        /// <param name="changeSourceControl"> The control that initiated the update</param>
        private void SynchronizeWithSelectedColor(Control changeSourceControl)
        {
            // Refreshes every control from m_selectedColor. Hue, saturation and value come from
            // BColor.ToHSV and are truncated by the int casts, so 359.7 shows as 359 and 42.9 as
            // 42.
            double dh = 0;
            double ds = 0;
            double dl = 0;

            // BColor comes from an explicit conversion of the Color and returns the three HSV
            // parts through its ref parameters.
            BColor hsl = (BColor)m_selectedColor;
            hsl.ToHSV(ref dh, ref ds, ref dl);
            int hue = (int)dh;
            int sat = (int)ds;
            int lum = (int)dl;

            Color color = m_selectedColor;

            // The source and the flag are set before any control is touched. Assigning a scroll
            // bar Value raises its ValueChanged at once, so the guards must already be in place.
            m_synchronizeSourceControl = changeSourceControl;

            m_synchronizing = true;

            // Always true here, so the block below always runs.
            bool controlEnabled = true;

            if (controlEnabled)
            {
                // Setting Text from code does not raise LostFocus, so these assignments do not
                // call the text box handlers.
                m_redTextBox.Text = color.R.ToString();
                m_greenTextBox.Text = color.G.ToString();
                m_blueTextBox.Text = color.B.ToString();

                m_brightnessTextBox.Text = lum.ToString();

                // ScrollBar.Value throws ArgumentOutOfRangeException outside Minimum to Maximum.
                // Channel values 0 to 255 fit within the Maximum of 270.
                m_redHScrollBar.Value = color.R;
                m_greenHScrollBar.Value = color.G;
                m_blueHScrollBar.Value = color.B;
                // The brightness row is refreshed for every source, including the brightness
                // controls themselves.
                m_brightnessHScrollBar.Value = lum;

                // Hue, saturation, the map and the strip are refreshed only when the change did
                // not come from a brightness control. For example, dragging the brightness bar to
                // 40 refreshes the RGB rows and the brightness row. It then takes the else branch,
                // so the hue and saturation rows and the map keep their previous positions.
                if (m_brightnessControl != m_synchronizeSourceControl &&
                    m_brightnessTextBox != m_synchronizeSourceControl &&
                    m_brightnessHScrollBar != m_synchronizeSourceControl)
                {
                    // The map is not written back when it started the change, so the point that
                    // was picked is not replaced by one recomputed from the color.
                    if (m_colorMapControl != m_synchronizeSourceControl)
                    {
                        m_colorMapControl.SelectedColor = color;
                    }

                    m_hueTextBox.Text = hue.ToString();
                    m_saturationTextBox.Text = sat.ToString();
                    // Hue goes to a bar whose Maximum is 374, and saturation to one whose Maximum
                    // is 115.
                    m_hueHScrollBar.Value = hue;
                    m_saturationHScrollBar.Value = sat;

                    // The strip's base is the current hue and saturation at brightness 100, and
                    // its selection is the actual color.
                    BColor tempHsl = hsl;
                    tempHsl.Brightness = 100;
                    m_brightnessControl.BaseColor = tempHsl.Color;
                    m_brightnessControl.SelectedColor = color;
                }
                else if (m_brightnessTextBox == m_synchronizeSourceControl ||
                         m_brightnessHScrollBar == m_synchronizeSourceControl)
                {
                    // After a brightness edit from the text box or the bar, only the strip's
                    // selection follows. When the strip itself is the source, neither branch runs.
                    m_brightnessControl.SelectedColor = color;
                }
            }

            // ValueChanged is raised only for changes that came from a control, once per
            // synchronization, after every control already shows the new color.
            if (changeSourceControl != null)
            {
                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }
            }
            // Cleared last, so events that arrive later are handled normally again.
            m_synchronizeSourceControl = null;
            m_synchronizing = false;
        }

        /// <summary>
        /// Looks the key up in the project resources. A missing entry returns a visible placeholder
        /// such as XX-Red-XX instead of null, so a missing string shows up in the UI.
        /// </summary>
        internal static string GetLocalizedString(string key)
        {
            string localizeStr = Properties.Resources.ResourceManager.GetString(key.ToString());
            if (localizeStr == null)
            {
                return String.Format("XX-{0}-XX", key);
            }

            return localizeStr;
        }

    }
}
