using Bentley.EC.DBStructure;
namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This token represents either a: column or a table.column.
    /// <para>Derived classes: <see cref="Bentley.EC.SchemaMapping.SQLBuilder.ColumnToken"/></para>
    /// </summary>
    public class TableColumnToken : Token
        {
        /// <summary>
        /// Table name captured at construction; HasAlias compares it with the current
        /// TableColumn.TableName.
        /// </summary>
        private string m_NonAliasedTableName;
        /// <summary>
        /// Creates a new TableColumToken
        /// </summary>
        /// <param name="tc">The TableColumn object this token represents.</param>
        public TableColumnToken(TableColumn tc) : base (tc.Clone())
            {
            // Taken from the clone, so renaming the table on this token never changes the caller's
            // TableColumn.
            m_NonAliasedTableName = this.TableColumn.TableName;
            }

        /// <summary>
        /// Returns the full name of the underlying TableColumn object
        /// <para>Overrides base class implementation</para>
        /// </summary>
        /// <returns>Full name of the table column</returns>
        public override string ToString()
            {
            // Uses the current, possibly aliased, table name.
            return this.TableColumn.FullName;
            }

        /// <summary>
        /// Retrieves the TableColumn object this token represents.
        /// </summary>
        /// <value>A deep copy of the TableColumn object used to create this token.</value>
        public TableColumn TableColumn
            {
            // Returns the token's own clone, so setting TableName on the result changes this
            // token's output.
            get
                {
                return (TableColumn)this.Value;
                }
            }
        /// <summary>
        /// Indicates this column's parent table has an Alias.
        /// </summary>
        /// <value>True when the parent is aliased</value>
        public bool HasAlias
            {
            // True as soon as TableColumn.TableName has been changed away from the captured name,
            // e.g. table1 after ReplaceTableWithAlias.
            get
                {
                // Ordinal string comparison; a rename differing only in case still counts as an
                // alias.
                return ((m_NonAliasedTableName != this.TableColumn.TableName) ? true : false);
                }
            }

        /// <summary>
        /// Manipulates the original table name, backing instance variable of HasAlias Property
        /// </summary>
        /// <remarks>Must be used in conjunction with setting of TableColumn.TableName</remarks>
        /// <example>
        /// Consider the following  TokenSequence<br />
        /// <pre>
        /// [0] TableColumnToken - m_NonAliasedTableName = [ecdbmap_abp_table1] | TableColumn.TableName = [ecdbmap_abp_table1]
        /// [1] SeprarorToken
        /// [2] TableColumnToken - m_NonAliasedTableName = [ecdbmap_abp_table2] | TableColumn.TableName = [ecdbmap_abp_table2]
        /// </pre>
        /// Passing that to something along the lines of:
        /// <code>
        /// tokenSequence.ReplaceTableWithAlias("ecdbmap_abp_table1","table1")
        /// </code>
        /// results in the token sequence below:
        /// <pre>
        /// [0] TableColumnToken - m_NonAliasedTableName = [ecdbmap_abp_table1] | TableColumn.TableName = [table1]
        /// [1] SeprarorToken
        /// [2] TableColumnToken - m_NonAliasedTableName = [ecdbmap_abp_table2] | TableColumn.TableName = [ecdbmap_abp_table2]
        /// </pre>
        /// Then, after SQLBuilderHelper.CreateSelectWhereStatement
        /// When initially created
        /// <pre>
        /// [0] TableColumnToken - m_NonAliasedTableName = INITIALLY/IMMUTABLY SET TO = [ecdbmap_abp_table1] | TableColumn.TableName = VARIABLY MODIFEID [ecdbmap_abp_table1 -> table1]
        /// [1] SeprarorToken
        /// [2] TableColumnToken - m_NonAliasedTableName = INITIALLY/IMMUTABLY SET TO = [ecdbmap_abp_table2] | TableColumn.TableName = VARIABLY MODIFEID [ecdbmap_abp_table2 -> table1400]
        /// </pre> 
        /// </example> 
        public string OriginalTableName
            {
            get
                {
                return this.m_NonAliasedTableName;
                }
            // Set this before renaming TableColumn.TableName, or HasAlias and the database lookups
            // by original name will use the wrong table.
            set
                {
                this.m_NonAliasedTableName = value;
                // Null or empty falls back to the current table name, which makes HasAlias false
                // until the table name changes.
                if (string.IsNullOrEmpty(this.m_NonAliasedTableName))
                    {
                    this.m_NonAliasedTableName = this.TableColumn.TableName;
                    }
                }
            }

        }

    /// <summary>
    /// This token represents information about a column only, it does not include the table name
    /// </summary>
    public class ColumnToken : TableColumnToken
        {
        /// <summary>
        /// Creates a new ColumnToken
        /// </summary>
        /// <param name="tc">The TableColumn object this token is built with.</param>
        public ColumnToken(TableColumn tc) : base (tc) 
            { 
            }
        }
    }
