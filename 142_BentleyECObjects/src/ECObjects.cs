using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;

using Bentley.Exceptions;
using Bentley.Logging;
using Bentley.Serialization;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.Units.Core;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Units;

namespace Bentley.ECObjects
	{
	/// <summary>
	/// Contains static methods, constants, fields, enumerations and exceptions related to Bentley.ECObjects.
	/// </summary>
	/// <remarks>
	/// If you just want ECObjects, <see cref="Schema" /> has a good introduction.
	/// </remarks>	
	public class ECObjects
		{
		#region Known ECType Names

		internal const string Int32Name = "int";
		internal const string Int64Name = "long";
		internal const string BooleanName = "boolean";
		internal const string DoubleName = "double";
		internal const string DateTimeName = "dateTime";
		internal const string BinaryName = "binary";
		internal const string StringName = "string";

		/// <summary>
		/// Short name on ECType Point
		/// </summary>
		internal const string PointName = "point3d";
		/// <summary>
		/// Short name on ECType Point2d
		/// </summary>
		internal const string Point2dName = "point2d";

		#endregion Know ECType Names

		#region Private members

		private static List<IECSchemaLocater> s_schemaLocaters;

		// Key is full name of type. Holds installed types including the Common geometry CLR types registered on lookup.
		//   Types should be named in a way that prevents collision.
		//   We're following that by using Bentley.* namespaces for our built in stuff.
		private static Dictionary<string, IECType> s_installedTypes;

		// We want to cache up the IECTypes for the geometry CLR types as we register them, so that subsequent lookups don't have to re-glob the type.
		// This Dictionary is filled by GetUnregisteredCommonGeometryECType.
		// To get its contents, one should use the function GetRegisteredCommonGeometryECType(string typeName), for usage info see ECObjects.GeometryType
		private static Dictionary<string, IECType> s_registeredCommonGeometryECTypes;

		// double-checked locking for static initialization
		private static int s_initialized;
		private static Object s_initializationMutex = new Object ();

		private static Assembly s_commonGeometryAssembly;
		private static ResourceManager s_stringResourceManager;
		private static ILogger s_logger;
		#endregion Private members

		#region Static-wide stuff

		private static readonly char[] s_delimiters = new char[] {','};

		private static object s_geometryRegistrationLock = new object ();

		private ECObjects ()
			{
			}

		static ECObjects ()
			{
			Initialize ();
			}
		
		/// <summary>
		/// Guarantees execution of static initialization for the ECObjects library.
		/// <para>
		/// Calls to this method are optional - you could call it on your main or startup thread 
		///  to increase determinism or responsiveness.  
		///  Calling it is definitely not required, since the method is called by the type initializer for ECObjects.
		/// </para>
		/// </summary>
		public static void Initialize ()
			{
			// Fast path: once s_initialized is 1 no lock is taken. VolatileRead keeps the read
			// from being served stale or reordered ahead of the writes made under the lock.
			if (0 < Thread.VolatileRead (ref s_initialized))
				return;

			lock (s_initializationMutex)
				{
				// re-check since some other thread could have beaten us to it
				if (0 < s_initialized)
					return;

				DynamicXmlSerializer.CustomSerializationHandlers.Add (new ECSchemaSerializationHandler ());
				DynamicXmlSerializer.CustomSerializationHandlers.Add (new ECInstanceGraphSerializationHandler ());

				// Explicitly passing a null factory reaches the AbstractFactory overload of
				// RegisterHandler.
				Bentley.Geometry.Common.DynamicSerializer.RegisterHandler ((AbstractFactory) null);

				// Add the custom delegates that will allow merging of custom attributes
				SupplementedSchemaBuilder.AddCustomAttributeMergingDelegate ("Unit_Attributes.01.00", UnitsConstants.UnitSpecifications, new SupplementedSchemaBuilder.CustomAttributeMergingDelegate (ECSchemaUnitsManager.MergeUnitSpecificationsDelegate));
				SupplementedSchemaBuilder.AddCustomAttributeMergingDelegate ("Unit_Attributes.01.00", UnitsConstants.UnitSpecification, new SupplementedSchemaBuilder.CustomAttributeMergingDelegate (ECSchemaUnitsManager.MergeUnitSpecificationDelegate));

				// The flag is set last, after every handler and delegate is registered, so a
				// thread that sees 1 on the fast path never finds a half-registered library. A
				// throw before this line leaves the flag at 0, and the next call runs the whole
				// block again.
				s_initialized = 1;
				}
			}

		#endregion Static-wide stuff

		#region Basic ECTypes

		/// <summary>
		/// Gets String.
		/// </summary>
		public static IECPrimitiveType StringType { get { return ECStringType.OnlyInstance; } }
		/// <summary>
		/// Gets Int32.
		/// </summary>
		public static IECPrimitiveType IntegerType { get { return ECIntegerType.OnlyInstance; } }
		/// <summary>
		/// Gets Int64.
		/// </summary>
		public static IECPrimitiveType LongType { get { return ECLongType.OnlyInstance; } }
		/// <summary>
		/// Gets Boolean.
		/// </summary>
		public static IECPrimitiveType BooleanType { get { return ECBooleanType.OnlyInstance; } }
		/// <summary>
		/// Gets Double.
		/// </summary>
		public static IECPrimitiveType DoubleType { get { return ECDoubleType.OnlyInstance; } }
		/// <summary>
		/// Gets DateTime.
		/// </summary>
		public static IECPrimitiveType DateTimeType { get { return ECDateTimeType.OnlyInstance; } }
		/// <summary>
		/// Gets Binary.
		/// </summary>
		public static IECPrimitiveType BinaryType { get { return ECBinaryType.OnlyInstance; } }
		/// <summary>
		/// Gets Point.
		/// </summary>
		public static IECPrimitiveType PointType { get { return ECDPoint3dType.OnlyInstance; } }
		/// <summary>
		/// Gets Point2d.
		/// </summary>
		public static IECPrimitiveType Point2dType { get { return ECDPoint2dType.OnlyInstance; } }

		/// <summary>
		/// Returns the ECType defined for the given CLR type.
		/// </summary>
		public static IECType GetKnownGeometryType (Type geometrySystemType)
			{
			// Unlike GetKnownType, a name that is not resolvable is reported by an exception
			// instead of null.
			IECType knownType = GetGeometryECType (geometrySystemType.FullName);

			if (null == knownType)
				{
				// just go ahead and throw the exception ourselves, can't think of any use case where 
				// the caller would want a null, so don't make them do it all the time.
				throw ThrowingPolicy.Apply (new ECObjectsException.UnrecognizedGeometryType (geometrySystemType.FullName));
				}
			else
				return knownType;
			}


		/// <summary>
		/// Returns the built-in basic ECType defined for the given type name.  If the ECType isn't one of the basic types, null is returned.
		/// </summary>
		public static IECType GetKnownType (string typeName)
			{
			IECType knownType;

			// Matching is case-sensitive: "Int" is not "int" and falls through to the installed
			// and geometry lookups.
			switch (typeName)
				{
				case Int32Name:
					return IntegerType;

				case Int64Name:
					return LongType;

				case BooleanName:
					return BooleanType;

				case StringName:
					return StringType;

				case DoubleName:
					return DoubleType;

				case DateTimeName:
					return DateTimeType;

				case BinaryName:
					return BinaryType;

				case PointName:
					return PointType;

				case Point2dName:
					return Point2dType;

				default:
					// Any type name not built in goes to the installed-type dictionary first and
					// then to a lazy lookup in the Common geometry assembly.
					knownType = null;
					if (InstalledTypes.TryGetValue (typeName, out knownType))
						return knownType;
					else
						break;
				}

			// if we've got a know geometry object, then look it up and return it
			knownType = GetGeometryECType (typeName);

			return knownType;
			}

		internal static IECType GetGeometryECType (string typeName)
			{
			// check to see if it exists
			IECType knownECType;

			knownECType = GetRegisteredCommonGeometryECType (typeName);

			if (null != knownECType)
				return knownECType;

			return GetUnregisteredCommonGeometryECType (typeName);
			}

		/// <summary>
		/// Returns the ECType defined for the given <paramref name="typeName"/>.  Registers the type if necessary.
		/// </summary>
		/// <param name="typeName"></param>
		/// <returns></returns>
		internal static IECType GetUnregisteredCommonGeometryECType (string typeName)
			{
			IECType registeredECType;
			Type clrType;

			// Check, create and add all happen under one lock. Two threads asking for the same
			// unregistered name therefore cannot both reach AddInstalledType, which would throw on
			// the second call.
			lock (s_geometryRegistrationLock)
				{
				// don't register twice in case we had to wait for another thread to finish registering
				registeredECType = GetRegisteredCommonGeometryECType (typeName);
				if (null != registeredECType)
					{
					return registeredECType;
					}

				// So far only Bentley.Geometry.Common can be serialized and deserialized so
				// we don't support deserializing objects of other types.
				if (false == IsCommonGeometryClrType (typeName, out clrType))
					{
					return null;
					}

				// The type is named by the CLR full name, while the caches below are keyed by
				// typeName.
				registeredECType = new ECGeometryType (clrType.FullName, clrType);

				// Keyed by the requested name rather than clrType.FullName. The two are equal only
				// when the caller passed the exact full name that Assembly.GetType resolved. This
				// throws if typeName is already installed by some other route.
				AddInstalledType (typeName, registeredECType);

				// Only insert in collections we create the type for.
				if (false == RegisteredCommonGeometryECTypes.ContainsKey (typeName))
					{
					RegisteredCommonGeometryECTypes.Add (typeName, registeredECType);
					}

				return registeredECType;
				}
			}

		/// <summary>
		/// Finds the specified type in Bentley.Geometry.Common and returns true if the type is available, or false if not.
		/// </summary>
		/// <param name="candidateTypeName"></param>
		/// <param name="commonGeometryClrType"></param>
		/// <returns></returns>
		internal static bool IsCommonGeometryClrType (string candidateTypeName, out Type commonGeometryClrType)
			{
			Assembly commonGeometryAssembly;

			commonGeometryAssembly = GetCommonGeometryAssembly ();

			// here we glob up the type using the name supplied to us
			commonGeometryClrType = commonGeometryAssembly.GetType (candidateTypeName);

			if (null == commonGeometryClrType)
				{
				// not found in the assembly
				return false;
				}

			// A type found in the geometry assembly that does not inherit from IGeometry is
			// refused, so no helper types from that assembly get registered.
			if (!ECGeometryType.TypeInheritsFromIGeometry (commonGeometryClrType))
				{
				// not the right kind of type, don't register it
				return false;
				}

			return true;
			}

		/// <summary>
		/// Returns the bsicommonGeometry.dll assembly.
		/// </summary>
		private static Assembly GetCommonGeometryAssembly ()
			{
			// Lazily cached without a lock. A race only repeats an assignment of the same Assembly
			// object.
			if (null == s_commonGeometryAssembly)
				s_commonGeometryAssembly = typeof (Bentley.Geometry.Common.IGeometry).Assembly;
			return s_commonGeometryAssembly;
			}

		internal static string GetLocalizedString (string key)
			{
			// Lazily created without a lock. Concurrent first callers may each build a
			// ResourceManager, and the last one assigned is kept.
			if (null == s_stringResourceManager)
				{
				Assembly resourceAssembly = Assembly.GetAssembly (typeof (ECObjects));
				s_stringResourceManager = new ResourceManager ("Bentley.ECObjects.LocalizableStrings", resourceAssembly);
				}

			string message;

			// A missing key does not throw. It yields a visible marker, so "Foo" becomes
			// "XX-Foo-XX".
			if (null == (message = s_stringResourceManager.GetString (key)))
				return string.Format (CultureInfo.InvariantCulture, "XX-{0}-XX", key);
			else
				return message;
			}

		internal static string BuildLocalizedMessage (string key, params object[] args)
			{
			string messageBase = GetLocalizedString (key);
			// The magic string would be: "{(\\d)}" 
			// but we write it conventionally as follows:
			string pattern = @"{(\d)}";
			// The pattern matches only single-digit placeholders such as {0}..{9}. Each occurrence
			// counts once, so "{0} {0}" gives argsNeeded 2 even though one argument would do.
			MatchCollection matches = Regex.Matches (messageBase, pattern);
			int argsNeeded = matches.Count;
			int argsSupplied = args.Length;

			// With too few arguments string.Format would throw a FormatException, so missing
			// trailing arguments are padded below instead.
			if (argsSupplied >= argsNeeded)
				return string.Format (CultureInfo.CurrentCulture, GetLocalizedString (key), args);
			else
				{
				// Watch out for log statements that have too many parameters relative to log messages --
				//   those will break app and don't always generate a compiler warning.
				Array.Resize<object> (ref args, argsNeeded);

				// Some codes have an expectation that they can be built with no location information at all
				//   this attempts to do that by putting in fixed-with empty parens.
				string defaultParam = "()";
				// Example: a message "{0} at {1}" called with one argument is formatted with args
				// {a, "()"}.
				for (int i = argsSupplied; i < argsNeeded; i++)
					args[i] = defaultParam;

				return string.Format (CultureInfo.CurrentCulture, GetLocalizedString (key), args);
				}
			}

		#endregion Basic ECTypes

		#region String conversions

		/// <summary>
		/// Converts a ECType.String to an Int32. Throws an exception if the string is null or the conversion fails.
		/// </summary>
		public static Int32 StringToInt (string value)
			{
			// A null value throws NullReferenceException here rather than CantConvert. The empty
			// string gets its own "Empty String" message.
			if (0 < value.Length)
				{
				Int32 val;
				try
					{
					// Invariant culture means "1,000" fails while "1000" and "-5" parse.
					// Out-of-range text such as "3000000000" raises OverflowException, which is
					// wrapped as CantConvert.
					val = Int32.Parse (value, CultureInfo.InvariantCulture.NumberFormat);
					}
				catch (Exception exc)
					{
					throw new ECObjectsException.CantConvert ("String", "Int", exc);
					}

				return val;
				}
			else
				{
				throw new ECObjectsException.CantConvert ("Empty String", "Int");
				}
			}

		/// <summary>
		/// Converts a ECType.String to an Int64. Throws an exception if the string is null or the conversion fails.
		/// </summary>
		public static Int64 StringToInt64 (string value)
			{
			if (0 < value.Length)
				{
				Int64 val;
				try
					{
					val = Int64.Parse (value, CultureInfo.InvariantCulture.NumberFormat);
					}
				catch (Exception exc)
					{
					throw new ECObjectsException.CantConvert ("String", "Int64", exc);
					}

				return val;
				}
			else
				{
				throw new ECObjectsException.CantConvert ("Empty String", "Int64");
				}
			}

		/// <summary>
		/// Converts a ECType.String to a Double. Throws an exception if the string is null or the conversion fails.
		/// </summary>
		public static Double StringToDouble (string value)
			{
			if (0 < value.Length)
				{
				Double val;
				try
					{
					// Invariant number format requires "." as the decimal separator, so "1.5"
					// parses on every machine and "1,5" never does.
					val = Double.Parse (value, CultureInfo.InvariantCulture.NumberFormat);
					}
				catch (Exception exc)
					{
					throw new ECObjectsException.CantConvert ("String", "Double", exc);
					}
				return val;
				}
			else
				{
				throw new ECObjectsException.CantConvert ("Empty String", "Double");
				}
			}
			
		/// <summary>
		/// Converts a ECType.String to a Boolean. Throws an exception if the string is null or the conversion fails.
		/// </summary>
		public static Boolean StringToBoolean (string value)
			{
			if (0 < value.Length)
				{
				Boolean val;
				try
					{
					// Boolean.Parse accepts only "true" or "false", ignoring case and surrounding
					// whitespace. "1" and "yes" fail.
					val = Boolean.Parse (value);
					}
				catch
					{
					// The parse exception is not passed on as an inner exception, unlike the
					// numeric converters.
					throw new ECObjectsException.CantConvert ("String", "Boolean");
					}
				return val;
				}
			else
				{
				throw new ECObjectsException.CantConvert ("Empty String", "Boolean");
				}
			}

		/// <summary>
		/// Converts a ECType.String to a DateTime. Parses several well-known formats, and the whatever .NET DateTime.Parse can parse. Throws an exception if the string is null or the conversion fails.
		/// </summary>
		public static void StringToDateTime (out DateTime dateTime, string value)
			{
			if (0 < value.Length)
				{
				// The invariant sortable "s" pattern (yyyy-MM-ddTHH:mm:ss) is tried first so that
				// ISO-style stored values parse the same on every machine; only if that fails does
				// DateTime.TryParse fall back to the current culture's formats.
				if (!DateTime.TryParseExact (value, "s", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dateTime)
					&& !DateTime.TryParse (value, out dateTime)
						)
					{
					throw new ECObjectsException.CantConvert ("String", "DateTime");
					}
				}
			else
				{
				throw new ECObjectsException.CantConvert ("Empty String", "DateTime");
				}
			}

		/// <summary>
		/// Converts a comma separated string to a DPoint3d, using a period as the decimal separator
		/// </summary>
		/// <param name="point"></param>
		/// <param name="value"></param>
		public static void StringToPoint (out DPoint3d point, string value)
			{
			// Commas are the only separator. The decimal point therefore has to be "." or the
			// components would split mid-number.
			String[] components = value.Split (s_delimiters);
			point = new DPoint3d ();

			// Missing or empty components stay 0, and extras past the third are ignored. "1,,3"
			// gives (1,0,3), "5" gives (5,0,0), and "1,2,3,4" gives (1,2,3). A non-numeric
			// component throws CantConvert.
			for (int i = 0; i < 3 && i < components.Length; i++)
				{
				if (!string.IsNullOrEmpty (components[i]))
					point.SetComponent (StringToDouble (components[i]), i);
				}
			}

		/// <summary>
		/// Converts a DPoint into a comma separated list using a period as the decimal separator.  This method
		/// is useful for converting points into values that can be held in an ECProperty with the type PointType.
		/// </summary>
		/// <param name="point">DPoint3d value.</param>
		/// <returns>String representation (See summary)</returns>
		public static string PointToString (DPoint3d point)
			{
			// Invariant formatting keeps the output readable by StringToPoint. (1.5,2,3) becomes
			// "1.5,2,3".
			return string.Format (CultureInfo.InvariantCulture.NumberFormat, "{0},{1},{2}", point.x, point.y, point.z);
			}

		/// <summary>
		/// Converts a comma separated string to a DPoint2d, using a period as the decimal separator
		/// </summary>
		/// <param name="point2d"></param>
		/// <param name="value"></param>
		public static void StringToDPoint2d (out DPoint2d point2d, string value)
			{
			String[] components = value.Split (s_delimiters);
			point2d = new DPoint2d ();

			// Same rules as StringToPoint but with two components. "7" gives (7,0).
			for (int i = 0; i < 2 && i < components.Length; i++)
				{
				if (!string.IsNullOrEmpty (components[i]))
					point2d.SetComponent (StringToDouble (components[i]), i);
				}
			}

		/// <summary>
		/// Converts a Point into a comma separated list using a period as the decimal separator.  This method
		/// is useful for converting points into values that can be held in an ECProperty with the type Point2dType.
		/// </summary>
		/// <param name="point">DPoint2d value.</param>
		/// <returns>String representation (See summary)</returns>
		public static string Point2dToString (DPoint2d point)
			{
			return string.Format (CultureInfo.InvariantCulture.NumberFormat, "{0},{1}", point.x, point.y);
			}

		#endregion

		#region Helpers

		/// <summary>
		/// List of registered schema locaters.
		/// </summary>
		/// <value>The schema locaters.</value>
		internal static List<IECSchemaLocater> SchemaLocaters
			{
			get
				{
				// Lazily created on first use, always starting with a StandardSchemaLocater. The
				// list is shared and has no lock.
				if (s_schemaLocaters == null)
					{
					s_schemaLocaters = new List<IECSchemaLocater> ();
					s_schemaLocaters.Add (new StandardSchemaLocater ());
					}
				return s_schemaLocaters;
				}
			}

		/// <summary>
		/// Gets the full schema name from the path of a schema file named "Name.MM.mm.ecschema.xml", e.g. "Name.MM.mm".
		/// </summary>
		public static string SchemaFullNameFromFilePath (string filePath)
			{
			if (null == filePath)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("filePath"));

			string fileName = System.IO.Path.GetFileName (filePath);
			const string extension = ".ecschema.xml";
			if (fileName.EndsWith (extension, StringComparison.OrdinalIgnoreCase))
				return fileName.Substring (0, fileName.Length - extension.Length);
			return System.IO.Path.GetFileNameWithoutExtension (fileName);
			}

		/// <summary>
		/// Reads the name, version, prefix, description and label of the schema in a schema file without reading
		/// its classes; returns null if the file cannot be read as an ECSchema.
		/// </summary>
		public static SchemaFileInfo SchemaInfoFromFilePath (string filePath)
			{
			try
				{
				SchemaFileInfo schemaFileInfo = new SchemaFileInfo ();
				using (ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader (new System.IO.FileStream (filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read)))
					{
					if (!reader.DeserializeSchemaAttributes (schemaFileInfo))
						return null;
					}
				schemaFileInfo.FileName = filePath;
				return schemaFileInfo;
				}
			catch (Exception e)
				{
				if (e is System.IO.IOException || e is UnauthorizedAccessException || e is ECObjectsException || e is System.Xml.XmlException)
					{
					Logger.debug ("Could not read schema information from \"" + filePath + "\": " + e.Message);
					return null;
					}
				throw;
				}
			}

		/// <summary>
		/// Gets or sets the factory that creates the instances of classes that have no factory of their own; null
		/// makes classes create plain ECInstances.
		/// </summary>
		public static IECInstanceFactory DefaultInstanceFactory { get; set; }

		/// <summary>
		/// Gets the locater of the standard schemas (the first one registered in <see cref="SchemaLocaters"/>).
		/// </summary>
		internal static IECSchemaLocater StandardSchemaLocater
			{
			get
				{
				foreach (IECSchemaLocater locater in SchemaLocaters)
					if (locater is global::Bentley.ECObjects.XML.StandardSchemaLocater)
						return locater;

				IECSchemaLocater standardLocater = new global::Bentley.ECObjects.XML.StandardSchemaLocater ();
				SchemaLocaters.Insert (0, standardLocater);
				return standardLocater;
				}
			}

		/// <summary>
		/// Formats major and minor version according to ECSchema specification, to a form suitable for use with a full ECSchema name.
		/// </summary>
		public static string FormatSchemaVersion (int versionMajor, int versionMinor)
			{
			// Each part is zero-padded to at least two digits. (1,0) gives "01.00" and (12,3)
			// gives "12.03"; values of 100 or more print in full.
			return string.Format (CultureInfo.InvariantCulture, "{0:00}.{1:00}", versionMajor, versionMinor);
			}

		/// <summary>
		/// Formats a fully qualified ECSchema name
		/// </summary>
		public static string FormatFullSchemaName (string schemaName, int versionMajor, int versionMinor)
			{
			return string.Format (CultureInfo.InvariantCulture, "{0}.{1}", schemaName, FormatSchemaVersion (versionMajor, versionMinor));
			}
		/// <summary>
		/// Formats a fully qualified ECSchema name
		/// </summary>
		public static string FormatFullSchemaName (IECSchema schema)
			{
			return FormatFullSchemaName (schema.Name, schema.VersionMajor, schema.VersionMinor);
			}

		/// <summary>
		/// Parses out the requested information from a fully qualified ECSchema name.  If the name isn't in a format that could parse fully into the necessary information, false is returned.
		/// </summary>
		public static bool ParseFullSchemaName (out string schemaName, out int versionMajor, out int versionMinor, string fullSchemaName)
			{
			// These defaults are what the out values hold whenever parsing fails or a version part
			// will not convert.
			versionMajor = 1;
			versionMinor = 0;
			schemaName = fullSchemaName;

			if (string.IsNullOrEmpty (fullSchemaName))
				{
				Logger.error ("Full ECSchema name cannot be null or empty", fullSchemaName);
				return false;
				}

			int firstPeriod = fullSchemaName.IndexOf ('.');

			if (-1 == firstPeriod)
				{
				Logger.error ("While parsing full ECSchema name '{0}', could not find first '.' character.", fullSchemaName);
				return false;
				}

			// Only the first two periods split the name. "Foo.01.00" gives Foo, 1 and 0, while
			// "A.B.01.00" gives A with major "B" (which falls back to 1) and minor "01.00" (which
			// falls back to 0).
			int secondPeriod = fullSchemaName.IndexOf ('.', firstPeriod + 1);

			if (-1 == secondPeriod)
				{
				Logger.error ("While parsing full ECSchema name '{0}', could not find second '.' character.", fullSchemaName);
				return false;
				}

			// try to convert the major version component
			string majorComponent = fullSchemaName.Substring (firstPeriod + 1, secondPeriod - firstPeriod - 1);
			try
				{
				// A bad version part is logged and left at its default. It does not fail the
				// parse, so the method still returns true.
				versionMajor = Int32.Parse (majorComponent, CultureInfo.InvariantCulture.NumberFormat);
				}
			catch (Exception exc)
				{
				// no big deal, just log it
				HandlingPolicy.Apply (exc);
				Logger.error ("While parsing full ECSchema name '{0}', could not convert '{1}' into major version number. Defaulting to 1", fullSchemaName, majorComponent);
				}

			// try to convert the minor version component
			string minorComponent = fullSchemaName.Substring (secondPeriod + 1);
			try
				{
				versionMinor = Int32.Parse (minorComponent, CultureInfo.InvariantCulture.NumberFormat);
				}
			catch (Exception exc)
				{
				// no big deal, just log it
				HandlingPolicy.Apply (exc);
				Logger.error ("While parsing full ECSchema name '{0}', could not convert '{1}' into minor version number. Defaulting to 0", fullSchemaName, minorComponent);
				}

			// if we can get this far, it's ok to clip off the version to parse out the schema name
			schemaName = fullSchemaName.Substring (0, firstPeriod);

			return true;
			}

		/// <summary>
		/// Given a class name, and possibly a namespace prefix, locates an instance of IECClass and returns it.  Each registered locater is called to
		/// locate the IECSchema using the namespace prefix and the defaultSchema, and then the IECClass is returned from the instance.  If the schema or
		/// class cannot be found, a ClassNotFound exception is thrown.
		/// </summary>
		public static IECClass ResolveClass (string className, object context, IECSchema defaultSchema)
			{
			if (null == className)
				throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "className");

			if (0 == className.Length)
				throw new ECObjectsException.ArgumentError ("CantBeEmptyExceptionMessage", "className");

			string actualClassName = null;
			string prefix = null;
			ECObjects.ParseClassName (out actualClassName, out prefix, className);

			IECSchema usingSchema = defaultSchema;
			// A prefix is used only when a context is given. Without a context the class is looked
			// up in defaultSchema even if it is qualified.
			if ((null != prefix) && (null != context))
				{
				// The prefix is located as a full schema name, but with Latest matching, so any
				// version found is accepted.
				usingSchema = LocateSchema (prefix, SchemaMatchType.Latest, null, context);
				}
			IECClass ecClass = null;
			if (null != usingSchema)
				ecClass = usingSchema[actualClassName];

			if (null == ecClass)
				throw ThrowingPolicy.Apply (
					new ECObjectsException.ClassNotFound (
						actualClassName
						, null
						, (null == usingSchema) ? null : usingSchema.Name));

			return ecClass;
			}

		/// <summary>
		/// Parses a class name from a fully qualified class name based on the prefix.
		/// </summary>
		public static void ParseClassName (out string className, out string namespacePrefix, string fullClassName)
			{
			className = null;
			namespacePrefix = null;

			if (null != fullClassName && fullClassName.Length > 0)
				{
				// see if the class name is fully qualified
				int prefix;
				// Only the first ':' splits the name. "a:b:c" gives prefix "a" and class "b:c".
				// With ":X" the prefix is empty, which is still non-null.
				if (-1 != ((prefix = fullClassName.IndexOf (':'))))
					{
					namespacePrefix = fullClassName.Substring (0, prefix);
					className = fullClassName.Substring (prefix + 1);
					}
				else
					{
					className = fullClassName;
					}
				}
			}

		/// <summary>
		/// Tests to see if the name and the minor/major versions match based on the supplied SchemaMatchType.
		/// </summary>
		public static bool SchemasMatch (SchemaMatchType matchType, string soughtName, int soughtMajor, int soughtMinor, string candidateName, int candidateMajor, int candidateMinor)
			{
			// Schema names compare without regard to case.
			if (0 != StringComparer.OrdinalIgnoreCase.Compare (candidateName, soughtName))
				return false;

			return SchemaVersionsMatch (matchType, soughtMajor, soughtMinor, candidateMajor, candidateMinor);
			}

		/// <summary>
		/// Tests to see if the minor/major versions match based on the supplied SchemaMatchType.
		/// </summary>
		public static bool SchemaVersionsMatch (SchemaMatchType matchType, int soughtMajor, int soughtMinor, int candidateMajor, int candidateMinor)
			{
			// Latest accepts any version. Any match type not handled below falls through to false.
			if (SchemaMatchType.Latest == matchType)
				return true;

			// the version needs to be compatible
			if (SchemaMatchType.LatestCompatible == matchType)
				{
				// it's the right major version
				if (candidateMajor == soughtMajor &&
					// *and* the candidate is greater or the same as the sought for minor version
					candidateMinor >= soughtMinor)
					return true;
				}
			else if (SchemaMatchType.Exact == matchType)
				{
				// it's the right major version
				if (candidateMajor == soughtMajor &&
					// *and* the candidate is the same as the sought for minor version
					candidateMinor == soughtMinor)
					return true;
				}
			return false;
			}
		/// <summary>
		/// Add the given schema locator
		/// </summary>
		/// <param name="locater">The schema locater</param>
		public static void AddSchemaLocater (IECSchemaLocater locater)
			{
			SchemaLocaters.Add (locater);
			}

		/// <summary>
		/// Removed the given schema locater
		/// </summary>
		/// <param name="locater">The schema locater to be removed</param>
		public static void RemoveSchemaLocater (IECSchemaLocater locater)
			{
			SchemaLocaters.Remove (locater);
			}

		/// <summary>
		/// Checks if the specified schema locater is registered with ECObjects
		/// </summary>
		/// <param name="schemaLocater">The schema locater to check for</param>
		/// <returns>True if schemaLocater is registered, otherwise false</returns>
		public static bool IsSchemaLocaterRegistered (IECSchemaLocater schemaLocater)
			{
			return SchemaLocaters.Contains (schemaLocater);
			}

		/// <summary>
		/// Find the schema locater with the given type
		/// </summary>
		/// <returns></returns>
		public static IList<IECSchemaLocater> FindSchemaLocater (Type schemaType)
			{
			List<IECSchemaLocater> locaters = new List<IECSchemaLocater> ();

			foreach (IECSchemaLocater locater in SchemaLocaters)
				{
				// The runtime type must match exactly; subclasses of schemaType are not returned.
				if (schemaType == locater.GetType ())
					{
					locaters.Add (locater);
					}
				}

			return locaters;
			}
		/// <summary>
		/// Loops through the SchemaLocaters and returns an array of them sorted by priority given the context.  Using this 
		/// for both searching and publicly displaying the locaters guarantees a single order for both purposes.
		/// </summary>
		/// <param name="context">A input to returned by GetPriority to determine how highly it should prioritize the locater</param>
		/// <returns>An array of prioritized IECSchemaLocaters</returns>
		private static PrioritizedLocater[] GetPrioritizedLocaters (object context, out int nActiveLocaters)
			{
			// get the locaters that we're going to use to search with
			IList<IECSchemaLocater> locaters = SchemaLocaters;

			// prepare our sorted locater array
			PrioritizedLocater[] sortedLocaters = new PrioritizedLocater[locaters.Count];
			nActiveLocaters = 0;

			// load the locaters with priorities into the array
			int priority;
			foreach (IECSchemaLocater locater in locaters)
				{
				if (null != locater)
					{
					priority = locater.GetPriority (context);
					// A negative priority takes the locater out of this search; it is neither
					// sorted nor asked. Only the first nActiveLocaters slots of the returned array
					// are filled, and the rest stay default with a null Locater, so callers must
					// stop at nActiveLocaters.
					if (0 <= priority)
						sortedLocaters[nActiveLocaters++] = new PrioritizedLocater (priority, locater);
					}
				}
			// sort the locaters by priority (highest->lowest)
			Array.Sort<PrioritizedLocater> (sortedLocaters, 0, nActiveLocaters, new PriorityComparer ());
			return sortedLocaters;
			}

		/// <summary>
		/// Locates a schema by it's fully qualified name
		/// </summary>
		/// <param name="schemaName">The name of the ECSchema to find</param>
		/// <param name="versionMajor">The major version of the schema</param>
		/// <param name="versionMinor">The minor version of the schema</param>
		/// <param name="matchType">How to match the schema (Exact, Latest, or LatestCompatible)</param>
		/// <param name="parentSchema">The parent ECSchema. May be <see langword="null"/>.</param>
		/// <param name="context">Context used for locating the schema - for ECObjects, this is often an ITypeDescriptorExtenderContext</param>
		/// <returns>The ECSchema, or null if it wasn't found.</returns>
		public static IECSchema LocateSchema (
			string schemaName,
			int versionMajor,
			int versionMinor,
			SchemaMatchType matchType,
			IECSchema parentSchema,
			object context)
			{
			// get the prioritized list of schemalocators
			int nLocaters;
			PrioritizedLocater[] sortedLocaters = GetPrioritizedLocaters (context, out nLocaters);

			// loop through each local and ask it to find our schema
			for (int i = 0; i < nLocaters; i++)
				{
				IECSchemaLocater locater = sortedLocaters[i].Locater;
				// The first non-null result in priority order wins, and lower-priority locaters
				// are not asked. Among equal priorities the order is whatever Array.Sort gives,
				// since that sort is not stable.
				IECSchema returnedSchema = locater.LocateSchema (schemaName, versionMajor, versionMinor, matchType, parentSchema, context);
				if (null != returnedSchema)
					return returnedSchema;
				}
			// return null if we didn't find one
			return null;
			}

		/// <summary>
		/// Locates a schema by its full name ("Name.MM.mm"), the latest compatible version.
		/// </summary>
		public static IECSchema LocateSchema (string fullSchemaName)
			{
			return LocateSchema (fullSchemaName, SchemaMatchType.LatestCompatible, null, null);
			}

		/// <summary>
		/// Locates a schema by its full name ("Name.MM.mm") without a context.
		/// </summary>
		public static IECSchema LocateSchema (string fullSchemaName, SchemaMatchType matchType)
			{
			return LocateSchema (fullSchemaName, matchType, null, null);
			}

		/// <summary>
		/// Locates a schema by its full name ("Name.MM.mm") without a context.
		/// </summary>
		public static IECSchema LocateSchema (string fullSchemaName, SchemaMatchType matchType, IECSchema parentSchema)
			{
			return LocateSchema (fullSchemaName, matchType, parentSchema, null);
			}

		/// <summary>
		/// Locates a schema by it's fully qualified name
		/// </summary>
		/// <param name="fullSchemaName">The name of the schema to find</param>
		/// <param name="matchType">How to match the schema (Exact, Latest, or LatestCompatible)</param>
		/// <param name="parentSchema">The parent ECSchema. May be <see langword="null"/>.</param>
		/// <param name="context">Context used for locating the schema</param>
		/// <returns>The ECSchema, or null if it wasn't found.</returns>
		public static IECSchema LocateSchema (
			string fullSchemaName,
			SchemaMatchType matchType,
			IECSchema parentSchema,
			object context)
			{
			string schemaName;
			int versionMajor = 0;
			int versionMinor = 0;

			// The return value is ignored, so a name with fewer than two periods is looked up
			// whole with version 1.0.
			ParseFullSchemaName (out schemaName, out versionMajor, out versionMinor, fullSchemaName);
			return LocateSchema (schemaName, versionMajor, versionMinor, matchType, parentSchema, context);
			}

		#region Type Information

		internal static Dictionary<string, IECType> InstalledTypes
			{
			get
				{
				if (null == s_installedTypes)
					s_installedTypes = new Dictionary<string, IECType> ();
				return s_installedTypes;
				}
			}

		// Registers custom types. This happens automatically for CommonGeometry types.
		// This property is internal to limit potential damage done when the user decides to wipe out this dictionary.
		// However, the user is given ways to check for it's contents.
		internal static Dictionary<string, IECType> RegisteredCommonGeometryECTypes
			{
			get
				{
				if (null == s_registeredCommonGeometryECTypes)
					s_registeredCommonGeometryECTypes = new Dictionary<string, IECType> ();
				return s_registeredCommonGeometryECTypes;
				}
			}
		/// <summary>
		/// Adds the specified type to the undergoing effort to recognize all known types 
		/// </summary>
		/// <param name="typeName"></param>
		/// <param name="type"></param>
		public static void AddInstalledType (string typeName, IECType type)
			{
			Dictionary<string, IECType> installedTypes = InstalledTypes;

			// Duplicate names are refused rather than overwritten, so the first type registered
			// under a name keeps it.
			if (installedTypes.ContainsKey (typeName))
				{
				throw new ECObjectsException.ArgumentError ("InstalledTypeAlreadyExists", typeName);
				}
			installedTypes.Add (typeName, type);
			}

		/// <summary>
		/// Tests to see if the specified type has been installed or not.
		/// </summary>
		/// <param name="typeName"></param>
		/// <returns></returns>
		public static IECType GetInstalledType (string typeName)
			{
			IECType registeredType;
			InstalledTypes.TryGetValue (typeName, out registeredType);
			return registeredType;
			}

		/// <summary>
		/// Tests to see if the specified type has been registered as
		/// a CommonGeometry type or not.  Using this method will return null if the ECType is not
		/// know (whether or not the type *could* be registered at all).  This API is meant to 
		/// act as a write-once static data resource.  Meant to reduce the amount of querying that
		/// needs to be done to test for the existance of types near the critical path.
		/// </summary>
		public static IECType GetRegisteredCommonGeometryECType (string typeName)
			{
			IECType registeredType;
			RegisteredCommonGeometryECTypes.TryGetValue (typeName, out registeredType);
			return registeredType;
			}
		#endregion Type Information

		#region Logging

		/// <summary>
		/// This is the logger used by all ECObject classes. This should be used for all
		/// internal log statements.
		/// 
		/// The logger is named "ECObjects", which controls logging behavior for the ECObjects library.
		/// </summary>
		[CLSCompliant (false)]
		public static ILogger Logger
			{
			get
				{
				if (null == s_logger)
					{
					// Lazily created without a lock. A race may create the logger twice, and the
					// last one assigned is kept.
					s_logger = LoggerFactory.createLogger (typeof (ECObjects).Name);
					}
				return s_logger;
				}
			}

		#endregion Logging

		internal class PriorityComparer : IComparer<PrioritizedLocater>
			{
			public int Compare (PrioritizedLocater x, PrioritizedLocater y)
				{
				// Subtracting y from x's priority sorts highest priority first. Priorities
				// reaching here are never negative, so the subtraction cannot overflow.
				return (y.Priority - x.Priority);
				}
			}

		#endregion

		internal struct PrioritizedLocater
			{
			internal int Priority;
			internal IECSchemaLocater Locater;

			internal PrioritizedLocater (int priority, IECSchemaLocater locater)
				{
				Priority = priority;
				Locater = locater;
				}
			}
		#region Geometry type functions
		/// <summary>
		/// Helper class to allow code to access registered geometry types. This class will create named
		/// properties which when accessed return the type with the same name (assuming they are registered)
		/// </summary>
		public class GeometryType
			{
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IPointChain
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IPointChain
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IPointChain));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ISharedGroupInstance
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ISharedGroupInstance
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ISharedGroupInstance));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ITransformedGeometry
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ITransformedGeometry
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ITransformedGeometry));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ICoordinate
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ICoordinate
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ICoordinate));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ISingleLineText
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ISingleLineText
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ISingleLineText));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ICurveReference
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ICurveReference
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ICurveReference));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ICurveChain
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ICurveChain
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ICurveChain));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IBsplineCurve
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IBsplineCurve
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IBsplineCurve));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ICircularArc
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ICircularArc
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ICircularArc));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ISpiral
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ISpiral
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ISpiral));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IPrimitiveCurveReference
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IPrimitiveCurveReference
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IPrimitiveCurveReference));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IEllipticArc
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IEllipticArc
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IEllipticArc));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ILineSegment
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ILineSegment
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ILineSegment));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ILineString
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ILineString
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ILineString));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IAdjacentSurfacePatches
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IAdjacentSurfacePatches
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IAdjacentSurfacePatches));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IParametricSurfacePatch
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IParametricSurfacePatch
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IParametricSurfacePatch));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IPolygon
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IPolygon
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IPolygon));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ICircularDisk
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ICircularDisk
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ICircularDisk));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IEllipticDisk
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IEllipticDisk
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IEllipticDisk));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ISurfaceBySweptCurve
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ISurfaceBySweptCurve
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ISurfaceBySweptCurve));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ISurfacePatch
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ISurfacePatch
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ISurfacePatch));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IBsplineSurface
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IBsplineSurface
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IBsplineSurface));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IIndexedMesh
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IIndexedMesh
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IIndexedMesh));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IBlock
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IBlock
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IBlock));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ICircularCone
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ICircularCone
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ICircularCone));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ICircularCylinder
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ICircularCylinder
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ICircularCylinder));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ISolidBySweptSurface
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ISolidBySweptSurface
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ISolidBySweptSurface));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ISkewedCone
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ISkewedCone
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ISkewedCone));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ISphere
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ISphere
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ISphere));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ITorusPipe
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ITorusPipe
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ITorusPipe));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ISharedGroupDef
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ISharedGroupDef
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ISharedGroupDef));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IGroup
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IGroup
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IGroup));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ICurveGroup
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ICurveGroup
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ICurveGroup));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IPointGroup
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IPointGroup
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IPointGroup));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ISurfaceGroup
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ISurfaceGroup
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ISurfaceGroup));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ISolidGroup
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ISolidGroup
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ISolidGroup));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IPoint
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IPoint
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IPoint));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ISinglePoint
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ISinglePoint
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ISinglePoint));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IPrimitiveCurve
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IPrimitiveCurve
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IPrimitiveCurve));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ICurve
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ICurve
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ICurve));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.ISurface
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType ISurface
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.ISurface));
					}
				}
			/// <summary>
			/// Get the ECType for Bentley.Geometry.Common.IGeometry
			/// </summary>
			/// <exception cref="ECObjectsException.NotDerivedClass"> if the type is not registered</exception>
			public static IECType IGeometry
				{
				get
					{
					return GetGeometryECTypeFor (typeof (Bentley.Geometry.Common.IGeometry));
					}
				}
			private static IECType GetGeometryECTypeFor (Type geomClrType)
				{
				// This takes the same lazy path as any name, so the first access registers the
				// type. The NotDerivedClass exception applies only when the type is not in the
				// geometry assembly or does not inherit from IGeometry.
				IECType ecType = ECObjects.GetGeometryECType (geomClrType.FullName);
				if (null == ecType)
					throw ThrowingPolicy.Apply (new ECObjectsException.NotDerivedClass (geomClrType.FullName, typeof (Bentley.Geometry.Common.IGeometry).FullName, "NotDerivedClassExceptionMessage"));
				else
					return ecType;
				}
			}
		#endregion
		}
	}
