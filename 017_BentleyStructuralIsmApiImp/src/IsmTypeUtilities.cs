/*
 * Converts between IsmObjectType values, their enum names and implementation class names, and
 * lists every defined type for each API version. A class name is the enum name prefixed with the
 * namespace and "Ism", so TableSteelJoist maps to
 * Bentley.Structural.Ism.ApiImp.IsmTableSteelJoist.
 */
namespace Bentley.Structural.Ism.ApiImp
{
	using System;
	using System.Collections;
	using System.Collections.Generic;


	public static class IsmTypeUtilities
	{
		#region Methods For Accessing Type Specific Information
		public static Api_5_0.IsmObjectType TypeNameToType(String ismTypeName)
		{
			// Enum.Parse is case-sensitive here and throws ArgumentException for a name the enum
			// does not define.
			return (Api_5_0.IsmObjectType)Enum.Parse(typeof(Api_5_0.IsmObjectType), ismTypeName);
		}

		public static String TypeToTypeName(Api_5_0.IsmObjectType ismType)
		{
			return ismType.ToString();
		}

		public static String TypeToFullClassName(Api_5_0.IsmObjectType ismType)
		{
			return TypeNameToFullClassName(TypeToTypeName(ismType));
		}

		public static String TypeNameToFullClassName(String ismTypeName)
		{
			return "Bentley.Structural.Ism.ApiImp.Ism" + ismTypeName;
		}

		public static IList<String> TypesToTypeNames(IList<Api_5_0.IsmObjectType> typeList)
		{
			// Null input yields null rather than an empty list; the names keep the order of the
			// input.
			if (typeList == null) return null;
			List<String> nameList = new List<String>();

			foreach (Api_5_0.IsmObjectType type in typeList)
			{
				nameList.Add(TypeToTypeName(type));
			}

			return nameList;
		}

		public static List<Api_3_0.IsmObjectType> GetAllTypes3()
		{
			// Enum.GetValues returns the values sorted by their underlying value. Unset is dropped
			// so that only real types are listed, and the 4.0 and 5.0 versions below repeat the
			// same pattern.
			Array values = Enum.GetValues(typeof(Api_3_0.IsmObjectType));
			List<Api_3_0.IsmObjectType> results = new List<Api_3_0.IsmObjectType>();

			foreach (Object o in values)
			{
				Api_3_0.IsmObjectType type = (Api_3_0.IsmObjectType)o;

				if (type != Api_3_0.IsmObjectType.Unset)
				{
					results.Add(type);
				}
			}

			return results;
		}

		public static List<Api_4_0.IsmObjectType> GetAllTypes4()
		{
			Array values = Enum.GetValues(typeof(Api_4_0.IsmObjectType));
			List<Api_4_0.IsmObjectType> results = new List<Api_4_0.IsmObjectType>();

			foreach (Object o in values)
			{
				Api_4_0.IsmObjectType type = (Api_4_0.IsmObjectType)o;

				if (type != Api_4_0.IsmObjectType.Unset)
				{
					results.Add(type);
				}
			}

			return results;
		}

		public static List<Api_5_0.IsmObjectType> GetAllTypes5()
		{
			Array values = Enum.GetValues(typeof(Api_5_0.IsmObjectType));
			List<Api_5_0.IsmObjectType> results = new List<Api_5_0.IsmObjectType>();

			foreach (Object o in values)
			{
				Api_5_0.IsmObjectType type = (Api_5_0.IsmObjectType)o;

				if (type != Api_5_0.IsmObjectType.Unset)
				{
					results.Add(type);
				}
			}

			return results;
		}

		public static List<Api_5_0.IsmObjectType> GetAllTypes()
		{
			// The current API's types are those of version 5.0.
			return GetAllTypes5();
		}

		public static IList<String> GetAllTypeNames()
		{
			// Names come back in the enum's value order, without Unset.
			IList<Api_5_0.IsmObjectType> types = GetAllTypes();
			return TypesToTypeNames(types);
		}
		#endregion
	}
}
