using System;
using Bentley.Units;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Units {
	/// <summary>
	/// A class to aid in conversion of values between units
	/// </summary>
	public class ECQuantity {
		/// <summary>
		/// Reads a numeric property from instances of a single class and converts it from the unit
		/// the units manager reports into the fixed target unit.
		/// </summary>
		private ECSchemaUnitsManager				m_unitsManager;
		private string								m_propertyAccessString;
		private IECClass							m_ecClass;
		private Bentley.Units.Core.Unit				m_targetUnit;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ECQuantity"/> class.
		/// </summary>
		/// <param name="unitsManager">The units manager.</param>
		/// <param name="ecClass">The EC class.</param>
		/// <param name="ecProperty">The EC property.</param>
		/// <param name="targetUnit">The target unit.</param>
		public ECQuantity (ECSchemaUnitsManager unitsManager, IECClass ecClass, IECProperty ecProperty, Bentley.Units.Core.Unit targetUnit) {
			if (null == unitsManager)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("unitsManager"));
			if (null == ecClass)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClass"));
			if (null == ecProperty)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("ecProperty"));
			if (null == targetUnit)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("targetUnits"));
			// Only the property name is kept, so the class must resolve that name itself, not just
			// own the given property object.
			if (null == ecClass[ecProperty.Name])
				throw ThrowingPolicy.Apply (new ECObjectsException.PropertyNotFound (ecProperty.Name));

			m_propertyAccessString = ecProperty.Name;
			m_ecClass = ecClass;
			m_unitsManager = unitsManager;
			m_targetUnit = targetUnit;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ECQuantity"/> class.
		/// </summary>
		/// <param name="unitsManager">The units manager.</param>
		/// <param name="ecClass">The EC class.</param>
		/// <param name="fullPropertyAccessString">The full property access string.</param>
		/// <param name="targetUnit">The target unit.</param>
		public ECQuantity (ECSchemaUnitsManager unitsManager, IECClass ecClass, string fullPropertyAccessString, Bentley.Units.Core.Unit targetUnit) {
			if (null == unitsManager)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("unitsManager"));
			if (null == ecClass)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClass"));
			if (string.IsNullOrEmpty (fullPropertyAccessString))
				throw ThrowingPolicy.Apply (new ArgumentNullException ("fullPropertyAccessString"));
			if (null == targetUnit)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("targetUnits"));
			// Accepts a full access string, which must resolve on the class or construction fails.
			if (null == ECClassHelper.FindECProperty (ecClass, fullPropertyAccessString))
				throw ThrowingPolicy.Apply (new ECObjectsException.PropertyNotFound (fullPropertyAccessString));

			m_propertyAccessString = fullPropertyAccessString;
			m_ecClass = ecClass;
			m_unitsManager = unitsManager;
			m_targetUnit = targetUnit;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="ecInstance">The EC instance.</param>
		/// <returns></returns>
		public double GetValue (IECInstance ecInstance) {
			if (null == ecInstance)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("ecInstance"));
			// The instance must belong to the same class the quantity was built for, otherwise
			// ClassNotFound is thrown.
			if (!ECClassHelper.AreEqual (m_ecClass, ecInstance.ClassDefinition))
				throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (ecInstance.ClassDefinition.Name));

			IECPropertyValue propValue = ecInstance[m_propertyAccessString];
			// A missing property value is reported as NullValue rather than converted as zero.
			if (null == propValue)
				throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (m_propertyAccessString));

			return GetValue (propValue);
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="propertyValue">The property value.</param>
		/// <returns></returns>
		public double GetValue (IECPropertyValue propertyValue) {
			if (null == propertyValue)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyValue"));
			// The check is repeated here because this overload can be called directly with a value
			// from any instance.
			if (!ECClassHelper.AreEqual (m_ecClass, propertyValue.Instance.ClassDefinition))
				throw ThrowingPolicy.Apply (new  ECObjectsException.ClassNotFound (propertyValue.Instance.ClassDefinition.Name));

			// The source unit is looked up for each value, so values of the same property may come
			// from different units.
			Bentley.Units.Core.Unit sourceUnit = m_unitsManager.GetUnit (propertyValue);
			if (null == sourceUnit)
				throw ThrowingPolicy.Apply (new NullUnitException (m_propertyAccessString));

			// DoubleValue is taken as being in the source unit and converted into the target unit.
			return m_targetUnit.ConvertFrom (propertyValue.DoubleValue, sourceUnit);
		}

		public ECSchemaUnitsManager		UnitsManager		{ get { return m_unitsManager; } }
		public string					PropertyAccessString{ get { return m_propertyAccessString; } }
		public IECClass					ClassOfProperty		{ get { return m_ecClass; } }
		public Bentley.Units.Core.Unit	TargetUnit			{ get { return m_targetUnit; } }
	}
}
