/*
 * Stores custom properties of an EC instance as Key/Value structs in its "CustomProperties" struct
 * array, where names may be tagged with leading asterisks. Every public method first strips those
 * asterisks, so "*Width" and "Width" address the same entry. Reads scan the array linearly for an
 * exact key match. Adding or removing a key copies the array into a dictionary, changes it and
 * rewrites the whole array in sorted key order, while updating an existing key edits its Value in
 * place without re-sorting.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.ApiImp
{
	public static class IsmCustomPropertyHelper
	{
		public static bool IsTaggedPropertyName(String propertyName)
		{
			return propertyName.StartsWith("*", StringComparison.InvariantCultureIgnoreCase);
		}

		public static String TaggedPropertyName(String propertyName)
		{
			// Adds at most one asterisk: "Width" becomes "*Width", while "**Width" is returned
			// unchanged.
			if (propertyName.StartsWith("*", StringComparison.InvariantCultureIgnoreCase))
			{
				return propertyName;
			}
			else
			{
				return "*" + propertyName;
			}
		}

		public static String UnTaggedPropertyName(String propertyName)
		{
			// Strips every leading asterisk, not just one, so "**Width" becomes "Width" and a name
			// made only of asterisks becomes empty.
			while (propertyName.StartsWith("*", StringComparison.InvariantCultureIgnoreCase))
			{
				propertyName = propertyName.Substring(1);
			}

			return propertyName;
		}

		public static bool IsCustomPropertyDefined(IECInstance ecInstance, string propertyName)
		{
			propertyName = UnTaggedPropertyName(propertyName);

			// An entry whose Value is null also counts as undefined, because GetCustomProperty
			// returns null for it.
			return (GetCustomProperty(ecInstance, propertyName) != null);
		}

		public static void ClearCustomProperty(IECInstance ecInstance, string propertyName)
		{
			propertyName = UnTaggedPropertyName(propertyName);

			// GetCustomData ensures the array exists before reading it, so this runs even when the
			// key is absent and nothing is removed.
			Dictionary<String, String> data = GetCustomData(ecInstance);

			// if the custom data doesn't exist then we can
			// simply return at this point since clearing the
			// custom data is the same as not existing.
			if (!data.ContainsKey(propertyName))
			{
				return;
			}
			data.Remove(propertyName);
			// Rewriting the array also re-sorts the remaining keys.
			SetCustomData(ecInstance, data);
		}

		public static string GetCustomProperty(IECInstance ecInstance, string propertyName)
		{
			propertyName = UnTaggedPropertyName(propertyName);

			IECStructValue structValue = GetEcStructValue(ecInstance, propertyName);
			if (structValue == null)
			{
				return null;
			}

			// A matching entry with a null Value gives the same null result as no entry at all.
			IECPropertyValue valueProp = structValue["Value"];
			if ((valueProp == null) || (valueProp.IsNull))
			{
				return null;
			}

			return structValue["Value"].StringValue;
		}
		public static void SetCustomProperty(IECInstance ecInstance, string propertyName, string value)
		{
			propertyName = UnTaggedPropertyName(propertyName);

			// A null value deletes the entry rather than storing a null Value.
			if (value == null)
			{
				// clearing the value is the same as deleting the custom property.
				ClearCustomProperty(ecInstance, propertyName);
				return;
			}

			IECStructValue structValue = GetEcStructValue(ecInstance, propertyName);
			if (structValue != null)
			{
				// The entry keeps its current position, so the key order is not re-sorted here.
				structValue["Value"].StringValue = value;
			}
			else
			{
				SetNewCustomProperty(ecInstance, propertyName, value);
			}
		}

		public static List<string> DefinedCustomProperties(IECInstance ecInstance)
		{
			List<string> properties = new List<string>();

			IECStructArrayValue ecPropertyArray = GetEcPropertyArray(ecInstance);
			if (ecPropertyArray == null)
			{
				return properties;
			}

			int count = ecPropertyArray.Count;
			for (int index = 0; index < count; index++)
			{
				// Names come back in stored array order and without the asterisk tag.
				IECStructValue structValue = (IECStructValue)ecPropertyArray[index];
				String propertyName = structValue.GetAsString("Key");
				properties.Add(propertyName);
			}

			return properties;
		}
		public static List<String> DefinedCustomPropertiesTagged(IECInstance ecInstance)
		{
			List<string> properties = DefinedCustomProperties(ecInstance);
			int count = properties.Count;
			for (int index = 0; index < count; index++)
			{
				// Each name gets exactly one asterisk, since stored keys are untagged.
				properties[index] = TaggedPropertyName(properties[index]);
			}
			return properties;
		}

		private static IECStructArrayValue GetEcPropertyArray(IECInstance ecInstance)
		{
			// Callers treat a null result here as "no custom properties", returning empty or null.
			IECPropertyValue customPropertiesArray = ecInstance.GetPropertyValue("CustomProperties");
			return (IECStructArrayValue)customPropertiesArray;
		}

		private static void EnsureEcPropertyArrayExists(IECInstance ecInstance)
		{
			// GetCustomData and SetCustomData call this first and then use the array without a
			// null check.
			ecInstance.FindPropertyValue("CustomProperties", true, true, true);
		}

		private static IECStructValue GetEcStructValue(IECInstance ecInstance, string propertyName)
		{
			IECStructArrayValue ecPropertyArray = GetEcPropertyArray(ecInstance);
			return GetEcStructValue(ecPropertyArray, propertyName);
		}

		private static IECStructValue GetEcStructValue(IECStructArrayValue ecArray, String propertyName)
		{
			if (ecArray == null)
			{
				return null;
			}

			int count = ecArray.Count;
			for (int index = 0; index < count; index++)
			{
				IECStructValue structValue = (IECStructValue)ecArray[index];
				String keyName = structValue.GetAsString("Key");
				// The match is exact and case-sensitive, and the first matching entry wins.
				if (keyName.Equals(propertyName))
				{
					return structValue;
				}
			}
			return null;
		}

		private static void SetNewCustomProperty(IECInstance ecInstance, string propertyName, string value)
		{
			Dictionary<String, String> data = GetCustomData(ecInstance);
			data[propertyName] = value;
			SetCustomData(ecInstance, data);
		}

		private static Dictionary<String, String> GetCustomData(IECInstance ecInstance)
		{
			EnsureEcPropertyArrayExists(ecInstance);

			IECStructArrayValue ecPropertyArray = GetEcPropertyArray(ecInstance);
			Dictionary<String, String> data = new Dictionary<string, string>();
			foreach (IECStructValue structValue in ecPropertyArray)
			{
				string propertyName = structValue["Key"].StringValue;
				string propertyValue = structValue["Value"].StringValue;

				// If the array holds a key twice, the later entry overwrites the earlier one, and
				// the next rewrite keeps only that one.
				data[propertyName] = propertyValue;
			}
			return data;
		}

		private static void SetCustomData(IECInstance ecInstance, Dictionary<String, String> data)
		{
			EnsureEcPropertyArrayExists(ecInstance);

			IECStructArrayValue ecPropertyArray = GetEcPropertyArray(ecInstance);
			// All existing structs are discarded; the array is rebuilt entirely from the
			// dictionary.
			ecPropertyArray.Clear();
			List<String> keys = new List<string>(data.Keys);

			// we sort all the keys so that they are written to the ECStore
			// in key order like our API says it does.
			keys.Sort();
			foreach (string propertyName in keys)
			{
				String propertyValue = data[propertyName];
				IECStructValue structValue = (IECStructValue)ecPropertyArray.Add();
				structValue["Key"].StringValue = propertyName;
				// A null dictionary value is written as a null Value, not as an empty string.
				if (propertyValue == null)
				{
					structValue["Value"].SetToNull();
				}
				else
				{
					structValue["Value"].StringValue = data[propertyName];
				}
			}
		}
	}
}
