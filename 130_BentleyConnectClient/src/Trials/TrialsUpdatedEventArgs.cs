/*
 * Event data for a change in trials, carrying the trial product id, whether a trial was added or
 * an expired one found, and a list of extra name/value pairs.
 */
using System;
using System.Collections.Generic;


namespace Bentley.Connect.Client.Trials
{
    public class TrialsUpdatedEventArgs : EventArgs
    {
        public enum TrialUpdateEventType
        {
            TrialAdded,
            ExpiredTrialFound
        }

        public int TrialProductId { get; internal set; }
        public TrialUpdateEventType EventType { get; private set; }

        /// <summary>
        /// Starts as an empty list, so handlers can enumerate it without a null check unless it is
        /// replaced internally.
        /// </summary>
        public List<KeyValuePair<String, Object>> AdditionalData { get; internal set; } = new List<KeyValuePair<string, object>>();

        /// <summary>
        /// The event type defaults to TrialAdded when only the product id is passed.
        /// </summary>
        public TrialsUpdatedEventArgs(int trialProduct, TrialUpdateEventType type = TrialUpdateEventType.TrialAdded)
        {
            TrialProductId = trialProduct;
            EventType = type;
        }
    }
}
