/*
 * Lets callers use their own data object as an EC instance. The class does not store property
 * values itself. CreateInstance(object) wraps the supplied data in a LightweightInstance, while
 * the parameterless overload refuses to run. Struct values and struct array members are built as
 * LightweightStructValue objects. Each typed accessor receives the instance data, per-property
 * data, an array index and the property value. At this level every getter and setter throws
 * CantConvert, and every Try getter returns false, so a derived class must override the virtual
 * ones to read or write the data directly.
 */
using System;

using Bentley.Geometry;
using Bentley.Geometry.Common;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Lightweight
    {
    /// <summary></summary>
    public class LightweightClass: ECClass, IECLightweightType
        {
        /// <summary>
        /// Holds the delegate exposed through IsReadOnlyDelegate. It stays null until a caller sets
        /// it, and nothing in this class invokes it.
        /// </summary>
        private ReadOnlyDelegate m_instanceReadOnlyDelegate;

        /// <summary></summary>
        public LightweightClass (string className, IECClass baseClass, bool isStruct) : base(className, baseClass, isStruct)
            { }
            
        /// <summary></summary>
        public LightweightClass (string className, IECClass baseClass) : base(className, baseClass, false)
            { }

        /// <summary></summary>
        public LightweightClass (string className, bool isStruct) : base(className, null, isStruct)
            { }
            
        /// <summary></summary>
        public LightweightClass (string className) : this(className, null, false)
            { }

        /// <summary></summary>
        public virtual IECInstance CreateInstance (object instanceData)
            {
            // A lightweight instance has nothing to wrap without data, so a null argument is
            // rejected with the same error key the parameterless overload uses.
            if (null == instanceData)
                throw new ECObjectsException.UnsupportedOperation("NeedInstanceDataForLightweight");
                        
            // The new instance is tied both to this class, which supplies the accessors, and to
            // the caller's data object.
            return new LightweightInstance (this, instanceData);
            }

        /// <summary>
        /// Create an IECInstance for this IECLightweightType using the passed in instance data. If you were you to use this
        /// instance to set values on it instead of the more efficient mechanism of directly manipulating the data, you would need
        /// to create your own IECPropertyValue derived classes in your IECLightweightType derived class.
        /// </summary>
        /// <returns>An IECInstance that can be populated using the IECInstance Set methods.</returns>
        public override IECInstance CreateInstance()
            {
            // This overrides ECClass.CreateInstance(), which would otherwise call
            // CreateInstance(0) and build a plain ECInstance. CreateInstance(int) is not
            // overridden here, so calling that overload directly still reaches the ECClass
            // version.
            throw new ECObjectsException.UnsupportedOperation ("NeedInstanceDataForLightweight");
            }

        /// <summary>Return an ECStructValue for this property being a struct.</summary>
        /// <param name="property"></param>
    /// <param name="container"></param>
        public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
            {
            // An array index of -1 marks a standalone struct value rather than an array slot, the
            // same convention ECClass.CreateValue uses. Note the argument order is container
            // first, then property.
            return new LightweightStructValue (container, property, -1);
            }

        /// <summary>Create a value as an array member of an IECArrayValue.</summary>
        /// <param name="owningArray"></param>
        /// <param name="arrayIndex"></param>
        /// <returns></returns>
        public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
            {
            // Uses the owning array's property together with the element's slot index. owningArray
            // is dereferenced immediately, so it must not be null.
            return new LightweightStructValue (owningArray, owningArray.Property, arrayIndex);
            }

        /// <summary></summary>
        public virtual string GetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // CantConvert takes the source kind first and the target kind second, so getters read
            // "Struct" to the requested type.
            throw new ECObjectsException.CantConvert ("Struct", "String");
            }
            
        /// <summary></summary>
        public virtual bool TryGetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {    
            // Try getters report failure without throwing and set the out value to its default.
            // Callers therefore see null, 0 or 0.0 alongside false.
            stringValue = null;            
            return false;
            }

        /// <summary></summary>
        public string GetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // This method is not virtual, so it throws even if a derived class overrides
            // GetStringValue.
            throw new ECObjectsException.CantConvert ("Struct", "XmlString");
            }
            
        /// <summary></summary>
        public virtual bool TryGetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {       
            // The XML form is produced by the string Try getter. If a derived class overrides
            // TryGetStringValue, this method follows that override; otherwise it returns false
            // with a null string.
            return TryGetStringValue (instanceData, propertyData, arrayIndex, propVal, out stringValue);
            }
        
        /// <summary></summary>
        public virtual int GetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            throw new ECObjectsException.CantConvert ("Struct", "Int");
            }
            
        /// <summary></summary>
        public virtual bool TryGetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue)
            {    
            intValue = 0;            
            return false;
            }

        /// <summary></summary>
        public virtual double GetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            throw new ECObjectsException.CantConvert ("Struct", "Double");
            }
            
        /// <summary></summary>
        public virtual bool TryGetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue)
            {    
            doubleValue = 0.0;            
            return false;
            }

        /// <summary></summary>
        public virtual object GetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            throw new ECObjectsException.CantConvert ("Struct", "Native");
            }

        /// <summary></summary>
        public virtual bool TryGetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object nativeValue)
            {
            nativeValue = null;
            return false;
            }            
        
        /// <summary></summary>
        public virtual IGeometry GetGeometryValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // Unlike the other accessors, the geometry exception is passed through
            // ThrowingPolicy.Apply before being thrown.
            throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.CantConvert ("Struct", "geometry"));
            }
            
        /// <summary></summary>
        public virtual bool TryGetGeometryValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out IGeometry geometryValue)
            {
            geometryValue = null;
            return false;
            }            
        
        /// <summary></summary>
        public virtual void SetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            // Setters reverse the argument order of getters, giving the incoming value's kind
            // first and "Struct" as the target.
            throw new ECObjectsException.CantConvert ("String", "Struct");
            }

        /// <summary></summary>
        public virtual void SetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
            {
            throw new ECObjectsException.CantConvert ("Int", "Struct");
            }

        /// <summary></summary>
        public virtual void SetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
            {
            throw new ECObjectsException.CantConvert ("Double", "Struct");
            }

        /// <summary></summary>
    public void SetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            // Not virtual, so a derived class cannot replace this method, and setting an XML
            // string always throws.
            throw new ECObjectsException.CantConvert ("XmlString", "Struct");
            }

        /// <summary></summary>
        public virtual void SetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
            {
            throw new ECObjectsException.CantConvert ("Native", "Struct");
            }

        /// <summary></summary>
        public virtual void SetGeometryValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, IGeometry value)
            {
            // Like GetGeometryValue, this exception is routed through ThrowingPolicy.Apply.
            throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.CantConvert ("geometry", "Struct"));
            }

        /// <summary></summary>
    public ReadOnlyDelegate IsReadOnlyDelegate
            {
            // Returns whatever delegate was last assigned, including null.
            get { return m_instanceReadOnlyDelegate; }
            // Any delegate is accepted without checks, and assigning null clears the stored one.
            set { m_instanceReadOnlyDelegate = value; }
            }
        }
    }
