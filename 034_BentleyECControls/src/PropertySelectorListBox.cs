/*
 * Draws a dimmed, centered, italic loading message instead of the list until Initialized is set to
 * true. After that, normal list drawing takes over. The message text comes from
 * PropertySelectorControl's resources when the control is built.
 */
using System;
using System.Windows.Forms;
using Bentley.ECObjects.Schema;
using System.Drawing;
using Bentley.EC.Persistence.Query;
using System.ComponentModel;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Formatting;
using Bentley.EC.Controls;
using Bentley.EC.Persistence.FullTextSearch;

namespace Bentley.EC.Controls
    {
    internal class PropertySelectorListBox : AutoCompleteListBox
        {
        private bool m_initialized;

        private string m_stringLoading = String.Empty;
        public PropertySelectorListBox()
            {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PropertySelectorControl));
            m_stringLoading = (string)resources.GetObject("Text_Loading");
            }

        public bool Initialized
            {
            get { return m_initialized; }
            set
                {
                m_initialized = value;
                // Forces an immediate repaint so OnPaint switches between the loading message and
                // the list at once.
                Refresh();
                }
            }

        protected override void OnPaint(PaintEventArgs e)
            {
            if (!m_initialized)
                {
                // Leaves one blank line of font height above the message and keeps the bottom edge
                // at the client bottom; with a 13-pixel font and a 200-pixel client, the area is
                // y=13, height 187.
                Rectangle rect = new Rectangle(0, Font.Height, ClientRectangle.Width, ClientRectangle.Height - Font.Height);

                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Near;
                format.Alignment = StringAlignment.Center;

                // The italic copy of the font is disposed right after drawing.
                using (Font font = new Font(Font, FontStyle.Italic))
                    ControlPaint.DrawStringDisabled(e.Graphics, m_stringLoading, font, BackColor, rect, format);
                }
            else
                {
                base.OnPaint(e);
                }
            }

        }

    }
