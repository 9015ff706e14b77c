using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Bentley.Exceptions;
using Bentley.Logging;
using Bentley.Ustn;
using Bentley.Ustn.Element;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;

/*==========================================================
@file Bentley.ECXAttributes.cs
@brief This is the .NET wrapper for the C++ code that manages storage and retrieval of ECXAttributes and their ECSchemas.
  This is a "mixed" assembly, meaning that it loads the C++ (unmanaged) DLL into .Net as if it was another .Net module.
============================================================*/
namespace Bentley.ECXAttributes
    {
    #region ECXASchemaStoredHandler Class
    /// <summary>
    /// The ECXASchemaStoredHandler manages I/U/D transactions of in-model StoredSchemas along with DesignHistory requests (undo/redo)
    /// on StoredSchemas and managed ECXAttributes.
    /// </summary>
    public partial struct ECXASchemaStoredHandler
        {
        }
    #endregion ECXASchemaStoredHandler Class

    #region ECXAttributes Class
    /// <summary>
    /// Manages the ECSchemas and ECXAttributes
    /// </summary>
    public partial class ECXAttributes
        {
        #region Private Methods
        /// <summary>
        /// Creates an IECInstance that looks something like the following, depending on the data contained in "xmlString":
        /// <para>&lt;UnresolvedModelProperty instanceId="123"&gt;</para>
        /// <para>&lt;Item&gt;&lt;/Item&gt;</para>
        /// </summary>
        /// <param name="doc">A valid System.Xml.XmlDocument instance.  This is needed because the IECInstance includes the xml intead of just storing its value.</param>
        /// <param name="xmlString">The value of the item element as a string.</param>
        /// <returns>An IECInstance</returns>
        private static IECInstance CreateUnresolvedModelPropertyInstance(XmlDocument doc, string xmlString)
            {
            // Builds a throwaway one-property class on each call, so instances from different
            // calls never share a class definition object.
            IECClass unresolvedModelPropertyClass = new ECClass("UnresolvedModelProperty");

#pragma warning disable CA1861
            IECProperty itemProperty = new ECProperty("Item", ECObjects.ECObjects.StringType);
#pragma warning restore CA1861

            unresolvedModelPropertyClass.Add(itemProperty);
            // The class is marked as a domain class before CreateInstance is called on it.
            unresolvedModelPropertyClass.IsDomainClass = true;

            IECInstance instance = unresolvedModelPropertyClass.CreateInstance();
            // The text is stored as the raw value of Item and is not parsed here, so malformed XML
            // still yields an instance.
            instance.SetAsString("Item", xmlString);

            return instance;
            }

        /// <summary>Called when we are about to loose our session/reference.</summary>
        /// <param name="p">Session monitor</param>
        /// <param name="host">Model file reference that represents the session - host is always null</param>
        /// <param name="unloadingCache">Reference cache is being unloaded</param>
        static private unsafe void _OnCleanup(ECXAttributesSessionMonitor* p, MSDgnFile* host, [MarshalAs(UnmanagedType.U1)] bool unloadingCache)
            {
            // The file name is resolved from host before the close is handled, because
            // HandleDesignFileClose works by name and not by pointer.
            string fileName = GetFileName((DgnFile*) host);
            ECXAttributes.HandleDesignFileClose(fileName);
            }

        /// <summary>
        /// Called when the design file is compressed.  Before the compression all the ECSchema caches are cleared.
        /// </summary>
        /// <param name="outErrMsgP">The output pointer to the error message</param>
        /// <param name="when">Indicates whether the call happens before or after the compression</param>
        /// <returns>Always 0</returns>
        static private unsafe int CompressDesignFileEvent(sbyte* outErrMsgP, int when)
            {
            const int BEFORE_COMPRESS = 1;

            // Only the pre-compress call clears the caches; the after-compress call is ignored,
            // and the caches fill again on the next lookup.
            if (when == BEFORE_COMPRESS)
                {
                ECXAttributes.Log.debug("Clearing all ECXAttributes schema caches before file gets compressed!");
                // We are about to delete (including evicting) the StoredSchemas so we must dump all the references to them.  They will be replaced if/when next needed.
                ECXAttributes.ClearECSchemaCaches();
                }

            // Zero is returned for both the before and the after call, so this handler never
            // reports a failure to the caller.
            return 0;
            }

        /// <summary>Called when undo or redo completes.</summary>
        static private void ChangeTrackUndoRedoFinished(int isUndo)
            {
            // This is invoked if the history is restored through undo/redo actions
            // We don't worry about trapping individual changes to the StoredSchemas during undo/redo operations
            // because pretty much all the caches must be synced at this point so we post a single notification that this happened.
            ECXAttributesInstance.FirePendingSchemaPersistenceChangedEvents();
            }

        /// <summary>Called when undo or redo completes.</summary>
        static private void HistoryRestorePost()
            {
            // This is invoked if the history is restored through undo/redo actions
            // We don't worry about trapping individual changes to the StoredSchemas during undo/redo operations
            // because pretty much all the caches must be synced at this point so we post a single notification that this happened.
            ECXAttributesInstance.FirePendingSchemaPersistenceChangedEvents();
            }

        /// <summary>
        /// Called when the change track is marked (typically prior to an element being (un)marked, (un)psuedo locked, added or changed).
        /// </summary>
        static private void ChangeTrackMarkEventHandler()
            {
            const int MessageCenterPriority = 11;

            // Messages gathered during element copies are shown once, at the next change-track
            // mark, instead of one popup per transformed or deleted item.
            if (ECXAttributes.PendingUserMessagesForDataCopyIssues.Count > 0)
                {
                string userDefinedMessage = ECXAttributes.GetLocalizedString("SomeDataMayBeLostDuringElementCopy");
                string msg = string.Empty;
                foreach (string instanceMessage in ECXAttributes.PendingUserMessagesForDataCopyIssues)
                    {
                    // Each queued message ends with a newline, so two pending entries give
                    // "a\nb\n" with a trailing newline.
                    msg += (instanceMessage + "\n");
                    }
                // The list is cleared before the message is shown, so the same messages are not
                // shown again if MessageCenterShow raises.
                ECXAttributes.PendingUserMessagesForDataCopyIssues.Clear();
                ECXAttributes.MessageCenterShow(MessageCenterPriority, userDefinedMessage, msg);
                }
            }
        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Called when a reference is detached.
        /// </summary>
        /// <param name="modelRef"></param>
        /// <param name="fullFileSpec"></param>
        /// <param name="reason"></param>
        static internal unsafe void userSystem_referenceDetached(DgnModelRef* modelRef, sbyte* fullFileSpec, int reason)
            {
            // Detaching only sets the flag here; the caches are cleared later, in
            // userSystem_modelDestroy, when the detached model is destroyed.
            ECXAttributes._WasSchemaDiscoveryCalled = true;
            }

        /// <summary>
        /// Called when a model is destroyed.  If a reference was detached before, the schema discovery flag and the schema caches are cleared.
        /// </summary>
        /// <param name="modelRef"></param>
        static internal unsafe void userSystem_modelDestroy(DgnModelRef* modelRef)
            {
            // Caches are cleared only when a detach came first, so destroying a model without a
            // prior detach leaves the caches in place.
            if (ECXAttributes._WasSchemaDiscoveryCalled)
                {
                // The managed flag and the flag behind ClearSchemaDiscoveryCallFlag are both reset
                // before the caches are cleared.
                ECXAttributes._WasSchemaDiscoveryCalled = false;
                ECXAttributes.ClearSchemaDiscoveryCallFlag();
                ECXAttributes.ClearECSchemaCaches();
                }
            }

        /// <summary>
        /// Called when a reference is attached.
        /// </summary>
        /// <param name="modelRef"></param>
        /// <param name="reason"></param>
        static internal unsafe void userSystem_referencAttached(DgnModelRef* modelRef, int reason)
            {
            // Attaching a reference resets the discovery flag, so schemas in the new reference can
            // be discovered again.
            ECXAttributes.ClearSchemaDiscoveryCallFlag();
            }

        /// <summary>Called when we are about to loose our session/reference.</summary>
        /// <param name="p">Tracker</param>
        /// <param name="host">Model file reference that represents the session - host is always null</param>
        static internal unsafe void _OnCleanup(ECXADgnFileTracker* p, MSDgnFile* host)
            {
            // The file name is looked up only when trace logging is on, because GetFileName is
            // called solely to build the message.
            if (ECXAttributes.Log.isSeverityEnabled(SEVERITY.LOG_TRACE))
                {
                if (p->isBeingCleared)
                    ECXAttributes.Log.trace("ECXADgnFileTracker::_OnCleanup ignored because m_isBeingCleared is true: " + ECXAttributes.GetFileName((DgnFile*) host));
                else
                    ECXAttributes.Log.trace("ECXADgnFileTracker::_OnCleanup will ClearPerFileCache for " + ECXAttributes.GetFileName((DgnFile*) host));
                }

            // If the cache is already being cleared then there is no need to do this again.
            if (!p->isBeingCleared)
                {
                // perFileSchemaCache is a GCHandle stored as an IntPtr in the native tracker;
                // Target gives back the managed cache it pins.
                ECXASchemaCache schemaCache = (ECXASchemaCache) GCHandle.FromIntPtr(p->perFileSchemaCache).Target;
                // The per-file cache is cleared only once, even when cleanup is re-entered while
                // the cache is already being cleared.
                schemaCache.ClearPerFileCache((DgnFile*) host);
                }

            // Dtor frees the GCHandle, so it must run before delete releases the memory that holds
            // the handle.
            ECXADgnFileTracker.Dtor(p);
            // The tracker owns itself here; after this call p must not be touched again.
            delete(p);
            }

        /// <summary>Called when an element referenced by an StoredSchema is changed.</summary>
        /// <param name="p">The tracker AppData</param>
        /// <param name="host">StoredSchema elementRef</param>
        /// <param name="qvCacheDeleted">if true, the containing cache is being deleted</param>
        /// <param name="reason">Reason for call</param>
        /// <returns>Always false</returns> 
        static internal unsafe bool _OnElemChanged(StoredSchemaElementTrackerAppData* p, IElementRef* host, [MarshalAs(UnmanagedType.U1)] bool qvCacheDeleted, ElemRefChangeReason reason)
            {
            // Declared outside the try so the Replaced branch can still log the old name when the
            // new schema fails to load.
            string oldFoundSchemaName = null;
            try
                {
                if (ElemRefChangeReason.Deleted == reason)
                    {
                    DgnCache* cache = elementRef_getCache(host);
                    DgnFile* dgnFile = dgnCache_getDgnFile(cache);

                    // The element will still be available when this API is called, so we can query for the element ids.
                    UInt64 elementId = elementRef_getElemID(host);

                    if (ECXAttributes.Log.isSeverityEnabled(SEVERITY.LOG_DEBUG))
                        ECXAttributes.Log.debug("StoredSchema elementRef was deleted. ElementID: " + elementId);

                    // Since the element is about to be removed, we can't examine the individual schema items to locate the containing schema,
                    // but we still need to remove the cached schema by name.
                    oldFoundSchemaName = ECXAttributes.FindSchemaFullNameInPerFileCache(dgnFile, elementId);

                    if (!string.IsNullOrEmpty(oldFoundSchemaName))
                        {
                        ECXAttributes.ClearSchemaPersistenceCache(cache, oldFoundSchemaName);
                        // The shared cache entry is dropped only when no other open file still
                        // holds a schema with the same full name.
                        if (!ECXAttributes.IsSchemaAvailableInAnyPerFileCache(oldFoundSchemaName))
                            ECXAttributes.RemoveFromSharedSchemaCache(cache, oldFoundSchemaName);

                        if (ECXAttributes.Log.isSeverityEnabled(SEVERITY.LOG_DEBUG))
                            ECXAttributes.Log.debug(oldFoundSchemaName + " schema was removed from SchemaPersistenceCache, due to deleted StoredSchema elementRef.");

                        // Removed events carry an empty new name.
                        ECXAttributes.FireSchemaPersistenceChangedEvent(SchemaPersistenceChangeType.Removed, oldFoundSchemaName, string.Empty, cache);
                        }
                    }
                else if (ElemRefChangeReason.Replaced == reason)
                    {
                    // When the element is saved, we are supposed to get a replaced event followed by a deleted event for the same elementref, but we no longer see a delete event so we handle both with the replace event.
                    // We are also supposed to get in sequence, added, deleted, added when an element property changes and the element is saved, but we'll always get replaced event first in that sequence.
                    if (SaveIsInProgress)
                        return false;
                    DgnCache* cache = elementRef_getCache(host);
                    DgnFile* dgnFile = dgnCache_getDgnFile(cache);
                    // The element will still be available when this API is called, so we can query for the element ids.
                    UInt64 elementId = elementRef_getElemID(host);
                    if (ECXAttributes.Log.isSeverityEnabled(SEVERITY.LOG_DEBUG))
                        ECXAttributes.Log.debug("StoredSchema elementRef was modified. ElementID: " + elementId);
                    oldFoundSchemaName = ECXAttributes.FindSchemaFullNameInPerFileCache(dgnFile, elementId);
                    if (!string.IsNullOrEmpty(oldFoundSchemaName))
                        {
                        ECXAttributes.ClearSchemaPersistenceCache(cache, oldFoundSchemaName);
                        if (!ECXAttributes.IsSchemaAvailableInAnyPerFileCache(oldFoundSchemaName))
                            ECXAttributes.RemoveFromSharedSchemaCache(cache, oldFoundSchemaName);
                        }

                    // The schema is reloaded from the replaced element; the old cache entries were
                    // removed above so this load does not return the stale schema.
                    IECSchema newFoundSchema = ECXAttributes.FindOrLoadStoredSchema(cache, host, true);
                    if (null == newFoundSchema)
                        {
                        if (ECXAttributes.Log.isSeverityEnabled(SEVERITY.LOG_DEBUG))
                            ECXAttributes.Log.debug("Can't load replaced schema. Old schema: " + oldFoundSchemaName);
                        }
                    else
                        {
                        if (ECXAttributes.Log.isSeverityEnabled(SEVERITY.LOG_DEBUG))
                            ECXAttributes.Log.debug(oldFoundSchemaName + " schema was replaced with " + newFoundSchema.FullName + " schema");

                        // The Replaced event fires only when the new schema loaded; if it did not,
                        // the old entries stay evicted and only a debug line is logged.
                        ECXAttributes.FireSchemaPersistenceChangedEvent(SchemaPersistenceChangeType.Replaced, oldFoundSchemaName, newFoundSchema.FullName, cache);
                        }
                    }
                }
            catch (Exception e)
                {
                // Managed exceptions go to ThrowingPolicy, which decides whether they propagate
                // out to the native caller.
                ThrowingPolicy.Apply(e);
                }
            catch // managed exception wrapper for runtime exceptions
                {
                // This catch takes non-managed (runtime) exceptions; it logs the element id and
                // swallows the exception so it does not cross back into native code.
                ulong elementId = elementRef_getElemID(host);
                ECXAttributes.Log.error("StoredSchemaElementTrackerAppData::_OnElemChanged: Unknown exception occured while handling schemas on element id: " + elementId);
                return false;
                }
            // Always false, on every path.
            return false;
            }
        #endregion

        #region ECXASchemaStoredHandler Singleton
        /// <summary>
        /// Gets the singleton Stored Schema transaction element handler instance.
        /// </summary>
        static internal unsafe ECXASchemaStoredHandler* Instance
            {
            get
                {
                // Lazy creation has no lock, so the first call must come from a single thread.
                if (null == s_ECXASchemaStoredHandler)
                    {
                    // Raw native memory is allocated first and then constructed in place by Ctor.
                    ECXASchemaStoredHandler* pHandler = (ECXASchemaStoredHandler*) @new((uint) sizeof(ECXASchemaStoredHandler));
                    bool bSuccess = false;
                    try
                        {
                        // A null allocation leaves the singleton null, so the next access tries
                        // again.
                        s_ECXASchemaStoredHandler = (null != pHandler) ? ECXASchemaStoredHandler.Ctor(pHandler) : null;
                        bSuccess = true;
                        }
                    finally
                        {
                        // If Ctor throws, the raw memory is released so the half-built handler
                        // does not leak.
                        if (!bSuccess)                          // shouldn't ever happen
                            delete(pHandler);
                        }
                    }
                return s_ECXASchemaStoredHandler;
                }
            }
        #endregion ECXASchemaStoredHandler Singleton

        #region ECXASchemaStoredHandler Members

        /// <summary>Returns the IXAttributeTransactionHandler handle.</summary>
        /// <param name="p">The target</param>
        /// <returns>The IXAttributeTransactionHandler interface</returns>
        static internal unsafe IXAttributeTransactionHandler* get_XAttributeTransactionHandlerInterface(ECXASchemaStoredHandler* p)
            {
            // Returns the address of the interface embedded inside the handler, not a separate
            // object; it is valid only while p is alive.
            return (p == null) ? null : &p->m_handler.XAttributeTransactionHandlerInterface;
            }

        /// <summary>Returns the hash of the ECSchema.  The hash is calculated and stored with the schema if it was not calculated before.</summary>
        /// <param name="p">The handler</param>
        /// <param name="schema">The ECSchema</param>
        /// <returns>The hash of the ECSchema</returns>
        internal static unsafe string getHash(ECXASchemaStoredHandler* p, IECSchema schema)
            {
            // The empty string set next is overwritten by TryGetFrom through its out parameter.
            string hash = null;
            hash = string.Empty;
            // The hash is cached in the extended data of the schema, so it is computed only once
            // for each schema object.
            if (!NamedValueAccessor<ECSchemaHashAccessor, string>.TryGetFrom(((IExtendable) schema).ExtendedData, out hash))
                {
                ECHashCalculatorOptions opts = new ECHashCalculatorOptions();
                hash = ECHashCalculator.GetHash(schema, opts);
                NamedValueAccessor<ECSchemaHashAccessor, string>.SetIn(((IExtendable) schema).ExtendedDataValueSetter, hash);
                }
            return hash;
            }
        #endregion ECXASchemaStoredHandler Members

        #region ECXASchemaExternalHandler Members

        /// <summary>Returns the IXAttributeTransactionHandler handle.</summary>
        /// <param name="p">The target</param>
        /// <returns>The IXAttributeTransactionHandler interface</returns>
        static internal unsafe IXAttributeTransactionHandler* get_XAttributeTransactionHandlerInterface(ECXASchemaExternalHandler* p)
            {
            // Same embedded-interface rule as the stored handler: the pointer lives inside p.
            return (p == null) ? null : &p->m_handler.XAttributeTransactionHandlerInterface;
            }

        #endregion ECXASchemaExternalHandler Members

        /// <summary>
        /// Called when an ECXAttribute is copied.  The ECInstance in the ECXAttribute is not replaced, so nothing is copied.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="replacer"></param>
        /// <param name="xa"></param>
        /// <param name="eh"></param>
        /// <param name="cc"></param>
        /// <returns>Always 0</returns>
        static internal unsafe int SetReplacedECInstanceInECXAttribute(ECXASchemaExternalHandler* p, IReplaceXAttribute* replacer, XAttributeHandle* xa, ElemHandle* eh, copyContext* cc)
            {
            // Reports zero bytes copied, so the platform replaces nothing for external-schema
            // attributes.
            int iAmntCopied = 0;
            return iAmntCopied;
            }

        /// <summary>Called when element containing Xattributes is deleted.</summary>
        /// <param name="p">The ECXAttributeHandler</param>
        /// <param name="xAttr">Handle to the platform ECXAttribute</param>
        /// <param name="transType">Transaction type (NONE, UNDO or REDO)</param>
        static internal unsafe void _OnPreDelete(ECXASchemaExternalHandler* p, XAttributeHandle* xAttr, TransactionType transType)
            {
            // Undo and redo replays are skipped, so handlers hear only about user deletions.
            if (TransactionType.None != transType)
                return;
            // Decoding the instance is skipped when no handler is registered, since nobody would
            // receive it.
            if (!ECXAttributeHandlerManager.AnyHandlers)
                return;

            ECXASchemaExternalAccessor accessor = new ECXASchemaExternalAccessor(xAttr);
            // GetECInstance is called twice, once for the null test and once for the value, so the
            // instance is decoded two times.
            if (null != accessor.GetECInstance(null, null, null, null))
                {
                IECInstance ecInstance = accessor.GetECInstance(null, null, null, null);
                IElementRef* elementRef = xAttr->elementRef;
                ECXAttributeHandlerManager.OnECXAttributeDeleted(ecInstance, elementRef, (int) xAttr_getId(xAttr));
                }
            }
        /// <summary>Called when the subrange of the element change.</summary>
        /// <param name="p">The ECXAttributeHandler</param>
        /// <param name="xAttr">Handle to the platform ECXAttribute</param>
        /// <param name="newData">Pointer to the data as it is about to be changed.</param>
        /// <param name="start">Offset in memory of the range of data being changed</param>
        /// <param name="length">Length (in bytes)  of the range of data being changed.</param>
        /// <param name="transType">Transaction type (NONE, UNDO or REDO)</param>
        static internal unsafe void _OnReplaceData(ECXASchemaExternalHandler* p, XAttributeHandle* xAttr, void* newData, uint start, uint length, TransactionType transType)
            {
            }

        /// <summary>Called when the Xattribute changes size.</summary>
        /// <param name="p">The ECXAttributeHandler</param>
        /// <param name="xAttr">Handle to the platform ECXAttribute</param>
        /// <param name="newData">Pointer to the new data.</param>
        /// <param name="newSize">New data size.</param>
        /// <param name="transType">Transaction type (NONE, UNDO or REDO)</param>
        static internal unsafe void _OnReplaceSize(ECXASchemaExternalHandler* p, XAttributeHandle* xAttr, void* newData, uint newSize, TransactionType transType)
            {
            // As in _OnPreDelete, only non-undo/redo changes with listeners are reported.
            if (TransactionType.None != transType)
                return;
            if (!ECXAttributeHandlerManager.AnyHandlers)
                return;

            ECXASchemaExternalAccessor accessor = new ECXASchemaExternalAccessor(xAttr);
            // Wraps the pending new bytes, so old and new values can be compared before the
            // platform writes them.
            ECXASchemaExternalAccessor newValuesAccess = new ECXASchemaExternalAccessor((byte*) newData, newSize);

            // If the instance data doesn't match between the accessor and the new accessor from the data, we'll call the callback.
            if (!accessor.InstanceDataEqual(newValuesAccess))
                {
                IECInstance oldInstance = accessor.GetECInstance(null, null, null, null);
                IECInstance newInstance = newValuesAccess.GetECInstance(null, null, null, null);
                // No event is raised if either side fails to decode.
                if (null != oldInstance && null != newInstance)
                    {
                    IElementRef* elementRef = xAttr->elementRef;
                    ECXAttributeHandlerManager.OnECXAttributeChanged(oldInstance, newInstance, elementRef, (int) xAttr_getId(xAttr));
                    }
                }
            }

        /// <summary>Returns the IXAttributeTransactionHandler handle.</summary>
        /// <param name="p">The target</param>
        /// <returns>The IXAttributeTransactionHandler interface</returns>
        static internal unsafe IXAttributeTransactionHandler* get_XAttributeTransactionHandlerInterface(IXAttributeTransactionHandler* p)
            {
            // The pointer already is the interface, so it is returned unchanged.
            return p;
            }
        }
    #endregion ECXAttributes Class

    #region ECXADgnFileTracker methods
    /// <summary>
    /// The per active design file version of the ECXADgnFileTracker class
    /// </summary>
    public partial struct ECXADgnFileTracker
        {
        #region Constructors

        /// <summary> Destructs the C#/C++ collaborative ECXADgnFileTracker. </summary>
        /// <param name="p">The C++ pointer to destruct (its 'this' pointer).</param>
        static internal unsafe void Dtor(ECXADgnFileTracker* p)
            {
            // Freeing the handle lets the garbage collector reclaim the per-file cache; the handle
            // must not be freed twice.
            GCHandle.FromIntPtr(p->perFileSchemaCache).Free();
            // Reset to zero so a later read of the field does not use the freed handle.
            p->perFileSchemaCache = IntPtr.Zero;
            }

        #endregion Constructors
        }
    #endregion ECXADgnFileTracker methods
    }
