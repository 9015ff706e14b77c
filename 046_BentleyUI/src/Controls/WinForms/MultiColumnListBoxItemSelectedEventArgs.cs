using System;

namespace Bentley.UI.Controls.WinForms {
    /// <summary>
    /// Provides data for the <see cref="MultiColumnListBox.ItemSelected"/> event.
    /// </summary>
    public class MultiColumnListBoxItemSelectedEventArgs<ItemDataType> :  EventArgs {
        #region instance fields
        /// <summary>
        /// Set only by the constructor and read-only afterwards, so handlers all see the same item.
        /// It may be null when ItemDataType is a reference type.
        /// </summary>
        private ItemDataType m_selectedItem;
        #endregion

        #region properties
        /// <summary>
        /// Gets the item that was selected.
        /// </summary>
        public ItemDataType SelectedItem {get { return m_selectedItem; } }
        #endregion
        #region Public Methods
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiColumnListBoxItemSelectedEventArgs{ItemDataType}"/> class.
        /// </summary>
        public MultiColumnListBoxItemSelectedEventArgs( ItemDataType selectedItem ) {
            this.m_selectedItem = selectedItem;
            }
        #endregion
        }
    }
