/*
 * Wraps one EC instance as a C# dynamic object and converts values both ways between plain .NET
 * objects and EC property values. On the write path, Create resolves an EC class for the object,
 * fills a fresh instance through HandleFields and HandleAttributes, converts units, then sends
 * each value through HandlePropertyValue, which dispatches to the primitive, array, struct or
 * geometry handlers using dotted and indexed access names such as "Frame.Width" or "Points[2]".
 * The element overload of Create also records each relationship target in the IModel's instance
 * cache. On the read path, TryGetMember and Cast go through GetObject, which recurses over members
 * and relationships and narrows stored values back to their CLR types with GetOriginalDataType.
 * Update and Remove act only while the IModel is open and not read-only, and the related-object
 * map is built lazily until RefreshRelatedObjects clears it.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects.Units;
using Bentley.ECObjects;
using Bentley.ECObjects.XML;
using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using Unit = Bentley.Units.Core.Unit;
using System.Collections;
using Bentley.IModel.Core.MetaData;
using Bentley.EC.Persistence.Query;
using Bentley.IModel.Core.CustomAttribute;
using System.Diagnostics;


namespace Bentley.IModel.Core.BusinessData
{
    /// <summary>
    /// The IModel representation of a dynamic
    /// 
    /// In IModel, the Dynamics class simplify the dynamic typed object representation of a
    /// IModel extended-element and its associated EC instance.
    /// </summary>
    public class Dynamics : DynamicObject
    {
        /// <summary>
        /// The underlying EC instance
        /// </summary>
        private IECInstance m_ecInstance;
        /// <summary>
        /// Related Objects for the current instance
        /// </summary>
        private Dictionary<string, RelatedObjects> m_relatedObjects;

        /// <summary>
        /// Returns the IModel this instance is part of
        /// </summary>
        public IModel IModel { get; private set; }

        /// <summary>
        /// Writes one primitive into the value at accessName, widening types stored in another CLR
        /// form: Int16 and UInt16 become int, UInt32 becomes long, Decimal and Single become
        /// double, and Char, Byte and SByte become their text. GetOriginalDataType reverses exactly
        /// these mappings on read, so a change to either switch needs the matching change in the
        /// other.
        /// </summary>
        private static void HandlePrimitiveValue(string accessName, IECInstance standalone1, object o)
        {
            

            try
            {
                
                // The switch keys on the full type name string, for example "System.Int16", not on
                // the Type object.
                String dataType = Convert.ToString(o.GetType());
                #region switch(datatypes)
                switch (dataType)
                {
                    case "System.Int16":
                        standalone1[accessName].NativeValue = Convert.ToInt32(o);
                        break;
                    case "System.UInt16":
                        standalone1[accessName].NativeValue = Convert.ToInt32(o);
                        break;
                    // UInt32 is widened to long rather than int because values above
                    // Int32.MaxValue, such as 4000000000, would not fit in an int.
                    case "System.UInt32":
                        standalone1[accessName].NativeValue = Convert.ToInt64(o);
                        break;
                    case "System.Decimal":
                        Decimal decimalValue = System.Convert.ToDecimal(o);
                        double convertedValue = Convert.ToDouble(o);
                        int Length = decimalValue.ToString().Length;
                        int ConvertedLength = convertedValue.ToString().Length;
                        // Loss of precision is judged by comparing the lengths of the decimal and
                        // double string forms; a decimal with 28 significant digits prints longer
                        // than its nearest double, so a trace warning is written.
                        if (Length != ConvertedLength)
                        {
                            Trace.Indent();
                            Trace.WriteLine(string.Format("Warning: Loss of precision will occur for {0} as follows:\n\tfrom {1}\n\tto {2}", accessName, decimalValue.ToString(), convertedValue.ToString()));
                            Trace.Unindent();
                        }
                        // The value is still stored as a double after the warning; the warning
                        // never stops the write.
                        standalone1[accessName].NativeValue = Convert.ToDouble(o);
                        break;
                    case "System.Single":
                        standalone1[accessName].NativeValue = Convert.ToDouble(o);
                        break;
                    // Char, Byte and SByte are stored as text, so byte 7 becomes "7" and char 'A'
                    // becomes "A"; on read they are parsed back from that string.
                    case "System.Char":
                    case "System.Byte":
                    case "System.SByte":
                        standalone1[accessName].NativeValue = o.ToString();
                        break;
                    // Every other type goes in unchanged, including the enum names that
                    // HandlePropertyValue passes in as strings.
                    default:
                        standalone1[accessName].NativeValue = o;
                        break;
                }
                #endregion
            }
            catch 
            {
                // Any failure in the conversion or the assignment is reported as a type mismatch
                // between the source CLR type and the EC value's type, and the original exception
                // is dropped.
                throw new DataTypeMismatchException(Convert.ToString(o.GetType()), standalone1[accessName].GetType().ToString());
            }
        }

        /// <summary>
        /// Accepts a CLR array, a DynamicArrayProperty (unwrapped through GetPropertyValue) or an
        /// ECArrayValue. The EC forms are first copied into a CLR array, and then each element of a
        /// one-dimensional array is written recursively under an indexed access name.
        /// </summary>
        private static void HandleArrayValue(string accessName, IECInstance standalone1, object o)
        {
            String tempAccessName = accessName;
            Type type = o.GetType();
            int tempIndex = 0;
            Array tempArray;
            // Types are matched by simple Name only, so any type with one of these two names takes
            // this branch whatever its namespace.
            if (type.Name == "DynamicArrayProperty" || type.Name == "ECArrayValue")
            {
                IECPropertyValue temp;
                if (type.Name == "DynamicArrayProperty")
                {
                    temp = ((DynamicArrayProperty)o).GetPropertyValue();
                }
                else
                {
                    temp = (IECPropertyValue)o;
                }
                if (temp != null)
                {
                    // The element type of the copy is taken from the first contained value's
                    // native type, so an empty EC array makes First() throw
                    // InvalidOperationException.
                    tempArray = Array.CreateInstance(temp.ContainedValues.First().NativeValue.GetType(), temp.ContainedValues.Count());
                    for (int i = 0; i < temp.ContainedValues.Count(); i++)
                        tempArray.SetValue((temp.ContainedValues.ElementAt(i).NativeValue), i);
                }
                else
                {
                    tempArray = null;
                }
            }
            else
            {
                tempArray = (Array)o;
            }
            // Only single-rank arrays are supported; an int[,] source ends in the
            // NotImplementedException below.
            if (tempArray.Rank == 1)
            {
                foreach (object objTemp in tempArray)
                {
                    // For accessName "Points", the elements are written to "Points[0]",
                    // "Points[1]" and so on.
                    tempAccessName = tempAccessName + "[" + tempIndex.ToString().Trim() + "]";
                    object temp_t = objTemp;
                    HandlePropertyValue(tempAccessName, standalone1, temp_t);
                    ++tempIndex;
                    // Restoring the base name after each element keeps the indexes from piling up
                    // into "Points[0][1]".
                    tempAccessName = accessName;

                }
            }
            else
            {
                throw new NotImplementedException("Handling multi-dimensional arrays is not implemented at this time.");
            }
        }

        /// <summary>
        /// Writes a struct-like value member by member under "parent.child" names. A
        /// DynamicStructProperty and an ECStructValue supply their member values directly. Any
        /// other object is walked by reflection over its public fields and then its public
        /// properties. Each member value is written through HandlePropertyValue, so nested structs
        /// and arrays recurse to any depth.
        /// </summary>
        private static void HandleStructValue(string accessName, IECInstance standalone1, object o)
        {
            String tempAccessName = accessName;
            // NOTE: could be a non-validated, standalone property value
            Type type = o.GetType();
            if (type.Name == "DynamicStructProperty")
            {
                
                DynamicStructProperty dynamicStructProperty = (DynamicStructProperty) o;
                IECPropertyValue temp = dynamicStructProperty.GetPropertyValue();
                int index = 0;
                // Member names are paired with contained values by position, so this relies on
                // GetDynamicMemberNames returning names in the same order as ContainedValues.
                foreach (String propertyName in dynamicStructProperty.GetDynamicMemberNames())
                {
                    tempAccessName = tempAccessName + "." + propertyName;
                    // A primitive member passes its native value, while a nested struct or array
                    // passes its ContainedValues, and HandlePropertyValue routes that collection
                    // by its runtime type.
                    if (temp.ContainedValues.ElementAt(index).IsPrimitive)
                    {
                        HandlePropertyValue(tempAccessName, standalone1, temp.ContainedValues.ElementAt(index).NativeValue);
                    }
                    else
                    {
                        HandlePropertyValue(tempAccessName, standalone1, temp.ContainedValues.ElementAt(index).ContainedValues);
                    }
                    ++index;
                    tempAccessName = accessName;
                }
            }
            else if (type.Name == "ECStructValue")
            {
                ECStructValue value = (ECStructValue)o;
                for (int i = 0; i < value.ContainedValues.Count(); i++)
                {
                    // Here each contained value supplies its own property name, so no positional
                    // pairing is needed.
                    tempAccessName = tempAccessName + "." + value.ContainedValues.ElementAt(i).Property.Name;
                    if(value.ContainedValues.ElementAt(i).IsPrimitive)
                    {
                        HandlePropertyValue(tempAccessName, standalone1, value.ContainedValues.ElementAt(i).NativeValue);
                    }
                    else
                    {
                        HandlePropertyValue(tempAccessName, standalone1, value.ContainedValues.ElementAt(i).ContainedValues);
                    }
                    tempAccessName = accessName;
                }
            }
            else
            {
                // This is the plain .NET object case: public fields first, then public properties,
                // each named by its IModelPropertyAttribute Name when present, otherwise by its
                // own member name.
                FieldInfo[] fieldInfoAry = (o.GetType()).GetFields();
                for (int i = 0; i < fieldInfoAry.Length; i++)
                {
                    object[] attAry = fieldInfoAry[i].GetCustomAttributes(typeof(IModelPropertyAttribute), true);
                    object[] assocAry = fieldInfoAry[i].GetCustomAttributes(typeof(IModelRelationAttribute), true);
                    // Members marked with IModelRelationAttribute are left out because
                    // relationships are not struct members; on the element path
                    // HandleRelationships records them separately.
                    if (assocAry.Length == 0)
                    {
                        if (attAry.Length != 0)
                        {
                            // For example, a field City carrying the property attribute Name
                            // "Town" inside "Address" is written to "Address.Town".
                            tempAccessName = tempAccessName + "." + ((IModelPropertyAttribute)attAry[0]).Name;
                        }
                        else
                        {
                            tempAccessName = tempAccessName + "." + fieldInfoAry[i].Name;
                        }
                        object temp_t = fieldInfoAry[i].GetValue(o);
                        HandlePropertyValue(tempAccessName, standalone1, temp_t);
                        tempAccessName = accessName;
                    }
                }
                // Properties are handled with the same rules as the fields above; if a field and a
                // property map to the same name, the property's value is written last and wins.
                PropertyInfo[] propInfoAry = (o.GetType()).GetProperties();
                for (int i = 0; i < propInfoAry.Length; i++)
                {
                    object[] attAry = propInfoAry[i].GetCustomAttributes(typeof(IModelPropertyAttribute), true);
                    object[] assocAry = propInfoAry[i].GetCustomAttributes(typeof(IModelRelationAttribute), true);
                    if (assocAry.Length == 0)
                    {
                        if (attAry.Length != 0)
                        {
                            tempAccessName = tempAccessName + "." + ((IModelPropertyAttribute)attAry[0]).Name;
                        }
                        else
                        {
                            tempAccessName = tempAccessName + "." + propInfoAry[i].Name;
                        }
                        object temp_t = propInfoAry[i].GetValue(o, null);
                        HandlePropertyValue(tempAccessName, standalone1, temp_t);
                        tempAccessName = accessName;
                    }
                }
            }
        }


        /// <summary>
        /// Central write dispatcher used by every handler and by SetProperty. A null value is
        /// skipped silently, leaving the EC value untouched. The array test comes first, then
        /// primitive, enum and geometry, and any other type falls through to the struct handler, so
        /// a new value category must be tested before the struct fallback.
        /// </summary>
        private static void HandlePropertyValue(string accessName, IECInstance standalone1, object o)
        {
            if (o != null)
            {
                Type type = o.GetType();
                if (type.IsArray || type.Name == "DynamicArrayProperty" || type.Name == "ECArrayValue")
                {
                    // An array source is only accepted when the target EC value is itself an
                    // array; otherwise a DataTypeMismatchException names both types.
                    if (standalone1[accessName].IsArray)
                    {
                        HandleArrayValue(accessName, standalone1, o);
                    }
                    else
                    {
                        throw new DataTypeMismatchException(type.Name, standalone1[accessName].GetType().Name);
                    }
                }
                else if (MetaData.Class.IsPrimitive(type))
                {
                    HandlePrimitiveValue(accessName, standalone1, o);
                }
                else if (type.IsEnum)
                {
                    // Enums are stored by name, so Color.Red becomes "Red"; GetOriginalDataType
                    // turns the name back into the enum with Enum.Parse.
                    HandlePrimitiveValue(accessName, standalone1, o.ToString());
                }
                else if (MetaData.Class.IsSerializableGeometry(type))
                {
                    HandleBentleyGeometry(accessName, standalone1, o);
                }
                else
                {
                    HandleStructValue(accessName, standalone1, o);
                }
            }
        }

         /// <summary>
         /// Geometry objects are assigned as the native value directly, with no conversion, and
         /// only when the instance returns a value for that access name; otherwise the call does
         /// nothing.
         /// </summary>
         private static void HandleBentleyGeometry(string pr, IECInstance standalone1, object o)
        {
            if (standalone1[pr] != null)
            {
                standalone1[pr].NativeValue = o;
            }
        }

        /// <summary>
        /// After an instance is created on an element from a plain object, each relationship
        /// declared on the object's type is resolved in the schema named by its
        /// IModelClassAttribute. For each related target it finds the key with GetKeyValue and
        /// records the (new instance, relationship) pair under that key with SetCache. A BaseClass
        /// target that has an instance and is not yet cached for that relationship is also added as
        /// a target instance.
        /// </summary>
        private static void HandleRelationships(IModelElement ele, IDgnECInstance instance, object o)
        {
            IModel IModel = ele.IModel;
            DgnECManager ecManager = DgnECManager.Manager;
            Dictionary<string, IECRelationshipClass> relationships = new Dictionary<string, IECRelationshipClass>();
            Dictionary<string, IECClass> relatedClasses = new Dictionary<string, IECClass>();
            // The object's type must carry IModelClassAttribute, since its Schema names the loaded
            // schema to search.
            IModelClassAttribute attr = o.GetType().GetIModelClassAttribute();
            o.GetType().GetRelationships(IModel.LoadedSchemas[attr.Schema], o.GetType(), IModel, out relationships, out relatedClasses);
            
            foreach (string propertyName in relationships.Keys)
            {
                IECRelationshipClass relationship = relationships[propertyName];

                object instances = MetaData.Class.GetRelatedTargetInstances(o, propertyName);

                // A related member may hold one target or an IList of targets; both branches apply
                // the same key, cache and target steps.
                if (instances is IList == false)
                {
                    if (instances != null)
                    {
                        object key = GetKeyValue(instances);
                        if (key != null)
                        {
                            // The pair is recorded before the ContainsInstance check, so the
                            // source is linked to the key even when the target instance is already
                            // in the cache.
                            SetCache(key, instance, relationship, IModel.Cache);
                            if (instances is BaseClass)
                            {
                                if (!ele.IModel.Cache.ContainsInstance(relationship, key) && ((BaseClass)instances).Instance != null)
                                {
                                    ele.IModel.Cache.AddTargetInstance(key, ((BaseClass)instances).Instance);
                                }
                            }
                        }
                    }
                }
                else
                {
                    IList temp = (IList)instances;
                    for (int i = 0; i < temp.Count; i++)
                    {
                        object key = GetKeyValue(temp[i]);
                        if (key != null)
                        {
                            SetCache(key, instance, relationship, IModel.Cache);
                            if (temp[i] is BaseClass)
                            {
                                if (!ele.IModel.Cache.ContainsInstance(relationship, key) && ((BaseClass)temp[i]).Instance != null)
                                {
                                    ele.IModel.Cache.AddTargetInstance(key, ((BaseClass)temp[i]).Instance);
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Does the same cache bookkeeping when the source is an EC instance. Only relationship
        /// instances whose Source is that very object are taken, compared by reference, and the key
        /// is the target's InstanceId. The pair recorded uses the newly created instance, not
        /// sourceInstance.
        /// </summary>
        private static void HandleRelationshipsForEcInstance(IModelElement ele, IDgnECInstance instance, IECInstance sourceInstance)
        {
            IModel IModel = ele.IModel;
            IEnumerable<IECRelationshipInstance> relationships = sourceInstance.GetRelationshipInstances().Where(rel => sourceInstance == rel.Source);
            foreach (IECRelationshipInstance relationship in relationships)
            {
                IECRelationshipClass relationshipClass = relationship.ClassDefinition as IECRelationshipClass;
                object key = GetKeyValue(relationship.Target);
                if (key != null)
                {
                    SetCache(key, instance, relationshipClass, IModel.Cache);
                    IDgnECInstance targetInstance = relationship.Target as IDgnECInstance;
                    // Only targets that are DgnEC instances can be added to the cache as target
                    // instances; other targets get the relationship pair only.
                    if (targetInstance != null && !ele.IModel.Cache.ContainsInstance(relationshipClass, key))
                    {
                        ele.IModel.Cache.AddTargetInstance(key, targetInstance);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps a list of (source instance, relationship class) pairs per target key and appends
        /// to it; pairs are never deduplicated, so recording the same link twice stores two
        /// entries.
        /// </summary>
        private static void SetCache(object key, IDgnECInstance instance, IECRelationshipClass relationclass, InstanceCache cache)
        {
            if (cache.Relationships.ContainsKey(key))
            {
                cache.Relationships[key].Add(new SourceRelationshipInstancePair(instance, relationclass));  
            }
            else
            {
                List<SourceRelationshipInstancePair> sources = new List<SourceRelationshipInstancePair>();
                sources.Add(new SourceRelationshipInstancePair(instance,relationclass));
                cache.Relationships[key] = sources;
            }
        }

        /// <summary>
        /// An EC instance is keyed by its InstanceId. Any other object is keyed by its public
        /// members marked IModelKeyAttribute, and fields are searched only when no property gave a
        /// non-null key. The object must not be null; the callers here check for that before
        /// calling.
        /// </summary>
        internal static object GetKeyValue(object o)
        {
            if (o is IECInstance)
            {
                return (o as IECInstance).InstanceId;
            }
            else
            {
                PropertyInfo[] propertyInfo = o.GetType().GetProperties();
                object key = null;
                foreach (PropertyInfo property in propertyInfo)
                {
                    object[] ary = property.GetCustomAttributes(typeof(IModelKeyAttribute), true);
                    if (ary.Length != 0)
                    {
                        // With several key properties the last one found overwrites the earlier
                        // ones, so a single key member per type is assumed.
                        key = property.GetValue(o, null);
                    }
                }
                // A key property whose current value is null also falls through to the field
                // search.
                if (key == null)
                {
                    FieldInfo[] fieldInfo = o.GetType().GetFields();
                    foreach (FieldInfo field in fieldInfo)
                    {
                        object[] ary = field.GetCustomAttributes(typeof(IModelKeyAttribute), true);
                        if (ary.Length != 0)
                        {
                            key = field.GetValue(o);
                        }
                    }
                }
                return key;
            }
        }

        /// <summary>
        /// Handle Creation of an instance from a POCO object that has fields as the source for instance property values
        /// </summary>
        /// <param name="o">The POCO object to use to set up the instance property values</param>
        /// <param name="standalone">The new instance</param>
        internal static void HandleFields(object o, IECInstance standalone)
        {
            // Fields whose type name contains "Bentley.IModel.Core" anywhere are skipped, as are
            // fields marked IModelIgnoreAttribute or IModelRelationAttribute. Each remaining field
            // is unit-converted and then written under its attribute name or field name.
            String pr = "";
            FieldInfo[] fieldInfo = o.GetType().GetFields();

            for (int i = 0; i < fieldInfo.Length; i++)
            {
                // IndexOf below zero means the substring is absent anywhere in the full name, not
                // just at its start.
                if (fieldInfo[i].FieldType.FullName.IndexOf("Bentley.IModel.Core") < 0)
                {
                    object[] attAry = fieldInfo[i].GetCustomAttributes(typeof(IModelPropertyAttribute), true);
                    object[] assocAry = fieldInfo[i].GetCustomAttributes(typeof(IModelRelationAttribute), true);
                    object[] unitsAry = fieldInfo[i].GetCustomAttributes(typeof(IModelUnitAttribute), true);
                    object[] ignoreAry = fieldInfo[i].GetCustomAttributes(typeof(IModelIgnoreAttribute), true);
                    if (ignoreAry.Length == 0)
                    {
                        IModelUnitAttribute attribute = null;
                        if (unitsAry.Length != 0)
                        {
                            attribute = (IModelUnitAttribute)unitsAry[0];
                        }
                        if (assocAry.Length == 0)
                        {
                            if (attAry.Length != 0)
                            {
                                pr = ((IModelPropertyAttribute)attAry[0]).Name;
                            }
                            else
                            {
                                pr = fieldInfo[i].Name;
                            }
                            object tempObject = fieldInfo[i].GetValue(o);

                            // Unit conversion is applied only when the instance has a value for
                            // this name, because the schema unit is read from that value.
                            if (standalone.FindPropertyValue(pr, true, true, true) != null)
                            {
                                Unit schemaUnit = ECSchemaUnitsManager.GetPropertyValueUnit(standalone[pr]);
                                tempObject = HandleUnitConversion(tempObject, attribute, schemaUnit, pr);
                            }

                            // The write happens even when the lookup above found nothing; only the
                            // unit conversion depends on it.
                            HandlePropertyValue(pr, standalone, tempObject);
                        }
                    }
                }
            }           
        }

        /// <summary>
        /// Handle Creation of an instance from a POCO object that has properties as the source for instance property values
        /// </summary>
        /// <param name="o">The POCO object to use to set up the instance property values</param>
        /// <param name="standalone">The new instance</param>
        internal static void HandleAttributes(object o, IECInstance standalone)
        {
            // Public properties pass the filter when their type name does not start with
            // "Bentley." or contains "Bentley.GeometryNET", so System.String and the geometry
            // types pass, while other Bentley types are skipped. Create calls this after
            // HandleFields, so a property mapped to the same EC name as a field overwrites the
            // field's value.
            Unit schemaUnit = null;
            
            PropertyInfo[] propInfo = o.GetType().GetProperties();
            for (int i = 0; i < propInfo.Length; i++)
            {
                // Examples: "System.Double" passes, a type under "Bentley.GeometryNET" passes
                // through the second test, and any other name starting with "Bentley." is skipped.
                if (propInfo[i].PropertyType.FullName.IndexOf("Bentley.") != 0 || (propInfo[i].PropertyType.FullName.Contains("Bentley.GeometryNET")))
                {
                    object[] assocAry = propInfo[i].GetCustomAttributes(typeof(IModelRelationAttribute), true);
                    object[] attAry = propInfo[i].GetCustomAttributes(typeof(IModelPropertyAttribute), true);
                    object[] keyAry = propInfo[i].GetCustomAttributes(typeof(IModelKeyAttribute), true);
                    object[] unitsAry = propInfo[i].GetCustomAttributes(typeof(IModelUnitAttribute), true);
                    object[] ignoreAry = propInfo[i].GetCustomAttributes(typeof(IModelIgnoreAttribute), true);
                    if (ignoreAry.Length == 0)
                    {
                        IModelUnitAttribute attribute = null;
                        if (unitsAry.Length != 0)
                        {
                            attribute = (IModelUnitAttribute)unitsAry[0];
                        }
                        if (assocAry.Length == 0)
                        {
                            // An IModelPropertyAttribute renames the target EC property; without
                            // one the CLR property name is used as is.
                            if (attAry.Length != 0)
                            {
                                String pr = ((IModelPropertyAttribute)attAry[0]).Name;
                                object _t = propInfo[i].GetValue(o, null);
                                if (standalone.FindPropertyValue(pr, true, true, true) != null)
                                {
                                    schemaUnit = ECSchemaUnitsManager.GetPropertyValueUnit(standalone[pr]);
                                    _t = HandleUnitConversion(_t, attribute, schemaUnit, pr);
                                }
                                HandlePropertyValue(pr, standalone, _t);
                            }
                            else
                            {
                                object _t = propInfo[i].GetValue(o, null);
                                if (standalone.FindPropertyValue(propInfo[i].Name, true, true, true) != null)
                                {
                                    schemaUnit = ECSchemaUnitsManager.GetPropertyValueUnit(standalone[propInfo[i].Name]);
                                    _t = HandleUnitConversion(_t, attribute, schemaUnit, propInfo[i].Name);
                                }
                                HandlePropertyValue(propInfo[i].Name, standalone, _t);
                            }
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Converts a value from its in-memory unit to the stored unit before writing. Arrays are
        /// converted element by element under "name[i]" names, and primitives go through
        /// ConvertValueBasedOnUnits. Enums and geometry are returned untouched. Other objects have
        /// their public fields and then their properties converted in place, and the same object is
        /// returned. A member's own IModelUnitAttribute overrides the one passed in from its
        /// parent, while schemaUnit stays the top-level property's unit at every depth.
        /// </summary>
        private static object HandleUnitConversion(object temp_T, IModelUnitAttribute units, Unit schemaUnit, string accessName)
        {
            object temp = temp_T;
            
            if (temp != null)
            {
                Type tempType = temp.GetType();

                if (tempType.IsArray)
                {
                    String subAccessName = accessName;
                    int tempIndex = 0;
                    Array tempArray = (Array)temp;
                    // The converted array is always an object[] whatever the source element type;
                    // HandleArrayValue still accepts it because it is a CLR array.
                    object[] tempObject = new object[tempArray.Length];
                    foreach (object objTemp in tempArray)
                    {
                        subAccessName = subAccessName + "[" + tempIndex.ToString().Trim() + "]";
                        object temp_t = objTemp;
                        temp_t = HandleUnitConversion(temp_t, units, schemaUnit, subAccessName);
                        tempObject.SetValue(temp_t, tempIndex);
                        ++tempIndex;
                        subAccessName = accessName;
                    }
                    temp = tempObject;
                    return temp;
                }
                if (MetaData.Class.IsPrimitive(tempType))
                {
                    temp = ConvertValueBasedOnUnits(temp, tempType, accessName, units, schemaUnit);
                }
                else if (tempType.IsEnum)
                {
                    return temp;
                }
                else
                {
                    if (MetaData.Class.IsSerializableGeometry(tempType))
                    {
                        return temp;
                    }
                    else
                    {
                        String pr = accessName;
                        // Changes land on the caller's object itself; for a boxed struct they land
                        // on the box, which is what gets returned.
                        FieldInfo[] fieldInfoAry = temp.GetType().GetFields();
                        for (int i = 0; i < fieldInfoAry.Length; i++)
                        {
                            object[] attAry = fieldInfoAry[i].GetCustomAttributes(typeof(IModelPropertyAttribute), true);
                            object[] assocAry = fieldInfoAry[i].GetCustomAttributes(typeof(IModelRelationAttribute), true);
                            object[] unitsAry = fieldInfoAry[i].GetCustomAttributes(typeof(IModelUnitAttribute), true);
                            IModelUnitAttribute attr = null;
                            if (unitsAry.Length != 0)
                            {
                                attr = unitsAry[0] as IModelUnitAttribute;
                            }
                            // Members without their own unit attribute inherit the parent's, so
                            // one attribute on a struct applies to all its numeric members.
                            if (attr == null)
                            {
                                attr = units;
                            }
                            if (assocAry.Length == 0)
                            {
                            if (attAry.Length != 0)
                                {
                                    pr = pr + "." + ((IModelPropertyAttribute)attAry[0]).Name;
                                }
                                else
                                {
                                    pr = pr + "." + fieldInfoAry[i].Name;
                                }
                                object tempObject = fieldInfoAry[i].GetValue(temp);
                                if (tempObject != null)
                                {
                                    Type originalTempType = tempObject.GetType();
                                    tempObject = ConvertValueBasedOnUnits(tempObject, originalTempType, pr, attr, schemaUnit);
                                    // A field is written back only when the converted result is
                                    // primitive; nested objects were already changed in place by
                                    // the recursive call.
                                    if (MetaData.Class.IsPrimitive(tempObject.GetType()))
                                    {
                                        fieldInfoAry[i].SetValue(temp, tempObject);
                                    }
                                }
                                pr = accessName;
                            }
                        }
                        PropertyInfo[] proprtyInfoAry = temp.GetType().GetProperties();

                        foreach (PropertyInfo propInfo in proprtyInfoAry)
                        {
                            // Properties use the same Bentley type-name filter as
                            // HandleAttributes.
                            if (propInfo.PropertyType.FullName.IndexOf("Bentley.") != 0 || (propInfo.PropertyType.FullName.Contains("Bentley.GeometryNET")))
                            {
                                object[] attAry = propInfo.GetCustomAttributes(typeof(IModelPropertyAttribute), true);
                                object[] assocAry = propInfo.GetCustomAttributes(typeof(IModelRelationAttribute), true);
                                object[] unitsAry = propInfo.GetCustomAttributes(typeof(IModelUnitAttribute), true);
                                IModelUnitAttribute attr = null;
                                if (unitsAry.Length != 0)
                                {
                                    attr = unitsAry[0] as IModelUnitAttribute;
                                }
                                if (attr == null)
                                {
                                    attr = units;
                                }
                                if (assocAry.Length == 0)
                                {
                                    if (attAry.Length != 0)
                                    {
                                        pr = pr + "." + ((IModelPropertyAttribute)attAry[0]).Name;
                                    }
                                    else
                                    {
                                        pr = pr + "." + propInfo.Name;
                                    }
                                    object tempObject = propInfo.GetValue(temp, null);
                                    if (tempObject != null)
                                    {
                                        Type originalTempType = tempObject.GetType();
                                        tempObject = ConvertValueBasedOnUnits(tempObject, originalTempType, pr, attr, schemaUnit);
                                        // Read-only properties keep their old value; for nested
                                        // objects, the changes made in place by the recursive call
                                        // still apply.
                                        if (propInfo.SetMethod != null)
                                        {
                                            propInfo.SetValue(temp, tempObject, null);
                                        }
                                    }
                                    pr = accessName;
                                }
                            }
                        }
                        return temp;
                    }
                }
            }
            return temp;
        }

        /// <summary>
        /// A numeric value is converted only when a unit attribute is present and its persistent
        /// and memory units can convert between each other. The target unit is the schema unit when
        /// there is one and it differs from the attribute's persistent unit; otherwise it is the
        /// attribute's persistent unit. For example, an attribute declaring Metre against a schema
        /// property in Foot converts to Foot. Non-primitive values recurse into
        /// HandleUnitConversion, and every result is cast back to its original CLR type.
        /// </summary>
        private static object ConvertValueBasedOnUnits(object temp, Type originalTempType, string pr, IModelUnitAttribute newUnits, Unit schemaUnit)
        {
            if (temp != null)
            {
                if (MetaData.Class.IsNumber(temp.GetType()) && newUnits != null && newUnits.PersistentUnit.CanConvertBetween(newUnits.MemoryUnit))
                {
                    // The precision check has to run before the value is turned into a double,
                    // since only the original decimal shows the digits that would be lost.
                    CheckForLossOfPrecision(temp, pr);
                    if (schemaUnit != newUnits.PersistentUnit && schemaUnit != null)
                    {
                        temp = schemaUnit.ConvertFrom(Convert.ToDouble(temp), newUnits.MemoryUnit);
                    }
                    else
                    {
                        temp = newUnits.PersistentUnit.ConvertFrom(Convert.ToDouble(temp), newUnits.MemoryUnit);
                    }
                }
                else if (!MetaData.Class.IsPrimitive(temp.GetType()))
                {
                    temp = HandleUnitConversion(temp, newUnits, schemaUnit, pr);
                }
                // The conversion yields a double, so an int member whose converted value is 2.5
                // comes back as Convert.ToInt32(2.5), which is 2, and a precision warning is
                // traced.
                temp = ConvertToOriginalDataType(originalTempType, temp, pr);
            }
            return temp;
        }

        /// <summary>
        /// Only decimals are checked. The check compares the lengths of the decimal and double
        /// string forms and only writes a trace warning; it never changes the value or throws.
        /// </summary>
        private static void CheckForLossOfPrecision(object tempObject, string accessName)
        {
            if (tempObject.GetType().FullName == "System.Decimal")
            {
                decimal decTemp = Convert.ToDecimal(tempObject);
                double dblTemp = Convert.ToDouble(tempObject);
                int decLength = decTemp.ToString().Length;
                int dblLength = dblTemp.ToString().Length;

                if (decLength != dblLength)
                {
                    Trace.Indent();
                    Trace.WriteLine(string.Format("Warning: Loss of precision will occur for {0} as follows:\n\tfrom {1}\n\tto {2}", 
                        accessName, decTemp.ToString(), dblTemp.ToString()));
                    Trace.Unindent();
                }
            }
        }

        /// <summary>
        /// Narrows a converted value back to the member's CLR type. A value already of that type,
        /// or one that is not a number, is returned unchanged. Numbers are converted to Int16,
        /// Int32, Int64, Decimal or Single. Any other original type, such as UInt32 or Byte, throws
        /// DataTypeMismatchException.
        /// </summary>
        private static object ConvertToOriginalDataType(Type originalType, object currentObject, string accessName)
        {
            if (originalType != currentObject.GetType())
            {
                if (!MetaData.Class.IsNumber(currentObject.GetType()))
                    return currentObject;
                // The double form is the reference for the precision check: 2.5 has length 3 and
                // its Int32 result 2 has length 1, so a warning is traced.
                double temp = Convert.ToDouble(currentObject);
                int originalLength = temp.ToString().Length;
                int currentLength = 0;

                switch (originalType.FullName)
                {
                    case "System.Int16":
                        // Convert throws OverflowException for values that do not fit, for example
                        // 40000.0 into Int16.
                        currentObject = Convert.ToInt16(currentObject);
                        currentLength = currentObject.ToString().Length;
                        break;
                    case "System.Int32":
                        currentObject = Convert.ToInt32(currentObject);
                        currentLength = currentObject.ToString().Length;
                        break;
                    case "System.Int64":
                        currentObject = Convert.ToInt64(currentObject);
                        currentLength = currentObject.ToString().Length;
                        break;
                    case "System.Decimal":
                        currentObject = Convert.ToDecimal(currentObject);
                        currentLength = currentObject.ToString().Length;
                        break;
                    case "System.Single":
                        currentObject = Convert.ToSingle(currentObject);
                        currentLength = currentObject.ToString().Length;
                        break;
                    default:
                        throw new DataTypeMismatchException(originalType.FullName, currentObject.GetType().Name);
                }
                
                if (currentLength != originalLength)
                {
                    Trace.Indent();
                    Trace.WriteLine(string.Format("Warning: Loss of precision will occur for {0} as follows:\n\tfrom {1}\n\tto {2}", accessName, temp.ToString(), currentObject.ToString()));
                    Trace.Unindent();
                }
            }
            return currentObject;
        }

        /// <summary>
        /// Creates a Dynamic on the file of the IModel from an object or from an ECInstance
        /// </summary>
        /// <param name="mm">The IModel that the instance will be created in</param>
        /// <param name="o">The object or ECInstance to create the instance from</param>
        public static Dynamics Create(IModel mm, object o)
        {
            DgnECManager manager = DgnECManager.Manager;
            IDgnECInstance instance = null;
            if (o is IECInstance)
            {
                // The clone, not the caller's instance, is what gets created on the file.
                IECInstance temp = ((o as IECInstance).Clone()) as IECInstance;
                IECClass temp1 = temp.ClassDefinition;
                instance = manager.ObtainInstanceEnabler(mm.DgnConnection.DgnFile, temp1).CreateInstanceOnFile(mm.DgnConnection.DgnFile, temp);
            }
            else
            {
                // For a plain object the EC class comes from the IModel; when no class matches,
                // null is returned and nothing is created.
                IECClass temp1 = mm.GetClass(o);
                if (temp1 == null)
                {
                    return null;
                }
                // The fresh instance is filled with fields first and then properties, so a
                // property wins over a field mapped to the same EC name.
                IECInstance standalone1 = temp1.CreateInstance();
                HandleFields(o, standalone1);
                HandleAttributes(o, standalone1);

                instance = manager.ObtainInstanceEnabler(mm.DgnConnection.DgnFile, temp1).CreateInstanceOnFile(mm.DgnConnection.DgnFile, standalone1);

            }

            // Unlike the element overload, this path records no relationships, does not add the
            // result to an element and does not register its class.
            return new Dynamics(mm, instance);
        }

        /// <summary>
        /// Creates a Dynamic on an element from an object or from an ECInstance
        /// </summary>
        /// <param name="ele">The element that the instance will be created on</param>
        /// <param name="o">The object or ECInstance to create the instance from</param>
        public static Dynamics Create(IModelElement ele, object o)
        {
            // Creates the instance on the element rather than on the file, records its
            // relationships in the IModel cache, adds the new Dynamics to the element's Objects,
            // and registers its class with the IModel.
            DgnECManager manager = DgnECManager.Manager;
            
            IModel IModel = ele.IModel;
            

            IDgnECInstance instance = null;
            if (o is IECInstance)
            {
                IECInstance standalone = (o as IECInstance);
                IECInstance temp = ((o as IECInstance).Clone()) as IECInstance;
                IECClass temp1 = temp.ClassDefinition;
                instance = manager.ObtainInstanceEnabler(IModel.DgnConnection.DgnFile, temp1).CreateInstanceOnElement(ele.Element, temp, false);
                // Relationships are read from the original instance because the clone is not
                // assumed to carry them; the new on-element instance is the one recorded as their
                // source.
                HandleRelationshipsForEcInstance(ele, instance, standalone);
            }
            else
            {
                IECClass temp1 = IModel.GetClass(o);
                if (temp1 == null)
                {
                    return null;
                }
                IECInstance standalone1 = temp1.CreateInstance();
                HandleFields(o, standalone1);
                HandleAttributes(o, standalone1);

                instance = manager.ObtainInstanceEnabler(IModel.DgnConnection.DgnFile, temp1).CreateInstanceOnElement(ele.Element, standalone1, false);
                // Relationships are recorded only after the instance exists on the element,
                // because the cache stores that instance as the source.
                HandleRelationships(ele, instance, o);
                
            }
            Dynamics dynamic = new Dynamics(IModel, instance);
            ele.Objects.Add(dynamic);
            // Class builds a new Class object on each read, so this check depends on how Class
            // compares for equality.
            if (!ele.IModel.Classes.Contains(dynamic.Class))
            {
                ele.IModel.Classes.Add(dynamic.Class);
            }

            return dynamic;
        }

        /// <summary>
        /// Wraps an existing instance without copying it, so later changes made through this
        /// Dynamics apply to the instance that was passed in.
        /// </summary>
        internal Dynamics(IModel imodel, IECInstance ecInstance)
        {
            m_ecInstance = ecInstance;
            this.IModel = imodel;
        }

        /// <summary>
        /// Creates a new instance from the class that is not tied to a file or element; Element,
        /// Update and Remove act on a file only when the wrapped instance is an IDgnECInstance.
        /// </summary>
        public Dynamics(IModel imodel, Class imodelClass)
        {
            this.IModel = imodel;
            m_ecInstance = imodelClass.ECClass.CreateInstance();
        }

        /// <summary>
        /// Returns false without changing anything when the IModel is closed or read-only.
        /// Otherwise it deletes a DgnEC instance, notifies the owning element and returns true,
        /// even when the wrapped instance was not a DgnEC instance and nothing was deleted.
        /// </summary>
        public bool Remove()
        {
            if (!CanModify())
            {
                return false;
            }
            IDgnECInstance dgnInstance = m_ecInstance as IDgnECInstance;
            if (dgnInstance != null)
            {
                dgnInstance.Delete();
            }
            IModelElement element = Element;
            if (element != null)
            {
                element.NotifyChange(this);
            }
            return true;
        }

        /// <summary>
        /// Both conditions must pass: the IModel must be open and must not have been opened with
        /// FileOpenOption.READONLY.
        /// </summary>
        private bool CanModify()
        {
            if (!IModel._isOpen)
            {
                return false;
            }
            if (IModel.m_openOption == FileOpenOption.READONLY)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves changes made through TrySetMember, which only changes the in-memory instance. When
        /// the IModel is not modifiable the call returns silently without writing.
        /// </summary>
        public void Update()
        {
            if (!CanModify())
            {
                return;
            }
            IDgnECInstance dgnInstance = m_ecInstance as IDgnECInstance;
            if (dgnInstance != null)
            {
                dgnInstance.WriteChanges();
            }
            IModelElement element = Element;
            if (element != null)
            {
                element.NotifyChange(this);
            }
        }


        /// <summary>
        /// Member names are matched against the class's properties ignoring case, and the canonical
        /// EC name is then used for the lookup, so obj.width reads "Width". An unknown name returns
        /// false, which makes the dynamic binder throw. A missing value slot returns true with
        /// null, but a primitive whose native value is null returns false.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            bool found = false;
            result = null;
            String name = "";
            foreach (ECProperty ecPropInfo in ECInstance.ClassDefinition)
            {
                if (binder.Name.ToLower() == ecPropInfo.Name.ToLower())
                {
                    name = ecPropInfo.Name;
                    found = true;
                    break;
                }
            }
            if (found)
            {
                IECPropertyValue temp = m_ecInstance.GetPropertyValue(name);
                if (temp == null)
                {
                    return true;
                }
                if (temp != null && temp.IsPrimitive)
                {
                    result = temp.NativeValue;
                }
                else if (temp != null && temp.IsArray)
                {
                    // Array members are copied into a CLR array typed after the first element, so
                    // an empty EC array makes First() throw.
                    Array tempArray = Array.CreateInstance(temp.ContainedValues.First().NativeValue.GetType(), temp.ContainedValues.Count());
                    for (int i = 0; i < temp.ContainedValues.Count(); i++)
                        tempArray.SetValue((temp.ContainedValues.ElementAt(i).NativeValue), i);
                    result = tempArray;
                }
                else
                {
                    // Struct-valued members are built by GetObject using the property value's own
                    // runtime type as the target type.
                    result = GetObject(m_ecInstance, name, temp.GetType().UnderlyingSystemType, null);
                }
            }
            else
            {
                return false;
            }
            return result != null;
        }


        /// <summary>
        /// Writes go through SetProperty, which returns false for a null value or an unknown name
        /// and leaves the instance unchanged in both cases.
        /// </summary>
        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            return SetProperty(binder.Name, value);
        }


        /// <summary>
        /// Member names are listed from the property values the instance holds, not from the class
        /// definition that TryGetMember searches.
        /// </summary>
        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return from p in m_ecInstance select p.Property.Name;
        }

        /// <summary>
        /// Returns null when the IModel has no file open or the wrapped instance is not a DgnEC
        /// instance; otherwise the IModel maps the host element to its IModelElement.
        /// </summary>
        public IModelElement Element
        {
            get
            {
                if (IModel.DgnConnection.DgnFile == null)
                {
                    return null;
                }

                IDgnECInstance dgnInstance = m_ecInstance as IDgnECInstance;
                if (dgnInstance == null)
                {
                    return null;
                }
                return IModel.GetElement(dgnInstance.Element);
                
            }
        }

        /// <summary>
        /// Only element-hosted instances have geometry; the Element lookup runs once for the check
        /// and again to return the value.
        /// </summary>
        public IGeometry Geometry
        {
            get
            {
                if (Element == null)
                {
                    return null; // There are no geometries for anything else but elements.
                }
                return Element.Geometry;
                
            }
            set
            {
            }
        }

        /// <summary>
        /// Replacing the instance through the internal setter leaves any cached related-object map
        /// in place; call RefreshRelatedObjects so it is rebuilt for the new instance.
        /// </summary>
        public IECInstance ECInstance
        {
            get { return m_ecInstance; }
            internal set { m_ecInstance = value; }
        }

        /// <summary>
        /// Returns null when the instance's schema is not known to the IModel; RelatedObjects,
        /// GetRelationshipObject and GetRelatedInstances all depend on this.
        /// </summary>
        public Class Class
        {
            get
            {
                Schema schema = this.IModel[m_ecInstance.ClassDefinition.Schema.Name];
                if (schema == null)
                {
                    return null;
                }
                return new Class(m_ecInstance.ClassDefinition, schema);
            }
        }

        /// <summary>
        /// Builds a typed T from the instance by reading its members from the top level, since an
        /// empty access name makes GetName return bare member names. The T made by new T() only
        /// supplies the type and is replaced by the object GetObject returns. The wrapped instance
        /// must be an IDgnECInstance, or the cast throws InvalidCastException.
        /// </summary>
        public T Cast<T>()
            where T : BaseClass, new()
        {
            T returnValue = new T();
            var accessName = "";
            returnValue = (T) GetObject(m_ecInstance, accessName, returnValue.GetType(), null);
            returnValue.Instance = (IDgnECInstance)m_ecInstance;
            returnValue.IModel = this.IModel;
            return returnValue;
        }

        /// <summary>
        /// Clones the instance onto another element and copies each non-empty related-object list.
        /// Members that another relationship already implies are left out. The class must resolve,
        /// because RelatedObjects is null otherwise.
        /// </summary>
        public Dynamics CopyTo(IModelElement newElement)
        {
            IECInstance standalone = ECInstance.Clone() as IECInstance;
            Dynamics dynamic = new Dynamics(IModel, standalone);
            newElement.Add(dynamic);
            
            Dictionary<string, RelatedObjects> dictionary = RelatedObjects;
            foreach (string name in dictionary.Keys)
            {
                RelatedObjects relatedObjects = dictionary[name];
                if (relatedObjects.Count > 0)
                {
                    RelatedObjects newObjects = new RelatedObjects(dynamic, relatedObjects.Relationship);
                    foreach (Dynamics d in relatedObjects)
                    {
                        if (!IsRelationImplied(relatedObjects.Relationship, d))
                        {
                            newObjects.Add(d);
                        }
                    }
                    // Assigning here triggers the lazy build of the copy's own map, and the copied
                    // list then replaces that relationship's empty entry.
                    dynamic.RelatedObjects[name] = newObjects;
                }
            }

            return dynamic;
        }
        
        /// <summary>
        /// Read-side inverse of HandlePropertyValue, driven by the target CLR type. Leaf types read
        /// one value at accessName. Arrays read each element at "name[i]". Other types are
        /// instantiated and filled from properties, then fields, then relationships, recursing with
        /// "parent.child" names.
        /// </summary>
        private object GetObject(IECInstance instance, string accessName, Type type, IModelUnitAttribute units)
        {
            
            
            if (MetaData.Class.IsPrimitive(type) || type.IsEnum || MetaData.Class.IsSerializableGeometry(type))
            {
                object retVal = null;
                IECPropertyValue ecPropVal = instance.FindPropertyValue(accessName, false, false, false);
                Unit schemaUnit = null;
                Unit unit = null;
                // A missing or null EC value leaves retVal null, which is what the member
                // receives.
                if (ecPropVal != null && !ecPropVal.IsNull)
                {
                    Unit ecUnit = ECSchemaUnitsManager.GetPropertyValueUnit(ecPropVal);
                    retVal = ecPropVal.NativeValue;
                    if (MetaData.Class.IsNumber(type) && units != null)
                    {
                        
                        schemaUnit = units.MemoryUnit;

                        // The stored unit is the EC property's own unit when it has one that
                        // differs from the attribute's persistent unit; otherwise it is the
                        // attribute's persistent unit. The value is then converted into the
                        // attribute's memory unit.
                        if (ecUnit != units.PersistentUnit && ecUnit != null)
                        {
                            unit = ecUnit;
                        }
                        else
                        {
                            unit = units.PersistentUnit;
                        }
                        // A zero value, identical units, or units that cannot convert leave the
                        // stored number unchanged.
                        if (Convert.ToDouble(retVal) != 0.0 && retVal != null && schemaUnit != null && unit != null && !schemaUnit.Equals(unit) && schemaUnit.CanConvertBetween(unit))
                        {
                            retVal = schemaUnit.ConvertFrom(Convert.ToDouble(retVal), unit);
                        }
                    }

                }

                // Geometry is returned exactly as stored; everything else is narrowed back to the
                // member's CLR type, such as a stored int into Int16.
                if (!MetaData.Class.IsSerializableGeometry(type))
                {
                    retVal = GetOriginalDataType(retVal, type);
                }
                return retVal;
            }
            else if (type.IsArray)
            {
                Array temp = null;
                int itr;
                // String arrays copy native values position by position; the loop over the new,
                // empty array serves only to step through its slots.
                if (type.FullName == "System.String[]")
                {
                    int index = 0;
                    temp = Array.CreateInstance(typeof(String), instance[accessName].ContainedValues.Count());
                    foreach (object obj in temp)
                    {
                        temp.SetValue((instance[accessName].ContainedValues.ElementAt(index).NativeValue),index);
                        index++;
                    }
                    return temp;
                    
                }
                else
                {
                    // The element count comes from walking ContainedValues once, and each slot is
                    // first filled with a default-constructed element so that its runtime type can
                    // select the element type passed to GetObject.
                    itr = 0;
                    int length = 0;
                    foreach (IECPropertyValue val in instance[accessName].ContainedValues)
                    {
                        length++;
                    }
                    temp = Array.CreateInstance(type.GetElementType(), length);
                    itr = 0;
                    for (; itr < temp.Length; ++itr)
                    {
                        temp.SetValue(type.Assembly.CreateInstance(type.GetElementType().FullName), itr);
                    }
                    itr = 0;
                    foreach (object obj in temp)
                    {
                        // For accessName "Points", the elements are read from "Points[0]",
                        // "Points[1]" and so on.
                        String pr = accessName + "[" + itr.ToString().Trim() + "]";
                        temp.SetValue(GetObject(instance, pr, obj.GetType(), units), itr);
                        ++itr;
                    }
                    return temp;

                }
            }
            else
            {
                // The target type needs a public parameterless constructor that its assembly can
                // create by full name. Relationships are read last, so they can overwrite a member
                // of the same name.
                object retVal = type.Assembly.CreateInstance(type.FullName);
                GetPropertyObject(retVal, type, instance, accessName, units);
                GetFieldObject(retVal, type, instance, accessName, units);
                GetRelationshipObject(retVal, type, instance, accessName);
                return retVal;
            }
        }

        /// <summary>
        /// Mirrors the write-side field handling: ignored and relation fields are skipped, the name
        /// comes from the property attribute or the field name, and a field without its own unit
        /// attribute uses the parent's.
        /// </summary>
        private void GetFieldObject(object retVal, Type type, IECInstance instance, string accessName, IModelUnitAttribute units)
        {
            FieldInfo[] fieldInfo = type.GetFields();
            foreach (FieldInfo field in fieldInfo)
            {
                String pr = "";
               
                object[] attAry = field.GetCustomAttributes(typeof(IModelPropertyAttribute), true);
                object[] assocAry = field.GetCustomAttributes(typeof(IModelRelationAttribute), true);
                object[] unitsAry = field.GetCustomAttributes(typeof(IModelUnitAttribute), true);
                object[] ignoreAry = field.GetCustomAttributes(typeof(IModelIgnoreAttribute), true);
                if (ignoreAry.Length == 0)
                {
                    IModelUnitAttribute attribute = null;
                    if (unitsAry.Length != 0)
                    {
                        attribute = unitsAry[0] as IModelUnitAttribute;
                    }
                    if (attribute == null)
                    {
                        attribute = units;
                    }
                    if (assocAry.Length == 0)
                    {
                        if (attAry.Length != 0)
                        {
                            pr = GetName(accessName, ((IModelPropertyAttribute)attAry[0]).Name);
                            field.SetValue(retVal, GetObject(instance, pr, field.FieldType, attribute));
                        }
                        else
                        {
                            pr = GetName(accessName, field.Name);
                            field.SetValue(retVal, GetObject(instance, pr, field.FieldType, attribute));

                        }
                    }
                }
                               
            }
        }

        /// <summary>
        /// Applies the same Bentley type-name filter as HandleAttributes. Each property's value is
        /// rebuilt by GetObject and assigned through the property's setter.
        /// </summary>
        private void GetPropertyObject(object retVal, Type type, IECInstance instance, string accessName, IModelUnitAttribute units)
        {
            PropertyInfo[] props = type.GetProperties();
            foreach (PropertyInfo prop in props)
            {
                if (prop.PropertyType.FullName.IndexOf("Bentley.") != 0 || (prop.PropertyType.FullName.Contains("Bentley.GeometryNET")))
                {
                String pr = "";
              
                object[] attAry = prop.GetCustomAttributes(typeof(IModelPropertyAttribute), true);
                object[] keyAry = prop.GetCustomAttributes(typeof(IModelKeyAttribute), true);
                object[] assocAry = prop.GetCustomAttributes(typeof(IModelRelationAttribute), true);

                object[] unitsAry = prop.GetCustomAttributes(typeof(IModelUnitAttribute), true);
                IModelUnitAttribute attribute = null;
                if (unitsAry.Length != 0)
                {
                    attribute = unitsAry[0] as IModelUnitAttribute;
                }

                if (attribute == null)
                {
                    attribute = units;
                }
                if (assocAry.Length == 0)
                {
                    if (attAry.Length != 0)
                    {
                        pr = GetName(accessName, ((IModelPropertyAttribute)attAry[0]).Name);
                        prop.SetValue(retVal, GetObject(instance, pr, prop.PropertyType, attribute), null);
                    }
                    else
                    {
                        pr = GetName(accessName, prop.Name);
                        prop.SetValue(retVal, GetObject(instance, pr, prop.PropertyType, attribute), null);
                    }
                }
                }       
            }
        }

        /// <summary>
        /// An empty parent gives the bare name and any other parent is joined with a dot: ("",
        /// "Width") gives "Width", and ("Frame", "Width") gives "Frame.Width".
        /// </summary>
        private string GetName(string accessName, string name)
        {
            string pr = "";
            if (accessName == "")
            {
                pr = name;
            }
            else
            {
                pr = accessName + "." + name;
            }
            return pr;
        }

        /// <summary>
        /// Fills relationship members by querying related targets of the instance. Relationships
        /// are resolved against this Dynamics' class schema even when reading a related instance. A
        /// member whose type name equals the related class name gets the first target or null. Any
        /// other matching member must be a creatable IList whose first generic argument is the
        /// element type. Each target is rebuilt with GetObject from the top level and without
        /// units. When Class is null, no relationship members are set.
        /// </summary>
        private void GetRelationshipObject(object retVal, Type type, IECInstance instance, string accessName)
        {
            Dictionary<string, IECRelationshipClass> relationships = new Dictionary<string, IECRelationshipClass>();
            Dictionary<string, IECClass> relatedClasses = new Dictionary<string, IECClass>();
            if (Class != null)
            {
                type.GetRelationships(Class.ECClass.Schema, type, this.IModel, out relationships, out relatedClasses);
            }
            PropertyInfo[] props = type.GetProperties();
            foreach (PropertyInfo prop in props)
            {
                IModelRelationAttribute[] assocAry = (IModelRelationAttribute[])prop.GetCustomAttributes(typeof(IModelRelationAttribute), true);
                if (relationships.ContainsKey(prop.Name))
                {
                    ECRelationshipClass relationship = (ECRelationshipClass)relationships[prop.Name];
                    ECClass relatedClass = (ECClass)relatedClasses[prop.Name];
                    if (relationship != null && relatedClass != null)
                    {
                        List<IECInstance> relations = GetTargetInstances(instance, relationship, relatedClass);
                        // Only simple names are compared, so a class named "Valve" in any
                        // namespace counts as the single-valued form.
                        if (prop.PropertyType.Name == relatedClass.Name)
                        {
                            if (relations.Count() > 0)
                            {
                                prop.SetValue(retVal, GetObject(relations[0], "", prop.PropertyType, null), null);
                            }
                            else
                            {
                                prop.SetValue(retVal, null, null);
                            }  
                        }
                        else
                        {
                            IList array = (IList)prop.PropertyType.Assembly.CreateInstance(prop.PropertyType.FullName);
                            for (int i = 0; i < relations.Count; i++)
                            {
                                Type retType = prop.PropertyType.GetGenericArguments()[0];
                                object temp = GetObject(relations[i], "", retType, null);
                                array.Add(temp);
                            }
                            prop.SetValue(retVal, array, null);
                        }
                    }
                }
            }

            FieldInfo[] fieldInfo = type.GetFields();
            foreach (FieldInfo field in fieldInfo)
            {
                IModelRelationAttribute[] assocAry = (IModelRelationAttribute[])field.GetCustomAttributes(typeof(IModelRelationAttribute), true);
                if (relationships.ContainsKey(field.Name))
                {
                    ECRelationshipClass relationship = (ECRelationshipClass)relationships[field.Name];
                    ECClass relatedClass = (ECClass)relatedClasses[field.Name];
                    if (relationship != null && relatedClass != null)
                    {
                        List<IECInstance> relations = GetTargetInstances(instance, relationship, relatedClass);
                        if (field.FieldType.Name == relatedClass.Name)
                        {
                            if (relations.Count() > 0)
                            {
                                field.SetValue(retVal, GetObject(relations[0], "", field.FieldType, null));
                            }
                            else
                            {
                                field.SetValue(retVal, null);
                            }  
                        }
                        else
                        {
                            IList array = (IList)field.FieldType.Assembly.CreateInstance(field.FieldType.FullName);
                            for (int i = 0; i < relations.Count; i++)
                            {
                                Type retType = field.FieldType.GetGenericArguments()[0];
                                object temp = GetObject(relations[i], "", retType, null);
                                array.Add(temp);
                            }
                            field.SetValue(retVal, array);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Queries this instance by id with forward related-instance selection for the given
        /// relationship and target class, using the IModel's connection. It then keeps the target
        /// of each returned relationship instance whose class is that exact relationship class and
        /// whose target is the target class or derives from it by name and schema.
        /// </summary>
        internal List<IECInstance> GetTargetInstances(IECInstance instance, IECRelationshipClass relationshipclass, IECClass targetclass)
        {
            List<IECInstance> returnValue = new List<IECInstance>();
            ECQuery temp = QueryHelper.CreateQueryForInstanceId(instance, true);
            QueryHelper.SelectAllRelatedInstances(temp, true, 1);
            temp.SelectClause.SelectAllProperties = true;

            //! Look for Forward direction
            QueryRelatedClassSpecifier relatedClassSpecifier = new QueryRelatedClassSpecifier(relationshipclass, RelatedInstanceDirection.Forward, targetclass);
            temp.SelectClause.SelectedRelatedInstances.Add(new RelatedInstanceSelectCriteria(relatedClassSpecifier, true));

            //! Fetch the results
            DgnECInstanceCollection query = DgnECManager.Manager.FindDgnECInstances(IModel.DgnConnection, temp);

            foreach (IDgnECInstance found in query)
            {
                foreach (IECRelationshipInstance rel in found.GetRelationshipInstances())
                {
                    if (rel.ClassDefinition == relationshipclass)
                    {
                        if (rel.Target.ClassDefinition == targetclass || rel.Target.ClassDefinition.IsOfClass(targetclass.Name, targetclass.Schema.Name))
                        {
                            returnValue.Add(rel.Target);
                        }
                    }
                }
            }
            // The collection is disposed only after all targets have been copied out into the
            // list.
            query.Dispose();

            return returnValue;
        }
        /// <summary>
        /// Backward mirror of GetTargetInstances: keeps the sources of matching relationship
        /// instances whose source is the source class or derives from it.
        /// </summary>
        internal List<IECInstance> GetSourceInstances(IECInstance instance, IECRelationshipClass relationshipclass, IECClass sourceclass)
        {
            List<IECInstance> returnValue = new List<IECInstance>();
            ECQuery temp = QueryHelper.CreateQueryForInstanceId(instance, true);
            QueryHelper.SelectAllRelatedInstances(temp, true, 1);
            temp.SelectClause.SelectAllProperties = true;

            //! Look for Backward direction
            QueryRelatedClassSpecifier relatedClassSpecifier = new QueryRelatedClassSpecifier(relationshipclass, RelatedInstanceDirection.Backward, sourceclass);
            temp.SelectClause.SelectedRelatedInstances.Add(new RelatedInstanceSelectCriteria(relatedClassSpecifier, true));

            //! Fetch the results
            DgnECInstanceCollection query = DgnECManager.Manager.FindDgnECInstances(IModel.DgnConnection, temp);

            foreach (IDgnECInstance found in query)
            {
                foreach (IECRelationshipInstance rel in found.GetRelationshipInstances())
                {
                    if (rel.ClassDefinition == relationshipclass)
                    {
                        if (rel.Source.ClassDefinition == sourceclass || rel.Source.ClassDefinition.IsOfClass(sourceclass.Name, sourceclass.Schema.Name))
                        {
                            returnValue.Add(rel.Source);
                        }
                    }
                }
            }
            query.Dispose();

            return returnValue;
        }
        /// <summary>
        /// The direction is chosen by comparing class names: for a relationship with source "Pipe"
        /// and target "Valve", a Pipe reads its Valve targets and a Valve reads its Pipe sources. A
        /// relationship from a class to itself is always read forward.
        /// </summary>
        internal List<IECInstance> GetRelatedInstances(Relationship relationship)
        {
            if (relationship.Source.Name.Equals(Class.Name))
            {
                return GetTargetInstances(m_ecInstance, relationship.ECRelationshipClass, relationship.Target.ECClass);
            }
            return GetSourceInstances(m_ecInstance, relationship.ECRelationshipClass, relationship.Source.ECClass);
        }

        /// <summary>
        /// Reverses the widening done by HandlePrimitiveValue. It turns double into Decimal or
        /// Single, int into Int16 or UInt16, and long into UInt32. It parses strings into Char,
        /// Byte, SByte or an enum, and rounds a double into Int32. Any other mismatch throws
        /// DataTypeMismatchException, while a null value or one already of the target type is
        /// returned as is.
        /// </summary>
        private object GetOriginalDataType(object value, Type originalType)
        {
            if (null != value)
            {
                object currentValue = value as object;
                if (value.GetType() == originalType)
                    return currentValue;
                // The switch keys on the type's ToString, for example "System.Decimal".
                switch (Convert.ToString(originalType))
                {
                    #region SwitchCases
                    case "System.Decimal":
                        if (value.GetType() == typeof(double) || value.GetType() == typeof(double))
                        {
                            double temp = Convert.ToDouble(value);
                            // Both limits are strict, so a double equal to the double form of
                            // Decimal.MaxValue, about 7.92e28, is rejected with OverflowException.
                            if (temp > Convert.ToDouble(Decimal.MinValue) && temp < Convert.ToDouble(Decimal.MaxValue))
                            {
                                currentValue = Convert.ToDecimal(value);
                            }
                            else
                            {
                                throw new OverflowException(string.Format("The value {0} is outside of the range of a Decimal type.", value.ToString()));
                            }
                        }
                        else
                        {
                            throw new DataTypeMismatchException(value.GetType().ToString(), originalType.ToString());
                        }
                        break;
                    case "System.Single":
                        if (value.GetType() == typeof(double) || value.GetType() == typeof(double))
                            currentValue = Convert.ToSingle(value);
                        else
                            throw new DataTypeMismatchException(value.GetType().ToString(), originalType.ToString());
                        break;
                    case "System.Int16":
                        // An int outside -32768..32767, such as 40000, makes Convert.ToInt16 throw
                        // OverflowException.
                        if (value.GetType() == typeof(int))
                            currentValue = Convert.ToInt16(value);
                        else
                            throw new DataTypeMismatchException(value.GetType().ToString(), originalType.ToString());
                        break;
                    case "System.UInt16":
                        if (value.GetType() == typeof(int))
                        {
                            // An int outside 0..65535, such as 70000 or -1, makes Convert.ToUInt16
                            // throw OverflowException while the condition is being evaluated.
                            if (Convert.ToUInt16(value) >= 0 && Convert.ToUInt16(value) <= UInt16.MaxValue)
                            {
                                currentValue = Convert.ToUInt16(value);
                            }
                            else
                            {
                                throw new OverflowException(string.Format("The value {0} is outside of the range of a ushort type.", value.ToString()));
                            }
                        }
                        else
                        {
                            throw new DataTypeMismatchException(value.GetType().ToString(), originalType.ToString());
                        }
                        break;
                    case "System.UInt32":
                        if (value.GetType() == typeof(long))
                        {
                            // A long outside 0..4294967295 makes Convert.ToUInt32 throw
                            // OverflowException while the condition is being evaluated.
                            if (Convert.ToUInt32(value) >= UInt32.MinValue && Convert.ToUInt32(value) <= UInt32.MaxValue)
                            {
                                currentValue = Convert.ToUInt32(value);
                            }
                            else
                            {
                                throw new OverflowException(string.Format("The value {0} is outside of the range of a uint type.", value.ToString()));
                            }
                        }
                        else
                        {
                            throw new DataTypeMismatchException(value.GetType().ToString(), originalType.ToString());
                        }
                        break;
                    case "System.Char":
                        if (value.GetType() == typeof(string) || value.GetType() == typeof(string))
                        {
                            String temp = Convert.ToString(value);
                            // "A" becomes 'A', but "" or "AB" gives null rather than an exception.
                            if (temp.Length == 1)
                            {
                                currentValue = temp[0];
                            }
                            else
                            {
                                currentValue = null;
                            }
                        }
                        else
                        {
                            throw new DataTypeMismatchException(value.GetType().ToString(), originalType.ToString());
                        }
                        break;
                    case "System.Byte":
                        if (value.GetType() == typeof(string) || value.GetType() == typeof(string))
                            currentValue = Convert.ToByte(value);
                        else
                            throw new DataTypeMismatchException(value.GetType().ToString(), originalType.ToString());
                        break;
                    case "System.SByte":
                        if (value.GetType() == typeof(string) || value.GetType() == typeof(string))
                            currentValue = Convert.ToSByte(value);
                        else
                            throw new DataTypeMismatchException(value.GetType().ToString(), originalType.ToString());
                        break;
                    default:
                        if ((value.GetType() == typeof(string) || value.GetType() == typeof(string)) && originalType.IsEnum)
                        {
                            // Enum.Parse here is case-sensitive: "Red" gives Color.Red, and an
                            // unknown name throws ArgumentException.
                            currentValue = Enum.Parse(originalType, value.ToString());
                        }
                        else if (originalType.FullName == "System.Int32" && (value.GetType() == typeof(double) || value.GetType() == typeof(double)))
                        {
                            // Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4.
                            currentValue = Convert.ToInt32(value);
                        }
                        else
                        {
                            throw new DataTypeMismatchException(value.GetType().ToString(), originalType.ToString());
                        }
                        break;
                    #endregion
                }

                return currentValue;
            }
            else
                return value;
        }


        /// <summary>
        /// A null value returns false and leaves the instance unchanged. The name is matched
        /// ignoring case and written under the canonical EC name, with no unit conversion, and the
        /// change stays in memory until Update writes it.
        /// </summary>
        private bool SetProperty(string Name, object o)
        {
            bool found = false;
            if (o == null)
                return false;
            if (m_ecInstance != null)
            {
                foreach (ECProperty ecPropInfo in m_ecInstance.ClassDefinition)
                {
                    if (Name.ToLower() == ecPropInfo.Name.ToLower())
                    {
                        HandlePropertyValue(ecPropInfo.Name, m_ecInstance, o);
                        found = true;
                        break;
                    }
                }
            }
            if (found)
                return found;
            return false;
        }

        /// <summary>
        /// Built once per Dynamics on first read, with one RelatedObjects entry per relationship of
        /// the class keyed by relationship name. A later relationship with the same name replaces
        /// the earlier one. Returns null when Class cannot be resolved.
        /// </summary>
        public Dictionary<string, RelatedObjects> RelatedObjects{
            get
            {
                if (Class == null)
                {
                    return null;
                }
                if (m_relatedObjects == null)
                {
                    m_relatedObjects = new Dictionary<string, RelatedObjects>();
                    foreach (Relationship relationship in Class.Relationships)
                    {
                        RelatedObjects related = new RelatedObjects(this, relationship);
                        m_relatedObjects[relationship.Name] = related;
                    }
                }
                return m_relatedObjects;
            }
        }

        /// <summary>
        /// Returns true when the given instance, matched by InstanceId, already appears under some
        /// other relationship class from which this relation is implied. CopyTo uses this to avoid
        /// copying links that come from existing relations.
        /// </summary>
        private bool IsRelationImplied(Relationship relation, Dynamics instance)
        {
            // We implement relations implied from existing relations (typically computed relations)
            // These do not take on new Dyanmic instances, rather they implicitly pre-exist...
            foreach (RelatedObjects relatedObject in RelatedObjects.Values)
            {
                if (relation.IsImpliedFrom(relatedObject.Relationship) && relatedObject.Relationship.ECRelationshipClass != relation.ECRelationshipClass)
                {
                    foreach (Dynamics existing in relatedObject)
                    {
                        if (existing.ECInstance.InstanceId.Equals(instance.ECInstance.InstanceId))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Drops the cached map so that the next RelatedObjects read rebuilds it from the class's
        /// current relationships.
        /// </summary>
        public void RefreshRelatedObjects()
        {
            m_relatedObjects = null;
        }
    }
}
