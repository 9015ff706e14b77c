using System;
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Helper class that scans a list of schemas looking for references to classes and properties in those schemas' custom attributes.
    /// </summary>
    /// <remarks>
    /// This class uses the topological locations classes and properties persisted in the following two custom attributes in Bentley_Standard_CustomAttributes:
    /// <list type="number">
    ///     <item>
    ///         <term>ClassReferenceProperties</term>
    ///         <description>
    ///             Applies to CustomAttributes only.
    ///             Points to an StringArray of properties contained by the CustomAttribute that contain the names of ECClasses 
    ///             referenced by this CustomAttribute when it's applied.
    ///         </description>
    ///     </item>
    ///     <item>
    ///         <term>PropertyReferenceProperties</term>
    ///         <description>
    ///             Applies to CustomAttributes only.
    ///             Points to an StringArray of properties contained by the CustomAttribute that contain the names of qualified ECPropertyPath
    ///             referenced by this CustomAttribute when it's applied.
    ///         </description>
    ///     </item>
    /// </list>
    /// <para>
    /// This means that when a property or class is renamed, if the new name cannot be automatically located in these custom attributes,
    /// we will know exactly where to look.
    /// </para>
    /// </remarks>
    internal class CustomAttributeClassAndPropertyReferenceHelper
        {
        /// <summary>
        /// These four names must match the custom attribute classes and their array properties in
        /// Bentley_Standard_CustomAttributes; a mismatch makes every lookup return null, so nothing
        /// is ever recorded.
        /// </summary>
        private static string s_classReferenceAttributeName = "ClassReferenceProperties";
        private static string s_classReferencePropertyName = "PropertiesThatReferenceAClass";
        private static string s_propertyReferenceAttributeName = "PropertyReferenceProperties";
        private static string s_propertyReferencePropertyName = "PropertiesThatReferenceAProperty";
        /// <summary>
        /// Keyed by the custom attribute class; each list holds the names of that class's own
        /// properties whose values name an ECClass.
        /// </summary>
        private Dictionary<IECClass, List<string>> m_propertiesReferencingAClass;
        /// <summary>
        /// Keyed by the custom attribute class; each list holds the names of that class's own
        /// properties whose values name a qualified property path.
        /// </summary>
        private Dictionary<IECClass, List<string>> m_propertiesReferencingAProperty;

        /// <summary>
        /// Gets the properties referencing class.
        /// </summary>
        /// <value>The properties referencing class.</value>
        public Dictionary<IECClass, List<string>> PropertiesReferencingAClass
            {
            get { return m_propertiesReferencingAClass; }
            }

        /// <summary>
        /// Gets the properties referencing property.
        /// </summary>
        /// <value>The properties referencing property.</value>
        public Dictionary<IECClass, List<string>> PropertiesReferencingAProperty
            {
            get { return m_propertiesReferencingAProperty; }
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomAttributeClassAndPropertyReferenceHelper"/> class.
        /// </summary>
        /// <remarks>
        /// All members of <see cref="StandardSchemas.Bentley_Standard_CustomAttributes"/> are automatically scanned, so you don't have to specify it in the constructor
        /// </remarks>
        /// <param name="schemasToScan">The schemas to scan.</param>
        public CustomAttributeClassAndPropertyReferenceHelper (params IECSchema[] schemasToScan)
            : this( (IEnumerable<IECSchema>)schemasToScan )
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomAttributeClassAndPropertyReferenceHelper"/> class.
        /// </summary>
        /// <remarks>
        /// All members of <see cref="StandardSchemas.Bentley_Standard_CustomAttributes"/> are automatically scanned, so you don't have to specify it in the constructor
        /// </remarks>
        /// <param name="schemasToScan">The schemas to scan.</param>
        public CustomAttributeClassAndPropertyReferenceHelper (IEnumerable<IECSchema> schemasToScan)
            {
            // Checked before either dictionary exists, so a failed construction leaves no
            // half-built state.
            if (null == schemasToScan)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemasToScan"));

            m_propertiesReferencingAClass = new Dictionary<IECClass, List<string>>();
            m_propertiesReferencingAProperty = new Dictionary<IECClass, List<string>>();

            // we scan Bentley_Standard_CustomAttributes first in case any of the schemasToScan are derived from it.  No need to double-process
            ScanSchema(StandardSchemas.Bentley_Standard_CustomAttributes);
            // Bentley_Standard_CustomAttributes is scanned first, so its classes are already keys
            // when a caller passes it again or passes a schema that yields the same class objects.
            ScanSchemas(schemasToScan);
            }

        private void ScanSchemas (IEnumerable<IECSchema> schemasToScan)
            {
            foreach (IECSchema s in schemasToScan)
                {
                ScanSchema(s);
                }
            }
        /// <summary>
        /// Scans the classes
        /// </summary>
        /// <param name="schemaToScan">The schema to scan.</param>
        private void ScanSchema (IECSchema schemaToScan)
            {
            // Only custom attribute classes are examined; other classes in the schema are skipped.
            foreach (IECClass ecClass in schemaToScan)
                {
                if (true == ecClass.IsCustomAttribute)
                    {
                    IECInstance classReferenceInstance = ((IECCustomAttributeContainer)ecClass).GetCustomAttributes(s_classReferenceAttributeName);
                    if (null != classReferenceInstance)
                        {
                        // A repeat class is detected by key here because Dictionary.Add would
                        // throw on it. The break ends the whole scan of this schema, not just this
                        // class, so later classes in the same schema are not recorded.
                        if (true == m_propertiesReferencingAClass.ContainsKey(ecClass))
                            break;

                        // The cast yields null if the property is missing or is not an array;
                        // GetAndAddNamesToList then fails on enumeration rather than recording an
                        // empty list.
                        IECArrayValue refPropertiesValue = classReferenceInstance[s_classReferencePropertyName] as IECArrayValue;

                        GetAndAddNamesToList(ecClass, refPropertiesValue, m_propertiesReferencingAClass);
                        }

                    IECInstance propertyReferenceInstance = ((IECCustomAttributeContainer)ecClass).GetCustomAttributes(s_propertyReferenceAttributeName);
                    if (null != propertyReferenceInstance)
                        {
                        // The check is made separately from the class-reference check, so one
                        // class can appear in both dictionaries. The break here also skips the
                        // rest of the schema.
                        if (true == m_propertiesReferencingAProperty.ContainsKey(ecClass))
                            break;

                        IECArrayValue refPropertiesValue = propertyReferenceInstance[s_propertyReferencePropertyName] as IECArrayValue;

                        GetAndAddNamesToList(ecClass, refPropertiesValue, m_propertiesReferencingAProperty);
                        }
                    }
                }
            }

        /// <summary>
        /// Adds exactly one entry per call, so a key already present makes Dictionary.Add throw;
        /// callers check ContainsKey first.
        /// </summary>
        private static void GetAndAddNamesToList (IECClass ecClass, IECArrayValue propertyNames, Dictionary<IECClass, List<string>> propertiesList)
            {
            List<string> namesList = new List<string>();
            foreach (IECPropertyValue val in propertyNames)
                {
                // Null and null-valued array members are dropped, so the list can be shorter than
                // the array or empty, but it is never null.
                if ((null != val) && (false == val.IsNull))
                    namesList.Add(val.StringValue);
                }

            propertiesList.Add(ecClass, namesList);
            }

        }
    }
