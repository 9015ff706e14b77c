using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.DgnPlatformNET.DgnEC;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace Bentley.IModel.Core.BusinessData
{
    /// <summary>
    /// A base class which must be inherited from in order to persist a .NET type as a business object
    /// </summary>
    public class BaseClass
    {
        private IDgnECInstance instance;
        private IModel model;

        /// <summary>
        /// Gets or sets the DgnECInstance 
        /// </summary>
        public IDgnECInstance Instance
        {
            internal get 
            {
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        /// <summary>
        /// Gets or sets the IModel object 
        /// </summary>
        /// <remarks> This is set when the BaseClass (and inherited types) are instances are loaded via queries.
        /// The IModel will be null if the instance is created by the user.
        /// </remarks>
        public IModel IModel
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }

        public IModelElement Element
        {
            get
            {
                if (instance == null)
                    return null;
                else
                    return new IModelElement(model, instance.Element);
            }
        }

        private bool CanModify()
        {
            // Updates are allowed only on an open model not opened read-only; IModel must be set,
            // or this throws.
            if (!IModel._isOpen)
                return false;
            if (IModel.m_openOption == Core.FileOpenOption.READONLY)
                return false;
            // All systems go ...
            return true;
        }

        public bool Remove()
        {
            return true;
        }

        public void Update()
        {
            if (!CanModify())
                return;

            // First create an instance of the type with all of the properties
            // set as they should be.  Then do a copy from that instance to the
            // loaded instance using property names.  The only problem with this
            // is serializing and deserializing complex structures.  When we get 
            // to that we will just need to identify the leaves for copying.
            if (this.instance != null)
            {
                IECClass cl = ((instance as IECNamedValueContainer)).ClassDefinition;
                // A new blank instance of the same class is filled from this object's fields and
                // attributes, then its non-null values are copied onto the stored instance by
                // property name.
                IECInstance newInstance = cl.CreateInstance();
                Dynamics.HandleFields(this, newInstance);
                Dynamics.HandleAttributes(this, newInstance);
                foreach (ECProperty p in cl.Properties(true))
                {
                    // Null values in the new instance are skipped, so a property cleared on the
                    // object keeps its stored value.
                    if (!newInstance[p.Name].IsNull)
                    {
                        if (newInstance[p.Name].IsPrimitive)
                        {
                            Instance[p.Name].NativeValue = newInstance[p.Name].NativeValue;
                        }
                        else if (newInstance[p.Name].IsArray)
                        {
                            // Copies by position; the stored array must have at least as many
                            // elements as the new one, or ElementAt throws.
                            for (int i = 0; i < newInstance[p.Name].ContainedValues.Count(); i++)
                            {
                                Instance[p.Name].ContainedValues.ElementAt(i).NativeValue = newInstance[p.Name].ContainedValues.ElementAt(i).NativeValue;
                            }
                        }
                        else if (newInstance[p.Name].IsStruct)
                        {
                            for (int i = 0; i < newInstance[p.Name].ContainedValues.Count(); i++)
                            {
                                for (int ii = 0; ii < newInstance[p.Name].ContainedValues.Count(); ii++)
                                {
                                    // Struct members are matched by name, not by position, so
                                    // their order may differ between the two instances.
                                    string iname = Instance[p.Name].ContainedValues.ElementAt(ii).Property.Name;
                                    string niname = newInstance[p.Name].ContainedValues.ElementAt(i).Property.Name;
                                    if (iname == niname)
                                    {
                                        if (Instance[p.Name].ContainedValues.ElementAt(ii).IsPrimitive)
                                        {
                                            Instance[p.Name].ContainedValues.ElementAt(ii).NativeValue = newInstance[p.Name].ContainedValues.ElementAt(i).NativeValue;
                                        }
                                        else if (Instance[p.Name].ContainedValues.ElementAt(ii).IsArray)
                                        {
                                            for (int j = 0; j < newInstance[p.Name].ContainedValues.ElementAt(i).ContainedValues.Count(); j++)
                                            {
                                                Instance[p.Name].ContainedValues.ElementAt(ii).ContainedValues.ElementAt(j).NativeValue = newInstance[p.Name].ContainedValues.ElementAt(i).ContainedValues.ElementAt(j).NativeValue;
                                            }
                                        }
                                        ii++;
                                    }
                                }
                            }
                        }
                    }
                }
                // Nothing is persisted until WriteChanges; the property assignments above change
                // only the loaded instance.
                this.Instance.WriteChanges();
            }
        }

        public List<T> GetRelatedObjects<T>() where T : BaseClass, new()
        {
            List<T> objs = new List<T>();
            // We need to gather the relationships and return the objects to the related objects
            Dictionary<string, Dynamics> relatedObjects = new Dictionary<string, Dynamics>();
            if (model != null && instance != null)
            {
                // A throwaway T is created only to find the ECClass requested.
                T instance = Activator.CreateInstance<T>();
                Dynamics dynObject = new Dynamics(model, this.Instance);
                IECClass requestedClass = model.GetClass(instance);
                foreach (RelatedObjects b in dynObject.RelatedObjects.Values)
                {
                    // The Dynamics objects they contain are not those of the type requested, but rather its parents.
                    if (b.Relationship.Target.ECClass.Equals(requestedClass) ||
                        b.Relationship.Source.ECClass.Equals(requestedClass) ||
                        b.Relationship.Target.ECClass.IsOfClass(requestedClass.Name, requestedClass.Schema.Name) ||
                        b.Relationship.Source.ECClass.IsOfClass(requestedClass.Name, requestedClass.Schema.Name))
                    {
                        foreach (Dynamics c in b)
                        {
                            // The same instance can be reached through several relationships; its
                            // InstanceId is used so it is returned once.
                            if (!relatedObjects.Keys.Contains(c.ECInstance.InstanceId))
                            {
                                objs.Add(c.Cast<T>());
                                relatedObjects[c.ECInstance.InstanceId] = c;
                            }
                        }
                    }
                }
            }
            return objs;
        }
    }

    /// <summary>
    /// The DynamicProperty class wraps access to IECPropertyValue and allows for easier interaction with it
    /// </summary>
    abstract class DynamicProperty : DynamicObject
    {
        protected IECPropertyValue m_ecProperty;

        /// <summary>
        /// Create a new DynamicProperty, which is the base class of all three DynamicXXXProperty classes
        /// </summary>
        /// <param name="ecProperty">A handle to an ECPropertyValue</param>
        public DynamicProperty(IECPropertyValue ecProperty)
        {
            m_ecProperty = ecProperty;
        }

        /// <summary>
        /// Get access to the underlying IECPropertyValue
        /// </summary>
        /// <returns>The IECPropertyValue which is the backing store for this DynamicStructProperty class</returns>
        internal IECPropertyValue GetPropertyValue()
        {
            return m_ecProperty;
        }

        /// <summary>
        /// Get a Dynamic ECProperty given an IECPropertyValue
        /// </summary>
        /// <param name="ecProperty">The IECPropertyValue to create a Dynamic ECProperty for</param>
        /// <returns>If ecProperty is null, the return value is null. Otherwise the appropriate derived class of DynamicProperty is created and returned</returns>
        public static DynamicProperty CreateDynamicProperty(IECPropertyValue ecProperty)
        {
            if (ecProperty != null)
            {
                if (ecProperty.IsStruct)
                    return new DynamicStructProperty(ecProperty);
                else if (ecProperty.IsArray)
                    return new DynamicArrayProperty(ecProperty);
                else
                    return new DynamicNativeProperty(ecProperty);
            }
            return null;
        }
    }

    /// <summary>
    /// DynamicStructProperty wraps a C# dynamic object around an underlying IECPropertyValue  
    /// (that is initialized as being a IECStructValue). 
    /// </summary>
    class DynamicStructProperty : DynamicProperty
    {
        /// <summary>
        /// Initialize a new DynamicStructProperty
        /// </summary>
        /// <param name="ecProperty">The IECPropertyValue to wrap – this should have IsStruct == true in order to
        /// work properly</param>
        public DynamicStructProperty(IECPropertyValue ecProperty) : base(ecProperty) { }

        /// <summary>
        /// Attempt to find a ContainedValue (managed by IECPropertyValue) within the IECPropertyValue by name
        /// </summary>
        /// <param name="binder">The parameter binder</param>
        /// <param name="result">Either null or the IECPropertyValue which the referene maps to</param>
        /// <returns>true if the named member is found contained by this ECStructValue</returns>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            // Names are compared case-sensitively; an unknown member returns false, which makes
            // the dynamic call throw.
            IECPropertyValue returnedValue = m_ecProperty.ContainedValues.FirstOrDefault(p => ((IECNamed)p.Property).Name == binder.Name);
            if (returnedValue != null)
            {
                result = DynamicProperty.CreateDynamicProperty(returnedValue);
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Get the names of the IECPropertyValue children of this IECPropertyValue.
        /// </summary>
        /// <returns>Returns the names of all of the member ECPropertyValues or an empty enumeration of strings</returns>
        public override IEnumerable<string> GetDynamicMemberNames()
        {
            if (m_ecProperty.IsStruct)
                return m_ecProperty.ContainedValues.Select(p => ((IECNamed)p.Property).Name);
            return base.GetDynamicMemberNames();
        }

    }


    /// <summary>
    /// DynamicArrayProperty wraps an IECPropertyValue that is an array and exposes it as being a C# Dynamic.
    /// Elements in the array can be accessed using the array indexer []
    /// </summary>
    class DynamicArrayProperty : DynamicProperty
    {
        /// <summary>
        /// Initialize a new DynamicArrayProperty
        /// </summary>
        /// <param name="ecProperty">The IECPropertyValue to wrap – save that this should have IsArray == true</param>
        public DynamicArrayProperty(IECPropertyValue ecProperty) : base(ecProperty) { }

        /// <summary>
        /// Retrieve an element of the DynamicArrayProperty using an ordinal value rather than a name
        /// </summary>
        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            // Only the first index is used; a non-int index throws on the cast, and an index past
            // the end throws in ElementAt rather than returning false.
            int index = (int)indexes[0];
            var returnedValue = m_ecProperty.ContainedValues.ElementAt(index);
            if (returnedValue != null)
            {
                result = DynamicProperty.CreateDynamicProperty(returnedValue);
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }

    }


    /// <summary>
    /// This Class handles conversions for C# dynamics that are basic IECValues
    /// </summary>
    class DynamicNativeProperty : DynamicProperty
    {
        public DynamicNativeProperty(IECPropertyValue ecProperty) : base(ecProperty) { }

        /// <summary>
        /// Convert an IModel value to a C# value as given by the binder type 
        /// </summary>
        /// <remarks>This is used for C# dynamic management of underlying iModel properties</remarks>
        public override bool TryConvert(ConvertBinder binder, out object result)
        {
            if (m_ecProperty.TryGetNativeValue(out result))
            {
                // The conversion succeeds only when the requested type is exactly the stored
                // value's type: no widening, so an int value read as long fails. A null stored
                // value makes GetType throw.
                if (binder.Type == result.GetType())
                    return true;
            }
            return false;
        }
    }
}
