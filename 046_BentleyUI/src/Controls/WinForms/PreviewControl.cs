using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// This is nothing more than the button (no text) that is the value-preview control for some property editors.
    /// We need to know about the parent control (our editor) in the OnPaint handler so there's no real way to put this
    /// one off into a separate file w/o giving it the same namespace as TypeEditorControl anyway.
    /// </summary>
    internal class PreviewControl : Button
        {
        private TypeEditorControl m_parent;

        /// <summary>
        /// PreviewControl
        /// </summary>
        public PreviewControl (TypeEditorControl parent)
            {
            m_parent = parent;
            // Setting the cursor explicitly stops the button from taking on the cursor of the
            // control it sits in.
            Cursor = Cursors.Default;
            }

        /// <summary>
        /// OnPaint
        /// </summary>
        protected override void OnPaint (PaintEventArgs pe)
            {
            // The fill, the painted value and the frame all use this same rectangle, so they line
            // up exactly.
            Rectangle rect = ClientRectangle;

            // Fill the entire button with the parent editor's background color. But if the editor is completely
            // painting the value for us, we end up with a hole in the toolbar. This is true even when we wholeheartedly
            // stuff the PaintValue with the full button size.
            Brush brush = new SolidBrush (m_parent.BackColor);
            // DrawRectangle covers Width+1 by Height+1 pixels, so the frame below subtracts 1 from
            // each. On a 20-pixel-wide button that draws columns 0 to 19 and stays inside the
            // client area.
            pe.Graphics.FillRectangle (brush, rect);
            brush.Dispose ();

            // Paint the value.
            m_parent.Editor.PaintValue (new PaintValueEventArgs (m_parent.Context, m_parent.Value, pe.Graphics, rect));

            // Frame it - for some reason this helps with the micro hole on toolbars.
            pe.Graphics.DrawRectangle (SystemPens.WindowText, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            }
        }
    }
