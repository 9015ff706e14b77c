using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Controls
{
    /// <summary>
    /// EventArgs for extentions to handle diff grid custom property creation and read-only validation events
    /// </summary>
    public class PropertyRowAddingEventArgs : EventArgs
    {
        /// <summary>
        /// Held as a read-only collection, so handlers cannot add or remove keys through
        /// SelectedECKeys.
        /// </summary>
        private ReadOnlyCollection<IECKey> m_ecKeys;

        /// <summary>
        /// Constructor
        /// </summary>
        public PropertyRowAddingEventArgs(string propertyName, ReadOnlyCollection<IECKey> ecKeys)
        {
            this.PropertyName = propertyName;
            this.m_ecKeys = ecKeys;
            // SetReadOnly is left at its default of false, so a row is added editable and kept
            // unless a handler sets one of these flags.
            this.Cancel = false;
        }

        /// <summary>
        /// PropertyName
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// IECKey collection
        /// </summary>
        public IList<IECKey> SelectedECKeys
        {
            // Exposed as IList, but the underlying collection is read-only, so Add, Remove or
            // indexed set throw NotSupportedException.
            get
            {
                return m_ecKeys;
            }
        }

        /// <summary>
        /// For the user to validate and set to true
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// For the user to validate and set to true
        /// </summary>
        public bool SetReadOnly { get; set; }
    }

    /// <summary>
    /// EventArgs for extentions to handle diff grid custom RelatedItemsAsProperty row creation and read-only validation events
    /// </summary>
    public class RelatedItemsAsPropertyRowAddingEventArgs : PropertyRowAddingEventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RelatedItemsAsPropertyRowAddingEventArgs(string relationshipClassName, ReadOnlyCollection<IECKey> ecKeys)
            : base(relationshipClassName, ecKeys)
        {
        }
    }
}
