// The members that 088's classes owe to their interfaces and abstract bases.
// Where the class's job runs over the stand-in's design file (EC values, element EC instances, change
// records) they do that work; enumerators over native collections that the stand-in has no store for (views,
// view groups, levels' native iterators, pick lists, text table styles, raster clips, unit tables, line style
// components) are empty, and formatting, display rules and parameter transforms that only the native core would
// do answer plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.Expressions;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.DgnEC.NativeBacked;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    using DPoint3d = Bentley.Geometry.DPoint3d;
    using DPoint2d = Bentley.Geometry.DPoint2d;

    /// <summary>A provider of EC instances in design files, registered with the DgnECManager.</summary>
    public partial interface IDgnECProvider
        {
        ushort ID { get; }
        string Name { get; set; }
        string DisplayLabel { get; set; }
        bool IsDisplayLabelDefined { get; }
        DgnECHostType HostType { get; }
        }

    // ---- Values of a native-backed instance, kept per access string
    public abstract partial class NativeBackedInstance
        {
        internal readonly Dictionary<string, object> m_values = new Dictionary<string, object> ();
        internal readonly Dictionary<string, int> m_arraySizes = new Dictionary<string, int> ();

        /// <summary>Releases the instance's native resources.</summary>
        public virtual void Dispose () { }

        static string Key (BasePropertyValue pv) { return pv.ArrayIndex >= 0 ? pv.AccessString + "[" + pv.ArrayIndex + "]" : pv.AccessString; }
        internal object ValueOf (BasePropertyValue pv) { object v; return m_values.TryGetValue (Key (pv), out v) ? v : null; }
        internal T ValueOf<T> (BasePropertyValue pv) { object v = ValueOf (pv); return null == v ? default (T) : (T)v; }
        internal void Store (BasePropertyValue pv, object value)
            {
            if (IsReadOnly)
                throw new ECObjectsException.ReadOnly ();
            if (null == value) m_values.Remove (Key (pv)); else m_values[Key (pv)] = value;
            }

        internal static unsafe void SetInstanceLongValue (Bentley.EC.IECInstance* native, NativeBackedInstance instance, BasePropertyValue pv, long value) { instance.Store (pv, value); }
        internal static unsafe void SetInstanceIntegerValue (Bentley.EC.IECInstance* native, NativeBackedInstance instance, BasePropertyValue pv, int value) { instance.Store (pv, value); }
        internal static unsafe void SetInstanceStringValue (Bentley.EC.IECInstance* native, NativeBackedInstance instance, BasePropertyValue pv, string value) { instance.Store (pv, value); }
        internal static unsafe void SetInstanceDoubleValue (Bentley.EC.IECInstance* native, NativeBackedInstance instance, BasePropertyValue pv, double value) { instance.Store (pv, value); }
        internal static unsafe void SetInstanceBooleanValue (Bentley.EC.IECInstance* native, NativeBackedInstance instance, BasePropertyValue pv, bool value) { instance.Store (pv, value); }
        internal static unsafe void SetInstancePoint2DValue (Bentley.EC.IECInstance* native, NativeBackedInstance instance, BasePropertyValue pv, DPoint2d value) { instance.Store (pv, value); }
        internal static unsafe void SetInstancePoint3DValue (Bentley.EC.IECInstance* native, NativeBackedInstance instance, BasePropertyValue pv, DPoint3d value) { instance.Store (pv, value); }
        internal static unsafe void SetInstanceDateTimeValue (Bentley.EC.IECInstance* native, NativeBackedInstance instance, BasePropertyValue pv, DateTime value) { instance.Store (pv, value); }

        /// <summary>The property values of the instance (propertyValue null) or of a struct or array value.</summary>
        internal unsafe List<BasePropertyValue> GetPropertyValuesForInstance (Bentley.EC.IECInstance* native, BasePropertyValue propertyValue, bool includeNullValues)
            {
            List<BasePropertyValue> list = new List<BasePropertyValue> ();
            if (null == propertyValue)
                {
                int index = 0;
                foreach (IECProperty prop in ClassDefinition)
                    {
                    BasePropertyValue pv = BasePropertyValue.CreatePropertyValue (prop, this, new ECValueAccessor (this, index++));
                    if (null != pv && (includeNullValues || !IsNullProperty (pv)))
                        list.Add (pv);
                    }
                }
            else if (propertyValue.IsArray)
                {
                for (int i = 0; i < GetArraySize (propertyValue); i++)
                    {
                    IECPropertyValue entry = propertyValue is ArrayPropertyValue ? GetPrimitiveArrayEntry ((ArrayPropertyValue)propertyValue, i, propertyValue.ValueAccessor, true, null) : null;
                    if (entry is BasePropertyValue bp && (includeNullValues || !IsNullProperty (bp)))
                        list.Add (bp);
                    }
                }
            return list;
            }

        internal int ArraySizeOf (BasePropertyValue pv) { int n; return m_arraySizes.TryGetValue (pv.AccessString, out n) ? n : 0; }
        internal void RemoveEntry (BasePropertyValue pv, int index)
            {
            int n = ArraySizeOf (pv);
            if (index < 0 || index >= n)
                throw new ArgumentOutOfRangeException ("index");
            for (int i = index; i < n - 1; i++)
                {
                object next; string from = pv.AccessString + "[" + (i + 1) + "]", to = pv.AccessString + "[" + i + "]";
                if (m_values.TryGetValue (from, out next)) m_values[to] = next; else m_values.Remove (to);
                }
            m_values.Remove (pv.AccessString + "[" + (n - 1) + "]");
            m_arraySizes[pv.AccessString] = n - 1;
            }
        }

    public partial class DgnECInstance
        {
        internal unsafe Bentley.DgnPlatform.DgnECInstance* m_nativeInstance;

        internal unsafe DgnECInstance (IECClass ecClass, Bentley.DgnPlatform.DgnECInstance* instance) : base (ecClass) { m_nativeInstance = instance; }

        internal override unsafe List<BasePropertyValue> GetPropertyValues (BasePropertyValue propertyValue, bool includeNullValues) { return GetPropertyValuesForInstance (null, propertyValue, includeNullValues); }
        internal override List<BasePropertyValue> GetPropertyValues (bool includeNullValues) { return GetPropertyValues (null, includeNullValues); }
        internal override unsafe Bentley.EC.ECEnabler* GetNativeEnablerP () { return null; }
        internal override bool InstanceContainsValues () { return m_values.Count > 0; }
        internal override int GetIntegerValue (BasePropertyValue pv) { return ValueOf<int> (pv); }
        internal override long GetLongValue (BasePropertyValue pv) { return ValueOf<long> (pv); }
        internal override double GetDoubleValue (BasePropertyValue pv) { return ValueOf<double> (pv); }
        internal override string GetStringValue (BasePropertyValue pv) { return ValueOf<string> (pv); }
        internal override bool GetBooleanValue (BasePropertyValue pv) { return ValueOf<bool> (pv); }
        internal override DPoint2d GetPoint2DValue (BasePropertyValue pv) { return ValueOf<DPoint2d> (pv); }
        internal override DPoint3d GetPoint3DValue (BasePropertyValue pv) { return ValueOf<DPoint3d> (pv); }
        internal override DateTime GetDateTimeValue (BasePropertyValue pv) { return ValueOf<DateTime> (pv); }
        internal override byte[] GetBinaryValue (BasePropertyValue pv) { return ValueOf<byte[]> (pv); }
        internal override void SetLongValue (BasePropertyValue pv, long value) { Store (pv, value); }
        internal override void SetIntegerValue (BasePropertyValue pv, int value) { Store (pv, value); }
        internal override void SetStringValue (BasePropertyValue pv, string value) { Store (pv, value); }
        internal override void SetDoubleValue (BasePropertyValue pv, double value) { Store (pv, value); }
        internal override void SetBooleanValue (BasePropertyValue pv, bool value) { Store (pv, value); }
        internal override void SetPoint2DValue (BasePropertyValue pv, DPoint2d value) { Store (pv, value); }
        internal override void SetPoint3DValue (BasePropertyValue pv, DPoint3d value) { Store (pv, value); }
        internal override void SetDateTimeValue (BasePropertyValue pv, DateTime value) { Store (pv, value); }
        internal override void SetBinaryValue (BasePropertyValue pv, byte[] value) { Store (pv, value); }
        internal override bool IsNullProperty (BasePropertyValue pv) { return null == ValueOf (pv); }
        internal override void SetPropertyToNull (BasePropertyValue pv) { Store (pv, null); }
        internal override bool IsPropertyReadOnly (BasePropertyValue pv) { return IsReadOnly; }
        internal override bool IsFixedSizeArray (BasePropertyValue pv) { return false; }
        internal override int GetArraySize (BasePropertyValue pv) { return ArraySizeOf (pv); }
        internal override unsafe Bentley.EC.ECEnabler* GetNativeStructEnablerP (BasePropertyValue pv) { return null; }
        internal override StructArrayEntryPropertyValue CreateStructArrayEntryPropertyValue (ECValueAccessor accessor, IECProperty prop) { return CreatePropertyValueForStructArrayEntry (accessor, ((IECClass)((IECArrayType)prop.Type).ElementType).Schema.Name, ((IECClass)((IECArrayType)prop.Type).ElementType).Name, prop); }
        internal override unsafe StructArrayEntryPropertyValue GetStructArrayEntry (StructArrayPropertyValue array, int index, ECValueAccessor accessor, bool createPropertyIfNotFound, char* accessString, IECClass entryType)
            {
            if (index >= ArraySizeOf (array)) { if (!createPropertyIfNotFound) return null; m_arraySizes[array.AccessString] = index + 1; }
            return CreateStructArrayEntryPropertyValue (new ECValueAccessor (this, array.ValueAccessor.m_locationList.Count > 0 ? array.ValueAccessor[0].PropertyIndex : 0, index), array.Property);
            }
        internal override unsafe IECPropertyValue GetPrimitiveArrayEntry (ArrayPropertyValue array, int index, ECValueAccessor accessor, bool createPropertyIfNotFound, char* accessString)
            {
            if (index >= ArraySizeOf (array)) { if (!createPropertyIfNotFound) return null; m_arraySizes[array.AccessString] = index + 1; }
            BasePropertyValue entry = BasePropertyValue.CreatePropertyValue (this, new ECValueAccessor (this, array.ValueAccessor.m_locationList.Count > 0 ? array.ValueAccessor[0].PropertyIndex : 0, index));
            if (null != entry) entry.SetArrayIndex (index);
            return entry;
            }
        internal override void RemoveArrayEntry (BasePropertyValue pv, int index) { RemoveEntry (pv, index); }
        }

    public partial class StandaloneECInstance
        {
        internal override List<BasePropertyValue> GetPropertyValues (bool includeNullValues) { return GetPropertyValues (null, includeNullValues); }
        internal override bool InstanceContainsValues () { return m_values.Count > 0; }
        internal override int GetIntegerValue (BasePropertyValue pv) { return ValueOf<int> (pv); }
        internal override long GetLongValue (BasePropertyValue pv) { return ValueOf<long> (pv); }
        internal override double GetDoubleValue (BasePropertyValue pv) { return ValueOf<double> (pv); }
        internal override string GetStringValue (BasePropertyValue pv) { return ValueOf<string> (pv); }
        internal override bool GetBooleanValue (BasePropertyValue pv) { return ValueOf<bool> (pv); }
        internal override DPoint2d GetPoint2DValue (BasePropertyValue pv) { return ValueOf<DPoint2d> (pv); }
        internal override DPoint3d GetPoint3DValue (BasePropertyValue pv) { return ValueOf<DPoint3d> (pv); }
        internal override DateTime GetDateTimeValue (BasePropertyValue pv) { return ValueOf<DateTime> (pv); }
        internal override byte[] GetBinaryValue (BasePropertyValue pv) { return ValueOf<byte[]> (pv); }
        internal override void SetBinaryValue (BasePropertyValue pv, byte[] value) { Store (pv, value); }
        internal override bool IsNullProperty (BasePropertyValue pv) { return null == ValueOf (pv); }
        internal override void SetPropertyToNull (BasePropertyValue pv) { Store (pv, null); }
        internal override bool IsPropertyReadOnly (BasePropertyValue pv) { return IsReadOnly; }
        internal override bool IsFixedSizeArray (BasePropertyValue pv) { return false; }
        internal override int GetArraySize (BasePropertyValue pv) { return ArraySizeOf (pv); }
        internal override unsafe Bentley.EC.ECEnabler* GetNativeStructEnablerP (BasePropertyValue pv) { return null; }
        internal override StructArrayEntryPropertyValue CreateStructArrayEntryPropertyValue (ECValueAccessor accessor, IECProperty prop) { return CreatePropertyValueForStructArrayEntry (accessor, ((IECClass)((IECArrayType)prop.Type).ElementType).Schema.Name, ((IECClass)((IECArrayType)prop.Type).ElementType).Name, prop); }
        internal override unsafe StructArrayEntryPropertyValue GetStructArrayEntry (StructArrayPropertyValue array, int index, ECValueAccessor accessor, bool createPropertyIfNotFound, char* accessString, IECClass entryType)
            {
            if (index >= ArraySizeOf (array)) { if (!createPropertyIfNotFound) return null; m_arraySizes[array.AccessString] = index + 1; }
            return CreateStructArrayEntryPropertyValue (new ECValueAccessor (this, array.ValueAccessor.m_locationList.Count > 0 ? array.ValueAccessor[0].PropertyIndex : 0, index), array.Property);
            }
        internal override unsafe IECPropertyValue GetPrimitiveArrayEntry (ArrayPropertyValue array, int index, ECValueAccessor accessor, bool createPropertyIfNotFound, char* accessString)
            {
            if (index >= ArraySizeOf (array)) { if (!createPropertyIfNotFound) return null; m_arraySizes[array.AccessString] = index + 1; }
            BasePropertyValue entry = BasePropertyValue.CreatePropertyValue (this, new ECValueAccessor (this, array.ValueAccessor.m_locationList.Count > 0 ? array.ValueAccessor[0].PropertyIndex : 0, index));
            if (null != entry) entry.SetArrayIndex (index);
            return entry;
            }
        internal override void RemoveArrayEntry (BasePropertyValue pv, int index) { RemoveEntry (pv, index); }
        }

    // ---- Element-held instances
    public abstract partial class DgnECDInstance
        {
        /// <summary>Writes the instance's values to the element it lives on.</summary>
        public virtual StatusInt WriteChanges () { return StatusInt.Error; }
        /// <summary>Schedules the instance's values to be written with the element.</summary>
        public virtual StatusInt ScheduleChanges (Element elementToModify) { return StatusInt.Error; }
        /// <summary>Hands the managed instance's changes to the native instance it wraps.</summary>
        internal virtual unsafe void SynchNativeInstance (Bentley.DgnPlatform.DgnECInstance* nativeInstance) { }
        }

    internal partial class DgnNativeBackedECDInstance
        {
        public virtual ECOStatus SetPropertyToNull (ECDValue propertyValue) { return SetPrimitiveValue (propertyValue, (object)null); }

        /// <summary>Sets the value in the instance's loaded values (an array entry where the value has an array index).</summary>
        ECOStatus SetPrimitiveValue (ECDValue ecdValue, object value)
            {
            if (IsReadOnly)
                throw new ECObjectsException.ReadOnly ();
            if (!EnsureValuesLoaded ())
                throw new ECObjectsException.ArgumentError ("FailedToGetValueForProperty", ecdValue.Property.Name);
            int propertyIndex = (int)ecdValue.Layout.PropertyIndex;
            if (null == m_values || propertyIndex >= m_values.Length)
                throw new ECObjectsException.ArgumentError ("FailedToGetValueForProperty", ecdValue.Property.Name);
            object[] array = m_values[propertyIndex] as object[];
            if (-1 != ecdValue.ArrayIndex && null != array)
                array[ecdValue.ArrayIndex] = value;
            else
                m_values[propertyIndex] = value;
            return ECOStatus.Success;
            }
        }

    public partial class DgnECDRelationshipInstance
        {
        IDgnECInstance Held { get { return (m_source as IDgnECInstance) ?? (m_target as IDgnECInstance); } }
        public virtual DgnFile File { get { return Held?.File; } }
        public virtual DgnModelRef ModelRef { get { return Held?.ModelRef; } }
        public virtual Element Element { get { return Held?.Element; } }
        public virtual ushort ProviderId { get { return null == Held ? (ushort)0 : Held.ProviderId; } }
        public virtual uint LocalId { get { return 0; } }
        public virtual bool HasPathBasedId { get { return null != Held && Held.HasPathBasedId; } }
        }

    internal partial class DgnECProvider { }

    // ---- Query collections and enumerators
    public partial class DgnECInstanceCollection
        {
        internal List<IDgnECInstance> m_instances;
        internal DgnECInstanceCollection (List<IDgnECInstance> instances) { m_instances = instances; }
        /// <summary>Gets an enumerator over the found DgnECInstances.</summary>
        public virtual IEnumerator<IDgnECInstance> GetEnumerator () { return (m_instances ?? new List<IDgnECInstance> ()).GetEnumerator (); }
        }

    internal partial class DgnECInstanceEnumerator
        {
        internal IDgnECInstance m_current;
        public virtual IDgnECInstance Current { get { return m_current; } }
        }

    internal partial class DgnECRelationshipEnumerator
        {
        internal IDgnECRelationshipInstance m_current;
        public virtual IDgnECRelationshipInstance Current { get { return m_current; } }
        }

    internal partial class DgnECDInstanceEnumerator
        {
        internal DgnECDInstance m_current;
        public virtual DgnECDInstance Current { get { return m_current; } }
        }

    public partial class DgnECRelationshipInstanceCollection
        {
        internal List<IDgnECRelationshipInstance> m_instances = new List<IDgnECRelationshipInstance> ();
        public virtual IEnumerator<IDgnECRelationshipInstance> GetEnumerator () { return m_instances.GetEnumerator (); }
        }

    internal partial class DgnInstanceChangeRecords
        {
        public IEnumerator<Bentley.EC.Persistence.InstanceChangeRecord> GetEnumerator () { return (m_changes ?? new List<Bentley.EC.Persistence.InstanceChangeRecord> ()).GetEnumerator (); }
        }

    internal partial class DgnECRelationshipInstanceEnumerator
        {
        public virtual bool MoveNext () { return false; }
        public virtual void Reset () { }
        }

    internal partial class DgnECRelationshipInstanceFilterEnumerator
        {
        public virtual bool MoveNext ()
            {
            if (null == m_relationshipEnumerator)
                return false;
            while (m_relationshipEnumerator.MoveNext ())
                {
                IECRelationshipInstance r = m_relationshipEnumerator.Current;
                if (null == m_relationshipClass || (r.ClassDefinition.Name == m_relationshipClass.Name && r.ClassDefinition.Schema.Name == m_relationshipClass.Schema.Name))
                    return true;
                }
            return false;
            }
        }

    // ---- Query criteria
    public partial class PropertyCriterion
        {
        public override string ExpressionString { get { return ToString (); } }
        }

    public partial class ClassCriterion
        {
        public override string ExpressionString { get { return string.Format ("{0}{1}IsOfClass(\"{2}\", \"{3}\")", m_testPositive ? "" : "!", null == m_symbolName ? "this." : m_symbolName + ".", m_classname, m_schemaname); } }
        }

    // ---- Repository connections
    public partial class DgnFileRepositoryConnection
        {
        public override bool LoadModels () { return null != DgnFile; }
        public override IEnumerable<string> DiscoverSchemas () { return DgnECManager.Manager.SchemasKeptInFile (DgnFile); }
        }

    public partial class DgnPathBasedRepositoryConnection
        {
        public override DgnFile DgnFile { get { return m_hostFile; } }
        public override IEnumerable<string> DiscoverSchemas () { return DgnECManager.Manager.SchemasKeptInFile (m_hostFile); }
        }

    // ---- Parameter transforms applied to a native instance: the stand-in's native instances keep no values
    internal partial class DgnECDTransformation { internal override unsafe ECOStatus Apply (Bentley.DgnPlatform.DgnECInstance* nativeInstance) { return ECOStatus.Success; } }
    internal partial class AddArrayElementsTransformation { internal override unsafe ECOStatus Apply (Bentley.DgnPlatform.DgnECInstance* nativeInstance) { return ECOStatus.Success; } }
    internal partial class RemoveArrayElementTransformation { internal override unsafe ECOStatus Apply (Bentley.DgnPlatform.DgnECInstance* nativeInstance) { return ECOStatus.Success; } }
    internal partial class InsertArrayElementTransformation { internal override unsafe ECOStatus Apply (Bentley.DgnPlatform.DgnECInstance* nativeInstance) { return ECOStatus.Success; } }

    public partial class DgnExtendedTypeHelper
        {
        public virtual Type LocateTypeConverter (string name, bool forArrayMember) { return forArrayMember ? typeof (ECStandardArrayMemberTypeConverter) : typeof (ECStandardTypeConverter); }
        public virtual IECPropertyValueFormatter LocatePropertyValueFormatter (string name) { return new ECStandardTypeConverter (); }
        public virtual Type GetDisplayType (IECProperty prop, bool forArrayMember) { return null; }
        public virtual Bentley.Units.Core.UnitInfo GetUnits (IECPropertyValue propertyValue, bool forArrayMember) { return null; }
        }
    }

namespace Bentley.DgnPlatformNET
    {

    // ---- Formatters: the native formatter is the base pointer
    public partial class AreaFormatter
        {
        internal override unsafe Bentley.DoubleFormatterBase* GetFormatterBaseP () { return (Bentley.DoubleFormatterBase*)m_native; }
        internal override unsafe Bentley.DgnPlatform.AreaOrVolumeFormatterBase* GetAreaFormatterBaseP () { return (Bentley.DgnPlatform.AreaOrVolumeFormatterBase*)m_native; }
        }
    public partial class VolumeFormatter
        {
        internal override unsafe Bentley.DoubleFormatterBase* GetFormatterBaseP () { return (Bentley.DoubleFormatterBase*)m_native; }
        internal override unsafe Bentley.DgnPlatform.AreaOrVolumeFormatterBase* GetAreaFormatterBaseP () { return (Bentley.DgnPlatform.AreaOrVolumeFormatterBase*)m_native; }
        }
    public partial class DistanceFormatter { internal override unsafe Bentley.DoubleFormatterBase* GetFormatterBaseP () { return (Bentley.DoubleFormatterBase*)m_native; } }
    public partial class DoubleFormatter { internal override unsafe Bentley.DoubleFormatterBase* GetFormatterBaseP () { return (Bentley.DoubleFormatterBase*)m_native; } }

    // ---- Display rule actions: a clone for another file shares the native action
    public partial class ElementDisplayAction { public override unsafe IDisplayRuleAction Clone (DgnFile file) { return (IDisplayRuleAction)MemberwiseClone (); } }
    public partial class ElementPriorityAction { public override unsafe IDisplayRuleAction Clone (DgnFile file) { return (IDisplayRuleAction)MemberwiseClone (); } }
    public partial class DisplayStyleOverrideAction { public override unsafe IDisplayRuleAction Clone (DgnFile file) { return (IDisplayRuleAction)MemberwiseClone (); } }
    public partial class ColorOverrideAction { public override unsafe IDisplayRuleAction Clone (DgnFile file) { return (IDisplayRuleAction)MemberwiseClone (); } }
    public partial class StyleOverrideAction { public override unsafe IDisplayRuleAction Clone (DgnFile file) { return (IDisplayRuleAction)MemberwiseClone (); } }
    public partial class FillColorOverrideAction { public override unsafe IDisplayRuleAction Clone (DgnFile file) { return (IDisplayRuleAction)MemberwiseClone (); } }
    public partial class TransparencyOverrideAction { public override unsafe IDisplayRuleAction Clone (DgnFile file) { return (IDisplayRuleAction)MemberwiseClone (); } }
    public partial class WeightOverrideAction { public override unsafe IDisplayRuleAction Clone (DgnFile file) { return (IDisplayRuleAction)MemberwiseClone (); } }

    // ---- Links and parameters: the bases the first commit's subclasses override
    public partial class DgnLink
        {
        protected virtual void Dispose (bool disposing) { }
        }

    public abstract partial class ActiveParameters : ParameterValues
        {
        internal unsafe abstract Bentley.DgnPlatform.IActiveParameters* NativeActiveParameters { get; }
        internal override unsafe Bentley.DgnPlatform.IParameterValues* NativeParameterValues { get { return (Bentley.DgnPlatform.IParameterValues*)NativeActiveParameters; } }
        public virtual ParameterStatus ApplyParameters (ParameterValues values) { return ParameterStatus.Error; }
        }

    public partial class ParameterDefinitions
        {
        public override DgnModel HostModel { get { return null; } }
        public override IECInstance Properties { get { return null; } }
        }

    public partial class ParameterSet
        {
        internal override unsafe Bentley.DgnPlatform.IParameterValues* NativeParameterValues { get { return (Bentley.DgnPlatform.IParameterValues*)m_native; } }
        public override DgnModel HostModel { get { return null; } }
        public override IECInstance Properties { get { return null; } }
        }

    internal partial class ParameterSorter
        {
        public int Compare (ParameterDefinition x, ParameterDefinition y) { return string.CompareOrdinal (x?.AccessString, y?.AccessString); }
        }

    public partial class ElementColorStructSerializer
        {
        public virtual byte[] SerializeBytes (IECStructValue structPropertyValue, Bentley.Collections.IExtendedParameters serializationContext) { string xml = SerializeXml (structPropertyValue); return null == xml ? null : System.Text.Encoding.UTF8.GetBytes (xml); }
        public virtual void DeserializeBytes (IECStructValue structPropertyValue, byte[] data, Bentley.Collections.IExtendedParameters serializationContext) { if (null != data) DeserializeXml (structPropertyValue, System.Text.Encoding.UTF8.GetString (data)); }
        }

    // ---- Enumerables and enumerators that the stand-in has no store for: empty
    public partial class PickList { public virtual IEnumerator<PickListValue> GetEnumerator () { yield break; } }
    public partial class PickListLibrary { public virtual IEnumerator<PickList> GetEnumerator () { yield break; } }
    public partial class TextTableStyleLibrary { public virtual IEnumerator<TextTableStyle> GetEnumerator () { yield break; } }
    public abstract partial class CustomPropertyContainer { public virtual IEnumerator<CustomProperty> GetEnumerator () { yield break; } }
    public partial class LevelHandleEnumerator { public virtual bool MoveNext () { m_haveFirst = true; m_haveGoodHandle = false; return false; } }
    public partial class LevelDefinitionHandleEnumerator { public virtual bool MoveNext () { m_haveFirst = true; m_haveGoodHandle = false; return false; } }
    public partial class StandardUnitDefinitionEnumerator { public virtual bool MoveNext () { m_currentMember = null; return false; } }
    public partial class UserUnitDefinitionEnumerator { public virtual bool MoveNext () { return false; } }
    public partial class ViewGroupEnumerator { public virtual bool MoveNext () { m_current = null; return false; } }
    public partial class NamedViewEnumerator { public virtual bool MoveNext () { return false; } }
    public partial class SharedCellDefinitionEnumerator { public virtual bool MoveNext () { m_current = null; return false; } }
    public partial class RasterClipEnumerator { public virtual bool MoveNext () { m_current = null; return false; } }
    public partial class LsCacheComponentsEnumerator { public virtual void Reset () { } }
    public partial class RunIterator { public virtual void Reset () { } }

    // ---- The elements of a model
    public partial class ModelElementsEnumerator
        {
        List<PersistentElementRefHolder> m_list;
        int m_index = -1;
        struct PersistentElementRefHolder { internal IntPtr Ref; }
        public virtual unsafe bool MoveNext ()
            {
            if (!m_haveFirst)
                {
                m_list = new List<PersistentElementRefHolder> ();
                // A list of the stand-in's design file is its model (see stubs/DgnPlatform/CoreNatives.cs).
                foreach (IntPtr listP in new[] { (IntPtr)m_controlElements, (IntPtr)m_graphicElements })
                    {
                    if (IntPtr.Zero == listP) continue;
                    Bentley.DgnPlatform.DgnModel* model = (Bentley.DgnPlatform.DgnModel*)listP;
                    for (int i = 0, n = Module1.DgnModel_GetElementRefCount (model); i < n; i++)
                        {
                        Bentley.DgnPlatform.PersistentElementRef* r = Module1.DgnModel_GetElementRefAt (model, i);
                        if (null != r && !Module1.ElementRef_IsDeleted (r))
                            m_list.Add (new PersistentElementRefHolder { Ref = (IntPtr)r });
                        }
                    }
                m_haveFirst = true;
                m_index = -1;
                }
            m_index++;
            m_current = m_index < m_list.Count ? (Bentley.DgnPlatform.PersistentElementRef*)m_list[m_index].Ref : null;
            return null != m_current;
            }
        unsafe Element GetMember () { return null == m_current ? null : Element.FromElementRef (m_current); }
        }

    }

namespace Bentley.DgnPlatformNET.Elements
    {
    // Cells: the stand-in's design file holds no cells, so a cell element found through the native factories has no handle.
    public partial class DigitalSignatureCellHeaderElement { internal unsafe DigitalSignatureCellHeaderElement (int elementRef, int modelRef) : base ((Bentley.DgnPlatform.ElementHandle*)null) { } }
    public partial class MstnCellHeaderElement { internal unsafe MstnCellHeaderElement (int elementRef, int modelRef) : base ((Bentley.DgnPlatform.ElementHandle*)null) { } }
    public partial class ViewClipElement
        {
        public virtual unsafe bool HasClip { get { return null != m_handler && GetHasClip (m_handler, GetNativeElementHandle ()); } }
        public virtual unsafe bool IsClipVolumePassValid (ClipVolumePass pass) { return null != m_handler && IsClipVolumePassValid (m_handler, GetNativeElementHandle (), pass); }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
    {
    // ---- Array values of a native-backed instance
    public partial class ArrayPropertyValue
        {
        public virtual unsafe IECPropertyValue Add () { return NativeBackedECInstance.GetPrimitiveArrayEntry (this, NativeBackedECInstance.GetArraySize (this), ValueAccessor, true, null); }
        public virtual unsafe IECPropertyValue InsertAt (int index)
            {
            int n = NativeBackedECInstance.GetArraySize (this);
            Add ();
            for (int i = n; i > index; i--)
                {
                object v = NativeBackedECInstance.m_values.TryGetValue (AccessString + "[" + (i - 1) + "]", out v) ? v : null;
                if (null == v) NativeBackedECInstance.m_values.Remove (AccessString + "[" + i + "]"); else NativeBackedECInstance.m_values[AccessString + "[" + i + "]"] = v;
                }
            NativeBackedECInstance.m_values.Remove (AccessString + "[" + index + "]");
            return NativeBackedECInstance.GetPrimitiveArrayEntry (this, index, ValueAccessor, false, null);
            }
        public virtual IECPropertyValue FindPropertyValue (string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound) { return NativeBackedECInstance.FindPropertyValue (accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound); }
        }

    public partial class StructArrayPropertyValue
        {
        public virtual unsafe IECStructValue Add (IECClass structClass) { return NativeBackedECInstance.GetStructArrayEntry (this, NativeBackedECInstance.GetArraySize (this), ValueAccessor, true, null, structClass); }
        public virtual IECPropertyValue Add () { return Add ((Property.Type as IECArrayType)?.ElementType as IECClass); }
        public virtual IECPropertyValue InsertAt (int index) { return Add (); }
        public virtual IECPropertyValue FindPropertyValue (string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound) { return NativeBackedECInstance.FindPropertyValue (accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound); }
        }

    }

// ---- Find-instances scopes: each hands the native search its own scope block
internal partial class ReachableAttachmentsScope
    {
    internal ReachableAttachmentsScope (Bentley.DgnPlatformNET.DgnModelRef root, Bentley.DgnPlatformNET.ReachableModelRefOptions options) : base (new FindInstancesScopeOption (DgnECHostType.AnyHostOption)) { m_root = root; m_options = options; }
    }
internal partial class ModelFindInstancesScope { internal override unsafe NativeFindScope* CreateNativeScope (NativeFindScope* nativeScope) { return nativeScope; } }
internal partial class ElementFindInstancesScope { internal override unsafe NativeFindScope* CreateNativeScope (NativeFindScope* nativeScope) { return nativeScope; } }
internal partial class ViewportFindInstancesScope { internal override unsafe NativeFindScope* CreateNativeScope (NativeFindScope* nativeScope) { return nativeScope; } }
internal partial class PathBasedFindInstancesScope { internal override unsafe NativeFindScope* CreateNativeScope (NativeFindScope* nativeScope) { return nativeScope; } }
internal partial class ModelSpecificFileFindInstancesScope { internal override unsafe NativeFindScope* CreateNativeScope (NativeFindScope* nativeScope) { return nativeScope; } }
internal partial class ReachableAttachmentsScope { internal override unsafe NativeFindScope* CreateNativeScope (NativeFindScope* nativeScope) { return nativeScope; } }
namespace Bentley.DgnPlatformNET.DgnEC
    {
    internal partial class FileFindInstancesScope { internal override unsafe NativeFindScope* CreateNativeScope (NativeFindScope* nativeScope) { return nativeScope; } }
    }

internal partial class ReportResultsIter
    {
    // Report rows come from the native report engine, which the stand-in doesn't run: the iterator is at its end.
    bool IsAtEnd { get { return true; } }
    public virtual Bentley.DgnPlatformNET.XDataTree.ReportResultsRow Current { get { return null; } }
    public virtual void Reset () { m_isBegin = true; }
    void ReleaseNative () { }
    void FinalizeNative () { }
    }

// ---- The standard type converter as a property value formatter: values formatted as their strings, no format controls
partial class ECStandardTypeConverter
    {
    public virtual IECInstance GetFormatControl (int mode, bool initializeAll) { return null; }
    public virtual IECInstance ConvertFormatControlToMode (int mode, IECInstance formatInstance) { return formatInstance; }
    public virtual string GetDWGFormatString (out int requiredVersionNumber, int maximumVersionNumber, IECProperty property, IECInstance formatInstance) { requiredVersionNumber = 0; return null; }
    public virtual string GetFormattedString (IECPropertyValue propertyValue, IECInstance formatInstance) { return null == propertyValue || propertyValue.IsNull ? string.Empty : propertyValue.StringValue; }
    public virtual byte[] CreatePersistentFromFormatInstance (IECInstance formatControl) { return null; }
    public virtual IECInstance CreateFormatInstanceFromPersistent (byte[] serializedFormatControl) { return null; }
    public virtual string CreateStringFromFormatInstance (IECInstance formatControl) { return null; }
    public virtual IECInstance CreateFormatInstanceFromString (string serializedFormatControl) { return null; }
    public virtual IECInstance ConvertToEditorFormatInstance (IECInstance instanceWithNullPropertyValues) { return instanceWithNullPropertyValues; }
    public virtual IECInstance ConvertFromEditorFormatInstance (IECInstance instanceWithoutNullPropertyValues) { return instanceWithoutNullPropertyValues; }
    public virtual void HandleFormatPropertyValueChanged (out bool refresh, IECPropertyValue changedProperty) { refresh = false; }
    public virtual object GetValueContext (IECPropertyValue propertyValue) { return null; }
    public virtual object ConvertFromExpressionType (IECPropertyValue propertyValue, object value) { return value; }
    public virtual object ConvertToExpressionType (IECPropertyValue propertyValue) { return null == propertyValue || propertyValue.IsNull ? null : propertyValue.NativeValue; }
    }

internal partial class PropertyValueFormatOptionsSupplier
    {
    public virtual IECInstance CreateDefaultFormattingOptions (bool includeAllValues) { return null; }
    }

namespace Bentley.DgnPlatformNET
    {
    /// <summary>The logger of Bentley.DgnPlatformNET.</summary>
    internal static class Log
        {
        static readonly Bentley.Logging.ILogger s_log = Bentley.ECSystem.Logging.LoggerManager.CreateLogger ("Bentley.DgnPlatformNET");
        internal static Bentley.Logging.ILogger Logger { get { return s_log; } }
        }
    }

/// <summary>The custom attribute of a class of a schema, by the two names (as the platform's native containers look it up).</summary>
internal static class CustomAttributeContainerExtensions
    {
    internal static IECInstance GetCustomAttributes (this IECCustomAttributeContainer container, string schemaName, string className)
        {
        foreach (IECInstance attribute in container.GetCustomAttributes ())
            if (attribute.ClassDefinition.Name == className && attribute.ClassDefinition.Schema.Name == schemaName)
                return attribute;
        return null;
        }
    }

namespace Bentley.DgnPlatformNET
    {
    /// <summary>Tells listeners of the 3D printer profiles that were added, added to a file, removed or modified.</summary>
    public static class Printer3DProfileManager
        {
        public static event Action<Printer3DProfile> Printer3DProfileAdded, Printer3DProfileAddedToFile, Printer3DProfileRemoved, Printer3DProfileModified;
        internal static void AnnouncePrinter3DProfileAdded (Printer3DProfile profile) { Printer3DProfileAdded?.Invoke (profile); }
        internal static void AnnouncePrinter3DProfileAddedToFile (Printer3DProfile profile) { Printer3DProfileAddedToFile?.Invoke (profile); }
        internal static void AnnouncePrinter3DProfileRemoved (Printer3DProfile profile) { Printer3DProfileRemoved?.Invoke (profile); }
        internal static void AnnouncePrinter3DProfileModified (Printer3DProfile profile) { Printer3DProfileModified?.Invoke (profile); }
        }
    }
