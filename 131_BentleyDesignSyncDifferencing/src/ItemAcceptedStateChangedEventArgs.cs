using System;
using Bentley.DesignSync.Interfaces;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Differencing
    {
    /// <summary>
    /// Provides notifiction of State changes to an item.
    /// </summary>
    public class ItemAcceptedStateChangedEventArgs : EventArgs, IItemAcceptedStateChangedEventArgs
        {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemAcceptedStateChangedEventArgs"/> class.
        /// </summary>
        /// <param name="ecKey">The ec key.</param>
        /// <param name="newValue">The new value.</param>
        public ItemAcceptedStateChangedEventArgs(IECKey ecKey, AcceptState newValue)
            {
            // Both values are fixed at construction; the private setters keep the event arguments
            // unchanged for every handler.
            ECKey = ecKey;
            NewValue = newValue;
            }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the EC key.
        /// </summary>
        /// <value>The EC key.</value>
        public IECKey ECKey
            {
            get;
            private set;
            }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        /// <value>The new value.</value>
        public AcceptState NewValue
            {
            get;
            private set;
            }

        #endregion
        }
    }
