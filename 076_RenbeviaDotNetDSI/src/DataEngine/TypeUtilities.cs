using System;

namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    ///  Helper functions for classifying and converting SQL data types.
    /// </summary>
    public class TypeUtilities
    {
        /// <summary>
        ///  A helper function to determines if the incoming type is a character or binary type. 
        /// </summary>
        /// <param name="sqlType"> The SqlType being tested. </param>
        /// <returns> true if SqlType is SQL_CHAR, SQL_VARCHAR, SQL_LONGVARCHAR, SQL_WCHAR, SQL_WVARCHAR, SQL_WLONGVARCHAR
        ///           SQL_BINARY,SQL_VARBINARY, or SQL_LONGVARBINARY;
        ///           false otherwise. </returns>
        public static bool IsCharacterOrBinaryType(SqlType sqlType)
        {
            // True for any of the nine byte or character types; LOB types are included.
            return IsBinaryType(sqlType) || IsCharacterType(sqlType) || IsWideCharacterType(sqlType);
        }

        /// <summary>
        ///  A helper function to determines if the incoming type is a binary type. 
        /// </summary>
        /// <param name="sqlType"> The SqlType being tested. </param>
        /// <returns> true if SqlType is SQL_BINARY, SQL_VARBINARY, or SQL_LONGVARBINARY;
        ///           false otherwise. </returns>
        public static bool IsBinaryType(SqlType sqlType)
        {
            return (SqlType.Binary == sqlType ||
                    SqlType.VarBinary == sqlType ||
                    SqlType.LongVarBinary == sqlType);
        }

        /// <summary>
        ///  A helper function to determines if the incoming type is a character type. 
        /// </summary>
        /// <param name="sqlType"> The SqlType being tested. </param>
        /// <returns> true if SqlType is SQL_CHAR, SQL_VARCHAR, or SQL_LONGVARCHAR;
        ///           false otherwise. </returns>
        public static bool IsCharacterType(SqlType sqlType)
        {
            return (SqlType.Char == sqlType ||
                    SqlType.VarChar == sqlType ||
                    SqlType.LongVarChar == sqlType);
        }

        /// <summary>
        ///  A helper function to determines if the incoming type is a wide character type. 
        /// </summary>
        /// <param name="sqlType"> The SqlType being tested. </param>
        /// <returns> true if SqlType is SQL_WCHAR, SQL_WVARCHAR, or SQL_WLONGVARCHAR;
        ///           false otherwise. </returns>
        public static bool IsWideCharacterType(SqlType sqlType)
        {
            return (SqlType.WChar == sqlType ||
                    SqlType.WVarChar == sqlType ||
                    SqlType.WLongVarChar == sqlType);
        }

        /// <summary>
        ///  A helper function to determines if the incoming type is a approximate numeric type. 
        /// </summary>
        /// <param name="sqlType"> The SqlType being tested. </param>
        /// <returns> true if SqlType is SQL_REAL, SQL_FLOAT, or SQL_DOUBLE;
        ///           false otherwise. </returns>
        public static bool IsApproximateNumericType(SqlType sqlType)
        {
            return (SqlType.Real == sqlType ||
                    SqlType.Float == sqlType ||
                    SqlType.Double == sqlType);
        }

        /// <summary>
        ///  A helper function to determines if the incoming type is a exact numeric type. 
        /// </summary>
        /// <param name="sqlType"> The SqlType being tested. </param>
        /// <returns> true if SqlType is SQL_NUMERIC, or SQL_DECIMAL;
        ///           false otherwise. </returns>
        public static bool IsExactNumericType(SqlType sqlType)
        {
            return (SqlType.Numeric == sqlType ||
                    SqlType.Decimal == sqlType);
        }

        /// <summary>
        ///  A helper function to determines if the incoming type is date time type. 
        /// </summary>
        /// <param name="sqlType"> The SqlType being tested. </param>
        /// <returns> true if SqlType is SQL_TYPE_DATE, SQL_TYPE_TIME, or SQL_TYPE_TIMESTAMP;
        ///           false otherwise. </returns>
        public static bool IsDateTimeType(SqlType sqlType)
        {
            return (SqlType.Type_Date == sqlType ||
                    SqlType.Type_Time == sqlType ||
                    SqlType.Type_Timestamp == sqlType);
        }

        /// <summary>
        ///  A helper function to determines if the incoming type is integer type. 
        /// </summary>
        /// <param name="sqlType"> The SqlType being tested. </param>
        /// <returns> true if SqlType is SQL_TINYINT, SQL_SMALLINT, SQL_INTEGER, SQL_BIGINT;
        ///           false otherwise. </returns>
        public static bool IsIntegerType(SqlType sqlType)
        {
            return (SqlType.TinyInt == sqlType ||
                    SqlType.SmallInt == sqlType ||
                    SqlType.Integer == sqlType ||
                    SqlType.BigInt == sqlType);
        }

        /// <summary>
        ///  A helper function to determines if the incoming type is Long Objects type. 
        /// </summary>
        /// <param name="sqlType"> The SqlType being tested. </param>
        /// <returns> true if SqlType is SQL_LONGVARCHAR, SQL_WLONGVARCHAR, SQL_LONGVARBINARY;
        ///           false otherwise. </returns>
        public static bool IsLOBType(SqlType sqlType)
        {
            // Only the long variants; fixed and variable lengths are not LOBs here.
            return (SqlType.LongVarChar == sqlType ||
                    SqlType.WLongVarChar == sqlType ||
                    SqlType.LongVarBinary == sqlType);
        }

        /// <summary>
        /// Do a datatype conversion from the "Concise" to the "Verbose" type.
        /// Note: this conversation follows Renbevia conventions, which are similar to ODBC driver.
        /// </summary>
        /// <param name="conciseType"> A <see cref="SqlType"/> object describing the concise type. </param>
        /// <returns> The "Verbose" type that is equivalent to the concise type. </returns>
        public static SqlType GetVerboseTypeFromConciseType(SqlType conciseType)
        {
            // Returns the concise type unchanged unless it is a date, time or interval type.
            SqlType type = conciseType;
            switch (type)
            {
                case SqlType.Type_Date:
                case SqlType.Type_Time:
                case SqlType.Type_Timestamp:
                    // Date, time and timestamp share one verbose type;
                    // GetIntervalCodeFromConciseType tells them apart.
                    type = SqlType.DateTime;
                    break;

                case SqlType.Interval_Year:
                case SqlType.Interval_Month:
                case SqlType.Interval_Day:
                case SqlType.Interval_Hour:
                case SqlType.Interval_Minute:
                case SqlType.Interval_Second:
                case SqlType.Interval_Year_To_Month:
                case SqlType.Interval_Day_To_Hour:
                case SqlType.Interval_Day_To_Minute:
                case SqlType.Interval_Day_To_Second:
                case SqlType.Interval_Hour_To_Minute:
                case SqlType.Interval_Hour_To_Second:
                case SqlType.Interval_Minute_To_Second:
                    // All thirteen interval types fold into one; the subcode holds which one it
                    // was.
                    type = SqlType.Interval;
                    break;

                default:
                    // If the "Concise" type is not one of the datetime types,
                    // then the "Verbose" type is the same as the "Concise" type.
                    break;
            }

            return type;
        }

        /// <summary>
        /// Do a datatype conversion from the "Concise" to the "Verbose" type.
        /// Note: this conversation follows Renbevia conventions, which are similar to ODBC driver-specification.
        /// This returns the datetime or interval subcode, which is a value that the Renbevia Driver uses
        /// for "extended types" based on the base type.
        /// </summary>
        /// <param name="conciseType"> A <see cref="SqlType"/> object describing the concise type. </param>
        /// <returns> The modifier for the datatype to determine the Interval/datetime type.  </returns>
        public static Int16 GetIntervalCodeFromConciseType(SqlType conciseType)
        {
            SqlType type = conciseType;
            switch (type)
            {
                case SqlType.Type_Date:
                    // Datetime codes 1 to 3 overlap with interval codes 1 to 3, so a code is only
                    // meaningful together with its verbose type.
                    return 1;

                case SqlType.Type_Time:
                    return 2;

                case SqlType.Type_Timestamp:
                    return 3;

                // Interval codes run 1 to 13 in the order of the cases below.
                case SqlType.Interval_Year:
                    return 1;

                case SqlType.Interval_Month:
                    return 2;

                case SqlType.Interval_Day:
                    return 3;

                case SqlType.Interval_Hour:
                    return 4;

                case SqlType.Interval_Minute:
                    return 5;

                case SqlType.Interval_Second:
                    return 6;

                case SqlType.Interval_Year_To_Month:
                    return 7;

                case SqlType.Interval_Day_To_Hour:
                    return 8;

                case SqlType.Interval_Day_To_Minute:
                    return 9;

                case SqlType.Interval_Day_To_Second:
                    return 10;

                case SqlType.Interval_Hour_To_Minute:
                    return 11;

                case SqlType.Interval_Hour_To_Second:
                    return 12;

                case SqlType.Interval_Minute_To_Second:
                    return 13;

                default:
                    break;
            }

            // 0 means the type has no subcode, which is every non-datetime, non-interval type.
            return 0;
        }
    }
}
