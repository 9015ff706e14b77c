using Bentley.Collections;
using Bentley.EC.Persistence;

namespace Bentley.DgnECPlugin
    {
    /// <summary>
    /// Value accessor for ProcessedInstanceTracker object which helps track ECInstances that were touched or deleted during a DGN
    /// ECInstance operation.
    /// </summary>
    public class ProcessedInstancesAccessor : NamedValueAccessor<ProcessedInstancesAccessor, ProcessedInstanceTracker> { }
    }
