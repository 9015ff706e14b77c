using System;
using System.Collections.Generic;
using System.ComponentModel;
using Renbevia.DotNetDSI;
using Renbevia.DotNetDSI.DataEngine;
using Renbevia.DotNetDSI.DataEngine.Filters;

namespace Renbevia.DotNetDSI.DataEngine
{
  /// <summary>
  /// This class is used to store the results after executing a schema RPC. These results are
  /// returned using the OutputParam method after a succesful schema RPC call occurs.
  /// </summary>
  public class ExecutionContext
  {
    #region Constructors
    /// <summary>
    /// Constructs a new ExecutionContext
    /// </summary>
    internal ExecutionContext(IList<ParameterInputValue> inputs, IList<ParameterOutputValue> outputs)        
    {
      // The lists are stored as given, not copied, so changes the caller makes to them later show
      // through Inputs and Outputs.
      Inputs = inputs;
      Outputs = outputs;
    }
    #endregion

    #region Members
    /// <summary>
    /// Gets and Sets whether the execution succeeded or not.
    /// </summary>
    [DefaultValue(false)]
    public bool Succeeded
    {
      get;
      set;
    }

    /// <summary>
    /// The Input parameters specified during schema RPC execution.
    /// </summary>
    public IList<ParameterInputValue> Inputs
    {
      get;
      private set;
    }

    /// <summary>
    /// The Output parameters to be filled during RPC execution.
    /// </summary>
    public IList<ParameterOutputValue> Outputs
    {
      get;
      private set;
    }
    #endregion
  }

  /// <summary>
  /// This class provides an empty implementation of <see cref="IMetadataSource"/>. 
  /// Drivers can use it to avoid implementing unnecessary methods of <see cref="IMetadataSource"/>. 
  /// </summary>
  public class DSIEmptyMetadataSource : IMetadataSource, IDisposable
  {
    #region Public Methods
    /// <summary>
    /// See <see cref="IMetadataSource.CloseCursor"/>.
    /// </summary>
    public void CloseCursor()
    {
    }

    /// <summary>
    /// See <see cref="IDisposable.Dispose"/>.
    /// </summary>
    public virtual void Dispose()
    {
      // Dispose only closes the cursor, and CloseCursor does nothing here, so a derived class that
      // holds resources must override Dispose to release them.
      CloseCursor();
    }

    /// <summary>
    /// See <see cref="IMetadataSource.GetMetadata"/>.
    /// </summary>
    public bool GetMetadata(MetadataSourceColumnTag columnTag, long offset, long maxSize,
      out object out_data)
    {
      // The out value is always null and the result always false, so callers see every column as
      // having no data.
      out_data = null;
      return false;
    }

    /// <summary>
    /// See <see cref="IMetadataSource.MoveToBeforeFirstRow"/>.
    /// </summary>
    public bool MoveToBeforeFirstRow()
    {
      // Returning false from both cursor moves means the source always looks empty: a loop over
      // MoveToNextRow ends before its first row.
      return false;
    }

    /// <summary>
    /// See <see cref="IMetadataSource.MoveToNextRow"/>.
    /// </summary>
    public bool MoveToNextRow()
    {
      return false;
    }
    #endregion
  }

  /// <summary>
  /// This class is used to store metadata for a specific SQL type. 
  /// </summary>
  public class TypeMetadata
  {
    #region Constructors
    /// <summary>
    /// A constructor for creating simple, non-corner-case TypeMetadata entries.
    /// This constructor exists so that data sources can register non-standard types
    /// that they support, without having to add support for them in the driver/DM.
    /// </summary>
    /// <param name="type">The <see cref="SqlType"/> that these data items should be described as</param>
    /// <param name="typeName">The SQL name for the type to be used in SQLGetDescField(SQL_DESC_TYPE_NAME) and SQLColumns(DATA_TYPE)</param>
    /// <param name="precision">The max total number of digits, for decimal numbers, or the total number of characters, for string types</param>
    /// <param name="scale">The number of significant digits after the <em>decimal point</em></param>
    /// <param name="intervalPrecision">Used only for interval data types (Interval, Number)</param>
    public TypeMetadata(SqlType type, string typeName, short precision, short scale, int intervalPrecision)
    {
      // This overload never sets IsSigned, so it keeps its default of false, and a signed type
      // built this way reads as unsigned.
      Type = type;
      TypeName = typeName;
      Precision = precision;
      Scale = scale;
      IntervalPrecision = intervalPrecision;
    }

    /// <summary>
    /// A constructor for creating simple, non-corner-case TypeMetadata entries.
    /// This constructor exists so that data sources can register non-standard types
    /// that they support, without having to add support for them in the driver/DM.
    /// </summary>
    /// <param name="type">The <see cref="SqlType"/> that these data items should be described as</param>
    /// <param name="typeName">The SQL name for the type to be used in SQLGetDescField(SQL_DESC_TYPE_NAME) and SQLColumns(DATA_TYPE)</param>
    /// <param name="precision">The max total number of digits, for decimal numbers, or the total number of characters, for string types</param>
    /// <param name="scale">The number of significant digits after the <em>decimal point</em></param>
    /// <param name="intervalPrecision">Used only for interval data types (Interval, Number)</param>
    /// <param name="isSigned">A bool indicating whether this data type can represent signed or unsigned values</param>
    public TypeMetadata(SqlType type, string typeName, short precision, short scale, int intervalPrecision, bool isSigned)
    {
      Type = type;
      TypeName = typeName;
      Precision = precision;
      Scale = scale;
      IntervalPrecision = intervalPrecision;
      IsSigned = isSigned;
    }
    #endregion

    #region Public Static Methods

    /// <summary>
    /// This is used to get the default metadata for a given <see cref="SqlType"/>. Drivers frequently find it useful
    /// to not use the default values for these strings. For example, with the CHAR/VARCHAR types:
    /// SQL_CHAR will have a precision of 1, but a driver may want to override this to be the
    /// largest supported character field.
    /// </summary>
    /// <param name="type">The SqlType to get the default TypeMetadata for</param>
    public static TypeMetadata CreateTypeMetadata(SqlType type)
    {
      // Exact and approximate numeric types are described as signed, and character, binary, bit,
      // tinyint and date or time types as unsigned. Any type not listed here throws, even if the
      // two-argument overload handles it.
      switch (type)
      {
        case SqlType.BigInt:
        case SqlType.Numeric:
        case SqlType.Decimal:
        case SqlType.Integer:
        case SqlType.SmallInt:
        case SqlType.Float:
        case SqlType.Real:
        case SqlType.Double:
          return CreateTypeMetadata(type, true);

        case SqlType.WLongVarChar:
        case SqlType.WVarChar:
        case SqlType.WChar:
        case SqlType.Bit:
        case SqlType.TinyInt:
        case SqlType.LongVarBinary:
        case SqlType.VarBinary:
        case SqlType.Binary:
        case SqlType.LongVarChar:
        case SqlType.Char:
        case SqlType.VarChar:
        case SqlType.Type_Date:
        case SqlType.Type_Time:
        case SqlType.Type_Timestamp:
          return CreateTypeMetadata(type, false);

        default:
          throw ExceptionBuilder.CreateException(string.Format(Renbevia.DotNetDSI.Properties.Resources.INVALID_SQL_TYPE, type));
      }
    }

    /// <summary>
    /// This is used to get the default metadata for a given <see cref="SqlType"/>. Drivers frequently find it useful
    /// to not use the default values for these strings. For example, with the CHAR/VARCHAR types:
    /// SQL_CHAR will have a precision of 1, but a driver may want to override this to be the
    /// largest supported character field.
    /// </summary>
    /// <param name="type">The SqlType to get the default TypeMetadata for</param>
    /// <param name="isSigned">A bool that must be true for all signed datatypes, and false for all unsigned datatypes</param>
    public static TypeMetadata CreateTypeMetadata(SqlType type, bool isSigned)
    {
      // A precision of 0 marks types whose size is fixed by the type itself, such as the integer
      // types and the wide character types. Character and binary types default to a length of 1,
      // so drivers are expected to raise it to their largest supported field.
      switch (type)
      {
        case SqlType.BigInt:
          return new TypeMetadata(type, "SQL_BIGINT", 0, 0, 0, isSigned);
        case SqlType.Binary:
          return new TypeMetadata(type, "SQL_BINARY", 1, 0, 1, isSigned);
        case SqlType.Bit:
          return new TypeMetadata(type, "SQL_BIT", 0, 0, 0, isSigned);
        case SqlType.Char:
          return new TypeMetadata(type, "SQL_CHAR", 1, 0, 1, isSigned);
        case SqlType.Decimal:
          return new TypeMetadata(type, "SQL_DECIMAL", 38, 0, 38, isSigned);
        case SqlType.Double:
          return new TypeMetadata(type, "SQL_DOUBLE", 53, 0, 53, isSigned);
        case SqlType.Float:
          return new TypeMetadata(type, "SQL_FLOAT", 53, 0, 53, isSigned);
        case SqlType.Integer:
          return new TypeMetadata(type, "SQL_INTEGER", 0, 0, 0, isSigned);
        case SqlType.LongVarBinary:
          return new TypeMetadata(type, "SQL_LONGVARBINARY", 1, 0, 1, isSigned);
        case SqlType.LongVarChar:
          return new TypeMetadata(type, "SQL_LONGVARCHAR", 1, 0, 1, isSigned);
        case SqlType.Numeric:
          return new TypeMetadata(type, "SQL_NUMERIC", 38, 0, 38, isSigned);
        case SqlType.Real:
          return new TypeMetadata(type, "SQL_REAL", 24, 0, 24, isSigned);
        case SqlType.SmallInt:
          return new TypeMetadata(type, "SQL_SMALLINT", 0, 0, 0, isSigned);
        case SqlType.TinyInt:
          return new TypeMetadata(type, "SQL_TINYINT", 0, 0, 0, isSigned);
        case SqlType.Type_Date:
          return new TypeMetadata(type, "SQL_TYPE_DATE", 8, 0, 8, isSigned);
        case SqlType.Type_Time:
          return new TypeMetadata(type, "SQL_TYPE_TIME", 10, 0, 10, isSigned);
        case SqlType.Type_Timestamp:
          // Timestamp is the only entry with a nonzero scale: its precision and scale are both 6,
          // and its interval precision is 0.
          return new TypeMetadata(type, "SQL_TYPE_TIMESTAMP", 6, 6, 0, isSigned);
        case SqlType.VarBinary:
          return new TypeMetadata(type, "SQL_VARBINARY", 1, 0, 1, isSigned);
        case SqlType.VarChar:
          return new TypeMetadata(type, "SQL_VARCHAR", 1, 0, 1, isSigned);
        case SqlType.WChar:
          return new TypeMetadata(type, "SQL_WCHAR", 0, 0, 0, isSigned);
        case SqlType.WLongVarChar:
          return new TypeMetadata(type, "SQL_WLONGVARCHAR", 0, 0, 0, isSigned);
        case SqlType.WVarChar:
          return new TypeMetadata(type, "SQL_WVARCHAR", 0, 0, 0, isSigned);

        default:
          // The message is built from a resource string with the type substituted in, so the
          // resource must follow the 'nativeErrorCode,message' form that ExceptionBuilder parses.
          throw ExceptionBuilder.CreateException(string.Format(Renbevia.DotNetDSI.Properties.Resources.INVALID_SQL_TYPE, type));
      }
    }
    #endregion

    #region Properties
    /// <summary>
    /// The number of significant digits after the <em>decimal point</em>
    /// in days, minutes, seconds
    /// </summary>
    public int IntervalPrecision
    {
      get;
      set;
    }

    /// <summary>
    /// A bool indicating whether this data type can represent signed or unsigned values
    /// </summary>
    [DefaultValue(false)]
    public bool IsSigned
    {
      get;
      set;
    }

    /// <summary>
    /// The max total number of digits, for decimal numbers, 
    /// or the total number of characters, for string types
    /// </summary>
    public short Precision
    {
      get;
      set;
    }

    /// <summary>
    /// The number of significant digits after the <em>decimal point</em>
    /// </summary>
    public short Scale
    {
      get;
      set;
    }

    /// <summary>
    /// The <see cref="SqlType"/> that the value should be converted to
    /// </summary>
    public SqlType Type
    {
      get;
      set;
    }

    /// <summary>
    /// The SQL type name of this type
    /// </summary>
    public string TypeName
    {
      get;
      set;
    }
    #endregion
  }
}
