/*
 * Event arguments carrying a trial product id, given to the constructor and read-only outside this
 * assembly.
 */
using System;

namespace Bentley.Connect.Client.Framework
{
    public class TrialsChangedEventArgs : EventArgs
    {
        public int TrialProductId { get; internal set; }

        public TrialsChangedEventArgs(int trialProduct)
        {
            TrialProductId = trialProduct;
        }
    }
}
