namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Carrier for a value that counts how often it has been assigned.
    /// </summary>
    public struct AssignmentCounted<T>
        {
        private T m_value;
        /// <summary>
        /// Counts sets, not distinct values, so setting the same value twice gives a count of 2.
        /// </summary>
        private int m_numAssignments;

        /// <summary>
        /// The value; each set counts as an assignment.
        /// </summary>
        public T Value
            {
            get { return m_value; }
            set
                {
                m_value = value;
                m_numAssignments++;
                }
            }

        /// <summary>
        /// True if the value has been assigned at least once.
        /// </summary>
        public bool HasValue
            {
            get { return m_numAssignments > 0; }
            }

        /// <summary>
        /// Number of assignments.
        /// </summary>
        public int AssignmentCount
            {
            get { return m_numAssignments; }
            }

        /// <summary>
        /// Clear the value and the assignment count.
        /// </summary>
        public void Reset ()
            {
            m_numAssignments = 0;
            // The struct is a value type, so Reset changes only this copy.
            m_value = default(T);
            }

        /// <summary>
        /// Construct with a value, counted as one assignment.
        /// </summary>
        public AssignmentCounted (T value)
            {
            m_numAssignments = 1;
            m_value = value;
            }
        }
    }
