using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.General;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// This class just contains a collection of static methods for manipulating IECClass(es).
    /// </summary>
    public static class ECClassHelper
        {
        /// <summary>
        /// Enumerates the properties of the class; with includeBaseClassProperties also the inherited ones.
        /// </summary>
        public static IEnumerable<IECProperty> Properties (this IECClass ecClass, bool includeBaseClassProperties)
            {
            IEnumerator<IECProperty> properties = ecClass.GetEnumerator (includeBaseClassProperties);
            while (properties.MoveNext ())
                yield return properties.Current;
            }

        /// <summary>
        /// Number of ECProperties in this class.
        /// </summary>
        /// <param name="ecClass">ECClass from which to retrieve ECProperty count.</param>
        public static int CountECProperties (IECClass ecClass)
            {
            return CollectionHelper.CountEnumerator (ecClass.GetEnumerator (true) as IEnumerator);
            }

        /// <summary>
        /// ECClass method that returns an IECProperty via an access string and doesn't use a schemaContext.
        /// </summary>
        /// <param name="ecClass">Find ECProperty within this ECClass.</param>
        /// <param name="accessString">ECProperty access string.</param>
        public static IECProperty FindECProperty (this IECClass ecClass, string accessString)
            {
            IECClass classOfProperty = null;// don't need this
            return FindECProperty (ecClass, accessString, out classOfProperty, null);
            }

        /// <summary>
        /// ECClass method that returns an IECProperty via an access string, using the given schemaContext.
        /// </summary>
        /// <param name="ecClass">Find ECProperty within this ECClass.</param>
        /// <param name="accessString">ECProperty access string.</param>
        /// <param name="schemaContext">A schema context provides a lookup for heterogeneously referenced ECClasses.</param>
        public static IECProperty FindECProperty (IECClass ecClass, string accessString, object schemaContext)
            {
            IECClass classOfProperty = null;// don't need this
            return FindECProperty (ecClass, accessString, out classOfProperty, schemaContext);
            }

        /// <summary>
        /// ECClass method that returns an IECProperty via an access string.
        /// </summary>
        /// <remarks>
        /// This method handles both StructECProperties and ArrayOfStructECProperties and navigates their child properties. It also handles navigating ECRelationshipClasses via relationshipName.
        /// This method supports the following access string formats, where MyPropertyStructName is the name of a PropertyStructType ECProperty in ECClass, AndItsName is the name of an ECProperty in an ECClass that MyPropertyStructName references,
        /// MyArrayName is the name of an ArrayOfStructType ECProperty in ECClass, and AndItsAlsoName is the name of an ECProperty in an ECClass that MyArrayName references.
        /// <list type="table">
        /// <listheader><term>Access String</term><description>Returns</description></listheader>
        /// <item><term>ByThisECProperty</term><description>The ECProperty of that name in your IECClass.</description></item>
        /// <item><term>MyPropertyStructName.AndItsName</term><description>The IECProperty named AndItsName in the IECClass that is the type of MyPropertyStructName. Throws if that type is not an IECClass.</description></item>
        /// <item><term>MyArrayName[].AndItsAlsoName</term><description>If MyArrayName is an array with an ElementType that's an IECClass, the IECProperty named AndItsAlsoName from that element type.  Throws if the element type is not an IECClass.</description></item>
        /// </list>
        /// </remarks>
        /// <param name="ecClass">Find property within this class, which may contain properties derived from base classes as well.</param>
        /// <param name="accessString">Access string to the property to return</param>
        /// <param name="classOfProperty">Returns the ECClass in which the returned property is actually defined, which will either be (1) ecClass itself or, (2) one of its base classes.</param>
        /// <param name="schemaContext">A schema context provides a lookup for heterogeneously referenced ECClasses.</param>
        public static IECProperty FindECProperty (IECClass ecClass, string accessString, out IECClass classOfProperty, object schemaContext)
            {
            // Set before any return or throw, so the out value is ecClass even on the single-name
            // path; a nested path overwrites it with the struct or related class it recursed into.
            classOfProperty = ecClass; // defined by the start above, though in some cases, not the one where the IECProperty is actually defined.

            // The split characters include at least '.' and '['; any other character they match
            // ends up in the final throw below.
            int indexOfNextDot = accessString.IndexOfAny (ECInstance.s_splitChars);
            if (-1 == indexOfNextDot)
                {
                // no more dots, only one straggler, return the ecProperty
                return ecClass[accessString];
                }

            // For "Pipe[].Size" this is "Pipe"; for "Pipe.Size" it is also "Pipe".
            string firstName = accessString.Substring (0, indexOfNextDot);

            // May be null when firstName names no property here, and the struct and array branches
            // below dereference it; the relationship branch does not use it.
            IECProperty thisProperty = ecClass[firstName];
            if ('.' == accessString[indexOfNextDot])
                {
                // We check for relationship access strings as ":" cannot be used in normal ECPropertyNames
                if (ECRelationshipUtility.IsRelationshipAccessor (firstName))
                    {
                    // follow the relationship to the related class and continue the search there
                    RelatedClassSpecifier relatedClassSpecifier = new RelatedClassSpecifier (ecClass.Schema, schemaContext, firstName);
                    // The schema context is passed on only along relationship hops, because
                    // resolving the related class needs it, while struct and array recursion below
                    // passes null.
                    return FindECProperty (relatedClassSpecifier.RelatedClass, accessString.Substring (indexOfNextDot + 1), out classOfProperty, schemaContext);
                    }
                else 
                    {
                    // this guy is a struct, so recurse
                    IECClass structClass = thisProperty.Type as IECClass;
                    if (null == structClass)
                        throw ThrowingPolicy.Apply (new ProgrammerException ("Struct ECProperties must be of IECClass type, but " + ecClass.Name + "." + thisProperty.Name + " is not."));

                    // For "Pipe.Size" with the dot at 4, this yields "Size"; a trailing dot yields
                    // an empty name.
                    string subAccess = accessString.Substring (indexOfNextDot + 1); // rest of string after the dot
                    return FindECProperty (structClass, subAccess, out classOfProperty, null);
                    }
                }
            else if ('[' == accessString[indexOfNextDot])
                {
                // its an array member
                int indexOfNextBracket = accessString.IndexOf (']', indexOfNextDot + 1);
                if (-1 == indexOfNextBracket)
                    {
                    throw ThrowingPolicy.Apply
                    (new ProgrammerException ("Could not find closing bracket to match one found at position " + indexOfNextDot + " in accessString " + accessString));
                    }

                // if its the end of the string, return the property we've got
                if (indexOfNextBracket == accessString.Length - 1)
                    {
                    // An access string ending in "[]" names the array property itself rather than
                    // a member, so the array property is returned unresolved.
                    return thisProperty;
                    }

                // the string should continue with a dot.  If its not there, we're confused
                if ('.' != accessString[indexOfNextBracket + 1])
                    {
                    throw ThrowingPolicy.Apply(new ProgrammerException("Expected '.' to follow closing bracket found at position "
                        + indexOfNextBracket + " in accessString " + accessString));
                    }

                // If the property is not an array type, arrayType is null and the next line
                // dereferences it.
                IECArrayType arrayType = thisProperty.Type as IECArrayType;
                IECClass structClass = arrayType.ElementType as IECClass;
                if (null == structClass)
                    {
                    throw ThrowingPolicy.Apply (new ProgrammerException ("Array-of-Struct ECProperties must have ElementType that is an IECClass type, but " + ecClass.Name + "." + thisProperty.Name + " does not."));
                    }

                // Skips both ']' and the '.' checked above; for "Pipe[].Size" the bracket is at 5
                // and the rest starts at 7, giving "Size".
                string subAccessString = accessString.Substring (indexOfNextBracket + 2); // rest of string after the dot
                return FindECProperty (structClass, subAccessString, out classOfProperty, null);
                }
            else
                {
                // Reached only when the split set matches a character other than '.' or '['.
                throw ThrowingPolicy.Apply
                (new ProgrammerException ("Unexpected character '" + accessString + "' at position " + indexOfNextDot + " in accessString " + accessString));
                }
            }

        /// <summary>
        /// Returns true if one of the IECClasses is equal to the given IECClass.
        /// </summary>
        /// <param name="classes">IECClasses to search.</param>
        /// <param name="ecClass">The IECClass whose existance to check.</param>
        public static bool Contains (IEnumerable<IECClass> classes, IECClass ecClass)
            {
            if (null == classes)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("classes"));
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClass"));

            foreach (IECClass candidateClass in classes)
                {
                if (AreEqual (candidateClass, ecClass))
                    return true;
                }
            return false;
            }

        /// <summary>
        /// Returns true if the IECClass contains an IECProperty with the same name and type as the given IECProperty.
        /// </summary>
        /// <param name="ecClass">IECClass to search.</param>
        /// <param name="property">The IECProperty whose existance to check.</param>
        public static bool Contains (IECClass ecClass, IECProperty property)
            {
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClass"));
            if (null == property)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("property"));

            // The indexer may return a property inherited from a base class, not only a local one.
            IECProperty findProperty = ecClass[property.Name];
            if (null == findProperty)
                return false;

            // A type match on the visible property settles it without walking base classes.
            if (AreEqual (findProperty.Type, property.Type))
                return true;

            if (!ecClass.HasBaseClasses)
                return false;

            // a derived class may hide the property; look for a matching one in the base classes
            bool propertyExists = false;
            // Base-class matches compare only type names, which is looser than AreEqual used
            // above, so array element types are not checked here.
            ecClass.TraverseBaseClasses (
                delegate (IECClass ecCurrentClass, object unused)
                    {
                    IECProperty baseProperty = ecCurrentClass.FindLocalProperty (property.Name);
                    if (null != baseProperty && baseProperty.Type.Name == property.Type.Name)
                        {
                        propertyExists = true;
                        // Returning true stops the traversal at the first match.
                        return true;
                        }
                    return false;
                    }, true, null);
            return propertyExists;
            }

        /// <summary>
        /// Returns the first IECProperty of the IECClass with the given display label and type, or null if there is none.
        /// </summary>
        /// <param name="ecClass">IECClass to search.</param>
        /// <param name="includeBaseClasses">Include base class properties</param>
        /// <param name="propertyDisplayLabel">Display label of the IECProperty to find.</param>
        /// <param name="type">Type of the IECProperty to find.</param>
        public static IECProperty FindPropertyByDisplayLabel (this IECClass ecClass, bool includeBaseClasses, string propertyDisplayLabel, IECType type)
            {
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClass"));
            if (null == propertyDisplayLabel)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyDisplayLabel"));
            if (null == type)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("type"));

            IECProperty foundProperty = null;
            // The delegate returns true on the first match, so local properties win over
            // base-class ones and the first local match in enumeration order is returned.
            TraverseECProperties (ecClass, includeBaseClasses,
                delegate (IECClass ecCurrentClass, IECProperty ecProperty, object userObject)
                    {
                    // Label comparison is ordinal and case-sensitive.
                    if (ecProperty.DisplayLabel == propertyDisplayLabel && AreEqual (ecProperty.Type, type))
                        {
                        foundProperty = ecProperty;
                        return true;
                        }
                    return false;
                    }, null);
            return foundProperty;
            }

        /// <summary>
        /// Deligate for use with TraverseECPropertiesMethod
        /// </summary>
        /// <param name="ecClass">The current ECClass being traversed</param>
        /// <param name="ecProperty">The current ECProperty being traversed</param>
        /// <param name="userObject">User defined object to be traversed through the method.</param>
        /// <returns>True to terminate the search through the ECProperties.</returns>
        public delegate bool ECPropertyTraversalDelegate (IECClass ecClass, IECProperty ecProperty, object userObject);

        /// <summary>
        /// Traverses the IECProperties of the IECClass passed in.  Has the option to traverse the IECProperties in the IECClasses in the BaseConstraintList.
        /// </summary>
        /// <param name="ecClass">ECClass</param>
        /// <param name="includeBaseClasses">Include base class properties</param>
        /// <param name="propertyTraversalDelegate">Delegate called when an ECProperty is found</param>
        /// <param name="context">Context</param>
        public static bool TraverseECProperties (IECClass ecClass, bool includeBaseClasses, ECPropertyTraversalDelegate propertyTraversalDelegate, object context)
            {
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClass"));
            if (null == propertyTraversalDelegate)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyTraversalDelegate"));

            // First traverse the local properties, then those of the base classes.
            bool stop = TraverseLocalECProperties (ecClass, propertyTraversalDelegate, context);
            if (stop)
                return stop;

            // Returns false rather than the result of an empty traversal, keeping "false means not
            // stopped" consistent.
            if (!includeBaseClasses || !ecClass.HasBaseClasses)
                return false;

            // The traversal's return value is forwarded, so a stop in any base class reports true.
            return ecClass.TraverseBaseClasses (
                delegate (IECClass ecCurrentClass, object unused)
                    {
                    return TraverseLocalECProperties (ecCurrentClass, propertyTraversalDelegate, context);
                    }, true, null);
            }

        private static bool TraverseLocalECProperties (IECClass ecClass, ECPropertyTraversalDelegate propertyTraversalDelegate, object userObject)
            {
            // False asks for local properties only; base-class properties are reached by the
            // separate traversal in the caller.
            IEnumerator<IECProperty> propertyEnumerator = ecClass.GetEnumerator (false);
            propertyEnumerator.Reset ();
            while (propertyEnumerator.MoveNext ())
                {
                bool stop = propertyTraversalDelegate (ecClass, propertyEnumerator.Current, userObject);
                if (stop)
                    return stop;
                }

            return false;
            }

        /// <summary>
        /// Returns true if the class contains the property.
        /// </summary>
        /// <param name="ecClass">ECClass to be searched</param>
        /// <param name="propertyName">Name of the property whose existance to check for</param>
        public static bool Contains (IECClass ecClass, string propertyName)
            {
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClass"));

            if (null == propertyName)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyName"));

            IECProperty findProperty = ecClass[propertyName];

            if (null != findProperty)
                return true;

            return false;
            }

        /// <summary>
        /// Returns true if the IECClasses contain the IECProperty
        /// </summary>
        /// <param name="classes">IECClasses to search.</param>
        /// <param name="property">The IECProperty whose existance to check.</param>
        public static bool Contains (IEnumerable<IECClass> classes, IECProperty property)
            {
            if (null == classes)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("classes"));
            if (null == property)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("property"));

            // An empty collection returns true, since no class fails the check.
            foreach (IECClass ecClass in classes)
                {
                if (!Contains (ecClass, property))
                    return false;
                }
            return true;
            }

        /// <summary>
        /// Returns the IECClass that the IECProperty belongs to.
        /// </summary>
        /// <param name="ecClass">IECClass to search.</param>
        /// <param name="ecProperty">The IECProperty to find the owner class of.</param>
        public static IECClass GetOriginClass (IECClass ecClass, IECProperty ecProperty)
            {
            // Matches by reference, not by name and type, so an equal-looking property from
            // another class is not found.
            IEnumerator<IECProperty> enumerator = ecClass.GetEnumerator (false);
            enumerator.Reset ();
            while (enumerator.MoveNext ())
                {
                if (enumerator.Current == ecProperty)
                    return ecClass;
                }

            if (ecClass.HasBaseClasses)
                {
                // Base classes are searched depth-first in declared order, and the first class
                // that owns the same instance is returned.
                foreach (IECClass baseClass in ecClass.BaseClasses)
                    {
                    IECClass originClass = GetOriginClass (baseClass, ecProperty);
                    if (null != originClass)
                        return originClass;
                    }
                }
            return null;
            }

        /// <summary>
        /// Returns a list of the IECClasses in the IEnumerator that contain the IECProperty
        /// </summary>
        /// <param name="classes">IEnumerator that contains IECClasses</param>
        /// <param name="property">IECProperty to search in the collection of IECClasses</param>
        public static List<IECClass> FilterClassesByProperty (IEnumerable<IECClass> classes, IECProperty property)
            {
            if (null == classes)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("classes"));
            if (null == property)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("property"));

            List<IECClass> containsProperty = new List<IECClass> ();
            foreach (IECClass ecClass in classes)
                {
                // Because each class is visited once and only added here, Remove has nothing to
                // take out, and the result keeps input order.
                if (Contains (ecClass, property))
                    containsProperty.Add (ecClass);
                else
                    containsProperty.Remove (ecClass);
                }
            return containsProperty;
            }

        /// <summary>
        /// Returns a list of the IECProperties that exist in the classes.
        /// </summary>
        /// <param name="classes">The IECClasses.</param>
        public static List<IECProperty> GetProperties (IEnumerable<IECClass> classes)
            {
            if (null == classes)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("classes"));

            List<IECProperty> properties = new List<IECProperty> ();
            bool propertyAlreadyAdded;
            foreach (IECClass ecClass in classes)
                {
                // Duplicates are detected with the name-and-type AreEqual, so two classes
                // declaring a same-named property of the same type contribute it once, from the
                // first class.
                foreach (IECProperty ecProperty in ecClass)
                    {
                    propertyAlreadyAdded = false;
                    // Linear search per property makes this quadratic in the total property count.
                    foreach (IECProperty existingProperty in properties)
                        {
                        if (AreEqual (existingProperty, ecProperty))
                            {
                            propertyAlreadyAdded = true;
                            break;
                            }
                        }
                    if (!propertyAlreadyAdded)
                        properties.Add (ecProperty);
                    }
                }

            // Sorted so callers get a stable order regardless of class enumeration order.
            properties.Sort (new ECPropertyComparer ());
            return properties;
            }

        /// <summary>
        /// Returns a sorted list of the IECProperties that exist in every one of the IECClasses.
        /// </summary>
        /// <param name="classes">Collection of IECClasses to search</param>
        public static List<IECProperty> GetCommonProperties (IEnumerable<IECClass> classes)
            {
            // With no classes, GetProperties yields nothing and the result is empty.
            if (null == classes)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("classes"));
            List<IECProperty> commonCollection = new List<IECProperty> ();
            IList<IECProperty> collection = GetProperties (classes);
            // check to see if each of the properties is in each of the classes.  If it is, add it to the commonCollection
            bool commonProperty;
            foreach (IECProperty ecProperty in collection)
                {
                commonProperty = true;
                // classes is enumerated again here for every property, so it must be re-enumerable
                // and yield the same classes each time.
                foreach (IECClass ecClass in classes)
                    if (!Contains (ecClass, ecProperty))
                        {
                        commonProperty = false;
                        break;
                        }
                if (commonProperty)
                    commonCollection.Add (ecProperty);
                }

            commonCollection.Sort (new ECPropertyComparer ());
            return commonCollection;
            }

        /// <summary>
        /// Returns true if the ECClasses are equal, by schema name and class name
        /// </summary>
        /// <param name="classA">first ECClass.</param>
        /// <param name="classB">second ECClass.</param>
        public static bool AreEqual (IECClass classA, IECClass classB)
            {
            if (null == classA || null == classB)
                return false;

            // Same reference is equal even when both lack a schema.
            if (classA == classB)
                return true;

            if (classA.Name != classB.Name)
                return false;

            // A schema on only one side means unequal.
            if ((null == classA.Schema) != (null == classB.Schema))
                return false;

            // Two schema-less classes with the same name count as equal.
            if (null == classA.Schema && null == classB.Schema)
                return true;

            // Compares full names, so schemas with the same name but different full names are
            // treated as different.
            return (classA.Schema.FullName == classB.Schema.FullName);
            }

        /// <summary>
        /// Returns true if the ECProperties are equal, by checking name and type
        /// </summary>
        /// <param name="propertyA">first ECProperty.</param>
        /// <param name="propertyB">second ECProperty.</param>
        public static bool AreEqual (this IECProperty propertyA, IECProperty propertyB)
            {
            if (null == propertyA || null == propertyB)
                return false;

            // Only the name and type are compared; custom attributes and owning class are ignored.
            if (propertyA.Name == propertyB.Name && AreEqual (propertyA.Type, propertyB.Type))
                {
                return true;
                }

            return false;
            }

        /// <summary>
        /// Determines if the given ECProperty has custom attributes that are the same as the same-named IECProperty in the given IECClass.
        /// </summary>
        /// <param name="ecClass">ECClass that has the ECProperty as defined in the schema</param>
        /// <param name="ecProperty">ECProperty whose custom attributes need to be compared to the class' same-named ECProperty</param>
        public static bool PropertyHasSameCustomAttributesAsClassesProperty (IECClass ecClass, IECProperty ecProperty)
            {
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClass"));
            if (null == ecProperty)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecProperty"));

            IECProperty ecClassProperty = ecClass[ecProperty.Name];
            if (null == ecClassProperty)
                return false;

            if (!ECClassHelper.AreEqual (ecProperty, ecClassProperty))
                return false;

            // Either array may be null; the checks below treat two nulls as equal and exactly one
            // null as unequal.
            IECInstance[] propertyCustomAttributes = ecProperty.GetCustomAttributes ();
            IECInstance[] ecClassPropertyCustomAttributes = ecClassProperty.GetCustomAttributes ();

            // if the both of these are null then they are equal.  If only one is null, they are not equal.
            if (null == propertyCustomAttributes && null == ecClassPropertyCustomAttributes)
                return true;
            if (null == propertyCustomAttributes && null != ecClassPropertyCustomAttributes ||
                null != propertyCustomAttributes && null == ecClassPropertyCustomAttributes)
                {
                return false;
                }

            // Equal lengths plus every class attribute found in the other array counts as a match;
            // duplicates are not paired off, so [A, A] and [A, B] compare equal.
            if (propertyCustomAttributes.Length != ecClassPropertyCustomAttributes.Length)
                return false;

            // at this point we know we have two arrays with elements.  The lists are the same size.  Check to see if the each attribute in ecClassPropertyCustomAttributes is in propertyCustomAttributes
            foreach (IECInstance ecClassPropertyCustomAttribute in ecClassPropertyCustomAttributes)
                {
                if (!CustomAttributeFound (ecClassPropertyCustomAttribute, propertyCustomAttributes))
                    return false;
                }

            return true;
            }

        private static bool CustomAttributeFound (IECInstance customAttribute, IECInstance[] customAttributesToSearch)
            {
            // At this point we know the arrays are the same length and are not null.
            foreach (IECInstance customAttributeToSearch in customAttributesToSearch)
                {
                // Matching is by value through ECInstanceHelper.AreEqual, not by reference.
                if (ECInstanceHelper.AreEqual (customAttribute, customAttributeToSearch))
                    return true;
                }

            return false;
            }

        /// <summary>
        /// Returns true if the ECTypes are equal, by checking name and type
        /// </summary>
        public static bool AreEqual (this IECType typeA, IECType typeB)
            {
            if (typeA == null || typeB == null)
                return false;

            if (typeA.Name == typeB.Name)
                {
                // Arrays with matching names also need matching element types, checked
                // recursively; an array compared with a non-array of the same name is unequal.
                if (typeA is IECArrayType && typeB is IECArrayType)
                    {
                    if (AreEqual (((IECArrayType) typeA).ElementType, ((IECArrayType) typeB).ElementType))
                        return true;
                    }
                else
                    return true;
                }

            return false;
            }

        /// <summary>
        /// Checks to see if sourceClass is, or derives from, the class named targetClassName in the schema named targetSchemaName
        /// </summary>
        public static bool IsOfClass (this IECClass sourceClass, string targetClassName, string targetSchemaName)
            {
            if (sourceClass == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("sourceClass"));
            if (targetClassName == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("targetClassName"));
            if (targetSchemaName == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("targetSchemaName"));

            IECSchema schema = sourceClass.Schema;

            // A schema-less class cannot be matched by schema name, so it is rejected up front
            // instead of returning false.
            if (null == schema)
                throw ThrowingPolicy.Apply (new ECObjectsException.ClassHasNoSchema (sourceClass.Name));

            if (AreSchemaAndClassTheSame (schema, sourceClass, targetClassName, targetSchemaName))
                return true;

            if (CheckBaseClasses (sourceClass, targetClassName, targetSchemaName))
                return true;

            return false;
            }

        private static bool AreSchemaAndClassTheSame (IECSchema schema, IECClass sourceClass, string targetClassName, string targetSchemaName)
            {
            if (null == schema)
                return false;

            // Schema names are compared ordinal and case-sensitive.
            if (schema.Name.Equals (targetSchemaName))
                {
                IECClass foundClass = schema[targetClassName];
                if (null != foundClass)
                    {
                    // Is checks the source class against the found class, so a source derived from
                    // the target also passes.
                    if (sourceClass.Is (foundClass))
                        {
                        return true;
                        }
                    }
                }

            return false;
            }

        private static bool CheckBaseClasses (IECClass sourceClass, string targetClassName, string targetSchemaName)
            {
            // first check our current classes
            if (null == sourceClass.BaseClasses)
                return false;

            // secondly check our base classes
            // recurse into this function with the base classes
            foreach (IECClass baseClass in sourceClass.BaseClasses)
                {
                // Passes the original sourceClass, not baseClass; only the schema comes from the
                // base class, so this finds the target through a base class's schema.
                if (AreSchemaAndClassTheSame (baseClass.Schema, sourceClass, targetClassName, targetSchemaName))
                    return true;
                else if (CheckBaseClasses (baseClass, targetClassName, targetSchemaName))
                    return true;
                }

            return false;
            }

        /// <summary>
        /// Checks to see if the specified class is valid for the source or target end of the specified relationship class (whether it was a constraint or it's subclass was one of the constraints).
        /// </summary>
        /// <param name="ecClass">The class to check if it supports the given side of the relationship.</param>
        /// <param name="ecRelationshipClass">The relationship class</param>
        /// <param name="endPoint">Gets whether it is supported according to the Source, the Target, or Either constraints.</param>
        public static bool IsClassSupported (IECClass ecClass, IECRelationshipClass ecRelationshipClass, RelationshipEndpoint endPoint)
            {
            return IsClassSupported (ecClass, false, ecRelationshipClass, endPoint);
            }

        /// <summary>
        /// Checks to see if the specified class is valid for the source or target end of the specified relationship class (whether it was a constraint or it's subclass was one of the constraints).
        /// </summary>
        /// <param name="ecClass">The class to check if it supports the given side of the relationship.</param>
        /// <param name="polymorphic">If false, the constraint must support the class itself.  If true, a constraint class that derives from the class is accepted as well.</param>
        /// <param name="ecRelationshipClass">The relationship class</param>
        /// <param name="endPoint">Gets whether it is supported according to the Source, the Target, or Either constraints.</param>
        public static bool IsClassSupported (IECClass ecClass, bool polymorphic, IECRelationshipClass ecRelationshipClass, RelationshipEndpoint endPoint)
            {
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClass"));
            if (null == ecRelationshipClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecRelationshipClass"));

            // Either checks the source end first, then falls through to the target end.
            if (endPoint == RelationshipEndpoint.Source || endPoint == RelationshipEndpoint.Either)
                {
                if (ecRelationshipClass.Source.SupportsClass (ecClass))
                    return true;

                // Polymorphic also accepts a constraint class derived from ecClass, the reverse of
                // SupportsClass.
                if (polymorphic)
                    {
                    // go through the constraint classes and see if one of them is derived from the given class
                    foreach (IECRelationshipConstraintClass derivedConstraintClass in ecRelationshipClass.Source.GetClasses ())
                        {
                        if (derivedConstraintClass.Class.Is (ecClass))
                            return true;
                        }
                    }
                }
            if (endPoint == RelationshipEndpoint.Target || endPoint == RelationshipEndpoint.Either)
                {
                if (ecRelationshipClass.Target.SupportsClass (ecClass))
                    return true;

                if (polymorphic)
                    {
                    // go through the constraint classes and see if one of them is derived from the given class
                    foreach (IECRelationshipConstraintClass derivedConstraintClass in ecRelationshipClass.Target.GetClasses ())
                        {
                        if (derivedConstraintClass.Class.Is (ecClass))
                            return true;
                        }
                    }
                }
            return false;
            }

        /// <summary>
        /// Checks to see if the source classes of the specified relationship are the same as the given classes or one of their subclasses.
        /// </summary>
        public static bool IsRelationshipClassCommon (IEnumerable<IECClass> classes, RelatedClassSpecifier specifier)
            {
            // An empty collection returns true. Directions other than Forward and Backward check
            // nothing.
            foreach (IECClass ecClass in classes)
                {
                if (specifier.RelatedDirection == RelatedInstanceDirection.Forward && !specifier.RelationshipClass.Source.SupportsClass (ecClass))
                    return false;

                if (specifier.RelatedDirection == RelatedInstanceDirection.Backward && !specifier.RelationshipClass.Target.SupportsClass (ecClass))
                    return false;
                }

            return true;
            }

        /// <summary>
        /// Returns a list of IECInstances and the IECClasses in which those IECInstances are stored in.
        /// </summary>
        /// <param name="containingClass">The ECClass that either contains the ECProperty specified by propertyAccessString or the ECClass that has the attribute directly.</param>
        /// <param name="propertyAccessor">The name of the IECPropety to look for custom attributes on.  If this parameter is null or empty, the custom attributes on the ECClass will be examined.</param>
        /// <param name="onlyLookInPrimaryCustomAttributeContainers">If the property is true, only the ECClass and the first custom attribute container will be examined for custom attributes.  This is useful if you only want to look and the primary custom attributes on a property instead of checking each custom attribute on a property.</param>
        /// <param name="customAttributes">The Custom Attributes to search for</param>
        public static Dictionary<IECInstance, IECClass> GetContainingClassForCustomAttributes (IECClass containingClass, string propertyAccessor, bool onlyLookInPrimaryCustomAttributeContainers, params IECInstance[] customAttributes)
            {
            if (null == containingClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("containingClass"));

            Dictionary<IECInstance, IECClass> customAttributesWithContainingClass = new Dictionary<IECInstance, IECClass> ();
            AddMatchingAttributesThatComeFromTheContainingClass (containingClass, propertyAccessor, onlyLookInPrimaryCustomAttributeContainers, customAttributes, customAttributesWithContainingClass);
            // Base classes are walked after the class itself, and ContainsKey below keeps the
            // first entry, so the class nearest ecClass is the one recorded.
            containingClass.TraverseBaseClasses (
                delegate (IECClass baseClass, object arg)
                {
                AddMatchingAttributesThatComeFromTheContainingClass (baseClass, propertyAccessor, onlyLookInPrimaryCustomAttributeContainers, customAttributes, customAttributesWithContainingClass);
                // continue so that we don't terminate the traversal...
                return false;
                }, true, null);

            return customAttributesWithContainingClass;
            }

        private static void AddMatchingAttributesThatComeFromTheContainingClass (IECClass containingClass, string propertyAccessor, bool onlyLookInPrimaryCustomAttributeContainers, IECInstance[] customAttributes, Dictionary<IECInstance, IECClass> customAttributesWithContainingClass)
            {
            if (null == containingClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("containingClass"));

            IECCustomAttributeContainer customAttributeContainer;
            if (String.IsNullOrEmpty (propertyAccessor))
                {
                // we're examining the IECClass, so get it's customAttributeContainer
                customAttributeContainer = containingClass;
                }
            else
                {
                // Only local properties are examined here, since each base class is visited on its
                // own.
                IECProperty ecProperty = containingClass.FindLocalProperty (propertyAccessor);

                // IECClasses can hide properties, in which case we should skip
                if (null == ecProperty)
                    return;

                customAttributeContainer = ecProperty;
                }
            // customAttributeContainer is assigned either the class or a property already checked
            // for null, so this line never throws.
            if (null == customAttributeContainer)
                throw ThrowingPolicy.Apply (new ProgrammerException ("The implementation of IECClass or IECProperty does not also implement IECCustomAttributeContainer."));
            IList<IECInstance> customAttributesOnThisClassOrProperty;
            if (onlyLookInPrimaryCustomAttributeContainers)
                customAttributesOnThisClassOrProperty = customAttributeContainer.GetPrimaryCustomAttributeList ();
            else
                customAttributesOnThisClassOrProperty = customAttributeContainer.GetCustomAttributeList ();

            if (null == customAttributesOnThisClassOrProperty)
                return;

            foreach (IECInstance customAttribute in customAttributes)
                {
                // Contains uses the list's equality for instances, which may be by reference
                // rather than by value.
                if (customAttributesOnThisClassOrProperty.Contains (customAttribute))
                    if (!customAttributesWithContainingClass.ContainsKey (customAttribute))
                        customAttributesWithContainingClass.Add (customAttribute, containingClass);
                }
            }
        }
    }
