/*
 * Exposes the native collection of light setups to .NET as an enumerable, disposable collection,
 * with an enumerator that yields LightSetup wrappers. LightSetupCollection holds a pointer to the
 * native collection and forwards Count, comparison, copying, lookup and deletion by element id to
 * native calls. Each GetEnumerator call builds a new LightSetupEnumerator over the same native
 * pointer, which keeps a reference to the owning collection. Lookups wrap the returned native
 * pointer in a fresh LightSetup, or yield null when the native side returns none.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System;
using Bentley.GeometryNET;
namespace Bentley.DgnPlatformNET {
/// <summary >
/// Enumerates the members of a LightSetupCollection.
/// </summary>
public partial class LightSetupEnumerator : IEnumerator<LightSetup> {
private unsafe Bentley.DgnPlatform.LightSetupCollection* m_native;
/// <summary>
/// Keeps the owning collection referenced for as long as the enumerator lives.
/// </summary>
private LightSetupCollection m_container;
/// <summary>
/// Native iteration state; Reset and every Dispose path release it through FreeImpl.
/// </summary>
private unsafe LightSetupEnumeratorImpl* m_impl;
/// <summary>
/// Cached value for Current; it stays null until the first MoveNext.
/// </summary>
private LightSetup m_currentMember;
private void SetCurrentMember () { m_currentMember = GetMember (); }
internal unsafe LightSetupEnumerator(Bentley.DgnPlatform.LightSetupCollection* collection, LightSetupCollection container) { m_native = collection; m_container = container;}
/// <summary>
/// Current is refreshed after every step, including the step that returns false, so past the end it
/// holds whatever GetMember then yields.
/// </summary>
[return:MarshalAs(UnmanagedType.U1)]public virtual bool MoveNext() { bool ret = MoveNextInternal (); SetCurrentMember (); return ret; }
/// <summary>
/// Clears Current before freeing native state, so a reset enumerator reports null until MoveNext
/// runs again.
/// </summary>
public virtual void Reset() { m_currentMember = null; FreeImpl(); }
object System.Collections.IEnumerator.Current { get { return m_currentMember; } }
[SpecialName]public virtual LightSetup Current { get { return m_currentMember; } }
private void DisposeManaged () { FreeImpl(); }
private void DisposeUnmanaged () { FreeImpl(); }
[HandleProcessCorruptedStateExceptions]
protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
{
// Both the disposing and the finalizer path end in FreeImpl, so native iteration state is released
// either way.
if (disposing) DisposeManaged (); else { try { DisposeUnmanaged (); } finally {  }  }
}
/// <summary>
/// Runs the disposing path and tells the runtime not to finalize this object afterwards.
/// </summary>
public void Dispose ()
{  Dispose (true); GC.SuppressFinalize (this); }

  } // End of class LightSetupEnumerator

/// <summary>
/// Class that wraps native LightSetupCollection.
/// </summary>
public partial class LightSetupCollection : IEnumerable<LightSetup>, IDisposable {
private unsafe Bentley.DgnPlatform.LightSetupCollection* m_native;
/// <summary>
/// Construction runs InitDefaults before the object can be used.
/// </summary>
internal LightSetupCollection(){InitDefaults();}
#region internal_accessors
/// <summary>
/// Returns wrapped native object.
/// </summary>
internal unsafe Bentley.DgnPlatform.LightSetupCollection* GetNativeP(){ return m_native;}
#endregion
 // end constructors.
 // begin methods.
/// <summary >Determines whether the specified 'LightSetupCollection' is same as this one.</summary>
[return:MarshalAs(UnmanagedType.U1)]public unsafe bool Equals(Bentley.DgnPlatformNET.LightSetupCollection other) {
if (null == other) return false;
// Reference equality short-circuits; otherwise the two native collections are compared.
if ((object)other == (object)this) return true;
// GC.KeepAlive keeps other reachable until the native comparison that uses its pointer has
// returned.
Bentley.DgnPlatform.LightSetupCollection* mThis=(Bentley.DgnPlatform.LightSetupCollection*)m_native;Bentley.DgnPlatform.LightSetupCollection* tempParam_0=(Bentley.DgnPlatform.LightSetupCollection*)other.m_native;var __retVal = Module1.iit(mThis, tempParam_0);GC.KeepAlive (other);return __retVal;}
/// <summary >Copies  properties from the source</summary>
public unsafe void Copy(Bentley.DgnPlatformNET.LightSetupCollection source) {
// A null source is rejected by StatusHandler.VerifyNotNull before this collection is overwritten
// from it.
StatusHandler.VerifyNotNull (source, "source");
Bentley.DgnPlatform.LightSetupCollection* mThis=(Bentley.DgnPlatform.LightSetupCollection*)m_native;Bentley.DgnPlatform.LightSetupCollection* tempParam_0=(Bentley.DgnPlatform.LightSetupCollection*)source.m_native;Module1.iis(mThis, tempParam_0);GC.KeepAlive (source);}
/// <summary>
/// Allows enumeration
/// in foreach loops.
/// </summary>
public virtual System.Collections.IEnumerator RawGetEnumerator() { return GetEnumerator (); }
System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return RawGetEnumerator (); }
/// <summary>
/// Returns enumerator that enumerates
/// the light setups.
/// </summary>
public virtual unsafe IEnumerator<LightSetup> GetEnumerator()
{
	return new LightSetupEnumerator(m_native, this);
}

/// <summary>
/// Returns count of elements.
/// </summary>
public unsafe int Count {
// The native count is cast to int for the Count property.
get {var __retVal = Module1.iir(m_native);return (int)__retVal;}
}
/// <summary >Gets the light setup.</summary>
public unsafe Bentley.DgnPlatformNET.LightSetup GetLightSetup(ElementId id) {
ElementId tempParam_0 = id;
// A zero native pointer means no setup was found and yields null; otherwise each call wraps the
// pointer in a new LightSetup, so two lookups of one id give distinct objects that should be
// compared with Equals, not by reference.
Bentley.DgnPlatform.LightSetupCollection* mThis=(Bentley.DgnPlatform.LightSetupCollection*)this.m_native;Bentley.DgnPlatform.LightSetup* __ret;__ret=Module1.iiq(mThis, tempParam_0.m_elementId);if (__ret == (Bentley.DgnPlatform.LightSetup*)0) return null;LightSetup __retVal = new LightSetup(__ret);return __retVal;}
/// <summary >Deletes the lightsetup, free up and release the native object.</summary>
public unsafe void DeleteLightSetup(ElementId id) {
ElementId tempParam_0 = id;
// Only the raw 64-bit id value is passed to the native delete.
Bentley.DgnPlatform.LightSetupCollection* mThis=(Bentley.DgnPlatform.LightSetupCollection*)this.m_native;Module1.iio(mThis, tempParam_0.m_elementId);}
 // end methods.
private void DisposeManaged () { FreeImpl(); }
private void DisposeUnmanaged () { FreeImpl(); }
[HandleProcessCorruptedStateExceptions]
protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
{
// Same release paths as the enumerator: both end in FreeImpl.
if (disposing) DisposeManaged (); else { try { DisposeUnmanaged (); } finally {  }  }
}
public void Dispose ()
{  Dispose (true); GC.SuppressFinalize (this); }

  } // End of class LightSetupCollection
}
