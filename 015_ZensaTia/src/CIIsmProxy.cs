/*
 * Wraps one Bentley ISM API proxy object behind the ZensaTia interfaces, and every property and
 * method here forwards to that single held instance. Results that are themselves API objects or
 * lists come back wrapped in matching ZensaTia wrapper classes; several getters check for null
 * first, so an absent result stays null instead of becoming an empty wrapper. Arguments going the
 * other way are unwrapped through their GetInterface methods before they are passed on. The held
 * instance is set once in the constructor and never replaced, and each GetInterface variant and
 * GetOriginalObject hands back that same instance.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;
namespace ZensaTia
{
    /// <summary>
    /// Hides the wrapper from COM, so only .NET callers see it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmProxy : ZensaTia.ITypeCast,IIsmProxy,IIsmObject,IIsmPropertyHolder
    
    {
        /// <summary>
        /// The wrapped API object that every member reads from or writes to. The constructor does
        /// not check it, so a null here surfaces as a NullReferenceException on the first member
        /// access rather than at construction.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmProxy mIIsmProxy;
        /// <summary>
        /// Stores the reference as given, so the wrapper and any other holder of the same API
        /// object see the same state.
        /// </summary>
        public CIIsmProxy(Bentley.Structural.Ism.Api_5_0.IIsmProxy IIsmProxy)
        {
            mIIsmProxy = IIsmProxy;
        }
        //- string ProxyType... get & set
        public String ProxyType
        {
            
            get
            {
                return   (String)  mIIsmProxy.ProxyType     ;
            }
            set
            {
                // Writes go straight through to the API object; this class keeps no cached copy
                // that could fall out of step.
                mIIsmProxy.ProxyType = value;
            }
        }
        //- IList<IIsmGeometric3D> Geometry... get & set
        IList_IIsmGeometric3D_ IIsmProxy.Geometry
        {
            
            get
            {
                // The underlying Geometry is read twice, once for this check and once for
                // wrapping. A null list stays null, so callers must test for null rather than for
                // an empty list.
                if( mIIsmProxy.Geometry == null)
                {
                    return null;
                }
                return   (IList_IIsmGeometric3D_)  new CIList_IIsmGeometric3D_(mIIsmProxy.Geometry)     ;
            }
            set
            {
                // The value must not be null, because GetInterface is called on it to get the raw
                // API list before assignment.
                mIIsmProxy.Geometry = value.GetInterface();
            }
        }
        //- void SetGeometry(IIsmGeometric3D geometry)
        void IIsmProxy.SetGeometry(   IIsmGeometric3D geometry )        
        {
            // The geometry argument must be non-null, since it is unwrapped with GetInterface
            // before the call.
            mIIsmProxy.SetGeometry( geometry.GetInterface() );
        }
        //- string Id... get only
        public String Id
        { 
            
            get
            {
                return mIIsmProxy.Id;
            }
              
        }
        //- string ShortId... get only
        public String ShortId
        { 
            
            get
            {
                return mIIsmProxy.ShortId;
            }
              
        }
        //- bool IsValid... get only
        public bool IsValid
        { 
            
            get
            {
                return mIIsmProxy.IsValid;
            }
              
        }
        //- IIsmModel Model... get only
        IIsmModel IIsmObject.Model
        { 
            
            get
            {
                // Each read builds a new CIIsmModel around the current model. Two reads give
                // distinct wrapper instances, so compare models by their contents or their
                // unwrapped objects, not by wrapper reference.
                if (mIIsmProxy.Model == null)
                {
                    return null;
                }
                else 
                {
                    return new CIIsmModel(mIIsmProxy.Model );
                }
            } 
        }
        //- IsmObjectType IsmType... get only
        global::Bentley.Structural.Ism.Api_5_0.IsmObjectType IIsmObject.IsmType
        { 
            
            get
            {
                // The API's enum value is returned unchanged; the cast is to the same
                // IsmObjectType type.
                Bentley.Structural.Ism.Api_5_0.IsmObjectType _IsmObjectType = mIIsmProxy.IsmType;
                return (IsmObjectType)_IsmObjectType; 
            } 
        }
        //- string Name... get & set
        public String Name
        {
            
            get
            {
                return mIIsmProxy.Name;
            }
            set
            {
                mIIsmProxy.Name = value;
            }
        }
        //- bool IsSubObject... get only
        public bool IsSubObject
        { 
            
            get
            {
                return mIIsmProxy.IsSubObject;
            }
              
        }
        //- IIsmObject ShadowObject... get only
        IIsmObject IIsmObject.ShadowObject
        { 
            
            get
            {
                // The shadow is wrapped in the general CIIsmObject wrapper whatever its concrete
                // kind, so only IIsmObject members are reachable through the result.
                if (mIIsmProxy.ShadowObject == null)
                {
                    return null;
                }
                else 
                {
                    return new CIIsmObject(mIIsmProxy.ShadowObject );
                }
            } 
        }
        //- IList<IIsmSubStructure> AssignedToSubStructures... get only
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        { 
            
            get
            {
                // Same pattern as Geometry: null is passed through, and otherwise the API list is
                // wrapped in a new list wrapper on every read.
                if( mIIsmProxy.AssignedToSubStructures == null)
                {
                    return null;
                }
                return   (IList_IIsmSubStructure_)  new CIList_IIsmSubStructure_(mIIsmProxy.AssignedToSubStructures)     ;
            } 
        }
        /// <summary>
        /// Exposes the raw proxy so other wrappers can unwrap this object before passing it to the
        /// API, as this class does with its own arguments.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmProxy GetInterface()
        {
            return mIIsmProxy;
        }
        //- void RemoveFromModel()
        void IIsmObject.RemoveFromModel(   )        
        {
            mIIsmProxy.RemoveFromModel(  );
        }
        //- string ErrorReportingTag(bool longTag)
        string IIsmObject.ErrorReportingTag(   Boolean longTag )        
        {
            return     (String)  mIIsmProxy.ErrorReportingTag( longTag )     ;
        }
        //- bool CopyShadowProperty(string propertyName)
        bool IIsmObject.CopyShadowProperty(   String propertyName )        
        {
            return     (Boolean)  mIIsmProxy.CopyShadowProperty( propertyName )     ;
        }
        //- bool CopyAllShadowProperties()
        bool IIsmObject.CopyAllShadowProperties(   )        
        {
            return     (Boolean)  mIIsmProxy.CopyAllShadowProperties(  )     ;
        }
        //- bool SupportsCommand(string command)
        bool IIsmObject.SupportsCommand(   String command )        
        {
            return     (Boolean)  mIIsmProxy.SupportsCommand( command )     ;
        }
        //- Object Command(string command, params Object[] parameters)
        Object IIsmObject.Command(   String command    , Object_Array parameters )        
        {
            // The parameters wrapper must be non-null; it is unwrapped to the raw array the API
            // expects, and the raw result is returned without wrapping.
            return     (Object)  mIIsmProxy.Command( command , parameters.GetInterface() )     ;
        }
        //- bool EquivalentTo(IIsmObject otherObject)
        bool IIsmObject.EquivalentTo(   IIsmObject otherObject )        
        {
            // Equivalence is decided by the API on the two raw objects, so otherObject must be
            // non-null and must provide GetInterface.
            return     (Boolean)  mIIsmProxy.EquivalentTo( otherObject.GetInterface() )     ;
        }
        //- string DifferencesFrom(IIsmObject otherObject)
        string IIsmObject.DifferencesFrom(   IIsmObject otherObject )        
        {
            return     (String)  mIIsmProxy.DifferencesFrom( otherObject.GetInterface() )     ;
        }
        //- IList<IIsmStandardsError> StandardsCheck(IEnumerable<string> skipChecks)
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(   IEnumerable_string_ skipChecks )        
        {
            // skipChecks is unwrapped and cast to IEnumerable<String> for the API. The returned
            // error list is wrapped without a null check, unlike the property getters above.
            return   new CIList_IIsmStandardsError_( mIIsmProxy.StandardsCheck( (System.Collections.Generic.IEnumerable<String>)skipChecks.GetInterface() ) );
            
        }
        //- void AssignToSubStructure(IIsmSubStructure subStructure)
        void IIsmObject.AssignToSubStructure(   IIsmSubStructure subStructure )        
        {
            mIIsmProxy.AssignToSubStructure( subStructure.GetInterface() );
        }
        //- void RemoveFromSubStructure(IIsmSubStructure subStructure)
        void IIsmObject.RemoveFromSubStructure(   IIsmSubStructure subStructure )        
        {
            mIIsmProxy.RemoveFromSubStructure( subStructure.GetInterface() );
        }
        //- Object GetProperty(string propertyName)
        Object IIsmPropertyHolder.GetProperty(   String propertyName )        
        {
            // Property values come back as raw objects, not wrapped in ZensaTia types, so callers
            // receive whatever type the API stores.
            return     (Object)  mIIsmProxy.GetProperty( propertyName )     ;
        }
        //- Object GetPropertyOrDefault(string propertyName, Object defaultValue)
        Object IIsmPropertyHolder.GetPropertyOrDefault(   String propertyName    , Object defaultValue )        
        {
            return     (Object)  mIIsmProxy.GetPropertyOrDefault( propertyName , defaultValue )     ;
        }
        //- void SetProperty(string propertyName, Object value)
        void IIsmPropertyHolder.SetProperty(   String propertyName    , Object value )        
        {
            mIIsmProxy.SetProperty( propertyName , value );
        }
        //- bool IsPropertySupported(string primitiveName)
        bool IIsmPropertyHolder.IsPropertySupported(   String propertyName )        
        {
            return     (Boolean)  mIIsmProxy.IsPropertySupported( propertyName )     ;
        }
        //- bool IsPropertyDefined(string primitiveName)
        bool IIsmPropertyHolder.IsPropertyDefined(   String propertyName )        
        {
            return     (Boolean)  mIIsmProxy.IsPropertyDefined( propertyName )     ;
        }
        //- void ClearProperty(string propertyName)
        void IIsmPropertyHolder.ClearProperty(   String propertyName )        
        {
            mIIsmProxy.ClearProperty( propertyName );
        }
        //- IIsmPropertyInfo GetPropertyInfo(string propertyName)
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(   String propertyName )        
        {
            // The result is kept in a local so the API is called only once, both for the null test
            // and for wrapping.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo _IIsmPropertyInfo = mIIsmProxy.GetPropertyInfo( propertyName ); 
            if(_IIsmPropertyInfo == null)
            {
                return null;
            }
            else
            {
                return   (IIsmPropertyInfo)  new CIIsmPropertyInfo(_IIsmPropertyInfo);
            }  
        }
        //- IList<string> SupportedProperties()
        IList_string_ IIsmPropertyHolder.SupportedProperties(   )        
        {
            // The API list is wrapped without a null check. The same holds for DefinedProperties
            // and DefinedCustomProperties below.
            CIList_string_ rtnValue = new CIList_string_(mIIsmProxy.SupportedProperties());
            
            return rtnValue;
            
        }
        //- IList<string> DefinedProperties()
        IList_string_ IIsmPropertyHolder.DefinedProperties(   )        
        {
            CIList_string_ rtnValue = new CIList_string_(mIIsmProxy.DefinedProperties());
            
            return rtnValue;
            
        }
        //- string GetUserValueString(string propertyName)
        String IIsmPropertyHolder.GetUserValueString(   String propertyName )        
        {
            return     (String)  mIIsmProxy.GetUserValueString( propertyName )     ;
        }
        //- void SetUserValueString(string propertyName, string userValue)
        void IIsmPropertyHolder.SetUserValueString(   String propertyName    , String userValue )        
        {
            mIIsmProxy.SetUserValueString( propertyName , userValue );
        }
        //- string GetCustomProperty(string propertyName)
        String IIsmPropertyHolder.GetCustomProperty(   String propertyName )        
        {
            return     (String)  mIIsmProxy.GetCustomProperty( propertyName )     ;
        }
        //- void SetCustomProperty(string propertyName, string value)
        void IIsmPropertyHolder.SetCustomProperty(   String propertyName    , String value )        
        {
            mIIsmProxy.SetCustomProperty( propertyName , value );
        }
        //- void ClearCustomProperty(string propertyName)
        void IIsmPropertyHolder.ClearCustomProperty(   String propertyName )        
        {
            mIIsmProxy.ClearCustomProperty( propertyName );
        }
        //- void ClearAllCustomProperties()
        void IIsmPropertyHolder.ClearAllCustomProperties(   )        
        {
            mIIsmProxy.ClearAllCustomProperties(  );
        }
        //- IList<string> DefinedCustomProperties()
        IList_string_ IIsmPropertyHolder.DefinedCustomProperties(   )        
        {
            CIList_string_ rtnValue = new CIList_string_(mIIsmProxy.DefinedCustomProperties());
            
            return rtnValue;
            
        }
        //- void ClearCustomPropertiesExcept(IList<string> propertiesToKeep)
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(   IList_string_ propertiesToKeep )        
        {
            // propertiesToKeep must be non-null; its raw list is what the API uses to decide which
            // custom properties survive.
            mIIsmProxy.ClearCustomPropertiesExcept( propertiesToKeep.GetInterface() );
        }
        /// <summary>
        /// The explicit IIsmObject and IIsmPropertyHolder versions return the same proxy instance
        /// typed as the base API interfaces. This compiles without a cast because the API proxy
        /// type converts implicitly to those interfaces.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject ZensaTia.IIsmObject.GetInterface()
        {
            return mIIsmProxy;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder ZensaTia.IIsmPropertyHolder.GetInterface()
        {
            return mIIsmProxy;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        public Object GetOriginalObject()
        {
            return mIIsmProxy;
        }
    }
}
