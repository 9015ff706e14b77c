using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// A combo box over group display items (groups and the items under them); it tells its
    /// listeners when the chosen item changes.
    /// </summary>
    public class GroupComboBox : ComboBox
    {
        private readonly List<GroupDisplayItem> m_dropDownItems = new List<GroupDisplayItem>();

        public event EventHandler SelectionChanged;

        /// <summary>The entries offered in the drop-down; they are shown the next time it opens.</summary>
        public List<GroupDisplayItem> DropDownItems
        {
            get { return m_dropDownItems; }
        }

        public GroupDisplayItem SelectedDisplayItem
        {
            get { return SelectedItem as GroupDisplayItem; }
        }

        /// <summary>The text shown while nothing is typed or chosen.</summary>
        public string PromptText { get; set; }

        public bool ShowMatchesForTextInput { get; set; }

        public bool ShowToolTips { get; set; }

        /// <summary>Clears the choice and the typed text.</summary>
        public void ResetComboBox()
        {
            SelectedIndex = -1;
            Text = string.Empty;
        }

        protected override void OnDropDown(EventArgs e)
        {
            Items.Clear();
            Items.AddRange(m_dropDownItems.ToArray());
            base.OnDropDown(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }
    }
}
