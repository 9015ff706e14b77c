/*
 * Adapts one Bentley ISM API member load to the IIsmMemberLoad interface by forwarding each
 * property and method to the single wrapped object. ISM objects going outward, namely the loaded
 * spanning member, the load case, the model, the shadow object and the lists, are wrapped in new
 * adapter instances on each read. Adapter arguments are unwrapped through GetInterface before they
 * reach the API. Beyond that one reference the class keeps no state. It answers as a load, a
 * sub-object, an object and a property holder.
 */
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// ComVisible(false) keeps this adapter out of COM type exposure, so only managed code uses it.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmMemberLoad: ITypeCast, IIsmMemberLoad
    {
        /// <summary>
        /// Assigned only in the constructor. All four GetInterface views and GetOriginalObject hand
        /// back this same reference.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad mIIsmMemberLoad;

        /// <summary>
        /// No null check is made, so a null load surfaces only on the first member access.
        /// </summary>
        public CIIsmMemberLoad( Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad IIsmMemberLoad )
        {
          mIIsmMemberLoad = IIsmMemberLoad;
        }

        /// <summary>
        /// The loaded member is wrapped in a new CIIsmSpanningMember per read, or returned as null
        /// when the API reports none. LoadCase, Model, ShadowObject and AssignedToSubStructures
        /// follow the same pattern.
        /// </summary>
        IIsmSpanningMember IIsmMemberLoad.Member
        {
            get
            {
                return mIIsmMemberLoad.Member == null ? null : new CIIsmSpanningMember( mIIsmMemberLoad.Member );
            }
        }

        /// <summary>
        /// This is an explicit IIsmLoad implementation, visible only through an IIsmLoad-typed
        /// reference.
        /// </summary>
        IIsmLoadCase IIsmLoad.LoadCase
        {
            get
            {
                return mIIsmMemberLoad.LoadCase == null ? null : new CIIsmLoadCase( mIIsmMemberLoad.LoadCase );
            }
        }

        /// <summary>
        /// Id, ShortId, IsValid, Name and IsSubObject hold strings and bools that pass through
        /// unchanged, and the Name setter writes straight to the model.
        /// </summary>
        public string Id
        {
            get
            {
                return mIIsmMemberLoad.Id;
            }
        }

        public string ShortId
        {
            get
            {
                return mIIsmMemberLoad.ShortId;
            }
        }

        public bool IsValid
        {
            get
            {
                return mIIsmMemberLoad.IsValid;
            }
        }

        IIsmModel IIsmObject.Model
        {
            get
            {
                return mIIsmMemberLoad.Model == null ? null : new CIIsmModel( mIIsmMemberLoad.Model );
            }
        }

        /// <summary>
        /// The enum value comes from the API directly, with no adapter.
        /// </summary>
        IsmObjectType IIsmObject.IsmType
        {
            get
            {
                return mIIsmMemberLoad.IsmType;
            }
        }

        public string Name
        {
            get
            {
                return mIIsmMemberLoad.Name;
            }
            set
            {
                mIIsmMemberLoad.Name = value;
            }
        }

        public bool IsSubObject
        {
            get
            {
                return mIIsmMemberLoad.IsSubObject;
            }
        }

        /// <summary>
        /// The shadow is exposed only as a general CIIsmObject, not as a load-specific adapter.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                return mIIsmMemberLoad.ShadowObject == null ? null : new CIIsmObject( mIIsmMemberLoad.ShadowObject );
            }
        }

        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                return mIIsmMemberLoad.AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_( mIIsmMemberLoad.AssignedToSubStructures );
            }
        }

        /// <summary>
        /// This is the typed unwrap accessor, used when this load is handed back into API calls.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad GetInterface()
        {
          return mIIsmMemberLoad;
        }

        /// <summary>
        /// No logic runs here; whether the load is static is decided entirely by the API object.
        /// </summary>
        bool IIsmLoad.IsStaticLoad()
        {
            return mIIsmMemberLoad.IsStaticLoad();
        }

        void IIsmObject.RemoveFromModel()
        {
            mIIsmMemberLoad.RemoveFromModel();
        }

        string IIsmObject.ErrorReportingTag( bool longTag )
        {
            return mIIsmMemberLoad.ErrorReportingTag( longTag );
        }

        bool IIsmObject.CopyShadowProperty( string propertyName )
        {
            return mIIsmMemberLoad.CopyShadowProperty( propertyName );
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmMemberLoad.CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand( string command )
        {
            return mIIsmMemberLoad.SupportsCommand( command );
        }

        /// <summary>
        /// The parameters adapter must be non-null, since it is unwrapped. The result returns as a
        /// raw object without wrapping.
        /// </summary>
        object IIsmObject.Command( string command, Object_Array parameters )
        {
            return mIIsmMemberLoad.Command( command, parameters.GetInterface() );
        }

        /// <summary>
        /// otherObject is unwrapped, so the comparison runs between underlying API objects, not
        /// adapters. DifferencesFrom works the same way.
        /// </summary>
        bool IIsmObject.EquivalentTo( IIsmObject otherObject )
        {
            return mIIsmMemberLoad.EquivalentTo( otherObject.GetInterface() );
        }

        string IIsmObject.DifferencesFrom( IIsmObject otherObject )
        {
            return mIIsmMemberLoad.DifferencesFrom( otherObject.GetInterface() );
        }

        /// <summary>
        /// The unwrapped skipChecks is cast to IEnumerable&lt;string&gt;, and an incompatible
        /// underlying object makes the cast throw InvalidCastException.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck( IEnumerable_string_ skipChecks )
        {
            return new CIList_IIsmStandardsError_( mIIsmMemberLoad.StandardsCheck( (System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface() ) );
        }

        void IIsmObject.AssignToSubStructure( IIsmSubStructure subStructure )
        {
            mIIsmMemberLoad.AssignToSubStructure( subStructure.GetInterface() );
        }

        void IIsmObject.RemoveFromSubStructure( IIsmSubStructure subStructure )
        {
            mIIsmMemberLoad.RemoveFromSubStructure( subStructure.GetInterface() );
        }

        /// <summary>
        /// Property values cross as plain object both ways here and in SetProperty.
        /// </summary>
        object IIsmPropertyHolder.GetProperty( string propertyName )
        {
            return mIIsmMemberLoad.GetProperty( propertyName );
        }

        object IIsmPropertyHolder.GetPropertyOrDefault( string propertyName, object defaultValue )
        {
            return mIIsmMemberLoad.GetPropertyOrDefault( propertyName, defaultValue );
        }

        void IIsmPropertyHolder.SetProperty( string propertyName, object value )
        {
            mIIsmMemberLoad.SetProperty( propertyName, value );
        }

        bool IIsmPropertyHolder.IsPropertySupported( string propertyName )
        {
            return mIIsmMemberLoad.IsPropertySupported( propertyName );
        }

        bool IIsmPropertyHolder.IsPropertyDefined( string propertyName )
        {
            return mIIsmMemberLoad.IsPropertyDefined( propertyName );
        }

        void IIsmPropertyHolder.ClearProperty( string propertyName )
        {
            mIIsmMemberLoad.ClearProperty( propertyName );
        }

        /// <summary>
        /// The API is queried once into a local, then null passes through and any other value is
        /// wrapped in CIIsmPropertyInfo.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo( string propertyName )
        {
            var result = mIIsmMemberLoad.GetPropertyInfo( propertyName );
            return result == null ? null : new CIIsmPropertyInfo( result );
        }

        /// <summary>
        /// Each call builds a new CIList_string_ around the API result. DefinedProperties and
        /// DefinedCustomProperties do the same.
        /// </summary>
        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new CIList_string_( mIIsmMemberLoad.SupportedProperties() );
        }

        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_( mIIsmMemberLoad.DefinedProperties() );
        }

        string IIsmPropertyHolder.GetUserValueString( string propertyName )
        {
            return mIIsmMemberLoad.GetUserValueString( propertyName );
        }

        void IIsmPropertyHolder.SetUserValueString( string propertyName, string userValue )
        {
            mIIsmMemberLoad.SetUserValueString( propertyName, userValue );
        }

        string IIsmPropertyHolder.GetCustomProperty( string propertyName )
        {
            return mIIsmMemberLoad.GetCustomProperty( propertyName );
        }

        void IIsmPropertyHolder.SetCustomProperty( string propertyName, string value )
        {
            mIIsmMemberLoad.SetCustomProperty( propertyName, value );
        }

        void IIsmPropertyHolder.ClearCustomProperty( string propertyName )
        {
            mIIsmMemberLoad.ClearCustomProperty( propertyName );
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmMemberLoad.ClearAllCustomProperties();
        }

        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_( mIIsmMemberLoad.DefinedCustomProperties() );
        }

        /// <summary>
        /// The keep-list is unwrapped to its API list first, so it must be non-null.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept( IList_string_ propertiesToKeep )
        {
            mIIsmMemberLoad.ClearCustomPropertiesExcept( propertiesToKeep.GetInterface() );
        }

        /// <summary>
        /// The IIsmLoad, IIsmSubObject, IIsmObject and IIsmPropertyHolder views all return the one
        /// field. This compiles because the API member-load interface converts implicitly to each
        /// base.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmLoad IIsmLoad.GetInterface()
        {
          return mIIsmMemberLoad;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
        {
          return mIIsmMemberLoad;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
          return mIIsmMemberLoad;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
          return mIIsmMemberLoad;
        }

        /// <summary>
        /// This is the untyped ITypeCast accessor, and it returns the same reference as the typed
        /// GetInterface.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
          return mIIsmMemberLoad;
        }
    }
}
