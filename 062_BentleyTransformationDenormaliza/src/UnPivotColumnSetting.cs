/*
 * One column rule for the unpivot: SourceHeader names an input column and TargetHeader its output
 * name. When IsUnpivotHeader is set, the column's cells are spread into label/value rows with
 * TargetHeader as the label; otherwise the column is kept under TargetHeader.
 */
using System.Xml.Serialization;

namespace Bentley.Transformation.Denormalization
    {
    public class UnPivotColumnSetting
        {
        /// <summary>
        /// Source Header name
        /// </summary>
        [XmlElement("SourceLabel")]
        public string SourceHeader;

        /// <summary>
        /// Destination header name
        /// </summary>
        [XmlElement("TargetLabel")]
        public string TargetHeader;

        /// <summary>
        /// Is this a demormalized or static column
        /// </summary>
        [XmlElement("IsUnpivotHeader")]
        public bool IsUnpivotHeader;

        /// <summary>
        /// Names both sides "New_Header" and marks the column as kept, not unpivoted.
        /// </summary>
        public UnPivotColumnSetting()
            : this ("New_Header", "New_Header")
            {
            }

        public UnPivotColumnSetting(UnPivotColumnSetting copy)
            : this(copy.SourceHeader, copy.TargetHeader, copy.IsUnpivotHeader)
            {
            }

        // constructor(s)
        public UnPivotColumnSetting(string source, string dest)
            : this (source, dest, false)
            {
            }

        // constructor(s)
        public UnPivotColumnSetting(string source, string dest, bool isUnPivot)
            {
            SourceHeader = source;
            TargetHeader = dest;
            IsUnpivotHeader = isUnPivot;
            }

        /// <summary>
        /// Shows the source column name only.
        /// </summary>
        public override string ToString()
            {
            return SourceHeader;
            }
        }
    }
