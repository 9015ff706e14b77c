/*
 * Adapts a Bentley ISM concrete material object to the ZensaTia interfaces of the same names by
 * holding the library object and forwarding every member to it. Values the library returns as ISM
 * types are wrapped in matching C-prefixed adapter classes on the way out, and adapter arguments
 * are turned back into library objects by calling their GetInterface before being forwarded. The
 * concrete-specific nullable properties are adapter objects built once in the constructor and
 * shared for the wrapper's lifetime, while model, shadow and list results get a new wrapper on
 * each read.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
   {
   /// <summary>
   /// Most members implement interface members explicitly, so a caller holding a CIIsmConcrete must
   /// cast it to the right interface, for example IIsmObject, to reach Model, Command or the
   /// property-holder methods.
   /// </summary>
   [ComVisible(false)]
   public class CIIsmConcrete  : ITypeCast, IIsmConcrete
      {
      /// <summary>
      /// The wrapped library object. It is set once in the constructor and every member of the
      /// class reads or writes through it, so all wrappers of the same library object see the same
      /// data.
      /// </summary>
      private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mIIsmConcrete;
      /// <summary>
      /// These thirteen fields hold nullable-value adapters, each constructed from the same library
      /// object. The public getters below hand out these stored instances, so repeated reads return
      /// the identical adapter rather than a new one.
      /// </summary>
      private INullableIsmConcreteCompressiveStrengthTest mCompressiveStrengthTest;
      private INullableDouble mCompressiveStrength;
      private INullableIsmConcretePropertyCalc mTensileStrengthCalc;
      private INullableDouble mSpecifiedTensileStrength;
      private INullableIsmConcretePropertyCalc mElasticModulusCalc;
      private INullableDouble mSpecifiedElasticModulus;
      private INullableDouble mFirstLoadCompressiveStrength;
      private INullableDouble mFirstLoadSpecifiedElasticModulus;
      private INullableDouble mFirstLoadSpecifiedTensileStrength;
      private INullableDouble mPoissonsRatio;
      private INullableDouble mThermalExpansionCoefficient;
      private INullableDouble mUnitMass;
      private INullableDouble mUnitMassForLoads;
      /// <summary>
      /// Stores the argument and builds each nullable-value adapter from the argument itself rather
      /// than the field. A null argument is stored as is and passed to every adapter constructor,
      /// and any later member that dereferences the field then throws NullReferenceException.
      /// </summary>
      public CIIsmConcrete (Bentley.Structural.Ism.Api_5_0.IIsmConcrete IIsmConcrete)
         {
         mIIsmConcrete=IIsmConcrete;
         mCompressiveStrengthTest=new CIIsmConcrete_CompressiveStrengthTest(IIsmConcrete);
         mCompressiveStrength=new CIIsmConcrete_CompressiveStrength(IIsmConcrete);
         mTensileStrengthCalc=new CIIsmConcrete_TensileStrengthCalc(IIsmConcrete);
         mSpecifiedTensileStrength=new CIIsmConcrete_SpecifiedTensileStrength(IIsmConcrete);
         mElasticModulusCalc=new CIIsmConcrete_ElasticModulusCalc(IIsmConcrete);
         mSpecifiedElasticModulus=new CIIsmConcrete_SpecifiedElasticModulus(IIsmConcrete);
         mFirstLoadCompressiveStrength=new CIIsmConcrete_FirstLoadCompressiveStrength(IIsmConcrete);
         mFirstLoadSpecifiedElasticModulus=new CIIsmConcrete_FirstLoadSpecifiedElasticModulus(IIsmConcrete);
         mFirstLoadSpecifiedTensileStrength=new CIIsmConcrete_FirstLoadSpecifiedTensileStrength(IIsmConcrete);
         mPoissonsRatio=new CIIsmConcrete_PoissonsRatio(IIsmConcrete);
         mThermalExpansionCoefficient=new CIIsmConcrete_ThermalExpansionCoefficient(IIsmConcrete);
         mUnitMass=new CIIsmConcrete_UnitMass(IIsmConcrete);
         mUnitMassForLoads=new CIIsmConcrete_UnitMassForLoads(IIsmConcrete);
         }
      /// <summary>
      /// Returns the wrapped object typed as the library's concrete interface; the explicit
      /// GetInterface overloads further down return the same object under its other library
      /// interface types.
      /// </summary>
      [ComVisible(false)]
      public Bentley.Structural.Ism.Api_5_0.IIsmConcrete GetInterface ()
         {
         return mIIsmConcrete;
         }
      /// <summary>
      /// Each of these getters returns the adapter created in the constructor, never null and never
      /// rebuilt.
      /// </summary>
      public INullableIsmConcreteCompressiveStrengthTest CompressiveStrengthTest
         {
         get { return mCompressiveStrengthTest; }
         }
      public INullableDouble CompressiveStrength
         {
         get { return mCompressiveStrength; }
         }
      public INullableIsmConcretePropertyCalc TensileStrengthCalc
         {
         get { return mTensileStrengthCalc; }
         }
      public INullableDouble SpecifiedTensileStrength
         {
         get { return mSpecifiedTensileStrength; }
         }
      public INullableIsmConcretePropertyCalc ElasticModulusCalc
         {
         get { return mElasticModulusCalc; }
         }
      public INullableDouble SpecifiedElasticModulus
         {
         get { return mSpecifiedElasticModulus; }
         }
      public INullableDouble FirstLoadCompressiveStrength
         {
         get { return mFirstLoadCompressiveStrength; }
         }
      public INullableDouble FirstLoadSpecifiedElasticModulus
         {
         get { return mFirstLoadSpecifiedElasticModulus; }
         }
      public INullableDouble FirstLoadSpecifiedTensileStrength
         {
         get { return mFirstLoadSpecifiedTensileStrength; }
         }
      public INullableDouble PoissonsRatio
         {
         get { return mPoissonsRatio; }
         }
      public INullableDouble ThermalExpansionCoefficient
         {
         get { return mThermalExpansionCoefficient; }
         }
      public INullableDouble UnitMass
         {
         get { return mUnitMass; }
         }
      public INullableDouble UnitMassForLoads
         {
         get { return mUnitMassForLoads; }
         }
      /// <summary>
      /// A null list from the library is passed back as null; otherwise a new list wrapper is
      /// created around it on every read.
      /// </summary>
      IList_IIsmCompositeDeck_ IIsmConcrete.UsedByCompositeDecks
         {
         get
            {
            if (mIIsmConcrete.UsedByCompositeDecks!=null)
                return new CIList_IIsmCompositeDeck_(mIIsmConcrete.UsedByCompositeDecks);
            return null;
            }
         }
      /// <summary>
      /// Implemented under IIsmCurveMemberMaterial rather than IIsmConcrete, so it is reachable
      /// only through a cast to that interface.
      /// </summary>
      IList_IIsmCurveMember_ IIsmCurveMemberMaterial.UsedByCurveMembers
         {
         get
            {
            if (mIIsmConcrete.UsedByCurveMembers!=null)
                return new CIList_IIsmCurveMember_(mIIsmConcrete.UsedByCurveMembers);
            return null;
            }
         }
      /// <summary>
      /// These flags and identifiers are read straight from the library object on each access, with
      /// no caching.
      /// </summary>
      public bool IsCurveMemberMaterial
         {
         get { return mIIsmConcrete.IsCurveMemberMaterial; }
         }
      public bool IsSurfaceMemberMaterial
         {
         get { return mIIsmConcrete.IsSurfaceMemberMaterial; }
         }
      public bool IsFeatureMaterial
         {
         get { return mIIsmConcrete.IsFeatureMaterial; }
         }
      public string Id
         {
         get { return mIIsmConcrete.Id; }
         }
      public string ShortId
         {
         get { return mIIsmConcrete.ShortId; }
         }
      public bool IsValid
         {
         get { return mIIsmConcrete.IsValid; }
         }
      /// <summary>
      /// A new CIIsmModel is created on every read, so two reads give different wrapper instances
      /// around the same model; reference comparison of the results is false.
      /// </summary>
      IIsmModel IIsmObject.Model
         {
         get
            {
            if (mIIsmConcrete.Model==null) return null;
            return new CIIsmModel(mIIsmConcrete.Model);
            }
         }
      IsmObjectType IIsmObject.IsmType
         {
         get { return mIIsmConcrete.IsmType; }
         }
      /// <summary>
      /// The only property in this class with a setter; the assignment goes straight to the library
      /// object.
      /// </summary>
      public string Name
         {
         get { return mIIsmConcrete.Name; }
         set { mIIsmConcrete.Name=value; }
         }
      public bool IsSubObject
         {
         get { return mIIsmConcrete.IsSubObject; }
         }
      /// <summary>
      /// The shadow is wrapped as the general CIIsmObject, not as a concrete wrapper, so
      /// concrete-specific members are not available on the result.
      /// </summary>
      IIsmObject IIsmObject.ShadowObject
         {
         get
            {
            if (mIIsmConcrete.ShadowObject==null) return null;
            return new CIIsmObject(mIIsmConcrete.ShadowObject);
            }
         }
      IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
         {
         get
            {
            if (mIIsmConcrete.AssignedToSubStructures!=null)
                return new CIList_IIsmSubStructure_(mIIsmConcrete.AssignedToSubStructures);
            return null;
            }
         }
      IList_IIsmSurfaceMember_ IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
         {
         get
            {
            if (mIIsmConcrete.UsedBySurfaceMembers!=null)
                return new CIList_IIsmSurfaceMember_(mIIsmConcrete.UsedBySurfaceMembers);
            return null;
            }
         }
      IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
         {
         get
            {
            if (mIIsmConcrete.UsedBySurfaceMemberModifiers!=null)
                return new CIList_IIsmSurfaceMemberModifier_(mIIsmConcrete.UsedBySurfaceMemberModifiers);
            return null;
            }
         }
      public bool IncludesThickness
         {
         get { return mIIsmConcrete.IncludesThickness; }
         }
      IList_IIsmFeatureAddition_ IIsmFeatureMaterial.UsedByFeatures
         {
         get
            {
            if (mIIsmConcrete.UsedByFeatures!=null)
                return new CIList_IIsmFeatureAddition_(mIIsmConcrete.UsedByFeatures);
            return null;
            }
         }
      /// <summary>
      /// Forwards directly and returns the library's result unchanged.
      /// </summary>
      bool IIsmMaterial.CopyShadowIdByName()
         {
         return mIIsmConcrete.CopyShadowIdByName();
         }
      void IIsmObject.RemoveFromModel()
         {
         mIIsmConcrete.RemoveFromModel();
         }
      string IIsmObject.ErrorReportingTag(bool longTag)
         {
         return mIIsmConcrete.ErrorReportingTag(longTag);
         }
      bool IIsmObject.CopyShadowProperty(string propertyName)
         {
         return mIIsmConcrete.CopyShadowProperty(propertyName);
         }
      bool IIsmObject.CopyAllShadowProperties()
         {
         return mIIsmConcrete.CopyAllShadowProperties();
         }
      bool IIsmObject.SupportsCommand(string command)
         {
         return mIIsmConcrete.SupportsCommand(command);
         }
      /// <summary>
      /// The parameter array is unwrapped before forwarding, but the library's return value is
      /// handed back as a plain object without any wrapping.
      /// </summary>
      object IIsmObject.Command(string command, Object_Array parameters)
         {
         return mIIsmConcrete.Command(command,parameters.GetInterface());
         }
      /// <summary>
      /// The other object is unwrapped through its IIsmObject.GetInterface, so the library compares
      /// raw objects: passing another CIIsmConcrete around the same library object yields that
      /// object here and the library decides equivalence. A null otherObject throws
      /// NullReferenceException before the library is called.
      /// </summary>
      bool IIsmObject.EquivalentTo(IIsmObject otherObject)
         {
         return mIIsmConcrete.EquivalentTo(otherObject.GetInterface());
         }
      string IIsmObject.DifferencesFrom(IIsmObject otherObject)
         {
         return mIIsmConcrete.DifferencesFrom(otherObject.GetInterface());
         }
      /// <summary>
      /// The unwrapped skip list is cast to IEnumerable&lt;string&gt;; if that object does not
      /// implement it the cast throws InvalidCastException. The returned error list is wrapped
      /// without a null check.
      /// </summary>
      IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
         {
         return new CIList_IIsmStandardsError_(mIIsmConcrete.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
         }
      void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
         {
         mIIsmConcrete.AssignToSubStructure(subStructure.GetInterface());
         }
      void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
         {
         mIIsmConcrete.RemoveFromSubStructure(subStructure.GetInterface());
         }
      /// <summary>
      /// Property names and values pass through as-is; the values are plain objects, so nothing is
      /// wrapped or unwrapped in this group.
      /// </summary>
      object IIsmPropertyHolder.GetProperty(string propertyName)
         {
         return mIIsmConcrete.GetProperty(propertyName);
         }
      object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
         {
         return mIIsmConcrete.GetPropertyOrDefault(propertyName,defaultValue);
         }
      void IIsmPropertyHolder.SetProperty(string propertyName, object value)
         {
         mIIsmConcrete.SetProperty(propertyName,value);
         }
      bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
         {
         return mIIsmConcrete.IsPropertySupported(propertyName);
         }
      bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
         {
         return mIIsmConcrete.IsPropertyDefined(propertyName);
         }
      void IIsmPropertyHolder.ClearProperty(string propertyName)
         {
         mIIsmConcrete.ClearProperty(propertyName);
         }
      /// <summary>
      /// A null property info from the library stays null; otherwise it is wrapped in a new
      /// CIIsmPropertyInfo.
      /// </summary>
      IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
         {
         Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo ipi=mIIsmConcrete.GetPropertyInfo(propertyName);
         if (ipi==null) return null;
         return new CIIsmPropertyInfo(ipi);
         }
      /// <summary>
      /// The library's list of names is wrapped in a new CIList_string_ on each call.
      /// </summary>
      IList_string_ IIsmPropertyHolder.SupportedProperties()
         {
         return new CIList_string_(mIIsmConcrete.SupportedProperties());
         }
      IList_string_ IIsmPropertyHolder.DefinedProperties()
         {
         return new CIList_string_(mIIsmConcrete.DefinedProperties());
         }
      string IIsmPropertyHolder.GetUserValueString(string propertyName)
         {
         return mIIsmConcrete.GetUserValueString(propertyName);
         }
      void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
         {
         mIIsmConcrete.SetUserValueString(propertyName,userValue);
         }
      string IIsmPropertyHolder.GetCustomProperty(string propertyName)
         {
         return mIIsmConcrete.GetCustomProperty(propertyName);
         }
      void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
         {
         mIIsmConcrete.SetCustomProperty(propertyName,value);
         }
      void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
         {
         mIIsmConcrete.ClearCustomProperty(propertyName);
         }
      void IIsmPropertyHolder.ClearAllCustomProperties()
         {
         mIIsmConcrete.ClearAllCustomProperties();
         }
      IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
         {
         return new CIList_string_(mIIsmConcrete.DefinedCustomProperties());
         }
      /// <summary>
      /// The names to keep are unwrapped to the library's list type before forwarding.
      /// </summary>
      void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
         {
         mIIsmConcrete.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
         }
      /// <summary>
      /// Each explicit GetInterface returns the same wrapped object typed as a different library
      /// interface, so code that receives this wrapper through any of these interfaces can unwrap
      /// it, as EquivalentTo and AssignToSubStructure do with their arguments.
      /// </summary>
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial IIsmCurveMemberMaterial.GetInterface()
         {
         return mIIsmConcrete;
         }
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface()
         {
         return mIIsmConcrete;
         }
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
         {
         return mIIsmConcrete;
         }
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
         {
         return mIIsmConcrete;
         }
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial IIsmSurfaceMemberMaterial.GetInterface()
         {
         return mIIsmConcrete;
         }
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmFeatureMaterial IIsmFeatureMaterial.GetInterface()
         {
         return mIIsmConcrete;
         }
      /// <summary>
      /// Returns the wrapped library object typed as object.
      /// </summary>
      [ComVisible(false)]
      public object GetOriginalObject ()
         {
         return mIIsmConcrete;
         }
      }
   }
