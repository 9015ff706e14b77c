/*
 * Adapts ISM 5.0 sub-object and sub-structure instances to the ZensaTia-side interfaces by holding
 * one inner instance per adapter and forwarding each member to it. Results that are ISM objects,
 * lists or property info are re-wrapped in the matching C-prefixed adapter. Adapter arguments are
 * unwrapped through their GetInterface methods before the inner call. Object and property-holder
 * members reach the inner instance through an as-cast to the matching ISM interface, so they rely
 * on the wrapped instance also implementing IIsmObject and IIsmPropertyHolder. The only state is
 * the wrapped reference, and a new adapter is built on each read that returns one.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;
using WellaNor;

namespace ZensaTia
{
   /// <summary>
   /// Wraps one ISM 5.0 IIsmSubObject behind the local sub-object interface. The ComVisible(false)
   /// attribute keeps this class itself from being exposed to COM.
   /// </summary>
   [ComVisible(false)]
   public class CIIsmSubObject: ITypeCast, IIsmSubObject
   {
      /// <summary>
      /// The wrapped instance that every member forwards to. Nothing reassigns it after
      /// construction, and no member tests it for null, so a null given to the constructor surfaces
      /// as NullReferenceException on the first member used.
      /// </summary>
      Bentley.Structural.Ism.Api_5_0.IIsmSubObject mIIsmSubObject;

      /// <summary>
      /// Stores the caller's reference as given, so every change made through this adapter acts on
      /// that same ISM object.
      /// </summary>
      public CIIsmSubObject (Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject)
      {
         mIIsmSubObject = IIsmSubObject;
      }
      public string Id
      {
         // The as-cast yields null if the wrapped instance does not implement IIsmObject, and the
         // member access then throws NullReferenceException. The same holds for every cast member
         // below.
         get {  return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).Id;}
      }
      public string ShortId
      {
         get {  return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).ShortId;}
      }
      public bool IsValid
      {
         get {  return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).IsValid;}
      }
      IIsmModel IIsmObject.Model
      {
         // The inner Model is read twice: once for the null test and once to wrap it. A null model
         // is returned as null. Otherwise a new CIIsmModel is built, so two reads give two
         // distinct adapter instances for one model and reference equality between them fails.
         get {  return ((mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).Model == null)?null:new CIIsmModel ((mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).Model);}
      }
      IsmObjectType IIsmObject.IsmType
      {
         get {  return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).IsmType;}
      }
      public string Name
      {
         get {  return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).Name;}
         // The new name is passed straight to the inner object, with no checks or conversion here.
         set { (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).Name = value;}
      }
      public bool IsSubObject
      {
         get {  return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).IsSubObject;}
      }
      IIsmObject IIsmObject.ShadowObject
      {
         // The shadow is wrapped as the general CIIsmObject, whatever its concrete ISM type, so
         // only IIsmObject members are reachable on the result.
         get {  return ((mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).ShadowObject == null)?null:new CIIsmObject ((mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).ShadowObject);}
      }
      IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
      {
         get {
            // A null list from the inner object is passed on as null rather than wrapped as an
            // empty list.
            if ((mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).AssignedToSubStructures != null)
               return new CIList_IIsmSubStructure_ ((mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).AssignedToSubStructures);
            return null;
         }
      }
      /// <summary>
      /// Typed accessor for the wrapped sub-object; it returns the same reference that
      /// GetOriginalObject returns as object.
      /// </summary>
      [ComVisible(false)]
      public Bentley.Structural.Ism.Api_5_0.IIsmSubObject GetInterface()
      {
         return mIIsmSubObject;
      }
      void IIsmObject.RemoveFromModel() 
      {
         (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).RemoveFromModel();
      }
      string IIsmObject.ErrorReportingTag(bool longTag) 
      {
         return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).ErrorReportingTag(longTag);
      }
      bool IIsmObject.CopyShadowProperty(string propertyName) 
      {
         return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).CopyShadowProperty(propertyName);
      }
      bool IIsmObject.CopyAllShadowProperties() 
      {
         return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).CopyAllShadowProperties();
      }
      bool IIsmObject.SupportsCommand(string command) 
      {
         return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).SupportsCommand(command);
      }
      object IIsmObject.Command(string command, Object_Array parameters) 
      {
         // The parameters adapter is unwrapped first, so passing null throws before the command
         // runs. The command's result is returned as the inner API produced it, without
         // re-wrapping, so ISM types in it reach the caller unadapted.
         return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).Command(command, parameters.GetInterface());
      }
      bool IIsmObject.EquivalentTo(IIsmObject otherObject) 
      {
         // The other object is unwrapped through its IIsmObject.GetInterface, so any adapter
         // implementing IIsmObject can be compared. A null argument throws before the inner call.
         return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).EquivalentTo(otherObject.GetInterface());
      }
      string IIsmObject.DifferencesFrom(IIsmObject otherObject) 
      {
         return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).DifferencesFrom(otherObject.GetInterface());
      }
      IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks) 
      {
         // The unwrapped skip list goes through a direct cast to IEnumerable<string>, which throws
         // InvalidCastException if GetInterface returns anything else. The error list is then
         // wrapped without a null test.
         return new CIList_IIsmStandardsError_ ((mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
      }
      void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) 
      {
         (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).AssignToSubStructure(subStructure.GetInterface());
      }
      void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) 
      {
         (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject).RemoveFromSubStructure(subStructure.GetInterface());
      }
      object IIsmPropertyHolder.GetProperty(string propertyName) 
      {
         // The property value is returned unchanged, so object-typed values come back as raw ISM
         // types rather than adapters.
         return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetProperty(propertyName);
      }
      object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) 
      {
         // The default is passed through untouched; the inner object decides when it applies.
         return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetPropertyOrDefault(propertyName, defaultValue);
      }
      /// <summary>
      /// The value is forwarded as is, not unwrapped. An adapter passed here reaches the inner API
      /// as the adapter itself.
      /// </summary>
      void IIsmPropertyHolder.SetProperty(string propertyName, object value) 
      {
         (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SetProperty(propertyName, value);
      }
      bool IIsmPropertyHolder.IsPropertySupported(string propertyName) 
      {
         return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).IsPropertySupported(propertyName);
      }
      bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) 
      {
         return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).IsPropertyDefined(propertyName);
      }
      void IIsmPropertyHolder.ClearProperty(string propertyName) 
      {
         (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearProperty(propertyName);
      }
      IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) 
      {
         // The inner info is held in a local variable so that it is fetched once, both for the
         // null test and for wrapping.
         Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetPropertyInfo(propertyName);
         return (propertyInfo == null)?null:new CIIsmPropertyInfo (propertyInfo);
      }
      IList_string_ IIsmPropertyHolder.SupportedProperties() 
      {
         // The name list is wrapped in a new CIList_string_ on every call, with no null test.
         return new CIList_string_ ((mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SupportedProperties());
      }
      IList_string_ IIsmPropertyHolder.DefinedProperties() 
      {
         return new CIList_string_ ((mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).DefinedProperties());
      }
      string IIsmPropertyHolder.GetUserValueString(string propertyName) 
      {
         return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetUserValueString(propertyName);
      }
      void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) 
      {
         (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SetUserValueString(propertyName, userValue);
      }
      string IIsmPropertyHolder.GetCustomProperty(string propertyName) 
      {
         return (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetCustomProperty(propertyName);
      }
      void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) 
      {
         (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SetCustomProperty(propertyName, value);
      }
      void IIsmPropertyHolder.ClearCustomProperty(string propertyName) 
      {
         (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearCustomProperty(propertyName);
      }
      void IIsmPropertyHolder.ClearAllCustomProperties() 
      {
         (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearAllCustomProperties();
      }
      IList_string_ IIsmPropertyHolder.DefinedCustomProperties() 
      {
         return new CIList_string_ ((mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).DefinedCustomProperties());
      }
      /// <summary>
      /// The keep-list adapter is unwrapped before forwarding, so a null argument throws here.
      /// </summary>
      void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep) 
      {
         (mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
      }
      /// <summary>
      /// Lets other adapters unwrap this one when it is passed as an IIsmObject argument, as
      /// EquivalentTo and AssignObject do. It gives back the same reference as the public
      /// GetInterface, only typed as IIsmObject.
      /// </summary>
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() 
      {
         return mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmObject;
      }
      /// <summary>
      /// Same unwrap path for IIsmPropertyHolder arguments, returning the wrapped reference cast to
      /// that interface.
      /// </summary>
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() 
      {
         return mIIsmSubObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder;
      }
      /// <summary>
      /// Untyped access to the wrapped reference, the same instance the typed GetInterface gives.
      /// </summary>
      [ComVisible(false)]
      public object GetOriginalObject()
      {
         return mIIsmSubObject;
      }
   }

   /// <summary>
   /// Wraps one ISM 5.0 IIsmSubStructure with the same forwarding pattern as CIIsmSubObject. Its
   /// own sub-structure members call the wrapped instance directly, without a cast, while its
   /// object and property-holder members go through as-casts. Like the class above, it is kept from
   /// being exposed to COM.
   /// </summary>
   [ComVisible(false)]
   public class CIIsmSubStructure: ITypeCast, IIsmSubStructure
   {
      /// <summary>
      /// The wrapped sub-structure. It is set once in the constructor and is not null-checked by
      /// any member.
      /// </summary>
      Bentley.Structural.Ism.Api_5_0.IIsmSubStructure mIIsmSubStructure;

      /// <summary>
      /// Stores the reference as given, so changes through this adapter act on the caller's ISM
      /// sub-structure.
      /// </summary>
      public CIIsmSubStructure (Bentley.Structural.Ism.Api_5_0.IIsmSubStructure IIsmSubStructure)
      {
         mIIsmSubStructure = IIsmSubStructure;
      }
      IList_IIsmObject_ IIsmSubStructure.Objects
      {
         get {
            // A null object list stays null. Otherwise a new list adapter is built on each read.
            if (mIIsmSubStructure.Objects != null)
               return new CIList_IIsmObject_ (mIIsmSubStructure.Objects);
            return null;
         }
         // The incoming list adapter is unwrapped and its inner list is assigned, so a null value
         // throws NullReferenceException here instead of clearing the list.
         set {mIIsmSubStructure.Objects = value.GetInterface();}
      }
      public string Id
      {
         get {  return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).Id;}
      }
      public string ShortId
      {
         get {  return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).ShortId;}
      }
      public bool IsValid
      {
         get {  return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).IsValid;}
      }
      IIsmModel IIsmObject.Model
      {
         // As in CIIsmSubObject, the model is read twice and a fresh CIIsmModel is built on each
         // non-null read.
         get {  return ((mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).Model == null)?null:new CIIsmModel ((mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).Model);}
      }
      IsmObjectType IIsmObject.IsmType
      {
         get {  return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).IsmType;}
      }
      public string Name
      {
         get {  return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).Name;}
         set { (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).Name = value;}
      }
      public bool IsSubObject
      {
         get {  return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).IsSubObject;}
      }
      IIsmObject IIsmObject.ShadowObject
      {
         // The shadow is wrapped as the general CIIsmObject, so type-specific members of the
         // shadow are not reachable through it.
         get {  return ((mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).ShadowObject == null)?null:new CIIsmObject ((mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).ShadowObject);}
      }
      IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
      {
         get {
            // A null list is returned as null rather than as an empty adapter.
            if ((mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).AssignedToSubStructures != null)
               return new CIList_IIsmSubStructure_ ((mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).AssignedToSubStructures);
            return null;
         }
      }
      /// <summary>
      /// Typed accessor for the wrapped sub-structure. Other adapters call it to unwrap a
      /// sub-structure argument, as AssignToSubStructure does.
      /// </summary>
      [ComVisible(false)]
      public Bentley.Structural.Ism.Api_5_0.IIsmSubStructure GetInterface()
      {
         return mIIsmSubStructure;
      }
      IList_IIsmObject_ IIsmSubStructure.GetObjects(INullableIsmObjectType ismType) 
      {
         // The filter is taken from ismType.Value, so a null ismType throws before the inner call.
         // The resulting list is wrapped without a null test.
         return new CIList_IIsmObject_ (mIIsmSubStructure.GetObjects(ismType.Value));
      }
      void IIsmSubStructure.AssignObject(IIsmObject ismObject) 
      {
         // The object is unwrapped through IIsmObject.GetInterface, so any adapter implementing
         // IIsmObject can be assigned, including a CIIsmSubObject.
         mIIsmSubStructure.AssignObject(ismObject.GetInterface());
      }
      void IIsmSubStructure.RemoveObject(IIsmObject ismObject) 
      {
         mIIsmSubStructure.RemoveObject(ismObject.GetInterface());
      }
      bool IIsmSubStructure.IsObjectAssigned(IIsmObject ismObject, bool includeChildren) 
      {
         // The includeChildren flag is passed through unchanged; its effect depends on the inner
         // implementation.
         return mIIsmSubStructure.IsObjectAssigned(ismObject.GetInterface(), includeChildren);
      }
      bool IIsmSubStructure.CopyShadowIdByName() 
      {
         // The inner result is returned as is.
         return mIIsmSubStructure.CopyShadowIdByName();
      }
      void IIsmSubStructure.ToGlobalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem) 
      {
         // The coordinate system adapter is unwrapped first; the conversion itself runs inside the
         // inner sub-structure.
         mIIsmSubStructure.ToGlobalCoordinates(localCoordinateSystem.GetInterface());
      }
      void IIsmSubStructure.ToLocalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem) 
      {
         // Mirrors ToGlobalCoordinates with the same unwrapped coordinate system.
         mIIsmSubStructure.ToLocalCoordinates(localCoordinateSystem.GetInterface());
      }
      void IIsmObject.RemoveFromModel() 
      {
         (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).RemoveFromModel();
      }
      string IIsmObject.ErrorReportingTag(bool longTag) 
      {
         return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).ErrorReportingTag(longTag);
      }
      bool IIsmObject.CopyShadowProperty(string propertyName) 
      {
         return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).CopyShadowProperty(propertyName);
      }
      bool IIsmObject.CopyAllShadowProperties() 
      {
         return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).CopyAllShadowProperties();
      }
      bool IIsmObject.SupportsCommand(string command) 
      {
         return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).SupportsCommand(command);
      }
      object IIsmObject.Command(string command, Object_Array parameters) 
      {
         // The parameters are unwrapped before the call, and the result is returned raw, without
         // adaptation.
         return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).Command(command, parameters.GetInterface());
      }
      bool IIsmObject.EquivalentTo(IIsmObject otherObject) 
      {
         // Compares the inner objects via the other adapter's IIsmObject.GetInterface. A null
         // argument throws first.
         return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).EquivalentTo(otherObject.GetInterface());
      }
      string IIsmObject.DifferencesFrom(IIsmObject otherObject) 
      {
         return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).DifferencesFrom(otherObject.GetInterface());
      }
      IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks) 
      {
         // Same direct cast of the skip list to IEnumerable<string> as in CIIsmSubObject, with an
         // InvalidCastException if the unwrapped object is not one.
         return new CIList_IIsmStandardsError_ ((mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
      }
      void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) 
      {
         (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).AssignToSubStructure(subStructure.GetInterface());
      }
      void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) 
      {
         (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject).RemoveFromSubStructure(subStructure.GetInterface());
      }
      object IIsmPropertyHolder.GetProperty(string propertyName) 
      {
         // Values pass through unwrapped in both directions for the property members below.
         return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetProperty(propertyName);
      }
      object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) 
      {
         return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetPropertyOrDefault(propertyName, defaultValue);
      }
      void IIsmPropertyHolder.SetProperty(string propertyName, object value) 
      {
         (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SetProperty(propertyName, value);
      }
      bool IIsmPropertyHolder.IsPropertySupported(string propertyName) 
      {
         return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).IsPropertySupported(propertyName);
      }
      bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) 
      {
         return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).IsPropertyDefined(propertyName);
      }
      void IIsmPropertyHolder.ClearProperty(string propertyName) 
      {
         (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearProperty(propertyName);
      }
      IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) 
      {
         // The info is fetched once into a local variable, then wrapped only when it is non-null.
         Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetPropertyInfo(propertyName);
         return (propertyInfo == null)?null:new CIIsmPropertyInfo (propertyInfo);
      }
      IList_string_ IIsmPropertyHolder.SupportedProperties() 
      {
         // A new name-list adapter is built on each call, over whatever list the inner object
         // returns.
         return new CIList_string_ ((mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SupportedProperties());
      }
      IList_string_ IIsmPropertyHolder.DefinedProperties() 
      {
         return new CIList_string_ ((mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).DefinedProperties());
      }
      string IIsmPropertyHolder.GetUserValueString(string propertyName) 
      {
         return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetUserValueString(propertyName);
      }
      void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) 
      {
         (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SetUserValueString(propertyName, userValue);
      }
      string IIsmPropertyHolder.GetCustomProperty(string propertyName) 
      {
         return (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetCustomProperty(propertyName);
      }
      void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) 
      {
         (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SetCustomProperty(propertyName, value);
      }
      void IIsmPropertyHolder.ClearCustomProperty(string propertyName) 
      {
         (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearCustomProperty(propertyName);
      }
      void IIsmPropertyHolder.ClearAllCustomProperties() 
      {
         (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearAllCustomProperties();
      }
      IList_string_ IIsmPropertyHolder.DefinedCustomProperties() 
      {
         // The custom-property name list is wrapped fresh on each call, without a null test.
         return new CIList_string_ ((mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).DefinedCustomProperties());
      }
      void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep) 
      {
         (mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
      }
      /// <summary>
      /// Returns the wrapped reference typed as IIsmObject, so this sub-structure can be passed
      /// wherever an IIsmObject adapter is unwrapped.
      /// </summary>
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() 
      {
         return mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmObject;
      }
      /// <summary>
      /// The IIsmPropertyHolder view of the same wrapped reference.
      /// </summary>
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() 
      {
         return mIIsmSubStructure as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder;
      }
      /// <summary>
      /// Untyped access to the same wrapped reference returned by the typed accessors.
      /// </summary>
      [ComVisible(false)]
      public object GetOriginalObject()
      {
         return mIIsmSubStructure;
      }
   }

}
