using System;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// base class for simple mapping (takes a set of named definitions to alternative names...)
    /// </summary>
    public class BaseMap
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

        /// <summary>
        /// Determines the mapping type
        /// </summary>
        internal MappingType DetermineMappingType()
            {
            // if no input names, we don't know what we're mapping, so undefined
            if (string.IsNullOrEmpty(m_sourceName) && (string.IsNullOrEmpty(m_targetName)))
                return MappingType.Undefined;

            // if source is null, the definition did not exist before.
            if (string.IsNullOrEmpty(m_sourceName))
                return MappingType.New;

            // if target is null, the source does not exist anymore.
            if (string.IsNullOrEmpty(m_targetName))
                return MappingType.Deleted;

            // if the source and the target name differ, the definition was renamed.
            if (!String.Equals(m_sourceName, m_targetName))
                {
                // The comparison is ordinal and case-sensitive, so names differing only in letter
                // case count as Renamed.
                return MappingType.Renamed;
                }

            // else, the names are the same and nothing changes.
            return MappingType.NoChange;
            }

        }
    }
