namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// Document the namespace
    /// </summary>
    /// <remarks>
    /// The MS tools do not document a namespace if it has no added documentation.
    /// </remarks>
    internal class NamespaceDoc
        {
        /// <summary>
        /// Has no state or behaviour; the type only carries the namespace documentation.
        /// </summary>
        public NamespaceDoc ()
            {
            }
        }
    }
