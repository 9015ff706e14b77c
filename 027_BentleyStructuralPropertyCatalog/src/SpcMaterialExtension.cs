/*
 * Holds a material's double-valued properties, keyed by property ID, each stored with the unit it
 * arrived in. AddProperty seeds entries from SpcProperty objects, and SetProperty later overwrites
 * value and unit for IDs already known. Public reads and writes convert between the caller's unit
 * and the stored unit through UnitSystem, which has to be set beforehand. CleanUp clears values
 * and units while leaving every ID registered.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.InteropServices;

namespace Bentley.Structural.PropertyCatalog.Client
{
	/// <exclude/>
	[ComVisible(false)]
	public class SpcMaterialExtension
	{
		#region Public Defination
		public SpcUnitSystem UnitSystem;
		#endregion

		#region Private Defination
		internal Dictionary<string, SpcExtnProperty> Properties
		{
			get { return _properties; }
		}

		/// <summary>
		/// Non-double properties and repeated IDs are skipped without error, so re-adding an ID
		/// never refreshes it; SetProperty does that.
		/// </summary>
		internal void AddProperty(SpcProperty prop)
		{// Add a property after validation of the Property type
			if (!Properties.ContainsKey(prop.ID) && prop.PropertyType == SpcPropertyType.SCDouble)
			{
				SpcExtnProperty extnProp = new SpcExtnProperty();
				extnProp.Data = prop.DNativeData;
				extnProp.Unit = prop.NativeUnit;

				Properties.Add(prop.ID, extnProp);
			}
		}

		/// <summary>
		/// This has no effect for an ID that was never added.
		/// </summary>
		internal void SetProperty(SpcProperty prop)
		{ //Set the value of the property
			if (Properties.ContainsKey(prop.ID))
			{
				SpcExtnProperty extnProp = Properties[prop.ID];
				extnProp.Data = prop.DNativeData;
				extnProp.Unit = prop.NativeUnit;
			}
		}

		/// <summary>
		/// After this, each entry's unit is "NoUnit", and that becomes the target unit for any
		/// later UpdateProperty conversion.
		/// </summary>
		internal void CleanUp()
		{ // Clean up the resources as the Material object is not being used
			foreach (SpcExtnProperty prop in Properties.Values)
			{
				prop.Data = null;
				prop.Unit = "NoUnit";
			}
		}

		/// <exclude/>
		public void UpdateProperty(string strPropetyID, double dvalue, string unit)
		{//Update the supplied property Value
			if (Properties.ContainsKey(strPropetyID))
			{
				SpcExtnProperty prop;
				double convertedData;
				prop = Properties[strPropetyID];
				// For example, a value given in the caller's unit is converted to the entry's unit
				// before storing, and the entry's unit stays the same.
				convertedData = UnitSystem.UnitConvert(dvalue, unit, prop.Unit);
				prop.Data = convertedData;
			}
		}

		/// <exclude/>
		public double? GetProperty(string strPropertyID, string unit)
		{//Get the property Value for the specified unit
			// A missing ID gives null rather than the exception raised by the internal overload.
			if (!Properties.ContainsKey(strPropertyID))
			{
				return null;
			}
			SpcExtnProperty prop;
			prop = Properties[strPropertyID];
			return UnitSystem.UnitConvert(prop.Data, prop.Unit, unit);
		}
		internal double? GetProperty(string strPropertyID)
		{//Get the property Value in property native Unit
			if (!Properties.ContainsKey(strPropertyID))
			{
				throw new Exception(strPropertyID + " proprty is not available");
			}
			SpcExtnProperty prop;
			prop = Properties[strPropertyID];
			return prop.Data;
		}

		/// <exclude/>
		public bool IsPropertyValueSpecified(string strPropertyID)
		{
			// Unlike GetProperty with a unit, an unknown ID throws here.
			if (!Properties.ContainsKey(strPropertyID))
			{
				throw new Exception(strPropertyID + " proprty is not available");
			}
			SpcExtnProperty prop;
			prop = Properties[strPropertyID];
			if (prop.Data.HasValue == true)
				return true;
			else
				return false;

		}
		#endregion

		#region Virtual functions
		/// <exclude/>
		public virtual void CalculateProperties()
		{
		}

		/// <exclude/>
		public virtual void GetVariablePropertyValues(ref SpcProperty prop, SpcMaterial material, object obj)
		{
		}
		#endregion
		private Dictionary<string, SpcExtnProperty> _properties = new Dictionary<string, SpcExtnProperty>();
	}
}
