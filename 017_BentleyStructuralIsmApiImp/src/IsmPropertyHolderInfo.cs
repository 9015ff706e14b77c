/*
 * Keeps a process-wide registry of property metadata for each ISM object type, and optionally the
 * EC class that backs it. Each constructed holder registers itself at once. Callers then add typed
 * property descriptors through the Add* methods, which all funnel into one private method that
 * stores the descriptor and applies the current units to it. Static lookups read the type registry
 * through a property that blocks until 64 holders have been registered. The EC-class-name map is
 * read without that wait. Instance queries filter the stored descriptors by a predicate.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Geometry;

namespace Bentley.Structural.Ism.ApiImp
{
    // Contains the Ism Type, Ec Class and Property Info for a single Ism Type
    public class IsmPropertyHolderInfo
    {
        /// <summary>
        /// Registry keyed by ISM type, filled only by AddPropertyHolderInfo. Readers should go
        /// through the AllPropertyHolderInfos property so that they wait for registration to
        /// finish.
        /// </summary>
        static readonly Dictionary<IsmObjectType, IsmPropertyHolderInfo> AllPropertiesHolderInfos = new Dictionary<IsmObjectType, IsmPropertyHolderInfo>();
        /// <summary>
        /// Reverse map from EC class name to ISM type, holding only holders that have an EC class.
        /// Every access locks on the dictionary itself.
        /// </summary>
        static readonly Dictionary<string, IsmObjectType> EcClassNameToIsmTypeDic = new Dictionary<string, IsmObjectType>();
        /// <summary>
        /// Count of registered holders, raised with Interlocked after each registration.
        /// WaitForAllPropertyHolderInfos polls it.
        /// </summary>
        static int s_currentPropertyHolderInfoCount = 0;
        
        //Fields 
        IsmObjectType m_ismType;
        /// <summary>
        /// Null when the holder was built with a null EC class name; property descriptors then
        /// receive a null class.
        /// </summary>
        IECClass m_ecClass;
        /// <summary>
        /// Property names in the order they were added. The dictionary below holds the same names,
        /// and its enumeration order is what GetPropertyInfos follows.
        /// </summary>
        List<string> m_properties;
        Dictionary<string, IsmPropertyInfo> m_propertyInfo;
        
        /// <summary>
        /// Blocking accessor for the registry. It returns the same dictionary as the field, but
        /// only after the registered count has reached 64.
        /// </summary>
        static Dictionary<IsmObjectType, IsmPropertyHolderInfo> AllPropertyHolderInfos
        {
            get
            {
                WaitForAllPropertyHolderInfos();
                return AllPropertiesHolderInfos;
            }
        }


        public IEnumerable<string> Properties { get { return m_properties; } }
        public IsmObjectType IsmType { get { return m_ismType; } }
        /// <summary>
        /// Derived from IsmType on every call rather than stored.
        /// </summary>
        public string IsmTypeName { get { return IsmTypeUtilities.TypeToTypeName(this.IsmType); } }
        public IECClass ECClass { get { return m_ecClass; } }

        /// <summary>
        /// AddPropertyHolderInfo writes the field directly instead of the waiting property. Going
        /// through the property here would block while registration is still under way. A second
        /// holder for the same ISM type, or a second EC class of the same name, makes
        /// Dictionary.Add throw ArgumentException. The counter is raised last, so a waiting reader
        /// resumes only after both maps hold the entry.
        /// </summary>
        private static void AddPropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            AllPropertiesHolderInfos.Add(info.IsmType, info);
            if (info.ECClass != null)
            {
                lock (EcClassNameToIsmTypeDic)
                {
                    EcClassNameToIsmTypeDic.Add(info.ECClass.Name, info.IsmType);
                }
            }
            System.Threading.Interlocked.Increment(ref s_currentPropertyHolderInfoCount);
        }

        /// <summary>
        /// Polls every 10 ms, tracing each wait, and returns only once the registered count is at
        /// least 64. There is no other way out of the loop.
        /// </summary>
        private static void WaitForAllPropertyHolderInfos()
        {
            int sleeps = 0;
            while (s_currentPropertyHolderInfoCount < 64)
            {
                System.Diagnostics.Trace.WriteLine("Sleeping in WaitForAllPropertyHolderInfos()");
                System.Threading.Thread.Sleep(10);
                sleeps++;
            }
        }

        /// <summary>
        /// GetIsmObjectTypeByECClassName does not wait for registration, so a class whose holder is
        /// not yet registered yields null just like an unknown name. ContainsKey and the read
        /// happen under one lock, so no write can fall between them.
        /// </summary>
        public static IsmObjectType? GetIsmObjectTypeByECClassName(string className)
        {
            lock (EcClassNameToIsmTypeDic)
            {
                if (!EcClassNameToIsmTypeDic.ContainsKey(className))
                {
                    return null;
                }
                return EcClassNameToIsmTypeDic[className];
            }
        }

        /// <summary>
        /// Waits for registration, then indexes the registry. An unregistered type throws
        /// KeyNotFoundException, and an unknown property name fails inside PropertyInfo.
        /// </summary>
        public static IsmPropertyInfo GetInfoForTypeAndProperty(IsmObjectType ismType, string ismPropertyName)
        {
            IsmPropertyHolderInfo objinfo = AllPropertyHolderInfos[ismType];
            IsmPropertyInfo propinfo = objinfo.PropertyInfo(ismPropertyName);
            return propinfo;
        }

        /// <summary>
        /// Same wait as above. An unregistered type throws KeyNotFoundException rather than
        /// returning null.
        /// </summary>
        public static IsmPropertyHolderInfo GetInfoForType(IsmObjectType ismType)
        {
            IsmPropertyHolderInfo objinfo = AllPropertyHolderInfos[ismType];
            return objinfo;
        }

        /// <summary>
        /// Re-applies units to every property of every registered holder, after the same wait for
        /// the full set.
        /// </summary>
        public static void UpdateForCurrentUnits()
        {
            foreach (IsmPropertyHolderInfo i in AllPropertyHolderInfos.Values)
            {
                i.UpdatePropertiesForCurrentUnits();
            }
        }

        /// <summary>
        /// The constructor has a side effect: it publishes the new holder to both static maps
        /// before any property exists. Properties added later through the Add* methods therefore
        /// appear on an object that is already visible to lookups.
        /// </summary>
        public IsmPropertyHolderInfo(IsmObjectType ismType, string ecClassName)
        {
            m_ismType = ismType;
            // A null name leaves m_ecClass null. The holder then gets no entry in the class-name
            // map, because AddPropertyHolderInfo checks ECClass for null.
            if (null != ecClassName)
            {
                IECSchema s = IsmSchema.GetSchema();
                IECClass ec = s[ecClassName];
                m_ecClass = ec;
            }

            m_properties = new List<string>();
            m_propertyInfo = new Dictionary<string, IsmPropertyInfo>();

            // Must come after m_ecClass is set, because registration reads ECClass.Name for the
            // reverse map.
            AddPropertyHolderInfo(this);
        }

        public void AddEcStringProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, PropertyEditability editability)
        {
            IsmPropertyInfo info = new IsmEcStringPropertyInfo(propertyName, firstApiSupported, lastApiSupported, this.ECClass, editability);
            AddProperty(propertyName, info);
        }

        public void AddEcDoubleProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, PropertyEditability editability, string dimensionString)
        {
            IsmPropertyInfo info = new IsmEcDoublePropertyInfo(propertyName, firstApiSupported, lastApiSupported, ECClass, editability, dimensionString);
            AddProperty(propertyName, info);
        }

        /// <summary>
        /// Unlike the sibling Add methods, this one returns the descriptor so the caller can
        /// configure it further.
        /// </summary>
        public IsmEcIntPropertyInfo AddEcIntProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, PropertyEditability editability)
        {
            IsmEcIntPropertyInfo info = new IsmEcIntPropertyInfo(propertyName, firstApiSupported, lastApiSupported, ECClass, editability);
            AddProperty(propertyName, info);

            return info;
        }

        public void AddEcBoolProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, PropertyEditability editability)
        {
            IsmPropertyInfo info = new IsmEcBoolPropertyInfo(propertyName, firstApiSupported, lastApiSupported, this.ECClass, editability);
            AddProperty(propertyName, info);
        }

        public void AddEcEnumProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, Type enumType, PropertyEditability editability)
        {
            IsmPropertyInfo info = new IsmEcEnumPropertyInfo(propertyName, firstApiSupported, lastApiSupported, this.ECClass, enumType, editability);
            AddProperty(propertyName, info);
        }

        public void AddEcDateTimeProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, PropertyEditability editability)
        {
            IsmPropertyInfo info = new IsmEcDateTimePropertyInfo(propertyName, firstApiSupported, lastApiSupported, this.ECClass, editability);
            AddProperty(propertyName, info);
        }

        public void AddEcDoubleArrayProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, PropertyEditability editability, string dimensionString)
        {
            IsmPropertyInfo info = new IsmEcDoubleArrayPropertyInfo(propertyName, firstApiSupported, lastApiSupported, ECClass, editability, dimensionString);
            AddProperty(propertyName, info);
        }

        public void AddEcStringArrayProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, PropertyEditability editability)
        {
            IsmPropertyInfo info = new IsmEcStringArrayPropertyInfo(propertyName, firstApiSupported, lastApiSupported, this.ECClass, editability);
            AddProperty(propertyName, info);
        }

        /// <summary>
        /// dimensionString defaults to null here, whereas AddSurfaceMemberLocationProperty requires
        /// it.
        /// </summary>
        public void AddEcGeometryProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, Type valueType, PropertyGeometryType geometryType, 
            PropertyCoordinateSystem coordinateSystem, PropertyEditability editability, string dimensionString = null)
        {
            IsmPropertyInfo info = new IsmEcGeometryPropertyInfo(propertyName, firstApiSupported, lastApiSupported, this.ECClass, valueType, editability, geometryType, coordinateSystem, dimensionString);
            AddProperty(propertyName, info);
        }
        public void AddSurfaceMemberLocationProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, Type valueType, PropertyGeometryType geometryType,
            PropertyCoordinateSystem coordinateSystem, PropertyEditability editability, string dimensionString)
        {
            IsmPropertyInfo info = new IsmSurfaceMemberLocationPropertyInfo(propertyName, firstApiSupported, lastApiSupported, this.ECClass, valueType, editability, geometryType, coordinateSystem, dimensionString);
            AddProperty(propertyName, info);
        }
        /// <summary>
        /// The list descriptor is generic over the item type, which is known only at run time. The
        /// type is closed with MakeGenericType and then constructed with Activator.CreateInstance.
        /// </summary>
        public void AddEcGeometryListProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, PropertyGeometryType geometryType,
            PropertyCoordinateSystem coordinateSystem, PropertyEditability editability, string dimensionString, Type listItemType)
        {
            Type generic = typeof(IsmGeometryListPropertyInfo<>);
            Type generic2 = generic.MakeGenericType(new Type[] { listItemType });

            // Activator chooses a constructor by matching these arguments in order. If they stop
            // matching IsmGeometryListPropertyInfo<T>'s constructor, a MissingMethodException is
            // raised at run time rather than a build error.
            object[] args = new object[] { propertyName, firstApiSupported, lastApiSupported, this.ECClass, editability, geometryType, coordinateSystem, dimensionString };
            IsmPropertyInfo info = (IsmPropertyInfo)Activator.CreateInstance(generic2, args);

            AddProperty(propertyName, info);
        }

        public void AddEcGuidProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, PropertyEditability editability)
        {
            IsmPropertyInfo info = new IsmEcGuidPropertyInfo(propertyName, firstApiSupported, lastApiSupported, this.ECClass, editability);
            AddProperty(propertyName, info);
        }

        public void AddEcTimeSpanProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, PropertyEditability editability)
        {
            IsmPropertyInfo info = new IsmEcTimeSpanPropertyInfo(propertyName, firstApiSupported, lastApiSupported, this.ECClass, editability);
            AddProperty(propertyName, info);
        }

        /// <summary>
        /// Names the relationship after this holder's own type name.
        /// </summary>
        public void AddForwardReferenceProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, Type valueType,
            PropertyEditability editability, ReferenceRequirement requirement)
        {
            AddForwardReferenceProperty(this.IsmTypeName, propertyName, firstApiSupported, lastApiSupported, valueType, editability, requirement);

        }

        /// <summary>
        /// The relationship class name is built from the given type name and the property name.
        /// This overload lets the caller supply a type name other than this holder's.
        /// </summary>
        public void AddForwardReferenceProperty(string ismTypeName, string propertyName, Api firstApiSupported, Api lastApiSupported, Type valueType,
            PropertyEditability editability, ReferenceRequirement requirement)
        {
            string ecRelationshipClassName = IsmRelationshipHelper.CreateRelationshipClassName(ismTypeName, propertyName);
            IsmPropertyInfo info = new IsmReferencePropertyInfo(propertyName, firstApiSupported, lastApiSupported, valueType, editability, requirement, ecRelationshipClassName, RelatedInstanceDirection.Forward);
            AddProperty(propertyName, info);
        }

        

        public void AddForwardReferenceListProperty(string propertyName, Api firstApiSupported, Api lastApiSupported,
            PropertyEditability editability, ReferenceRequirement requirement, Type listItemType)
        {
            AddForwardReferenceListProperty(this.IsmTypeName, propertyName, firstApiSupported, lastApiSupported, editability, requirement, listItemType);
        }
        /// <summary>
        /// Derives the relationship class name the same way as the single-reference overload, then
        /// delegates the reflective construction.
        /// </summary>
        public void AddForwardReferenceListProperty(string ismTypeName, string propertyName, Api firstApiSupported, Api lastApiSupported, 
            PropertyEditability editability, ReferenceRequirement requirement, Type listItemType)
        {
            string ecRelationshipClassName = IsmRelationshipHelper.CreateRelationshipClassName(ismTypeName, propertyName);
            AddForwardReferenceListPropertyWithEcClass(
                propertyName, firstApiSupported, lastApiSupported,
                 ecRelationshipClassName,
                    editability, requirement, listItemType);
        }

        public void AddForwardReferenceListPropertyWithEcClass(string propertyName, Api firstApiSupported, Api lastApiSupported, 
            string ecRelationshipClassName,
            PropertyEditability editability, ReferenceRequirement requirement, Type listItemType)
        {
            Type generic = typeof(IsmReferenceListPropertyInfo<>);
            Type generic2 = generic.MakeGenericType(new Type[] { listItemType });
            // The order differs from the geometry list: editability comes before the relationship
            // name, and the requirement comes last. It has to follow
            // IsmReferenceListPropertyInfo<T>'s constructor.
            object[] args = new object[] { propertyName, firstApiSupported, lastApiSupported, editability, ecRelationshipClassName, RelatedInstanceDirection.Forward, requirement };
            IsmPropertyInfo info = (IsmPropertyInfo)Activator.CreateInstance(generic2, args);

            AddProperty(propertyName, info);
        }

        /// <summary>
        /// Mirrors the forward version except that the direction is Backward. The relationship
        /// class name is taken as given and not derived.
        /// </summary>
        public void AddReverseReferenceListPropertyWithEcClass(string propertyName, Api firstApiSupported, Api lastApiSupported,
            string ecRelationshipClassName,
            PropertyEditability editability, ReferenceRequirement requirement, Type listItemType)
        {
            Type generic = typeof(IsmReferenceListPropertyInfo<>);
            Type generic2 = generic.MakeGenericType(new Type[] { listItemType });
            object[] args = new object[] { propertyName, firstApiSupported, lastApiSupported, editability, ecRelationshipClassName, RelatedInstanceDirection.Backward, requirement };
            IsmPropertyInfo info = (IsmPropertyInfo)Activator.CreateInstance(generic2, args);

            AddProperty(propertyName, info);
        }


        /// <summary>
        /// Reverse references take the relationship name from the caller, whereas forward
        /// references derive it from the type and property names.
        /// </summary>
        public void AddReverseReferenceProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, Type valueType,
            string ecRelationshipName, PropertyEditability editability, ReferenceRequirement requirement)
        {
            IsmPropertyInfo info = new IsmReferencePropertyInfo(propertyName, firstApiSupported, lastApiSupported, valueType, editability, requirement, ecRelationshipName, RelatedInstanceDirection.Backward);
            AddProperty(propertyName, info);
        }

        /// <summary>
        /// The fixed-value descriptor is the only one constructed without the EC class.
        /// </summary>
        public void AddFixedProperty(string propertyName, Api firstApiSupported, Api lastApiSupported, object fixedValue)
        {
            IsmPropertyInfo info = new IsmFixedPropertyInfo(propertyName, firstApiSupported, lastApiSupported, fixedValue);
            AddProperty(propertyName, info);
        }

        /// <summary>
        /// Every Add* method ends here. A repeated property name makes the dictionary Add throw
        /// ArgumentException, and by then the name has already been appended to m_properties. Units
        /// are applied right away, so a new descriptor matches the current units without waiting
        /// for the next UpdateForCurrentUnits.
        /// </summary>
        private void AddProperty(string propertyName, IsmPropertyInfo info)
        {
            m_properties.Add(propertyName);
            m_propertyInfo.Add(propertyName, info);
            info.UpdateForCurrentUnits(this.m_ecClass);
            CheckAddedProperty(info);
        }

        /// <summary>
        /// The property must already have been added, otherwise PropertyInfo reports an invalid
        /// argument.
        /// </summary>
        public void AddCustomUserStringMapping(string propertyName, string genericValue, string customValue)
        {
            IsmPropertyInfo propInfo = PropertyInfo(propertyName);
            propInfo.AddCustomMapping(genericValue, customValue);
        }

        /// <summary>
        /// Handlers accumulate: adding the same handler twice subscribes it twice.
        /// </summary>
        public void AddValidator(string propertyName, IsmPropertyInfo.ValidatePropertyHandler handler)
        {
            IsmPropertyInfo propInfo = PropertyInfo(propertyName);
            propInfo.ValidateProperty += handler;
        }

        private void CheckAddedProperty(IsmPropertyInfo info)
        {
        }

        /// <summary>
        /// Re-applies the current units to every descriptor of this holder, passing the same EC
        /// class used when each was added.
        /// </summary>
        public void UpdatePropertiesForCurrentUnits()
        {
            foreach (IsmPropertyInfo p in this.m_propertyInfo.Values)
            {
                p.UpdateForCurrentUnits(this.m_ecClass);
            }
        }

        /// <summary>
        /// Fails through PropertyInfo for an unknown name. Otherwise the descriptor reads the value
        /// from the instance.
        /// </summary>
        public object GetPropertyValue(IECInstance instance, string propertyName)
        {
            return PropertyInfo(propertyName).GetProperty(instance);
        }

        /// <summary>
        /// Non-failing check to use before PropertyInfo when a name may be absent.
        /// </summary>
        public bool IsProperty(string propertyName)
        {
            return m_propertyInfo.ContainsKey(propertyName);
        }

        /// <summary>
        /// An unknown name is turned into the helper's invalid-argument report, with the property
        /// name quoted in the message. Null is returned only if that helper call returns normally.
        /// </summary>
        public IsmPropertyInfo PropertyInfo(string propertyName)
        {
            try
            {
                return m_propertyInfo[propertyName];
            }
            catch (KeyNotFoundException)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("propertyName", "This object does not have a property \"" + propertyName + "\"");
                return null;
            }
        }

        /// <summary>
        /// Names come back in the dictionary's enumeration order, not necessarily the insertion
        /// order kept by Properties.
        /// </summary>
        public List<string> GetProperties(PropertyInfoFilter filter)
        {
            List<IsmPropertyInfo> infos = this.GetPropertyInfos(filter);
            List<string> properties = new List<string>();
            foreach (IsmPropertyInfo info in infos)
            {
                properties.Add(info.Name);
            }
            return properties;
        }

        /// <summary>
        /// Excludes descriptors marked internal.
        /// </summary>
        public List<string> GetSupportedProperties()
        {
            PropertyInfoFilter filter = delegate(IsmPropertyInfo info)
            {
                return !info.IsInternal;
            };

            return this.GetProperties(filter);
        }

        /// <summary>
        /// Keeps only non-internal descriptors that are reference lists.
        /// </summary>
        public List<string> GetReferenceListProperties()
        {
            PropertyInfoFilter filter = delegate(IsmPropertyInfo info)
            {
                return !info.IsInternal && info.IsReferenceListProperty;
            };

            return this.GetProperties(filter);
        }

        /// <summary>
        /// Keeps only non-internal single references. Reference lists are selected separately by
        /// the previous method.
        /// </summary>
        public List<string> GetReferenceProperties()
        {
            PropertyInfoFilter filter = delegate(IsmPropertyInfo info)
            {
                return !info.IsInternal && info.IsReferenceProperty;
            };

            return this.GetProperties(filter);
        }

        /// <summary>
        /// GetPropertyInfos walks the keys and looks each one up, calling the filter once per
        /// descriptor. A holder with no properties returns an empty list without ever calling the
        /// filter.
        /// </summary>
        public List<IsmPropertyInfo> GetPropertyInfos(PropertyInfoFilter filter)
        {
            Dictionary<string, IsmPropertyInfo>.KeyCollection keys = m_propertyInfo.Keys;
            List<IsmPropertyInfo> result = new List<IsmPropertyInfo>();

            IsmPropertyInfo info;
            foreach (string key in keys)
            {
                info = m_propertyInfo[key];
                if (filter(info))
                {
                    result.Add(info);
                }
            }
            return result;
        }

        /// <summary>
        /// Descriptor counterpart of GetSupportedProperties, with the same non-internal test.
        /// </summary>
        public List<IsmPropertyInfo> GetSupportedPropertyInfos()
        {
            PropertyInfoFilter filter = delegate(IsmPropertyInfo info)
            {
                return !info.IsInternal;
            };

            return this.GetPropertyInfos(filter);
        }

        /// <summary>
        /// Accepts every descriptor, internal ones included.
        /// </summary>
        public List<IsmPropertyInfo> GetAllPropertyInfos()
        {
            PropertyInfoFilter filter = delegate(IsmPropertyInfo info) { return true; };

            return this.GetPropertyInfos(filter);
        }
    }
}
