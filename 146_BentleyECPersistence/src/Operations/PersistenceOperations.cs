using Bentley.ECObjects.Schema;

namespace Bentley.EC.Persistence.Operations
{
    /// <summary>
    /// Specifies the operations to take when a resource (Instance, Schema) conflict occurs
    /// </summary>
    public enum ResourceConflictHandling
    {
        /// <summary>
        /// Generate error related to the conflict and return to caller
        /// </summary>
        GenerateError = 0,
        /// <summary>
        /// Overwrite any local changes with the underlying persisted data
        /// </summary>
        OverwriteLocalChanges = 1,
        /// <summary>
        /// Keep the local changes regardless of the underlying state
        /// </summary>
        KeepLocalChanges = 2,
        Warn = 3
    }

    /// <summary>
    /// Specifies a numeric operator for property readjustment
    /// </summary>
    public enum UpdatePropertyValueOperator
    {
        /// <summary>
        /// Multiplication operator
        /// </summary>
        Multiply = 0,
        /// <summary>
        /// Addition operator
        /// </summary>
        Add = 1,
        /// <summary>
        /// Subtraction operator
        /// </summary>
        Subtract = 2,
        /// <summary>
        /// Division operator
        /// </summary>
        Divide = 3
    }

}
