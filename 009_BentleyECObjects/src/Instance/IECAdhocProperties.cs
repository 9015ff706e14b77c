using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using System;
using System.Collections.Generic;

namespace Bentley.ECObjects.Instance
	{
	/// <summary>
	/// Provides behavior for adding and removing adhoc properties and their values to and from an ECInstance.
	/// </summary>
	/// <remarks>	Adhoc properties and their values are really persisted inside the well-known <see cref="IECArrayValue"/>
	/// in the Standards-schema that has the Bentley_Standard_CustomAttributes.V1_5.AdhocPropertyMap Custom Attribute.
	/// This behavior is factored out into this class so that it can be reused on other kinds of IECInstance.
	///
	/// Normally the instance that the ECAdhocProperties is embedded as already contains the well-known array
	/// property, but this class also allows you to work with an instance that doesn't already have the property.
	/// Thus it is possible to create a Class/instance completely dynamically, and start adding values to it
	/// and thus create its schema dynamically as well.</remarks>
	public interface IECAdhocProperties : IEnumerable<IECPropertyValue>
		{
		/// <summary>
		/// The AdhocPropertyContainerDefinition instance that describes these AdhocProperties.
		/// </summary>
		AdhocPropertyContainerDefinition AdhocDefinition { get; }

		/// <summary>
		/// Gets the array that contains the well-known adhoc property struct array. May return null if
        /// none exists and the surrounding instance has not been set up to contain one.
		/// </summary>
		IECArrayValue AdhocContainer { get; }

		/// <summary>
		/// Adds an adhoc property value to this instance.
		/// </summary>
		/// <param name="name">Name of the property to add.</param>
		/// <param name="displayLabel">The display label for the property (will be removed).</param>
        /// <param name="value">The property value (as a string).</param>
        /// <exception cref="Bentley.ECObjects.Standards.DuplicatePropertyException">Thrown if a value of the given name already exists.</exception>
        /// <exception cref="Bentley.ECObjects.Instance.NotAdhocPropertyException">Thrown if the existing property is not from the adhoc collection.</exception>
        /// <exception cref="System.ArgumentException">Thrown if 'name' is null or empty.</exception>
        void Add (string name, string displayLabel, string value);

        /// <summary>
        /// Adds an adhoc property value with a typename to this instance.
        /// </summary>
        /// <param name="name">Name of the property to add.</param>
        /// <param name="displayLabel">The display label for the property (will be removed).</param>
        /// <param name="value">The property value (as a string).</param>
        /// <param name="type">The EC type name.</param>
        /// <param name="unit">The unit name.</param>
        /// <exception cref="Bentley.ECObjects.Standards.DuplicatePropertyException">Thrown if a value of the given name already exists.</exception>
        /// <exception cref="Bentley.ECObjects.Instance.NotAdhocPropertyException">Thrown if the existing property is not from the adhoc collection.</exception>
        /// <exception cref="System.ArgumentException">Thrown if 'name' is null or empty.</exception>
        void Add(string name, string displayLabel, string value, IECPrimitiveType type, Bentley.Units.Core.Unit unit);

        /// <summary>
        /// Adds a property of the Integer type to this instance.
        /// </summary>
        /// <param name="name">Name of the property to add.</param>
        /// <param name="displayLabel">The display label for the property (will be removed).</param>
        /// <param name="value">The value of the property to add.</param>
        /// <param name="unit">The unit of the property. Optional.</param>
        /// <exception cref="Bentley.ECObjects.Standards.DuplicatePropertyException">Thrown if a value of the given name already exists.</exception>
        /// <exception cref="Bentley.ECObjects.Instance.NotAdhocPropertyException">Thrown if the existing property is not from the adhoc collection.</exception>
        /// <exception cref="System.ArgumentException">Thrown if 'name' is null or empty.</exception>
        /// <remarks><see cref="Bentley.ECObjects.Standards.AdhocPropertyDefinition.Type"/>.</remarks>
        void Add (string name, string displayLabel, int value, Bentley.Units.Core.Unit unit);

        /// <summary>
        /// Adds a property of the Long type to this instance.
        /// </summary>
        /// <param name="name">Name of the property to add.</param>
        /// <param name="displayLabel">The display label for the property (will be removed).</param>
        /// <param name="value">The value of the property to add.</param>
        /// <param name="unit">The unit of the property. Optional.</param>
        /// <exception cref="Bentley.ECObjects.Standards.DuplicatePropertyException">Thrown if a value of the given name already exists.</exception>
        /// <exception cref="Bentley.ECObjects.Instance.NotAdhocPropertyException">Thrown if the existing property is not from the adhoc collection.</exception>
        /// <exception cref="System.ArgumentException">Thrown if 'name' is null or empty.</exception>
        /// <remarks><see cref="Bentley.ECObjects.Standards.AdhocPropertyDefinition.Type"/>.</remarks>
        void Add (string name, string displayLabel, long value, Bentley.Units.Core.Unit unit);

        /// <summary>
        /// Adds a property of the Double type to this instance.
        /// </summary>
        /// <param name="name">Name of the property to add.</param>
        /// <param name="displayLabel">The display label for the property (will be removed).</param>
        /// <param name="value">The value of the property to add.</param>
        /// <param name="unit">The unit of the property. Optional.</param>
        /// <exception cref="Bentley.ECObjects.Standards.DuplicatePropertyException">Thrown if a value of the given name already exists.</exception>
        /// <exception cref="Bentley.ECObjects.Instance.NotAdhocPropertyException">Thrown if the existing property is not from the adhoc collection.</exception>
        /// <exception cref="System.ArgumentException">Thrown if 'name' is null or empty.</exception>
        /// <remarks><see cref="Bentley.ECObjects.Standards.AdhocPropertyDefinition.Type"/>.</remarks>
        void Add (string name, string displayLabel, double value, Bentley.Units.Core.Unit unit);

        /// <summary>
        /// Adds a property of the Boolean type to this instance.
        /// </summary>
        /// <param name="name">Name of the property to add.</param>
        /// <param name="displayLabel">The display label for the property (will be removed).</param>
        /// <param name="value">The value of the property to add.</param>
        /// <exception cref="Bentley.ECObjects.Standards.DuplicatePropertyException">Thrown if a value of the given name already exists.</exception>
        /// <exception cref="Bentley.ECObjects.Instance.NotAdhocPropertyException">Thrown if the existing property is not from the adhoc collection.</exception>
        /// <exception cref="System.ArgumentException">Thrown if 'name' is null or empty.</exception>
        /// <remarks><see cref="Bentley.ECObjects.Standards.AdhocPropertyDefinition.Type"/>.</remarks>
        void Add (string name, string displayLabel, bool value);

        /// <summary>
        /// Adds a property of the DateTime type to this instance.
        /// </summary>
        /// <param name="name">Name of the property to add.</param>
        /// <param name="displayLabel">The display label for the property (will be removed).</param>
        /// <param name="value">The value of the property to add.</param>
        /// <exception cref="Bentley.ECObjects.Standards.DuplicatePropertyException">Thrown if a value of the given name already exists.</exception>
        /// <exception cref="Bentley.ECObjects.Instance.NotAdhocPropertyException">Thrown if the existing property is not from the adhoc collection.</exception>
        /// <exception cref="System.ArgumentException">Thrown if 'name' is null or empty.</exception>
        /// <remarks><see cref="Bentley.ECObjects.Standards.AdhocPropertyDefinition.Type"/>.</remarks>
        void Add (string name, string displayLabel, DateTime value);

        /// <summary>
        /// Adds a property of the Binary type to this instance.
        /// </summary>
        /// <param name="name">Name of the property to add.</param>
        /// <param name="displayLabel">The display label for the property (will be removed).</param>
        /// <param name="value">The value of the property to add.</param>
        /// <exception cref="Bentley.ECObjects.Standards.DuplicatePropertyException">Thrown if a value of the given name already exists.</exception>
        /// <exception cref="Bentley.ECObjects.Instance.NotAdhocPropertyException">Thrown if the existing property is not from the adhoc collection.</exception>
        /// <exception cref="System.ArgumentException">Thrown if 'name' is null or empty.</exception>
        /// <remarks><see cref="Bentley.ECObjects.Standards.AdhocPropertyDefinition.Type"/>.</remarks>
        void Add (string name, string displayLabel, byte[] value);

        /// <summary>
        /// Adds a property of the Point2D type to this instance.
        /// </summary>
        /// <param name="name">Name of the property to add.</param>
        /// <param name="displayLabel">The display label for the property (will be removed).</param>
        /// <param name="value">The value of the property to add.</param>
        /// <exception cref="Bentley.ECObjects.Standards.DuplicatePropertyException">Thrown if a value of the given name already exists.</exception>
        /// <exception cref="Bentley.ECObjects.Instance.NotAdhocPropertyException">Thrown if the existing property is not from the adhoc collection.</exception>
        /// <exception cref="System.ArgumentException">Thrown if 'name' is null or empty.</exception>
        /// <remarks><see cref="Bentley.ECObjects.Standards.AdhocPropertyDefinition.Type"/>.</remarks>
        void Add (string name, string displayLabel, Geometry.DPoint2d value);

        /// <summary>
        /// Adds a property of the Point3D type to this instance.
        /// </summary>
        /// <param name="name">Name of the property to add.</param>
        /// <param name="displayLabel">The display label for the property (will be removed).</param>
        /// <param name="value">The value of the property to add.</param>
        /// <exception cref="Bentley.ECObjects.Standards.DuplicatePropertyException">Thrown if a value of the given name already exists.</exception>
        /// <exception cref="Bentley.ECObjects.Instance.NotAdhocPropertyException">Thrown if the existing property is not from the adhoc collection.</exception>
        /// <exception cref="System.ArgumentException">Thrown if 'name' is null or empty.</exception>
        /// <remarks><see cref="Bentley.ECObjects.Standards.AdhocPropertyDefinition.Type"/>.</remarks>
        void Add (string name, string displayLabel, Geometry.DPoint3d value);

		/// <summary>
		/// Removes an adhoc property value of the specfied name from this instance.
		/// </summary>
		/// <param name="name">The name of the adhoc property whose value to remove.</param>
		void Remove (string name);

		/// <summary>
		/// Clears all of the single-valued properties that store the well-known struct property
		/// that contains the adhoc property values from this instance.
		/// </summary>
		void Clear ();

		/// <summary>
		/// Gets the value of the specified property as a string value.
		/// </summary>
		/// <param name="name">The name of the property to get.</param>
        /// <returns>The property value as a string, or null if a property of the given name does not exist.</returns>
		string GetAsString (string name);

		/// <summary>
		/// Gets the value of the specified property as an <see cref="IECPropertyValue"/>.
		/// </summary>
		/// <param name="name">The name of the property to get.</param>
		/// <returns>The <see cref="IECPropertyValue"/> for the specified property, or null if the property
		/// name is not found.</returns>
		IECPropertyValue GetValue (string name);
		}
	}
