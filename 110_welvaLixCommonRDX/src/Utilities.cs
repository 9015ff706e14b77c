/*
 * Static helpers for a data-access and WinForms layer. The v* routines turn loose values such as
 * database fields, nulls and strings into typed values with fixed defaults, and DQ, EQDQ and
 * FormatDateForDB build pieces of SQL text. Fill and Empty move values between DataRow columns and
 * object properties, matching names through TypeDescriptor, and Copy, IsEqual and DeepCopy do the
 * same kind of work between two objects. Small helpers cover date text parsing, a command-line
 * token check, launching processes and help files, reading the Excel registry key and resolving
 * MAC addresses by ARP. No state is shared between calls.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using static Microsoft.VisualBasic.Strings;

namespace welvaLix.Common.RDX
{

    /// <summary>
    /// The only instance member is CheckExcel; every other member is static and needs no instance.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// ParseDate tries this pattern first when no format is given. cDateFormat below is its
        /// fallback and is also the date part that FormatDateForDB and FormatDateForXML write.
        /// </summary>
        public const string cDateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public const string cDateFormat = "yyyy-MM-dd";

        /// <summary>
        /// Win32 ARP request used by GetMACAddress: the IPv4 address is passed as an int, the MAC
        /// is written into pMacAddr, and PhyAddrLen goes in as the buffer size and comes back as
        /// the bytes written.
        /// </summary>
        [DllImport("iphlpapi.dll", EntryPoint = "SendARP", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int SendARP(int DestIP, int SrcIP, byte[] pMacAddr, ref int PhyAddrLen);


        // Overloaded conversion routines to force all conversions to behave the same.
        // The problem was that some of the conversions such as CDec would behave differently on empty strings
        #region Overloaded conversion routines to force all conversions to behave the same
        public static string vTStr(object Value)
        {
            // Both null and DBNull come back as an empty string. Any other value goes through
            // ToString and is trimmed, so " ab " becomes "ab".
            if (Value == null)
            {
                return string.Empty;
            }
            else
            {
                if (Value == System.DBNull.Value)
                    return string.Empty;
                else
                    return Strings.Trim(Value.ToString());
            }
        }
        /// <summary>
        /// IsNumeric accepts numbers and numeric strings, so "42" gives 42 and "", null or "abc"
        /// give -1. A value outside the int range passes IsNumeric and then throws in ToInteger.
        /// </summary>
        public static int vIntKey(object Value)
        {
            // Forces an integer KEY to return a -1 instead of 0 if the value isn't populated.
            if (Information.IsNumeric(Value) == true)
                return Conversions.ToInteger(Value);
            else
                return -1;

        }
        /// <summary>
        /// Same test as vIntKey, but anything that is not numeric returns 0.
        /// </summary>
        public static int vInt(object Value)
        {
            if (Information.IsNumeric(Value) == true)
                return Conversions.ToInteger(Value);
            else
                return 0;

        }
        /// <summary>
        /// Unlike vInt, out-of-range values are clamped rather than passed to a conversion that
        /// would overflow: 40000 returns 32767.
        /// </summary>
        public static short vShort(object Value)
        {
            if (Information.IsNumeric(Value) == true)
            {
                // The late-bound compare works on boxed numbers and numeric strings alike, so
                // "40000" is clamped the same as 40000.
                if (Operators.ConditionalCompareObjectLess(Value, -32768, false))
                    return -32767;
                else if (Operators.ConditionalCompareObjectGreater(Value, 32767, false))
                    return 32767;
                else
                    return Conversions.ToShort(Value);
            }
            else
                return 0;
        }
        /// <summary>
        /// Non-numeric input, including null and "", returns 0.
        /// </summary>
        public static double vDbl(object Value)
        {
            if (Information.IsNumeric(Value) == true)
                return Conversions.ToDouble(Value);
            else
                return 0;
        }
        /// <summary>
        /// Non-numeric input, including null and "", returns 0 instead of throwing.
        /// </summary>
        public static decimal vDec(object value)
        {
            if (Information.IsNumeric(value) == true)
                return Conversions.ToDecimal(value);
            else
                return 0;
        }
        #endregion



        /// <summary>
        /// Doubles each single quote so the text can sit inside a SQL string literal; the caller
        /// adds the surrounding quotes. "it's" becomes "it''s".
        /// </summary>
        public static string DQ(string sInStr)
		{
			return Strings.Replace(sInStr, "'", "''");
		}

		/// <summary>
		/// vTStr runs first, so the input is trimmed and null becomes empty before escaping: " it's
		/// " returns "'it''s'" and null returns "''".
		/// </summary>
		public static string EQDQ(string sInStr)
		{
			return "'" + Strings.Replace(vTStr(sInStr), "'", "''") + "'";
		}

		/// <summary>
		/// Returns true on every call.
		/// </summary>
		public static bool ValidateClientVersion()
		{
			bool b = false;
			b = true;
			return b;
		}
		
		/// <summary>
		/// Returns the value that follows KeyStr up to the next ";" or the end of the string,
		/// trimmed. It returns "" when the key is absent. Example: "welvalix:123;x" with key
		/// "welvalix:" gives "123".
		/// </summary>
		public static string GetSubString(string InputStr, string KeyStr)
		{
			int lEndPos = 0;
			string sRetX = "";
			// Both strings are upper-cased before the binary compare, so the key matches in any
			// case. InStr is 1-based and returns 0 when nothing is found.
			int lStartPos = Strings.InStr(Strings.UCase(InputStr), Strings.UCase(KeyStr), CompareMethod.Binary);
			if (lStartPos > 0)
			{
				lStartPos = lStartPos + Strings.Len(KeyStr) ;
				// The search for ";" starts just after the key. In the example the start is 1 + 9
				// = 10, the ";" is found at 13, and the end becomes 12.
				lEndPos = Strings.InStr(lStartPos, InputStr, ";", CompareMethod.Binary);
				if (lEndPos == 0)
					lEndPos = Strings.Len(InputStr);
				else
					lEndPos = lEndPos - 1;

				// Length is end - start + 1, so 12 - 10 + 1 = 3 characters, "123". With no ";" the
				// end is the string length and the rest of the string is taken.
				sRetX = Strings.Trim(Strings.Mid(InputStr, lStartPos, lEndPos - lStartPos + 1));
			}
			return sRetX;
			
		}

		/// <summary>
		/// Walks from the last 1-based position down to the first, appending one character at a
		/// time: "abc" gives "cba". Null or empty input gives "".
		/// </summary>
		public static string ReverseString(string InputStr)
		{
			int lLen;
			string sRetX = "";
			
			lLen = Strings.Len(InputStr);
			while (lLen >= 1)
			{
				sRetX = sRetX + Strings.Mid(InputStr, lLen, 1);
				lLen = lLen - 1;
			}
			return sRetX;
		}

		/// <summary>
		/// The current date as MMddyyyy with its eight digits in reverse order, so the last year
		/// digit comes first and the first month digit comes last. ValidateCommandLine compares
		/// against this value.
		/// </summary>
		public static string ReverseDate()
		{
			return ReverseString(Strings.Format(DateAndTime.Now, "MMddyyyy"));
		}

		public static bool ValidateCommandLine(string[] Args)
		{
			bool b = false;
			// UBound returns -1 for an empty array, so no arguments means false.
			if (Information.UBound(Args, 1) < 0)
			{
				return b;
			}
			else
			{
				// Only the first argument is checked. Its "welvalix:" value must exactly match the
				// reversed date, with a case-sensitive compare.
				if (Operators.CompareString(GetSubString(Args[0], "welvalix:"), ReverseDate(), false) != 0)
				{
					return b;
				}
				b = true;
			}
			return b;
		}

		/// <summary>
		/// Turns null, either the value itself or the Value of a passed IDbDataParameter, into
		/// DBNull.Value so it can be stored in a database field. Any other value is returned as it
		/// is.
		/// </summary>
		public static object vDBValue(object obj)
		{
                System.Data.IDbDataParameter dbp;

                if (obj is System.Data.IDbDataParameter)
                {
                    dbp = (System.Data.IDbDataParameter)obj;
                    if (dbp.Value == null)
                        return DBNull.Value;
                    else
                        return (dbp.Value);
                }
                else
                {
                    if (obj == null)
                        return DBNull.Value;
                    else
                        return (obj);
                }
            
		}

		/// <summary>
		/// The command line is the path, a space, and the parameters. Success is judged by Shell
		/// returning a positive process ID. Wait makes Shell block until the started program ends.
		/// </summary>
		public static bool LaunchApplication(string AppPath, string Parameters, bool Wait = false)
		{
			if (Interaction.Shell(AppPath + " " + Parameters, AppWinStyle.NormalFocus, Wait) > 0)
				return true;
			else
				return false;
				
		}

		/// <summary>
		/// Opens the help file at its table of contents, with ParentControl as the owner of the
		/// help window.
		/// </summary>
		public static void LaunchHelp(Control ParentControl, string FilePath)
		{
            Help.ShowHelp(ParentControl, FilePath, HelpNavigator.TableOfContents);
		}

		/// <summary>
		/// Opens the help file at the given topic ID.
		/// </summary>
		public static void LaunchHelp(Control ParentControl, string FilePath, string TopicID)
		{
            Help.ShowHelp(ParentControl, FilePath, HelpNavigator.TopicId, TopicID);
		}

		/// <summary>
		/// Returns the date as "yyyy-MM-dd" or "yyyy-MM-dd HH:mm:ss" text, quoted by default, for
		/// use in SQL. Dates on or before 1901-01-01 return the unquoted literal NULL. That range
		/// includes the default DateTime that ParseDate and ParseDateForXML return when parsing
		/// fails.
		/// </summary>
		public static string FormatDateForDB(System.DateTime dtDate, bool bIncludeTime, bool bUseQuotes = true)
		{
			string strRetX;

			// The cutoff test is inclusive, so 1901-01-01 itself also maps to NULL.
			if (Information.IsDate(dtDate) == false || DateTime.Compare(dtDate, Conversions.ToDate("1901-01-01")) <= 0)
				return "NULL";
			
			strRetX = Strings.Format(dtDate, cDateFormat);
			if (bIncludeTime == true)
				strRetX = strRetX + " " + Strings.Format(dtDate, "HH:mm:ss");
			if (bUseQuotes == true)
				strRetX = "'" + strRetX + "'";

			return strRetX;
		}

		/// <summary>
		/// Reads the default value of HKEY_CLASSES_ROOT\Excel.Application\CurVer and returns its
		/// last dot-separated part through Version. A missing key or any exception sets Version to
		/// "-1" and returns false.
		/// </summary>
		public bool CheckExcel(ref string Version)
		{
			try {
                var withBlock = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("Excel.Application\\CurVer");
				if (withBlock != null) {
					// A value of the form "Excel.Application.N" splits into three parts, and the
					// last one, "N", is returned.
					string[] SplitThis = Strings.Split(withBlock.GetValue("").ToString(), ".");
					Version = SplitThis[Information.UBound(SplitThis, 1)];
					return true;
				} else {
					Version = "-1";
					return false;
				}
				
				
			} catch (Exception ex) {
				Version = "-1";
				return false;
			}
			
		}

        // https://stackoverflow.com/questions/850057/how-can-i-get-the-mac-address-of-another-computer-on-my-lan
        public static string GetMACAddress(string server)
        {
            // Returns the MAC of each address the host resolves to, as 12 uppercase hex digits
            // with no separators, joined by "*". Exceptions are swallowed, and "" means none were
            // found.
            string Result = "";
            try
            {
                // Anything from the first backslash on is dropped, so "host\instance" resolves as
                // "host".
                if (server.Contains("\\"))
                    server = server.Substring(0, server.IndexOf("\\"));
                System.Net.IPHostEntry _IPHostEntry = System.Net.Dns.GetHostEntry(server);
                System.Net.IPAddress[] _IPAddress = _IPHostEntry.AddressList;
                for (int i = 0; i < _IPAddress.Length; i++)
                {
                    System.Net.IPAddress nextAddress = _IPAddress[i];
                    byte[] macAddr = new byte[6];
                    int macAddrLen = macAddr.Length;
                    // Only the first four address bytes are read into the int, which holds an IPv4
                    // address.
                    int result = SendARP(BitConverter.ToInt32(nextAddress.GetAddressBytes(), 0), 0, macAddr, ref macAddrLen);
                    string MACAddress = BitConverter.ToString(macAddr, 0, 6);
                    MACAddress = MACAddress.ToUpper();
                    MACAddress = MACAddress.Replace("-", "");
                    // An all-zero buffer means nothing was written, so that address is skipped.
                    if (MACAddress.CompareTo("000000000000") != 0)
                        Result += MACAddress + "*";
                }
                // LastIndexOf gives the 0-based index of the trailing "*", so Left keeps
                // everything before it: "AABBCCDDEEFF*" has its star at index 12 and becomes the
                // first 12 characters.
                if (Result.Length > 0)
                    Result = Strings.Left(Result, Result.LastIndexOf("*"));
            }
            catch (Exception ex)
            {
            }
            if (Result.Trim().CompareTo("") == 0)
                return "";
            else
                return Result;
        }

        /// <summary>
        /// Writes "yyyy-MM-ddTHH:mm:ss" with no time zone part, which is the pattern
        /// ParseDateForXML reads back. Dates on or before 1901-01-01 return null, using the same
        /// cutoff as FormatDateForDB.
        /// </summary>
        public static string FormatDateForXML(DateTime dtDate)
        {
            string strRetX;
            if (Information.IsDate(dtDate) == false || DateTime.Compare(dtDate, Conversions.ToDate("1901-01-01")) <= 0)
                return null;

            strRetX = Strings.Format(dtDate, cDateFormat);
            strRetX += "T" + Strings.Format(dtDate, "HH:mm:ss");

            return strRetX;
        }
        /// <summary>
        /// Parses exactly "yyyy-MM-ddTHH:mm:ss" with the invariant culture. Text in any other
        /// shape, or null, returns the default DateTime, which FormatDateForXML turns back into
        /// null.
        /// </summary>
        public static System.DateTime ParseDateForXML(string sDate)
        {
            DateTime dtDate;
            string format = "yyyy-MM-ddTHH:mm:ss";
            System.Globalization.CultureInfo providerc = System.Globalization.CultureInfo.InvariantCulture;

            try
            {
                dtDate = DateTime.ParseExact(sDate, format, providerc);
            }
            catch (Exception ex)
            {
                // A failed parse yields DateTime's default value instead of an exception.
                dtDate = new DateTime();
            }
            return dtDate;
        }

        /// <summary>
        /// Parses with the exact format given, or else tries "yyyy-MM-dd HH:mm:ss" and then
        /// "yyyy-MM-dd". The current culture is used in every case. When every attempt fails it
        /// returns the default DateTime, which FormatDateForDB writes as NULL.
        /// </summary>
        public static System.DateTime ParseDate(string sDate, string Format = "")
        {
            DateTime dtDate;

            // Using a value in Format
            if (Operators.CompareString(Format, "", false) != 0)
            {
                if (DateTime.TryParseExact(sDate, Format, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out dtDate))
                    return dtDate;
                else
                    return new DateTime();
            }

            else
            {
                // The pattern with time is tried first, so "2000-01-02 03:04:05" keeps its time
                // part. Text with only a date fails here and is caught by the next attempt.
                if (DateTime.TryParseExact(sDate, cDateTimeFormat, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out dtDate))
                    return dtDate;
                else
                {
                    if (DateTime.TryParseExact(sDate, cDateFormat, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out dtDate))
                        return dtDate;
                    else
                        return new DateTime();
                }
            }

        }



        /// <summary>
        /// Copies DataRow columns into the matching properties of Target by name. SetProperty does
        /// the per-property checks and conversion, so columns or properties without a partner are
        /// simply skipped.
        /// </summary>
        public static void Fill(ref object Target, DataRow SourceRow)
        {
            int i;
            PropertyDescriptorCollection TargetProps = TypeDescriptor.GetProperties(RuntimeHelpers.GetObjectValue(Target));

            // Loops over the shorter of the two sets. With fewer properties, each property is
            // tried and SetProperty checks that its column exists. Otherwise each column name is
            // looked up among the properties, ignoring case, and a name that is not found gives
            // null, which SetProperty ignores.
            if (TargetProps.Count < SourceRow.Table.Columns.Count)
            {
                // Set the properties of the target to equal the columns in the source row
                for (i = 0; i < TargetProps.Count; i++)
                {
                    SetProperty(TargetProps[i], ref Target, SourceRow);
                }
            }
            else
            {
                // Set the corresponding properties of the target for each column in the source record
                for (i = 0; i < SourceRow.Table.Columns.Count; i++)
                {
                    SetProperty(TargetProps.Find(SourceRow.Table.Columns[i].ColumnName, true), ref Target, SourceRow);
                }
            }

        }

        /// <summary>
        /// Leaves the property untouched when it is null, unnamed or read-only, when no column has
        /// its name, or when the field is DBNull. Any exception is only printed to the debug
        /// output.
        /// </summary>
        private static void SetProperty(PropertyDescriptor TargetProperty, ref object Target, DataRow SourceRow)
        {
            if (TargetProperty == null)
            {
                return;
            }
            try
            {
                if (Operators.CompareString(TargetProperty.Name, "", false) == 0)
                {
                    return;
                }
                if (TargetProperty.IsReadOnly)
                {
                    return;
                }
                if (!SourceRow.Table.Columns.Contains(TargetProperty.Name))
                {
                    return;
                }

                if (!SourceRow[TargetProperty.Name].Equals(DBNull.Value))
                {
                    // A property type outside the System namespace that differs from the field's
                    // type goes through the property's TypeConverter. Nullable<T> is in System, so
                    // it takes the else branch.
                    if (!TargetProperty.PropertyType.Equals(SourceRow[TargetProperty.Name].GetType()) & !(Operators.CompareString(TargetProperty.PropertyType.Namespace, "System", false) == 0))
                        TargetProperty.SetValue(RuntimeHelpers.GetObjectValue(Target), RuntimeHelpers.GetObjectValue(TargetProperty.Converter.ConvertFrom(RuntimeHelpers.GetObjectValue(SourceRow[TargetProperty.Name]))));
                    else
                    {
                        if (TargetProperty.PropertyType.Equals(typeof(string)))
                        {
                            // A field that is blank after trimming does not overwrite the string
                            // property.
                            if (Operators.CompareString(Conversions.ToString(SourceRow[TargetProperty.Name]).Trim(), "", false) != 0)
                                TargetProperty.SetValue(RuntimeHelpers.GetObjectValue(Target), Conversions.ToString(SourceRow[TargetProperty.Name]).Trim());
                        }
                        else
                        {
                            // Nullable and primitive types go through welvaLixChangeType.
                            TargetProperty.SetValue(RuntimeHelpers.GetObjectValue(Target), RuntimeHelpers.GetObjectValue(welvaLixChangeType(RuntimeHelpers.GetObjectValue(SourceRow[TargetProperty.Name]), TargetProperty.PropertyType)));
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Print("Caught: " + ex.Message);
            }
        }


        /// <summary>
        /// Copies one named property from Source to Target. Both properties are found by name
        /// ignoring case. Nothing is written when either property is missing, the target is
        /// read-only, the source value is null or the source property is a list.
        /// </summary>
        private static void SetProperty(string PropertyName, object Source, ref object Target)
        {
            if (Operators.CompareString(vTStr(PropertyName), "", false) == 0)
            {
                return;
            }
            PropertyDescriptor TargetProperty = TypeDescriptor.GetProperties(RuntimeHelpers.GetObjectValue(Target)).Find(PropertyName, true);
            PropertyDescriptor SourceProperty = TypeDescriptor.GetProperties(RuntimeHelpers.GetObjectValue(Source)).Find(PropertyName, true);
            object SourceValue;
            try
            {
                if (TargetProperty == null)
                {
                    return;
                }
                if (TargetProperty.IsReadOnly)
                {
                    return;
                }
                if (SourceProperty == null)
                {
                    return;
                }
                SourceValue = RuntimeHelpers.GetObjectValue(SourceProperty.GetValue(RuntimeHelpers.GetObjectValue(Source)));
                if (SourceValue == null)
                {
                    return;
                }
                // This is a list, don't try to set the properties because we are modeling true database keys with no enforced relational integrity
                if (typeof(System.Collections.IList).IsAssignableFrom(SourceProperty.PropertyType))
                {
                    return;
                }
                // Same branching rule as the DataRow overload: a differing non-System type goes
                // through the TypeConverter, and blank strings do not overwrite.
                if (!TargetProperty.PropertyType.Equals(SourceProperty.PropertyType) & !(Operators.CompareString(TargetProperty.PropertyType.Namespace, "System", false) == 0))
                    TargetProperty.SetValue(RuntimeHelpers.GetObjectValue(Target), RuntimeHelpers.GetObjectValue(TargetProperty.Converter.ConvertFrom(RuntimeHelpers.GetObjectValue(SourceValue))));
                else
                {
                    // Unlike the DataRow overload, other System types are assigned as they are,
                    // with no welvaLixChangeType step. An exception from SetValue is only printed.
                    if (TargetProperty.PropertyType.Equals(typeof(string)))
                    {
                        if (Operators.CompareString(Conversions.ToString(SourceValue).Trim(), "", false) != 0)
                            TargetProperty.SetValue(RuntimeHelpers.GetObjectValue(Target), Conversions.ToString(SourceValue).Trim());
                    }
                    else
                        TargetProperty.SetValue(RuntimeHelpers.GetObjectValue(Target), RuntimeHelpers.GetObjectValue(SourceValue));
                }
                
            }
            catch (Exception ex)
            {
                Debug.Print("Caught: " + ex.Message);
            }
        }


        /// <summary>
        /// The reverse of Fill: writes SourceObject's property values into the TargetRow columns of
        /// the same name. It loops over the shorter of the property and column sets, and SetColumn
        /// skips names with no partner.
        /// </summary>
        public static void Empty(object SourceObject, ref DataRow TargetRow)
        {
            int i;
            PropertyDescriptorCollection SourceProps = TypeDescriptor.GetProperties(RuntimeHelpers.GetObjectValue(SourceObject));

            if (SourceProps.Count < TargetRow.Table.Columns.Count)
            {
                // Set the properties of the target to equal the columns in the source row
                for (i = 0; i < SourceProps.Count; i++)
                {
                    SetColumn(SourceProps[i].Name, RuntimeHelpers.GetObjectValue(SourceObject), ref TargetRow);
                }
            }
            else
            {
                // Set the corresponding properties of the target for each column in the source record
                for (i = 0; i < TargetRow.Table.Columns.Count; i++)
                {
                    SetColumn(TargetRow.Table.Columns[i].ColumnName, RuntimeHelpers.GetObjectValue(SourceObject), ref TargetRow);
                }
            }

        }

        /// <summary>
        /// Writes one property value into the column of the same name. The property lookup ignores
        /// case. A missing property or column leaves the row unchanged, and exceptions are only
        /// printed.
        /// </summary>
        private static void SetColumn(string ColumnName, object SourceObject, ref DataRow TargetRow)
        {
            if (Operators.CompareString(vTStr(ColumnName), "", false) == 0)
            {
                return;
            }

            PropertyDescriptor SourceProperty = TypeDescriptor.GetProperties(RuntimeHelpers.GetObjectValue(SourceObject)).Find(ColumnName, true);
            try
            {
                if (Operators.CompareString(ColumnName, "", false) == 0)
                {
                    return;
                }
                if (SourceProperty == null)
                {
                    return;
                }
                if (!TargetRow.Table.Columns.Contains(ColumnName))
                {
                    return;
                }
                // Catches a DateTime column whose source value is DateTime's default, meaning no
                // date was set.
                if (TargetRow.Table.Columns[ColumnName].DataType.Equals(typeof(System.DateTime)) & SourceProperty.GetValue(RuntimeHelpers.GetObjectValue(SourceObject)).Equals(new DateTime()))
                {
                    // A column that allows nulls keeps its current content instead of receiving
                    // the default date.
                    if (TargetRow.Table.Columns[ColumnName].AllowDBNull)
                    {
                        return;
                    }
                    // A column that must have a value receives the current time instead of the
                    // default date.
                    TargetRow[ColumnName] = DateAndTime.Now;
                }
                else
                    TargetRow[ColumnName] = RuntimeHelpers.GetObjectValue(SourceProperty.GetValue(RuntimeHelpers.GetObjectValue(SourceObject)));
            }
            catch (Exception ex)
            {
                Debug.Print("Caught: " + ex.Message);
            }
        }


		/// <summary>
		/// Both objects must be non-null and of the same runtime type, or the result is false.
		/// Lists are compared item by item in order. Other objects are compared property by
		/// property, recursing into values that expose more than one property.
		/// </summary>
		public static bool IsEqual(object SourceObject, object TargetObject)
		{
			// Verify the 2 objects are of the same type
			if (SourceObject.GetType().Equals(TargetObject.GetType()) == false)
				return false;

			// If this is a list, loop through it
			if (SourceObject as System.Collections.IList != null)
			{
				System.Collections.IList sourceList = (System.Collections.IList)(SourceObject);
				System.Collections.IList targetList = (System.Collections.IList)(TargetObject);

				// Lists need to have the same number of items
				if (sourceList.Count != targetList.Count)
					return false;
				// Items are compared in their order, so the same items in a different order are
				// unequal.
				for (int i = 0; i <= (sourceList.Count - 1); i++)
				{
					if (IsEqual(RuntimeHelpers.GetObjectValue(sourceList[i]), RuntimeHelpers.GetObjectValue(targetList[i])) == false) 
						return false;
				}
				return true;
			}
			else
			{
				PropertyDescriptorCollection SourceProps = TypeDescriptor.GetProperties(RuntimeHelpers.GetObjectValue(SourceObject));

				foreach (PropertyDescriptor prop in SourceProps)
				{
                    // Properties whose names end in "KEY" in any case, and properties declared on
                    // a component type named "Validation", are left out of the comparison.
                    if (Strings.UCase(prop.Name).EndsWith("KEY") == false && Operators.CompareString(prop.ComponentType.Name, "Validation", false) != 0)
					{
						try
						{
							// A value with more than one property is compared by recursion.
							// DateTime and a null target value are compared with Equals instead.
							if (prop.GetValue(RuntimeHelpers.GetObjectValue(TargetObject)) != null && TypeDescriptor.GetProperties(RuntimeHelpers.GetObjectValue(prop.GetValue(RuntimeHelpers.GetObjectValue(SourceObject)))).Count > 1 & prop.PropertyType.ToString().Equals("System.DateTime") == false)
							{
								if (IsEqual(RuntimeHelpers.GetObjectValue(prop.GetValue(RuntimeHelpers.GetObjectValue(SourceObject))), RuntimeHelpers.GetObjectValue(prop.GetValue(RuntimeHelpers.GetObjectValue(TargetObject)))) == false)
									return false;
							}
							else
							{
								// The static Equals accepts a null value on either side, so a null
								// compares equal only to another null.
								if (object.Equals(RuntimeHelpers.GetObjectValue(prop.GetValue(RuntimeHelpers.GetObjectValue(SourceObject))), RuntimeHelpers.GetObjectValue(prop.GetValue(RuntimeHelpers.GetObjectValue(TargetObject)))) == false)
									return false;
							}
						}
						catch (Exception ex)
						{
							// trapExceptions.

						}
					}
				}

				return true;
			}
		}


        /// <summary>
        /// Copies same-named properties from SourceObject to TargetObject through the name-based
        /// SetProperty. Unless IgnoreTypes is true, objects of different runtime types are left
        /// untouched.
        /// </summary>
        public static void Copy(object SourceObject, ref object TargetObject, bool IgnoreTypes = false)
        {
            PropertyDescriptorCollection SourceProps = TypeDescriptor.GetProperties(RuntimeHelpers.GetObjectValue(SourceObject));
            PropertyDescriptorCollection TargetProps = TypeDescriptor.GetProperties(RuntimeHelpers.GetObjectValue(TargetObject));

            // Make sure someone doesn't try to copy one entire object
            if (IgnoreTypes == false)
            {
                if (SourceObject.GetType().Equals(TargetObject.GetType()) == false)
                    return;
            }
            // Loop between the objects by the fewest possible items in the shortest list
            if (SourceProps.Count < TargetProps.Count)
                Copy(SourceProps, ref SourceObject, ref TargetObject);
            else
                Copy(TargetProps, ref SourceObject, ref TargetObject);

        }


        // Possible fragile code. It relies on the object being copied to expose all public properties
        private static void Copy(PropertyDescriptorCollection Props, ref object SourceObject, ref object TargetObject)
        {
            // Each name is resolved again on both objects, ignoring case, by SetProperty.
            for (int i = 0; i < Props.Count; i++)
                SetProperty(Props[i].Name, RuntimeHelpers.GetObjectValue(SourceObject), ref TargetObject);
        }

        /// <summary>
        /// Converts Value to ConversionType with Convert.ChangeType, so the value must support
        /// IConvertible. For a Nullable&lt;T&gt; target, null returns null and any other value is
        /// converted to T: "12" with int? gives 12.
        /// </summary>
        public static object welvaLixChangeType(object Value, System.Type ConversionType)
        {
            System.Type T = ConversionType.GetType();

            // Validate parameters
            if (ConversionType == null)
                throw new System.ArgumentException("Missing Conversion type");

            // Deal with Nullables: If conversionType is nullable and Value is empty,
            //                      return null. If it is nullable and Value is not
            //                      empty, reassign conversionType to the underlying type.
            //                      Ref: http://msdn.microsoft.com/en-us/library/ms366789.aspx, Table 3
            if (ConversionType.IsGenericType && ConversionType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                if (Value == null)
                    return null;

                // The converter is used only to read the underlying type T of Nullable<T>.
                System.ComponentModel.NullableConverter nullableConverter = new System.ComponentModel.NullableConverter(ConversionType);
                ConversionType = nullableConverter.UnderlyingType;
            }

            // Convert and return
            return Convert.ChangeType(RuntimeHelpers.GetObjectValue(Value), ConversionType);
        }

        // https://stackoverflow.com/questions/78536/deep-cloning-objects
        public static T DeepCopy<T>(T item)
        {
            // Clones the object by binary serialization into memory and back, so every type in the
            // object graph must be marked serializable. The result shares no references with item.
            BinaryFormatter formatter = new BinaryFormatter();
            T result;

            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, item);
            // The stream is rewound after writing so that deserialization reads from the start.
            stream.Seek(0, SeekOrigin.Begin);
            result = (T)formatter.Deserialize(stream);
            stream.Close();
            return result;
        }

    }
}
