using System;

namespace Renbevia.Net
{
	/// <summary>
	/// Specifies the type of a RenbeviaParameter. Corresponds to standard SQL types.
	/// </summary>
	public enum RenbeviaType
	{
		/// <summary>
		/// 64-bit signed exact integer.
		/// </summary>
		BigInt = 1,
		/// <summary>
		/// Binary octet string with fixed length.
		/// </summary>
		Binary,
		/// <summary>
		/// Single bit binary data or Boolean using one or zero.
		/// </summary>
		Bit,
		/// <summary>
		/// Character string with fixed length.
		/// </summary>
		Char,
		/// <summary>
		/// Year, month, and day values.
		/// </summary>
		Date,
		/// <summary>
		/// Year, month, day, hour, minute, and second values.
		/// </summary>
		DateTime,
		/// <summary>
		/// Exact numeric with precision and scale.
		/// </summary>
		Decimal,
		/// <summary>
		/// Double precision floating point number.
		/// </summary>
		Double,
		/// <summary>
		/// 32-bit signed exact integer.
		/// </summary>
		Int,
		/// <summary>
		/// Variable-length binary octet string with maximum length..
		/// </summary>
		LongVarBinary,
		/// <summary>
		/// Variable-length character string with maximum length.
		/// </summary>
		LongVarChar,
		/// <summary>
		/// Exact numeric with positive scale.
		/// </summary>
		Numeric,
		/// <summary>
		/// Single precision floating point number.
		/// </summary>
		Real,
		/// <summary>
		/// 16-bit signed exact integer.
		/// </summary>
		SmallInt,
		/// <summary>
		/// Hour, minute, and second values.
		/// </summary>
		Time,
		/// <summary>
		/// 8-bit unsigned integer between 0 and 255, inclusive.
		/// </summary>
		TinyInt,
		/// <summary>
		/// Variable-length binary octet string with maximum length.
		/// </summary>
		VarBinary,
		/// <summary>
		/// Variable-length character string with maximum length.
		/// </summary>
		VarChar,
		/// <summary>
		/// Unicode character string with fixed length.
		/// </summary>
		WChar,
		/// <summary>
		/// Variable-length Unicode character string with maximum length.
		/// </summary>
		WLongVarChar,
		/// <summary>
		/// Variable-length Unicode character string with maximum length.
		/// </summary>
		WVarChar
	}
}
