/*
 * Translates between four type vocabularies: the engine's SqlType, the driver's RenbeviaType, .NET
 * framework type names and ADO.NET DbType. ConvertSqlType and GetFrameworkType run on the read
 * side; the data reader's GetFieldType chains them to turn a column's SqlType into a Type through
 * Type.GetType. The DbType methods run on the parameter side: GetDbType maps a .NET Type or a
 * RenbeviaType to a DbType, and GetRenbeviaType and GetSqlType map that DbType back to driver and
 * engine types. Several mappings are many-to-one, so a round trip can land on a different but
 * related type. The class holds no state, so the calls can be made in any order.
 */
using System;
using System.Data;
using Renbevia.DotNetDSI.DataEngine;
using Renbevia.Net.Properties;

namespace Renbevia.Net
{
    /// <summary>
    /// Helper class that performs type conversion.
    /// </summary>
    static class RenbeviaTypeHelper
    {
        /// <summary>
        /// Converts from Renbevia's SQL_TYPE_ enumeration types to Renbevia.Net's enum types.
        /// </summary>
        /// <param name="sqlType">the type to convert.</param>
        /// <returns>the converted type.</returns>
        /// <exception cref="ArgumentOutOfRangeException">the type is not supported.</exception>
        internal static RenbeviaType ConvertSqlType(SqlType sqlType)
        {
            // Each named case maps to the RenbeviaType of the same name except Integer, which maps
            // to Int, and the date and time types, which drop their Type_ prefix and turn
            // Timestamp into DateTime.
            switch (sqlType)
            {
                case SqlType.WLongVarChar:
                    return RenbeviaType.WLongVarChar;
                case SqlType.WVarChar:
                    return RenbeviaType.WVarChar;
                case SqlType.WChar:
                    return RenbeviaType.WChar;
                case SqlType.Bit:
                    return RenbeviaType.Bit;
                case SqlType.TinyInt:
                    return RenbeviaType.TinyInt;
                case SqlType.BigInt:
                    return RenbeviaType.BigInt;
                case SqlType.LongVarBinary:
                    return RenbeviaType.LongVarBinary;
                case SqlType.VarBinary:
                    return RenbeviaType.VarBinary;
                case SqlType.Binary:
                    return RenbeviaType.Binary;
                case SqlType.LongVarChar:
                    return RenbeviaType.LongVarChar;
                case SqlType.Char:
                    return RenbeviaType.Char;
                case SqlType.Numeric:
                    return RenbeviaType.Numeric;
                case SqlType.Decimal:
                    return RenbeviaType.Decimal;
                case SqlType.Integer:
                    return RenbeviaType.Int;
                case SqlType.SmallInt:
                    return RenbeviaType.SmallInt;
                // Float and Double both become Double, so a Float column reports System.Double
                // from GetFieldType.
                case SqlType.Float:
                case SqlType.Double:
                    return RenbeviaType.Double;
                case SqlType.Real:
                    return RenbeviaType.Real;
                case SqlType.Type_Date:
                    return RenbeviaType.Date;
                case SqlType.Type_Time:
                    return RenbeviaType.Time;
                case SqlType.Type_Timestamp:
                    return RenbeviaType.DateTime;
                case SqlType.VarChar:
                    return RenbeviaType.VarChar;
                // GUID and interval types have no Renbevia equivalent and fall through to the
                // exception with the unknown types.
                case SqlType.Guid:
                case SqlType.Interval_Day:
                case SqlType.Interval_Day_To_Hour:
                case SqlType.Interval_Day_To_Minute:
                case SqlType.Interval_Day_To_Second:
                case SqlType.Interval_Hour:
                case SqlType.Interval_Hour_To_Minute:
                case SqlType.Interval_Hour_To_Second:
                case SqlType.Interval_Minute:
                case SqlType.Interval_Minute_To_Second:
                case SqlType.Interval_Month:
                case SqlType.Interval_Second:
                case SqlType.Interval_Year:
                case SqlType.Interval_Year_To_Month:
                // The default also catches any SqlType value that has no case above, including
                // unnamed numeric values; the type is appended to the message so the log shows
                // which one failed.
                default:
                    throw new ArgumentOutOfRangeException(Resources.UNSUPPORTED_SQL_TYPE + sqlType);
            }
        }

        /// <summary>
        /// Gets the .Net type corresponding to the given Renbevia type.
        /// </summary>
        /// <param name="renbeviaType">the type to convert.</param>
        /// <returns>the .Net type corresponding to the given Renbevia type.</returns>
        internal static string GetFrameworkType(RenbeviaType renbeviaType)
        {
            // The returned strings are namespace-qualified names without an assembly, which
            // Type.GetType resolves for core library types. Each of the 21 RenbeviaType values
            // that ConvertSqlType can return has a case here.
            switch (renbeviaType)
            {
                case RenbeviaType.Char:
                case RenbeviaType.LongVarChar:
                case RenbeviaType.VarChar:
                case RenbeviaType.WChar:
                case RenbeviaType.WLongVarChar:
                case RenbeviaType.WVarChar:
                    // All six character types, whether ANSI or Unicode, fixed or variable or long,
                    // read back as System.String.
                    return "System.String";
                case RenbeviaType.BigInt:
                    return "System.Int64";
                case RenbeviaType.Binary:
                case RenbeviaType.LongVarBinary:
                case RenbeviaType.VarBinary:
                    return "System.Byte[]";
                case RenbeviaType.Bit:
                    return "System.Boolean";
                case RenbeviaType.Decimal:
                case RenbeviaType.Numeric:
                    return "System.Decimal";
                case RenbeviaType.Double:
                    return "System.Double";
                case RenbeviaType.Int:
                    return "System.Int32";
                case RenbeviaType.Real:
                    return "System.Single";
                case RenbeviaType.SmallInt:
                    return "System.Int16";
                case RenbeviaType.Date:
                case RenbeviaType.DateTime:
                    return "System.DateTime";
                case RenbeviaType.Time:
                    // Time reads back as TimeSpan, while Date and DateTime share System.DateTime.
                    return "System.TimeSpan";
                case RenbeviaType.TinyInt:
                    // TinyInt is reported as the signed System.SByte, matching DbType.SByte from
                    // the RenbeviaType overload of GetDbType.
                    return "System.SByte";
            }
            // A value without a case gets an empty name instead of an exception, unlike
            // ConvertSqlType.
            return "";
        }

        /// <summary>
        /// Gets the corresponding DbType of the given Type.
        /// </summary>
        /// <param name="type">the type to convert.</param>
        /// <returns>the corresponding DbType</returns>
        internal static DbType GetDbType(Type type)
        {
            // Type.ToString gives the namespace-qualified name, for example "System.Byte[]" for
            // typeof(byte[]); a null type throws here. Nullable and enum types do not match any
            // case and fall to Object.
            String name = type.ToString();

            switch (name)
            {
                // A single char maps to the same Unicode fixed-length DbType that the other
                // overload gives WChar.
                case "System.Char":
                    return DbType.StringFixedLength;
                case "System.String":
                    return DbType.String;
                case "System.UInt16":
                    return DbType.UInt16;
                case "System.Int16":
                    return DbType.Int16;
                case "System.UInt32":
                    return DbType.UInt32;
                case "System.Int32":
                    return DbType.Int32;
                case "System.UInt64":
                    return DbType.UInt64;
                case "System.Int64":
                    return DbType.Int64;
                case "System.Byte[]":
                    return DbType.Binary;
                case "System.Boolean":
                    return DbType.Boolean;
                case "System.Decimal":
                    return DbType.Decimal;
                case "System.Double":
                    return DbType.Double;
                case "System.Single":
                    return DbType.Single;
                case "System.DateTime":
                    return DbType.DateTime;
                case "System.SByte":
                    return DbType.SByte;
                // System.Byte gets the unsigned DbType.Byte, while System.SByte gets SByte; both
                // then become TinyInt in GetRenbeviaType.
                case "System.Byte":
                    return DbType.Byte;
                // Guid and the Object default are outputs that GetRenbeviaType and GetSqlType
                // reject with ArgumentException.
                case "System.Guid":
                    return DbType.Guid;
                case "System.TimeSpan":
                    return DbType.Time;
                default:
                    return DbType.Object;
            }
        }

        /// <summary>
        /// Gets the corresponding DbType of the given Renbevia type.
        /// </summary>
        /// <param name="renbeviaType">the type to convert.</param>
        /// <returns>the corresponding DbType</returns>
        internal static DbType GetDbType(RenbeviaType renbeviaType)
        {
            // This overload keeps the ANSI versus Unicode and fixed versus variable distinctions,
            // but long types fold onto the variable-length DbType. Example: LongVarChar gives
            // AnsiString, which GetRenbeviaType turns into VarChar.
            switch (renbeviaType)
            {
                case RenbeviaType.Char:
                    return DbType.AnsiStringFixedLength;
                case RenbeviaType.LongVarChar:
                case RenbeviaType.VarChar:
                    return DbType.AnsiString;
                case RenbeviaType.WChar:
                    return DbType.StringFixedLength;
                case RenbeviaType.WLongVarChar:
                case RenbeviaType.WVarChar:
                    return DbType.String;
                case RenbeviaType.BigInt:
                    return DbType.Int64;
                // The three binary types share DbType.Binary, so VarBinary and LongVarBinary come
                // back from GetRenbeviaType as Binary.
                case RenbeviaType.Binary:
                case RenbeviaType.LongVarBinary:
                case RenbeviaType.VarBinary:
                    return DbType.Binary;
                case RenbeviaType.Bit:
                    return DbType.Boolean;
                case RenbeviaType.Decimal:
                    return DbType.Decimal;
                case RenbeviaType.Numeric:
                    // Numeric maps to VarNumeric and Decimal to Decimal, so each survives a trip
                    // through GetRenbeviaType.
                    return DbType.VarNumeric;
                case RenbeviaType.Double:
                    return DbType.Double;
                case RenbeviaType.Int:
                    return DbType.Int32;
                case RenbeviaType.Real:
                    return DbType.Single;
                case RenbeviaType.SmallInt:
                    return DbType.Int16;
                case RenbeviaType.Date:
                    return DbType.Date;
                case RenbeviaType.DateTime:
                    return DbType.DateTime;
                case RenbeviaType.Time:
                    return DbType.Time;
                case RenbeviaType.TinyInt:
                    return DbType.SByte;
            }
            // An unlisted value gives Object, which GetRenbeviaType and GetSqlType reject with
            // ArgumentException.
            return DbType.Object;
        }

        /// <summary>
        /// Gets the corresponding Renbevia type of the given DbType.
        /// </summary>
        /// <param name="dbType">the type to convert.</param>
        /// <returns>the corresponding Renbevia type</returns>
        internal static RenbeviaType GetRenbeviaType(DbType dbType)
        {
            // Unsigned DbTypes share the signed Renbevia type; GetSqlType records the sign
            // separately through isSigned.
            switch (dbType)
            {
                // For the variable-length string DbTypes the non-long type is chosen: AnsiString
                // becomes VarChar and String becomes WVarChar.
                case DbType.AnsiString:
                    return RenbeviaType.VarChar;
                case DbType.Binary:
                    return RenbeviaType.Binary;
                // Byte and SByte both become TinyInt.
                case DbType.Byte:
                case DbType.SByte:
                    return RenbeviaType.TinyInt;
                case DbType.Boolean:
                    return RenbeviaType.Bit;
                case DbType.Date:
                    return RenbeviaType.Date;
                case DbType.DateTime:
                    return RenbeviaType.DateTime;
                case DbType.Decimal:
                    return RenbeviaType.Decimal;
                case DbType.Double:
                    return RenbeviaType.Double;
                case DbType.Int16:
                case DbType.UInt16:
                    return RenbeviaType.SmallInt;
                case DbType.Int32:
                case DbType.UInt32:
                    return RenbeviaType.Int;
                case DbType.Int64:
                case DbType.UInt64:
                    return RenbeviaType.BigInt;
                case DbType.Single:
                    return RenbeviaType.Real;
                case DbType.String:
                    return RenbeviaType.WVarChar;
                case DbType.Time:
                    return RenbeviaType.Time;
                case DbType.VarNumeric:
                    return RenbeviaType.Numeric;
                case DbType.AnsiStringFixedLength:
                    return RenbeviaType.Char;
                case DbType.StringFixedLength:
                    return RenbeviaType.WChar;
                // The accepted DbType values here are exactly the 21 that GetSqlType accepts, so
                // any DbType that passes one method passes the other; any other value, such as
                // Guid, Currency or Object, throws with the DbType appended.
                default:
                    throw new ArgumentException(Resources.UNSUPPORTED_DB_TYPE + dbType);
            }
        }

        /// <summary>
        /// Gets the corresponding SQL type for the DbType.
        /// </summary>
        /// <param name="dbType">the source type.</param>
        /// <param name="isSigned">out param, takes type into account.</param>
        /// <returns>the corresponding SQL type for the DbType.</returns>
        internal static SqlType GetSqlType(DbType dbType, out bool isSigned)
        {
            // The out value is cleared first, so only the cases that set it report a signed type;
            // strings, binary, Boolean, dates, times, Byte and the unsigned integers all return
            // false.
            isSigned = false;
            switch (dbType)
            {
                case DbType.AnsiString:
                    return SqlType.VarChar;
                case DbType.Binary:
                    return SqlType.Binary;
                // Example: Byte gives TinyInt with isSigned false, and SByte gives TinyInt with
                // isSigned true.
                case DbType.Byte:
                    return SqlType.TinyInt;
                case DbType.SByte:
                    isSigned = true;
                    return SqlType.TinyInt;
                case DbType.Boolean:
                    return SqlType.Bit;
                case DbType.Date:
                    return SqlType.Type_Date;
                // DateTime becomes Type_Timestamp, which ConvertSqlType maps back to
                // RenbeviaType.DateTime, while Date becomes Type_Date.
                case DbType.DateTime:
                    return SqlType.Type_Timestamp;
                case DbType.Decimal:
                    isSigned = true;
                    return SqlType.Decimal;
                // Double always becomes SqlType.Double, never Float.
                case DbType.Double:
                    isSigned = true;
                    return SqlType.Double;
                case DbType.Int16:
                    isSigned = true;
                    return SqlType.SmallInt;
                // Example: UInt16 gives SmallInt with isSigned false, and Int16 gives SmallInt
                // with isSigned true.
                case DbType.UInt16:
                    return SqlType.SmallInt;
                case DbType.Int32:
                    isSigned = true;
                    return SqlType.Integer;
                case DbType.UInt32:
                    return SqlType.Integer;
                case DbType.Int64:
                    isSigned = true;
                    return SqlType.BigInt;
                case DbType.UInt64:
                    return SqlType.BigInt;
                case DbType.Single:
                    isSigned = true;
                    return SqlType.Real;
                case DbType.String:
                    return SqlType.WVarChar;
                case DbType.Time:
                    return SqlType.Type_Time;
                // VarNumeric is the DbType that carries Numeric; Decimal goes to SqlType.Decimal,
                // and both are reported signed.
                case DbType.VarNumeric:
                    isSigned = true;
                    return SqlType.Numeric;
                case DbType.AnsiStringFixedLength:
                    return SqlType.Char;
                case DbType.StringFixedLength:
                    return SqlType.WChar;
                // Same rejection set and message format as GetRenbeviaType.
                default:
                    throw new ArgumentException(Resources.UNSUPPORTED_DB_TYPE + dbType);
            }
        }

        /// <summary>
        /// Determines if the type should be used when checking for the best matching RenbeviaType
        /// when only the .Net type is known.
        /// </summary>
        /// <param name="renbeviaType">the type to check.</param>
        /// <returns>whether the type can be used for implicit matching.</returns>
        internal static bool IsBestMatch(RenbeviaType renbeviaType)
        {
            // False marks a Renbevia type that shares its framework type with another, so it is
            // not picked when only the .NET type is known. Example: String is shared by six
            // character types, and only the ones not listed here qualify.
            switch (renbeviaType)
            {
                // Among the types that share System.Byte[] only Binary qualifies, and among those
                // sharing System.DateTime only DateTime qualifies.
                case RenbeviaType.Char:
                case RenbeviaType.Date:
                case RenbeviaType.LongVarBinary:
                case RenbeviaType.LongVarChar:
                case RenbeviaType.Time:
                case RenbeviaType.VarBinary:
                case RenbeviaType.WChar:
                case RenbeviaType.WLongVarChar:
                case RenbeviaType.WVarChar:
                    return false;
                default:
                    // Every RenbeviaType not listed above returns true, including any value that
                    // no other method in this class handles.
                    return true;
            }
        }
    }
}
