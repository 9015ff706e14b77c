/*
 * Wraps a steel material object from the structural modelling API so it can be used through this
 * namespace's own interfaces. The constructor stores the API object and builds five value wrappers
 * around it once. The matching properties then return those same instances on every read. All
 * other members forward to the stored object. Returned objects and lists are wrapped in this
 * namespace's types only when the API gives a non-null value, and arguments are unwrapped through
 * their GetInterface methods before being passed on. Every GetInterface variant and
 * GetOriginalObject returns the one stored object, typed as whichever interface the caller reached
 * it through.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    #region CIIsmSteel Class
    /// <summary>
    /// Steel material further defines how a design material shape is implemented as steel.
    /// Usually set as IsmSteelType.GenericOrUserDefined to just set the ElasticModulus.
    /// Some pre-defined steel types such as IsmSteelType.ASTM_A709_Grade_50_W set this to the correct value.
    /// The density of IsmSteel is usually in the Material (Concrete, Steel, Fastener etc.) rather than here in the IsmSteel.
    /// </summary>
    [ComVisible( false )]
    public class CIIsmSteel
    :
        ITypeCast,
        IIsmSteel
    {
        /// <summary>
        /// The wrapped API object. Every forwarding member and every GetInterface variant reads it,
        /// and nothing in this class assigns it again after the constructor.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmSteel mIIsmSteel;

        /// <summary>
        /// Stores the API object as given and builds all five value wrappers over that same object
        /// here, once. Repeated reads of YieldStress and the other four properties therefore return
        /// one fixed instance each, not a fresh wrapper per read.
        /// </summary>
        public CIIsmSteel
        (
            Bentley.Structural.Ism.Api_5_0.IIsmSteel IIsmSteel
        )
        {
            mIIsmSteel = IIsmSteel;
            mYieldStress = new CIIsmSteel_YieldStress( IIsmSteel );
            mTensileStrength = new CIIsmSteel_TensileStrength( IIsmSteel );
            mElasticModulus = new CIIsmSteel_ElasticModulus( IIsmSteel );
            mPoissonsRatio = new CIIsmSteel_PoissonsRatio( IIsmSteel );
            mThermalExpansionCoefficient = new CIIsmSteel_ThermalExpansionCoefficient( IIsmSteel );
        }

        #region IIsmSteel Properties

        /// <summary>
        /// Set only in the constructor, so the getter below hands out this same instance, typed as
        /// WellaNor.INullableDouble.
        /// </summary>
        private CIIsmSteel_YieldStress mYieldStress;
        /// <summary>
        /// YieldStress is a cached value that is only correct immediately after issuing the command:
        /// "Update Steel Reference Values" on a design Material.
        /// The YieldStress values are updated in the background when the design values are computed.
        /// Usually does not need to be supplied by the user.
        /// </summary>        
        public WellaNor.INullableDouble YieldStress
        {
            // No allocation on read; callers holding the returned object share it with every other
            // caller of this property.
            get
            {
                return mYieldStress;
            }
        }

        /// <summary>
        /// Built in the constructor from the same API object as the other value wrappers, and never
        /// replaced.
        /// </summary>
        private CIIsmSteel_TensileStrength mTensileStrength;
        /// <summary>
        /// TensileStrength is a cached value that is only correct immediately after issuing the command:
        /// "Update Steel Reference Values" on a design Material.
        /// The TensileStrength values are updated in the background when the design values are computed.
        /// Usually does not need to be supplied by the user.
        /// </summary>        
        public WellaNor.INullableDouble TensileStrength
        {
            get
            {
                return mTensileStrength;
            }
        }

        /// <summary>
        /// Like the other four value wrappers, this one is never reassigned after the constructor
        /// runs.
        /// </summary>
        private CIIsmSteel_ElasticModulus mElasticModulus;
        /// <summary>
        /// ElasticModulus is a cached value that is important to set correctly if IsmSteelType is IsmSteelType.GenericOrUserDefined.
        /// This is only correct immediately after issuing the command:
        /// "Update Steel Reference Values" on a design Material.
        /// This is for Non-Finite-Element design checks such as BS5950.
        /// For Finite Element Analysis, Bentley Structural Users
        /// often use a property editor to set the Elastic Modulus on a Member.
        /// </summary>        
        public WellaNor.INullableDouble ElasticModulus
        {
            get
            {
                return mElasticModulus;
            }
        }

        private CIIsmSteel_PoissonsRatio mPoissonsRatio;
        /// <summary>
        /// PoissonsRatio is a cached value that is a constant.
        /// </summary>        
        public WellaNor.INullableDouble PoissonsRatio
        {
            get
            {
                return mPoissonsRatio;
            }
        }

        private CIIsmSteel_ThermalExpansionCoefficient mThermalExpansionCoefficient;
        /// <summary>
        /// ThermalExpansionCoefficient is a cached value that is a constant.
        /// </summary>        
        public WellaNor.INullableDouble ThermalExpansionCoefficient
        {
            get
            {
                return mThermalExpansionCoefficient;
            }
        }

        #endregion IIsmSteel Properties

        #region IIsmCurveMemberMaterial Properties

        /// <summary>
        /// Explicit implementation, so it is reachable only through an IIsmCurveMemberMaterial
        /// reference. A null list from the API is returned as null, not as an empty wrapper. A
        /// non-null list gets a new CIList_IIsmCurveMember_ on every read.
        /// </summary>
        IList_IIsmCurveMember_ IIsmCurveMemberMaterial.UsedByCurveMembers
        {
            get
            {
                // The API property is read twice, once for this test and once for the wrap. Each
                // read goes back to the wrapped object.
                if( mIIsmSteel.UsedByCurveMembers != null )
                {
                    return new CIList_IIsmCurveMember_( mIIsmSteel.UsedByCurveMembers );
                }
                else 
                {
                    return null;
                }
            }
        }
        #endregion IIsmCurveMemberMaterial Properties
        #region IIsmMaterial Properties

        /// <summary>
        /// Passed straight through without caching, so the value is whatever the wrapped object
        /// reports at the time of the read.
        /// </summary>
        public bool IsCurveMemberMaterial
        {
            get
            {
                return mIIsmSteel.IsCurveMemberMaterial;
            }
        }

        public bool IsSurfaceMemberMaterial
        {
            get
            {
                return mIIsmSteel.IsSurfaceMemberMaterial;
            }
        }

        public bool IsFeatureMaterial
        {
            get
            {
                return mIIsmSteel.IsFeatureMaterial;
            }
        }

        #endregion IIsmMaterial Properties
        #region IIsmObject Properties

        /// <summary>
        /// Plain pass-through; this class keeps no copy of the identifiers.
        /// </summary>
        public string Id
        {
            get
            {
                return mIIsmSteel.Id;
            }
        }

        public string ShortId
        {
            get
            {
                return mIIsmSteel.ShortId;
            }
        }

        public bool IsValid
        {
            get
            {
                return mIIsmSteel.IsValid;
            }
        }

        /// <summary>
        /// Each read builds a new CIIsmModel, so two reads give two different wrapper instances
        /// around the same API model, and reference equality between them is false.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get
            {
                if( mIIsmSteel.Model == null )
                {
                    return null;
                }
                return new CIIsmModel( mIIsmSteel.Model );
            }
        }

        IsmObjectType IIsmObject.IsmType
        {
            get
            {
                return mIIsmSteel.IsmType;
            }
        }

        /// <summary>
        /// The only settable property in this class. The setter writes straight to the wrapped
        /// object, and no value is kept here.
        /// </summary>
        public string Name
        {
            get
            {
                return mIIsmSteel.Name;
            }
            set
            {
                mIIsmSteel.Name = value;
            }
        }

        public bool IsSubObject
        {
            get
            {
                return mIIsmSteel.IsSubObject;
            }
        }

        /// <summary>
        /// The shadow is wrapped as a CIIsmObject whatever its concrete kind. A null shadow stays
        /// null.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                if( mIIsmSteel.ShadowObject == null )
                {
                    return null;
                }
                return new CIIsmObject( mIIsmSteel.ShadowObject );
            }
        }

        /// <summary>
        /// Same pattern as the member lists: null passes through as null, and a non-null list is
        /// wrapped anew on each read.
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                if( mIIsmSteel.AssignedToSubStructures != null )
                {
                    return new CIList_IIsmSubStructure_( mIIsmSteel.AssignedToSubStructures );
                }
                else 
                {
                    return null;
                }
            }
        }
        #endregion IIsmObject Properties
        #region IIsmSurfaceMemberMaterial Properties

        /// <summary>
        /// Reachable only through an IIsmSurfaceMemberMaterial reference; null stays null.
        /// </summary>
        IList_IIsmSurfaceMember_ IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
        {
            get
            {
                if( mIIsmSteel.UsedBySurfaceMembers != null )
                {
                    return new CIList_IIsmSurfaceMember_( mIIsmSteel.UsedBySurfaceMembers );
                }
                else 
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Same null-or-new-wrapper rule as UsedBySurfaceMembers.
        /// </summary>
        IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
        {
            get
            {
                if( mIIsmSteel.UsedBySurfaceMemberModifiers != null )
                {
                    return new CIList_IIsmSurfaceMemberModifier_( mIIsmSteel.UsedBySurfaceMemberModifiers );
                }
                else 
                {
                    return null;
                }
            }
        }

        public bool IncludesThickness
        {
            get
            {
                return mIIsmSteel.IncludesThickness;
            }
        }
        #endregion IIsmSurfaceMemberMaterial Properties
        #region IIsmFeatureMaterial Properties

        /// <summary>
        /// Reachable only through an IIsmFeatureMaterial reference; null stays null.
        /// </summary>
        IList_IIsmFeatureAddition_ IIsmFeatureMaterial.UsedByFeatures
        {
            get
            {
                if( mIIsmSteel.UsedByFeatures != null )
                {
                    return new CIList_IIsmFeatureAddition_( mIIsmSteel.UsedByFeatures );
                }
                else 
                {
                    return null;
                }
            }
        }
        #endregion IIsmFeatureMaterial Properties
        #region IIsmSteel Methods
        #endregion IIsmSteel Methods

        /// <summary>
        /// The public typed accessor for the steel interface. The explicit variants further down
        /// return this same object under their base interfaces. ComVisible(false) keeps this member
        /// off the COM-exposed surface.
        /// </summary>
        [ComVisible( false )]
        public Bentley.Structural.Ism.Api_5_0.IIsmSteel GetInterface()
        {
            return mIIsmSteel;
        }
        #region IIsmMaterial Methods

        /// <summary>
        /// Returns the API's result unchanged.
        /// </summary>
        bool IIsmMaterial.CopyShadowIdByName()
        {
            return mIIsmSteel.CopyShadowIdByName();
        }
        #endregion IIsmMaterial Methods
        #region IIsmObject Methods

        void IIsmObject.RemoveFromModel()
        {
            mIIsmSteel.RemoveFromModel();
        }

        /// <summary>
        /// longTag is forwarded as is; the tag text comes entirely from the wrapped object.
        /// </summary>
        string IIsmObject.ErrorReportingTag( bool longTag )
        {
            return mIIsmSteel.ErrorReportingTag( longTag );
        }

        bool IIsmObject.CopyShadowProperty( string propertyName )
        {
            return mIIsmSteel.CopyShadowProperty( propertyName );
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmSteel.CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand( string command )
        {
            return mIIsmSteel.SupportsCommand( command );
        }

        /// <summary>
        /// parameters is unwrapped with GetInterface before the call, so it must not be null. The
        /// API's result is returned as a plain object, not wrapped.
        /// </summary>
        object IIsmObject.Command( string command, WellaNor.Object_Array parameters )
        {
            return mIIsmSteel.Command( command, parameters.GetInterface() );
        }

        /// <summary>
        /// otherObject is unwrapped to its API object, so the comparison is between the underlying
        /// objects, not between wrappers. A null otherObject throws NullReferenceException before
        /// the API is reached.
        /// </summary>
        bool IIsmObject.EquivalentTo( IIsmObject otherObject )
        {
            return mIIsmSteel.EquivalentTo( otherObject.GetInterface() );
        }

        /// <summary>
        /// Unwraps otherObject the same way EquivalentTo does; the returned text is the API's.
        /// </summary>
        string IIsmObject.DifferencesFrom( IIsmObject otherObject )
        {
            return mIIsmSteel.DifferencesFrom( otherObject.GetInterface() );
        }

        /// <summary>
        /// skipChecks is unwrapped and then cast to IEnumerable&lt;string&gt; for the API call. The
        /// result is wrapped in a new CIList_IIsmStandardsError_ on each call.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck( WellaNor.IEnumerable_string_ skipChecks )
        {
            return new CIList_IIsmStandardsError_( mIIsmSteel.StandardsCheck( (IEnumerable<string>)skipChecks.GetInterface() ) );
        }

        /// <summary>
        /// The API object behind subStructure is what gets assigned, so subStructure must not be
        /// null.
        /// </summary>
        void IIsmObject.AssignToSubStructure( IIsmSubStructure subStructure )
        {
            mIIsmSteel.AssignToSubStructure( subStructure.GetInterface() );
        }

        /// <summary>
        /// Unwraps subStructure like AssignToSubStructure; it must not be null.
        /// </summary>
        void IIsmObject.RemoveFromSubStructure( IIsmSubStructure subStructure )
        {
            mIIsmSteel.RemoveFromSubStructure( subStructure.GetInterface() );
        }
        #endregion IIsmObject Methods
        #region IIsmPropertyHolder Methods

        /// <summary>
        /// The value comes back exactly as the API returns it. No wrapping is applied, unlike the
        /// typed properties above.
        /// </summary>
        object IIsmPropertyHolder.GetProperty( string propertyName )
        {
            return mIIsmSteel.GetProperty( propertyName );
        }

        /// <summary>
        /// defaultValue is handed to the API unchanged; whether it is returned is decided there.
        /// </summary>
        object IIsmPropertyHolder.GetPropertyOrDefault( string propertyName, object defaultValue )
        {
            return mIIsmSteel.GetPropertyOrDefault( propertyName, defaultValue );
        }

        void IIsmPropertyHolder.SetProperty( string propertyName, object value )
        {
            mIIsmSteel.SetProperty( propertyName, value );
        }

        bool IIsmPropertyHolder.IsPropertySupported( string propertyName )
        {
            return mIIsmSteel.IsPropertySupported( propertyName );
        }

        bool IIsmPropertyHolder.IsPropertyDefined( string propertyName )
        {
            return mIIsmSteel.IsPropertyDefined( propertyName );
        }

        void IIsmPropertyHolder.ClearProperty( string propertyName )
        {
            mIIsmSteel.ClearProperty( propertyName );
        }

        /// <summary>
        /// The API result is read once into a local, unlike the list properties, which read twice.
        /// It is wrapped in a new CIIsmPropertyInfo only when it is non-null.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo( string propertyName )
        {
            var value = mIIsmSteel.GetPropertyInfo( propertyName );
            if( value == null )
            {
                return null;
            }
            return new CIIsmPropertyInfo( value );
        }

        /// <summary>
        /// Each call wraps the API's name list in a new CIList_string_.
        /// </summary>
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new WellaNor.CIList_string_( mIIsmSteel.SupportedProperties() );
        }

        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_( mIIsmSteel.DefinedProperties() );
        }

        string IIsmPropertyHolder.GetUserValueString( string propertyName )
        {
            return mIIsmSteel.GetUserValueString( propertyName );
        }

        void IIsmPropertyHolder.SetUserValueString( string propertyName, string userValue )
        {
            mIIsmSteel.SetUserValueString( propertyName, userValue );
        }

        string IIsmPropertyHolder.GetCustomProperty( string propertyName )
        {
            return mIIsmSteel.GetCustomProperty( propertyName );
        }

        void IIsmPropertyHolder.SetCustomProperty( string propertyName, string value )
        {
            mIIsmSteel.SetCustomProperty( propertyName, value );
        }

        void IIsmPropertyHolder.ClearCustomProperty( string propertyName )
        {
            mIIsmSteel.ClearCustomProperty( propertyName );
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmSteel.ClearAllCustomProperties();
        }

        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_( mIIsmSteel.DefinedCustomProperties() );
        }

        /// <summary>
        /// propertiesToKeep is unwrapped before the call, so it must not be null.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept( WellaNor.IList_string_ propertiesToKeep )
        {
            mIIsmSteel.ClearCustomPropertiesExcept( propertiesToKeep.GetInterface() );
        }
        #endregion IIsmPropertyHolder Methods
        #region IIsmCurveMemberMaterial Methods

        /// <summary>
        /// Each explicit GetInterface variant returns the same stored object. Which one runs
        /// depends on the static type of the reference it is called through.
        /// </summary>
        [ComVisible( false )]
        Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial IIsmCurveMemberMaterial.GetInterface()
        {
            return mIIsmSteel;
        }
        #endregion IIsmCurveMemberMaterial Methods
        #region IIsmMaterial Methods

        [ComVisible( false )]
        Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface()
        {
            return mIIsmSteel;
        }
        #endregion IIsmMaterial Methods
        #region IIsmObject Methods

        [ComVisible( false )]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmSteel;
        }
        #endregion IIsmObject Methods
        #region IIsmPropertyHolder Methods

        [ComVisible( false )]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmSteel;
        }
        #endregion IIsmPropertyHolder Methods
        #region IIsmSurfaceMemberMaterial Methods

        [ComVisible( false )]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial IIsmSurfaceMemberMaterial.GetInterface()
        {
            return mIIsmSteel;
        }
        #endregion IIsmSurfaceMemberMaterial Methods
        #region IIsmFeatureMaterial Methods

        [ComVisible( false )]
        Bentley.Structural.Ism.Api_5_0.IIsmFeatureMaterial IIsmFeatureMaterial.GetInterface()
        {
            return mIIsmSteel;
        }
        #endregion IIsmFeatureMaterial Methods
        #region ITypeCast Methods
        /// <summary>
        /// The ITypeCast accessor returns the same stored object as object, so callers can test or
        /// cast it to any API interface it implements.
        /// </summary>
        [ComVisible( false )]
        public object GetOriginalObject()
        {
            return mIIsmSteel;
        }
        #endregion ITypeCast Methods
    }
    #endregion CIIsmSteel Class
}
