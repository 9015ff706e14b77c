using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using Bentley.Units.Core;

namespace Bentley.ECObjects.Units
	{
	/// <summary>
	/// This class represents a static set of utility methods that are used to read and change the per instance
	/// unit overrides in an ECInstance. The overrides are stored as a dictionary of access strings to unit names
	/// in the extended data of the instance.
	/// </summary>
	public static class PerInstanceUnitOverrides
		{
		/// <summary>
		/// The extended-data key under which the map from access string to unit name is stored.
		/// Every reader, writer and remover uses this same key.
		/// </summary>
		private static string PROPERTY_OVERRIDES_ACCESSOR = "PerInstanceUnitOverrides";

		/// <summary>
		/// Sets the per-instance unit override for the given property.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="property">The property to set the unit override for.</param>
		/// <param name="unit">The unit override.</param>
		/// <exception cref="ECObjectsException.PropertyNotFound">
		/// Is property isn't a member of the class definition of the instance.
		/// </exception>
		public static void SetUnitOverride(IECInstance instance, IECProperty property, Unit unit)
			{
			if(instance == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

			if(property == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("property"));
				
			if(unit == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("unit"));
			
			// Only a property of the instance's own class is accepted. The override is keyed by
			// the property's name, which is its access string at the top level.
			AssertPropertyExistsInClass(instance.ClassDefinition, property);
				
			SetUnitOverride(instance, property.Name, unit.Name);
			}
		
		/// <summary>
		/// Sets the per-instance unit override for the given property.
		/// </summary>
		/// <param name="propertyValue">The property value.</param>
		/// <param name="unit">The unit override.</param>
		public static void SetUnitOverride(IECPropertyValue propertyValue, Unit unit)
			{
			if(propertyValue == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("propertyValue"));
				
			if(unit == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("unit"));
				
			// Keyed by the value's access string, so struct members and array elements can each
			// have their own override.
			SetUnitOverride(propertyValue.Instance, propertyValue.AccessString, unit.Name);
			}
		
		/// <summary>
		/// Sets the per-instance unit override for the given property.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="fullPropertyAccessString">The full property accessing string: the name of the base ECProperty or
		/// [0] being the starting parameter ofr all structs.</param>
		/// <param name="unit">The unit override.</param>
		/// <exception cref="ArgumentNullException">If the unit is null.</exception>
		public static void SetUnitOverride(IECInstance instance, string fullPropertyAccessString, Unit unit)
			{
			if(unit == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("unit"));
				
			SetUnitOverride(instance, fullPropertyAccessString, unit.Name);
			}
		
		/// <summary>
		/// Sets the per-instance unit override for the given property.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="fullPropertyAccessString">The full property accessing string: the name of the base ECProperty or
		/// [0] being the starting parameter ofr all structs.</param>
		/// <param name="unitName">Name of the unit override.</param>
		/// <exception cref="ArgumentNullException">If the unitName is null.</exception>
		public static void SetUnitOverride(IECInstance instance, string fullPropertyAccessString, string unitName)
			{
			if(instance == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
				
			if(fullPropertyAccessString == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("fullPropertyAccessString"));
			
			if(unitName == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("unitName"));
			
			// Reads the dictionary stored under the extended-data key. When the key is present,
			// the same dictionary object is edited in place, so no second write-back through
			// ExtendedDataValueSetter is done.
			Dictionary<string, string> unitOverrides = null;
			if(instance.ExtendedData.TryGetValueAs<Dictionary<string, string>> (PROPERTY_OVERRIDES_ACCESSOR, out unitOverrides))
				{
				// property already exists, just add the new override.
				string outString = null;
				// A stored dictionary that is present but null goes to the else branch, where the
				// Add call runs on that null reference.
				if (unitOverrides != null && unitOverrides.TryGetValue(fullPropertyAccessString, out outString))
					{
					if (unitName != outString)
						{
						// Remove followed by Add replaces the name held for an existing key. When
						// the stored name already equals unitName, nothing changes.
						unitOverrides.Remove(fullPropertyAccessString);
						unitOverrides.Add(fullPropertyAccessString, unitName);
						}
					}
				else
					unitOverrides.Add(fullPropertyAccessString, unitName);
				}
			else
				{
				// we're adding a new value to the ExtendedData and cannot set it with the get of the value (it's a dictionary).
				unitOverrides = new Dictionary<string, string>();
				unitOverrides.Add(fullPropertyAccessString, unitName);
				// The dictionary is registered only on the first override for an instance. Later
				// overrides reach it through TryGetValueAs, so this line must come after the first
				// entry has been added.
				instance.ExtendedDataValueSetter.Add(PROPERTY_OVERRIDES_ACCESSOR, unitOverrides);
				}
			}
		
		/// <summary>
		/// Gets the unit overrides for this instance.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <returns>
		/// <c>null</c> if no per-instance unit overrides are defined.
		/// </returns>
		public static Dictionary<string, Unit> GetUnitOverrides(IECInstance instance)
			{
			if (instance == null)
			    throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
			    
			Dictionary<string, string> overridesStringUnits = null;
			if(instance.ExtendedData.TryGetValueAs<Dictionary<string, string>>(PROPERTY_OVERRIDES_ACCESSOR, out overridesStringUnits))
				{
				// The result is a new dictionary, so changing it does not change the stored
				// overrides. It is keyed by the same access strings as the stored map.
				Dictionary<string, Unit> overridesReturn = new Dictionary<string, Unit>(overridesStringUnits.Count);
				foreach(string key in overridesStringUnits.Keys)
					{
					string unitName = overridesStringUnits[key];
					// A stored name that the current unit library does not know is not returned as
					// null. It goes to HandleMissingUnit, which can prompt the user through a
					// Windows Forms dialog. Reading overrides can therefore block on user input.
					Unit unit = LibraryUnits.Current.GetUnit(unitName);
					if(unit == null)
						HandleMissingUnit(instance, key, unitName, out unit);
					
					overridesReturn.Add(key, unit);
					}
				return overridesReturn;
				}
			// Returns null, not an empty dictionary, when no overrides have ever been set or after
			// the last one has been removed.
			return null;
			}

		/// <summary>
		/// Gets the per-instance unit override for the given propertyValue.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="fullPropertyAccessString">The full property accessing string: the name of the base ECProperty or
		/// [0] being the starting parameter ofr all structs.</param>
		/// <returns>
		/// The unit overriden for the given property or <c>null</c> if there is no override for that property.
		/// </returns>
		public static Unit GetUnitOverride(IECInstance instance, string fullPropertyAccessString)
			{
			// An empty string is rejected the same way as null here. The setters and
			// RemoveUnitOverride reject only null.
			if(string.IsNullOrEmpty(fullPropertyAccessString))
			    throw ThrowingPolicy.Apply(new ArgumentNullException("fullPropertyAccessString"));
				
			Unit unit = null;
			TryGetUnitOverride(instance, fullPropertyAccessString, out unit);
			return unit;
			}

		/// <summary>
		/// Gets the per-instance unit override for the given propertyValue.
		/// </summary>
		/// <param name="propertyValue">The property value to get the override for.</param>
		/// <returns>
		/// The unit overriden for the given propertyValue or <c>null</c> if there is no override for that propertyValue.
		/// </returns>
		public static Unit GetUnitOverride(IECPropertyValue propertyValue)
			{
			if(propertyValue == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("propertyValue"));
			
			Unit unit = null;
			TryGetUnitOverride(propertyValue.Instance, propertyValue.AccessString, out unit);
			return unit;
			}

		/// <summary>
		/// Gets a value indicating whether or not there is a unit override for the given property.
		/// </summary>
		/// <param name="propertyValue">The property value.</param>
		/// <param name="unit">The unit override.</param>
		/// <returns>
		/// <c>true</c> if there is an override for the given property; <c>false</c> otherwise.
		/// </returns>
		public static bool TryGetUnitOverride(IECPropertyValue propertyValue, out Unit unit)
			{
			if(propertyValue == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("propertyValue"));
			
			unit = null;
			return TryGetUnitOverride(propertyValue.Instance, propertyValue.AccessString, out unit);
			}
		
		/// <summary>
		/// Gets the per-instance unit override for the given propertyValue.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="fullPropertyAccessString">The full property accessing string: the name of the base ECProperty or
		/// [0] being the starting parameter ofr all structs.</param>
		/// <param name="unit">The unit.</param>
		/// <returns>
		/// <c>true</c> if there is an override for the given property; <c>false</c> otherwise.
		/// </returns>
		public static bool TryGetUnitOverride(IECInstance instance, string fullPropertyAccessString, out Unit unit)
			{
			if(instance == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
			
			if(string.IsNullOrEmpty(fullPropertyAccessString))
				throw ThrowingPolicy.Apply(new ArgumentNullException("fullPropertyAccessString"));
				
			unit = null;
			Dictionary<string, string> unitOverrides = null;
			if(instance.ExtendedData.TryGetValueAs<Dictionary<string, string>> (PROPERTY_OVERRIDES_ACCESSOR, out unitOverrides))
				{
				string unitName = null;
				if (unitOverrides != null && unitOverrides.TryGetValue (fullPropertyAccessString, out unitName))
					{
					unit = LibraryUnits.Current.GetUnit(unitName);
					if(unit == null)
						HandleMissingUnit(instance, fullPropertyAccessString, unitName, out unit);
						
					// Returns true whenever an entry exists for the access string, even if the
					// unit could not be resolved and unit is still null.
					return true;
					}
				}
			return false;
			}

		/// <summary>
		/// Removes the unit override for the given property.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="fullPropertyAccessString">The full property accessing string: the name of the base ECProperty or
		/// [0] being the starting parameter ofr all structs.</param>
		/// <returns>
		/// <c>true</c> if the unit override was removed; <c>false</c> if there were no overrides for the given property.
		/// </returns>
		public static bool RemoveUnitOverride(IECInstance instance, string fullPropertyAccessString)
			{
			// Removal returns false when the instance has no overrides stored at all. No check is
			// made against the class, unlike the IECProperty overload.
			bool removeSuccessful = false;
			if (instance == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
				
			if (fullPropertyAccessString == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("fullPropertyAccessString"));
				
			Dictionary<string,string> unitOverrides = null;
			if(instance.ExtendedData.TryGetValueAs<Dictionary<string, string>> (PROPERTY_OVERRIDES_ACCESSOR, out unitOverrides))
				{
				removeSuccessful = unitOverrides.Remove(fullPropertyAccessString);
				
				// If successful remove, we need to remove the key from the extended data if the hasharray is empty.
				// Not doing so will cause 0 property per-instance overrides to be serialized and then it becomes a special
				// case downstream after deserialization.
				if(removeSuccessful && unitOverrides.Count == 0)
					return instance.ExtendedData.Remove(PROPERTY_OVERRIDES_ACCESSOR);
				
				return removeSuccessful;
				}
			return false;
			}
		
		/// <summary>
		/// Removes the unit override for the given property.
		/// </summary>
		/// <param name="propertyValue">The property value to remove the unit override for.</param>
		/// <returns>
		/// <c>true</c> if the unit override was removed; <c>false</c> if there were no overrides for the given property.
		/// </returns>
		public static bool RemoveUnitOverride(IECPropertyValue propertyValue)
			{
			if(propertyValue == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("propertyValue"));
			
			return RemoveUnitOverride(propertyValue.Instance, propertyValue.AccessString);
			}
		
		/// <summary>
		/// Removes the unit override for the given property.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="property">The property to remove the unit override for.</param>
		/// <returns>
		/// <c>true</c> if the unit override was removed; <c>false</c> if there were no overrides for the given property.
		/// </returns>
		/// <exception cref="ECObjectsException.PropertyNotFound">
		/// If <paramref name="property"/> isn't a member of the class definition of the instance.
		/// </exception>
		public static bool RemoveUnitOverride(IECInstance instance, IECProperty property)
			{
			if (instance == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
				
			if (property == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("property"));
			
			AssertPropertyExistsInClass(instance.ClassDefinition, property);
			
			return RemoveUnitOverride(instance, property.Name);
			}
		
		/// <summary>
		/// Finds the dimension of the overridden property from the schema's units manager and
		/// passes its name, or null when the property has none, to the prompt that adds the missing
		/// unit. The unit passed back is whatever the helper returns.
		/// </summary>
		private static void HandleMissingUnit (IECInstance instance, string propertyName, string unitName, out Unit unit)
			{
			IECSchema schema = instance.ClassDefinition.Schema;
			ECSchemaUnitsManager manager = ECSchemaUnitsManager.GetManagerForSchema (schema);
			// The indexer takes the override key as a property name. An access string that is not
			// a plain property name, such as a struct member path, may find no property here.
			Dimension overrideDimension = manager.GetDimension (instance.ClassDefinition[propertyName]);
			string overrideDimensionName = null;
			if (overrideDimension != null)
				overrideDimensionName = overrideDimension.Name;
			unit = MissingUnitsElementHelper.AskUserThenAddMissingUnit(unitName, overrideDimensionName);
			}

		/// <summary>
		/// Determines whether or not the property given is a memeber of the class definition.
		/// </summary>
		/// <param name="ecClass">The class.</param>
		/// <param name="property">The property.</param>
		/// <exception cref="ECObjectsException.PropertyNotFound">
		/// If <paramref name="property"/> is not a member of <paramref name="ecClass"/>.
		/// </exception>
		private static void AssertPropertyExistsInClass (IECClass ecClass, IECProperty property)
			{
			// The lookup is by name only, so a different IECProperty object that has the same name
			// also passes.
			if (ecClass[property.Name] == null)
				throw ThrowingPolicy.Apply (new ECObjectsException.PropertyNotFound (ecClass, property.Name));
			}
		}
	}
