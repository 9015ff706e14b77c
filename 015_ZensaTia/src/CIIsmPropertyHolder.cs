/*
 * Adapts a native ISM property holder to the ZensaTia IIsmPropertyHolder interface by keeping the
 * native object and forwarding each call to it. Plain strings, booleans and objects pass straight
 * through. Native property descriptions and string lists come back wrapped in ZensaTia adapter
 * types, and ZensaTia list arguments are unwrapped with GetInterface before they are passed on.
 * The class holds no state beyond the wrapped reference, so every read and write lands on the
 * native object.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;
namespace ZensaTia
{
    /// <summary>
    /// ComVisible(false) keeps this adapter and its marked members out of the COM type library, so
    /// only .NET callers use it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmPropertyHolder : ZensaTia.ITypeCast,IIsmPropertyHolder
    
    {
        /// <summary>
        /// The native holder that every forwarded call targets; it is set once by the constructor,
        /// never replaced, and is what GetInterface and GetOriginalObject hand back.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder mIIsmPropertyHolder;
        /// <summary>
        /// Stores the reference as given with no null check, so a null argument only fails later,
        /// with a NullReferenceException on the first forwarded call.
        /// </summary>
        public CIIsmPropertyHolder(Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder)
        {
            mIIsmPropertyHolder = IIsmPropertyHolder;
        }
        /// <summary>
        /// Gives other adapters the native holder with its concrete type, so they can unwrap this
        /// object before they call the native API.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder GetInterface()
        {
            return mIIsmPropertyHolder;
        }
        //- Object GetProperty(string propertyName)
        Object IIsmPropertyHolder.GetProperty(   String propertyName )        
        {
            // This is an explicit interface implementation, reachable only through a
            // ZensaTia.IIsmPropertyHolder reference, and the value it returns is not wrapped even
            // when it is a native object.
            return     (Object)  mIIsmPropertyHolder.GetProperty( propertyName )     ;
        }
        //- Object GetPropertyOrDefault(string propertyName, Object defaultValue)
        Object IIsmPropertyHolder.GetPropertyOrDefault(   String propertyName    , Object defaultValue )        
        {
            return     (Object)  mIIsmPropertyHolder.GetPropertyOrDefault( propertyName , defaultValue )     ;
        }
        //- void SetProperty(string propertyName, Object value)
        void IIsmPropertyHolder.SetProperty(   String propertyName    , Object value )        
        {
            mIIsmPropertyHolder.SetProperty( propertyName , value );
        }
        //- bool IsPropertySupported(string primitiveName)
        bool IIsmPropertyHolder.IsPropertySupported(   String propertyName )        
        {
            return     (bool)  mIIsmPropertyHolder.IsPropertySupported( propertyName )     ;
        }
        //- bool IsPropertyDefined(string primitiveName)
        bool IIsmPropertyHolder.IsPropertyDefined(   String propertyName )        
        {
            return     (bool)  mIIsmPropertyHolder.IsPropertyDefined( propertyName )     ;
        }
        //- void ClearProperty(string propertyName)
        void IIsmPropertyHolder.ClearProperty(   String propertyName )        
        {
            mIIsmPropertyHolder.ClearProperty( propertyName );
        }
        //- IIsmPropertyInfo GetPropertyInfo(string propertyName)
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(   String propertyName )        
        {
            // A null from the native lookup is returned as null rather than wrapped. Otherwise
            // each call builds a fresh CIIsmPropertyInfo, so two lookups of the same name give
            // different wrapper instances.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo _IIsmPropertyInfo = mIIsmPropertyHolder.GetPropertyInfo( propertyName ); 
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
            // A new CIList_string_ adapter is built around the native result on every call, and
            // nothing is cached between calls.
            CIList_string_ rtnValue = new CIList_string_(mIIsmPropertyHolder.SupportedProperties());
            
            return rtnValue;
            
        }
        //- IList<string> DefinedProperties()
        IList_string_ IIsmPropertyHolder.DefinedProperties(   )        
        {
            CIList_string_ rtnValue = new CIList_string_(mIIsmPropertyHolder.DefinedProperties());
            
            return rtnValue;
            
        }
        //- string GetUserValueString(string propertyName)
        String IIsmPropertyHolder.GetUserValueString(   String propertyName )        
        {
            return     (String)  mIIsmPropertyHolder.GetUserValueString( propertyName )     ;
        }
        //- void SetUserValueString(string propertyName, string userValue)
        void IIsmPropertyHolder.SetUserValueString(   String propertyName    , String userValue )        
        {
            mIIsmPropertyHolder.SetUserValueString( propertyName , userValue );
        }
        //- string GetCustomProperty(string propertyName)
        String IIsmPropertyHolder.GetCustomProperty(   String propertyName )        
        {
            return     (String)  mIIsmPropertyHolder.GetCustomProperty( propertyName )     ;
        }
        //- void SetCustomProperty(string propertyName, string value)
        void IIsmPropertyHolder.SetCustomProperty(   String propertyName    , String value )        
        {
            mIIsmPropertyHolder.SetCustomProperty( propertyName , value );
        }
        //- void ClearCustomProperty(string propertyName)
        void IIsmPropertyHolder.ClearCustomProperty(   String propertyName )        
        {
            mIIsmPropertyHolder.ClearCustomProperty( propertyName );
        }
        //- void ClearAllCustomProperties()
        void IIsmPropertyHolder.ClearAllCustomProperties(   )        
        {
            mIIsmPropertyHolder.ClearAllCustomProperties(  );
        }
        //- IList<string> DefinedCustomProperties()
        IList_string_ IIsmPropertyHolder.DefinedCustomProperties(   )        
        {
            CIList_string_ rtnValue = new CIList_string_(mIIsmPropertyHolder.DefinedCustomProperties());
            
            return rtnValue;
            
        }
        //- void ClearCustomPropertiesExcept(IList<string> propertiesToKeep)
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(   IList_string_ propertiesToKeep )        
        {
            // propertiesToKeep is unwrapped with GetInterface before forwarding, so a null list
            // throws a NullReferenceException here, before the native method runs.
            mIIsmPropertyHolder.ClearCustomPropertiesExcept( propertiesToKeep.GetInterface() );
        }
        /// <summary>
        /// Returns the same reference as GetInterface, but typed as Object, for callers that only
        /// need the untyped native object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Object GetOriginalObject()
        {
            return mIIsmPropertyHolder;
        }
    }
}
