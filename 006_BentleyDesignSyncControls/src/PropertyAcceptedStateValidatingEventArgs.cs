/*
 * Carries a proposed accept-state change for one property across a set of selected keys to
 * handlers, which may veto it through Cancel. The constructor fixes the keys, name and both
 * states.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bentley.DesignSync.Interfaces;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Controls
{
    /// <summary>
    /// EventsArgs for PropertyAcceptedStateValidatingEventArgs
    /// </summary>
    public class PropertyAcceptedStateValidatingEventArgs : EventArgs
    {
        private ReadOnlyCollection<IECKey> m_ecKeys;

        public PropertyAcceptedStateValidatingEventArgs(ReadOnlyCollection<IECKey> ecKeys, string propertyName, AcceptState newValue, AcceptState oldValue)
        {
            m_ecKeys = ecKeys;
            // Starts false, so the change goes ahead unless a handler sets it.
            Cancel = false;
            PropertyName = propertyName;
            NewValue = newValue;
            OldValue = oldValue;
        }

        /// <summary>
        /// IList of ECKeys
        /// </summary>
        public IList<IECKey> SelectedECKeys
        {
            get
            {
                // The list is a ReadOnlyCollection, so adding, removing or setting items through
                // this IList throws NotSupportedException; a null given to the constructor comes
                // back as null.
                return m_ecKeys;
            }
        }

        public AcceptState NewValue { get; private set; }

        public AcceptState OldValue { get; private set; }

        public string PropertyName { get; private set; }

        /// <summary>
        /// For the user to validate and set to true
        /// </summary>
        public bool Cancel { get; set; }
    }
}
