using System;

namespace Bentley.DesignSync.Events.ApplicationSettings
    {
    /// <summary>
    /// Data of the application settings' KeyValueChanged event: the key whose value was added, changed or removed.
    /// </summary>
    public class KeyValueChangedEventArgs<TKey> : EventArgs
        {
        public KeyValueChangedEventArgs (TKey key)
            {
            Key = key;
            }

        /// <summary>The key whose value changed.</summary>
        public TKey Key { get; private set; }
        }
    }
