using Bentley.EC.DBStructure;
namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This token informs that a, value selected from the provided tablle column, is to be placed in this position
    /// </summary>
    public class ColumnValueReferenceToken : Token
        {
        /// <summary>
        /// Creates a new ColumnValueReferenceToken
        /// </summary>
        /// <param name="tc">The column whose value should be used at this point in the token sequence</param>
        public ColumnValueReferenceToken(TableColumn tc) : base(tc) { }

        /// <summary>
        /// Gets the referenced ColumnValue Token
        /// </summary>
        /// <value>The column whose value is referenced at this point in the token sequence</value>
        public TableColumn ReferencedColumn
            {
            // The value is the TableColumn passed in, not a copy, so later changes to that column
            // show through this token.
            get
                {
                // Null if Value is not a TableColumn, in which case ToString throws on FullName.
                return Value as TableColumn;
                }
            }

        /// <summary>
        /// Returns the full name of the referenced table column preceded by an AT (@) symbol
        /// <para>Overrides base class implementation</para>
        /// </summary>
        /// <returns></returns>
        public override string ToString()
            {
            // The '@' form is used only by TokenSequence.ToString; the converter emits a
            // placeholder for this token instead.
            return "@" + ReferencedColumn.FullName;
            }
        }

    /// <summary>
    /// This token informs the value of the column point at by a Primary Key is to be placed at this point
    /// </summary>
    public class PrimaryKeyColumnReferenceToken : ColumnValueReferenceToken
        {
        /// <summary>
        /// Creates a new PrimaryKeyColumnValueReference toke
        /// </summary>
        /// <param name="tc">The id column of a table</param>
        public PrimaryKeyColumnReferenceToken(TableColumn tc) : base(tc) { }
        }
    }
