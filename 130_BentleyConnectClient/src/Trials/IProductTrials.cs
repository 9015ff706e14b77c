// Written from its implementation (TrialsProvider) and callers (TrialsViewModel, ApplicationsControlViewModel,
// LearningViewModel): the user's product trials and the event of their change.
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Client.Trials
{
    public interface IProductTrials
    {
        event EventHandler<TrialsUpdatedEventArgs> TrialsUpdated;
        List<ProductTrial> GetTrials();
        bool HasTrials();
    }
}
