/*
 * Builds the drop-down list shown under a LevelFilterPopup: a "None" entry, a separator when there
 * are levels, then every LevelFilter from GetFilterList. The form sizes itself to the widest and
 * tallest level text. A click or Enter on a selectable row sets the accepted flag and closes the
 * form, while Escape closes it without accepting. The owning popup reads ValueAccepted and
 * SelectedValue when the form is closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;

using Bentley.UI.Controls.WinForms;
using Bentley.MicroStation.WinForms.Controls;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Filter list for level selection
    /// </summary>
    internal sealed partial class LevelFilterForm : IconPopup.DropDownFormBase
    {
        /// <summary>
        /// Creates a new Form derived from
        /// <see cref="IconPopup.DropDownFormBase"/>
        /// </summary>
        /// <param name="popup">The owner <see cref="MSIconPopup"/>
        /// The popup will position its self relative to the top
        /// left of its owner</param>
        public LevelFilterForm(MSIconPopup popup)
            : base(popup)
        {
            // result becomes true only after setup finishes, so the finally block disposes a
            // partly built form if any step throws.
            bool result = false;
            try
            {
                m_FilterList = new ImageListBox();
                m_FilterList.Dock = DockStyle.Fill;
                m_FilterList.BorderStyle = BorderStyle.None;
                m_FilterList.Click += ListClicked;

                // NB.   The EnableMouseTracking property is inherited from
                // IconListBoxBase. When is set to its default value of false,
                // the child items will not draw as if in a hot state when
                // the mouse cursor enters the list.

                m_FilterList.EnableMouseTracking = true;

                Controls.Add(m_FilterList);
                // Filters must be loaded before ComputeListSize, which measures the items already
                // in the list.
                LoadFilters();

                Color menuColor = m_FilterList.BackColor;
                BackColor = menuColor;

                System.Drawing.Size offsetParameters = new Size(4, 4);
                Size listSize = ComputeListSize();
                // The 4-pixel growth in each direction matches DockPadding.All = 2 on both sides.
                Size listFormSize = listSize + offsetParameters;
                Size = listFormSize;

                DockPadding.All = 2;
                result = true;
            }
            finally
            {
                if (!result)
                    Dispose(true);
            }
        }

        /// <summary>
        /// Returns null for no selection, for the separator row, and for any item whose type is not
        /// exactly LevelFilter.
        /// </summary>
        public LevelFilter SelectedValue
        {
            get
            {
                Object selected = m_FilterList.SelectedItem;
                if ((null != selected) && (selected.GetType() != typeof(SeparatorListBoxItem)))
                {
                    if (selected.GetType() == typeof(LevelFilter))
                        return (LevelFilter)selected;
                    else
                        return null;
                }

                return null;
            }
            set
            {
                m_FilterList.SelectedValue = value;
            }
        }

        public bool ValueAccepted
        {
            get
            {
                return m_Accepted;
            }
        }

        private Boolean HasValidSelection()
        {
            bool result;
            // Index 0 is always "None". Index 1 is the separator whenever levels were loaded, so
            // it is rejected; with no levels the list has one row, and index 1 never arises.
            if ((-1 != m_FilterList.SelectedIndex)
                && (1 != m_FilterList.SelectedIndex))/* invalid only in this case */
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Items are added first and the separator and "None" are inserted at index 0 afterwards,
        /// which leaves the order None, separator, levels.
        /// </summary>
        private void LoadFilters()
        {
            List<LevelFilter> levels = GetFilterList();
            foreach (LevelFilter level in levels)
            {
                m_FilterList.Items.Add(level);
            }

            if (m_FilterList.Items.Count > 0)
            {
                m_FilterList.Items.Insert(0, new SeparatorListBoxItem());
            }
            m_FilterList.Items.Insert(0, GetNoneFilter());
        }

        /// <summary>
        /// Clicks on the separator or on no row do nothing and leave the form open.
        /// </summary>
        private void ListClicked(Object sender, EventArgs e)
        {
            if (HasValidSelection())
            {
                m_Accepted = true;
                Close();
            }
        }

        /// <summary>
        /// Measures only LevelFilter items, "None" included, taking the widest and tallest text.
        /// With five rows, a widest text of 80 and height 15, ItemHeight becomes 15 and the size is
        /// (90, 5*15+4 = 79).
        /// </summary>
        private Size ComputeListSize()
        {
            int height;
            int maxWidth = 0;
            int maxHeight = 0;

            for (height = 0; height < m_FilterList.Items.Count; height++)
            {
                Object item = m_FilterList.Items[height];
                if (typeof(LevelFilter) == item.GetType())
                {
                    Size size = TextRenderer.MeasureText(item.ToString(), m_FilterList.Font);
                    if (size.Width > maxWidth)
                        maxWidth = size.Width;

                    if (size.Height > maxHeight)
                        maxHeight = size.Height;
                }
            }
            // Every row is given the tallest measured text height, separator included, so the
            // height formula below holds.
            m_FilterList.ItemHeight = maxHeight;
            Size result = new Size(maxWidth + 10, m_FilterList.Items.Count * m_FilterList.ItemHeight + 4);

            return result;
        }

        protected sealed override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Forwards focus to the list so that keyboard navigation works at once.
            m_FilterList.Focus();
        }

        protected sealed override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Enter:
                    // Enter is always consumed, but it closes the form only on a selectable row.
                    if (HasValidSelection())
                    {
                        m_Accepted = true;
                        Close();
                    }
                    return true;
                case Keys.Escape:
                    // Closes without setting m_Accepted, so the owner keeps its previous value.
                    Close();
                    return true;
                default:
                    return base.ProcessDialogKey(keyData);
            }
        }

        /// <summary>
        /// The list of values
        /// </summary>
        private ImageListBox m_FilterList;

        /// <summary>
        /// The selected index of the previous value before
        /// the list was opened
        /// </summary>
        private int m_PreviousSelection = -1;
        /// <summary>
        /// Set only by a click or Enter on a selectable row and read through ValueAccepted.
        /// </summary>
        private bool m_Accepted = false;

        #region Static Methods and Member Variables

        /// <summary>
        /// A new instance is returned on each call; the popup compares by name and Id, not by
        /// reference.
        /// </summary>
        public static LevelFilter GetNoneFilter()
        {
            return new LevelFilter("None");
        }

        #endregion
    }
}
