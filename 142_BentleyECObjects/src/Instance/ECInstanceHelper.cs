using System;
using System.Text;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using System.IO;
using System.Xml;
using Bentley.General;
using Bentley.Serialization;
using Microsoft.Win32;
using Bentley.Units;
using Bentley.Collections;
using Bentley.Exceptions;

using ECObjectsException = Bentley.ECObjects.ECObjectsException;
using ArgumentNullException = System.ArgumentNullException;

namespace Bentley.ECObjects.Instance
{
    /// <summary>
    ///    A Helper class for working with <see cref="IECInstance">EC Instances</see>
    /// </summary>
    public static class ECInstanceHelper
    {

        /// <summary>
        /// Counts the number of nonnull properties in an <see cref="IECInstance"/> 
        /// </summary>
        /// <param name="ecInstance">The <see cref="IECInstance"/> to count the properties for</param>
        /// <returns>The count</returns>
        public static int CountNonNullECPropertyValues(IECValueContainer ecInstance)
        {
            return CollectionHelper.CountEnumerator(ecInstance.GetEnumerator(false));
        }

        /// <summary>
        ///  Gets the specified property's value as a boolean.
        /// </summary>
        /// <param name="container">The container containing the property value to get</param>
        /// <param name="accessString">The access string for the property</param>
        /// <param name="defaultValue">The value to return if the property is null, can't be found or can't be converted to a boolean</param>
        /// <returns>The boolean value of the EC property, <paramref name="defaultValue"/> otherwise </returns>
        public static bool GetInstanceBoolValue(this IECValueContainer container, string accessString, bool defaultValue)
        {
            if (container == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("container"));

            IECPropertyValue ecVal = container.GetPropertyValue(accessString);

            return GetPropertyBoolValue(ecVal, defaultValue);
        }

        internal static bool GetPropertyBoolValue(IECPropertyValue propertyVal, bool defaultValue)
        {
            int iVal;

            // Booleans are read through the integer conversion, so any nonzero integer gives true
            // and 0 gives false; values that do not convert give the default.
            if (propertyVal != null && propertyVal.IsPrimitive && propertyVal.TryGetIntValue(out iVal))
                return (iVal != 0);

            return defaultValue;
        }

        /// <summary>
        /// Gets the Int32 value of the specified <see cref='IECProperty'>EC Property</see>.
        /// </summary>
        /// <param name="container">The <see cref='IECInstance'>EC Instance</see> containing the property value to get</param>
        /// <param name="accessString">The access string for the property</param>
        /// <param name="defaultValue">The value to return if the property is null or can't be converted to an Int32</param>
        public static int GetInstanceIntValue(this IECValueContainer container, string accessString, int defaultValue)
        {
            if (container == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("container"));

            IECPropertyValue ecVal = container.GetPropertyValue(accessString);

            int iVal;

            if (ecVal == null || !ecVal.IsPrimitive || !ecVal.TryGetIntValue(out iVal))
                return defaultValue;

            return iVal;
        }

        /// <summary>
        /// Gets the Double value of the specified <see cref='IECProperty'>EC Property</see>.
        /// </summary>
        /// <param name="container">The <see cref='IECInstance'>EC Instance</see> containing the property value to get</param>
        /// <param name="accessString">The access string for the property</param>
        /// <param name="defaultValue">The value to return if the property is null or can't be converted to a Double</param>
        public static double GetInstanceDoubleValue(this IECValueContainer container, string accessString, double defaultValue)
        {
            if (container == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("container"));

            IECPropertyValue ecVal = container.GetPropertyValue(accessString);

            double dVal;

            if (ecVal == null || !ecVal.IsPrimitive || !ecVal.TryGetDoubleValue(out dVal))
                return defaultValue;

            return dVal;
        }

        /// <summary>
        /// Gets the String value of the specified <see cref='IECProperty'>EC Property</see>.
        /// </summary>
        /// <param name="container">The <see cref='IECInstance'>EC Instance</see> containing the property value to get</param>
        /// <param name="accessString">The access string for the property</param>
        /// <param name="defaultValue">The value to return if the property is null or can't be converted to an String</param>
        public static string GetInstanceStringValue(this IECValueContainer container, string accessString, string defaultValue)
        {
            if (container == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("container"));

            IECPropertyValue ecVal = container.GetPropertyValue(accessString);

            return GetPropertyStringValue(ecVal, defaultValue);
        }

        /// <summary>
        /// Gets the members of the specified string array <see cref='IECProperty'>EC Property</see>.
        /// </summary>
        /// <param name="container">The <see cref='IECInstance'>EC Instance</see> containing the property value to get</param>
        /// <param name="accessString">The access string for the array property</param>
        /// <param name="defaultValue">The value to return if the property is missing or not an array</param>
        public static string[] GetInstanceStringArray(this IECValueContainer container, string accessString, string[] defaultValue)
        {
            if (container == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("container"));

            IECArrayValue arrayVal = container.GetPropertyValue(accessString) as IECArrayValue;
            if (arrayVal == null)
                return defaultValue;

            string[] members = new string[arrayVal.Count];
            for (int index = 0; index < members.Length; index++)
                members[index] = GetPropertyStringValue(arrayVal[index], null);

            return members;
        }

        internal static string GetPropertyStringValue(IECPropertyValue propertyVal, string defaultValue)
        {
            string stringVal;

            if (propertyVal == null || !propertyVal.IsPrimitive || !propertyVal.TryGetStringValue(out stringVal))
                return defaultValue;

            return stringVal;
        }

        internal static double GetPropertyDoubleValue(IECPropertyValue propertyVal, double defaultValue)
        {
            double doubleVal;

            if (propertyVal == null || !propertyVal.IsPrimitive || !propertyVal.TryGetDoubleValue(out doubleVal))
                return defaultValue;

            return doubleVal;
        }

        internal static DateTime GetPropertyDateTimeValue(IECPropertyValue propertyVal, DateTime defaultValue)
        {
            object nativeVal;

            if (propertyVal == null || !propertyVal.IsPrimitive || !propertyVal.TryGetNativeValue(out nativeVal) || !(nativeVal is DateTime))
                return defaultValue;

            return (DateTime)nativeVal;
        }

        /// <summary>
        ///  Determines whether the specified property contains a primitive value.
        /// </summary>
        /// <param name="propertyVal">The <see cref="IECPropertyValue"/> to check</param>
        /// <returns>True if the property or any of its children have a primitive value.</returns>
        public static bool PropertyContainsPrimitiveValue(IECPropertyValue propertyVal)
        {
            // A null value short-circuits before recursion, so an empty or all-null struct or
            // array reports false.
            if (propertyVal == null || propertyVal.IsNull)
                return false;
            if (propertyVal.IsPrimitive)
                return true;

            // Non-primitive values that are not containers have no children to search and count as
            // not primitive.
            IECValueContainer container = propertyVal as IECValueContainer;
            if (container == null)
                return false;

            foreach (IECPropertyValue childVal in container)
            {
                if (PropertyContainsPrimitiveValue(childVal))
                    return true;
            }

            return false;
        }

        /// <summary>
        ///  Determines whether the specified property access string points to a property that contains a primitive value.
        /// </summary>
        /// <param name="container">An <see cref="IECValueContainer"/> containing the property value</param>
        /// <param name="accessString">The access string for the property</param>
        /// <returns>True if the specified property or any of its children have a primitive value.</returns>
        public static bool ContainsPrimitiveValue(IECValueContainer container, string accessString)
        {
            IECPropertyValue propertyVal = container.GetPropertyValue(accessString);

            return PropertyContainsPrimitiveValue(propertyVal);
        }

        /// <summary>
        ///   Removes the value of an EC property.
        /// </summary>
        /// <param name="propertyValue">An <see cref="IECPropertyValue"/> to remove a value for</param>
        /// <remarks>If the property value is primitive or an element in a primitive array, the value is set to null.  If the property value is an array, the array is cleared of its values.  If the value is a struct, the values of its properties are removed. Removal propagates throughout the entire property value graph</remarks>
        public static bool RemovePropertyValue(IECPropertyValue propertyValue)
        {
            if (propertyValue == null)
                return false;
            // Primitive values are nulled in place rather than removed from their container.
            if (propertyValue.IsPrimitive)
            {
                propertyValue.SetToNull();
                return true;
            }
            // A non-primitive array element, such as a struct in a struct array, is removed from
            // its parent array by index rather than cleared.
            if (propertyValue.ArrayIndex >= 0)
            {
                IECValueContainer ecInst = propertyValue.Container;
                if (ecInst != null)
                {
                    IECArrayValue val = ecInst as IECArrayValue;
                    val.RemoveAt(propertyValue.ArrayIndex);
                    return true;
                }
            }

            if (propertyValue.IsArray)
            {
                IECArrayValue val = propertyValue as IECArrayValue;
                int count = val.Count;

                // Elements are removed from the end backwards so removing one does not shift the
                // indexes of those still to be removed.
                for (int ix = count - 1; ix >= 0; ix--)
                {
                    val.RemoveAt(ix);
                }

                return true;
            }

            IECValueContainer container = propertyValue as IECValueContainer;
            // Structs report success if at least one member had something to remove, so a struct
            // with no removable members returns false.
            if (propertyValue is IECValueContainer)
            {
                bool ret = false;
                foreach (IECPropertyValue childVal in container)
                {
                    if (RemovePropertyValue(childVal))
                        ret = true;
                }

                return ret;
            }


            return false;
        }

        /// <summary>
        /// Removes an EC property from an EC instance.
        /// </summary>
        /// <param name="container">The container containing the property value to remove</param>
        /// <param name="accessString">The access string for the property to remove.</param>
        public static bool RemovePropertyValueFromInstance(IECValueContainer container, string accessString)
        {
            IECPropertyValue propertyValue = container.GetPropertyValue(accessString);

            return RemovePropertyValue(propertyValue);
        }


        /// <summary>
        ///  Gets all the primitive values in a container.
        /// </summary>
        /// <param name="container">The container to get the primitive values from</param>
        /// <param name="containedPrimitives">An list to hold any contained primitive values.  If no primitive values are found the list is unchanged.</param>
        public static void GetPrimitiveValues(IECValueContainer container, List<IECPropertyValue> containedPrimitives)
        {
            if (container == null)
                return;

            foreach (IECPropertyValue val in container)
            {
                // Null values are skipped at every level, so the list receives only primitives
                // that hold values, in enumeration order.
                if (val != null && !val.IsNull)
                {
                    if (val.IsPrimitive)
                        containedPrimitives.Add(val);
                    else
                    {
                        GetPrimitiveValues(val as IECValueContainer, containedPrimitives);
                    }
                }
            }
        }

        /// <summary>
        ///  Returns whether or not two <see cref="IECInstance"/>s are equal, or represent the same underlying instance.
        /// </summary>
        /// <param name="instanceA">First EC Instance</param>
        /// <param name="instanceB">Second EC Instance</param>
        /// <returns>True if the EC instances are equal.</returns>
        /// <remarks>The instances are compared by ID and class name.</remarks>
        public static bool AreEqual(IECInstance instanceA, IECInstance instanceB)
        {
            // Two nulls count as equal, while one null and one instance do not.
            if (instanceA == null && instanceB == null) return true;
            if (instanceA == null || instanceB == null) return false;

            // Equality rests on instance id, class name and schema, not on property values, so two
            // instances with different data but the same identity compare equal.
            return (instanceA.InstanceId == instanceB.InstanceId &&
                instanceA.ClassDefinition.Name == instanceB.ClassDefinition.Name &&
                ECSchemaHelper.AreEqual(instanceA.ClassDefinition.Schema, instanceB.ClassDefinition.Schema));
        }

        /// <summary>
        /// Turns a <see cref="IECProperty "/> collection in to a <see cref="string"/> collection.
        /// </summary>
        /// <param name="properties">The EC Properties to turn into property accessors</param>
        /// <returns>A collection of the property accessors.</returns>
        public static IEnumerable<string> GetAsPropertyAccessors(IEnumerable<IECProperty> properties)
        {
            // A null property collection yields an empty sequence rather than throwing.
            if (properties != null)
                foreach (IECProperty property in properties)
                    yield return property.Name;
        }

        /// <summary>
        /// Turns a <see cref="IECPropertyValue"/> collection in to a <see cref="string"/> collection.
        /// </summary>
        /// <param name="properties">The property values to turn into property accessors</param>
        /// <returns>A collection of the property accessors.</returns>
        public static IEnumerable<string> GetAsPropertyAccessors(IEnumerable<IECPropertyValue> properties)
        {
            if (properties != null)
                foreach (IECPropertyValue propertyValue in properties)
                    yield return propertyValue.AccessString;
        }

        /// <summary>
        ///  Clones an <see cref="IECInstance"/> and all of its related instances and sub-instances.
        /// </summary>
        /// <param name="instance">The <see cref="IECInstance"/> to be cloned</param>
        /// <returns>an IECInstance that is a clone EC Instance of the passed in ECInstance</returns>
        public static IECInstance CloneInstanceGraph(IECInstance instance)
        {
            if (instance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

            Dictionary<string, IECInstance> visistedInstances = new Dictionary<string, IECInstance>();
            // A depth of 0 is passed but ignored because ignoreDepth is true.
            return CloneInstanceGraph(instance, 0, true, visistedInstances);
        }

        ///<summary>
        /// Clones an <see cref="IECInstance"/> and its related instances up to the specified traversal depth.  Sub-instances of related <see cref="IECInstance"/>s are not cloned.
        /// </summary>
        /// <param name="instance">The <see cref="IECInstance"/> to be cloned.</param>
        /// <param name="depth">The depth to traverse into the instance graph when cloning.</param>
        /// <returns>an IECInstance that is a clone of the passed in EC Instance</returns>
        /// <exception cref="System.ArgumentNullException">If the instance is null</exception>
        public static IECInstance CloneInstanceGraph(IECInstance instance, int depth)
        {
            if (instance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

            Dictionary<string, IECInstance> visistedInstances = new Dictionary<string, IECInstance>();
            return CloneInstanceGraph(instance, depth, false, visistedInstances);
        }

        /// <summary>
        /// Clones an <see cref="IECInstance"/> and its related instances given traversal properties  Sub-instances of related <see cref="IECInstance"/>s are not cloned.
        /// </summary>
        /// <param name="instance">The <see cref="IECInstance"/> to be cloned.</param>
        /// <param name="depth">The depth to traverse into the instance graph when cloning.</param>
        /// <param name="ignoreDepth">If <c>true</c> clone the entire instance graph instance pointed to by the passed in value of the instance</param>
        /// <param name="visistedInstances">A mapping that contains all of the instances that have already been cloned in this traversal</param>
        /// <returns>an IECInstance that is a clone of the passed in EC Instance</returns>
        private static IECInstance CloneInstanceGraph(IECInstance instance, int depth, bool ignoreDepth, Dictionary<string, IECInstance> visistedInstances)
        {
            IECInstance ret = null;
            //Do not clone an already cloned instance
            if (visistedInstances.TryGetValue(instance.ClassDefinition.Name + instance.InstanceId, out ret))
                return ret;


            //cloning the instance here because we want to keep any of the context info. (mainly for relationship instances)
            ret = instance.Clone() as IECInstance;
            // The clone is registered before its relationships are followed, so a relationship
            // that leads back to this instance resolves to this clone instead of recursing
            // forever.
            visistedInstances.Add(ret.ClassDefinition.Name + ret.InstanceId, ret);

            //if we are already at the depth we want to go to, then return
            if (!ignoreDepth && depth <= 0)
                return ret;

            // Relationships are read from the clone and repointed in place, so the cloned
            // instance's relationship instances refer to cloned ends.
            foreach (IECRelationshipInstance relationship in ret.GetRelationshipInstances())
            {
                IECInstance clone = null;
                // The end equal to this instance by id, class name and schema is left alone and
                // the opposite end is replaced with its clone.
                if (ECInstanceHelper.AreEqual(relationship.Source, ret))
                {
                    //before we clone an instance, make sure we haven't already cloned it
                    if (!visistedInstances.TryGetValue(relationship.Target.ClassDefinition.Name + relationship.Target.InstanceId, out clone))
                        clone = CloneInstanceGraph(relationship.Target, depth - 1, ignoreDepth, visistedInstances);
                    //set the relationship instance's target to be the cloned target
                    relationship.Target = clone;
                }
                else
                {
                    //before we clone an instance, make sure we haven't already cloned it
                    if (!visistedInstances.TryGetValue(relationship.Source.ClassDefinition.Name + relationship.Source.InstanceId, out clone))
                        clone = CloneInstanceGraph(relationship.Source, depth - 1, ignoreDepth, visistedInstances);
                    //set the relationship instance's source to be the cloned source
                    relationship.Source = clone;
                }
            }

            return ret;
        }


        /// <summary>
        ///   Copies the property values from one <see cref="IECInstance"/> to another for the properties identified by the property accessors.
        /// </summary>
        /// <param name="fromInstance">The EC Instance to copy from.</param>
        /// <param name="toInstance">The EC Instance to copy to.</param>
        /// <param name="propertyAccessors">A collection of strings that represent the EC properties to copy. Each accessor must map to the same type on both instances</param>
        /// <remarks>If one of the properties specified does not exist in the from instance, the destination instance will have that property's value set to null.</remarks>
        public static void CopyInstanceData(IECInstance fromInstance, IECInstance toInstance, IEnumerable<string> propertyAccessors)
        {
            CopyInstanceData(fromInstance, toInstance, propertyAccessors, PropertyValueCopyOptions.Default);
        }

        /// <summary>
        ///  Copies the property values from one instance to another for the properties identified by the property accessors.
        /// </summary>
        /// <param name="fromInstance">The EC Instance to copy from.</param>
        /// <param name="toInstance">The EC Instance to copy to.</param>
        /// <param name="propertyAccessors">A collection of strings that represent the EC properties to copy.  Each accessor must map to the same type on both instances</param>
        /// <param name="copyOptions">The PropertyValueCopyOptions to use during value copy.</param>
        /// <remarks>If one of the properties specified does not exist in the from instance, the destination instance will have that property's value set to null.</remarks>
        public static void CopyInstanceData(IECInstance fromInstance, IECInstance toInstance, IEnumerable<string> propertyAccessors, PropertyValueCopyOptions copyOptions)
        {
            if (fromInstance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("fromInstance"));
            if (toInstance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("toInstance"));
            // Passing null options falls back to assignment for both kinds of value.
            if (copyOptions == null)
                copyOptions = PropertyValueCopyOptions.Default;


            // The destination takes the source InstanceId before any property is copied, so it is
            // overwritten even when every property copy is skipped.
            toInstance.InstanceId = fromInstance.InstanceId;

            foreach (string propertyAccessor in propertyAccessors)
            {
                try
                {
                    CopyPropertyValue(propertyAccessor, fromInstance, toInstance, copyOptions);
                }
                catch (Bentley.ECObjects.ECObjectsException.ReadOnly)
                {
                    // We are allowing read-only properties to be ignored. 
                    ECObjects.Logger.debug("Skipped copying property " + propertyAccessor + " of instance " + fromInstance.ToString() + " to instance " + toInstance.ToString() + " because it is read-only");
                }
            }
        }

        /// <summary>
        /// Copies the property value from one <see cref="IECInstance"/> to another for the property identified by the property accessor.  The source and destination instances can be the same instance.
        /// </summary>
        /// <param name="accessor">The access string for the property to copy.</param>
        /// <param name="fromInstance">The EC Instance to copy from.</param>
        /// <param name="toInstance">The EC Instance to copy to.</param>
        /// <exception cref="System.ArgumentNullException">If accessor is null</exception>
        /// <exception cref="System.ArgumentNullException">If fromInstance is null</exception>
        /// <exception cref="System.ArgumentNullException">If toInstance is null</exception>
        /// <remarks>If the <paramref name="fromInstance"/> does not contain an <see cref="IECPropertyValue"/> with the access string  <paramref name="accessor"/>,
        ///          <paramref name="toInstance"/> will have the value of the property with AccessString <paramref name="accessor"/> removed.</remarks>
        public static void CopyPropertyValue(string accessor, IECInstance fromInstance, IECInstance toInstance)
        {
            // The single-accessor overloads copy without the type check, while the overloads
            // taking separate source and destination accessors check that types match first.
            CopyPropertyValue(fromInstance, accessor, toInstance, accessor, PropertyValueCopyOptions.Default, false);
        }

        /// <summary>
        /// Copies the property value from one <see cref="IECInstance"/> to another for the property identified by the property accessor using the supplied <see cref="PropertyValueCopyOptions"/>.  
        /// </summary>
        /// <param name="accessor">The string access for the property to copy.</param>
        /// <param name="fromInstance">The <see cref="IECInstance"/> to copy from.</param>
        /// <param name="toInstance">The <see cref="IECInstance"/> to copy too.</param>
        /// <param name="copyOptions">The <see cref="PropertyValueCopyOptions"/> instance containing options for copying.</param>
        public static void CopyPropertyValue(string accessor, IECInstance fromInstance, IECInstance toInstance, PropertyValueCopyOptions copyOptions)
        {
            CopyPropertyValue(fromInstance, accessor, toInstance, accessor, copyOptions, false);
        }

        /// <summary>
        /// Copies the property value from one <see cref="IECInstance"/> to another for the property identified by the property accessors.  The source and destination instances can be the same instance.
        /// </summary>
        /// <param name="fromInstance">The EC Instance to copy from.</param>
        /// <param name="fromAccessor">The source <see cref="IECProperty"/> access string for the property to copy.</param>
        /// <param name="toInstance">The EC Instance to copy to.</param>
        /// <param name="toAccessor">The destination <see cref="IECProperty"/> access string for the property to copy.</param>
        public static void CopyPropertyValue(IECInstance fromInstance, string fromAccessor, IECInstance toInstance, string toAccessor)
        {
            CopyPropertyValue(fromInstance, fromAccessor, toInstance, toAccessor, PropertyValueCopyOptions.Default, true);
        }

        /// <summary>
        /// Copies a property value from one <see cref="IECInstance"/> to another for the properties identified by the property accessors using the supplied <see cref="PropertyValueCopyOptions"/>.
        /// </summary>
        /// <param name="fromInstance">The <see cref="IECInstance"/> to copy from.</param>
        /// <param name="fromAccessor">The access string of the source <see cref="IECProperty"/>.</param>
        /// <param name="toInstance">The <see cref="IECInstance"/> to copy to.</param>
        /// <param name="toAccessor">The access string of the destination <see cref="IECProperty"/>.</param>
        /// <param name="copyOptions">The <see cref="PropertyValueCopyOptions">options</see> to use when copying.</param>
        public static void CopyPropertyValue(IECInstance fromInstance, string fromAccessor, IECInstance toInstance, string toAccessor, PropertyValueCopyOptions copyOptions)
        {
            CopyPropertyValue(fromInstance, fromAccessor, toInstance, toAccessor, copyOptions, true);
        }


        /// <summary>
        /// Copies a property value from one <see cref="IECInstance"/> to another for the properties identified by the property accessors using the supplied <see cref="PropertyValueCopyOptions"/>.
        /// </summary>
        /// <param name="fromInstance">The <see cref="IECInstance"/> to copy from.</param>
        /// <param name="fromAccessor">The access string of the source <see cref="IECProperty"/>.</param>
        /// <param name="toInstance">The <see cref="IECInstance"/> to copy to.</param>
        /// <param name="toAccessor">The access string of the destination <see cref="IECProperty"/>.</param>
        /// <param name="copyOptions">The <see cref="PropertyValueCopyOptions">options</see> to use when copying.</param>
        /// <param name="doPropertyTypeChecksBeforeCopy">If true checks are done on the <see cref="IECTypeDescriptor"/> types of each property to make sure they are compatible before attempting the copy.</param>
        private static void CopyPropertyValue(IECInstance fromInstance, string fromAccessor, IECInstance toInstance, string toAccessor, PropertyValueCopyOptions copyOptions, bool doPropertyTypeChecksBeforeCopy)
        {
            if (fromAccessor == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("fromAccessor"));
            if (toAccessor == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("toAccessor"));
            if (fromInstance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("fromInstance"));
            if (toInstance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("toInstance"));
            if (copyOptions == null)
                copyOptions = PropertyValueCopyOptions.Default;

            IECPropertyValue fromVal = fromInstance.GetPropertyValue(fromAccessor);

            // A property missing from the source removes the destination value instead of leaving
            // it, so the destination reflects the absence.
            if (fromVal == null)
            {
                IECPropertyValue toVal = toInstance.GetPropertyValue(toAccessor);
                if (toVal != null)
                    toInstance.RemoveValue(toVal);
                return;
            }

            // A null source sets the destination to null by indexer access, which unlike
            // GetPropertyValue is expected to yield a value to write into.
            if (fromVal.IsNull)
            {
                toInstance[toAccessor].SetToNull();
                return;
            }
            if (fromVal.IsPrimitive)
            {
                IECPropertyValue toVal = toInstance[toAccessor];

                // A calculated property that cannot be set is skipped before anything is touched,
                // so its current value is kept rather than nulled.
                CalculatedECPropertySpecification calcSpec = CalculatedECPropertySpecification.Get(toVal.Property);

                if (calcSpec != null && !calcSpec.CanBeSet)
                    return;

                // The destination is nulled before the type check, so a CantConvert failure leaves
                // it null rather than holding its old value.
                toVal.SetToNull();

                if (doPropertyTypeChecksBeforeCopy && !ECTypeHelper.AreEqual(fromVal.Property, toVal.Property))
                    throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert(fromVal.Property.Type.ToString(), toVal.Property.Type.ToString()));

                bool isCommonGeometry = false;
                bool isInstalledType = false;
                // Assignment is used when both options say ByAssignment or when the native value
                // is a value type, since boxing a struct already yields an independent copy; only
                // reference types reach the geometry and installed-type checks below.
                if (copyOptions.CommonGeometry == CopyMethod.ByAssignment && copyOptions.NonCommonGeometryInstalledTypes == CopyMethod.ByAssignment || fromVal.NativeValue.GetType().IsValueType)
                {
                    toInstance[toAccessor].NativeValue = fromVal.NativeValue;
                    return;
                }

                isCommonGeometry = ECTypeHelper.IsCommonGeometry(fromVal.Type);

                if (!isCommonGeometry)
                    isInstalledType = ECTypeHelper.IsInstalledType(fromVal.Type);

                // Reference values that are neither common geometry nor installed types are shared
                // by assignment whatever the options say, so source and destination can end up
                // holding the same object.
                if (!isCommonGeometry && !isInstalledType)
                {
                    toInstance[toAccessor].NativeValue = fromVal.NativeValue;
                    return;
                }
                if (isCommonGeometry && copyOptions.CommonGeometry == CopyMethod.ByDuplication)
                {
                    // A scale factor of 1 makes the copier produce an independent geometry copy
                    // with unchanged dimensions.
                    Bentley.Geometry.Common.CopyWithScale copier = new Bentley.Geometry.Common.CopyWithScale(1);
                    toInstance[toAccessor].NativeValue = copier.Copy(fromVal.NativeValue as Bentley.Geometry.Common.IGeometry);
                    return;
                }

                if (isCommonGeometry && copyOptions.CommonGeometry == CopyMethod.BySerialization)
                {
                    toInstance[toAccessor].XmlStringValue = fromVal.XmlStringValue;
                    return;
                }

                if (isInstalledType && copyOptions.NonCommonGeometryInstalledTypes == CopyMethod.ByDuplication)
                {
                    ICloneable clone = fromVal.NativeValue as ICloneable;
                    if (clone != null)
                        toInstance[toAccessor].NativeValue = clone.Clone();
                    else
                        toInstance[toAccessor].XmlStringValue = fromVal.XmlStringValue;
                    
                    return;
                }

                if (isInstalledType && copyOptions.NonCommonGeometryInstalledTypes == CopyMethod.BySerialization)
                {
                    toInstance[toAccessor].XmlStringValue = fromVal.XmlStringValue;
                    return;
                }

            }
            else if (fromVal.IsArray)
            {
                IECArrayValue fromArray = (IECArrayValue)fromVal;

                for (int i = 0; i < fromArray.Count; i++)
                {
                    // Element accessors are built by index, so "Items" with three elements gives
                    // "Items[0]" through "Items[2]" on each side.
                    string destArrayAccessor = toAccessor + "[" + i + "]";
                    string sourceArrayAccessor = fromAccessor + "[" + i + "]";

                    // Struct arrays only copy into elements that already exist, so a missing
                    // destination element is first added using the source element's struct class;
                    // for other array kinds, or when the source element is not a struct, the
                    // recursive copy receives no new element.
                    if (toInstance.FindPropertyValue(destArrayAccessor, false, false, false) == null)
                    {
                        IECStructArrayValue toStructArray = toInstance[toAccessor] as IECStructArrayValue;
                        if (toStructArray != null)
                        {
                            IECStructValue sourceStruct = fromInstance.GetPropertyValue(sourceArrayAccessor) as IECStructValue;
                            if (sourceStruct != null)
                            {
                                toStructArray.Add(sourceStruct.ClassDefinition);
                            }
                        }
                    }

                    CopyPropertyValue(fromInstance, sourceArrayAccessor, toInstance, destArrayAccessor, copyOptions, doPropertyTypeChecksBeforeCopy);
                }
            }
            else if (fromVal.IsStruct)
            {
                IECStructValue fromStruct = (IECStructValue)fromVal;
                IECStructValue toStruct = (IECStructValue)toInstance[toAccessor];

                if (doPropertyTypeChecksBeforeCopy && !fromStruct.ClassDefinition.Is(toStruct.ClassDefinition))
                    throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert(fromStruct.ClassDefinition.Name, toStruct.ClassDefinition.Name));

                foreach (IECPropertyValue memberVal in fromStruct)
                {
                    // The destination member path is rebuilt from the destination accessor, while
                    // the source path uses the member's own access string, so both sides can live
                    // under different parent names, for example "A.X" copied to "B.X".
                    String toNestedMemberName = toAccessor + "." + memberVal.Property.Name;
                    String fromNestedMemberName = memberVal.AccessString;

                    CopyPropertyValue(fromInstance, fromNestedMemberName, toInstance, toNestedMemberName, copyOptions, doPropertyTypeChecksBeforeCopy);
                }
            }
        }

        /// <summary>
        ///   Adds a property value to an instance that already exists on another instance.
        /// </summary>
        /// <param name="accessor">The access Sttring of the property value</param>
        /// <param name="propertyValue">The property value to add.</param>
        /// <param name="toInstance">The instance to add the property to</param>
        /// <param name="fromInstance">The instance that the value came from </param>
        public static void AddPropertyValue(string accessor, IECPropertyValue propertyValue, IECInstance toInstance, IECInstance fromInstance)
        {
            if (accessor == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("accessor"));
            if (propertyValue == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("propertyValue"));
            if (toInstance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("toInstance"));
            if (fromInstance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("fromInstance"));

            if (propertyValue.IsPrimitive)
            {
                // A null source value nulls the destination instead of assigning a null native
                // value.
                if (!propertyValue.IsNull)
                    toInstance[accessor].NativeValue = propertyValue.NativeValue;
                else
                    toInstance[accessor].SetToNull();
            }
            else if (propertyValue.IsArray)
            {
                IECArrayValue arrayValue = (IECArrayValue)propertyValue;
                for (int i = 0; i < arrayValue.Count; i++)
                {
                    string arrayAccessor = accessor + "[" + i + "]";
                    // Array elements are looked up on fromInstance by rebuilt accessor, so the
                    // property value passed in must belong to fromInstance at that accessor.
                    IECPropertyValue arrayPropVal = fromInstance.GetPropertyValue(arrayAccessor);
                    if (arrayPropVal != null)
                        AddPropertyValue(arrayAccessor, arrayPropVal, toInstance, fromInstance);
                }
            }
            else if (propertyValue.IsStruct)
            {
                IECStructValue structVal = (IECStructValue)propertyValue;
                foreach (IECPropertyValue memberVal in structVal)
                    AddPropertyValue(memberVal.AccessString, memberVal, toInstance, fromInstance);
            }
        }

        /// <summary>
        /// Copies the passed in instance using serialization
        /// </summary>
        /// <param name="originalInstance">Instance to be copied</param>
        /// <param name="extendedParameters">The extended parameters to pass to the serialization.</param>
        internal static IECInstance CopyInstanceUsingSerialization(IECInstance originalInstance, IExtendedParameters extendedParameters)
        {
            IECInstance retVal = null;
            // A null original gives a null result instead of an exception.
            if (originalInstance != null)
            {
                // The instance is written to an in-memory stream and read back to produce a copy
                // independent of the original.
                using (Stream stream = new MemoryStream())
                {
                    XmlTextWriter xmlWriter = null;
                    XmlTextReader xmlReader = null;
                    try
                    {
                        xmlWriter = new XmlTextWriter(stream, Encoding.Unicode);
                        DynamicXmlSerializer.Serialize(xmlWriter, extendedParameters, originalInstance);
                        // The writer is flushed and the stream rewound to the start so the reader
                        // sees the complete document.
                        xmlWriter.Flush();
                        stream.Seek(0, SeekOrigin.Begin);
                        xmlReader = new XmlTextReader(stream);
                        // DTD processing is prohibited on the read-back stream.
                        xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                        retVal = DynamicXmlSerializer.Deserialize(xmlReader, extendedParameters) as IECInstance;
                    }
                    finally
                    {
                        if (xmlWriter != null)
                            xmlWriter.Close();
                        if (xmlReader != null)
                            xmlReader.Close();
                    }
                }
            }
            return retVal;
        }
    }


    /// <summary>
    /// A set of options for copying property values
    /// </summary>
    public class PropertyValueCopyOptions
    {
        CopyMethod m_commonGeometry;

        CopyMethod m_nonCommonGeometryInstalledTypes;

        /// <summary>
        /// The constructor is private so options are created only through the Default,
        /// ByDuplication and BySerialization properties.
        /// </summary>
        private PropertyValueCopyOptions()
        {
        }
        /// <summary>
        /// The method to use when copying geometry types that are not specific to a cooresponding DGN type.
        /// </summary>
        public CopyMethod CommonGeometry
        { get { return m_commonGeometry; } set { m_commonGeometry = value; } }

        /// <summary>
        /// The method to use when copying types that are not a part of the standard EC specification.  
        /// </summary>
        /// <remarks>Types that are not specified by the EC specification are DGN specific types, Units.QuantityString, and user defined types.</remarks>
        public CopyMethod NonCommonGeometryInstalledTypes
        { get { return m_nonCommonGeometryInstalledTypes; } set { m_nonCommonGeometryInstalledTypes = value; } }


        /// <summary>
        /// Gets the default options, which is CopyMethod.Assignment for all CopyMethods.
        /// </summary>
        public static PropertyValueCopyOptions Default
        {
            get
            {
                // Each access returns a new object, so changing the returned options never affects
                // later callers.
                return new PropertyValueCopyOptions
                {
                    CommonGeometry = CopyMethod.ByAssignment,
                    NonCommonGeometryInstalledTypes = CopyMethod.ByAssignment,
                };
            }
        }

        /// <summary>
        /// Gets an options object that defaults all CopyMethod instances to CopyMethod.Duplication
        /// </summary>
        public static PropertyValueCopyOptions ByDuplication
        {
            get
            {
                return new PropertyValueCopyOptions
                {
                    CommonGeometry = CopyMethod.ByDuplication,
                    NonCommonGeometryInstalledTypes = CopyMethod.ByDuplication,
                };
            }
        }

        /// <summary>
        /// Gets an options object that defaults all CopyMethod instances to CopyMethod.Serialization
        /// </summary>
        public static PropertyValueCopyOptions BySerialization
        {
            get
            {
                return new PropertyValueCopyOptions
                {
                    CommonGeometry = CopyMethod.BySerialization,
                    NonCommonGeometryInstalledTypes = CopyMethod.BySerialization,
                };
            }
        }
    }
}
