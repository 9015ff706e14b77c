/*
 * Defines the abstract base for ECInstances whose property data lives in native memory. Subclasses
 * supply the native enabler, a typed getter and setter for each value type, and null, read-only
 * and array handling, each keyed by a BasePropertyValue. The base builds the public ECInstance
 * surface on these. Lookups by access string go to BasePropertyValue.FindPropertyValue from the
 * class root with the native enabler. Enumeration wraps the list from GetPropertyValues, and
 * ContainsValues asks the subclass. The two CreatePropertyValueForStructArrayEntry overloads
 * resolve a struct array entry's class before building its property value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Bentley.Geometry;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using System.Runtime.CompilerServices;

using Bentley.DgnPlatformNET.DgnEC.NativeBacked;
using COMPILER_INFO = System.Runtime.CompilerServices;
using SWIG = System.Runtime.InteropServices;


namespace Bentley.DgnPlatformNET.DgnEC
    {
    using DPoint3d = Bentley.Geometry.DPoint3d;
    using DPoint2d = Bentley.Geometry.DPoint2d;
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [DefaultMember("Item")]
    public abstract partial class NativeBackedInstance : ECInstance
        {
        internal abstract List<BasePropertyValue> GetPropertyValues (BasePropertyValue propertyValue, bool includeNullValues);
        /// <summary>
        /// This overload backs GetEnumerator, which passes its includeAll flag straight through.
        /// </summary>
        internal abstract List<BasePropertyValue> GetPropertyValues (bool includeNullValues);
        /// <summary>
        /// The returned pointer is handed to BasePropertyValue.FindPropertyValue for every lookup
        /// by access string.
        /// </summary>
        internal abstract unsafe Bentley.EC.ECEnabler* GetNativeEnablerP ();

        internal abstract bool InstanceContainsValues ();
        /// <summary>
        /// There is one getter and one setter per primitive value type, and each takes the
        /// BasePropertyValue that identifies the property being read or written.
        /// </summary>
        internal abstract int GetIntegerValue (BasePropertyValue propertyValue);
        internal abstract long GetLongValue (BasePropertyValue propertyValue);
        internal abstract double GetDoubleValue (BasePropertyValue propertyValue);
        internal abstract string GetStringValue (BasePropertyValue propertyValue);
        internal abstract bool GetBooleanValue (BasePropertyValue propertyValue);
        internal abstract DPoint2d GetPoint2DValue (BasePropertyValue propertyValue);
        internal abstract DPoint3d GetPoint3DValue (BasePropertyValue propertyValue);
        internal abstract DateTime GetDateTimeValue (BasePropertyValue propertyValue);
        internal abstract byte[] GetBinaryValue (BasePropertyValue propertyValue);
        internal abstract void SetLongValue (BasePropertyValue propertyValue, long value);
        internal abstract void SetIntegerValue (BasePropertyValue propertyValue, int value);
        internal abstract void SetStringValue (BasePropertyValue propertyValue, string value);
        internal abstract void SetDoubleValue (BasePropertyValue propertyValue, double value);
        internal abstract void SetBooleanValue (BasePropertyValue propertyValue, bool value);
        internal abstract void SetPoint2DValue (BasePropertyValue propertyValue, DPoint2d value);
        internal abstract void SetPoint3DValue (BasePropertyValue propertyValue, DPoint3d value);
        internal abstract void SetDateTimeValue (BasePropertyValue propertyValue, DateTime value);
        internal abstract void SetBinaryValue (BasePropertyValue propertyValue, byte[] value);
        /// <summary>
        /// Null and read-only state are queried per property value, separately from the typed
        /// getters.
        /// </summary>
        internal abstract bool IsNullProperty (BasePropertyValue propertyValue);
        internal abstract void SetPropertyToNull (BasePropertyValue propertyValue);
        internal abstract bool IsPropertyReadOnly (BasePropertyValue propertyValue);
        internal abstract bool IsFixedSizeArray (BasePropertyValue propertyValue);
        internal abstract int GetArraySize (BasePropertyValue propertyValue);

        internal abstract unsafe Bentley.EC.ECEnabler* GetNativeStructEnablerP (BasePropertyValue propertyValue);
        internal abstract StructArrayEntryPropertyValue CreateStructArrayEntryPropertyValue (ECValueAccessor structArrayEntryValueAccessor, IECProperty prop);
        /// <summary>
        /// wcharAccessString is a native char pointer, so callers must keep its memory fixed for
        /// the duration of the call.
        /// </summary>
        internal abstract unsafe StructArrayEntryPropertyValue GetStructArrayEntry (StructArrayPropertyValue structArrayPropertyValue, int index, ECValueAccessor structArrayValueAccessor, bool createPropertyIfNotFound, char* wcharAccessString, IECClass entryType);
        internal abstract unsafe IECPropertyValue GetPrimitiveArrayEntry (ArrayPropertyValue arrayProp, int index, ECValueAccessor arrayValueAccessor, bool createPropertyIfNotFound, char* wcharAccessString);
        internal abstract void RemoveArrayEntry (BasePropertyValue propertyValue, int index);

        /// <summary>
        /// The constructor is internal, so only code in this assembly can derive from this class.
        /// </summary>
        internal NativeBackedInstance (IECClass ecClass)
            : base (ecClass)
            {
            }

        /// <summary>
        /// Turns the native schema and class names into managed strings with new string(char*),
        /// which reads up to the terminating zero. Returns null when the property is not an array.
        /// If the entry's class name differs from the name of the array's element type, the class
        /// is looked up in the named schema. The lookup uses this instance's schema version and the
        /// default SchemaMatchType, and a failed lookup returns null. So an entry named
        /// ColoredPoint in an array of Point uses ColoredPoint.
        /// </summary>
        internal unsafe StructArrayEntryPropertyValue CreatePropertyValueForStructArrayEntry (Bentley.EC.ECValueAccessor* structArrayEntryValueAccessor, char* schemaName, char* className, IECProperty structArrayProperty)
            {
            string swn = new string (schemaName);
            string scn = new string (className);

            IECArrayType arrayType = structArrayProperty.Type as IECArrayType;
            if (null == arrayType)
                return null;

            IECClass structType = arrayType.ElementType as IECClass;
            if (structType.Name != scn)
                {
                IECSchema schema = this.ClassDefinition.Schema;
                structType = DgnECManager.Manager.FindClassByName (scn, swn, (uint) schema.VersionMajor, (uint) schema.VersionMinor, default (SchemaMatchType), schema);
                if (null == structType)
                    return null;
                }

            // The native accessor is wrapped in a new managed ECValueAccessor before the entry is
            // built.
            return BasePropertyValue.CreateStructArrayEntryPropertyValue (structArrayProperty, this, new ECValueAccessor (structArrayEntryValueAccessor), structType);
            }
        /// <summary>
        /// Resolves the class the same way as the pointer overload, but takes managed strings and
        /// passes the accessor through unchanged.
        /// </summary>
        internal StructArrayEntryPropertyValue CreatePropertyValueForStructArrayEntry (ECValueAccessor structArrayEntryValueAccessor, string schemaName, string wclassName, IECProperty structArrayProperty)
            {
            IECArrayType arrayType = structArrayProperty.Type as IECArrayType;
            if (null == arrayType)
                return null;

            IECClass structType = arrayType.ElementType as IECClass;
            // Only the class name is compared; schemaName matters only when the lookup runs.
            if (structType.Name != wclassName)
                {
                IECSchema schema = this.ClassDefinition.Schema;
                structType = DgnECManager.Manager.FindClassByName (wclassName, schemaName, (uint) schema.VersionMajor, (uint) schema.VersionMinor, default (SchemaMatchType), schema);
                if (null == structType)
                    return null;
                }

            return BasePropertyValue.CreateStructArrayEntryPropertyValue (structArrayProperty, this, structArrayEntryValueAccessor, structType);
            }

        public override unsafe IECPropertyValue FindPropertyValue (string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
            {
            // A null parent accessor makes the search start at the top of ClassDefinition, using
            // the native enabler from the subclass.
            return BasePropertyValue.FindPropertyValue (this, this.ClassDefinition, (ECValueAccessor) null, this.GetNativeEnablerP(), accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
            }

        public override IECPropertyValue GetPropertyValue (string accessor)
            {
            // All three create flags are false, so reading a value never adds a property, struct
            // or array.
            return FindPropertyValue (accessor, false, false, false);
            }

        // IEnumerable
        public override IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
            {
            // The list is built when GetEnumerator is called and then wrapped in a
            // PropertyValueEnumerator.
            return new PropertyValueEnumerator (this.GetPropertyValues (includeAll).GetEnumerator ());
            }

        // IEnumerable
        public override IEnumerator<IECPropertyValue> GetEnumerator ()
            {
            // Passes false, so a plain foreach over the instance does not request all properties.
            return this.GetEnumerator (false);
            }

        public override bool ContainsValues
            {
            get
                {
                return this.InstanceContainsValues ();
                }
            }
        }
    }
