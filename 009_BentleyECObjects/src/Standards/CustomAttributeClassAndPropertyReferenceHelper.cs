/*
 * Builds per-class lookups of property names that custom attribute classes declare as referring to
 * a class or to a property, by scanning schemas. The constructor scans the standard custom
 * attributes schema and then each given schema. ScanSchema registers a schema once in
 * CustomAttributeClassesBySchema and hands each custom attribute class to AddClassToLists, which
 * reads the two marker custom attributes and stores their listed names. AddClass, RemoveClass and
 * RemoveSchema keep the same maps current for single classes or whole schemas.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    internal class CustomAttributeClassAndPropertyReferenceHelper
        {
        /// <summary>
        /// Keyed by custom attribute class; the value is the list of names read from its
        /// ClassReferenceProperties attribute.
        /// </summary>
        private Dictionary<IECClass, List<string>> m_propertiesReferencingAClass;
        /// <summary>
        /// Keyed by custom attribute class; the value is the list of names read from its
        /// PropertyReferenceProperties attribute.
        /// </summary>
        private Dictionary<IECClass, List<string>> m_propertiesReferencingAProperty;

        /// <summary>
        /// Holds an entry for every scanned schema, even one with no qualifying classes, so it
        /// doubles as the "already scanned" record.
        /// </summary>
        private Dictionary<IECSchema, List<IECClass>> m_customAttributeClassesBySchema;
        private Dictionary<IECSchema, List<IECClass>> m_classRefCustomAttributeClassesBySchema;
        private Dictionary<IECSchema, List<IECClass>> m_propertyRefCustomAttributeClassesBySchema;

        public CustomAttributeClassAndPropertyReferenceHelper(params IECSchema[] schemasToScan)
            : this((IEnumerable<IECSchema>)schemasToScan)
            {
            }

        public CustomAttributeClassAndPropertyReferenceHelper(IEnumerable<IECSchema> schemasToScan)
            {
            if (schemasToScan == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemasToScan"));

            m_propertiesReferencingAClass = new Dictionary<IECClass, List<string>>();
            m_propertiesReferencingAProperty = new Dictionary<IECClass, List<string>>();
            m_customAttributeClassesBySchema = new Dictionary<IECSchema, List<IECClass>>();
            m_classRefCustomAttributeClassesBySchema = new Dictionary<IECSchema, List<IECClass>>();
            m_propertyRefCustomAttributeClassesBySchema = new Dictionary<IECSchema, List<IECClass>>();

            

            // The standard schema is scanned first, so its classes are always present; if it also
            // appears in schemasToScan, the second ScanSchema call returns at once.
            ScanSchema(StandardSchemas.Bentley_Standard_CustomAttributes);

            foreach (IECSchema ecSchema in schemasToScan)
                {
                ScanSchema(ecSchema);
                }
            }

        public void ScanSchema(IECSchema schemaToScan)
            {
            if (schemaToScan == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaToScan"));

            List<IECClass> customAttributeClasses;
            if (CustomAttributeClassesBySchema.TryGetValue(schemaToScan, out customAttributeClasses))
                {
                //This schema has already been scanned
                return;
                }

            // The list is registered before the loop, so a schema with no qualifying classes still
            // counts as scanned and is not walked again.
            customAttributeClasses = new List<IECClass>();
            CustomAttributeClassesBySchema.Add(schemaToScan, customAttributeClasses);

            foreach (IECClass ecClass in schemaToScan)
                {
                if (ecClass.IsCustomAttribute)
                    AddClassToLists(ecClass, customAttributeClasses);
                }

            }

        public void RemoveSchema(IECSchema schemaToRemove)
            {
            if (schemaToRemove == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaToRemove"));

            foreach (IECClass ecClass in schemaToRemove)
                {
                RemoveClass(ecClass);
                }
            }

        /// <summary>
        /// Non-custom-attribute classes are ignored. If the class's schema has not been scanned,
        /// the whole schema is scanned first, which may already record this class.
        /// </summary>
        public void AddClass(IECClass customAttributeClass)
            {
            if (customAttributeClass == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("customAttributeClass"));
            if (customAttributeClass.Schema == null)
                throw ThrowingPolicy.Apply(new ECObjectsException.ClassHasNoSchema(customAttributeClass.Name));

            if (!customAttributeClass.IsCustomAttribute)
                return;

            List<IECClass> customAttributeClasses;
            if (!(CustomAttributeClassesBySchema.TryGetValue (customAttributeClass.Schema, out customAttributeClasses)))
                {
                ScanSchema(customAttributeClass.Schema);
                customAttributeClasses = CustomAttributeClassesBySchema[customAttributeClass.Schema];
                }

            // AddClassToLists also skips a class that is already in the class list.
            AddClassToLists(customAttributeClass, customAttributeClasses);
            }

        /// <summary>
        /// Does nothing if the schema was never scanned or the class is not a custom attribute.
        /// </summary>
        public void RemoveClass(IECClass classToRemove)
            {
            if (classToRemove == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("classToRemove"));
            if (classToRemove.Schema == null)
                throw ThrowingPolicy.Apply(new ECObjectsException.ClassHasNoSchema(classToRemove.Name));

            if (!classToRemove.IsCustomAttribute)
                return;

            List<IECClass> customAttributeClasses;
            if (!(CustomAttributeClassesBySchema.TryGetValue(classToRemove.Schema, out customAttributeClasses)))
                {
                return;
                }

            PropertiesReferencingAClass.Remove(classToRemove);
            PropertiesReferencingAProperty.Remove(classToRemove);
            customAttributeClasses.Remove(classToRemove);
            // Dropping the emptied entry marks the schema as unscanned, so a later ScanSchema or
            // AddClass walks it again; for example, removing the only listed class of a schema
            // makes the next AddClass on that schema rescan it.
            if (customAttributeClasses.Count == 0)
                CustomAttributeClassesBySchema.Remove(classToRemove.Schema);

            }

        /// <summary>
        /// Each name dictionary is filled on its own whenever its attribute is present. The
        /// ContainsKey checks matter because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private void AddClassToLists(IECClass ecClass, List<IECClass> customAttributeClasses)
            {
            IECInstance classReferenceAttributeInstance = ecClass.GetCustomAttributes(s_classReferenceAttributeName);
            if (classReferenceAttributeInstance != null && (!PropertiesReferencingAClass.ContainsKey (ecClass)))
                {
                GetAndAddNamesToList(ecClass, classReferenceAttributeInstance[s_classReferencePropertyName] as IECArrayValue, PropertiesReferencingAClass);
                }

            IECInstance propertyReferenceAttributeInstance = ecClass.GetCustomAttributes(s_propertyReferenceAttributeName);
            if (propertyReferenceAttributeInstance != null && (!PropertiesReferencingAProperty.ContainsKey (ecClass)))
                {
                GetAndAddNamesToList(ecClass, propertyReferenceAttributeInstance[s_propertyReferencePropertyName] as IECArrayValue, PropertiesReferencingAProperty);
                }

            // A class joins the schema's list only when it carries both attributes; a class with
            // just one still gets its names recorded above.
            if (classReferenceAttributeInstance != null && propertyReferenceAttributeInstance != null && !customAttributeClasses.Contains(ecClass))
                {
                customAttributeClasses.Add(ecClass);
                }
            }

        /// <summary>
        /// Copies the string value of each non-null array entry into a new list and stores it under
        /// ecClass. Null entries are skipped, so an array of three where one is null yields two
        /// names.
        /// </summary>
        private static void GetAndAddNamesToList(IECClass ecClass, IECArrayValue propertyNames, Dictionary<IECClass, List<string>> propertiesList)
            {
            List<string> namesReferenced = new List<string>();
            foreach (IECPropertyValue propertyName in propertyNames)
                {
                if (propertyName != null && (!propertyName.IsNull))
                    namesReferenced.Add(propertyName.StringValue);
                }

            propertiesList.Add(ecClass, namesReferenced);
            }


        /// <summary>
        /// Names of the marker custom attributes and of the string array property each one holds.
        /// </summary>
        private static string s_classReferenceAttributeName = "ClassReferenceProperties";
        private static string s_classReferencePropertyName = "PropertiesThatReferenceAClass";
        private static string s_propertyReferenceAttributeName = "PropertyReferenceProperties";
        private static string s_propertyReferencePropertyName = "PropertiesThatReferenceAProperty";

        /// <summary>
        /// Returns the live dictionary rather than a copy, so changes made by callers alter the
        /// helper's own state.
        /// </summary>
        public Dictionary<IECClass, List<string>> PropertiesReferencingAClass
            {
            get { return m_propertiesReferencingAClass; }
            }

        public Dictionary<IECClass, List<string>> PropertiesReferencingAProperty
            {
            get { return m_propertiesReferencingAProperty; }
            }

        public Dictionary<IECSchema, List<IECClass>> CustomAttributeClassesBySchema
            {
            get { return m_customAttributeClassesBySchema; }
            }

        public Dictionary<IECSchema, List<IECClass>> ClassRefCustomAttributeClassesBySchema
            {
            get { return m_classRefCustomAttributeClassesBySchema; }
            }

        public Dictionary<IECSchema, List<IECClass>> PropertyRefCustomAttriubteClassesBySchema
            {
            get { return m_propertyRefCustomAttributeClassesBySchema; }
            }

        }
    }
