using System;
using System.Collections.Generic;
using Renbevia.DotNetDSI;
using Renbevia.DotNetDSI.DataEngine.Filters;

namespace Renbevia.DotNetDSI.DataEngine
{
  /// <summary>
  /// IColumn defines the methods that a column should implement.
  /// </summary>
  public interface IColumn : IDisposable
  {
    /// <summary>
    /// Gets the catalog name of the table that contains the column.
    /// This may be null if catalogs are not supported or the column
    /// comes from multiple catalogs.
    /// </summary>
    String Catalog { get; }

    /// <summary>
    /// Gets if the value in the column is auto-increment.
    /// </summary>
    bool IsAutoUnique { get; }

    /// <summary>
    /// Gets whether the value in the column is case-sensitive.
    /// </summary>
    bool IsCaseSensitive { get; }

    /// <summary>
    /// Gets whether the value in the column can be null. Either
    /// NoNulls, Nullable or Unknown should be returned.
    /// </summary>
    Nullability IsNullable { get; }

    /// <summary>
    /// Gets if the column is searchable. Either PredicateChar,
    /// PredicateNone, PredicateBasic or Searchable should be returned.
    /// </summary>
    Searchable IsSearchable { get; }

    /// <summary>
    /// Gets if the column is updatable. Either ReadOnly(0) or Write(1)
    /// or Unknown(2) should be returned.
    /// </summary>
    Updatable IsUpdatable { get; }

    /// <summary>
    /// Gets the label for the column. This may be null if both the schema-related
    /// and table-related column attributes are unsupported.
    /// </summary>
    String Label { get; }

    /// <summary>
    /// Gets the name for the column. This may be null if the column is unnamed.
    /// </summary>
    String Name { get; }

    /// <summary>
    /// Gets the schema name of the table that contains the column. This may be
    /// null if schemas aren't supported or the column comes from multiple
    /// schemas.
    /// </summary>
    String Schema { get; }

    /// <summary>
    /// Gets the size, in characters, of the column.
    /// </summary>
    long Size { get; }

    /// <summary>
    /// Gets the table that contains the column. This is null if the column
    /// isn't a base table column and the driver fills SQL_DESC_TABLE_NAME.
    /// </summary>
    String TableName { get; }

    /// <summary>
    /// Gets the SQL type of the column as well as data conversion-related
    /// attributes of the column. There is no need to wrap a SqlType in a
    /// TypeMetadata unless your driver needs to implement the IColumn interface
    /// and return data conversion information in getTypeMetadata().
    /// </summary>
    TypeMetadata TypeMetadata { get; }
  }

  /// <summary>
  /// IDataEngine defines the methods that a data engine should implement.
  /// </summary>
  public interface IDataEngine : IDisposable
  {
    /// <summary>
    /// This function creates a new IResultSet for a given MetadataSourceID.
    /// </summary>
    /// <param name="metadataID">The MetadataSourceID.</param>
    /// <param name="filterValues">The filter values.</param>
    /// <param name="escapeChar">The escape character.</param>
    /// <param name="identifierQuoteChar">The identifier quote character.</param>
    /// <param name="filterAsIdentifier">The predicate value.</param>
    /// <returns>The created IResultSet.</returns>
    IResultSet MakeNewMetadataResult(MetadataSourceID metadataID,
      IList<object> filterValues, string escapeChar, string identifierQuoteChar,
      bool filterAsIdentifier);

    /// <summary>
    /// This function prepares a new IQueryExecutor for a given query.
    /// </summary>
    /// <param name="sqlQuery">The SQL query.</param>
    /// <returns>The new IQueryExecutor.</returns>
    IQueryExecutor Prepare(string sqlQuery);
  }

  /// <summary>
  /// IMetadataSource defines the methods that a metadata source should implement.
  /// </summary>
  public interface IMetadataSource : IDisposable
  {
    /// <summary>
    /// Closes the cursor.
    /// </summary>
    void CloseCursor();

    /// <summary>
    /// Outputs the Metadata from the current cursor row in the specified format for the specified column.
    /// </summary>
    /// <param name="columnTag">The column tag.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="maxSize">The maximum size of data buffer.</param>
    /// <param name="out_data">The output data buffer.</param>
    /// <returns>Whether or not the operation was successful.</returns>
    bool GetMetadata(MetadataSourceColumnTag columnTag, long offset, long maxSize, out object out_data);

    /// <summary>
    /// Moves the cursor to before first row.
    /// </summary>
    /// <returns>Whether or not the operation was successful.</returns>
    bool MoveToBeforeFirstRow();

    /// <summary>
    /// Moves the the cursor to the next rowm if ones exists.
    /// </summary>
    /// <returns>Whether or not the opration was successful.</returns>
    bool MoveToNextRow();
  }

  /// <summary>
  /// IQueryExecutor defines the methods that a query executor should implement.
  /// </summary>
  public interface IQueryExecutor : IDisposable
  {
    /// <summary>
    /// Gets the parameter metadata.
    /// </summary>
    IList<ParameterMetadata> ParameterMetadata { get; }

    /// <summary>
    /// Gets the results.
    /// </summary>
    IList<object> Results { get; }

    /// <summary>
    /// Cancels execution.
    /// </summary>
    void CancelExecute();

    /// <summary>
    /// Clears cancel.
    /// </summary>
    void ClearCancel();

    /// <summary>
    /// Clears pushed parameter data.
    /// </summary>
    void ClearPushedParamData();

    /// <summary>
    /// Executes with the specified contexts.
    /// </summary>
    /// <param name="contexts">The contexts.</param>
    /// <param name="warningListener">The warning listener.</param>
    void Execute(ExecutionContexts contexts, IWarningListener warningListener);

    /// <summary>
    /// Finalizes the pushed parameter data.
    /// </summary>
    void FinalizePushedParamData();

    /// <summary>
    /// Pushes the parameter data.
    /// </summary>
    /// <param name="parameterSet">The parameter set.</param>
    /// <param name="value">The parameter input value</param>
    void PushParamData(int parameterSet, ParameterInputValue value);
  }

  /// <summary>
  /// IResultSet defines the methods that a result set should implement.
  /// </summary>
  public interface IResultSet : IDisposable
  {
    /// <summary>
    /// Gets the row count.
    /// </summary>
    long RowCount { get; }
    
    /// <summary>
    /// Gets the list of SELECT columns.
    /// </summary>
    IList<IColumn> SelectColumns { get; }

    /// <summary>
    /// Closes the cursor.
    /// </summary>
    void CloseCursor();

    /// <summary>
    /// Outputs the data in the specified format for the specified column in the current row.
    /// </summary>
    /// <param name="column">The column index.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="maxSize">The maximum size of data buffer.</param>
    /// <param name="out_data">The output data buffer.</param>
    /// <returns>Whether or not the operation was successful.</returns>
    bool GetData(int column, long offset, long maxSize, out object out_data);

    /// <summary>
    /// Moves in the specified direction in the result set, using the given offset.
    /// </summary>
    /// <param name="direction">The direction.</param>
    /// <param name="offset">The offset.</param>
    /// <returns>Whether or not the operation was successful.</returns>
    bool Move(MoveDirection direction, long offset);

    /// <summary>
    /// Closes the cursor and discard all pending results.
    /// </summary>
    void Reset();

    /// <summary>
    /// Set cursor type.
    /// </summary>
    void SetCursorType(CursorType cursorType);

    /// <summary>
    /// Sets the fetching rowset size.
    /// </summary>
    /// <param name="rowsetSize">The rowset size.</param>
    void SetFetchRowsetSize(uint rowsetSize);
  }

  /// <summary>
  /// IRowCountResult defines the methods that a row count result
  /// should implement.
  /// </summary>
  public interface IRowCountResult : IDisposable
  {
    /// <summary>
    /// Gets the row count.
    /// </summary>
    long RowCount { get; }
  }

  /// <summary>
  /// Column Tag for Metadata.
  /// </summary>
  public enum MetadataSourceColumnTag
  {
    /// <summary>
    /// Each tag after this one takes the previous value plus one, so CATALOG_NAME is 0, SCHEMA_NAME
    /// 1, TABLE_NAME 2 and so on up to RESERVED_TAG at 70. Inserting, removing or reordering a
    /// member shifts every later value. Any code that stores or passes tags as integers would then
    /// read the wrong column, so new tags belong at the end.
    /// </summary>
    CATALOG_NAME = 0,
    SCHEMA_NAME,
    TABLE_NAME,
    TABLE_TYPE,
    REMARKS,
    PROCEDURE_NAME,
    NUM_INPUT_PARAMS,
    NUM_OUTPUT_PARAMS,
    NUM_RESULT_SETS,
    PROCEDURE_TYPE,
    COLUMN_NAME,
    GRANTOR,
    GRANTEE,
    PRIVILEGE,
    ISGRANTABLE,
    DATA_TYPE,
    DATA_TYPE_NAME,
    COLUMN_SIZE,
    BUFFER_LENGTH,
    DECIMAL_DIGITS,
    NUM_PREC_RADIX,
    NULLABLE,
    COLUMN_DEF,
    SQL_DATA_TYPE,
    SQL_DATETIME_SUB,
    CHAR_OCTET_LENGTH,
    ORDINAL_POSITION,
    IS_NULLABLE,
    PROCEDURE_COLUMN_TYPE,
    PRIMARY_KEY_CATALOG_NAME,
    PRIMARY_KEY_SCHEMA_NAME,
    PRIMARY_KEY_TABLE_NAME,
    PRIMARY_KEY_COLUMN_NAME,
    PRIMARY_KEY_NAME,
    FOREIGN_KEY_CATALOG_NAME,
    FOREIGN_KEY_SCHEMA_NAME,
    FOREIGN_KEY_TABLE_NAME,
    FOREIGN_KEY_COLUMN_NAME,
    KEY_SEQ,
    FOREIGN_KEY_UPDATE_RULE,
    FOREIGN_KEY_DELETE_RULE,
    FOREIGN_KEY_NAME,
    DEFERRABILITY,
    NON_UNIQUE_INDEX,
    INDEX_QUALIFIER,
    INDEX_NAME,
    INDEX_TYPE,
    INDEX_SORT_SEQUENCE,
    INDEX_CARDINALITY,
    INDEX_PAGES,
    INDEX_FILTER_CONDITION,
    INDEX_UNIQUE_FILTER_TAG,
    INDEX_RESERVED_TAG,
    LITERAL_PREFIX,
    LITERAL_SUFFIX,
    CREATE_PARAM,
    CASE_SENSITIVE,
    SEARCHABLE,
    UNSIGNED_ATTRIBUTE,
    FIXED_PREC_SCALE,
    AUTO_UNIQUE,
    LOCAL_TYPE_NAME,
    MINIMUM_SCALE,
    MAXIMUM_SCALE,
    INTERVAL_PRECISION,
    SCOPE,
    PSEUDO,
    IDENTIFIER_TYPE_TAG,
    NULLABLE_TAG,
    UNIQUE_TAG,
    RESERVED_TAG
  }

  /// <summary>
  /// MetadataSourceID for Metadata.
  /// </summary>
  public enum MetadataSourceID
  {
    /// <summary>
    /// The values run from 0 for Tables to 14 for CatalogSchemaOnly. CatalogSchemaOnly comes after
    /// TypeInfo instead of beside CatalogOnly and SchemaOnly, so that adding it did not renumber
    /// the existing members.
    /// </summary>
    Tables = 0,
    CatalogOnly,
    SchemaOnly,
    TableTypeOnly,
    TablePrivileges,
    Columns,
    ColumnPrivileges,
    ForeignKeys,
    PrimaryKeys,
    SpecialColumns,
    Statistics,
    Procedures,
    ProcedureColumns,
    TypeInfo,
    CatalogSchemaOnly,
  }

  /// <summary>
  /// Result set cursor type.
  /// </summary>
  public enum CursorType
  {
    /// <summary>
    /// ForwardOnly is the only cursor type defined, so SetCursorType can only be given this value
    /// unless another value is cast to the enum.
    /// </summary>
    ForwardOnly = 0
  }

  /// <summary>
  /// Enum representing the Move direction within a result set.
  /// </summary>
  public enum MoveDirection
  {
    /// <summary>
    /// Values run from 0 (First) to 6 (Relative). The offset passed to IResultSet.Move goes with
    /// the chosen direction, so reordering the members changes what callers ask for.
    /// </summary>
    First = 0,
    Last,
    Next,
    Prior,
    Absolute,
    Bookmark,
    Relative,
  }

  /// <summary>
  /// The column nullability.
  /// </summary>
  public enum Nullability : short
  {
    /// <summary>
    /// This enum is stored as a short, so the values must fit in 16 bits. IColumn.IsNullable is
    /// expected to return one of these three values.
    /// </summary>
    NoNulls = 0,
    Nullable,
    Unknown
  }

  /// <summary>
  /// The parameter direction.
  /// </summary>
  public enum ParameterDirection
  {
      /// <summary>
      /// These values are not bit flags. InputOutput is 2 rather than Input | Output (5), and 5 is
      /// taken by ReturnValue. Compare with equality, never with bitwise tests. The value 3 is
      /// unused.
      /// </summary>
      Input = 1,
      InputOutput = 2,
      Output = 4,
      ReturnValue = 5,
  }

  /// <summary>
  /// SQL Searchable information.
  /// </summary>
  public enum Searchable : short
  {
    /// <summary>
    /// The members are listed out of numeric order. The values go PredicateNone 0, PredicateChar 1,
    /// PredicateBasic 2, Searchable 3. Code that ranks search support should use these numbers, not
    /// the order in which the members appear.
    /// </summary>
    PredicateChar = 1,
    PredicateNone = 0,
    PredicateBasic = 2,
    Searchable = 3
  }

  /// <summary>
  /// The SQL data types.
  /// </summary>
  public enum SqlType
  {
    // The ODBC 3.8 types
    Bit = -7,
    /// <summary>
    /// The values are the numeric SQL type codes of the ODBC standard, so they cannot be
    /// renumbered. Negative codes such as -7 for Bit are part of that set. DateTime (9) and
    /// Interval (10) are the general type codes, and Type_Date through Type_Timestamp and the
    /// Interval_* members are the specific codes.
    /// </summary>
    TinyInt = -6,
    SmallInt = 5,
    Integer = 4,
    BigInt = -5,
    Float = 6,
    Real = 7,
    Double = 8,
    Numeric = 2,
    Decimal = 3,

    /// <summary>
    /// Char is 1 and VarChar is 12, so the character types are not next to each other in value.
    /// Range checks over the codes cannot replace explicit membership tests.
    /// </summary>
    Char = 1,
    VarChar = 12,
    LongVarChar = -1,

    /// <summary>
    /// The wide character types are the negative codes -8 to -10, separate from Char, VarChar and
    /// LongVarChar.
    /// </summary>
    WChar = -8,
    WVarChar = -9,
    WLongVarChar = -10,

    DateTime = 9,
    Type_Date = 91,
    Type_Time = 92,
    Type_Timestamp = 93,

    Binary = -2,
    VarBinary = -3,
    LongVarBinary = -4,

    Guid = -11,

    /// <summary>
    /// The specific interval codes are 101 to 113 and are contiguous. For example,
    /// Interval_Day_To_Second is 110.
    /// </summary>
    Interval = 10,
    Interval_Year = 101,
    Interval_Month = 102,
    Interval_Day = 103,
    Interval_Hour = 104,
    Interval_Minute = 105,
    Interval_Second = 106,
    Interval_Year_To_Month = 107,
    Interval_Day_To_Hour = 108,
    Interval_Day_To_Minute = 109,
    Interval_Day_To_Second = 110,
    Interval_Hour_To_Minute = 111,
    Interval_Hour_To_Second = 112,
    Interval_Minute_To_Second = 113,
  }

  /// <summary>
  /// The column updatable information.
  /// </summary>
  public enum Updatable : short
  {
    /// <summary>
    /// This enum is stored as a short. The values 0, 1 and 2 match the numbers named in the comment
    /// on IColumn.IsUpdatable.
    /// </summary>
    ReadOnly = 0,
    Write = 1,
    Unknown = 2
  }
}
