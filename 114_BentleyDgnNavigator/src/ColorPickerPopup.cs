using System.Drawing;
using System.Windows.Forms;
using Bentley.EC.Controls;
using Bentley.ECSystem.Session;

namespace Bentley.DgnNavigator
    {
    /// <summary>
    /// The markup toolbar's colour button popup: a row of colour swatches; the picked colour becomes the button's image
    /// (MarkupToolBarProvider.UpdateColorPickerImage) and the popup closes.
    /// </summary>
    internal class ColorPickerPopup : Popup
        {
        private static readonly Color[] s_colors = { Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.Cyan, Color.Blue, Color.Magenta, Color.Black, Color.White };
        private readonly ECSession m_session;

        public ColorPickerPopup (ECSession session) : base (new FlowLayoutPanel ())
            {
            m_session = session;
            FlowLayoutPanel panel = (FlowLayoutPanel) Content;
            panel.BackColor = SystemColors.Window;
            panel.Size = new Size (s_colors.Length * 22 + 4, 26);
            foreach (Color color in s_colors)
                {
                Button swatch = new Button { BackColor = color, Size = new Size (18, 18), Margin = new Padding (2), FlatStyle = FlatStyle.Flat, Tag = color };
                swatch.Click += (sender, e) => Pick ((Color) ((Control) sender).Tag);
                panel.Controls.Add (swatch);
                }
            }

        /// <summary>The colour picked last (empty before one is).</summary>
        public Color SelectedColor { get; private set; }

        private void Pick (Color color)
            {
            SelectedColor = color;
            MarkupToolBarProvider.UpdateColorPickerImage (m_session, color);
            Close ();
            }
        }
    }
