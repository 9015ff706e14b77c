using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System;
using Bentley.GeometryNET;
namespace Bentley.DgnPlatformNET {
/// <summary>
///Class that represents LightElement in DgnModelRef.
/// </summary>
/// <remarks>
///This class has methods related to read/write
///data on the Light.
/// </remarks>
public class AdvancedLight : Light {
/// <summary>
/// Reinterprets the base wrapper's native pointer as an AdvancedLight. This holds only while every
/// AdvancedLight wrapper is built over a native AdvancedLight, because the cast is not checked.
/// </summary>
private unsafe Bentley.DgnPlatform.AdvancedLight* GetNativeAdvancedLightP() {
return (Bentley.DgnPlatform.AdvancedLight*)GetNativeP();
}
 // end constructors.
 // begin properties.
/// <summary>Gets or sets the VolumeSampleCount attribute of the LightElement </summary>
public unsafe uint VolumeSampleCount {
// Each accessor below reads the native pointer again on every call instead of caching it, so every
// get and set acts on whatever native light this wrapper currently wraps.
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.iqp(mThis);return __retVal;}
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.iqo(mThis, value);}
}
/// <summary>Gets or sets the VolumeScattering attribute of the LightElement </summary>
public unsafe double VolumeScattering {
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.iqn(mThis);return __retVal;}
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.iqm(mThis, value);}
}
/// <summary>Gets or sets the VolumeDensity attribute of the LightElement </summary>
public unsafe double VolumeDensity {
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.iql(mThis);return __retVal;}
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.iqk(mThis, value);}
}
/// <summary>Gets or sets the VolumeAttenuation attribute of the LightElement </summary>
public unsafe double VolumeAttenuation {
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.iqj(mThis);return __retVal;}
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.iqi(mThis, value);}
}
/// <summary>Gets or sets the VolumeShift attribute of the LightElement </summary>
public unsafe double VolumeShift {
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.iqh(mThis);return __retVal;}
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.iqg(mThis, value);}
}
/// <summary>Gets or sets the VolumeHeightInMeters attribute of the LightElement </summary>
public unsafe double VolumeHeightInMeters {
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.iqf(mThis);return __retVal;}
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.iqe(mThis, value);}
}
/// <summary>Gets or sets the VolumeRadiusBaseInMeters attribute of the LightElement </summary>
public unsafe double VolumeRadiusBaseInMeters {
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.iqd(mThis);return __retVal;}
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.iqc(mThis, value);}
}
/// <summary>Gets or sets the VolumeAffectDiffuse attribute of the LightElement </summary>
public unsafe double VolumeAffectDiffuse {
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.iqb(mThis);return __retVal;}
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.iqa(mThis, value);}
}
/// <summary>Gets or sets the VolumeAffectSpecular attribute of the LightElement </summary>
public unsafe double VolumeAffectSpecular {
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.ipz(mThis);return __retVal;}
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.ipy(mThis, value);}
}
/// <summary>Gets or sets the VolumeAffectCaustics attribute of the LightElement </summary>
public unsafe double VolumeAffectCaustics {
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.ipx(mThis);return __retVal;}
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.ipw(mThis, value);}
}
/// <summary>Gets or sets the SpreadAngleInRadians attribute of the LightElement </summary>
public unsafe double SpreadAngleInRadians {
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.ipv(mThis);return __retVal;}
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.ipu(mThis, value);}
}
/// <summary>Gets or sets the DeepShadowSamples attribute of the LightElement </summary>
public unsafe uint DeepShadowSamples {
// The count passes straight through as an unsigned value, so a negative number can never reach the
// native side from here.
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.ipt(mThis);return __retVal;}
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.ips(mThis, value);}
}
/// <summary>Sets flag isVolumeEnabled, returns TRUE if using Volumetric light is on. 
/// Getting: returns TRUE if non-directional, non-ambient light is set as a Volumetric light.
///          There is additional logic that checks for constraints of Directional lights.
/// Setting: Sets flag isVolumeEnabled, if input is TRUE. Changes Pointlights and Spotlights.
///          This method will return FALSE if Solar or Ambient.
/// </summary>
public unsafe bool UseVolumetrics {
// U1 marshalling makes the managed bool cross the boundary as a single byte, which matches a
// one-byte native bool.
[return:MarshalAs(UnmanagedType.U1)]
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.ipr(mThis);return __retVal;}
[param:MarshalAs(UnmanagedType.U1)]
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.ipq(mThis, value);}
}
/// <summary>Sets CastsShadows attribute of the LightElement </summary>
public unsafe bool CastsShadows {
// This property has a setter only, so callers cannot read CastsShadows back through this wrapper.
[param:MarshalAs(UnmanagedType.U1)]
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.ipn(mThis, value);}
}
/// <summary >Gets or sets the ShadowType attribute of the LightElement </summary>
public unsafe ShadowType ShadowType {
// The native enum value is cast straight to the managed ShadowType, so the two enums must keep the
// same numeric values.
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var __retVal = Module1.ipm(mThis);return (ShadowType)__retVal;}
set {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); Module1.ipl(mThis, (Bentley.DgnPlatform.AdvancedLight.ShadowType)value);}
}
/// <summary>Returns color filter color as depicted
/// by filter color swatch in light settings window.
/// For backwards compatibility, value is copied when filter not enabled,
/// but only retained when filter enabled.</summary>
public unsafe Bentley.GeometryNET.RgbFactor ScatterColor {
// The native color is converted into a new managed RgbFactor, so changing the returned value does
// not change the light.
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var impl=(Module1.ipp(mThis));var __retVal=Convert.RgbFactorToManaged(impl);return __retVal;}
}
/// <summary>
/// Read-only in the same way as ScatterColor, because the value is converted into a new managed
/// RgbFactor on each get.
/// </summary>
public unsafe Bentley.GeometryNET.RgbFactor ShadowColor {
get {Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); var impl=(Module1.ipk(mThis));var __retVal=Convert.RgbFactorToManaged(impl);return __retVal;}
}
 // end properties.
 // begin methods.
/// <summary>Gets the LightMaps attribute of the LightElement </summary>
public unsafe LightMapCollection GetMaps() {
// The new map collection keeps this light as its container, which keeps this wrapper reachable
// while the maps are in use.
Bentley.DgnPlatform.AdvancedLight* mThis=(Bentley.DgnPlatform.AdvancedLight*)GetNativeP(); LightMapCollection __retVal = new LightMapCollection(Module1.ipi(mThis), this);return __retVal;}
 // end methods.
}  // end class AdvancedLight.
public partial class LightElementEnumerator : IEnumerator<LightElement> {
/// <summary>
/// The enumerator stores the collection's native pointer directly, so the collection must stay
/// alive and unchanged while it is being enumerated.
/// </summary>
private unsafe Bentley.DgnPlatform.LightElementCollection* m_native;
/// <summary>
/// Holding the managed container keeps the owning collection from being collected while this
/// enumerator is alive.
/// </summary>
private LightElementCollection m_container;
private unsafe LightElementEnumeratorImpl* m_impl;
private LightElement m_currentMember;
private void SetCurrentMember () { m_currentMember = GetMember (); }
internal unsafe LightElementEnumerator(Bentley.DgnPlatform.LightElementCollection* collection, LightElementCollection container) { m_native = collection; m_container = container;}
/// <summary>
/// Current is refreshed after every MoveNext, including the one that returns false, so it reflects
/// whatever GetMember gives once enumeration has ended.
/// </summary>
[return:MarshalAs(UnmanagedType.U1)]public virtual bool MoveNext() { bool ret = MoveNextInternal (); SetCurrentMember (); return ret; }
/// <summary>
/// Reset clears Current and frees the native iterator state, so the next MoveNext starts again from
/// the beginning.
/// </summary>
public virtual void Reset() { m_currentMember = null; FreeImpl(); }
object System.Collections.IEnumerator.Current { get { return m_currentMember; } }
[SpecialName]public virtual LightElement Current { get { return m_currentMember; } }
private void DisposeManaged () { FreeImpl(); }
private void DisposeUnmanaged () { FreeImpl(); }
[HandleProcessCorruptedStateExceptions]
protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
{
// With disposing false this runs from the finalizer, and the try/finally has an empty finally, so
// it adds no cleanup of its own.
if (disposing) DisposeManaged (); else { try { DisposeUnmanaged (); } finally {  }  }
}
/// <summary>
/// SuppressFinalize skips the finalizer once the native state has already been freed by an explicit
/// Dispose.
/// </summary>
public void Dispose ()
{  Dispose (true); GC.SuppressFinalize (this); }

  } // End of class LightElementEnumerator

/// <summary>
/// Class that wraps native LightElementCollection.
/// </summary>
public partial class LightElementCollection : IEnumerable<LightElement>, IDisposable {
private unsafe ReleaseMarshaller* m_marshaller;
protected unsafe Bentley.DgnPlatform.LightElementCollection* m_native;
#region internal_accessors
/// <summary>
/// Returns wrapped native object.
/// </summary>
public unsafe Bentley.DgnPlatform.LightElementCollection* GetNativeP(){ return m_native;}
#endregion
/// <summary>
/// Allows enumeration
/// in foreach loops.
/// </summary>
public virtual System.Collections.IEnumerator RawGetEnumerator() { return GetEnumerator (); }
System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return RawGetEnumerator (); }
/// <summary>
/// Returns enumerator that enumerates
/// the light elements.
/// </summary>
public virtual unsafe IEnumerator<LightElement> GetEnumerator()
{
	// The enumerator gets both the native pointer and this wrapper, so holding the enumerator
	// keeps the collection alive.
	return new LightElementEnumerator(m_native, this);
}

/// <summary>
/// Returns count of elements.
/// </summary>
public unsafe int Count {
// The native count is narrowed to int, so a count above int.MaxValue would wrap.
get {var __retVal = Module1.iln(m_native);return (int)__retVal;}
}
// begin methods.
/// <summary>Gets the Model associated with this collection. </summary>
public unsafe DgnModelRef GetModelRef() {
// The native model reference is turned into its managed wrapper through Convert.
DgnModelRef __retVal = Convert.pzm(Module1.ilm(m_native));
return __retVal;
}
 // end methods.
[HandleProcessCorruptedStateExceptions]
protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
{
if (disposing) DisposeManaged (); else { try { DisposeUnmanaged (); } finally {  }  }
}
public void Dispose ()
{  Dispose (true); GC.SuppressFinalize (this); }

  } // End of class LightElementCollection
/// <summary >Collection of ModelingLight</summary>
public class ModelingLightCollection : LightElementCollection {
/// <summary>
/// This downcast is valid only because the constructor below always stores a native
/// ModelingLightCollection pointer in m_native.
/// </summary>
internal unsafe Bentley.DgnPlatform.ModelingLightCollection* GetNativeModelingLightCollectionP() {
return (Bentley.DgnPlatform.ModelingLightCollection*)m_native;}
/// <summary>
/// The native pointer is upcast to the base collection type, and GetNativeModelingLightCollectionP
/// casts it back.
/// </summary>
internal unsafe ModelingLightCollection (Bentley.DgnPlatform.ModelingLightCollection* peer) : base((Bentley.DgnPlatform.LightElementCollection*)peer) {}
 // end constructors.
 // begin methods.
/// <summary>Sets the model being used to manage the temporary lights and
///to associate elements with.
///Required in V8 when associating USteel's instances with the master-file.</summary>
public unsafe void SetModelRef(DgnModelRef modelRef) {
// Passing true to GetNativeDgnModelRefP differs from the false passed in SynchToLightList, so the
// two calls may treat a null model reference differently.
Bentley.DgnPlatform.DgnModelRef* tempParam_0; tempParam_0 = Bentley.DgnPlatformNET.DgnModelRef.GetNativeDgnModelRefP (modelRef, true);
// KeepAlive keeps modelRef from being collected before the native call that uses its pointer has
// finished.
Bentley.DgnPlatform.ModelingLightCollection* mThis=(Bentley.DgnPlatform.ModelingLightCollection*)this.m_native;Module1.ill(mThis, tempParam_0);GC.KeepAlive (modelRef);}
 // end methods.
}  // end class ModelingLightCollection.
/// <summary>
/// A non-owning view of one native entry. It keeps its collection so the collection stays reachable
/// while this entry is used.
/// </summary>
public class LightSetupEntry {
private unsafe Bentley.DgnPlatform.LightSetupEntry* m_native;
private LightSetupEntryCollection m_container;
internal unsafe LightSetupEntry(Bentley.DgnPlatform.LightSetupEntry* peer, LightSetupEntryCollection container){ m_native = peer;m_container = container;}
 // end constructors.
 // begin properties.
/// <summary>Gets or sets the IsEnabled attribute of the LightSetupEntry </summary>
public unsafe bool IsEnabled {
[return:MarshalAs(UnmanagedType.U1)]
get {var __retVal = Module1.ilj(m_native);return __retVal;}
[param:MarshalAs(UnmanagedType.U1)]
set {Module1.ili(m_native, value);}
}
/// <summary>Gets or sets the Intensity attribute of the LightSetupEntry </summary>
public unsafe double Intensity {
get {var __retVal = Module1.ilh(m_native);return __retVal;}
set {Module1.ilg(m_native, value);}
}
 // end properties.
 // begin methods.
/// <summary >Initializes the defaults.</summary>
public unsafe void InitDefaults() {
Bentley.DgnPlatform.LightSetupEntry* mThis=(Bentley.DgnPlatform.LightSetupEntry*)m_native;Module1.ilf(mThis);}
/// <summary >Determines whether the specified 'LightSetupEntry' is same as this one.</summary>
[return:MarshalAs(UnmanagedType.U1)]public unsafe bool Equals(Bentley.DgnPlatformNET.LightSetupEntry other) {
// A null argument is never equal to this entry, and the comparison returns before the argument's
// native pointer is dereferenced.
if (null == other) return false;
// Reference equality short-circuits the native comparison.
if ((object)other == (object)this) return true;
Bentley.DgnPlatform.LightSetupEntry* mThis=(Bentley.DgnPlatform.LightSetupEntry*)m_native;Bentley.DgnPlatform.LightSetupEntry* tempParam_0=(Bentley.DgnPlatform.LightSetupEntry*)other.m_native;var __retVal = Module1.ile(mThis, tempParam_0);GC.KeepAlive (other);return __retVal;}
/// <summary >Copies  properties the from source</summary>
public unsafe void Copy(Bentley.DgnPlatformNET.LightSetupEntry source) {
// Source must not be null, and the check happens before the native pointer is read.
StatusHandler.VerifyNotNull (source, "source");
// KeepAlive keeps source alive until the native copy has finished reading from its pointer.
Bentley.DgnPlatform.LightSetupEntry* mThis=(Bentley.DgnPlatform.LightSetupEntry*)m_native;Bentley.DgnPlatform.LightSetupEntry* tempParam_0=(Bentley.DgnPlatform.LightSetupEntry*)source.m_native;Module1.ild(mThis, tempParam_0);GC.KeepAlive (source);}
 // end methods.
}  // end class LightSetupEntry.
public partial class LightSetupEntryEnumerator : IEnumerator<LightSetupEntry> {
private unsafe Bentley.DgnPlatform.LightSetupEntryCollection* m_native;
private LightSetupEntryCollection m_container;
private unsafe LightSetupEntryEnumeratorImpl* m_impl;
private LightSetupEntry m_currentMember;
private void SetCurrentMember () { m_currentMember = GetMember (); }
/// <summary>
/// The native pointer and the owning collection follow the same lifetime rule as
/// LightElementEnumerator.
/// </summary>
internal unsafe LightSetupEntryEnumerator(Bentley.DgnPlatform.LightSetupEntryCollection* collection, LightSetupEntryCollection container) { m_native = collection; m_container = container;}
/// <summary>
/// As in the other enumerators, Current is reassigned even when MoveNext returns false.
/// </summary>
[return:MarshalAs(UnmanagedType.U1)]public virtual bool MoveNext() { bool ret = MoveNextInternal (); SetCurrentMember (); return ret; }
public virtual void Reset() { m_currentMember = null; FreeImpl(); }
object System.Collections.IEnumerator.Current { get { return m_currentMember; } }
[SpecialName]public virtual LightSetupEntry Current { get { return m_currentMember; } }
private void DisposeManaged () { FreeImpl(); }
private void DisposeUnmanaged () { FreeImpl(); }
[HandleProcessCorruptedStateExceptions]
protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
{
// The finalizer path adds nothing beyond DisposeUnmanaged, because the finally block is empty.
if (disposing) DisposeManaged (); else { try { DisposeUnmanaged (); } finally {  }  }
}
public void Dispose ()
{  Dispose (true); GC.SuppressFinalize (this); }

  } // End of class LightSetupEntryEnumerator

/// <summary >
/// Class that wraps native LightSetupEntryCollection.
/// </summary>
public partial class LightSetupEntryCollection : IEnumerable<LightSetupEntry> {
private unsafe Bentley.DgnPlatform.LightSetupEntryCollection* m_native;
/// <summary>
/// Holding the setup keeps the native setup that owns this entry collection reachable.
/// </summary>
private LightSetup m_container;
internal unsafe LightSetupEntryCollection(Bentley.DgnPlatform.LightSetupEntryCollection* peer, LightSetup container){ m_native = peer;m_container = container;}
 // end constructors.
 // begin methods.
/// <summary >Initializes the defaults.</summary>
public unsafe void InitDefaults() {
Bentley.DgnPlatform.LightSetupEntryCollection* mThis=(Bentley.DgnPlatform.LightSetupEntryCollection*)m_native;Module1.ila(mThis);}
/// <summary >Determines whether the specified 'LightSetupEntryCollection' is same as this one.</summary>
[return:MarshalAs(UnmanagedType.U1)]public unsafe bool Equals(Bentley.DgnPlatformNET.LightSetupEntryCollection other) {
// A null argument is never equal, and identity is checked before the native comparison.
if (null == other) return false;
if ((object)other == (object)this) return true;
Bentley.DgnPlatform.LightSetupEntryCollection* mThis=(Bentley.DgnPlatform.LightSetupEntryCollection*)m_native;Bentley.DgnPlatform.LightSetupEntryCollection* tempParam_0=(Bentley.DgnPlatform.LightSetupEntryCollection*)other.m_native;var __retVal = Module1.ikz(mThis, tempParam_0);GC.KeepAlive (other);return __retVal;}
/// <summary >Copies  properties from the source</summary>
public unsafe void Copy(Bentley.DgnPlatformNET.LightSetupEntryCollection source) {
// Source must be non-null, and KeepAlive on the next line holds it alive through the native copy.
StatusHandler.VerifyNotNull (source, "source");
Bentley.DgnPlatform.LightSetupEntryCollection* mThis=(Bentley.DgnPlatform.LightSetupEntryCollection*)m_native;Bentley.DgnPlatform.LightSetupEntryCollection* tempParam_0=(Bentley.DgnPlatform.LightSetupEntryCollection*)source.m_native;Module1.iky(mThis, tempParam_0);GC.KeepAlive (source);}
/// <summary>
/// Allows enumeration
/// in foreach loops.
/// </summary>
public virtual System.Collections.IEnumerator RawGetEnumerator() { return GetEnumerator (); }
System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return RawGetEnumerator (); }
/// <summary>
/// Returns enumerator that enumerates
/// the light setup entries.
/// </summary>
public virtual unsafe IEnumerator<LightSetupEntry> GetEnumerator()
{
	return new LightSetupEntryEnumerator(m_native, this);
}

/// <summary>
/// Returns count of elements.
/// </summary>
public unsafe int Count {
// The native count is narrowed to int, as in LightElementCollection.
get {var __retVal = Module1.ikx(m_native);return (int)__retVal;}
}
/// <summary >Deletes the light.</summary>
public unsafe void DeleteEntry(ElementId id) {
ElementId tempParam_0 = id;
// Only the raw element id value is passed to the native side.
Bentley.DgnPlatform.LightSetupEntryCollection* mThis=(Bentley.DgnPlatform.LightSetupEntryCollection*)this.m_native;Module1.iku(mThis, tempParam_0.m_elementId);}
/// <summary >Synchs to light list.</summary>
public unsafe void SynchToLightList(DgnModelRef rootModelRef, [MarshalAs(UnmanagedType.U1)] bool useCurrentLightValue) {
// Passing false to GetNativeDgnModelRefP differs from the true used in
// ModelingLightCollection.SetModelRef.
Bentley.DgnPlatform.DgnModelRef* tempParam_0;tempParam_0 = Bentley.DgnPlatformNET.DgnModelRef.GetNativeDgnModelRefP (rootModelRef, false);
// KeepAlive holds rootModelRef alive until the native sync has used its pointer.
Bentley.DgnPlatform.LightSetupEntryCollection* mThis=(Bentley.DgnPlatform.LightSetupEntryCollection*)this.m_native;Module1.ikt(mThis, tempParam_0, useCurrentLightValue);GC.KeepAlive (rootModelRef);}
 // end methods.
}  // end class LightSetupEntryCollection.
/// <summary >Class that wraps native LightSetup.</summary>
public partial class LightSetup : IDisposable {
private unsafe Bentley.DgnPlatform.LightSetup* m_native;
private unsafe ReleaseMarshaller* m_marshaller;
#region internal_accessors
/// <summary >Returns wrapped native object.</summary>
internal unsafe Bentley.DgnPlatform.LightSetup* GetNativeP(){ return m_native;}
#endregion
 // end constructors.
 // begin properties.
/// <summary>Gets the Name associated with this LightSetup. </summary>
public unsafe string Name {
// The native wide string is copied into a new managed string on every read.
get {var __retVal = Convert.WStringToManaged(Module1.ikr(m_native));return __retVal;}
}
/// <summary >Gets or sets the AdaptationLevelForView attribute of the LightSetup </summary>
public unsafe double AdaptationLevelForView {
get {var __retVal = Module1.ikp(m_native);return __retVal;}
set {Module1.iko(m_native, value);}
}
/// <summary >Gets or sets the BrightnessMultiplierForView attribute of the LightSetup </summary>
public unsafe double BrightnessMultiplierForView {
get {var __retVal = Module1.ikn(m_native);return __retVal;}
set {Module1.ikm(m_native, value);}
}
/// <summary >Gets or sets the UseFixedAdaptationForLuxology attribute of the LightSetup </summary>
public unsafe bool UseFixedAdaptationForLuxology {
[return:MarshalAs(UnmanagedType.U1)]
get {var __retVal = Module1.ika(m_native);return __retVal;}
[param:MarshalAs(UnmanagedType.U1)]
set {Module1.ijz(m_native, value);}
}
/// <summary >Gets or sets the UseHistogramForLuxology attribute of the LightSetup </summary>
public unsafe bool UseHistogramForLuxology {
[return:MarshalAs(UnmanagedType.U1)]
get {var __retVal = Module1.ijy(m_native);return __retVal;}
[param:MarshalAs(UnmanagedType.U1)]
set {Module1.ijx(m_native, value);}
}
/// <summary >Gets or sets the AdaptationLevelForLuxology  attribute of the LightSetup </summary>
public unsafe double AdaptationLevelForLuxology {
get {var __retVal = Module1.ikl(m_native);return __retVal;}
set {Module1.ikk(m_native, value);}
}
/// <summary >Gets or sets the BrightnessMultiplierForLuxology attribute of the LightSetup </summary>
public unsafe double BrightnessMultiplierForLuxology {
get {var __retVal = Module1.ikj(m_native);return __retVal;}
set {Module1.iki(m_native, value);}
}
/// <summary >Gets or sets the ContrastForLuxology attribute of the LightSetup </summary>
public unsafe double ContrastForLuxology {
get {var __retVal = Module1.ikh(m_native);return __retVal;}
set {Module1.ikg(m_native, value);}
}
/// <summary >Gets or sets the GammaForLuxology attribute of the LightSetup </summary>
public unsafe double GammaForLuxology {
get {var __retVal = Module1.ikf(m_native);return __retVal;}
set {Module1.ike(m_native, value);}
}
/// <summary >Returns true if this is Active Setup</summary>
public unsafe bool IsActiveSetup {
[return:MarshalAs(UnmanagedType.U1)]
get {var __retVal = Module1.ijw(m_native);return __retVal;}
}
/// <summary >Returns true if this is Modeling Setup</summary>
public unsafe bool IsModelingSetup {
[return:MarshalAs(UnmanagedType.U1)]
get {var __retVal = Module1.ijv(m_native);return __retVal;}
}
/// <summary >Gets or sets the AutoCorrectColorMapGamma attribute of the LightSetup </summary>
public unsafe bool AutoCorrectColorMapGamma {
[return:MarshalAs(UnmanagedType.U1)]
get {var __retVal = Module1.ijs(m_native);return __retVal;}
[param:MarshalAs(UnmanagedType.U1)]
set {Module1.ijr(m_native, value);}
}
/// <summary >Gets or sets the UseFixedAdaptationForView attribute of the LightSetup </summary>
public unsafe bool UseFixedAdaptationForView {
[return:MarshalAs(UnmanagedType.U1)]
get {var __retVal = Module1.ikc(m_native);return __retVal;}
[param:MarshalAs(UnmanagedType.U1)]
set {Module1.ikb(m_native, value);}
}
/// <summary >Gets or sets the DragoExposure attribute of the LightSetup </summary>
public unsafe double DragoExposure {
get {var __retVal = Module1.ijq(m_native);return __retVal;}
set {Module1.ijp(m_native, value);}
}
/// <summary >Gets or sets the ReinhardIntensity attribute of the LightSetup </summary>
public unsafe double ReinhardIntensity {
get {var __retVal = Module1.ijo(m_native);return __retVal;}
set {Module1.ijn(m_native, value);}
}
/// <summary >Gets or sets the ReinhardContrast attribute of the LightSetup </summary>
public unsafe double ReinhardContrast {
get {var __retVal = Module1.ijm(m_native);return __retVal;}
set {Module1.ijl(m_native, value);}
}
/// <summary >Gets or sets the FattalColorSaturation attribute of the LightSetup </summary>
public unsafe double FattalColorSaturation {
get {var __retVal = Module1.ijk(m_native);return __retVal;}
set {Module1.ijj(m_native, value);}
}
/// <summary >Gets or sets the FattalAttenuation attribute of the LightSetup </summary>
public unsafe double FattalAttenuation {
get {var __retVal = Module1.iji(m_native);return __retVal;}
set {Module1.ijh(m_native, value);}
}
/// <summary >Gets or sets the ToneMappingMode attribute of the LightSetup </summary>
public unsafe ToneMappingMode ToneMappingMode {
// The native and managed ToneMappingMode enums are cast both ways, so their numeric values must
// match.
get {var __retVal = Module1.ijg(m_native);return (ToneMappingMode)__retVal;}
set {Module1.ijf(m_native, (Bentley.DgnPlatform.ToneMappingMode)value);}
}
 // end properties.
 // begin methods.
/// <summary >Initializes the defaults.</summary>
public unsafe void InitDefaults() {
Bentley.DgnPlatform.LightSetup* mThis=(Bentley.DgnPlatform.LightSetup*)m_native;Module1.ikd(mThis);}
/// <summary >Determines whether the specified 'LightSetup' is same as this one.</summary>
[return:MarshalAs(UnmanagedType.U1)]public unsafe bool Equals(Bentley.DgnPlatformNET.LightSetup rhs) {
// A null argument returns false before its native pointer is touched, and the same reference
// returns true without any native call.
if (null == rhs) return false;
if ((object)rhs == (object)this) return true;
Bentley.DgnPlatform.LightSetup* mThis=(Bentley.DgnPlatform.LightSetup*)m_native;Bentley.DgnPlatform.LightSetup* tempParam_0=(Bentley.DgnPlatform.LightSetup*)rhs.m_native;var __retVal = Module1.ije(mThis, tempParam_0);GC.KeepAlive (rhs);return __retVal;}
/// <summary >Copies  properties from the source.</summary>
public unsafe void Copy(Bentley.DgnPlatformNET.LightSetup source) {
// Source is checked before its native pointer is read, and KeepAlive keeps it alive through the
// copy.
StatusHandler.VerifyNotNull (source, "source");
Bentley.DgnPlatform.LightSetup* mThis=(Bentley.DgnPlatform.LightSetup*)m_native;Bentley.DgnPlatform.LightSetup* tempParam_0=(Bentley.DgnPlatform.LightSetup*)source.m_native;Module1.ijd(mThis, tempParam_0);GC.KeepAlive (source);}
/// <summary>Gets the ElementId of the EC LightSetup instance in the EC file.</summary>
public unsafe ElementId GetElementId() {
ElementId __retVal;
// The raw ulong id from the native side is wrapped in a default ElementId, with no check that it
// is valid.
ulong __ret=Module1.iju(m_native);
__retVal = default(ElementId);
__retVal.m_elementId = __ret;
return __retVal;
}
/// <summary>Gets the ElementId of the EC LightSetup instance... this is the
///light setup to be used actively in the view.</summary>
public unsafe ElementId GetActiveSetupLinkElementId() {
ElementId __retVal;
// The id is wrapped in the same way as in GetElementId, from a different native accessor.
ulong __ret=Module1.ijt(m_native);
__retVal = default(ElementId);
__retVal.m_elementId = __ret;
return __retVal;
}
/// <summary >Gets the solar light.</summary>
public unsafe SolarLight GetSolarLight() {
// Each call creates a new wrapper that keeps this setup as its container, so the setup stays
// reachable while the light is in use.
Bentley.DgnPlatform.LightSetup* mThis=(Bentley.DgnPlatform.LightSetup*)m_native;SolarLight __retVal = new SolarLight(Module1.ijc(mThis), this);return __retVal;}
/// <summary >Gets the ambient light.</summary>
public unsafe Bentley.DgnPlatformNET.AmbientLight GetAmbientLight() {
Bentley.DgnPlatform.LightSetup* mThis=(Bentley.DgnPlatform.LightSetup*)m_native;AmbientLight __retVal = new AmbientLight(Module1.ijb(mThis), this);return __retVal;}
/// <summary >Gets the flash light.</summary>
public unsafe Bentley.DgnPlatformNET.FlashLight GetFlashLight() {
Bentley.DgnPlatform.LightSetup* mThis=(Bentley.DgnPlatform.LightSetup*)m_native;FlashLight __retVal = new FlashLight(Module1.ija(mThis), this);return __retVal;}
/// <summary >Gets the sky dome light.</summary>
public unsafe Bentley.DgnPlatformNET.SkyDomeLight GetSkyDomeLight() {
Bentley.DgnPlatform.LightSetup* mThis=(Bentley.DgnPlatform.LightSetup*)m_native;SkyDomeLight __retVal = new SkyDomeLight(Module1.iiz(mThis), this);return __retVal;}
/// <summary >Gets the entries.</summary>
public unsafe Bentley.DgnPlatformNET.LightSetupEntryCollection GetEntries() {
// The entry collection gets this setup as its container, so entries stay tied to this setup's
// lifetime.
Bentley.DgnPlatform.LightSetup* mThis=(Bentley.DgnPlatform.LightSetup*)m_native;LightSetupEntryCollection __retVal = new LightSetupEntryCollection(Module1.iiy(mThis), this);return __retVal;}
 // end methods.
[HandleProcessCorruptedStateExceptions]
protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
{
// The finalizer path runs DisposeUnmanaged inside a try with an empty finally.
if (disposing) DisposeManaged (); else { try { DisposeUnmanaged (); } finally {  }  }
}
public void Dispose ()
{  Dispose (true); GC.SuppressFinalize (this); }

  } // End of class LightSetup
}
