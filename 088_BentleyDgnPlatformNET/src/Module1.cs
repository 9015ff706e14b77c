/*
 * Bridges pointer-based DgnPlatform objects and managed .NET wrappers through static helpers on
 * one unsafe partial class. The Release helpers run one routine per type on an instance; those
 * that take deleteFlags then free the instance only when bit 0 of deleteFlags is set. The handle
 * helpers keep a managed object reference as a GCHandle stored in a 64-bit slot and follow a fixed
 * order: Alloc, then any number of Set and Get calls, then one Free. The remaining methods forward
 * schema, file and display-rule notifications to managed managers, and carry EC helpers for
 * geometry properties, property copying, model loading and event-flag collection.
 */
using Bentley;
using StandardCpp = Bentley.StandardCpp;
using DgnPlatform = Bentley.DgnPlatform;
using DgnPlatformNET = Bentley.DgnPlatformNET;
using EC = Bentley.EC;
using ECN = Bentley.ECN;
using ECObjects = Bentley.ECObjects;
using ECSystem = Bentley.ECSystem;
using GeometryNET = Bentley.GeometryNET;

internal unsafe partial class Module1 {
    /// <summary>
    /// Runs dbs on the instance, then frees it only when bit 0 of deleteFlags is set, passing 8 as
    /// the size; the pointer is returned either way, so after a freeing call it must not be used.
    /// Only the low byte is examined: deleteFlags 3 gives 3 &amp; 1 = 1 and frees, 2 gives 0 and
    /// keeps the memory, and 0x101 truncates to 1 and frees.
    /// </summary>
    internal static void* ReleaseCr(NativeBlock132* instance, uint deleteFlags) {
        dbs(instance);
        if (((uint)(((byte)deleteFlags) & 1)) != 0) {
            delete(instance, (((uint)8)));
        }
        return instance;
    }
    /// <summary>
    /// Same conditional-free pattern as ReleaseCr, with dbo as the per-type step and size 8.
    /// </summary>
    internal static void* ReleaseWString(WString* instance, uint deleteFlags) {
        dbo(instance);
        if (((uint)(((byte)deleteFlags) & 1)) != 0) {
            delete(instance, (((uint)8)));
        }
        return instance;
    }
    /// <summary>
    /// Runs dbm on the handle viewed as NativeAtHandle and never frees memory; there is no
    /// deleteFlags, so the storage stays with the caller.
    /// </summary>
    internal static bc__rw.NativeReadWriteHandle* ReleaseReadWriteHandle(bc__rw.NativeReadWriteHandle* instance) {
        dbm(((NativeAtHandle*)(instance)));
        return instance;
    }
    /// <summary>
    /// Runs dcc, then frees with size 56 when bit 0 of deleteFlags is set; the pointer is returned
    /// either way.
    /// </summary>
    internal static void* ReleaseHostRelationshipSpec(DgnPlatform.DgnECHostRelationshipSpecification* instance, uint deleteFlags) {
        dcc(instance);
        if (((uint)(((byte)deleteFlags) & 1)) != 0) {
            delete(instance, (((uint)56)));
        }
        return instance;
    }
    /// <summary>
    /// Runs chw, then frees with size 16 when bit 0 of deleteFlags is set.
    /// </summary>
    internal static void* ReleaseSchemaClassPair(ECN.SchemaNameClassNamePair* instance, uint deleteFlags) {
        chw(instance);
        if (((uint)(((byte)deleteFlags) & 1)) != 0) {
            delete(instance, (((uint)16)));
        }
        return instance;
    }
    /// <summary>
    /// Runs the same chw routine as ReleaseSchemaClassPair on the instance viewed as a
    /// SchemaNameClassNamePair, but frees with size 24 instead of 16, so the two helpers are not
    /// interchangeable when freeing.
    /// </summary>
    internal static void* ReleaseSearchClass(DgnPlatform.SearchClass* instance, uint deleteFlags) {
        chw(((ECN.SchemaNameClassNamePair*)(instance)));
        if (((uint)(((byte)deleteFlags) & 1)) != 0) {
            delete(instance, (((uint)24)));
        }
        return instance;
    }
    /// <summary>
    /// Runs only the chw step of ReleaseSearchClass and never frees, leaving the storage with the
    /// caller.
    /// </summary>
    internal static void ClearSearchClass(DgnPlatform.SearchClass* instance) {
        chw(((ECN.SchemaNameClassNamePair*)(instance)));
    }
    /// <summary>
    /// Reads none of its arguments and leaves cantBeUndoneFlag as the caller set it.
    /// </summary>
    internal static void OnElementReplaced(DgnPlatformNET.NativeTxnMonitor* monitor, DgnPlatform.MSElementDescr* newDscr, DgnPlatform.MSElementDescr* oldDscr, DgnPlatform.ChangeTrackInfo* info, bool* cantBeUndoneFlag) {
    }
    /// <summary>
    /// Like OnElementReplaced, reads nothing and leaves cantBeUndoneFlag untouched.
    /// </summary>
    internal static void OnXAttributeChanged(DgnPlatformNET.NativeTxnMonitor* monitor, DgnPlatform.XAttributeHandle* attr, DgnPlatform.ChangeTrackInfo* info, bool* cantBeUndoneFlag) {
    }
    /// <summary>
    /// Runs dcj on the monitor viewed as NativeTxnMonitorBase; nothing is freed here.
    /// </summary>
    internal static void ResetNativeTxnMonitor(DgnPlatformNET.NativeTxnMonitor* monitor) {
        dcj(((NativeTxnMonitorBase*)(monitor)));
    }
    /// <summary>
    /// Passes the monitor to dio through its IRefCounted view.
    /// </summary>
    internal static void ReleaseTxnMonitor(DgnPlatform.TxnMonitor* monitor) {
        dio(((IRefCounted*)(monitor)));
    }
    /// <summary>
    /// Runs dji, then frees with size 8 when bit 0 of deleteFlags is set; returns the pointer
    /// either way.
    /// </summary>
    internal static void* ReleaseJvBase(NativeBlock037* instance, uint deleteFlags) {
        dji(instance);
        if (((uint)(((byte)deleteFlags) & 1)) != 0) {
            delete(instance, (((uint)8)));
        }
        return instance;
    }
    /// <summary>
    /// Reads the 64-bit value stored in slot, turns it back into a GCHandle and returns its target
    /// cast to DgnAttachment. The slot must hold a handle from AllocDgnAttachmentHandle that has
    /// not been freed: a zeroed slot makes the GCHandle conversion throw InvalidOperationException,
    /// and a target of another type throws InvalidCastException. Before any SetDgnAttachmentHandle
    /// call the target is null, so null is returned.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal static DgnPlatformNET.DgnAttachment GetDgnAttachmentFromHandle(DgnAttachmentHandle* slot) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        return ((DgnPlatformNET.DgnAttachment)(gcHandle.Target));
    }
    /// <summary>
    /// Replaces the target of the existing handle in place; no handle is allocated or freed and the
    /// slot value is unchanged, so one slot keeps one handle for its lifetime and can be retargeted
    /// any number of times, including to null.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static DgnAttachmentHandle* SetDgnAttachmentHandle(DgnAttachmentHandle* slot, DgnPlatformNET.DgnAttachment t) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        gcHandle.Target = ((object)(t));
        return slot;
    }
    /// <summary>
    /// Frees the handle and writes 0 into the slot, so the object is no longer kept alive through
    /// it. Call it once per Alloc; a second call finds 0 and the GCHandle conversion throws instead
    /// of freeing again.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void FreeDgnAttachmentHandle(DgnAttachmentHandle* slot) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        gcHandle.Free();
        *(((long*)(slot))) = ((long)(((System.IntPtr)(0))));
    }
    /// <summary>
    /// Allocates a normal GCHandle with a null target and stores it as a 64-bit value in slot,
    /// overwriting whatever the slot held. This must come before Set, Get or Free on the same slot;
    /// any target set later stays reachable until FreeDgnAttachmentHandle runs.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static DgnAttachmentHandle* AllocDgnAttachmentHandle(DgnAttachmentHandle* slot) {
        System.IntPtr pValue = ((System.IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(((DgnPlatformNET.DgnAttachment)(null)))));
        *(((long*)(slot))) = ((long)(pValue));
        return slot;
    }
    /// <summary>
    /// Same slot read as GetDgnAttachmentFromHandle, with the target cast to DgnFile; an empty or
    /// freed slot throws during the GCHandle conversion.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal static DgnPlatformNET.DgnFile GetDgnFileFromHandle(DgnFileHandle* slot) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        return ((DgnPlatformNET.DgnFile)(gcHandle.Target));
    }
    /// <summary>
    /// Retargets the slot's existing handle to t without allocating a new one.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static DgnFileHandle* SetDgnFileHandle(DgnFileHandle* slot, DgnPlatformNET.DgnFile t) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        gcHandle.Target = ((object)(t));
        return slot;
    }
    /// <summary>
    /// Frees the DgnFile handle and zeroes the slot; call it once per AllocDgnFileHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void FreeDgnFileHandle(DgnFileHandle* slot) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        gcHandle.Free();
        *(((long*)(slot))) = ((long)(((System.IntPtr)(0))));
    }
    /// <summary>
    /// Allocates a GCHandle with a null target for a DgnFile and stores it in slot; this must
    /// precede Set, Get and Free on that slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static DgnFileHandle* AllocDgnFileHandle(DgnFileHandle* slot) {
        System.IntPtr pValue = ((System.IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(((DgnPlatformNET.DgnFile)(null)))));
        *(((long*)(slot))) = ((long)(pValue));
        return slot;
    }
    /// <summary>
    /// Same slot read as the other Get helpers, with the target cast to DgnModel; null until
    /// SetDgnModelHandle has given the handle a target.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal static DgnPlatformNET.DgnModel GetDgnModelFromHandle(DgnModelHandle* slot) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        return ((DgnPlatformNET.DgnModel)(gcHandle.Target));
    }
    /// <summary>
    /// Retargets the slot's existing handle to t; the slot value does not change.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static DgnModelHandle* SetDgnModelHandle(DgnModelHandle* slot, DgnPlatformNET.DgnModel t) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        gcHandle.Target = ((object)(t));
        return slot;
    }
    /// <summary>
    /// Frees the DgnModel handle and zeroes the slot, so a later Get or Free on it throws.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void FreeDgnModelHandle(DgnModelHandle* slot) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        gcHandle.Free();
        *(((long*)(slot))) = ((long)(((System.IntPtr)(0))));
    }
    /// <summary>
    /// Allocates a GCHandle with a null target for a DgnModel and stores it in slot, overwriting
    /// any previous value.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static DgnModelHandle* AllocDgnModelHandle(DgnModelHandle* slot) {
        System.IntPtr pValue = ((System.IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(((DgnPlatformNET.DgnModel)(null)))));
        *(((long*)(slot))) = ((long)(pValue));
        return slot;
    }
    
    /// <summary>
    /// Always reports false, returned as a one-byte boolean per the U1 marshalling attribute;
    /// neither argument is read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool CanMergeModelMapAppData(DgnPlatformNET.DgnModelMapAppData* appData, DgnPlatform.DgnModel* host) {
        return false;
    }
    /// <summary>
    /// Runs dlk, then frees with size 72 when bit 0 of deleteFlags is set.
    /// </summary>
    internal static void* ReleaseModelIndexItem(DgnPlatform.ModelIndexItem* instance, uint deleteFlags) {
        dlk(instance);
        if (((uint)(((byte)deleteFlags) & 1)) != 0) {
            delete(instance, (((uint)72)));
        }
        return instance;
    }
    internal static long GetLongFromEcValue(ECN.ECValue* v) {
        return don(v);
    }
    internal static double GetDoubleFromEcValue(ECN.ECValue* v) {
        return dom(v);
    }
    /// <summary>
    /// Passes the exception to dbl through its std.exception view; nothing is freed here.
    /// </summary>
    internal static void ReleaseWhereCriterionConvertError(DgnPlatformNET.DgnEC.WhereCriterionConvertException* exception) {
        dbl(((std.exception*)(exception)));
    }
    /// <summary>
    /// ReleaseMaBase and ReleaseMeAsMl both hand their instance to dmt as NativeBlock8Part31,
    /// ReleaseMbBase and ReleaseMfAsMi to dmq as NativeBlock8Part32, and ReleaseBlBase and
    /// ReleaseCvAsFc to dmv as NativeBlock8Part30; none of the six frees memory.
    /// </summary>
    internal static void ReleaseMaBase(NativeBlock8Part23* instance) {
        dmt(((NativeBlock8Part31*)(instance)));
    }
    internal static void ReleaseMbBase(NativeBlock8Part24* instance) {
        dmq(((NativeBlock8Part32*)(instance)));
    }
    internal static void ReleaseBlBase(NativeBlock8Part22* instance) {
        dmv(((NativeBlock8Part30*)(instance)));
    }
    internal static void ReleaseMeAsMl(NativeBlock8Part39* instance) {
        dmt(((NativeBlock8Part31*)(instance)));
    }
    internal static void ReleaseMfAsMi(NativeBlock8Part40* instance) {
        dmq(((NativeBlock8Part32*)(instance)));
    }
    internal static void ReleaseCvAsFc(NativeBlock8Part38* instance) {
        dmv(((NativeBlock8Part30*)(instance)));
    }
    /// <summary>
    /// Runs dnb with target first and source second, both viewed as StdBlock8Part01, and returns
    /// target so the result can be used where the assigned string is expected.
    /// </summary>
    internal static WString* AssignWString(WString* target, WString* source) {
        dnb(((StandardCpp.StdBlock8Part01*)(target)), ((StandardCpp.StdBlock8Part01*)(source)));
        return target;
    }
    internal static void VisitUnsupportedWhereClause(DgnPlatformNET.DgnEC.WrapUnsupportWhereClause* clause, DgnPlatform.WhereCriterion.IExpressionBinder* binder) {
    }
    internal static void ResetUnsupportedWhereClause(DgnPlatformNET.DgnEC.WrapUnsupportWhereClause* clause) {
    }
    /// <summary>
    /// Gives target its own new GCHandle to the object that source's handle points at, instead of
    /// copying the handle value, so the two slots are freed independently with
    /// FreeWhereCriterionHandle and freeing one leaves the other valid. The value target held
    /// before is overwritten without being freed, and source must hold a live handle or the
    /// GCHandle conversion throws.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static WhereCriterionHandle* CopyWhereCriterionHandle(WhereCriterionHandle* target, WhereCriterionHandle* source) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(source))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        System.IntPtr pValue = ((System.IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(gcHandle.Target)));
        *(((long*)(target))) = ((long)(pValue));
        return target;
    }
    internal static void SerializeUnsupportedWhereClause(DgnPlatformNET.DgnEC.WrapUnsupportWhereClause* clause, Bentley.BeXmlNode* node, DgnPlatform.ECQuerySerializationContext* context) {
    }
    /// <summary>
    /// Frees the handle and zeroes the slot; each slot filled by CopyWhereCriterionHandle needs its
    /// own call.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void FreeWhereCriterionHandle(WhereCriterionHandle* slot) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        gcHandle.Free();
        *(((long*)(slot))) = ((long)(((System.IntPtr)(0))));
    }
    /// <summary>
    /// ReleaseChIterator and ReleaseRelationshipConstIterator both pass their iterator to dos as
    /// NativeBlock8Part02.
    /// </summary>
    internal static void ReleaseChIterator(ch* iterator) {
        dos(((NativeBlock8Part02*)(iterator)));
    }
    internal static void ReleaseRelationshipConstIterator(DgnPlatform.DgnECRelationshipIterable.const_iterator* iterator) {
        dos(((NativeBlock8Part02*)(iterator)));
    }
    internal static void ResetDgnIterableCollection(DgnPlatformNET.DgnEC.DgnIterableCollectionData* collection) {
    }
    internal static void ResetRelationshipTxnIterableCollection(DgnPlatformNET.DgnEC.DgnRelationshipTxnIterableCollectionData* collection) {
    }
    /// <summary>
    /// Appends one InstanceChangeRecord per remaining item of instances, in enumeration order, each
    /// carrying changeState, the item's InstanceId and the item itself as the after-change
    /// instance. The enumerator is advanced from its current position and is neither reset nor
    /// disposed here, so that stays with the caller; an already exhausted enumerator adds nothing,
    /// and entries already in records are kept.
    /// </summary>
    internal static void CollectInstanceChangeRecords(System.Collections.Generic.IEnumerator<DgnPlatformNET.DgnEC.IDgnECInstance> instances, EC.Persistence.ChangeSetElementState changeState, System.Collections.Generic.List<EC.Persistence.InstanceChangeRecord> records) {
        // The MoveNext guard together with the do-while loop behaves as a plain while loop: with
        // zero items the body never runs, and with three items it runs three times.
        if ((instances.MoveNext() == true)) {
            do {
                EC.Persistence.InstanceChangeRecord newRecord;
                newRecord = new EC.Persistence.InstanceChangeRecord(changeState, instances.Current.InstanceId, ((ECObjects.Instance.IECInstance)(instances.Current)));
                // Only the exact, case-sensitive class name NamedGroupElement matches, so a class
                // named namedgroupelement would not. For a matching record the AreChildrenValid
                // extended-data value is set to false before the record is added, so it is already
                // present when the caller reads records.
                if ((newRecord.InstanceAfterChange.ClassDefinition.Name.Equals("NamedGroupElement") == true)) {
                    Bentley.Collections.NamedValueAccessor<EC.Persistence.AreChildrenValidAccessor, bool>.SetIn(newRecord.ExtendedDataValueSetter, false);
                }
                records.Add(newRecord);
            }
            while ((instances.MoveNext() == true));
        }
    }
    /// <summary>
    /// Passes the iterable to dpt as NativeBlock134.
    /// </summary>
    internal static void ReleaseDgnECRelationshipIterable(DgnPlatform.DgnECRelationshipIterable* iterable) {
        dpt(((NativeBlock134*)(iterable)));
    }
    /// <summary>
    /// Looks up the managed DgnFile for the unloaded file, drops its entries from PerFileCache,
    /// then sends the refresh-connection event for the same file, so RemoveFromFile has already run
    /// when handlers receive the event. The monitor is not read.
    /// </summary>
    internal static void OnDgnFileUnloaded(DgnECEventMonitor* monitor, DgnPlatform.DgnFile* dgnFile) {
        DgnPlatformNET.DgnEC.PerFileCache.RemoveFromFile(DgnPlatformNET.DgnFile.GetManagedDgnFile(dgnFile));
        DgnPlatformNET.DgnEC.DgnECManager.Manager.SendRefreshConnectionEvent(DgnPlatformNET.DgnFile.GetManagedDgnFile(dgnFile));
    }
    /// <summary>
    /// Reports the start of a schema update with false as the final argument;
    /// RaiseSchemaUpdateCompleted makes the same call with true. Neither reads monitor or options.
    /// </summary>
    internal static void RaiseSchemaUpdateStarted(DgnECEventMonitor* monitor, ECN.ECSchema* oldSchema, ECN.ECSchema* newSchema, DgnPlatform.DgnFile* dgnfile, DgnPlatform.SchemaUpdateOptions* options) {
        DgnPlatformNET.DgnEC.DgnECManager.Manager.RaiseUpdateSchemaOperation(oldSchema, newSchema, dgnfile, false);
    }
    internal static void RaiseSchemaUpdateCompleted(DgnECEventMonitor* monitor, ECN.ECSchema* oldSchema, ECN.ECSchema* newSchema, DgnPlatform.DgnFile* dgnfile, DgnPlatform.SchemaUpdateOptions* options) {
        DgnPlatformNET.DgnEC.DgnECManager.Manager.RaiseUpdateSchemaOperation(oldSchema, newSchema, dgnfile, true);
    }
    /// <summary>
    /// Forwards the schema to RemoveSchemaFromSharedSchemaCache; the monitor is not read.
    /// </summary>
    internal static void RemoveSharedSchemaFromCache(DgnECEventMonitor* monitor, ECN.ECSchema* schema) {
        DgnPlatformNET.DgnEC.DgnECManager.Manager.RemoveSchemaFromSharedSchemaCache(schema);
    }
    /// <summary>
    /// Asks DGNPersistedGeometry for the geometry property name of the instance's class and returns
    /// that property's value; when the class yields no name, null is returned without reading any
    /// property.
    /// </summary>
    internal static ECObjects.Instance.IECPropertyValue FindOneAndOnlyGeometryPropertyValue(ECObjects.Instance.IECInstance instance) {
        string nameOfGeometryProperty = ECObjects.Standards.DGNPersistedGeometry.GetNameOfGeometryProperty(instance.ClassDefinition);
        if ((null == nameOfGeometryProperty)) {
            return null;
        }
        return instance.GetPropertyValue(nameOfGeometryProperty);
    }
    /// <summary>
    /// Tries two kinds of property value in order and returns null when neither yields a geometry;
    /// a null propValue returns null at once.
    /// </summary>
    internal static GeometryNET.Common.IGeometry GetNativeGeometryObjectFromPropertyValue(ECObjects.Instance.IECPropertyValue propValue) {
        if ((null == propValue)) {
            return null;
        }
        ECObjects.Instance.IECGeometryValue geometryValue;
        geometryValue = (propValue as ECObjects.Instance.IECGeometryValue);
        // A geometry value whose IsNull is true falls through to the lightweight check. Otherwise
        // its GeometryValue is returned through as, so a value that is not an IGeometry gives null
        // here without trying the lightweight path.
        if ((null != geometryValue && geometryValue.IsNull == false)) {
            return geometryValue.GeometryValue as GeometryNET.Common.IGeometry;
        }
        ECObjects.Lightweight.LightweightValue lightweightValue;
        lightweightValue = (propValue as ECObjects.Lightweight.LightweightValue);
        // For a LightweightValue the stored NativeValue is returned if it is an IGeometry, and
        // null otherwise.
        if ((null != lightweightValue && null != lightweightValue.NativeValue)) {
            return lightweightValue.NativeValue as GeometryNET.Common.IGeometry;
        }
        return null;
    }
    /// <summary>
    /// A LightweightValue is cleared by setting NativeValue to null directly; any other value type
    /// uses SetToNull. A null propValue is ignored.
    /// </summary>
    internal static void SetPropertyValueToNull(ECObjects.Instance.IECPropertyValue propValue) {
        if ((null != propValue)) {
            ECObjects.Lightweight.LightweightValue instance;
            instance = (propValue as ECObjects.Lightweight.LightweightValue);
            if ((null != instance)) {
                instance.NativeValue = null;
            }
            else {
                propValue.SetToNull();
            }
        }
    }
    
    /// <summary>
    /// Returns whether g carries the string-typed extended-data entry named by extParamToken.
    /// stringValue is cleared first, so it is null when g is not IExtendable; otherwise it holds
    /// whatever TryGetValueAs wrote to its out parameter.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryGetExtendedStringValue(GeometryNET.Common.IGeometry g, string extParamToken, ref string stringValue) {
        stringValue = null;
        Bentley.Collections.IExtendable extendable;
        extendable = (g as Bentley.Collections.IExtendable);
        if ((null == extendable)) {
            return false;
        }
        bool retStatus;
        if (((bool)(extendable.ExtendedData.TryGetValueAs<string>(extParamToken, out stringValue)))) {
            retStatus = true;
        }
        else {
            retStatus = false;
        }
        return retStatus;
    }
    /// <summary>
    /// Copies each property value enumerated from fromInstance into toInstance by its access string
    /// with the Default copy options; properties of toInstance that fromInstance does not enumerate
    /// are left unchanged. The finally block disposes the enumerator even when a copy throws, and a
    /// null fromInstance throws NullReferenceException before any copy.
    /// </summary>
    internal static void CopyAllPropertyValues(ECObjects.Instance.IECInstance toInstance, ECObjects.Instance.IECInstance fromInstance) {
        System.Collections.Generic.IEnumerator<ECObjects.Instance.IECPropertyValue> enumerator = fromInstance.GetEnumerator();
        try {
            while (((bool)(enumerator.MoveNext()))) {
                ECObjects.Instance.IECPropertyValue foo = default(ECObjects.Instance.IECPropertyValue);
                foo = enumerator.Current;
                ECObjects.Instance.ECInstanceHelper.CopyPropertyValue(foo.AccessString, fromInstance, toInstance, ECObjects.Instance.PropertyValueCopyOptions.Default);
            }
        }
        finally {
            if ((null != enumerator)) {
                enumerator.Dispose();
            }
        }
    }
    internal static void ReleaseInteropStringFormatter(InteropStringFormatter* formatter) {
    }
    /// <summary>
    /// Passes the instance to dvo as NativeBlock131.
    /// </summary>
    internal static void ReleaseNaBase(NativeBlock8Part15* instance) {
        dvo(((NativeBlock131*)(instance)));
    }
    /// <summary>
    /// Passes the iterator to dvd as NativeBlock042.
    /// </summary>
    internal static void ReleaseInstanceCountConstIterator(DgnPlatform.InstanceCountIterable.const_iterator* iterator) {
        dvd(((NativeBlock042*)(iterator)));
    }
    /// <summary>
    /// Passes the collection to dxl as StdBlock24Part24.
    /// </summary>
    internal static void ReleaseLoadedModelsCollection(DgnPlatform.DgnFile.LoadedModelsCollection* collection) {
        dxl(((StandardCpp.StdBlock24Part24*)(collection)));
    }
    /// <summary>
    /// Splits the connection's location at the first :: found by ordinal search into a driver part
    /// and a file-name part. For drv::model.dgn the result is (drv, model.dgn); for a::b::c it is
    /// (a, b::c) because only the first separator splits; for drv:: the file name is empty; with no
    /// separator the whole location is the driver and the file name is null.
    /// </summary>
    internal static System.Tuple<string, string> SplitRepositoryLocation(ECSystem.Repository.RepositoryConnection connection) {
        string location = connection.RepositoryIdentifier.Location;
        int sepIndex = location.IndexOf("::", System.StringComparison.Ordinal);
        string filename = null;
        string driver;
        if ((-1 != sepIndex)) {
            driver = location.Substring(0, sepIndex);
            filename = location.Substring((sepIndex + 2));
        }
        else {
            driver = location;
        }
        return System.Tuple.Create(driver, filename);
    }
    /// <summary>
    /// Picks a model id from modelName and loads that model as a root model. The fetch status is
    /// discarded, and the method returns whatever LoadRootModelById returns, or null when no load
    /// is attempted.
    /// </summary>
    internal static DgnPlatformNET.DgnModel LoadModelByName(DgnPlatformNET.DgnFile dgnFile, string modelName) {
        DgnPlatformNET.DgnModel newRootModelId;
        newRootModelId = null;
        // A non-empty name is first compared ordinally, and so case-sensitively, with the
        // DefaultModel and LastActiveModel names from DgnECConnectionOptions; any other name is
        // looked up with FindModelIdByName.
        if ((false == string.IsNullOrEmpty(modelName))) {
            long modelScheduleId;
            if ((0 == string.Compare(modelName, DgnPlatformNET.DgnEC.DgnECConnectionOptions.DefaultModel, System.StringComparison.Ordinal))) {
                modelScheduleId = (long)dgnFile.DefaultModelId.m_modelId;
            }
            else if ((0 == string.Compare(modelName, DgnPlatformNET.DgnEC.DgnECConnectionOptions.LastActiveModel, System.StringComparison.Ordinal))) {
                modelScheduleId = (long)dgnFile.LastActiveModelId.m_modelId;
            }
            else {
                modelScheduleId = (long)dgnFile.FindModelIdByName(modelName).m_modelId;
            }
            // The unsigned id is reinterpreted as signed, so only ids below 2^63 are loaded; an id
            // of 18446744073709551614 becomes -2, fails this test, and leaves the result null.
            if ((0 <= modelScheduleId)) {
                DgnPlatformNET.ModelId foundModelId = default(DgnPlatformNET.ModelId);
                foundModelId.m_modelId = (ulong)modelScheduleId;
                DgnPlatformNET.StatusInt fetchStatus = default(DgnPlatformNET.StatusInt);
                newRootModelId = dgnFile.LoadRootModelById(out fetchStatus, foundModelId, false, false, false);
            }
        }
        else {
            // With a null or empty name the last active model is used, falling back to the default
            // model when its id reads as -2. Unlike the named path there is no sign check, so any
            // other value, negative or not, is passed to LoadRootModelById.
            long modelScheduleId;
            modelScheduleId = (long)dgnFile.LastActiveModelId.m_modelId;
            if ((-2 == modelScheduleId)) {
                modelScheduleId = (long)dgnFile.DefaultModelId.m_modelId;
            }
            DgnPlatformNET.ModelId foundModelId = default(DgnPlatformNET.ModelId);
            foundModelId.m_modelId = (ulong)modelScheduleId;
            DgnPlatformNET.StatusInt fetchStatus;
            fetchStatus = default(DgnPlatformNET.StatusInt);
            newRootModelId = dgnFile.LoadRootModelById(out fetchStatus, foundModelId, false, false, false);
        }
        return newRootModelId;
    }
    /// <summary>
    /// Builds an ECQuery that selects all properties, stores flags in its extended data under
    /// ECQueryProcessAccessor, and wraps scope and that query in a new DgnECInstanceCollection with
    /// false as the last argument; each call builds a new query.
    /// </summary>
    internal static DgnPlatformNET.DgnEC.DgnECInstanceCollection CreateDgnECInstanceCollection(DgnPlatform.FindInstancesScope* scope, DgnPlatformNET.DgnEC.ECQueryProcessFlags flags) {
        EC.Persistence.Query.ECQuery query;
        query = new EC.Persistence.Query.ECQuery();
        query.SelectClause.SelectAllProperties = true;
        Bentley.Collections.NamedValueAccessor<DgnPlatformNET.DgnEC.ECQueryProcessAccessor, DgnPlatformNET.DgnEC.ECQueryProcessFlags>.SetIn(query.ExtendedDataValueSetter, flags);
        return new DgnPlatformNET.DgnEC.DgnECInstanceCollection(scope, query, false);
    }
    /// <summary>
    /// Same slot read as the other Get helpers, with the target cast to IECSchema; an empty or
    /// freed slot throws during the GCHandle conversion.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal static ECObjects.Schema.IECSchema GetIECSchemaFromHandle(IECSchemaHandle* slot) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        return ((ECObjects.Schema.IECSchema)(gcHandle.Target));
    }
    /// <summary>
    /// Frees the schema handle and zeroes the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void FreeIECSchemaHandle(IECSchemaHandle* slot) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        gcHandle.Free();
        *(((long*)(slot))) = ((long)(((System.IntPtr)(0))));
    }
    /// <summary>
    /// Returns the WhereCriterion that the slot's handle points at; a slot filled by
    /// CopyWhereCriterionHandle shares its target object with its source.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal static EC.Persistence.Query.WhereCriterion GetWhereCriterionFromHandle(WhereCriterionHandle* slot) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        return ((EC.Persistence.Query.WhereCriterion)(gcHandle.Target));
    }
    /// <summary>
    /// Runs ebb, then frees with size 64 when bit 0 of deleteFlags is set.
    /// </summary>
    internal static void* ReleaseSchemaInfo(DgnPlatform.SchemaInfo* instance, uint deleteFlags) {
        ebb(instance);
        if (((uint)(((byte)deleteFlags) & 1)) != 0) {
            delete(instance, (((uint)64)));
        }
        return instance;
    }
    /// <summary>
    /// Allocates a GCHandle with a null target for an IDgnECInstance and stores it in slot; it must
    /// precede Set, Get and Free.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static DgnECInstanceHandle* AllocDgnECInstanceHandle(DgnECInstanceHandle* slot) {
        System.IntPtr pValue = ((System.IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(((DgnPlatformNET.DgnEC.IDgnECInstance)(null)))));
        *(((long*)(slot))) = ((long)(pValue));
        return slot;
    }
    /// <summary>
    /// Frees the instance handle and zeroes the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void FreeDgnECInstanceHandle(DgnECInstanceHandle* slot) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        gcHandle.Free();
        *(((long*)(slot))) = ((long)(((System.IntPtr)(0))));
    }
    /// <summary>
    /// Retargets the slot's existing handle to t without allocating.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static DgnECInstanceHandle* SetDgnECInstanceHandle(DgnECInstanceHandle* slot, DgnPlatformNET.DgnEC.IDgnECInstance t) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        gcHandle.Target = ((object)(t));
        return slot;
    }
    /// <summary>
    /// Sets each of the four flags to true when at least one connection for dgnfile listens to
    /// instance change events, carries a DgnRepositoryConnection, and has the matching scope and
    /// qualified-id setting. All four are cleared first, so a null connection list, or one where
    /// every connection is skipped, reports all false.
    /// </summary>
    internal static void GetRepositoryEventFlags(DgnPlatformNET.DgnEC.DgnECNativeEventMonitor* monitor, bool* wantPathBased, bool* wantNonPathBased, bool* wantPathBasedAdQualfied, bool* wantNonPathBasedAndQualified, DgnPlatform.DgnFile* dgnfile) {
        *wantNonPathBasedAndQualified = false;
        *wantPathBasedAdQualfied = false;
        *wantNonPathBased = false;
        *wantPathBased = false;
        System.Collections.Generic.IList<ECSystem.Repository.RepositoryConnection> result = DgnPlatformNET.DgnEC.DgnECNativeEventAdapter.GetConnections(dgnfile);
        System.Collections.Generic.List<ECSystem.Repository.RepositoryConnection> cList;
        // The returned list is copied before the loop, and the loop walks that copy.
        if ((null != result)) {
            cList = new System.Collections.Generic.List<ECSystem.Repository.RepositoryConnection>(result);
        }
        else {
            cList = null;
        }
        if ((null != cList)) {
            System.Collections.Generic.IEnumerator<ECSystem.Repository.RepositoryConnection> enumerator = cList.GetEnumerator();
            try {
                while (((bool)(enumerator.MoveNext()))) {
                    ECSystem.Repository.RepositoryConnection repConn = enumerator.Current;
                    // Connections that do not listen to instance change events, or that lack a
                    // DgnRepositoryConnection in their extended data, are skipped.
                    if ((false == EC.Persistence.InstanceChangeEventOptions.GetInstanceChangeEventOptions(repConn).ListenToInstanceChangeEvents)) {
                        continue;
                    }
                    DgnPlatformNET.DgnEC.DgnRepositoryConnection dgnRepoConn = null;
                    if ((false == Bentley.Collections.NamedValueAccessor<DgnPlatformNET.DgnEC.DgnRepositoryConnectionAccessor, DgnPlatformNET.DgnEC.DgnRepositoryConnection>.TryGetFrom(repConn, out dgnRepoConn))) {
                        continue;
                    }
                    // Path scope selects the path-based pair and every other scope the non-path
                    // pair; QualifiedPepBasedInstanceIds then chooses the qualified flag within
                    // that pair. Flags only ever turn on, so with one Path unqualified connection
                    // and one non-Path qualified connection, wantPathBased and
                    // wantNonPathBasedAndQualified end true and the other two stay false.
                    if ((DgnPlatformNET.DgnEC.ConnectionScopeOption.Path == dgnRepoConn.ConnectionOptions.ConnectionScope)) {
                        if ((true == dgnRepoConn.ConnectionOptions.QualifiedPepBasedInstanceIds)) {
                            *wantPathBasedAdQualfied = true;
                        }
                        else {
                            *wantPathBased = true;
                        }
                    }
                    else {
                        if ((true == dgnRepoConn.ConnectionOptions.QualifiedPepBasedInstanceIds)) {
                            *wantNonPathBasedAndQualified = true;
                        }
                        else {
                            *wantNonPathBased = true;
                        }
                    }
                }
            }
            finally {
                if ((null != enumerator)) {
                    enumerator.Dispose();
                }
            }
        }
    }
    /// <summary>
    /// Same slot read as the other Get helpers, with the target cast to DgnECNativeEventAdapter.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal static DgnPlatformNET.DgnEC.DgnECNativeEventAdapter GetNativeEventAdapterFromHandle(NativeEventAdapterHandle* slot) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        return ((DgnPlatformNET.DgnEC.DgnECNativeEventAdapter)(gcHandle.Target));
    }
    /// <summary>
    /// Frees the adapter handle and zeroes the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void FreeNativeEventAdapterHandle(NativeEventAdapterHandle* slot) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        gcHandle.Free();
        *(((long*)(slot))) = ((long)(((System.IntPtr)(0))));
    }
    /// <summary>
    /// Allocates a GCHandle with a null target for an event adapter and stores it in slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal static NativeEventAdapterHandle* AllocNativeEventAdapterHandle(NativeEventAdapterHandle* slot) {
        System.IntPtr pValue = ((System.IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(((DgnPlatformNET.DgnEC.DgnECNativeEventAdapter)(null)))));
        *(((long*)(slot))) = ((long)(pValue));
        return slot;
    }
    /// <summary>
    /// Retargets the slot's existing handle to t; the slot value does not change.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static NativeEventAdapterHandle* SetNativeEventAdapterHandle(NativeEventAdapterHandle* slot, DgnPlatformNET.DgnEC.DgnECNativeEventAdapter t) {
        System.IntPtr handle = ((System.IntPtr)((long)(*(((long*)(slot))))));
        System.Runtime.InteropServices.GCHandle gcHandle = ((System.Runtime.InteropServices.GCHandle)(handle));
        gcHandle.Target = ((object)(t));
        return slot;
    }
    /// <summary>
    /// ReleaseNhBase and ReleaseNjBase both pass their instance to eea as NativeBlock8Part29.
    /// </summary>
    internal static void ReleaseNhBase(NativeBlock8Part21* instance) {
        eea(((NativeBlock8Part29*)(instance)));
    }
    internal static void ReleaseNjBase(NativeBlock8Part37* instance) {
        eea(((NativeBlock8Part29*)(instance)));
    }
    /// <summary>
    /// Compares lhs and rhs by calling eeg with SchemaMatchType.Latest and returns its result
    /// unchanged; the comparer is not read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool SchemaKeysMatchExactly(ECN.NativeSchemaKeyComparer* comparer, ECN.SchemaKey* lhs, ECN.SchemaKey* rhs) {
        bool retVal = false;
        retVal = eeg(lhs, rhs, ECN.SchemaMatchType.Latest);
        return retVal;
    }
    /// <summary>
    /// Runs dup, then frees with size 24 when bit 0 of deleteFlags is set.
    /// </summary>
    internal static void* ReleaseSchemaKey(ECN.SchemaKey* instance, uint deleteFlags) {
        dup(instance);
        if (((uint)(((byte)deleteFlags) & 1)) != 0) {
            delete(instance, (((uint)24)));
        }
        return instance;
    }
    /// <summary>
    /// Runs efg, then frees with size 8 when bit 0 of deleteFlags is set.
    /// </summary>
    internal static void* ReleaseLiBase(NativeLiBase* instance, uint deleteFlags) {
        efg(instance);
        if (((uint)(((byte)deleteFlags) & 1)) != 0) {
            delete(instance, (((uint)8)));
        }
        return instance;
    }
    /// <summary>
    /// Reads the action id with epu and wraps the same pointer in the managed action class for that
    /// id, covering ten ids from ElementDisplay to AreaPattern. The pointer is cast to the id's own
    /// action type, so the id has to describe the object's real type. Any other id returns null.
    /// </summary>
    internal static DgnPlatformNET.IDisplayRuleAction CreateDisplayRuleAction(DgnPlatform.IDisplayRuleAction* actionNative) {
        switch (((int)(epu(actionNative)))) {
            case ((int)(DgnPlatform.DisplayRuleActionId.ElementDisplay)):
                return new DgnPlatformNET.ElementDisplayAction(((DgnPlatform.ElementDisplayAction*)(actionNative)));
            case ((int)(DgnPlatform.DisplayRuleActionId.ColorOverride)):
                return new DgnPlatformNET.ColorOverrideAction(((DgnPlatform.ColorOverrideAction*)(actionNative)));
            case ((int)(DgnPlatform.DisplayRuleActionId.FillColorOverride)):
                return new DgnPlatformNET.FillColorOverrideAction(((DgnPlatform.FillColorOverrideAction*)(actionNative)));
            case ((int)(DgnPlatform.DisplayRuleActionId.StyleOverride)):
                return new DgnPlatformNET.StyleOverrideAction(((DgnPlatform.StyleOverrideAction*)(actionNative)));
            case ((int)(DgnPlatform.DisplayRuleActionId.WeightOverride)):
                return new DgnPlatformNET.WeightOverrideAction(((DgnPlatform.WeightOverrideAction*)(actionNative)));
            case ((int)(DgnPlatform.DisplayRuleActionId.TransparencyOverride)):
                return new DgnPlatformNET.TransparencyOverrideAction(((DgnPlatform.TransparencyOverrideAction*)(actionNative)));
            case ((int)(DgnPlatform.DisplayRuleActionId.ElementPriority)):
                return new DgnPlatformNET.ElementPriorityAction(((DgnPlatform.ElementPriorityAction*)(actionNative)));
            case ((int)(DgnPlatform.DisplayRuleActionId.DisplayStyleOverride)):
                return new DgnPlatformNET.DisplayStyleOverrideAction(((DgnPlatform.DisplayStyleOverrideAction*)(actionNative)));
            case ((int)(DgnPlatform.DisplayRuleActionId.AreaHatch)):
                return new DgnPlatformNET.AreaHatchAction(((DgnPlatform.AreaHatchAction*)(actionNative)));
            case ((int)(DgnPlatform.DisplayRuleActionId.AreaPattern)):
                return new DgnPlatformNET.AreaPatternAction(((DgnPlatform.AreaPatternAction*)(actionNative)));
        }
        return null;
    }
    /// <summary>
    /// Forwards the added rule set to NotifyDisplayRuleSetChanged with the Added state;
    /// OnDisplayRuleSetRemoved does the same with Removed. Neither reads the handler.
    /// </summary>
    internal static void OnDisplayRuleSetAdded(DgnPlatformNET.DisplayRuleSetEventHandler* handler, DgnPlatform.DisplayRuleSet* ruleSet) {
        DgnPlatformNET.DisplayRulesManager.NotifyDisplayRuleSetChanged(DgnPlatformNET.DisplayRuleSetChangedState.Added, ruleSet);
    }
    internal static void OnDisplayRuleSetRemoved(DgnPlatformNET.DisplayRuleSetEventHandler* handler, DgnPlatform.DisplayRuleSet* ruleSet) {
        DgnPlatformNET.DisplayRulesManager.NotifyDisplayRuleSetChanged(DgnPlatformNET.DisplayRuleSetChangedState.Removed, ruleSet);
    }
}
