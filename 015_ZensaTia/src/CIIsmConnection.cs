/*
 * Adapts a Bentley ISM connection object to the ZensaTia IIsmConnection interface by holding the
 * library object and forwarding each member to it. Results that are ISM types are wrapped in
 * C-prefixed adapters on each call, with null model, shadow, substructure-list and property-info
 * results passed back as null, and adapter arguments are unwrapped through their GetInterface.
 * Unlike the concrete wrapper it holds no state besides the wrapped object.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
   {
   /// <summary>
   /// Object and property-holder members are explicit interface implementations, so callers must
   /// cast to IIsmObject or IIsmPropertyHolder to use them.
   /// </summary>
   [ComVisible(false)]
   public class CIIsmConnection  : ITypeCast, IIsmConnection
      {
      /// <summary>
      /// The only state: the library connection, set once in the constructor and used by every
      /// member.
      /// </summary>
      private Bentley.Structural.Ism.Api_5_0.IIsmConnection mIIsmConnection;
      /// <summary>
      /// A null argument is stored unchecked; members that dereference the field then throw
      /// NullReferenceException.
      /// </summary>
      public CIIsmConnection (Bentley.Structural.Ism.Api_5_0.IIsmConnection IIsmConnection)
         {
         mIIsmConnection=IIsmConnection;
         }
      [ComVisible(false)]
      public Bentley.Structural.Ism.Api_5_0.IIsmConnection GetInterface ()
         {
         return mIIsmConnection;
         }
      public string Id
         {
         get { return mIIsmConnection.Id; }
         }
      public string ShortId
         {
         get { return mIIsmConnection.ShortId; }
         }
      public bool IsValid
         {
         get { return mIIsmConnection.IsValid; }
         }
      /// <summary>
      /// Creates a new CIIsmModel on every read, so results from two reads are different wrapper
      /// instances.
      /// </summary>
      IIsmModel IIsmObject.Model
         {
         get
            {
            if (mIIsmConnection.Model==null) return null;
            return new CIIsmModel(mIIsmConnection.Model);
            }
         }
      IsmObjectType IIsmObject.IsmType
         {
         get { return mIIsmConnection.IsmType; }
         }
      public string Name
         {
         get { return mIIsmConnection.Name; }
         set { mIIsmConnection.Name=value; }
         }
      public bool IsSubObject
         {
         get { return mIIsmConnection.IsSubObject; }
         }
      /// <summary>
      /// The shadow is wrapped as the general CIIsmObject, not as a connection wrapper.
      /// </summary>
      IIsmObject IIsmObject.ShadowObject
         {
         get
            {
            if (mIIsmConnection.ShadowObject==null) return null;
            return new CIIsmObject(mIIsmConnection.ShadowObject);
            }
         }
      /// <summary>
      /// Null from the library stays null; otherwise a new list wrapper is created on each read.
      /// </summary>
      IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
         {
         get
            {
            if (mIIsmConnection.AssignedToSubStructures!=null)
                return new CIList_IIsmSubStructure_(mIIsmConnection.AssignedToSubStructures);
            return null;
            }
         }
      void IIsmObject.RemoveFromModel()
         {
         mIIsmConnection.RemoveFromModel();
         }
      string IIsmObject.ErrorReportingTag(bool longTag)
         {
         return mIIsmConnection.ErrorReportingTag(longTag);
         }
      bool IIsmObject.CopyShadowProperty(string propertyName)
         {
         return mIIsmConnection.CopyShadowProperty(propertyName);
         }
      bool IIsmObject.CopyAllShadowProperties()
         {
         return mIIsmConnection.CopyAllShadowProperties();
         }
      bool IIsmObject.SupportsCommand(string command)
         {
         return mIIsmConnection.SupportsCommand(command);
         }
      /// <summary>
      /// Parameters are unwrapped for the library, and the library's result is returned as a plain
      /// object without wrapping.
      /// </summary>
      object IIsmObject.Command(string command, Object_Array parameters)
         {
         return mIIsmConnection.Command(command,parameters.GetInterface());
         }
      /// <summary>
      /// The argument is unwrapped through its IIsmObject.GetInterface so the library compares raw
      /// objects; a null argument throws NullReferenceException first.
      /// </summary>
      bool IIsmObject.EquivalentTo(IIsmObject otherObject)
         {
         return mIIsmConnection.EquivalentTo(otherObject.GetInterface());
         }
      string IIsmObject.DifferencesFrom(IIsmObject otherObject)
         {
         return mIIsmConnection.DifferencesFrom(otherObject.GetInterface());
         }
      /// <summary>
      /// The unwrapped skip list is cast to IEnumerable&lt;string&gt;, which throws
      /// InvalidCastException if that object does not implement it.
      /// </summary>
      IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
         {
         return new CIList_IIsmStandardsError_(mIIsmConnection.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
         }
      void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
         {
         mIIsmConnection.AssignToSubStructure(subStructure.GetInterface());
         }
      void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
         {
         mIIsmConnection.RemoveFromSubStructure(subStructure.GetInterface());
         }
      object IIsmPropertyHolder.GetProperty(string propertyName)
         {
         return mIIsmConnection.GetProperty(propertyName);
         }
      object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
         {
         return mIIsmConnection.GetPropertyOrDefault(propertyName,defaultValue);
         }
      void IIsmPropertyHolder.SetProperty(string propertyName, object value)
         {
         mIIsmConnection.SetProperty(propertyName,value);
         }
      bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
         {
         return mIIsmConnection.IsPropertySupported(propertyName);
         }
      bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
         {
         return mIIsmConnection.IsPropertyDefined(propertyName);
         }
      void IIsmPropertyHolder.ClearProperty(string propertyName)
         {
         mIIsmConnection.ClearProperty(propertyName);
         }
      /// <summary>
      /// A null property info stays null; otherwise it is wrapped in a new CIIsmPropertyInfo.
      /// </summary>
      IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
         {
         Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo ipi=mIIsmConnection.GetPropertyInfo(propertyName);
         if (ipi==null) return null;
         return new CIIsmPropertyInfo(ipi);
         }
      IList_string_ IIsmPropertyHolder.SupportedProperties()
         {
         return new CIList_string_(mIIsmConnection.SupportedProperties());
         }
      IList_string_ IIsmPropertyHolder.DefinedProperties()
         {
         return new CIList_string_(mIIsmConnection.DefinedProperties());
         }
      string IIsmPropertyHolder.GetUserValueString(string propertyName)
         {
         return mIIsmConnection.GetUserValueString(propertyName);
         }
      void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
         {
         mIIsmConnection.SetUserValueString(propertyName,userValue);
         }
      string IIsmPropertyHolder.GetCustomProperty(string propertyName)
         {
         return mIIsmConnection.GetCustomProperty(propertyName);
         }
      void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
         {
         mIIsmConnection.SetCustomProperty(propertyName,value);
         }
      void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
         {
         mIIsmConnection.ClearCustomProperty(propertyName);
         }
      void IIsmPropertyHolder.ClearAllCustomProperties()
         {
         mIIsmConnection.ClearAllCustomProperties();
         }
      IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
         {
         return new CIList_string_(mIIsmConnection.DefinedCustomProperties());
         }
      /// <summary>
      /// The names to keep are unwrapped to the library's list type before forwarding.
      /// </summary>
      void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
         {
         mIIsmConnection.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
         }
      /// <summary>
      /// Returns the same wrapped object typed as the library's sub-object interface, so code
      /// holding this wrapper as IIsmSubObject can unwrap it.
      /// </summary>
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
         {
         return mIIsmConnection;
         }
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
         {
         return mIIsmConnection;
         }
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
         {
         return mIIsmConnection;
         }
      /// <summary>
      /// Returns the wrapped library connection typed as object.
      /// </summary>
      [ComVisible(false)]
      public object GetOriginalObject ()
         {
         return mIIsmConnection;
         }
      }
   }
