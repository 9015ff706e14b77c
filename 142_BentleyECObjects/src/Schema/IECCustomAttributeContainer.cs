using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Interface containing behavior for accessing custom attribute meta-data on classes and properties.
    /// </summary>
    public interface IECCustomAttributeContainer : IECDump
    {
        #region Methods

        /// <summary>
        /// Returns true if a custom attribute with the given class definition name is defined
        /// in the set of all custom attribute that are defined for this custom attribute container.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <returns>True if the class is defined.</returns>
        bool IsDefined (string className);

        /// <summary>
        /// Returns true if a "Primary Instance" for a custom attribute of the give class name
        /// exists for this instance.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <returns>True if the class is defined.</returns>
        /// <remarks>
        /// Note that if this object implements IECInstance and a "primary" instance is not defined,
        /// this function will always return false.
        /// </remarks>
        bool IsPrimaryDefined (string className);

        /// <summary>
        /// Returns true if a custom attribute with the given class definition is defined
        /// in the set of all custom attribute that are defined for this custom attribute container.
        /// </summary>
        /// <param name="classDefinition">The class definition.</param>
        /// <returns>True if the class is defined.</returns>
        bool IsDefined (IECClass classDefinition);

        /// <summary>
        /// Returns true if a "Primary Instance" for a custom attribute of the give class definition
        /// exists for this instance.
        /// </summary>
        /// <param name="classDefinition">The class definition.</param>
        /// <returns>True if the class is defined.</returns>
        /// <remarks>
        /// Note that if this object implements IECInstance and a "primary" instance is not defined,
        /// this function will always return false.
        /// </remarks>
        bool IsPrimaryDefined (IECClass classDefinition);

        /// <summary>
        /// Returns an array of all the custom attribute instances that are defined on this object.
        /// </summary>
        /// <returns>Array of custom attribute instances defined for this object.</returns>
        /// <remarks>
        /// Derived classes from this interface should strive to return custom attribute instances the
        /// way users of those objects will expect to see them. For example, if an object has class definitions
        /// that correspond to "Classes", "Units", and "DisplayFormat", that object should return instances of those
        /// classes, and not the "Primary" instances that may or may not be set on the object.
        /// </remarks>
        IECInstance[] GetCustomAttributes ();

        /// <summary>
        /// Returns an array of all the "Primary" custom attribute instances that are defined on this object.
        /// </summary>
        /// <returns>Array of "Primary" custom attribute instances defined for this object.</returns>
        /// <remarks>
        /// Note that if this object implements IECInstance and a "primary" instance is not defined,
        /// this function will always return null.
        /// </remarks>
        IECInstance[] GetPrimaryCustomAttributes ();

        /// <summary>
        /// Adds unique custom attributes to a list.
        /// </summary>
        /// <param name="returnList">The return list.</param>
        /// <remarks>
        /// Derived classes from this interface should strive to return custom attribute instances the
        /// way users of those objects will expect to see them. For example, if an object has class definitions
        /// that correspond to "Classes", "Units", and "DisplayFormat", that object should return instances of those
        /// classes, and not the "Primary" instances that may or may not be set on the object.
        /// </remarks>
        void AddUniqueCustomAttributesToList (List<IECInstance> returnList);
        
        /// <summary>
        /// Adds unique primary custom attributes to a list.
        /// </summary>
        /// <param name="returnList">The return list.</param>
        /// <remarks>
        /// Note that if this object implements IECInstance and a "primary" instance is not defined,
        /// this function will always return null.
        /// </remarks>
        void AddUniquePrimaryCustomAttributesToList (List<IECInstance> returnList);

        /// <summary>
        /// Returns an IList of all the custom attribute instances that are defined on this object.
        /// </summary>
        /// <returns>Array of custom attribute instances defined for this object.</returns>
        /// <remarks>
        /// Derived classes from this interface should strive to return custom attribute instances the
        /// way users of those objects will expect to see them. For example, if an object has class definitions
        /// that correspond to "Classes", "Units", and "DisplayFormat", that object should return instances of those
        /// classes, and not the "Primary" instances that may or may not be set on the object.
        /// </remarks>
        IList<IECInstance> GetCustomAttributeList ();

        /// <summary>
        /// Returns an IList of all the "Primary" custom attribute instances that are defined on this object.
        /// </summary>
        /// <returns>Array of "Primary" custom attribute instances defined for this object.</returns>
        /// <remarks>
        /// Note that if this object implements IECInstance and a "primary" instance is not defined,
        /// this function will always return null.
        /// </remarks>
        IList<IECInstance> GetPrimaryCustomAttributeList ();

        /// <summary>
        /// Gets the full custom attribute instance defined by the given class name.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <returns>The custom attribute instance identified by the given class name</returns>
        /// <remarks>
        /// Derived classes from this interface should strive to return custom attribute instances the
        /// way users of those objects will expect to see them. For example, if an object has class definitions
        /// that correspond to "Classes", "Units", and "DisplayFormat", that object should return instances of those
        /// classes, and not the "Primary" instances that may or may not be set on the object.
        /// </remarks>
        IECInstance GetCustomAttributes (string className);

        /// <summary>
        /// Gets the Primary instance of a given custom attribute class.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <returns>The custom attribute instance identified by the given class name</returns>
        /// <remarks>
        /// Note that if this object implements IECInstance and a "primary" instance is not defined,
        /// this function will always return null.
        /// </remarks>
        IECInstance GetPrimaryCustomAttributes (string className);

        /// <summary>
        /// Returns an instance containing all custom attribute meta-data for this class based on the given class definition.
        /// </summary>
        /// <param name="classDefinition">The class definition.</param>
        /// <returns> A custom attribute instance corresponding to the given class definition, or null if no custom attribute
        /// for that class exists for this object.</returns>
        /// <remarks>
        /// Derived classes from this interface should strive to return custom attribute instances the
        /// way users of those objects will expect to see them. For example, if an object has class definitions
        /// that correspond to "Classes", "Units", and "DisplayFormat", that object should return instances of those
        /// classes, and not the "Primary" instances that may or may not be set on the object.
        /// </remarks>
        IECInstance GetCustomAttributes (IECClass classDefinition);

        /// <summary>
        /// Gets the "Primary" instance for a given class definition.
        /// </summary>
        /// <param name="classDefinition">The class definition.</param>
        /// <returns>The custom attribute instance identified by the given class name</returns>
        /// <remarks>
        /// Note that if this object implements IECInstance and a "primary" instance is not defined,
        /// this function will always return null.
        /// </remarks>
        IECInstance GetPrimaryCustomAttributes (IECClass classDefinition);

        /// <summary>
        /// Sets an instance that provides custom attribute meta-data for this class.
        /// </summary>
        /// <param name="customAttributeInstance">Instance that provides property values to this class.</param>
        /// <remarks>
        /// Setting the class provider invalidates the current set of local properties (i.e. the properties that are returned
        /// from GetProperties(true)). They are re-populated when next requested based on the class definition of the class
        /// provider IECInstance instance.
        /// </remarks>
        void SetCustomAttribute (IECInstance customAttributeInstance);

        /// <summary>
        /// Removes a custom attribute instance that is defined on this object.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <returns>True if the custom attribute is removed, false otherwise.</returns>
        bool RemoveCustomAttribute (string className);

        /// <summary>
        /// Removes a custom attribute instance that is defined on this object.
        /// </summary>
        /// <param name="classDefinition">The class definition.</param>
        /// <returns>True if the custom attribute is removed, false otherwise.</returns>
        bool RemoveCustomAttribute (IECClass classDefinition);

        /// <summary>
        /// Returns the custom attributes set on this container itself (supplemented ones included), without those
        /// of base containers; null if none.
        /// </summary>
        IList<IECInstance> GetLocalCustomAttributes ();

        /// <summary>
        /// Returns the custom attribute of the given class name set on this container itself, or null.
        /// </summary>
        IECInstance GetLocalCustomAttributes (string className);

        /// <summary>
        /// Returns the primary custom attributes set on this container itself, without those of base containers; null if none.
        /// </summary>
        IList<IECInstance> GetLocalPrimaryCustomAttributes ();

        /// <summary>
        /// Returns the primary custom attribute of the given class name set on this container itself, or null.
        /// </summary>
        IECInstance GetLocalPrimaryCustomAttributes (string className);

        /// <summary>
        /// Gets the base containers of this container.
        /// </summary>
        IECCustomAttributeContainer[] GetBaseContainers ();

        /// <summary>
        /// Sets the consolidated custom attribute.
        /// </summary>
        /// <param name="customAttributeInstance">The custom attribute instance.</param>
        void SetConsolidatedCustomAttribute (IECInstance customAttributeInstance);
        
        /// <summary>
        /// Removes the consolidated custom attribute.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        bool RemoveConsolidatedCustomAttribute (string className);

        /// <summary>
        /// Removes the consolidated custom attribute.
        /// </summary>
        /// <param name="classDefinition">The class definition.</param>
        bool RemoveConsolidatedCustomAttribute (IECClass classDefinition);
        #endregion
        }
    }
