/*
 * Shows a drop-down list of level filters under the popup button and records whether the user
 * picked one. LoadFilters builds the list with a "none" entry at index 0, a separator at index 1
 * when other filters exist, and then the filters. ComputeListSize uses that list to size the form,
 * and HasValidSelection decides when a click or Return counts as acceptance. The owning popup
 * reads SelectedValue only when ValueAccepted is true.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Bentley.UI.Controls.WinForms;
using static Bentley.UI.Controls.WinForms.IconPopup;
using Bentley.MicroStation.WinForms.Controls;

namespace Bentley.ClashDetection
{
    internal sealed partial class LevelFilterForm : DropDownFormBase
    {
        private ImageListBox m_FilterList;

        /// <summary>
        /// Starts at -1, the list box's value for no selection.
        /// </summary>
        private int m_PreviousSelection = -1;

        /// <summary>
        /// Set only when the list closes on a valid choice; closing with Escape leaves it false.
        /// </summary>
        private bool m_Accepted = false;

        private bool HasValidSelection()
        {
            // Index 1 is the separator whenever one was inserted, so it is rejected along with "no
            // selection".
            if (-1 != m_FilterList.SelectedIndex && 1 != m_FilterList.SelectedIndex)
            {
                // we have selected either a level or the 'none' item
                return true;
            }

            return false;
        }

        private void LoadFilters()
        {
            foreach (LevelFilter item in GetFilterList())
            {
                m_FilterList.Items.Add(item);
            }

            // The separator is added only when real filters follow; otherwise the list holds just
            // the "none" entry.
            if (m_FilterList.Items.Count > 0)
            {
                m_FilterList.Items.Insert (0, new SeparatorListBoxItem());
            }

            // Inserted last at index 0 so that "none" stays first, above the separator.
            m_FilterList.Items.Insert(0, GetNoneFilter());
        }

        private void ListClicked(object sender, EventArgs e)
        {
            if (HasValidSelection())
            {
                m_Accepted = true;
                Close();
            }
        }

        private Size ComputeListSize()
        {
            int maxWidth = 0;
            int maxHeight = 0;

            for (int idx = 0; idx < m_FilterList.Items.Count; idx += 1)
            {
                object value = m_FilterList.Items[idx];
                // Only items whose exact type is LevelFilter are measured, so the separator never
                // affects the width or the item height.
                if (typeof (LevelFilter) == value.GetType())
                {
                    // Compute a size from the text
                    Size iconSize = TextRenderer.MeasureText(value.ToString(), m_FilterList.Font);

                    if (iconSize.Width > maxWidth)
                    {
                        maxWidth = iconSize.Width;
                    }

                    if (iconSize.Height > maxHeight)
                    {
                        maxHeight = iconSize.Height;
                    }
                }
            }

            // force the item heights to use the computed text height
            m_FilterList.ItemHeight = maxHeight;

            // Compute the final width/height of the list based on current items and
            // item height - also constrain the width and height for the control.
            Size finalSize;
            // The padding is fixed: for example, a widest text of 80 with 3 items of height 15
            // gives 90 by 49, and the constructor then adds 4 to each.
            finalSize = new Size(maxWidth + 10, (m_FilterList.Items.Count * m_FilterList.ItemHeight) + 4);

            return finalSize;
        }

        protected sealed override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Passes focus to the list so arrow keys and Return act on it at once.
            m_FilterList.Focus();
        }

        protected sealed override bool ProcessDialogKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Escape:
					Close();
					return true;

				case Keys.Return:
                    if (HasValidSelection())
                    {
                        m_Accepted = true;
                        Close();
                    }
					// The key is consumed even when the selection is invalid, so Return on the
					// separator does nothing.
					return true;
			}

			return base.ProcessDialogKey(keyData);
		}

        public LevelFilterForm(MSIconPopup control)
            : base(control as IconPopup)
        {
            // If any setup step throws, the finally block disposes the half-built form before the
            // exception propagates.
            bool fSuccess = false;

            try
            {
                m_FilterList = new ImageListBox();
                m_FilterList.Dock = DockStyle.Fill;
                m_FilterList.BorderStyle = BorderStyle.None;
                m_FilterList.Click += ListClicked;
                m_FilterList.EnableMouseTracking = true;
                Controls.Add(m_FilterList);

                LoadFilters();

                // Matching the form's background to the list, together with the 2-pixel dock
                // padding, makes the border blend with the list.
                Color backgroundColor = m_FilterList.BackColor;
                BackColor = backgroundColor;

                Size size = new Size(4, 4);
                Size finalSize = ComputeListSize() + size;

                Size = finalSize;
                DockPadding.All = 2;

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

        public LevelFilter SelectedValue
        {
            set
            {
                m_FilterList.SelectedValue = value;
            }

            get
            {
                object val = m_FilterList.SelectedItem;
                // A separator or any other item type reads as null rather than being cast.
                if ((null != val) && (val.GetType() != typeof (SeparatorListBoxItem)))
                {
                    if (val.GetType() == typeof (LevelFilter))
                    {
                        return (LevelFilter)val;
                    }
                }

                return null;
            }
        }

        public bool ValueAccepted
        {
            get
            {
                return m_Accepted;
            }
        }
    }
}
