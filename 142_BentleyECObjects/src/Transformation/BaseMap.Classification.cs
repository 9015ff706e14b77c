/*
 * Classifies a map by its source and target names, treating null or empty as absent, so an absent
 * source means New and an absent target means Deleted.
 */
using System;

namespace Bentley.ECObjects.Transformation
    {
    public partial class BaseMap
        {
        internal MappingType DetermineMappingType ()
            {
            // This check must come first, or two absent names would be reported as New.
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
        /// Initializes a new instance of the <see cref="BaseMap"/> class.
        /// </summary>
        public BaseMap ()
            {
            }
        }
    }
