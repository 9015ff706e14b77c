using System;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// base class for simple mapping (takes a set of named definitions to alternative names...)
    /// </summary>
    public partial class BaseMap
        {
        /// <summary>
        /// Undefined doubles as "not yet computed", so a result of Undefined (both names empty) is
        /// recomputed on every read.
        /// </summary>
        private MappingType m_mappingType = MappingType.Undefined;

        private string m_sourceName;

        /// <summary>
        /// The name of the source definition to map (ECClass or ECProperty)
        /// </summary>
        internal string SourceName
            {
            get { return m_sourceName; }
            set
                {
                m_sourceName = value;
                // Setting a name clears the cached type so the next read of MappingType works it
                // out again from both names; without this a stale result would survive a rename.
                MappingType = MappingType.Undefined;
                }
            }

        private string m_targetName;

        /// <summary>
        /// The target name for the source defintion
        /// </summary>
        internal string TargetName
            {
            get { return m_targetName; }
            set
                {
                m_targetName = value;
                MappingType = MappingType.Undefined;
                }
            }

        /// <summary>
        /// The mapping type
        /// </summary>
        public virtual MappingType MappingType
            {
            get
                {
                // determine type only once, unless it was reset or set by a derived class
                if (MappingType.Undefined == m_mappingType)
                    {
                    // For example, source "A" with target "B" caches Renamed; source "A" with
                    // target "A" caches NoChange.
                    m_mappingType = DetermineMappingType();
                    }
                return m_mappingType;
                }
            // Derived classes may store a type directly; it stays in force until SourceName or
            // TargetName is set again.
            protected set { m_mappingType = value; }
            }

        }
    }
