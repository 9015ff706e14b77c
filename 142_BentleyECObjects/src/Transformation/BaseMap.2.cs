using System;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Classifies one name mapping from a source schema to a target schema by comparing the two
    /// names.
    /// </summary>
    public class BaseMap
        {
        private string m_sourceName;
        private string m_targetName;

        internal string SourceName
            {
            get
                {
                return m_sourceName;
                }
            set
                {
                m_sourceName = value;
                // Resetting to Undefined makes the next read of MappingType recompute it from the
                // new names.
                MappingType = MappingType.Undefined;
                }
            }
        internal string TargetName
            {
            get
                {
                return m_targetName;
                }
            set
                {
                m_targetName = value;
                MappingType = MappingType.Undefined;
                }
            }
        public virtual MappingType MappingType
            {
            get
                {
                // Undefined doubles as "not yet computed", so a map whose names are both empty is
                // recomputed on every read.
                if (MappingType.Undefined == m_mappingType)
                    m_mappingType = DetermineMappingType();

                return m_mappingType;
                }
            protected set
                {
                m_mappingType = value;
                }
            }
        /// <summary>
        /// Empty and null names are treated alike. Examples: ("", "B") gives New, ("A", null) gives
        /// Deleted, ("A", "a") gives Renamed because the comparison is ordinal and case-sensitive,
        /// and ("A", "A") gives NoChange.
        /// </summary>
        internal MappingType DetermineMappingType ()
            {
            if (String.IsNullOrEmpty(m_sourceName) && String.IsNullOrEmpty(m_targetName))
                return MappingType.Undefined;
            else if (String.IsNullOrEmpty(m_sourceName))
                return MappingType.New;
            else if (String.IsNullOrEmpty(m_targetName))
                return MappingType.Deleted;
            else if (!String.Equals(m_sourceName, m_targetName))
                return MappingType.Renamed;
            else
                return MappingType.NoChange;
            }

        /// <summary>
        /// Starts as Undefined, so the type is computed lazily on the first read.
        /// </summary>
        private MappingType m_mappingType = MappingType.Undefined;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseMap"/> class.
        /// </summary>
        public BaseMap ()
            {
            }
        }
    }
