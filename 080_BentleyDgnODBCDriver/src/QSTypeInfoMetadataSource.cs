using System.Collections.Generic;

using Renbevia.DotNetDSI;
using Renbevia.DotNetDSI.DataEngine;

namespace Bentley.DgnODBCDriver
{
    /// <summary>
    /// Type information: one row for each SQL type the driver's tables give their columns, restricted to one type
    /// when the restrictions name a DATA_TYPE.
    /// </summary>
    internal class QSTypeInfoMetadataSource : IMetadataSource
    {
        private static readonly SqlType[] s_types = { SqlType.WChar, SqlType.WVarChar, SqlType.TinyInt, SqlType.SmallInt, SqlType.Integer, SqlType.BigInt, SqlType.Real, SqlType.Double, SqlType.Type_Time };

        private List<TypeMetadata> m_types = new List<TypeMetadata>();
        private int m_current = -1;

        public QSTypeInfoMetadataSource(IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            string dataType;
            if (restrictions == null || !restrictions.TryGetValue(MetadataSourceColumnTag.DATA_TYPE, out dataType))
                dataType = null;
            foreach (SqlType type in s_types)
                if (dataType == null || ((int)type).ToString() == dataType)
                    m_types.Add(TypeMetadata.CreateTypeMetadata(type));
        }

        public void CloseCursor()
        {
        }

        public bool GetMetadata(MetadataSourceColumnTag columnTag, long offset, long maxSize, out object out_data)
        {
            TypeMetadata type = m_types[m_current];
            switch (columnTag)
            {
                case MetadataSourceColumnTag.DATA_TYPE_NAME:
                    out_data = type.TypeName;
                    break;
                case MetadataSourceColumnTag.DATA_TYPE:
                case MetadataSourceColumnTag.SQL_DATA_TYPE:
                    out_data = (short)type.Type;
                    break;
                case MetadataSourceColumnTag.COLUMN_SIZE:
                    out_data = type.Type == SqlType.WVarChar || type.Type == SqlType.WChar ? 255 : (int)type.Precision;
                    break;
                case MetadataSourceColumnTag.NULLABLE:
                    out_data = (short)Nullability.Nullable;
                    break;
                case MetadataSourceColumnTag.SEARCHABLE:
                    out_data = (short)Searchable.Searchable;
                    break;
                default:
                    out_data = null;
                    break;
            }
            return false;
        }

        public bool MoveToBeforeFirstRow()
        {
            m_current = -1;
            return true;
        }

        public bool MoveToNextRow()
        {
            return ++m_current < m_types.Count;
        }

        public void Dispose()
        {
        }
    }
}
