using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Operations;

namespace Bentley.ECExchange
{
    /// <summary>
    /// Processes the result of an operation execution on backed resources.
    /// </summary>
    internal interface IBackedResourceProcessor
    {
        /// <summary>
        /// Processes the execution result.
        /// </summary>
        /// <param name="executionResult">The execution result to process.</param>
        bool ProcessExecutionResult(ExecutionResult<IECInstance> executionResult);
    }
}
