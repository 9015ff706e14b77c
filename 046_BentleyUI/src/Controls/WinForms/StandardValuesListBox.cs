using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// This is the control that gets opened up when the user clicks on the dropdown to see a list of standard values.
    /// </summary>
    internal class StandardValuesListBox : ListBox
        {
        private TypeEditorControl m_parent;

        /// <summary>
        /// StandardValuesListBox
        /// </summary>
        public StandardValuesListBox (TypeEditorControl parent) : base ()
            {
            m_parent = parent;
            BorderStyle = BorderStyle.None;
            // With IntegralHeight off, the editor can give the list any height, such as its
            // 200-pixel cap, without it snapping to whole rows.
            IntegralHeight = false;
            // Variable owner draw means OnDrawItem and OnMeasureItem do all item painting and
            // sizing.
            DrawMode = DrawMode.OwnerDrawVariable;
            }

        /// <summary>
        /// OnDrawItem
        /// </summary>
        protected override void OnDrawItem (DrawItemEventArgs e)
            {
            e.DrawBackground ();

            // The index can be -1, for example when the list is empty. The row then shows only its
            // background.
            if (e.Index < 0 || e.Index >= Items.Count)
                {
                return;
                }

            // Get the values and define a new rectangle for the text.
            object value = Items [e.Index];
            Rectangle rect = e.Bounds;

            // If the editor wants to paint its original value, we'll show a swatch to the left of the text area.
            if (m_parent.PaintValueSupported)
                {
                Pen pen = new Pen (ForeColor);
                try
                    {
                    Rectangle swatchrect = e.Bounds;
                    // One pixel shorter, so the swatch frame's bottom edge stays inside the row.
                    swatchrect.Height -= 1;
                    if (m_parent.ShowPreviewOnly)
                        {
                        // In preview-only mode the swatch fills the row, with 2 pixels left and 3
                        // right. Otherwise it is 20 wide at X+2, and the text starts 22 in. With a
                        // 150-wide row, the swatch spans 2 to 22 and the text 22 to 150.
                        swatchrect.X += 2;
                        swatchrect.Width -= 5;
                        }
                    else
                        {
                        swatchrect.Width = 20;
                        swatchrect.X += 2;
                        rect.X += 22;
                        rect.Width -= 22;
                        }

                    m_parent.Editor.PaintValue (value, e.Graphics, swatchrect);
                    e.Graphics.DrawRectangle (pen, swatchrect);
                    }
                finally
                    {
                    pen.Dispose ();
                    }
                }

            // Draw the value as text.
            if (!m_parent.ShowPreviewOnly || !m_parent.PaintValueSupported)
                {
                Brush textBrush = new SolidBrush (e.ForeColor);
                StringFormat sf = new StringFormat ();
                try
                    {
                    e.Graphics.DrawString (m_parent.GetValueAsText (value), this.Font, textBrush, rect, sf);
                    }
                finally
                    {
                    textBrush.Dispose ();
                    sf.Dispose ();
                    }
                }
            }

        /// <summary>
        /// OnMeasureItem
        /// </summary>
        protected override void OnMeasureItem (MeasureItemEventArgs e)
            {
            // Adds one pixel per row to the default height, leaving a gap below the height-1
            // swatch frame.
            e.ItemHeight += 1;
            }
        }
    }
