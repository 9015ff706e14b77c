using System;
using Bentley.DesignSync.Interfaces;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Controls
{
    /// <summary>
    /// EventsArgs for ObjectAcceptedStateValidatingEventArgs
    /// </summary>
    public class ObjectAcceptedStateValidatingEventArgs : EventArgs
    {
        /// <summary>
        /// Cancel starts false, so the accept state change goes ahead unless a handler sets it to
        /// true. Handlers see both old and new values to decide.
        /// </summary>
        public ObjectAcceptedStateValidatingEventArgs(IECKey ecKey, AcceptState newValue, AcceptState oldValue)
        {
            Cancel = false;
            ECKey = ecKey;
            NewValue = newValue;
            OldValue = oldValue;
        }

        /// <summary>
        /// IECKey
        /// </summary>
        public IECKey ECKey { get; private set; }

        /// <summary>
        /// AcceptState
        /// </summary>
        public AcceptState NewValue { get; private set; }

        /// <summary>
        /// AcceptState
        /// </summary>
        public AcceptState OldValue { get; private set; }

        /// <summary>
        /// For the user to validate and set to true
        /// </summary>
        public bool Cancel { get; set; }
    }
}
