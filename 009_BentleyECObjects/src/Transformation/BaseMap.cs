using System;
using Bentley.ECObjects.Diagnostics;
namespace Bentley.ECObjects.Transformation
    {
    ///<summary>
    /// This is base class for structures containing pre and post names for
    /// classes and class members for an EC schema
    /// For instance, when transforming an EC 1.1 schema into EC 2.0
    /// The name of a KindOfQuantity may change.
    /// A KoQMap object would have the pre and post names for that concept
    /// and two instances of this class (one for class names and one for
    /// property names) would capture all relevant information about a schema transformation.  
    /// </summary>
    public class BaseMap
        {
        /// <summary>
        /// MappingType is cached and recomputed whenever either name changes. It is never set
        /// directly.
        /// </summary>
        private MappingType m_mappingType = MappingType.Undefined;
        private string m_sourceName;
        private string m_targetName;

        /// <summary>
        /// Default constructor.  
        /// </summary>
        public BaseMap()
            {
            }

        #region Properties
        /// <summary>
        /// The name for an object in the context of the source schema.  This is the name of an SchemaObject.  If the MappingType is "deleted" the TargetName of a mapping will be null.
        /// </summary>
        internal string SourceName
            {
            get { return m_sourceName; }
            set
                {
                m_sourceName = value;
                // Setting SourceName alone gives Deleted until TargetName is also set. Callers see
                // interim states while filling in a map.
                m_mappingType = DetermineMappingType();
                }
            }
        /// <summary>
        /// The name of an object in the context of the target or destination schema. If the MappingType is "new," the SourceName of a mapping will be null.
        /// </summary>
        internal string TargetName
            {
            get { return m_targetName; }
            set
                {
                m_targetName = value;
                m_mappingType = DetermineMappingType();
                }
            }

        /// <summary>
        /// Returns the enumerated mapping as determined by the presence of null
        /// SourceName and TargetName properties.
        /// </summary>
        public virtual MappingType MappingType
            {
            get { return m_mappingType; }
            }
        #endregion

        /// <summary>
        /// Examples: null → "A" is New, "A" → null is Deleted, "A" → "B" is Renamed, "A" → "A" is
        /// NoChange, and null → null is Undefined.
        /// </summary>
        private MappingType DetermineMappingType()
            {
            if (this.m_sourceName == null && this.m_targetName == null) return MappingType.Undefined;
            if (this.m_sourceName == null) return MappingType.New;
            if (this.m_targetName == null) return MappingType.Deleted;
            // The comparison is ordinal and case-sensitive, so "Length" → "length" counts as
            // Renamed. Empty strings are not null, so "" → "A" is Renamed, not New.
            if (!string.Equals(this.m_sourceName, this.m_targetName)) return MappingType.Renamed;
            return MappingType.NoChange;
            }
        }
    }
