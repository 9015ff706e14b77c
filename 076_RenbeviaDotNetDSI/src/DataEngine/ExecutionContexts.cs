using System.Collections;
using System.Collections.Generic;

namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    /// Set of Execution Context.
    /// </summary>
    public class ExecutionContexts : IEnumerable
    {
        #region Fields

        private IList<ExecutionContext> m_Contexts = new List<ExecutionContext>();

        #endregion

        #region Constructors

        /// <summary>
        /// Generates an execution context out of all the input data rows that are passed to it.
        /// </summary>
        /// <param name="metadata">Metadata of each parameter contained within, contained in an IList.</param>
        /// <param name="inputData">Data passed in; each row is contained within an IList.</param>
        public ExecutionContexts(
            IList<ParameterMetadata> metadata,
            IList<IList<ParameterInputValue>> inputData)
        {
            // Metadata must be set before CreateContexts, because the loop reads it for every row.
            Metadata = metadata;

            CreateContexts(inputData);
        }

        #endregion // Constructors

        #region Properties

        public int Count
        {
            get
            {
                return m_Contexts.Count;
            }
        }

        public IList<ParameterMetadata> Metadata { get; private set; }

        public ExecutionContext this[int index]
        {
            get
            {
                return m_Contexts[index];
            }
        }

        #endregion // Properties

        #region IEnumerable Overrides

        /// <summary>
        /// Returns the enumerator for this object.
        /// </summary>
        /// <returns>An enumerator for the ExecutionContext list.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Contexts.GetEnumerator();
        }

        #endregion // IEnumerable Overrides

        #region Helper Methods

        /// <summary>
        /// Builds one context for each input row, in input order, so context i matches row i.
        /// </summary>
        private void CreateContexts(IList<IList<ParameterInputValue>> inputData)
        {
            foreach (IList<ParameterInputValue> row in inputData)
            {
                // Each row gets its own output slots, so the rows do not share output values.
                IList<ParameterOutputValue> contexts = new List<ParameterOutputValue>();
                foreach (ParameterMetadata parameter in Metadata)
                {
                    // Input-only parameters get no slot, so the output list is shorter than
                    // Metadata whenever input-only parameters are present.
                    if ((ParameterDirection.InputOutput == parameter.Direction) ||
                        (ParameterDirection.Output == parameter.Direction))
                    {
                        contexts.Add(new ParameterOutputValue(parameter));
                    }
                }

                m_Contexts.Add(new ExecutionContext(row, contexts));
            }
        }

        #endregion // Helper Methods
    }
}
