using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// Use the dropdown list portion of a property editor control to display a list of standard values.
    /// </summary>
    internal class StandardValuesUIEditor : UITypeEditor
        {
        /// <summary>
        /// The list box and the editor service are made on the first EditValue and reused on every
        /// later open.
        /// </summary>
        private TypeEditorControl m_parent;
        private StandardValuesListBox m_listbox;
        private IWindowsFormsEditorService m_edSvc;

        /// <summary>
        /// StandardValuesUIEditor
        /// </summary>
        public StandardValuesUIEditor (TypeEditorControl parent) : base ()
            {
            m_parent = parent;
            }

        /// <summary>
        /// GetEditStyle
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
            {
            // We always want to show the dropdown arrow when we display a standard values list.
            return UITypeEditorEditStyle.DropDown;
            }

        /// <summary>
        /// EditValue
        /// </summary>
        public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
            // Get an instance of the IWindowsFormsEditorService that will give us a DropDownControl.
            if (m_edSvc == null)
                m_edSvc = (IWindowsFormsEditorService) provider.GetService (typeof (IWindowsFormsEditorService));

            // Without an editor service the value comes back unchanged.
            if (null != m_edSvc)
                {
                // Create the listbox.
                if (null == m_listbox)
                    {
                    m_listbox = new StandardValuesListBox (m_parent);
                    // Attached once, since the list box is created once. Any selection change
                    // closes the drop-down.
                    m_listbox.SelectedIndexChanged += new EventHandler (OnListBoxChanged);
                    }

                // Set the items. Note that even though we defined an editor for this item in the Name property, since
                // it's demand-created the standard value conversion is not applicable to the list items. Instead we'll
                // get called here with the list items themselves.
                object [] values = m_parent.GetStandardValues ();

                // Measure the string and set the width to at least what we'll need for the widest value, remembering to
                // give room for the swatch if the value paints itself.
                int width = 0;
                Font font = m_listbox.Font;

                // Refilled on every open, since GetStandardValues is called again each time.
                m_listbox.Items.Clear ();
                using (Graphics g = m_listbox.CreateGraphics ())
                    {
                    foreach (object val in values)
                        {
                        // Contains compares with Equals, so equal values appear only once.
                        if (!m_listbox.Items.Contains (val))
                            {
                            var ctext = m_parent.GetValueAsText (val);
                            // In preview-only mode no text is measured, and the width comes only
                            // from the swatch room and the editor's own width.
                            if (!m_parent.ShowPreviewOnly)
                                {
                                width = (int) Math.Max (width, g.MeasureString (ctext, font).Width);
                                }

                            m_listbox.Items.Add (val);
                            }
                        }
                    }
                if (m_parent.PaintValueSupported)
                    {
                    // 24 pixels covers the list box's 22-pixel text offset plus 2 spare.
                    width += 24;
                    }

                // Size the listbox.
                Rectangle bounds = m_parent.Bounds;
                // A value that is not among the items leaves nothing selected.
                m_listbox.SelectedItem = value;
                // At least one text line plus 2 and at most 200 pixels. With a 13-pixel font and a
                // preferred height of 400, the result is 200.
                m_listbox.Height = Math.Max (font.Height + 2, Math.Min (200, m_listbox.PreferredHeight));
                // Never narrower than the editor control itself.
                m_listbox.Width = Math.Max (width, bounds.Width);

                // Open it up.
                m_edSvc.DropDownControl (m_listbox);
                // With no selection, the original value is kept.
                if (null != m_listbox.SelectedItem)
                    return m_listbox.SelectedItem;
                }

            return value;
            }

        /// <summary>
        /// Event: OnListBoxChanged
        /// </summary>
        private void OnListBoxChanged (object sender, EventArgs e)
            {
            // Dismiss the listbox when the user changes the selection.
            m_edSvc.CloseDropDown ();
            }
        }
    }
